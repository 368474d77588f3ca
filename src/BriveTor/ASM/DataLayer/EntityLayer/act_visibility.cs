using System;
using System.Data;
using System.Data.Common;
using System.Reflection;
using BriveTor.ASM.Common;

// user code:
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Row of the act_visibility table. key_id maps onto visibility_id, so base-class code keyed on
    /// key_id reads and writes that column.
    /// </summary>
    [Serializable]
    public class act_visibility : Entity<act_visibility>
    {

        /// <summary>
        /// Script ids for each operation. RetrieveAll passes RetrieveAllSQL with Namespace to
        /// SqlScripts.Singleton.GetSqlScript, so each id must name a script there.
        /// </summary>
        static act_visibility()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 721153;
            RetrieveSQL = 721409;
            RetrieveAllSQL = 721665;
            RetrieveByValAndSQL = 721666;
            RetrieveByValOrSQL = 721667;
            UpdateSQL = 721921;
            DeleteSQL = 722177;
        }

        private int m_visibility_id;
        private int m_action_id;
        private int m_rule_module_id;
        private bool m_is_system;
        private bool m_invisible;

        /// <summary>
        /// Gets or sets the key_id value.
        /// </summary>
        public override int key_id { get { return visibility_id; } set { visibility_id = value; } }
        /// <summary>
        /// Gets or sets the visibility_id value.
        /// </summary>
        [SqlField]
        public int visibility_id { get { return m_visibility_id; } set { m_visibility_id = value; SetProp("visibility_id"); } }
        /// <summary>
        /// Gets or sets the action_id value.
        /// </summary>
        [SqlField]
        public int action_id { get { return m_action_id; } set { m_action_id = value; SetProp("action_id"); } }
        /// <summary>
        /// Gets or sets the rule_module_id value.
        /// </summary>
        [SqlField]
        public int rule_module_id { get { return m_rule_module_id; } set { m_rule_module_id = value; SetProp("rule_module_id"); } }
        /// <summary>
        /// Gets or sets the is_system value.
        /// </summary>
        [SqlField]
        public bool is_system { get { return m_is_system; } set { m_is_system = value; SetProp("is_system"); } }
        /// <summary>
        /// Gets or sets the invisible value.
        /// </summary>
        [SqlField]
        public bool invisible { get { return m_invisible; } set { m_invisible = value; SetProp("invisible"); } }

        public act_visibility() {}

        /// <summary>
        /// Build a BIGINT type checksum on all rows in the act_visibility table.
        /// </summary>
        /// <param name="aTran">The Transaction to use (and the database to hash)</param>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each row checksum is scaled by 0x10000 (65536) before AVG, because AVG over BIGINT
            // drops the fraction. Checksums 1 and 2 average to 1 unscaled but to 98304 (1.5 ×
            // 65536) scaled. NOLOCK lets the hash include rows not yet committed.
            String SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[act_visibility] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;

            Object result = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which arrives as DBNull, so callers get the
            // text "null" instead.
            if ( result == DBNull.Value )
                return "null";

            return (String)result;
        }

        // Create an object from the column array.  The columns are is table DB order.
        protected static act_visibility ObjectFactory(object[] aValues)
        {
            // Indices follow the column order of the retrieve scripts. Every cast here lacks a
            // DBNull check, so a NULL in any column throws InvalidCastException. Values go through
            // the setters, so SetProp runs for each.
            act_visibility t = new act_visibility();
            t.visibility_id = (int)aValues[0];
            t.action_id = (int)aValues[1];
            t.rule_module_id = (int)aValues[2];
            t.is_system = (bool)aValues[3];
            t.invisible = (bool)aValues[4];
            return t;
        }

        // Bind our member fields to the transaction
        protected static void BindParams(Transaction aTran)
        {
            // Parameter order here fixes the indices used by Marshal and Unmarshal. Add or move a
            // column in all three together.
            BindParam(aTran, "@visibility_id", DbType.Int32, 0);
            BindParam(aTran, "@action_id", DbType.Int32, 0);
            BindParam(aTran, "@rule_module_id", DbType.Int32, 0);
            BindParam(aTran, "@is_system", DbType.Boolean, 0);
            BindParam(aTran, "@invisible", DbType.Boolean, 0);
        }

        // Marshal this object's members onto the transaction
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, visibility_id);
            Marshal(aTran, 1, action_id);
            Marshal(aTran, 2, rule_module_id);
            Marshal(aTran, 3, is_system);
            Marshal(aTran, 4, invisible);
        }

        // Unmarshal this object's members from the transaction
        protected override void Unmarshal(Transaction aTran)
        {
            // Writes the backing fields directly, so unlike the setters no SetProp call is made.
            Unmarshal(aTran, out m_visibility_id, 0);
            Unmarshal(aTran, out m_action_id, 1);
            Unmarshal(aTran, out m_rule_module_id, 2);
            Unmarshal(aTran, out m_is_system, 3);
            Unmarshal(aTran, out m_invisible, 4);
        }

        /// <summary>
        /// Populate an array of act_visibility.
        /// </summary>
        public static act_visibility[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }

        /// <summary>
        /// Populate a DataTable with the confirmed action visibility results.
        /// </summary>
        /// <param name="rule_module_identifier">ResourceKey of Module. If 'null' or empty, query for all modules.</param>
        public static DataTable GetByContext(Transaction dal_tran, string rule_module_identifier)
        {
            string full_path = "BriveTor.ASM.DataLayer.EntityLayer.extended.act_visibility_by_context.sql";
            string sql = Resource.GetStringResource(full_path);
            // Null or empty selects every module by putting "%" in the placeholder.
            if (string.IsNullOrEmpty(rule_module_identifier))
            {
                sql = sql.Replace("{%RULE_MODULE_IDENTIFIER%}", "%");
            }
            else
            {
                // Quotes are doubled so a quote inside the identifier cannot end the SQL string
                // literal it is placed into.
                sql = sql.Replace("{%RULE_MODULE_IDENTIFIER%}", rule_module_identifier.Replace("'", "''"));
            }
            var adapter = dal_tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = dal_tran.CreateCommand();
            adapter.SelectCommand.CommandText = sql;
            var dt = new DataTable();
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// Run the action visibility validation script.
        /// </summary>
        public static void ValidateActionVisibility(Transaction dal_tran)
        {
            try
            {
                var path = "BriveTor.ASM.DataLayer.EntityLayer.extended.act_visibility_openquery.sql";
                var sql = Resource.GetStringResource(path);
                dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
                dal_tran.Cmd.CommandText = sql;
                dal_tran.Cmd.CommandType = CommandType.Text;
                DbReliableExecutor.ExecuteNonQuery(dal_tran);
            }
            catch (Exception e)
            {
                // Any failure, including loading the resource, reaches callers as a plain
                // Exception carrying only the original message. The original exception type and
                // stack are not kept.
                throw new Exception("Unable to Validate Action Visibility because of the following exception: " + e.Message);
            }
        }

    } // end class act_visibility
} // end ns
