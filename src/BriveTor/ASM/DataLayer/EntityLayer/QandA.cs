/*
 * Maps four SQL Server tables (msi__validation, perf_counter, perf_instance, perf_item) to entity
 * classes that derive from Entity<T>. Each class's static constructor stores the script namespace
 * and script ids, and RetrieveAll later uses these to look up its SQL text. Rows come in as
 * positional value arrays that ObjectFactory turns into objects. Marshal and Unmarshal move each
 * field to and from a Transaction by the same column index, and BindParams lists the parameter
 * names in that same order. Hash returns one checksum string for a whole table.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Entity for a msi__validation row: twelve columns, with the integer _validation_id as the
    /// key. The table, column, nullable, keytable, category, set and description strings and the
    /// minvalue, maxvalue and keycolumn integers may be null.
    /// </summary>
    [Serializable]
    public class msi__validation : Entity< msi__validation >
    {
        /// <summary>
        /// C# runs this once, before the first static member access or instance creation. So the
        /// ids are set before RetrieveAll reads Namespace and RetrieveAllSQL.
        /// </summary>
        static msi__validation()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 10354945;
            RetrieveSQL = 10355201;
            RetrieveAllSQL = 10355457;
            RetrieveByValAndSQL = 10355458;
            RetrieveByValOrSQL = 10355459;
            UpdateSQL = 10355713;
            DeleteSQL = 10355969;

        }

        int m__validation_id;
        int m_application_id;
        string m_table;
        string m_column;
        string m_nullable;
        /// <summary>
        /// Nullable ints start as null, so a new object holds no limit until one is set or loaded.
        /// </summary>
        int? m_minvalue = null;
        int? m_maxvalue = null;
        string m_keytable;
        int? m_keycolumn = null;
        string m_category;
        string m_set;
        string m_description;
        /// <summary>
        /// key_id reads and writes _validation_id, so setting the key through the base type also
        /// goes through that property's SetProp call.
        /// </summary>
        public override int key_id { get { return _validation_id; } set { _validation_id = value; } }

        [SqlField]
        public int _validation_id { get { return m__validation_id; } set { m__validation_id = value; SetProp("_validation_id"); } }
        [SqlField]
        public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }
        [SqlField]
        public string table { get { return m_table; } set { m_table = value; SetProp("table"); } }
        [SqlField]
        public string column { get { return m_column; } set { m_column = value; SetProp("column"); } }
        [SqlField]
        public string nullable { get { return m_nullable; } set { m_nullable = value; SetProp("nullable"); } }
        [SqlField]
        public int? minvalue { get { return m_minvalue; } set { m_minvalue = value; SetProp("minvalue"); } }
        [SqlField]
        public int? maxvalue { get { return m_maxvalue; } set { m_maxvalue = value; SetProp("maxvalue"); } }
        [SqlField]
        public string keytable { get { return m_keytable; } set { m_keytable = value; SetProp("keytable"); } }
        [SqlField]
        public int? keycolumn { get { return m_keycolumn; } set { m_keycolumn = value; SetProp("keycolumn"); } }
        [SqlField]
        public string category { get { return m_category; } set { m_category = value; SetProp("category"); } }
        [SqlField]
        public string set { get { return m_set; } set { m_set = value; SetProp("set"); } }
        [SqlField]
        public string description { get { return m_description; } set { m_description = value; SetProp("description"); } }
        public msi__validation() {}

        /// <summary>
        /// Returns one fingerprint for the whole table, averaged from per-row checksums. Under
        /// NOLOCK the read does not wait on other writers, so the result can reflect uncommitted
        /// rows.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // AVG over BIGINT is an integer average, so the checksums are scaled by 0x10000
            // (65536) first to keep fractional detail. With row checksums 1 and 2, AVG gives 98304
            // instead of the 1 an unscaled average would truncate to. The result is returned as
            // text up to 32 characters.
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi__validation] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            // AVG over zero rows yields SQL NULL, which arrives as DBNull. An empty table
            // therefore hashes to the literal string "null".
            if( DBNull.Value == result ) 
            {
                return "null";
            } 
            else 
            {
                return (string)result;
            }
        }

        /// <summary>
        /// Builds an object from one row's values, taken by position: index 0 is _validation_id and
        /// index 11 is description. Going through the property setters means each assignment also
        /// calls SetProp.
        /// </summary>
        protected static msi__validation ObjectFactory( object[] aValues ) 
        {
            msi__validation x = new msi__validation();
            // The id columns are unboxed without a DBNull check, so these two positions must hold
            // non-null ints.
            x._validation_id = (int)aValues[0];
            x.application_id = (int)aValues[1];
            // String columns map DBNull to a C# null. Any other value must already be a string for
            // the cast.
            x.table = (aValues[2] == DBNull.Value) ? null : (string)aValues[2];
            x.column = (aValues[3] == DBNull.Value) ? null : (string)aValues[3];
            x.nullable = (aValues[4] == DBNull.Value) ? null : (string)aValues[4];
            // Integer columns become null on DBNull. Otherwise the value is unboxed to int and
            // wrapped as int?.
            x.minvalue = (aValues[5] != DBNull.Value) ? (int?)((int)aValues[5]) : null;
            x.maxvalue = (aValues[6] != DBNull.Value) ? (int?)((int)aValues[6]) : null;
            x.keytable = (aValues[7] == DBNull.Value) ? null : (string)aValues[7];
            x.keycolumn = (aValues[8] != DBNull.Value) ? (int?)((int)aValues[8]) : null;
            x.category = (aValues[9] == DBNull.Value) ? null : (string)aValues[9];
            x.set = (aValues[10] == DBNull.Value) ? null : (string)aValues[10];
            x.description = (aValues[11] == DBNull.Value) ? null : (string)aValues[11];
            return x;
        }

        /// <summary>
        /// Declares the twelve named parameters in the same order as the column indices used by
        /// ObjectFactory, Marshal and Unmarshal. The last argument is a size: 0 for the integer
        /// columns, and 512 or 1024 for the string columns.
        /// </summary>
        protected static void BindParams( Transaction aTran ) 
        {
            EntityBase.BindParam( aTran, "@_validation_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@application_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@table", DbType.String, 512 );
            EntityBase.BindParam( aTran, "@column", DbType.String, 512 );
            EntityBase.BindParam( aTran, "@nullable", DbType.String, 512 );
            EntityBase.BindParam( aTran, "@minvalue", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@maxvalue", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@keytable", DbType.String, 1024 );
            EntityBase.BindParam( aTran, "@keycolumn", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@category", DbType.String, 512 );
            EntityBase.BindParam( aTran, "@set", DbType.String, 1024 );
            EntityBase.BindParam( aTran, "@description", DbType.String, 1024 );
        }

        /// <summary>
        /// Copies each property to the transaction by column index (0 to 11). Keep these indices in
        /// step with BindParams and ObjectFactory when adding or reordering a column.
        /// </summary>
        protected override void Marshal( Transaction aTran )
        {
            Marshal(aTran, 0, _validation_id );
            Marshal(aTran, 1, application_id );
            Marshal(aTran, 2, table );
            Marshal(aTran, 3, column );
            Marshal(aTran, 4, nullable );
            Marshal(aTran, 5, minvalue );
            Marshal(aTran, 6, maxvalue );
            Marshal(aTran, 7, keytable );
            Marshal(aTran, 8, keycolumn );
            Marshal(aTran, 9, category );
            Marshal(aTran, 10, set );
            Marshal(aTran, 11, description );
        }
        /// <summary>
        /// Reads results back by ref straight into the backing fields, so unlike the property
        /// setters this path makes no SetProp calls.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal(aTran, ref m__validation_id, 0 );
            Unmarshal(aTran, ref m_application_id, 1 );
            Unmarshal(aTran, ref m_table, 2 );
            Unmarshal(aTran, ref m_column, 3 );
            Unmarshal(aTran, ref m_nullable, 4 );
            Unmarshal(aTran, ref m_minvalue, 5 );
            Unmarshal(aTran, ref m_maxvalue, 6 );
            Unmarshal(aTran, ref m_keytable, 7 );
            Unmarshal(aTran, ref m_keycolumn, 8 );
            Unmarshal(aTran, ref m_category, 9 );
            Unmarshal(aTran, ref m_set, 10 );
            Unmarshal(aTran, ref m_description, 11 );
        }
        /// <summary>
        /// Replaces the transaction's current command with a new one from its provider factory. It
        /// fetches the text for RetrieveAllSQL from the BriveTor script namespace and returns the
        /// array that ExecuteAndConstructArray builds from it.
        /// </summary>
        public static msi__validation [] RetrieveAll( Transaction aTran )
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            
            return msi__validation.ExecuteAndConstructArray( aTran );
        }
    }
    /// <summary>
    /// Entity for a perf_counter row: an integer counter_id key and an identifier string.
    /// </summary>
    [Serializable]
    public class perf_counter : Entity< perf_counter >
    {
        /// <summary>
        /// Same setup as msi__validation, with this table's own script ids.
        /// </summary>
        static perf_counter()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 17301761;
            RetrieveSQL = 17302017;
            RetrieveAllSQL = 17302273;
            RetrieveByValAndSQL = 17302274;
            RetrieveByValOrSQL = 17302275;
            UpdateSQL = 17302529;
            DeleteSQL = 17302785;

        }

        int m_counter_id;
        string m_identifier;
        /// <summary>
        /// The base key maps onto counter_id.
        /// </summary>
        public override int key_id { get { return counter_id; } set { counter_id = value; } }

        [SqlField]
        public int counter_id { get { return m_counter_id; } set { m_counter_id = value; SetProp("counter_id"); } }
        [SqlField]
        public string identifier { get { return m_identifier; } set { m_identifier = value; SetProp("identifier"); } }
        public perf_counter() {}

        /// <summary>
        /// Same scaled-average checksum as msi__validation.Hash, over perf_counter. An empty table
        /// gives "null".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[perf_counter] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if( DBNull.Value == result ) 
            {
                return "null";
            } 
            else 
            {
                return (string)result;
            }
        }

        /// <summary>
        /// Neither value is checked for DBNull. The row must carry a non-null int at index 0 and a
        /// string at index 1.
        /// </summary>
        protected static perf_counter ObjectFactory( object[] aValues ) 
        {
            return new perf_counter 
            { 
                counter_id = (int)aValues[0],
                identifier = (string)aValues[1], 
            };
        }

        /// <summary>
        /// The identifier parameter has a size of 128.
        /// </summary>
        protected static void BindParams( Transaction aTran ) 
        {
            EntityBase.BindParam( aTran, "@counter_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@identifier", DbType.String, 128 );
        }

        /// <summary>
        /// Index 0 is counter_id and index 1 is identifier, matching BindParams.
        /// </summary>
        protected override void Marshal( Transaction aTran )
        {
            Marshal(aTran, 0, counter_id );
            Marshal(aTran, 1, identifier );
        }
        /// <summary>
        /// Writes straight into the backing fields, skipping SetProp.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal(aTran, ref m_counter_id, 0 );
            Unmarshal(aTran, ref m_identifier, 1 );
        }
        /// <summary>
        /// Same retrieval path as msi__validation.RetrieveAll, using perf_counter's RetrieveAllSQL
        /// id.
        /// </summary>
        public static perf_counter [] RetrieveAll( Transaction aTran )
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            
            return perf_counter.ExecuteAndConstructArray( aTran );
        }
    }
    /// <summary>
    /// Entity for a perf_instance row. It has the same shape as perf_counter: an integer
    /// instance_id key and an identifier string.
    /// </summary>
    [Serializable]
    public class perf_instance : Entity< perf_instance >
    {
        /// <summary>
        /// Script ids for perf_instance, set once before the type's first use.
        /// </summary>
        static perf_instance()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 17367297;
            RetrieveSQL = 17367553;
            RetrieveAllSQL = 17367809;
            RetrieveByValAndSQL = 17367810;
            RetrieveByValOrSQL = 17367811;
            UpdateSQL = 17368065;
            DeleteSQL = 17368321;

        }

        int m_instance_id;
        string m_identifier;
        /// <summary>
        /// The base key maps onto instance_id.
        /// </summary>
        public override int key_id { get { return instance_id; } set { instance_id = value; } }

        [SqlField]
        public int instance_id { get { return m_instance_id; } set { m_instance_id = value; SetProp("instance_id"); } }
        [SqlField]
        public string identifier { get { return m_identifier; } set { m_identifier = value; SetProp("identifier"); } }
        public perf_instance() {}

        /// <summary>
        /// Checksum of the perf_instance table, computed the same way as the other Hash methods.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[perf_instance] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if( DBNull.Value == result ) 
            {
                return "null";
            } 
            else 
            {
                return (string)result;
            }
        }

        /// <summary>
        /// Expects a non-null int at index 0 and a string at index 1, since neither value is
        /// checked for DBNull.
        /// </summary>
        protected static perf_instance ObjectFactory( object[] aValues ) 
        {
            return new perf_instance 
            { 
                instance_id = (int)aValues[0],
                identifier = (string)aValues[1], 
            };
        }

        /// <summary>
        /// Parameter order and the 128 size match perf_counter.
        /// </summary>
        protected static void BindParams( Transaction aTran ) 
        {
            EntityBase.BindParam( aTran, "@instance_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@identifier", DbType.String, 128 );
        }

        protected override void Marshal( Transaction aTran )
        {
            Marshal(aTran, 0, instance_id );
            Marshal(aTran, 1, identifier );
        }
        /// <summary>
        /// Fills instance_id and identifier from indices 0 and 1 without calling SetProp.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal(aTran, ref m_instance_id, 0 );
            Unmarshal(aTran, ref m_identifier, 1 );
        }
        /// <summary>
        /// Loads every perf_instance row through the script looked up by RetrieveAllSQL.
        /// </summary>
        public static perf_instance [] RetrieveAll( Transaction aTran )
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            
            return perf_instance.ExecuteAndConstructArray( aTran );
        }
    }
    /// <summary>
    /// Entity for a perf_item row: twelve columns, with item_id as the key. The row holds the
    /// integer session, object, counter, instance and type ids, first and last timestamps, a sample
    /// count, an is_float flag and two nullable Int64 values.
    /// </summary>
    [Serializable]
    public class perf_item : Entity< perf_item >
    {
        /// <summary>
        /// Script ids for perf_item, assigned before the type's first use.
        /// </summary>
        static perf_item()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 17432833;
            RetrieveSQL = 17433089;
            RetrieveAllSQL = 17433345;
            RetrieveByValAndSQL = 17433346;
            RetrieveByValOrSQL = 17433347;
            UpdateSQL = 17433601;
            DeleteSQL = 17433857;

        }

        int m_item_id;
        int m_session_id;
        int m_object_id;
        int m_counter_id;
        int m_instance_id;
        /// <summary>
        /// A newly constructed object stamps both times with the current UTC time. ObjectFactory
        /// then overwrites them with the stored values.
        /// </summary>
        DateTime m_first_time = DateTime.Now.ToUniversalTime();
        DateTime m_last_time = DateTime.Now.ToUniversalTime();
        int m_samples;
        int m_type_id;
        bool m_is_float;
        /// <summary>
        /// Both value fields start as null and are declared as long?, and BindParams sends both as
        /// Int64.
        /// </summary>
        long? m_int_value = null;
        long? m_float_value = null;
        /// <summary>
        /// The base key maps onto item_id.
        /// </summary>
        public override int key_id { get { return item_id; } set { item_id = value; } }

        [SqlField]
        public int item_id { get { return m_item_id; } set { m_item_id = value; SetProp("item_id"); } }
        [SqlField]
        public int session_id { get { return m_session_id; } set { m_session_id = value; SetProp("session_id"); } }
        [SqlField]
        public int object_id { get { return m_object_id; } set { m_object_id = value; SetProp("object_id"); } }
        [SqlField]
        public int counter_id { get { return m_counter_id; } set { m_counter_id = value; SetProp("counter_id"); } }
        [SqlField]
        public int instance_id { get { return m_instance_id; } set { m_instance_id = value; SetProp("instance_id"); } }
        [SqlField]
        public DateTime first_time { get { return m_first_time; } set { m_first_time = value; SetProp("first_time"); } }
        [SqlField]
        public DateTime last_time { get { return m_last_time; } set { m_last_time = value; SetProp("last_time"); } }
        [SqlField]
        public int samples { get { return m_samples; } set { m_samples = value; SetProp("samples"); } }
        [SqlField]
        public int type_id { get { return m_type_id; } set { m_type_id = value; SetProp("type_id"); } }
        [SqlField]
        public bool is_float { get { return m_is_float; } set { m_is_float = value; SetProp("is_float"); } }
        [SqlField]
        public long? int_value { get { return m_int_value; } set { m_int_value = value; SetProp("int_value"); } }
        [SqlField]
        public long? float_value { get { return m_float_value; } set { m_float_value = value; SetProp("float_value"); } }
        public perf_item() {}

        /// <summary>
        /// Checksum of the perf_item table. It returns "null" when the table has no rows.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[perf_item] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if( DBNull.Value == result ) 
            {
                return "null";
            } 
            else 
            {
                return (string)result;
            }
        }

        /// <summary>
        /// Builds a perf_item from a positional row. Indices 0 to 9 are unboxed without DBNull
        /// checks, so those columns must be non-null. Only indices 10 and 11 may be DBNull.
        /// </summary>
        protected static perf_item ObjectFactory( object[] aValues ) 
        {
            perf_item x = new perf_item();
            x.item_id = (int)aValues[0];
            x.session_id = (int)aValues[1];
            x.object_id = (int)aValues[2];
            x.counter_id = (int)aValues[3];
            x.instance_id = (int)aValues[4];
            // Stored times are taken as-is and replace the UTC stamps set by the field
            // initializers.
            x.first_time = (DateTime)aValues[5];
            x.last_time = (DateTime)aValues[6];
            x.samples = (int)aValues[7];
            x.type_id = (int)aValues[8];
            // The flag must arrive as a boxed bool; a boxed 0 or 1 integer would fail this
            // unboxing.
            x.is_float = (bool)aValues[9];
            // DBNull becomes null. Otherwise the value must be a boxed long: a boxed int would
            // throw InvalidCastException when unboxed as long.
            x.int_value = (aValues[10] != DBNull.Value) ? (long?)((long)aValues[10]) : null;
            x.float_value = (aValues[11] != DBNull.Value) ? (long?)((long)aValues[11]) : null;
            return x;
        }

        /// <summary>
        /// Twelve parameters in column order. The two time columns are DateTime, is_float is
        /// Boolean, and the last two are Int64, all with size 0.
        /// </summary>
        protected static void BindParams( Transaction aTran ) 
        {
            EntityBase.BindParam( aTran, "@item_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@session_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@object_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@counter_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@instance_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@first_time", DbType.DateTime, 0 );
            EntityBase.BindParam( aTran, "@last_time", DbType.DateTime, 0 );
            EntityBase.BindParam( aTran, "@samples", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@type_id", DbType.Int32, 0 );
            EntityBase.BindParam( aTran, "@is_float", DbType.Boolean, 0 );
            EntityBase.BindParam( aTran, "@int_value", DbType.Int64, 0 );
            EntityBase.BindParam( aTran, "@float_value", DbType.Int64, 0 );
        }

        /// <summary>
        /// Index order matches BindParams: the ids come first (0 to 4), then the times (5 and 6),
        /// samples, type_id, is_float, and the two values (10 and 11).
        /// </summary>
        protected override void Marshal( Transaction aTran )
        {
            Marshal(aTran, 0, item_id );
            Marshal(aTran, 1, session_id );
            Marshal(aTran, 2, object_id );
            Marshal(aTran, 3, counter_id );
            Marshal(aTran, 4, instance_id );
            Marshal(aTran, 5, first_time );
            Marshal(aTran, 6, last_time );
            Marshal(aTran, 7, samples );
            Marshal(aTran, 8, type_id );
            Marshal(aTran, 9, is_float );
            Marshal(aTran, 10, int_value );
            Marshal(aTran, 11, float_value );
        }
        /// <summary>
        /// Reads by ref into the backing fields, including the DateTime and nullable Int64 fields,
        /// without going through the setters.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal(aTran, ref m_item_id, 0 );
            Unmarshal(aTran, ref m_session_id, 1 );
            Unmarshal(aTran, ref m_object_id, 2 );
            Unmarshal(aTran, ref m_counter_id, 3 );
            Unmarshal(aTran, ref m_instance_id, 4 );
            Unmarshal(aTran, ref m_first_time, 5 );
            Unmarshal(aTran, ref m_last_time, 6 );
            Unmarshal(aTran, ref m_samples, 7 );
            Unmarshal(aTran, ref m_type_id, 8 );
            Unmarshal(aTran, ref m_is_float, 9 );
            Unmarshal(aTran, ref m_int_value, 10 );
            Unmarshal(aTran, ref m_float_value, 11 );
        }
        /// <summary>
        /// Loads every perf_item row using the SQL text stored under perf_item's RetrieveAllSQL id.
        /// </summary>
        public static perf_item [] RetrieveAll( Transaction aTran )
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            
            return perf_item.ExecuteAndConstructArray( aTran );
        }
    }
}
