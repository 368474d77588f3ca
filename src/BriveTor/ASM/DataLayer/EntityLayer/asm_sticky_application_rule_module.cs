/*
 * Stores one row per pairing of a sticky application and a rule module, holding the state ID and
 * optional state details of that pairing, and runs bulk state queries against that table. Mapping
 * follows the same column order in every place: ObjectFactory, Marshal, Unmarshal and BindParams
 * all use ordinal 0 for the row key through ordinal 4 for the details text. The static methods
 * each build their own command on the caller's Transaction. Most of them fill embedded SQL
 * resources by replacing placeholders with integer lists or IDs. Only the state details and the
 * product name are passed as parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
    using Common = BriveTor.ASM.Common;
    [Serializable()]
    public class asm_sticky_application_rule_module : Entity<asm_sticky_application_rule_module>
    {

		
		
		

		/// <summary>
		/// Backing fields are written directly by Unmarshal, which skips the SetProp calls the
		/// property setters make.
		/// </summary>
		private Int32 m_sticky_application_rule_module_id;
		private Int32 m_sticky_application_id;
		private Int32 m_rule_module_id;
		private Int32 m_sticky_application_state_id;
		private String m_sticky_application_state_details;
		
		/// <summary>
		/// The base entity identifies rows through key_id, so reads and writes pass straight
		/// through to the table's own ID column.
		/// </summary>
		public override Int32 key_id
		{
			get{ return sticky_application_rule_module_id; }
			set{ sticky_application_rule_module_id = value; }
		}

	[SqlField]
		public Int32 sticky_application_rule_module_id
		{
			get{ return m_sticky_application_rule_module_id; }
			set
			{
				// Each setter stores the value first and then reports the column name to SetProp.
				m_sticky_application_rule_module_id = value;
				SetProp("sticky_application_rule_module_id");
			}
		}

	[SqlField]
		public Int32 sticky_application_id
		{
			get{ return m_sticky_application_id; }
			set
			{
				m_sticky_application_id = value;
				SetProp("sticky_application_id");
			}
		}

	[SqlField]
		public Int32 rule_module_id
		{
			get{ return m_rule_module_id; }
			set
			{
				m_rule_module_id = value;
				SetProp("rule_module_id");
			}
		}

	[SqlField]
		public Int32 sticky_application_state_id
		{
			get{ return m_sticky_application_state_id; }
			set
			{
				m_sticky_application_state_id = value;
				SetProp("sticky_application_state_id");
			}
		}

	[SqlField]
		public String sticky_application_state_details
		{
			get{ return m_sticky_application_state_details; }
			set
			{
				m_sticky_application_state_details = value;
				SetProp("sticky_application_state_details");
			}
		}
		
	/* Constants - SQL Hash values, used for fast lookup */
			static asm_sticky_application_rule_module() 
			{
				// These numbers are the keys that RetrieveAll and the base operations pass, with
				// Namespace, to SqlScripts to fetch each SQL script.
				Namespace = SqlScripts.BriveTorNamespace;
				CreateSQL = 1310977;
				RetrieveSQL = 1311233;
				RetrieveAllSQL = 1311489;
				RetrieveByValAndSQL = 1311490;
				RetrieveByValOrSQL = 1311491;
				UpdateSQL = 1311745;
				DeleteSQL = 1312001;
			}



        public asm_sticky_application_rule_module()
            : base()
        {

        }


    /*
    * Auto Generated functions
    * Type sql_table
    *    */
    /* Methods */
	

		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// Averages BINARY_CHECKSUM over every row read without shared locks. An empty table
			// averages to NULL, and that case comes back as the string "null".
			const string script = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_sticky_application_rule_module] WITH (nolock)";
			aTran.Cmd.CommandText = script;
			aTran.Cmd.CommandType = CommandType.Text;
			var returnValue = aTran.Cmd.ExecuteScalar();
			return returnValue == DBNull.Value ? "null" : (string)returnValue;
		}


		/* Instance Generator */
		protected static asm_sticky_application_rule_module ObjectFactory(object[] aValues)
		{
			var instance = new asm_sticky_application_rule_module();
			// Values arrive in column order. Only the details column may be DBNull, which becomes
			// null; a DBNull in any other slot fails the cast with InvalidCastException.
			instance.sticky_application_rule_module_id = (Int32)aValues[0];
			instance.sticky_application_id = (Int32)aValues[1];
			instance.rule_module_id = (Int32)aValues[2];
			instance.sticky_application_state_id = (Int32)aValues[3];
			instance.sticky_application_state_details = aValues[4] == DBNull.Value ? null : (String)aValues[4];
			return instance;
		}
		/* End Instance Generator */
		

		/* Bulk bind params for retrieveAll and RetrieveCol*/
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@sticky_application_rule_module_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@sticky_application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@rule_module_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@sticky_application_state_id", System.Data.DbType.Int32, 0);
			// The details parameter is sized at 255 characters, while the integer parameters need
			// no size.
			BindParam(aTran, "@sticky_application_state_details", System.Data.DbType.String, 255);
		}
		
		

		


		protected override void Marshal(Transaction aTran)
		{
			// These ordinals must match the ones used in Unmarshal and ObjectFactory, or columns
			// would be swapped.
			Marshal(aTran, 0, sticky_application_rule_module_id);
			Marshal(aTran, 1, sticky_application_id);
			Marshal(aTran, 2, rule_module_id);
			Marshal(aTran, 3, sticky_application_state_id);
			Marshal(aTran, 4, sticky_application_state_details);
		}
		
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_sticky_application_rule_module_id, 0);
			Unmarshal(aTran, ref m_sticky_application_id, 1);
			Unmarshal(aTran, ref m_rule_module_id, 2);
			Unmarshal(aTran, ref m_sticky_application_state_id, 3);
			Unmarshal(aTran, ref m_sticky_application_state_details, 4);
		}
		

		public static asm_sticky_application_rule_module[] RetrieveAll(Transaction aTran)
		{
			// Replaces Cmd with a brand new command instead of calling CreateCommand, so no
			// parameters left from an earlier call are carried over.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(asm_sticky_application_rule_module.Namespace, asm_sticky_application_rule_module.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
		
			return ExecuteAndConstructArray(aTran);
		}
		
    /*
    * Begin Stub
    *  Sticky Application Rule Module asm_sticky_application_rule_module.cs
    *    */

        public static void SetState(Transaction tran, int module_id, int state_id, string app_ids, string state_info = null)
        {
            tran.CreateCommand();
            tran.Cmd.CommandType = CommandType.Text;
            // The resource script holds four placeholders. The ID list, module ID and state ID are
            // spliced in as text, while the details go in as a named parameter.
            string sqlStmt = Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_sticky_application_rule_module.set_state.sql");
            sqlStmt = sqlStmt.Replace("{APP_IDS}", ToIdList(app_ids));
            sqlStmt = sqlStmt.Replace("{MODULE_ID}", module_id.ToString());
            sqlStmt = sqlStmt.Replace("{STATE_ID}", state_id.ToString());
            sqlStmt = sqlStmt.Replace("{STATE_DETAILS}", "@STATE_DETAILS");
            DbParameter detailsParam = tran.Cmd.CreateParameter();
            detailsParam.ParameterName = "@STATE_DETAILS";
            detailsParam.DbType = DbType.String;
            // Null details are sent as DBNull so that the column is stored as SQL NULL.
            detailsParam.Value = state_info != null ? (object)state_info : DBNull.Value;
            tran.Cmd.Parameters.Add(detailsParam);
            tran.Cmd.CommandText = sqlStmt;
            tran.Cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Each non-blank comma-separated piece is parsed as an Int32 and then rejoined. For
        /// example, " 3, ,7" yields "3,7", and a non-numeric piece throws FormatException. A null
        /// input returns null, which String.Replace treats as empty, so the placeholder is removed.
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (ids == null)
                return null;
            List<int> list = new List<int>();
            foreach (string part in ids.Split(','))
            {
                if (part.Trim().Length > 0)
                    list.Add(Int32.Parse(part));
            }
            return String.Join(",", list);
        }

        /// <summary>
        /// Only the module ID is substituted into the stale-state script, so the whole update is
        /// decided by that script.
        /// </summary>
        public static void SetStaleForAnalyzedApps(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, int moduleId)
        {
            tran.CreateCommand();
            tran.Cmd.CommandType = CommandType.Text;
            string sqlStmt = Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_sticky_application_rule_module.set_stale_state.sql");
            sqlStmt = sqlStmt.Replace("{MODULE_ID}", moduleId.ToString());
            tran.Cmd.CommandText = sqlStmt;
            tran.Cmd.ExecuteNonQuery();
        }

        public static void ResetApplicationStates(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran)
        {
            tran.CreateCommand();
            tran.Cmd.CommandType = CommandType.Text;
            // Removes every row for all modules and applications; no filter is applied.
            tran.Cmd.CommandText = "DELETE FROM [dbo].[asm_sticky_application_rule_module]";
            tran.Cmd.ExecuteNonQuery();
        }


        /// <summary>
        /// Given a list of sticky application ID's. This function will return the subset of sticky ID's 
        /// who have been analysed before (meaning they have an entry in asm_sticky_application_rule_module table
        /// or the state is stale.
        /// </summary>
        /// <param name="tr">transaction</param>
        /// <param name="sticky_ids">Sticky ID's</param>
        /// <param name="product_name">Product of the rule modules</param>
        public static HashSet<int> FilterForAnalysedOrStale(Transaction tr, ICollection<int> sticky_ids, string product_name)
        {
            // An empty input returns an empty set without touching the database, which keeps an
            // empty IN list out of the query. A null collection throws before this point is
            // passed.
            HashSet<int> retHash = new HashSet<int>();
            if (sticky_ids.Count == 0)
                return retHash;
            
            // A row counts only when its state is 'Stale' or 'Analysed' and its rule module
            // belongs to the given product. DISTINCT collapses the several modules one application
            // may have into a single ID.
            StringBuilder myQuery = new StringBuilder(
             @"SELECT DISTINCT sticky_application_id 
FROM   asm_sticky_application_rule_module sarm 
       INNER JOIN asm_sticky_application_state sas 
               ON sas.sticky_application_state_id = 
                  sarm.sticky_application_state_id 
                  AND ( sas.sticky_application_state = N'Stale' 
                         OR sas.sticky_application_state = N'Analysed' ) 
       INNER JOIN asm_rule_module rm 
               ON sarm.rule_module_id = rm.rule_module_id 
                  AND rm.product = @PRODUCT_NAME 
WHERE  sticky_application_id IN ( {APP_IDS} ) ");
            myQuery.Replace("{APP_IDS}", asm_application.BuildAppIDString(sticky_ids));

            DataTable table = new DataTable();
            using (DbDataAdapter adapter = tr.ProviderFactory.CreateDataAdapter())
            {
                // The cast to SqlParameterCollection requires the SQL Server provider, and only
                // the product name is bound as a parameter.
                adapter.SelectCommand = tr.CreateCommand();
                ((SqlParameterCollection)adapter.SelectCommand.Parameters).AddWithValue("PRODUCT_NAME", product_name);
                adapter.SelectCommand.CommandText = myQuery.ToString();
                adapter.Fill(table);
            }

            foreach (DataRow dr in table.Rows)
            {
                // Each row's single column is the sticky ID. The HashSet removes any duplicates
                // the caller passed in.
                retHash.Add((int)dr[0]);
            }

            return retHash;

        }


        /// <summary>
        /// Returns the sticky_application_state_id, app_sticky_id, rule_module_id from the 
        /// asm_sticky_application_rule_module table given the sticky ids and moduleId
        /// </summary>
        public static DataSet GetStickyApplicationStates(Transaction tran, List<int> applicationIds, List<int> moduleIds)
        {
            // A fresh command is created here so that the adapter below runs it as its
            // SelectCommand.
            tran.CreateCommand();
            // Add -1 in case we don't have any ids in the list
            if (!applicationIds.Any())
                applicationIds.Add(-1);
            // When the list is empty, -1 is appended to the caller's own list so the IN clause is
            // never empty. The caller therefore sees that change after the call.
            string sqlStmt = Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_sticky_application_rule_module_get_state.sql");
            // Both ID lists are joined as plain integers into the script's placeholders. For
            // example, [4, 9] becomes "4,9".
            sqlStmt = sqlStmt.Replace("{APP_IDS}", String.Join(",", applicationIds)).Replace("{RULEMODULE_IDS}", String.Join(",", moduleIds));
            tran.Cmd.CommandText = sqlStmt;
            tran.Cmd.CommandType = System.Data.CommandType.Text;
            var adapter = tran.ProviderFactory.CreateDataAdapter();
            DataSet ds = new DataSet();
            adapter.SelectCommand = tran.Cmd;
            // Fill creates one table in the DataSet for each result set the script returns.
            adapter.Fill(ds);
            return ds;
        }

    }
}
