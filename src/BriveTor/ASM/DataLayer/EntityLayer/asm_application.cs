/*
 * Maps rows of the dbo.asm_application table onto an entity object and adds static query helpers
 * around that table. The generated members share one column order, slots 0 to 17, across
 * ObjectFactory, BindParams, Marshal and Unmarshal. The static constructor supplies the script
 * numbers that RetrieveAll and the Entity base class look up under Namespace. Most hand-written
 * helpers follow one pattern: get a command on the Transaction, load SQL from a named resource or
 * an inline string, substitute placeholders or bind parameters, then run it as a scalar, a
 * non-query, a reader or a DataAdapter fill. Results come back as asm_application arrays via
 * ExecuteAndConstructArray, as DataSet or DataTable, or as single ids.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;

    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;

    /// <summary>
    /// A strongly-typed data access class. No logic should go here.
    /// </summary>
    [Serializable]
    public class asm_application : Entity<asm_application> {

        /// <summary>
        /// Runs once per type before first use and sets the script numbers in the base class's
        /// static slots. RetrieveAll shows how one is used: it is passed with Namespace to
        /// SqlScripts.Singleton.GetSqlScript to fetch the SQL text. These values must match the
        /// entries registered under SqlScripts.BriveTorNamespace, or the lookups find the wrong
        /// script.
        /// </summary>
        static asm_application() {
            Namespace        = SqlScripts.BriveTorNamespace;
            CreateSQL        = 23396609;
            RetrieveSQL      = 23396865;
            RetrieveAllSQL   = 23397121;
            RetrieveByValAndSQL = 23397122;
            RetrieveByValOrSQL = 23397123;
            UpdateSQL        = 23397377;
            DeleteSQL        = 23397633;
        }

        /// <summary>
        /// Makes application_id the generic key for the base class, so reading or writing key_id
        /// reads or writes application_id, and the setter's SetProp call still runs.
        /// </summary>
        public override int key_id { get { return application_id; } set { application_id = value; } }

        #region instance members

        private int m_application_id;
        [SqlField]
        public int application_id {
            get { return m_application_id; }
            set { m_application_id = value; SetProp("application_id"); }
        }

        private string m_product_name;
        [SqlField]
        public string product_name {
            get { return m_product_name; }
            set { m_product_name = value; SetProp("product_name"); }
        }

        private string m_manufacturer;
        [SqlField]
        public string manufacturer {
            get { return m_manufacturer; }
            set { m_manufacturer = value; SetProp("manufacturer"); }
        }

        private string m_version;
        [SqlField]
        public string version {
            get { return m_version; }
            set { m_version = value; SetProp("version"); }
        }

        private string m_product_code;
        [SqlField]
        public string product_code {
            get { return m_product_code; }
            set { m_product_code = value; SetProp("product_code"); }
        }

        private string m_upgrade_code;
        [SqlField]
        public string upgrade_code {
            get { return m_upgrade_code; }
            set { m_upgrade_code = value; SetProp("upgrade_code"); }
        }

        private string m_package_code;
        [SqlField]
        public string package_code {
            get { return m_package_code; }
            set { m_package_code = value; SetProp("package_code"); }
        }

        /// <summary>
        /// A new instance defaults to the current time in UTC, taken when the object is
        /// constructed. ObjectFactory and Unmarshal overwrite it with the stored value.
        /// </summary>
        private System.DateTime m_date_loaded = System.DateTime.Now.ToUniversalTime();
        [SqlField]
        public System.DateTime date_loaded {
            get { return m_date_loaded; }
            set { m_date_loaded = value; SetProp("date_loaded"); }
        }

        private string m_source;
        [SqlField]
        public string source {
            get { return m_source; }
            set { m_source = value; SetProp("source"); }
        }

        private bool m_source_is_signed;
        [SqlField]
        public bool source_is_signed {
            get { return m_source_is_signed; }
            set { m_source_is_signed = value; SetProp("source_is_signed"); }
        }

        private string m_loaded_by;
        [SqlField]
        public string loaded_by {
            get { return m_loaded_by; }
            set { m_loaded_by = value; SetProp("loaded_by"); }
        }

        private string m_import_error;
        [SqlField]
        public string import_error {
            get { return m_import_error; }
            set { m_import_error = value; SetProp("import_error"); }
        }

        private long m_version_number;
        [SqlField]
        public long version_number {
            get { return m_version_number; }
            set { m_version_number = value; SetProp("version_number"); }
        }

        private bool m_captured_by_snapshot;
        [SqlField]
        public bool captured_by_snapshot {
            get { return m_captured_by_snapshot; }
            set { m_captured_by_snapshot = value; SetProp("captured_by_snapshot"); }
        }

        private bool m_system_cached_msi;
        [SqlField]
        public bool system_cached_msi {
            get { return m_system_cached_msi; }
            set { m_system_cached_msi = value; SetProp("system_cached_msi"); }
        }

        private int m_source_category_id;
        [SqlField]
        public int source_category_id {
            get { return m_source_category_id; }
            set { m_source_category_id = value; SetProp("source_category_id"); }
        }

        private string m_original_src_file;
        [SqlField]
        public string original_src_file {
            get { return m_original_src_file; }
            set { m_original_src_file = value; SetProp("original_src_file"); }
        }


        private string m_identifier;
        [SqlField]
        public string identifier {
            get { return m_identifier; }
            set { m_identifier = value; SetProp("identifier"); }
        }

        
        #endregion

        #region instance methods
        
        /// <summary>
        /// Produces a one-value fingerprint of the whole table. BINARY_CHECKSUM(*) is computed per
        /// row, widened to BIGINT, multiplied by 0x10000, averaged and returned as text. It relies
        /// on aTran.CreateCommand() having set aTran.Cmd, because the result of that call is not
        /// kept.
        /// </summary>
        public static string Hash(Transaction aTran) {
            aTran.CreateCommand();
            // WITH (nolock) reads without taking shared locks, so rows that other transactions
            // have not yet committed can change the result.
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object obj = aTran.Cmd.ExecuteScalar();
            // AVG over zero rows yields SQL NULL, which reaches here as DBNull. An empty table
            // therefore returns the four-letter string "null", not a null reference.
            if (DBNull.Value == obj)
                return "null";
            return (string) obj;
        }

        #endregion

        #region SP oriented methods

        /// <summary>
        /// Builds an entity from one row's values in column order 0 to 17, the same order used by
        /// BindParams, Marshal and Unmarshal. Only slots 11 (import_error) and 16
        /// (original_src_file) accept DBNull and turn it into null. Any other slot holding DBNull
        /// makes its direct cast throw InvalidCastException, so those columns must be non-null.
        /// Each assignment goes through the property setter, so SetProp runs for every field.
        /// </summary>
        protected static asm_application ObjectFactory(object[] aValues) {
            // this is a generated method, generated by Mimic.
            asm_application ret = new asm_application();
            ret.application_id = (int) aValues[0];
            ret.product_name = (string) aValues[1];
            ret.manufacturer = (string) aValues[2];
            ret.version = (string) aValues[3];
            ret.product_code = (string) aValues[4];
            ret.upgrade_code = (string) aValues[5];
            ret.package_code = (string) aValues[6];
            ret.date_loaded = (DateTime) aValues[7];
            ret.source = (string) aValues[8];
            ret.source_is_signed = (bool) aValues[9];
            ret.loaded_by = (string) aValues[10];
            ret.import_error = (aValues[11] == DBNull.Value) ? null : (string) aValues[11];
            ret.version_number = (long) aValues[12];
            ret.captured_by_snapshot = (bool) aValues[13];
            ret.system_cached_msi = (bool) aValues[14];
            ret.source_category_id = (int) aValues[15];
            ret.original_src_file = (aValues[16] == DBNull.Value) ? null : (string) aValues[16];
            ret.identifier = (string) aValues[17];
            return ret;
        }

        /// <summary>
        /// Declares one parameter per column, in the same order as the slot numbers used by Marshal
        /// and Unmarshal. Size 0 is passed for fixed-width types such as Int32, DateTime, Boolean
        /// and Int64, and an explicit length for strings: 512 for most, 128 for loaded_by and
        /// identifier.
        /// </summary>
        protected static void BindParams(Transaction aTran) {
            // this is a generated method, generated by Mimic.
            EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@product_name", DbType.String, 512);
            EntityBase.BindParam(aTran, "@manufacturer", DbType.String, 512);
            EntityBase.BindParam(aTran, "@version", DbType.String, 512);
            EntityBase.BindParam(aTran, "@product_code", DbType.String, 512);
            EntityBase.BindParam(aTran, "@upgrade_code", DbType.String, 512);
            EntityBase.BindParam(aTran, "@package_code", DbType.String, 512);
            EntityBase.BindParam(aTran, "@date_loaded", DbType.DateTime, 0);
            EntityBase.BindParam(aTran, "@source", DbType.String, 512);
            EntityBase.BindParam(aTran, "@source_is_signed", DbType.Boolean, 0);
            EntityBase.BindParam(aTran, "@loaded_by", DbType.String, 128);
            // import_error is the only column bound with int.MaxValue as its size, so its text is
            // not capped at 512 characters like the other strings.
            EntityBase.BindParam(aTran, "@import_error", DbType.String, int.MaxValue);
            EntityBase.BindParam(aTran, "@version_number", DbType.Int64, 0);
            EntityBase.BindParam(aTran, "@captured_by_snapshot", DbType.Boolean, 0);
            EntityBase.BindParam(aTran, "@system_cached_msi", DbType.Boolean, 0);
            EntityBase.BindParam(aTran, "@source_category_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@original_src_file", DbType.String, 512);
            EntityBase.BindParam(aTran, "@identifier", DbType.String, 128);
        }

        /// <summary>
        /// Copies the current property values into the command's parameters by slot, 0 to 17. Each
        /// slot must match the position BindParams declared, or values land in the wrong parameter.
        /// </summary>
        protected override void Marshal(Transaction aTran) {
            // this is a generated method, generated by Mimic.
            base.Marshal(aTran, 0, application_id);
            base.Marshal(aTran, 1, product_name);
            base.Marshal(aTran, 2, manufacturer);
            base.Marshal(aTran, 3, version);
            base.Marshal(aTran, 4, product_code);
            base.Marshal(aTran, 5, upgrade_code);
            base.Marshal(aTran, 6, package_code);
            base.Marshal(aTran, 7, date_loaded);
            base.Marshal(aTran, 8, source);
            base.Marshal(aTran, 9, source_is_signed);
            base.Marshal(aTran, 10, loaded_by);
            base.Marshal(aTran, 11, import_error);
            base.Marshal(aTran, 12, version_number);
            base.Marshal(aTran, 13, captured_by_snapshot);
            base.Marshal(aTran, 14, system_cached_msi);
            base.Marshal(aTran, 15, source_category_id);
            base.Marshal(aTran, 16, original_src_file);
            base.Marshal(aTran, 17, identifier);
        }

        /// <summary>
        /// Reads parameter values back by slot straight into the m_ fields through ref. Unlike
        /// ObjectFactory, this skips the property setters, so SetProp is not called for values
        /// loaded here.
        /// </summary>
        protected override void Unmarshal(Transaction aTran) {
            // this is a generated method, generated by Mimic.
            base.Unmarshal(aTran, ref m_application_id, 0);
            base.Unmarshal(aTran, ref m_product_name, 1);
            base.Unmarshal(aTran, ref m_manufacturer, 2);
            base.Unmarshal(aTran, ref m_version, 3);
            base.Unmarshal(aTran, ref m_product_code, 4);
            base.Unmarshal(aTran, ref m_upgrade_code, 5);
            base.Unmarshal(aTran, ref m_package_code, 6);
            base.Unmarshal(aTran, ref m_date_loaded, 7);
            base.Unmarshal(aTran, ref m_source, 8);
            base.Unmarshal(aTran, ref m_source_is_signed, 9);
            base.Unmarshal(aTran, ref m_loaded_by, 10);
            base.Unmarshal(aTran, ref m_import_error, 11);
            base.Unmarshal(aTran, ref m_version_number, 12);
            base.Unmarshal(aTran, ref m_captured_by_snapshot, 13);
            base.Unmarshal(aTran, ref m_system_cached_msi, 14);
            base.Unmarshal(aTran, ref m_source_category_id, 15);
            base.Unmarshal(aTran, ref m_original_src_file, 16);
            base.Unmarshal(aTran, ref m_identifier, 17);
        }

        
        #endregion

        /// <summary>
        /// Replaces aTran.Cmd with a new command from the provider factory. It loads the text
        /// registered under RetrieveAllSQL, then lets ExecuteAndConstructArray turn the rows into
        /// entities.
        /// </summary>
        public static asm_application[] RetrieveAll(Transaction aTran) {
            // construct a command object.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(asm_application.Namespace, asm_application.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        /// <summary>
        /// Runs the retrieve_by_codes script with both codes bound as String(512) parameters. The
        /// filtering itself is done by the script text.
        /// </summary>
        public static asm_application[] RetrieveByCodes( Transaction aTran, 
                                                          string aPackageCode,
                                                          string aProductCode )
        {
            // construct a command object
            aTran.CreateCommand();
            aTran.Cmd.CommandText = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.retrieve_by_codes.sql" );
            aTran.Cmd.CommandType = CommandType.Text;

            // bind the params ...
            EntityBase.BindParamValue(aTran, "@package_code", DbType.String,    512, aPackageCode);
            EntityBase.BindParamValue(aTran, "@product_code", DbType.String,    512, aProductCode);

            // execute the query
            return ExecuteAndConstructArray(aTran);
        }

        /// <summary>
        /// Same pattern as RetrieveAll, but the SQL comes from the retrieve_all_sticky_apps
        /// resource and no parameters are bound.
        /// </summary>
        public static asm_application[] RetrieveAllStickyApps(Transaction aTran)
        {
            // construct a command object.

            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.retrieve_all_sticky_apps.sql");

            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }

        public static asm_application[] RetrieveBySource(Transaction aTran, string aSourceFile) {
            // construct a command object ...
            aTran.CreateCommand();
            aTran.Cmd.CommandText = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.retrieve_by_source.sql" );
            aTran.Cmd.CommandType = CommandType.Text;

            // bind the params to it...
            EntityBase.BindParamValue( aTran, "@source", DbType.String, 512, aSourceFile );
            
            return ExecuteAndConstructArray(aTran);
        }

        // warning: manual code, likely to get overwritten by the Mimic generator!
        public static asm_application[] FilterForReporting( Transaction tran, List<int> app_ids, string filter ) {
            // Builds the reporting query by appending clauses to the base script, then runs it and
            // materialises the rows. With app_ids {4, 7} and filter "x = 1", the text after the
            // script becomes " WHERE ( [application_id] IN ( SELECT application_id FROM
            // [dbo].[asm_sticky_application] WHERE sticky_application_id IN ( 4,7 ) ) ) AND ( x =
            // 1 )ORDER BY [application_id] ASC".
            tran.CreateCommand();
            StringBuilder sb = new StringBuilder();
            sb.Append( Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.filter_for_reporting.sql" ) );

            // A null or empty list means no restriction by sticky id, rather than matching
            // nothing.
            bool include_app_ids = (null != app_ids && app_ids.Count > 0);
            // A filter of 2 characters or fewer is treated as absent; only text of length 3 or
            // more is added.
            bool include_filter = (null != filter && filter.Length > 2);
            // WHERE is written only when at least one clause follows, so a call with no list and
            // no filter returns every row the base script selects.
            if (include_app_ids || include_filter)
                sb.Append(" WHERE ");

            // The ids are sticky_application_id values: they are translated to application_id
            // through a subquery on asm_sticky_application.
            if (include_app_ids) {
                sb.Append( "( [application_id] IN ( SELECT application_id FROM [dbo].[asm_sticky_application] WHERE sticky_application_id IN ( " );
                sb.Append( BuildAppIDString( app_ids ) );
                sb.Append( " ) ) ) " );
            }

            // AND is needed only when both clauses are present; with a single clause the two joins
            // stay independent.
            if (include_app_ids) {
                if (include_filter)
                    sb.Append( " AND " );
            }

            // The filter string is placed verbatim inside parentheses, so the caller supplies a
            // complete SQL predicate over the columns of the base script.
            if (include_filter) {
                sb.Append("( ");
                sb.Append( filter );
                sb.Append(" )");
            }

            // Appended without a leading space; after a WHERE clause it follows ')' or ' ', and
            // with no clauses it attaches directly to the end of the resource text.
            sb.Append( "ORDER BY [application_id] ASC" );

            // set up for execution ...
            tran.Cmd.CommandText = sb.ToString();
            tran.Cmd.CommandType = CommandType.Text;

            // execute and marshal the set of rows ...
            return ExecuteAndConstructArray( tran );
        }

        // warning: manual code, likely to get overwritten by the Mimic generator!
        public static void SetApplicationAlias( Transaction tran, int sticky_application_id, string product_name, string manufacturer, string version_string ) {
            // construct a command object ...
            tran.CreateCommand();
            // Fills the set_application_alias script by text substitution, not by parameters. The
            // two name values are used as-is apart from quote escaping, so product_name and
            // manufacturer must not be null, because Replace is called on them.
            string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.set_application_alias.sql" );
            // Doubling each single quote keeps the value inside a T-SQL string literal; for
            // example O'Brien becomes O''Brien.
            product_name = product_name.Replace( "'", "''" );
            manufacturer = manufacturer.Replace( "'", "''" );
            sql = sql.Replace( "{PRODUCT_NAME}", product_name );
            sql = sql.Replace( "{MANUFACTURER}", manufacturer );
            // A null version_string becomes an empty literal for {VERSION_STRING}, but the raw
            // value, possibly null, is still handed to ParseVersion for {VERSION_NUMBER}.
            sql = sql.Replace("{VERSION_STRING}", (version_string ?? string.Empty).Replace("'", "''"));
            sql = sql.Replace("{VERSION_NUMBER}", BriveTor.ASM.Common.Version.ParseVersion(version_string).ToString());
            // The sticky id is written as plain decimal digits, so {APP_SID} must appear in the
            // script where a numeric value is expected.
            sql = sql.Replace( "{APP_SID}", sticky_application_id.ToString() );
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            // execute it and marshal the row ...
            tran.Cmd.ExecuteNonQuery();
        }

        // warning: manual code, likely to get overwritten by the Mimic generator!
        public static void ClearApplicationAlias( Transaction tran, int sticky_application_id ) {
            // construct a command object ...
            tran.CreateCommand();
            // Substitutes only {APP_SID} into the clear_application_alias script and runs it as a
            // non-query, mirroring SetApplicationAlias.
            string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.clear_application_alias.sql" );
            sql = sql.Replace("{APP_SID}", sticky_application_id.ToString());
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            // execute it and marshal the row ...
            tran.Cmd.ExecuteNonQuery();
        }

        // warning: manual code, likely to get overwritten by the Mimic generator!
        public static int[][] GetSummaryFilterBar( Transaction tran, IList<int> app_ids ) {
            // construct a command object ...
            tran.CreateCommand();

            // build the sql + bind any vars ...
            string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.get_summary_filter_bar.sql" );

            // for each object id, add to the inner join to reference the passed in datatable ( assumed to be _temp_app_ids )
            sql = sql.Replace( "{APP_IDS}", BuildAppIDString( app_ids ) );

            // assign the sql to the command + set the mode of execution ...
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;
            
            // The result is a fixed table of 28 slots. Row n of the reader fills slot n with the
            // Int32 values from columns 1 and 2; column 0 is not read. Slots past the last row
            // stay null, and at most 28 rows fit.
            int[][] ret = new int[ 28 ][ ];
            // ok, read the results ...
            using (DbDataReader row = tran.Cmd.ExecuteReader()) {
                // Counts rows as they are read; it is the only link between reader order and slot
                // position, so the query's row order sets the meaning of each slot.
                int index = 0;
                // iterate each row ...
                while( row.Read() ) {
                    // unmarshal it ...
                    ret[index++] = new int[]{ row.GetInt32(1), row.GetInt32(2) };
                }

                row.Close();
            }

            return ret;
        }

        /// <summary>
        /// Joins int ids with bare commas, for example {3, 9} gives "3,9", ready for an IN ( ... )
        /// list. An empty collection gives an empty string.
        /// </summary>
        public static string BuildAppIDString( ICollection<int> app_ids ) {
            return BuildCSString<int>( app_ids );
        }

        /// <summary>
        /// Same as the int overload, for long ids.
        /// </summary>
        public static string BuildAppIDString( ICollection<long> app_ids ) {
            return BuildCSString<long>( app_ids );
        }

        /// <summary>
        /// Joins application_id values with ", ", so it differs from the other overloads by the
        /// space. For apps with ids 5 and 12 it builds "5, 12, " and trims the last two characters
        /// to "5, 12". The capacity of 13 characters per app is only an initial size hint.
        /// </summary>
        public static string BuildAppIDString(asm_application[] apps) {
            StringBuilder sb = new StringBuilder( apps.Length * 13 );
            foreach (asm_application a in apps) {
                sb.Append( a.application_id.ToString() );
                sb.Append( ", " );
            }

            // Only an empty array leaves the builder shorter than 2 characters, since every app
            // appends at least a digit plus ", ".
            if (sb.Length < 2)
                return string.Empty;
            return sb.ToString(0, sb.Length - 2);
        }

        /// <summary>
        /// Writes a comma before every element except the first. It tests whether the builder is
        /// still empty rather than keeping a counter. A null collection throws on Count before
        /// anything is built.
        /// </summary>
        private static string BuildCSString<T>( ICollection<T> app_ids ) {
            StringBuilder sb = new StringBuilder( app_ids.Count * 13 );
            foreach (T index in app_ids) {
                if (sb.Length > 0)
                    sb.Append( "," );
                sb.Append( index.ToString() );
            }

            return sb.ToString();
        }

        /// <summary>
        /// Places app_ids as raw text into {APP_IDS}, so the caller passes an already joined list
        /// such as one from BuildAppIDString. The data adapter's Fill creates one table in the
        /// returned DataSet per result set the script produces.
        /// </summary>
        public static DataSet ReadFileAndRegistryData( Transaction tran, string identifier, string app_ids ) {
            // build the sql ...
            tran.CreateCommand();
            string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.get_file_and_registry_data.sql" );
            sql = sql.Replace( "{APP_IDS}", app_ids );

            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            // Get the data.
            DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
            ad.SelectCommand = tran.Cmd;
            DataSet info = new DataSet();
            ad.Fill( info );

            return info;

        }

        /// <summary>
        /// Substitutes the rule module id as digits and app_sids as raw text. That text can be a
        /// comma-separated id list or a subquery, as the two-argument overload shows, and all
        /// result sets are returned in a DataSet.
        /// </summary>
        public static DataSet ReadModuleApplicationComplexities( Transaction tran, int rule_module_id, string app_sids ) {
            // build the sql ...
            tran.CreateCommand();
            string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.read_module_application_complexities.sql" );
            sql = sql.Replace( "{RULE_MODULE_ID}", rule_module_id.ToString() );
            sql = sql.Replace( "{APP_SIDS}", app_sids );

            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            // Get the data.
            DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
            ad.SelectCommand = tran.Cmd;
            DataSet info = new DataSet();
            ad.Fill( info );

            return info;

        }

        /// <summary>
        /// Runs the same complexities script over every sticky application as a non-query,
        /// discarding any rows. It does not create a command, so tran.Cmd must already be set up by
        /// the caller.
        /// </summary>
        public static void ReadModuleApplicationComplexities( Transaction tran, string app_sids ) {
            // build the sql ...
            string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.read_module_application_complexities.sql" );
            // Refuses to run if the script still contains the {RULE_MODULE_ID} placeholder,
            // because this overload has no value to put there and would otherwise send the raw
            // placeholder to the server.
            if (sql.Contains( "{RULE_MODULE_ID}" ))
                throw new InvalidProgramException();
            // Instead of a list of ids, {APP_SIDS} becomes a subquery over asm_sticky_application,
            // so the script covers all sticky applications.
            sql = sql.Replace( "{APP_SIDS}", "SELECT sticky_application_id FROM [dbo].[asm_sticky_application]" );

            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            // execute and don't return anything ...
            tran.Cmd.ExecuteNonQuery();

        }

        /// <summary>
        /// Runs the maintain_alias_after_reload script with the aliased entity's id as
        /// {OLD_APP_TID} and this entity's own id as {NEW_APP_TID}. The direction matters: swapping
        /// the two objects swaps the ids in the script.
        /// </summary>
        public void ReinstateAlias(Transaction tran, asm_application aliased_app) {
            // build the sql ...
            tran.CreateCommand();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.maintain_alias_after_reload.sql");
            sql = sql.Replace("{OLD_APP_TID}", aliased_app.application_id.ToString());
            sql = sql.Replace("{NEW_APP_TID}", this.application_id.ToString());

            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            // Get the data.
            tran.Cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Count all the objects that match a given set of criteria, this
        /// executes:
        ///
        ///     SELECT COUNT(*) as 'count' FROM [Table]
        /// 
        /// * The caller should BeginTran on the transaction object, but not
        /// commit or roll it back
        /// .
        /// </summary>
        /// <param name="tran"></param>
        /// <returns></returns>
        public static int Count(Transaction tran) {
            // Opens and commits its own transaction around the single COUNT(*) statement on the
            // command the Transaction exposes.
            tran.BeginTran(false);
            string sql = "SELECT COUNT(*) as 'count' FROM [dbo].[asm_application]";
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;
            // COUNT(*) returns an SQL int, which arrives boxed as Int32, so the direct cast to int
            // matches.
            int ret = (int)tran.Cmd.ExecuteScalar();
            tran.CommitTran();
            return ret;
        }
        
        /// <summary>
        /// Builds a table of (sticky_application_id, rule_module_identifier) pairs. The inline
        /// batch copies the apps that have a sticky id and the rep_cell rows into temp tables,
        /// remaps the three axis ids through the bulk_temp tables, and joins axis one to
        /// applications and axis three to active rules whose module identifier matches. Each app
        /// with no matching pair then gets one row marked 'APPLICATION_TRIGGERED_NO_RULES'. The
        /// temp tables are dropped before the batch ends.
        /// </summary>
        public static DataTable SelectAppsXRulesTable(Transaction tran, string rule_module_identifier)  {

            DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();

            ad.SelectCommand = tran.CreateCommand();
            ad.SelectCommand.CommandText = @"
    -- limit the set of apps we're looking at ...
    SELECT      a.[application_id], sa.[sticky_application_id], a.[identifier]
    INTO        #app_ids 
    FROM        [dbo].[asm_sticky_application] AS sa
    INNER JOIN  [dbo].[asm_application] AS a            ON  sa.[application_id]     = a.[application_id]

    CREATE INDEX [idx_app_ids_app_id]       ON #app_ids( [application_id] )
    CREATE INDEX [idx_app_ids_identifier]   ON #app_ids( [identifier] )


    -- determine the cell mappings ...
    SELECT      c.*
    INTO        #cells
    FROM        [dbo].[rep_cell] AS c

    CREATE INDEX [idx_cell]         ON #cells( [cell_id] )
    CREATE INDEX [idx_axis_one]     ON #cells( [axis_one_id] )
    CREATE INDEX [idx_axis_two]     ON #cells( [axis_two_id] )
    CREATE INDEX [idx_axis_three]   ON #cells( [axis_three_id] )
    CREATE INDEX [idx_eta]          ON #cells( [eta] )
    CREATE INDEX [idx_theta]        ON #cells( [theta] )
    CREATE INDEX [idx_iota]         ON #cells( [iota] )

    UPDATE      c
    SET         [axis_one_id]   = m1.[a]
    FROM        #cells AS c
    INNER JOIN  [dbo].[bulk_temp_xxx] AS m1 ON  c.[eta]     = m1.[b]

    UPDATE      c
    SET         [axis_two_id]   = m2.[a]
    FROM        #cells AS c
    INNER JOIN  [dbo].[bulk_temp_yyy] AS m2 ON  c.[theta]   = m2.[b]

    UPDATE      c
    SET         [axis_three_id] = m3.[a]
    FROM        #cells AS c
    INNER JOIN  [dbo].[bulk_temp_zzz] AS m3 ON  c.[iota]    = m3.[b]

    SELECT DISTINCT aa.[sticky_application_id] AS [sticky_application_id],
                    r.[identifier] as [rule_module_identifier]
    INTO			#results
    FROM            #cells AS c
    INNER JOIN      [dbo].[rep_axis_one] AS ra1                     ON  c.[axis_one_id]             = ra1.[axis_one_id]
    INNER JOIN      [dbo].[asm_application] AS a                    ON  ra1.[identifier]            = a.[identifier]
    INNER JOIN      #app_ids AS aa                                  ON  a.[application_id]          = aa.[application_id]
    INNER JOIN      [dbo].[rep_axis_three] AS ra3                   ON  c.[axis_three_id]           = ra3.[axis_three_id]
    INNER JOIN      [dbo].[asm_rule] AS r                           ON  ra3.[identifier]            = r.[identifier]
                                                                    AND r.[active]                  = 1
	INNER JOIN      [dbo].[asm_rule_group] AS arg					ON arg.rule_group_id = r.rule_group_id
	INNER JOIN		[dbo].[asm_rule_module] AS arm					ON arm.rule_module_id = arg.rule_module_id
	WHERE arm.identifier = '@RM_ID'
	INSERT INTO #results
	SELECT sticky_application_id, 'APPLICATION_TRIGGERED_NO_RULES' from #app_ids
	WHERE sticky_application_id NOT IN (select distinct sticky_application_id from #results)
	
	select * from #results
	
	
	DROP TABLE #results
	DROP TABLE #cells
	DROP TABLE #app_ids";
            // '@RM_ID' sits inside quotes in the batch, so it is replaced as text, not bound, with
            // single quotes doubled. A null identifier makes Replace remove the placeholder,
            // leaving an empty literal that matches only a module with an empty identifier.
            ad.SelectCommand.CommandText = ad.SelectCommand.CommandText.Replace("@RM_ID", rule_module_identifier == null ? null : rule_module_identifier.Replace("'", "''"));

            // Adds an @identifier String parameter carrying rule_module_identifier to the command
            // before Fill runs the batch.
            DbParameter identifier_param           = ad.SelectCommand.CreateParameter();
            identifier_param.ParameterName         = "@identifier";
            identifier_param.Direction             = ParameterDirection.Input;
            identifier_param.DbType                = DbType.String;
            identifier_param.Value                 = rule_module_identifier;
            ad.SelectCommand.Parameters.Add( identifier_param );

            DataTable dt = new DataTable();
            ad.Fill(dt);

            return dt;

        }


        public static DataSet RetrieveReportingIDs(Transaction tran, string rule_module_identifier) {

            DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
            ad.SelectCommand = tran.CreateCommand();
            string sql = Resource.GetStringResource(
                "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.retrieve_reporting_ids.sql"
            );

            ad.SelectCommand.CommandText = sql;
            DbParameter report_identifier = ad.SelectCommand.CreateParameter();
            report_identifier.ParameterName = "@report_identifier";
            report_identifier.Direction = ParameterDirection.Input;
            report_identifier.DbType = DbType.String;
            report_identifier.Value = rule_module_identifier;
            ad.SelectCommand.Parameters.Add(report_identifier);

            DataSet ds = new DataSet();
            ad.Fill(ds);

            return ds;

        }


        public static DataSet RetrieveReportingIDs(Transaction tran) {

            DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
            ad.SelectCommand = tran.CreateCommand();
            string sql = Resource.GetStringResource(
                "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.retrieve_reporting_ids.sql"
            );

            DbParameter report_identifier = ad.SelectCommand.CreateParameter();
            report_identifier.ParameterName = "@report_identifier";
            report_identifier.Direction = ParameterDirection.Input;
            report_identifier.DbType = DbType.String;
            // DBNull.Value, not null, is what sends SQL NULL through the parameter.
            report_identifier.Value = DBNull.Value;
            ad.SelectCommand.Parameters.Add(report_identifier);

            ad.SelectCommand.CommandText = sql;

            DataSet ds = new DataSet();
            ad.Fill(ds);

            return ds;

        }
        
        /// <summary>
        /// Loads this entity by the id in long_key_id using the retrieve_by_static_app_id script.
        /// It sets parameter 0 to that id and every other parameter to DBNull, executes through
        /// DbReliableExecutor, then reads the parameters back with Unmarshal. The command must
        /// already carry parameters in the slot order Unmarshal reads.
        /// </summary>
        public virtual void RetrieveByStaticAppID(Transaction aTran) {

            // assure that the object isn't allowed to drop into expired state
            JoinTran(aTran);

            // Construct a command object.
            Cmd.CommandText = Resource.
                GetStringResource(
                    "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.retrieve_by_static_app_id.sql"
                );
            Cmd.CommandType = CommandType.Text;

            // set the first param to the static app id ...
            aTran.Cmd.Parameters[0].Value = long_key_id;

            // set the rest to null ...
            int count = aTran.Cmd.Parameters.Count;
            int index = 0;
            // The pre-increment starts at index 1, so parameter 0 keeps the id just assigned and
            // only parameters 1 to count-1 are cleared.
            while (( ++index ) < count)
                aTran.Cmd.Parameters[index].Value = DBNull.Value;

            // execute it ...
            DbReliableExecutor.ExecuteNonQuery(aTran);

            // ... throw a NoRowsAffected if all of the returned parameters are still null.
            bool all_null = true;
            // After execution, the parameters are scanned from index 1 on. The loop stops at the
            // first one no longer holding DBNull. For example, if parameter 3 now has a value,
            // all_null turns false there and parameters 4 onward are not examined.
            int count2 = aTran.Cmd.Parameters.Count;
            int index2 = 0;
            while ((++index2) < count2 && all_null != false) {
                all_null = all_null && (aTran.Cmd.Parameters[index2].Value == DBNull.Value);
            }
            // If every parameter after slot 0 is still DBNull, the script set nothing and
            // NoRowsAffected is raised before any field changes. A command with only one parameter
            // also takes this path, because the loop never runs.
            if (all_null)
                throw new NoRowsAffected();

            // Slot 0 is read back into application_id along with the other 17 slots.
            Unmarshal( aTran );

            // tidy up ...
            aTran.Cmd.Connection = null;
            // Detaches the connection and drops the command, so the next operation on aTran has to
            // create a new command.
            aTran.Cmd = null;
        }

        /// <summary>
        /// Replaces tran.Cmd with a fresh command and runs the asm_application_get_all_selected
        /// script for one user and one selection.
        /// </summary>
        public static asm_application[] GetAllSelectedApplications(Transaction tran, int user_id , int selectionId)
        {
            tran.Cmd = tran.ProviderFactory.CreateCommand();
            tran.Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application_get_all_selected.sql");
            tran.Cmd.CommandType = CommandType.Text;
            // SqlParameter is created directly, not through the provider factory, so this method
            // depends on the command being a SqlClient command.
            tran.Cmd.Parameters.Add(new SqlParameter("@UserId", user_id));
            tran.Cmd.Parameters.Add(new SqlParameter("@SelectionId", selectionId));
           return ExecuteAndConstructArray(tran);
        }

        /// <summary>
        /// Check to see if the supplied GUID exists in the application table
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="guididentifier"></param>
        /// <returns></returns>
        public static bool DoesGuidIdentifierExist(Transaction tran, string guididentifier)
        {
            // A null identifier answers false without touching the database.
            if(guididentifier != null)
            {
                // construct the query ...
                DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
                ad.SelectCommand = tran.CreateCommand();
                string sql = 
                    "SELECT     dbo.asm_application.application_id\r\n" + 
                    "                        FROM       dbo.asm_application                      \r\n" + 
                    "                        WHERE     (dbo.asm_application.identifier = '{REP_IDENTIFIER}')";
                
                // The identifier is embedded as a quoted literal with single quotes doubled, for
                // example ab'c becomes 'ab''c'.
                sql = sql.Replace( "{REP_IDENTIFIER}", guididentifier.Replace( "'", "''" ) );

                ad.SelectCommand.CommandText = sql;

                DataTable info = new DataTable();
                ad.Fill( info );
                // Any row at all counts as a match, so duplicate identifiers still yield true.
                if (info.Rows.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Get the transient application ID for the supplied guid.
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="guididentifier"></param>
        /// <returns></returns>
        public static  Nullable<int> GetTransientIDFromGuidIdentifier(Transaction tran, string guididentifier)
        {
            // Stays null unless the query returns an id, and the method returns it as is. A null
            // identifier skips the query.
            Nullable<int> ret = null;

            if(guididentifier != null)
            {
                // construct the query ...
                DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
                ad.SelectCommand = tran.CreateCommand();
                string sql = 
                    "SELECT     dbo.asm_application.application_id\r\n" + 
                    "                        FROM       dbo.asm_application                      \r\n" + 
                    "                        WHERE     (dbo.asm_application.identifier = '{REP_IDENTIFIER}')";
                
                sql = sql.Replace( "{REP_IDENTIFIER}", guididentifier.Replace( "'", "''" ) );

                ad.SelectCommand.CommandText = sql;

                Nullable<int> tentativeRet = null;
                // execute it ...
                try
                {
                    // ExecuteScalar takes the first column of the first row. When no row matches
                    // it returns null, and unboxing that to int throws. The catch below therefore
                    // turns an unknown identifier into a null result, as it does for any other
                    // failure.
                    tentativeRet = (int)ad.SelectCommand.ExecuteScalar();
                    ret = tentativeRet;
                }
                catch(Exception e)
                {
                    // The exception is logged with the identifier and message and then swallowed,
                    // so callers see only a null return and must check HasValue.
                    Logger.WriteLine("asmapplication: GetTransientIDFromGuidIdentifier was unable to translate GUID Identifier " + guididentifier + 
                        " into a Transient Application ID, because of an Exception with details: " + e.Message + 
                        ". This can occur if an attempt is made to Analyse an MSI that failed to Import.");
                }
                // null return value if there is any exception
            }

            return ret;
        }
        /// <summary>
        /// Get the sticky application ID for the supplied guid.
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="guididentifier"></param>
        /// <returns></returns>
        public static  Nullable<int> GetStickyIDFromGuidIdentifier(Transaction tran, string guididentifier)
        {
            // Works like GetTransientIDFromGuidIdentifier but joins asm_sticky_application to
            // return sticky_application_id. An application with no sticky row yields no result and
            // so comes back null through the catch.
            Nullable<int> ret = null;

            if(guididentifier != null)
            {
                // construct the query ...
                DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
                ad.SelectCommand = tran.CreateCommand();
                string sql = 
                    "SELECT     dbo.asm_sticky_application.sticky_application_id\r\n" + 
                    "                    FROM         dbo.asm_application INNER JOIN dbo.asm_sticky_application ON dbo.asm_application.application_id = dbo.asm_sticky_application.application_id\r\n" + 
                    "                    WHERE     (dbo.asm_application.identifier = '{REP_IDENTIFIER}')";

                sql = sql.Replace( "{REP_IDENTIFIER}", guididentifier.Replace( "'", "''" ) );

                ad.SelectCommand.CommandText = sql;

                Nullable<int> tentativeRet = null;
                // execute it ...
                try
                {
                    // With several sticky rows for one identifier, ExecuteScalar keeps only the
                    // first one the server returns.
                    tentativeRet = (int)ad.SelectCommand.ExecuteScalar();
                    ret = tentativeRet;
                }
                catch(Exception e)
                {
                    Logger.WriteLine("asmapplication: GetStickyIDFromGuidIdentifier was unable to translate GUID Identifier " + guididentifier + 
                        " into a Sticky Application ID, because of an Exception with details: " + e.Message + 
                        ". This can occur if an attempt is made to Analyse an MSI that failed to Import.");
                }
                // null return value if there is any exception
            }

            return ret;
        }

        /// <summary>
        /// Runs the save_application_complexity script for one sticky id through a data adapter's
        /// Fill, which executes the whole batch. The buffered DataSet is not returned, so any rows
        /// the script selects are discarded.
        /// </summary>
        public static void SaveApplicationComplexity( Transaction tran, int app_sid ) {
            // build the sql ...
            tran.CreateCommand();
            string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.save_application_complexity.sql" );
            sql = sql.Replace( "{APP_SID}", app_sid.ToString() );

            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            // ok, go, and buffer up the results ...
            DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
            ad.SelectCommand = tran.Cmd;
            DataSet info = new DataSet();
            ad.Fill( info );
        }



        /// <summary>
        /// Returns an empty DataTable with no columns and no rows, without querying, when the list
        /// is null or empty. Otherwise it fills the table from the guid_to_appsid script built by
        /// GetQueryStringStickyAppsIdsForGuids.
        /// </summary>
        public static DataTable ConvertGUIDIdentifiersToStickyAppID(Transaction tran, List<string> guid_identifiers) {
            DataTable dt = new DataTable();

            if (guid_identifiers == null || guid_identifiers.Count <= 0)
                return dt;

            DbDataAdapter ad = tran.ProviderFactory.CreateDataAdapter();
            ad.SelectCommand = tran.CreateCommand();
            ad.SelectCommand.CommandText = GetQueryStringStickyAppsIdsForGuids(guid_identifiers);

            ad.Fill(dt);

            return dt;
        }

        /// <summary>
        /// Flattens the converted table into (identifier, sticky id) pairs in row order. The int?
        /// slot is always filled here, because each value comes from a non-null int column read.
        /// </summary>
        public static List<KeyValuePair<string, int?>> GetStickyAppIdsForGuids(Transaction tran, List<string> guids) {
            List< KeyValuePair<string, int?>> app_ids = new List<KeyValuePair<string,int?>>();

            if (guids != null && guids.Any()) {
                DataTable dt = ConvertGUIDIdentifiersToStickyAppID(tran, guids);
                foreach (var row in dt.AsEnumerable()) {
                    // Field<int> throws if sticky_application_id is DBNull, so the script must
                    // return non-null ids in a column of that exact name, together with an
                    // identifier column.
                    int sticky_app_id      = row.Field<int>("sticky_application_id");
                    string identifier      = row.Field<string>("identifier");
                    app_ids.Add(new KeyValuePair<string, int?>(identifier, sticky_app_id));
                }
            }

            return app_ids;
        }

        /// <summary>
        /// Inserts one INSERT statement per GUID in place of {%INSERT_SNIPPET_HERE%}, so the script
        /// can fill its #identifiers temp table before joining. For ["a", "b'c"] the snippet is
        /// "INSERT INTO #identifiers VALUES ('a');" and "INSERT INTO #identifiers VALUES
        /// ('b''c');", each ending with Environment.NewLine.
        /// </summary>
        private static string GetQueryStringStickyAppsIdsForGuids(List<string> guids) {
            string sql = Resource.GetStringResource(
                "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.guid_to_appsid.sql"
            );

            string insert_snippet = string.Empty;
            foreach (string guid in guids) {
                // A null entry becomes an empty-string row instead of failing, and single quotes
                // are doubled to stay inside the literal.
                insert_snippet += "INSERT INTO #identifiers VALUES ('" + (guid ?? string.Empty).Replace("'", "''") + "');" + Environment.NewLine;
            }

            return sql.Replace("{%INSERT_SNIPPET_HERE%}", insert_snippet);
        }

    }
}
