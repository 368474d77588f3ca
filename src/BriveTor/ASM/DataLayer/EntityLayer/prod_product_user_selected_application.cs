using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using System.Data;
using System.Data.Common;
using System.Linq;
// ITEM: Entity category : Product : prod_product_user_selected_application
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity row for prod_product_user_selected_application. The extension code reads and rewrites
	/// one user's app selection within a selection_id, and that id falls back to the selection
	/// named "Default".
	/// </summary>
	[Serializable]
	public class prod_product_user_selected_application: Entity<prod_product_user_selected_application>
	{
		private int m_prod_product_user_selected_application_id;
		private int m_user_id;
		private int m_application_id;
		private int m_selection_id;
		
		/// <summary>
		/// The numbers are script ids that SqlScripts looks up under Namespace, for example
		/// RetrieveAll through RetrieveAllSQL. Each must stay distinct and match an entry in the
		/// script store.
		/// </summary>
		static prod_product_user_selected_application()
		{
			Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 22085889;
			RetrieveSQL = 22086145;
			RetrieveAllSQL = 22086401;
			RetrieveByValAndSQL = 22086402;
			RetrieveByValOrSQL = 22086403;
			UpdateSQL = 22086657;
			DeleteSQL = 22086913;
		}
		
		/// <summary>
		/// The generic base reads and writes the row key through key_id, so it must stay mapped to
		/// the table's own id column.
		/// </summary>
		public override int key_id
		{
			get { return this.prod_product_user_selected_application_id; }
			set { prod_product_user_selected_application_id = value; }
		}
		
		[SqlField]
		public int prod_product_user_selected_application_id
		{
			get { return m_prod_product_user_selected_application_id; }
			set
			{
				m_prod_product_user_selected_application_id = value;
		 		SetProp("prod_product_user_selected_application_id");
			}
		}
		
		[SqlField]
		public int user_id
		{
			get { return m_user_id; }
			set
			{
				m_user_id = value;
		 		SetProp("user_id");
			}
		}
		
		[SqlField]
		public int application_id
		{
			get { return m_application_id; }
			set
			{
				m_application_id = value;
		 		SetProp("application_id");
			}
		}
		
		[SqlField]
		public int selection_id
		{
			get { return m_selection_id; }
			set
			{
				m_selection_id = value;
		 		SetProp("selection_id");
			}
		}
		
		public prod_product_user_selected_application()
        {
        }
		
    	/// <summary>
    	/// hash is the checksum identity of the table contents.
    	/// comparison of 2 differing examples will reveal the quickest way to recreate one table from the other.
    	/// </summary>
    	/// <returns>a hash of a table</returns>
    	public static string Hash(Transaction aTran)
    	{
    		// Two tables holding the same rows in any order give the same result, because an
    		// average does not depend on row order.
    		aTran.CreateCommand();
    		// The checksum is scaled before AVG so the integer average keeps some of its fraction.
    		// Checksums 1 and 2 give (65536 + 131072) / 2 = 98304, where an unscaled average would
    		// give 1.
    		string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_user_selected_application] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            // On an empty table AVG yields NULL, which is reported as the text "null" rather than
            // thrown.
            if (DBNull.Value == result) return "null";
            return (string)result;
    	}
    	
        /// <summary>
        /// The index order here must match the column order the retrieve scripts return. Each cast
        /// unboxes and throws on a DBNull or a non-int column.
        /// </summary>
        protected static prod_product_user_selected_application ObjectFactory(object[] aValues)
        {
			return new prod_product_user_selected_application 
			{ 
				prod_product_user_selected_application_id = (int) aValues[0]
				, user_id = (int) aValues[1]
				, application_id = (int) aValues[2]
				, selection_id = (int) aValues[3]
			};
        }

        /// <summary>
        /// These parameter names must match the @ names used in the CRUD scripts. The 0 is only the
        /// initial value before marshalling.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
			EntityBase.BindParam( aTran, "@prod_product_user_selected_application_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@user_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@application_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@selection_id", DbType.Int32, 0 );
        }

        /// <summary>
        /// The field enum picks the parameter slot for each property. Marshal and Unmarshal must
        /// list the same fields.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
			base.Marshal( aTran, (int) prod_product_user_selected_application_fields.prod_product_user_selected_application_id, prod_product_user_selected_application_id );
			base.Marshal( aTran, (int) prod_product_user_selected_application_fields.user_id, user_id );
			base.Marshal( aTran, (int) prod_product_user_selected_application_fields.application_id, application_id );
			base.Marshal( aTran, (int) prod_product_user_selected_application_fields.selection_id, selection_id );
        }

        protected override void Unmarshal(Transaction aTran)
        {
			base.Unmarshal( aTran, ref m_prod_product_user_selected_application_id, (int) prod_product_user_selected_application_fields.prod_product_user_selected_application_id );
			base.Unmarshal( aTran, ref m_user_id, (int) prod_product_user_selected_application_fields.user_id );
			base.Unmarshal( aTran, ref m_application_id, (int) prod_product_user_selected_application_fields.application_id );
			base.Unmarshal( aTran, ref m_selection_id, (int) prod_product_user_selected_application_fields.selection_id );
        }

        /// <summary>
        /// Retrieve all of the rows for this class from the database.
        /// </summary>
        /// <param name="aTran">the Transaction instance which contains the database connection</param>
        /// <returns>an array of instances which contain the entities retrieved from their persistent storage</returns>
        public static prod_product_user_selected_application[] RetrieveAll(Transaction aTran)
        {
            // A new command replaces any earlier aTran.Cmd, so parameters from a previous call do
            // not carry over.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
		
		#region Extension Code
        /// <summary>
        /// prod_product_user_selected_application.SelectedAppList
        /// this is a terminal operation and should not be used in controlled inheritance
        /// scenario tree means product certificate basis - does not take into account that child certificates inherit apps from their parent branch. 
        /// i.e. if you want to do an inheritance aware query you need to look in the prod_cert_selected_app table 
        /// for the current cert apps and the resolved inheritable apps (tricky) and identify the selected apps for inheritance. 
        /// selected apps are designed for the ability of an end user to select appropriate apps to be picked up.        
        /// </summary>
        public string SelectedAppList(Transaction dal_tran, int userID, int? selectionID = null)
        {
            // A null selection resolves to the "Default" selection, which becomes int.MinValue
            // when no such row exists.
            if (!selectionID.HasValue)
            {
                selectionID = GetDefaultSelection(dal_tran);
            }
            string sqlSelectedAppList;
            sqlSelectedAppList = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_application_get_selected_app_list.sql");
            // The ids are substituted as text into the script, not bound as parameters. An int's
            // ToString yields only digits and a sign.
            sqlSelectedAppList = sqlSelectedAppList.Replace("{USER_ID}", userID.ToString());
            sqlSelectedAppList = sqlSelectedAppList.Replace("{SELECTION_ID}", selectionID.ToString());
            DbCommand cmd = dal_tran.CreateCommand();
            cmd.CommandText = sqlSelectedAppList;
            // The script's single scalar is returned as text. The doc comments on SwapInApps
            // describe it as a CSV list of app ids.
            return cmd.ExecuteScalar().ToString();
        }

        /// <summary>
        /// add the default app list to the user's current selection.
        /// </summary>
        /// <param name="dal_tran">The DAL Transaction</param>
        /// <param name="userID">The current user id</param>
        /// <param name="selectionId">(Optional)defaults to default selection.</param>
        /// <returns>CSV list of appIDs from the user's default selection.</returns>
        public string SwapInApps(Transaction dal_tran, int userID, int? selectionId)
        {
            // An empty sticky list makes the other overload run the swap-in-all-apps script.
            return SwapInApps(dal_tran, userID, String.Empty, selectionId);
        }
        /// <summary>
        /// Swap apps into the user's current selection.
        /// </summary>
        /// <param name="dal_tran">The DAL Transaction</param>
        /// <param name="userID">The current user id</param>
        /// <param name="stickyAppIDList">(empty string for all apps)The app ids to include in the current selection, independent of the default app list.</param>
        /// <param name="selectionId">(Optional)defaults to default selection.</param>
        public string SwapInApps(Transaction dal_tran, int userID, string stickyAppIDList, int? selectionId = null)
        {
            // The selection is resolved once here and passed on, so the read and the swap act on
            // the same selection_id.
            if (!selectionId.HasValue)
            {
                selectionId = GetDefaultSelection(dal_tran);
            }
            // This read comes before the swap runs. The caller gets the selection as it stood
            // before the swap, not after it.
            string selectedAppList = SelectedAppList(dal_tran, userID, selectionId);
            string swapInAppsSQL = "";
            // Null and "" both choose the all-apps script. A list of only commas or spaces takes
            // the other branch and becomes an empty id list.
            if (String.IsNullOrEmpty(stickyAppIDList))
            {
                swapInAppsSQL = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_application_swap_in_all_apps.sql");
            }
            else
            {
                swapInAppsSQL = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_application_swap_in_app_list.sql");
                // The sticky ids are substituted before the user and selection ids. ToIdList emits
                // only digits, signs and commas, so it adds no placeholder text.
                swapInAppsSQL = swapInAppsSQL.Replace("{STICKY_APP_IDS}", ToIdList(stickyAppIDList));
            }
            swapInAppsSQL = swapInAppsSQL.Replace("{USER_ID}", userID.ToString());
            swapInAppsSQL = swapInAppsSQL.Replace("{SELECTION_ID}", selectionId.ToString());
            DbCommand cmd = dal_tran.CreateCommand();
            cmd.CommandText = swapInAppsSQL;
            cmd.ExecuteNonQuery();
            return selectedAppList;
        }

        /// <summary>
        /// append a list of apps to the current app selection
        /// </summary>
        /// <param name="dal_tran">The DAL Transaction</param>
        /// <param name="userID">The current user id</param>
        /// <param name="stickyAppIDList">The app ids to include in the app selection.</param>
        public void AppendSelectedApps(Transaction dal_tran, int userID, string stickyAppIDList, int? selectionId = null)
        {
            // A null selection resolves to the "Default" selection, or int.MinValue when none
            // exists.
            if (!selectionId.HasValue)
            {
                selectionId = GetDefaultSelection(dal_tran);
            }
            string appendAppsSQL = "";
            appendAppsSQL = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_application_append_app_list.sql");
            // A null list makes ToIdList return null, and Replace with a null value deletes the
            // placeholder outright.
            appendAppsSQL = appendAppsSQL.Replace("{STICKY_APP_IDS}", ToIdList(stickyAppIDList));
            appendAppsSQL = appendAppsSQL.Replace("{USER_ID}", userID.ToString());
            appendAppsSQL = appendAppsSQL.Replace("{SELECTION_ID}", selectionId.ToString());
            DbCommand cmd = dal_tran.CreateCommand();
            cmd.CommandText = appendAppsSQL;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// 1 destructively modifies the current selection, removing all application id other than the application ids in the supplied CSV list.
        /// 2 null lists are not supported.
        /// </summary>
        /// <param name="dal_tran">The DAL Transaction</param>
        public void OverwriteSelectedApps(Transaction dal_tran, int userID, string stickyAppIDList, int? selectionID = null)
        {
            if (!selectionID.HasValue)
            {
                selectionID = GetDefaultSelection(dal_tran);
            }

            string sql = "";
            sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_application_overwrite_app_list.sql");
            // The script replaces the selection with this list. A null list removes the
            // placeholder entirely, as in AppendSelectedApps.
            sql = sql.Replace("{STICKY_APP_IDS}", ToIdList(stickyAppIDList));
            sql = sql.Replace("{USER_ID}", userID.ToString());
            sql = sql.Replace("{SELECTION_ID}", selectionID.ToString());
            DbCommand cmd = dal_tran.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Select the count of selected apps for this user in their selection.
        /// </summary>
        /// <param name="dal_tran">The DAL Transaction</param>
        public int SelectedAppCount(Transaction dal_tran, int userID, string moduleIdentifier, int? selectionID = null)
        {
            if (!selectionID.HasValue)
            {
                selectionID = GetDefaultSelection(dal_tran);
            }
            string sql = "";
            sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_application_get_selected_app_count.sql");
            sql = sql.Replace("{USER_ID}", userID.ToString());
            // The module identifier has its single quotes doubled for a string literal. A null
            // value deletes the placeholder.
            sql = sql.Replace("{MODULE_IDENTIFIER}", ToSqlText(moduleIdentifier));
            sql = sql.Replace("{SELECTION_ID}", selectionID.ToString());
            DbCommand cmd = dal_tran.CreateCommand();
            cmd.CommandText = sql;
            // The unboxing cast needs the script to return an int. Any other numeric type, or no
            // row at all, throws here.
            return (int)cmd.ExecuteScalar();    
        }

        /// <summary>
        /// Select the count of all apps that *could possibly be* selected for this user in their selection.
        /// </summary>
        /// <param name="dal_tran">The DAL Transaction</param>
        public int AllAppCount(Transaction dal_tran, string moduleIdentifier)
        {
            string sql = "";
            sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_application_get_all_app_count.sql");
            // This count has no user or selection filter, unlike SelectedAppCount.
            sql = sql.Replace("{MODULE_IDENTIFIER}", ToSqlText(moduleIdentifier));
            DbCommand cmd = dal_tran.CreateCommand();
            cmd.CommandText = sql;
            return (int)cmd.ExecuteScalar();    
        }

        /// <summary>
        /// Return the selection_id value which is marked with the identifier "Default"
        /// </summary>
        private int? GetDefaultSelection(Transaction dal_tran)
        {
            // Only a row named exactly "Default" counts, and the first one returned wins if
            // several share the name.
            prod_product_user_selection s = new prod_product_user_selection();
            prod_product_user_selection[] user_selections = s.LookupWhere(dal_tran, ClauseBuilder.MakeClause<prod_product_user_selection>(t => t.name == "Default"));
            // When nothing matches, int.MinValue is returned rather than null. Callers then
            // substitute -2147483648 as the selection_id and never see a null.
            if (user_selections.Length == 0)
                return int.MinValue;
            else
                return user_selections.First().prod_product_user_selection_id;
        }

        /// <summary>
        /// Normalise a CSV list of application ids to integer values only.
        /// </summary>
        private static string ToIdList(string idList)
        {
            // A null list stays null. An empty list gives an empty string.
            if (idList == null) return null;
            // Each entry is parsed as an int and written back, so " 3, ,07,12" becomes "3,7,12". A
            // non-numeric entry throws FormatException, and an entry beyond int range throws
            // OverflowException.
            return String.Join(",", idList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(s => s.Trim().Length > 0)
                .Select(s => int.Parse(s.Trim()).ToString()));
        }

        /// <summary>
        /// Escape text for use inside a SQL string literal.
        /// </summary>
        private static string ToSqlText(string value)
        {
            // Single quotes are doubled, so O'Brien becomes O''Brien. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion Extension Code

	}	
}
