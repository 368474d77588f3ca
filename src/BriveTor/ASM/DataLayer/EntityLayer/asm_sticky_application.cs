using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
    using Common = BriveTor.ASM.Common;
    /// <summary>
    /// Entity for one row of asm_sticky_application. The helpers below treat sticky_application_id
    /// as the sticky id and application_id as the transient id it maps to; that mapping may be
    /// null.
    /// </summary>
    [Serializable()]
    public class asm_sticky_application : Entity<asm_sticky_application>
    {

		
		
		

		private Int32 m_sticky_application_id;
		private Nullable<Int32> m_application_id = null;
		private Int32 m_load_count;
		private Int32 m_sticky_application_state_id;
		
		/// <summary>
		/// key_id is an alias for sticky_application_id, so writing either one goes through the
		/// same setter and SetProp call.
		/// </summary>
		public override Int32 key_id
		{
			get{ return sticky_application_id; }
			set{ sticky_application_id = value; }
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
		public Nullable<Int32> application_id
		{
			get{ return m_application_id; }
			set
			{
				m_application_id = value;
				SetProp("application_id");
			}
		}

	[SqlField]
		public Int32 load_count
		{
			get{ return m_load_count; }
			set
			{
				m_load_count = value;
				SetProp("load_count");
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
		
	/* Constants - SQL Hash values, used for fast lookup */
			static asm_sticky_application() 
			{
				Namespace = SqlScripts.BriveTorNamespace;
				CreateSQL = 5243137;
				RetrieveSQL = 5243393;
				RetrieveAllSQL = 5243649;
				RetrieveByValAndSQL = 5243650;
				RetrieveByValOrSQL = 5243651;
				UpdateSQL = 5243905;
				DeleteSQL = 5244161;
			}



        public asm_sticky_application()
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
			// AVG over a BIGINT drops the fraction, so each checksum is scaled by 0x10000 (65536)
			// first. For example, checksums 1 and 2 average to 1 unscaled, but to 98304 (1.5 ×
			// 65536) scaled. NOLOCK means uncommitted rows are counted too.
			const string script = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_sticky_application] WITH (nolock)";
			aTran.Cmd.CommandText = script;
			aTran.Cmd.CommandType = CommandType.Text;
			var returnValue = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields NULL, which is returned as the text "null".
			return returnValue == DBNull.Value ? "null" : (string)returnValue;
		}


		/* Instance Generator */
		protected static asm_sticky_application ObjectFactory(object[] aValues)
		{
			var instance = new asm_sticky_application();
			// aValues is positional: 0 id, 1 application_id, 2 load_count, 3 state id. This order
			// must match BindParams, Marshal and Unmarshal.
			instance.sticky_application_id = (Int32)aValues[0];
			// application_id is the only nullable column, so DBNull becomes null instead of
			// failing the cast.
			instance.application_id = aValues[1] == DBNull.Value ? (Int32?)null : (Int32)aValues[1];
			instance.load_count = (Int32)aValues[2];
			instance.sticky_application_state_id = (Int32)aValues[3];
			return instance;
		}
		/* End Instance Generator */
		

		/* Bulk bind params for retrieveAll and RetrieveCol*/
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@sticky_application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@load_count", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@sticky_application_state_id", System.Data.DbType.Int32, 0);
		}
		
		

		


		protected override void Marshal(Transaction aTran)
		{
			// These ordinals are the same 0..3 used by ObjectFactory and Unmarshal.
			Marshal(aTran, 0, sticky_application_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, load_count);
			Marshal(aTran, 3, sticky_application_state_id);
		}
		
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_sticky_application_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_load_count, 2);
			Unmarshal(aTran, ref m_sticky_application_state_id, 3);
		}
		

		public static asm_sticky_application[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(asm_sticky_application.Namespace, asm_sticky_application.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
		
			return ExecuteAndConstructArray(aTran);
		}
		
    /*
    * Begin Stub
    *  Sticky Application asm_sticky_application.cs
    *    */

	  public override void Create( Transaction aTran )
	  {
	  	// The base row is inserted first, then the default-attribute script runs on the same
	  	// transaction.
	  	base.Create( aTran );
        //Now insert default rows
        JoinTran(aTran);
        Cmd.CommandText = Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_sticky_application.insert_create_default_attributes.sql");
        Cmd.CommandType = CommandType.Text;
        bool noRowsAffected = false;
        // If the defaults script reports nothing affected, NoRowsAffected is thrown, so Create
        // fails even though the base insert has already run.
        noRowsAffected = !ExecuteNonQuery(aTran);
        if (noRowsAffected)
        {
            throw new NoRowsAffected();
        }
	  }

    #region Setters

    /// <summary>
    /// Use this to set the app state after doing analysis
    /// </summary>
    /// <param name="state"></param>
    /// <param name="transient_app_ids"></param>
        public static void SetState(Transaction tran, int state, string transient_app_ids)
        {
            tran.CreateCommand();
            // With null or empty transient_app_ids, no FROM/WHERE is appended and every row in the
            // table gets the new state.
            tran.Cmd.CommandText = string.Format("UPDATE [dbo].[asm_sticky_application] SET [sticky_application_state_id] = {0}", state.ToString());
            if (transient_app_ids != null && !transient_app_ids.Equals(string.Empty))
            {
                tran.Cmd.CommandText += "FROM [dbo].[asm_sticky_application] sa INNER JOIN [dbo].[asm_application] a ON sa.[application_id] = a.[application_id] "
                    + "WHERE a.[application_id] IN ( " + ToIdList(transient_app_ids) + " )";
            }
            tran.Cmd.CommandType = CommandType.Text;
            ExecuteAndConstructArray(tran);
        }

        /// <summary>
        /// Each comma-separated part must parse as Int32, otherwise FormatException is thrown, so
        /// only integers reach the SQL text. For example, "3, ,5" becomes "3,5".
        /// </summary>
        private static string ToIdList(string ids)
        {
            List<int> list = new List<int>();
            foreach (string part in ids.Split(','))
            {
                // Blank parts such as a trailing comma are skipped rather than parsed.
                if (part.Trim().Length > 0)
                    list.Add(Int32.Parse(part));
            }
            return String.Join(",", list);
        }

    #endregion

    #region Getters

        /// <summary>
        /// Collects sticky_application_id, not application_id. A null array throws.
        /// </summary>
        public static List<int> BuildAppIDList(asm_sticky_application[] apps)
        {
            List<int> app_ids = new List<int>();
            foreach (asm_sticky_application sticky_app in apps)
                app_ids.Add(sticky_app.sticky_application_id);
            return app_ids;
        }

        /// <summary>
        /// Retrieves total # of analysed apps from asm_sticky_application
        /// </summary>
        /// <param name="aTran">Transaction to use</param>
        /// <returns>returns #.</returns>
        public static int RetrieveTotalAnalysed(Transaction aTran)
        {
            aTran.CreateCommand();
            aTran.Cmd.CommandText = Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_sticky_application.retrieve_total_analysed.sql");
            aTran.Cmd.CommandType = CommandType.Text;
            // The unboxing cast throws if the script returns no row, NULL, or a non-int type.
            return (int)aTran.Cmd.ExecuteScalar();
        }

        /// <summary>
        /// Returns array of sticky sorted by Transient ID's. Returns null for transient id's that don't have mapping.
        /// </summary>
        /// <param name="tran">Transaction to use</param>
        /// <param name="transient_ids">Collection of transient ID's to look up.</param>
        /// <returns>array of nullables (same size as transient_ids colleciton)</returns>
        public static int?[] GetStickyFromTransient(Transaction tran, ICollection<int> transient_ids)
        {
            // A null collection returns null rather than an empty array.
            if (transient_ids == null)
                return null;
            
            int?[] ret_array = new int?[transient_ids.Count];
            int i = 0;
            string strSql = Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_sticky_application.retrieve_mapping.sql");
            DataTable dt = QueryTable(tran, strSql);
            // Setting the key requires column 1 (application_id) to be unique and non-null in the
            // mapping result, otherwise it throws.
            dt.PrimaryKey = new DataColumn[] { dt.Columns[1] };
            foreach (int transient_id in transient_ids)
            {
                DataRow[] found = dt.Select(string.Format("[application_id] = {0}", transient_id));
                // Output slots follow the enumeration order of transient_ids. Duplicate inputs
                // give duplicate slots, and an unmatched id leaves null. Column 0 holds the sticky
                // id.
                ret_array[i++] = found.Length == 0 ? (int?)null : (int)found[0][0];
            }
            return ret_array;
        }

        /// <summary>
        /// Returns array of transient sorted by sticky ID's. Returns null for sticky id's that don't have mapping.
        /// </summary>
        /// <param name="tran">Transaction to use</param>
        /// <param name="sticky_ids">Collection of sticky ID's to look up.</param>
        /// <returns>array of nullables (same size as sticky_ids colleciton)</returns>
        public static int?[] GetTransientFromSticky(Transaction tran, ICollection<int> sticky_ids)
        {
            if (sticky_ids == null)
                return null;

            int?[] ret_array = new int?[sticky_ids.Count];
            int i = 0;
            string strSql = Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_sticky_application.retrieve_mapping.sql");
            DataTable dt = QueryTable(tran, strSql);
            // Same mapping query keyed on column 0. Sticky ids must be unique there, otherwise
            // setting the key throws.
            dt.PrimaryKey = new DataColumn[] { dt.Columns[0] };
            foreach (int sticky_id in sticky_ids)
            {
                DataRow[] found = dt.Select(string.Format("[sticky_application_id] = {0}", sticky_id));
                ret_array[i++] = found.Length == 0 ? (int?)null : (int)found[0][1];
            }
            return ret_array;
        }


        /// <summary>
        /// Returns list of sticky transient ID's.
        /// </summary>
        /// <param name="tran">Transaction to use</param>
        /// <param name="sticky">If true, then return the sticky ID's. Else returnt the transient ID's.</param>
        /// <returns>List of application ID's</returns>
        public static List<int> GetApplicationIDs(Transaction tran, bool sticky)
        {
            string strSql = Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_sticky_application.retrieve_mapping.sql");
            DataTable dt_ids = QueryTable(tran, strSql);
            List<int> ret_list = new List<int>(dt_ids.Rows.Count);
            // Column 0 is the sticky id and column 1 the transient id. The key is set only to
            // enforce uniqueness of the returned ids.
            int index = sticky ? 0 : 1;
            dt_ids.PrimaryKey = new DataColumn[] { dt_ids.Columns[index] };
            foreach (DataRow dr in dt_ids.Rows)
            {
                ret_list.Add((int)dr[index]);
            }
            return ret_list;
        }

        
        #region Sync Ids

        /// <summary>
        /// Syncs the application id's to stick and transient ID's
        /// </summary>
        /// <param name="tran">transaction</param>
        /// <param name="app_ids">List of application id's</param>
        /// <param name="is_sticky">If true then app id's are sticky ids, else transient</param>
        /// <returns>List of nullable integers. Null represents ids are not found (ex. there was no mapping)</returns>
        public static List<int?> SyncApplicationIDs(Transaction tran, List<int> app_ids, bool is_sticky)
        {
            // SQL BulkCopy has no way to rename the destinationTable, 
            // so we manually create a TEMP table each time so there is no conflict of tables
            // in different threads
            string tempTable = "[dbo].[bulk_sync_app_ids_" + System.IO.Path.GetRandomFileName().Split('.')[0] + "]";
            
            tran.CreateCommand();
            tran.Cmd.CommandType = CommandType.Text;
            // Each call makes its own table from the first segment of a random file name, such as
            // "[dbo].[bulk_sync_app_ids_ab12cd34]".
            tran.Cmd.CommandText = String.Format("CREATE TABLE {0}"
                + "( [orig_order] INT NOT NULL, [app_tid] INT NULL, [app_sid] INT NULL ) ;", tempTable);
            tran.Cmd.ExecuteNonQuery();

            // The casts require the SQL Server provider; any other connection or transaction type
            // throws InvalidCastException. KeepNulls writes DBNull as NULL instead of a column
            // default.
            SqlBulkCopy sbc = new SqlBulkCopy((SqlConnection)tran.Cnx, SqlBulkCopyOptions.TableLock | SqlBulkCopyOptions.KeepNulls, (SqlTransaction)tran.Cmd.Transaction);
            sbc.DestinationTableName = tempTable;
            DataTable input_table = new DataTable();
            // No column mappings are set, so bulk copy maps by ordinal. These three columns must
            // stay in the CREATE TABLE order.
            input_table.Columns.Add("orig_order", typeof(int));
            input_table.Columns.Add("app_tid", typeof(int));
            input_table.Columns.Add("app_sid", typeof(int));
            // orig_order counts up from Int32.MinValue, giving -2147483648, -2147483647, … so that
            // ascending orig_order follows app_ids order.
            int real_index = Int32.MinValue;
            // Sticky ids go into app_sid (2) and app_tid (1) is left NULL; transient ids go the
            // other way round.
            int index = is_sticky ? 2 : 1;
            int result_index = is_sticky ? 1 : 2;
            foreach (int id in app_ids)
            {
                DataRow dr;
                dr = input_table.NewRow();
                dr[0] = real_index++; // track the real index
                dr[index] = id;
                dr[result_index] = DBNull.Value;
                input_table.Rows.Add(dr);
            }
            sbc.WriteToServer(input_table);
            // Get results
            {
                string sqlStmt = Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_sticky_application.sync_app_ids.sql");
                sqlStmt = sqlStmt.Replace("{STICKY}", is_sticky ? "1" : "0");
                sqlStmt = sqlStmt.Replace("{TABLE}", tempTable);

                tran.Cmd.CommandText = sqlStmt;
                // The reader is read one column left of the input table's target column: column 0
                // for sticky input, column 1 for transient input.
                result_index--;
                List<int?> ret_list = new List<int?>(app_ids.Count);
                using (DbDataReader rdr = tran.Cmd.ExecuteReader())
                {
                    if (rdr.HasRows)
                    {
                        while (rdr.Read())
                        {
                            int? temp = null;
                            if (!rdr.IsDBNull(result_index))
                                temp = rdr.GetInt32(result_index);
                            // A NULL result is added as null. The list length is the number of
                            // rows the script returns, not app_ids.Count.
                            ret_list.Add(temp);
                        }
                    }
                }
                return ret_list;
            }
        }
        #endregion
    }
        #endregion

    /*
    * End Stub
    *  Sticky Application asm_sticky_application.cs
    *    */
}
