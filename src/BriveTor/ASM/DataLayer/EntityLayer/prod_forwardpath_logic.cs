/*
 * Maps rows of the dbo.prod_forwardpath_logic table to objects and runs related queries on the
 * same database. Per-row create, retrieve, update and delete go through the Entity base class. The
 * static constructor gives it the SQL script ids, and Marshal, Unmarshal, ObjectFactory and
 * BindParams move column values by ordinal in one shared column order. The other static methods
 * take SQL text from embedded resources or inline strings, fill placeholders by string
 * replacement, and run it on the caller's Transaction, returning a DataTable or DataSet. Several
 * expand one template per rule module and join the copies with UNION, so one result set covers
 * every module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Extensions;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Entity for one forward-path logic script. Marking it Serializable lets its private fields,
    /// including the full source text, go through .NET serialization.
    /// </summary>
    [Serializable]
    public class prod_forwardpath_logic : Entity<prod_forwardpath_logic>
    {
        /// <summary>
        /// Runs once per type, before any static member is used, so the base class has its script
        /// namespace and ids before any SQL is looked up by them.
        /// </summary>
        static prod_forwardpath_logic()
        {
            // RetrieveAll shows how these are used: SqlScripts.Singleton.GetSqlScript(Namespace,
            // id) turns the pair into SQL text.
            Namespace       = SqlScripts.BriveTorNamespace;
            CreateSQL       =  0x01160101;
            RetrieveSQL     =  0x01160201;
            RetrieveAllSQL  =  0x01160301;
            RetrieveByValAndSQL = 0x01160302;
            RetrieveByValOrSQL =  0x01160303;
            UpdateSQL       =  0x01160401;
            DeleteSQL       =  0x01160501;
        }

        /// <summary>
        /// Backing fields. Unmarshal writes them by ref, which skips the SetProp calls in the
        /// property setters.
        /// </summary>
        private int           m_forwardpath_logic_id;
        private string        m_name;
        private string        m_description;
        private int           m_forwardpath_logic_type_id;
        private string        m_sourcecode;
        /// <summary>
        /// Nullable because the column may hold NULL. ObjectFactory maps DBNull to null here.
        /// </summary>
        private int?          m_user_id=null;
        private int?          m_active=null;


        


        /// <summary>
        /// Exposes forwardpath_logic_id as the generic key the base class works with. Setting
        /// key_id goes through the property, so SetProp is still called.
        /// </summary>
        public override int key_id
        {
            get { return forwardpath_logic_id; }
            set { forwardpath_logic_id = value; }
        }
            

        /// <summary>
        /// Each setter stores the value first and then calls SetProp with the exact column name, so
        /// the name string must match the SqlField column.
        /// </summary>
        [SqlField]
        public int forwardpath_logic_id
        {
            get { return m_forwardpath_logic_id; } 
            set { m_forwardpath_logic_id = value; SetProp("forwardpath_logic_id"); }
        }

        [SqlField]
        public string name
        {
            get { return m_name; } 
            set { m_name = value; SetProp("name"); }
        }

        [SqlField]
        public string description
        {
            get { return m_description; } 
            set { m_description = value; SetProp("description"); }
        }

        [SqlField]
        public int forwardpath_logic_type_id
        {
            get { return m_forwardpath_logic_type_id; } 
            set { m_forwardpath_logic_type_id = value; SetProp("forwardpath_logic_type_id"); }
        }

        [SqlField]
        public string sourcecode
        {
            get { return m_sourcecode; } 
            set { m_sourcecode = value; SetProp("sourcecode"); }
        }

        [SqlField]
        public int?  user_id 
        {
            get { return m_user_id; } 
            set { m_user_id = value; SetProp("user_id"); }
        }

        [SqlField]
        public int?  active 
        {
            get { return m_active; } 
            set { m_active = value; SetProp("active"); }
        }

        

        /// <summary>
        /// Builds one text fingerprint of the whole table, so callers can compare two results to
        /// see whether its rows changed. Each row's BINARY_CHECKSUM is cast to bigint and
        /// multiplied by 0x10000, and those products are averaged. For checksums 10 and 20 that
        /// gives 655360 and 1310720, and the average is 983040, returned as "983040".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            // Get command object to use.
            aTran.CreateCommand();

            // The nolock hint reads without taking shared locks, so the value can include
            // uncommitted rows.
            string l_sql_stmt = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_forwardpath_logic] WITH (nolock)";
            aTran.Cmd.CommandText = l_sql_stmt;
            aTran.Cmd.CommandType = CommandType.Text;

            object o_checksum = aTran.Cmd.ExecuteScalar();

            // AVG over an empty table yields NULL, which ADO.NET returns as DBNull. That case
            // comes back as the literal string "null", not a null reference.
            if( o_checksum  == DBNull.Value )
            {
                return "null";
            }
            else
            {
                return (string)o_checksum;
            }                

        }


        

        /// <summary>
        /// Builds an instance from one row of values whose ordinals 0 to 6 follow the same column
        /// order as Marshal and Unmarshal. Only description, sourcecode, user_id and active check
        /// for DBNull. A DBNull in ordinal 0, 1 or 3 makes the direct cast throw
        /// InvalidCastException.
        /// </summary>
        protected static prod_forwardpath_logic ObjectFactory( object[] aValues )
        {
            prod_forwardpath_logic rec = new prod_forwardpath_logic();

            rec.forwardpath_logic_id =      (int)aValues[0];
            rec.name =               (string)aValues[1];
            rec.description =        aValues[2] == DBNull.Value ? null : (string)aValues[2];
            rec.forwardpath_logic_type_id =  (int)aValues[3];
            rec.sourcecode =         aValues[4] == DBNull.Value ? null : (string)aValues[4];
            rec.user_id =            aValues[5] == DBNull.Value ? null : (int?)aValues[5];
            rec.active =             aValues[6] == DBNull.Value ? null : (int?)aValues[6];
            

            return rec;
        }


        /// <summary>
        /// Declares one parameter per column in ordinal order. The sizes passed are 128 for name,
        /// 2048 for description and Int32.MaxValue for sourcecode, and 0 for the integer columns.
        /// </summary>
        protected static void BindParams( Transaction aTran )
        {            
            BindParam( aTran, "@forwardpath_logic_id" ,DbType.Int32      , 0);
            BindParam( aTran, "@name"                 ,DbType.String     , 128 );
            BindParam( aTran, "@description"          ,DbType.String     , 2048 );
            BindParam( aTran, "@forwardpath_logic_type_id" ,DbType.Int32      , 0);
            BindParam( aTran, "@sourcecode"           ,DbType.String     , Int32.MaxValue );
            BindParam( aTran, "@user_id"              ,DbType.Int32      , 0);
            BindParam( aTran, "@active"               ,DbType.Int32      , 0);
            
        }


        /// <summary>
        /// Writes the current property values into parameter slots 0 to 6. The order must match
        /// BindParams and ObjectFactory, or values land in the wrong columns.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, forwardpath_logic_id);
            Marshal(aTran, 1, name);
            Marshal(aTran, 2, description);
            Marshal(aTran, 3, forwardpath_logic_type_id);
            Marshal(aTran, 4, sourcecode);
            Marshal(aTran, 5, user_id);
            Marshal(aTran, 6, active);
            
        }

        /// <summary>
        /// Reads slots 0 to 6 straight into the backing fields, in the same ordinal order as
        /// Marshal.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal(aTran, ref m_forwardpath_logic_id, 0 );
            Unmarshal(aTran, ref m_name, 1 );
            Unmarshal(aTran, ref m_description, 2 );
            Unmarshal(aTran, ref m_forwardpath_logic_type_id, 3 );
            Unmarshal(aTran, ref m_sourcecode, 4 );
            Unmarshal(aTran, ref m_user_id, 5 );
            Unmarshal(aTran, ref m_active, 6 );
            
        }

        /// <summary>
        /// Replaces the transaction's command with a fresh one from the provider factory before
        /// loading the RetrieveAll script, so no text or parameters left from an earlier call carry
        /// over.
        /// </summary>
        public static prod_forwardpath_logic[] RetrieveAll( Transaction aTran )
        {
            aTran.Cmd             = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }

        /// <summary>
        /// Executes the SQL held in the prod_forwardpath_logic.sql resource
        /// </summary>
        public static DataTable RetrieveForwardPathItems(Transaction dal_tran)
        {
            // The SQL comes from an embedded resource by its full manifest name, so renaming or
            // moving the .sql file breaks this lookup.
            string l_sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_forwardpath_logic.sql");
            DbDataAdapter adapter = dal_tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = dal_tran.CreateCommand();
            adapter.SelectCommand.CommandText = l_sql;            
            DataTable dt = new DataTable();
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Fill on a DataSet adds one DataTable for each result set the resource script returns, so
        /// a script with several SELECTs yields several tables.
        /// </summary>
        public static DataSet RetrieveIntegrationDataSet(Transaction dal_tran, int sticky_application_id)
        {
            string l_sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_forwardpath_integration.sql");
            // The id is an int, so ToString gives only digits. For 42 the placeholder becomes 42.
            l_sql = l_sql.Replace("{STICKY_APPLICATION_ID}", sticky_application_id.ToString());

            DbDataAdapter adapter = dal_tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = dal_tran.CreateCommand();
            adapter.SelectCommand.CommandText = l_sql;
            DataSet dt = new DataSet();
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Marks exactly one script as active. The first statement sets every row to 0, and the
        /// second sets the chosen row to 1. Reversing them would leave all rows inactive. If the id
        /// matches no row, every row ends inactive.
        /// </summary>
        public static void SetActiveScript(Transaction dal_tran, int forwardpath_logic_id)
        {
            string set_inactive = "UPDATE dbo.prod_forwardpath_logic SET active = 0";
            string set_active_sql = "UPDATE dbo.prod_forwardpath_logic SET active = 1 WHERE forwardpath_logic_id = " + forwardpath_logic_id;

            // One new command serves both statements; only CommandText changes between the two
            // ExecuteNonQuery calls.
            dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
            dal_tran.Cmd.CommandType = CommandType.Text;

            dal_tran.Cmd.CommandText = set_inactive;
            DbReliableExecutor.ExecuteNonQuery(dal_tran);

            dal_tran.Cmd.CommandText = set_active_sql;
            DbReliableExecutor.ExecuteNonQuery(dal_tran);
        }

        public static DataTable GetModuleApplicationDetails(Transaction dal_tran, string module_identifier, int transient_app_id,string user_id)
        {
            string l_sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_forwardpath_getmoduleappdetails.sql");
            l_sql = l_sql.Replace("{MODULE_IDENTIFIER}", (module_identifier ?? string.Empty).Replace("]", "]]"));
            // transient_app_id is an int, so only digits reach the text. user_id is not spliced
            // in; it is passed as the @user_id parameter as given.
            l_sql = l_sql.Replace("{APPLICATION_ID}", transient_app_id.ToString());
            DbDataAdapter adapter = dal_tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = dal_tran.CreateCommand();
            adapter.SelectCommand.CommandText = l_sql;
            DbParameter module_identifier_param = adapter.SelectCommand.CreateParameter();
            module_identifier_param.ParameterName = "@module_identifier";
            module_identifier_param.Value = module_identifier ?? string.Empty;
            adapter.SelectCommand.Parameters.Add(module_identifier_param);
            DbParameter user_id_param = adapter.SelectCommand.CreateParameter();
            user_id_param.ParameterName = "@user_id";
            user_id_param.Value = user_id;
            adapter.SelectCommand.Parameters.Add(user_id_param);
            DataTable dt = new DataTable();
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Returns one table covering several applications and every rule module except the one
        /// whose upper-cased identifier is OPENQUERYMODULE. That same filtered module list is
        /// handed back through the out parameter, so the caller sees which modules were queried.
        /// </summary>
        public static DataTable GetModuleMultipleApplicationDetails(Transaction tran, List<int> appIds, out List<asm_rule_module> modules)
        {
            string l_sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_forwardpath_getmodulemultipleappdetails.sql");
            string l_sql_permodule = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_forwardpath_getmodulemultipleappdetails_permodule.sql");

            // ToUpper makes the exclusion case-insensitive, so "OpenQueryModule" is dropped too. A
            // module with a null identifier would throw here.
            modules = asm_rule_module.RetrieveAll(tran).Where(m=>m.identifier.ToUpper() != "OPENQUERYMODULE").ToList();

            StringBuilder appIdsForInsert = new StringBuilder(appIds.Count*100);

            // Emits one INSERT per application id into the #selectedapps temp table the main
            // script expects. For ids 3 and 7 the text is two lines, VALUES (3) and VALUES (7).
            // The capacity hints only presize the builders.
            appIds.ForEach((a) =>
            {
                appIdsForInsert.AppendFormat("INSERT INTO #selectedapps VALUES ({0}){1}",a.ToString(), Environment.NewLine);
            });

            StringBuilder moduleSelects = new StringBuilder(modules.Count * 500);
            // Joins one per-module SELECT per module with UNION placed only between items. For
            // three modules there are two UNIONs, and for none the main query is empty. UNION also
            // removes duplicate rows across modules.
            for (int i = 0; i < modules.Count; i++)
            {
                moduleSelects.Append(l_sql_permodule.Replace("{MODULE_IDENTIFIER}", modules[i].identifier));
                if (i != modules.Count - 1)
                {
                    moduleSelects.AppendFormat("{0}UNION{0}",Environment.NewLine);
                }
            }

            // The INSERT block fills {SELECTED_APPS} and the joined SELECTs fill {MAIN_QUERY}.
            // Both go into one batch, so the temp table is filled in the same command that reads
            // it.
            string execute_sql = l_sql.Replace("{SELECTED_APPS}", appIdsForInsert.ToString());
            execute_sql = execute_sql.Replace("{MAIN_QUERY}", moduleSelects.ToString());

            DbDataAdapter adapter = tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = execute_sql;

            DataTable applicationIds = new DataTable();
            adapter.Fill(applicationIds);

            return applicationIds;
        }

        /// <summary>
        /// Gets the image details for an application - Dynamically created SQL in dotnet as module content tables are dynamic
        /// </summary>
        public static DataTable GetModuleApplicationImageDetails(Transaction tran, IEnumerable<int> stickyAppIds,bool index)
        {
            // Unlike the multiple-application method, this one does not filter the module list, so
            // every module gets a SELECT.
            string l_sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_forwardpath_getimagesforapp.sql");

            asm_rule_module[] modules = asm_rule_module.RetrieveAll(tran);

            // A null stickyAppIds keeps this subquery text, so {APP_IDS} selects all sticky
            // applications. A non-null sequence, even an empty one, is replaced by the text
            // IEnumerableToString builds with a comma separator.
            string whereAppId="select sticky_application_id from [dbo].[asm_sticky_application]";
            if (stickyAppIds != null)
            {
                whereAppId = stickyAppIds.IEnumerableToString<int>(",");
            }

            StringBuilder sb = new StringBuilder(5000);
            // Each module copy gets its own identifier and the same application filter. The copies
            // are joined with UNION only between items, as in the multiple-application method.
            for (int i = 0; i < modules.Length; i++)
            {
                string l_sql_exec = l_sql.Replace("{MODULE_IDENTIFIER}", modules[i].identifier).Replace("{APP_IDS}", whereAppId);
                sb.Append(l_sql_exec);
                if (i != modules.Length - 1)
                {
                    sb.AppendFormat("{0}UNION{0}", Environment.NewLine);
                }
            }

            DataTable applicationsImages = new DataTable();
            DbDataAdapter adapter = tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = sb.ToString();
            adapter.Fill(applicationsImages);
            return applicationsImages;
        }

        /// <summary>
        /// Gets the pre image details for an application - Dynamically created SQL in dotnet as module content tables are dynamic
        /// </summary>
        /// <param name="index">Create an index based of values</param>
        public static DataTable GetModuleApplicationPreImageDetails(Transaction tran, IEnumerable<int> stickyAppIds, bool index)
        {
            // Same expansion as the image query above, with a different resource script. Here the
            // index flag is used after the fill.
            string l_sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_forwardpath_getpreimagesforapp.sql");

            StringBuilder sb = new StringBuilder(5000);
            asm_rule_module[] modules = asm_rule_module.RetrieveAll(tran);

            string whereAppId="select sticky_application_id from [dbo].[asm_sticky_application]";
            if (stickyAppIds != null)
            {
                whereAppId = stickyAppIds.IEnumerableToString<int>(",");
            }

            for (int i = 0; i < modules.Length; i++)
            {
                string l_sql_exec = l_sql.Replace("{MODULE_IDENTIFIER}", modules[i].identifier).Replace("{APP_IDS}",whereAppId);
                sb.Append(l_sql_exec);
                if (i != modules.Length - 1)
                {
                    sb.AppendFormat("{0}UNION{0}", Environment.NewLine);
                }
            }

            DbDataAdapter adapter = tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = sb.ToString();
            DataTable images = new DataTable();
            adapter.Fill(images);

            // With index set, the four columns below become the table's primary key, which enables
            // Rows.Find lookups on that combination. The assignment throws if a column is missing
            // from the result or if the filled rows repeat a key combination.
            if (index)
            {
                images.PrimaryKey = new DataColumn[] { 
                images.Columns["identifier"], 
                images.Columns["sticky_application_id_static"], 
                images.Columns["image_id_static"],
                images.Columns["pre_image_id_static"]};
            }

            return images;
        }

        public static DataSet GetRepositoryDefaultOverview(Transaction dal_tran,int user_id)
        {
            try
            {
                // The casts to SqlCommand and SqlParameter require the transaction's provider
                // factory to be SqlClient; any other provider throws InvalidCastException here.
                dal_tran.Cmd = (SqlCommand)dal_tran.ProviderFactory.CreateCommand();

                DbDataAdapter adapter = dal_tran.ProviderFactory.CreateDataAdapter();

                adapter.SelectCommand = (SqlCommand)dal_tran.ProviderFactory.CreateCommand();
                // The adapter's command is set to the transaction's connection and takes its
                // Transaction from the command just created on dal_tran.Cmd.
                adapter.SelectCommand.Connection = dal_tran.Cnx;
                adapter.SelectCommand.Transaction = dal_tran.Cmd.Transaction;
                adapter.SelectCommand.CommandText = "[dbo].[get_overview_summary]";
                adapter.SelectCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter p1 = (SqlParameter)adapter.SelectCommand.CreateParameter();
                p1.ParameterName = "@user_id";
                p1.DbType = DbType.Int32;
                p1.SqlDbType = SqlDbType.Int;
                p1.Value = user_id;

                SqlParameter p2 = (SqlParameter)adapter.SelectCommand.CreateParameter();
                p2.ParameterName = "@custom_report_id";
                p2.DbType = DbType.Int32;
                p2.SqlDbType = SqlDbType.Int;
                p2.Value = 1;

                

                adapter.SelectCommand.Parameters.Add(p1);
                adapter.SelectCommand.Parameters.Add(p2);

                DataSet dt = new DataSet();
                adapter.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception whose message is the fixed prefix
                // plus the original message. The original exception is not attached as the inner
                // exception.
                throw new Exception("Unable to GetRepositoryDefaultOverview because of the following Exception: " + ex.Message);
            }
        }

    }
}
