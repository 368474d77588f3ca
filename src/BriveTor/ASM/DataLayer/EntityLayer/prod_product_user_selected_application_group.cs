/*
 * Maps one row of the prod_product_user_selected_application_group table onto an object with four
 * integer columns, and supplies the hooks that the generic Entity base uses to build, bind and
 * load it. The static constructor registers the script ids that RetrieveAll and the base look up
 * under Namespace. ObjectFactory builds instances from positional row values, while Marshal and
 * Unmarshal move each field to and from the command by field ordinal. Hash reads a checksum over
 * the whole table, and DeleteByUserID removes one user's rows for one selection through an
 * embedded SQL template.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using System.Data;
using System.Data.Common;
// ITEM: Entity category : Product : prod_product_user_selected_application_group
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class prod_product_user_selected_application_group: Entity<prod_product_user_selected_application_group>
	{
		private int m_product_user_selected_application_group_id;
		private int m_user_id;
		private int m_application_group_id;
		private int m_selection_id;
		
		/// <summary>
		/// Runs once before the type is first used and fills in the base's script ids; RetrieveAll
		/// passes RetrieveAllSQL with Namespace to the script registry, so a wrong id here selects
		/// a different script.
		/// </summary>
		static prod_product_user_selected_application_group()
		{
			Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 23200001;
			RetrieveSQL = 23200257;
			RetrieveAllSQL = 23200513;
			RetrieveByValAndSQL = 23200514;
			RetrieveByValOrSQL = 23200515;
			UpdateSQL = 23200769;
			DeleteSQL = 23201025;
		}
		
		/// <summary>
		/// Exposes the primary key column to the base as key_id; the setter goes through the
		/// property, so SetProp also runs for the key.
		/// </summary>
		public override int key_id
		{
			get { return this.product_user_selected_application_group_id; }
			set { product_user_selected_application_group_id = value; }
		}
		
		[SqlField]
		public int product_user_selected_application_group_id
		{
			get { return m_product_user_selected_application_group_id; }
			// Each setter stores the value first and then calls SetProp with the exact column
			// name; the other three columns follow the same pattern.
			set
			{
				m_product_user_selected_application_group_id = value;
		 		SetProp("product_user_selected_application_group_id");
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
		public int application_group_id
		{
			get { return m_application_group_id; }
			set
			{
				m_application_group_id = value;
		 		SetProp("application_group_id");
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
		
		public prod_product_user_selected_application_group()
        {
        }
		
    	/// <summary>
    	/// hash is the checksum identity of the table contents.
    	/// comparison of 2 differing examples will reveal the quickest way to recreate one table from the other.
    	/// </summary>
    	/// <returns>a hash of a table</returns>
    	public static string Hash(Transaction aTran)
    	{
    		aTran.CreateCommand();
    		// Reads the table without shared locks; each row's BINARY_CHECKSUM is widened to
    		// BIGINT and multiplied by 0x10000 before averaging, and the average comes back as
    		// text.
    		string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_user_selected_application_group] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG return SQL NULL, which arrives as DBNull and is reported as
            // the string "null".
            if (DBNull.Value == result) return "null";
            return (string)result;
    	}
    	
        /// <summary>
        /// Values are read by position, so slots 0 to 3 must hold the key, user, group and
        /// selection; each (int) unbox throws InvalidCastException if a slot holds DBNull or a
        /// non-Int32 value.
        /// </summary>
        protected static prod_product_user_selected_application_group ObjectFactory(object[] aValues)
        {
			return new prod_product_user_selected_application_group 
			{ 
				product_user_selected_application_group_id = (int) aValues[0]
				, user_id = (int) aValues[1]
				, application_group_id = (int) aValues[2]
				, selection_id = (int) aValues[3]
			};
        }

        protected static void BindParams(Transaction aTran)
        {
			// Declares the four Int32 parameters with initial value 0; each name is the column
			// name with an @ prefix.
			EntityBase.BindParam( aTran, "@product_user_selected_application_group_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@user_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@application_group_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@selection_id", DbType.Int32, 0 );
        }

        protected override void Marshal(Transaction aTran)
        {
			base.Marshal( aTran, (int) prod_product_user_selected_application_group_fields.product_user_selected_application_group_id, product_user_selected_application_group_id );
			base.Marshal( aTran, (int) prod_product_user_selected_application_group_fields.user_id, user_id );
			base.Marshal( aTran, (int) prod_product_user_selected_application_group_fields.application_group_id, application_group_id );
			base.Marshal( aTran, (int) prod_product_user_selected_application_group_fields.selection_id, selection_id );
        }

        protected override void Unmarshal(Transaction aTran)
        {
			// Loads through ref on the backing fields, so the property setters and their SetProp
			// calls are skipped.
			base.Unmarshal( aTran, ref m_product_user_selected_application_group_id, (int) prod_product_user_selected_application_group_fields.product_user_selected_application_group_id );
			base.Unmarshal( aTran, ref m_user_id, (int) prod_product_user_selected_application_group_fields.user_id );
			base.Unmarshal( aTran, ref m_application_group_id, (int) prod_product_user_selected_application_group_fields.application_group_id );
			base.Unmarshal( aTran, ref m_selection_id, (int) prod_product_user_selected_application_group_fields.selection_id );
        }

        /// <summary>
        /// Retrieve all of the rows for this class from the database.
        /// </summary>
        /// <param name="aTran">the Transaction instance which contains the database connection</param>
        /// <returns>an array of instances which contain the entities retrieved from their persistent storage</returns>
        public static prod_product_user_selected_application_group[] RetrieveAll(Transaction aTran)
        {
            // Replaces aTran.Cmd with a fresh provider command, so the transaction no longer
            // refers to any earlier command.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }

		#region Extension Code
        /// <summary>
        /// Delete all application group usage records for the specified user ID/application selection.
        /// </summary>
        public void DeleteByUserID(Transaction dal_tran, int userID, int selectionId)
        {
            string sqlDeleteByUserID = "";
            sqlDeleteByUserID = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_application_group_delete_by_user_id.sql");
            // Both values are ints, so ToString yields only digits and an optional minus sign
            // before they are spliced into the template; unlike the sibling entity, selectionId
            // has no default here.
            sqlDeleteByUserID = sqlDeleteByUserID.Replace("{USER_ID}", userID.ToString());
            sqlDeleteByUserID = sqlDeleteByUserID.Replace("{SELECTION_ID}", selectionId.ToString());
            DbCommand cmd = dal_tran.CreateCommand();
            cmd.CommandText = sqlDeleteByUserID;
            // The scalar result is discarded; only the effect of the script matters.
            cmd.ExecuteScalar();
        }
		#endregion Extension Code

	}	
}
