/*
 * Maps rows of prod_product_user_selected_moe_item onto objects that the generic Entity base can
 * create, bind and load; each row has an int id, a user, a type and a 64-bit item id. Besides the
 * generated hooks and the table Hash, three static helpers run embedded SQL scripts through the
 * caller's transaction. GetSelectedItems returns the names selected for a user and item type,
 * SetSelectedItems sends a set of names as one XML parameter, and DeleteOrphans runs a cleanup
 * script with no arguments. These helpers bind parameters rather than splicing text, and each one
 * disposes its command before returning.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.IO;
// ITEM: Entity category : Product : prod_product_user_selected_moe_item
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class prod_product_user_selected_moe_item: Entity<prod_product_user_selected_moe_item>
	{
		private int m_id;
		private int m_user_id;
		private int m_type_id;
		private long m_item_id;
		
		/// <summary>
		/// Registers this entity's script ids for the base; RetrieveAll looks up its SQL by
		/// Namespace and RetrieveAllSQL.
		/// </summary>
		static prod_product_user_selected_moe_item()
		{
			Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
			CreateSQL = 23265537;
			RetrieveSQL = 23265793;
			RetrieveAllSQL = 23266049;
			RetrieveByValAndSQL = 23266050;
			RetrieveByValOrSQL = 23266051;
			UpdateSQL = 23266305;
			DeleteSQL = 23266561;
		}
		
		/// <summary>
		/// The key column here is simply id, and key_id forwards to it in both directions.
		/// </summary>
		public override int key_id
		{
			get { return this.id; }
			set { id = value; }
		}
		
		[SqlField]
		public int id
		{
			get { return m_id; }
			set
			{
				m_id = value;
		 		SetProp("id");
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
		public int type_id
		{
			get { return m_type_id; }
			set
			{
				m_type_id = value;
		 		SetProp("type_id");
			}
		}
		
		/// <summary>
		/// item_id is the only 64-bit column, so its property, parameter, factory cast and
		/// Unmarshal overload all use long.
		/// </summary>
		[SqlField]
		public long item_id
		{
			get { return m_item_id; }
			set
			{
				m_item_id = value;
		 		SetProp("item_id");
			}
		}
		
		public prod_product_user_selected_moe_item()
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
    		// Uses the same table checksum as the other entities: each row's BINARY_CHECKSUM is
    		// widened to BIGINT, scaled by 0x10000, averaged and returned as text, and the table
    		// is read without shared locks.
    		string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_user_selected_moe_item] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            // An empty table averages to NULL, which is reported as the string "null".
            if (DBNull.Value == result) return "null";
            return (string)result;
    	}
    	
        /// <summary>
        /// Slot 3 is unboxed with (long), which throws InvalidCastException unless the value is
        /// exactly an Int64, so the column must arrive as bigint; slots 0 to 2 must likewise be
        /// Int32.
        /// </summary>
        protected static prod_product_user_selected_moe_item ObjectFactory(object[] aValues)
        {
			return new prod_product_user_selected_moe_item 
			{ 
				id = (int) aValues[0]
				, user_id = (int) aValues[1]
				, type_id = (int) aValues[2]
				, item_id = (long) aValues[3]
			};
        }

        protected static void BindParams(Transaction aTran)
        {
			EntityBase.BindParam( aTran, "@id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@user_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@type_id", DbType.Int32, 0 );
			// DbType.Int64 matches the long item_id; the other three parameters are Int32.
			EntityBase.BindParam( aTran, "@item_id", DbType.Int64, 0 );
        }

        protected override void Marshal(Transaction aTran)
        {
			base.Marshal( aTran, (int) prod_product_user_selected_moe_item_fields.id, id );
			base.Marshal( aTran, (int) prod_product_user_selected_moe_item_fields.user_id, user_id );
			base.Marshal( aTran, (int) prod_product_user_selected_moe_item_fields.type_id, type_id );
			base.Marshal( aTran, (int) prod_product_user_selected_moe_item_fields.item_id, item_id );
        }

        protected override void Unmarshal(Transaction aTran)
        {
			// Loads straight into the backing fields through ref, bypassing the setters and
			// SetProp.
			base.Unmarshal( aTran, ref m_id, (int) prod_product_user_selected_moe_item_fields.id );
			base.Unmarshal( aTran, ref m_user_id, (int) prod_product_user_selected_moe_item_fields.user_id );
			base.Unmarshal( aTran, ref m_type_id, (int) prod_product_user_selected_moe_item_fields.type_id );
			base.Unmarshal( aTran, ref m_item_id, (int) prod_product_user_selected_moe_item_fields.item_id );
        }

        /// <summary>
        /// Retrieve all of the rows for this class from the database.
        /// </summary>
        /// <param name="aTran">the Transaction instance which contains the database connection</param>
        /// <returns>an array of instances which contain the entities retrieved from their persistent storage</returns>
        public static prod_product_user_selected_moe_item[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray( aTran );
        }
		
		#region Extension Code

        public static List<string> GetSelectedItems(Transaction transaction, int user_id, string item_type)
        {
            List<string> results = new List<string>();

            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_moe_item.get_selected_items.sql");

                DbParameter user_id_param = cmd.CreateParameter();
                user_id_param.ParameterName = "@user_id";
                user_id_param.DbType = DbType.Int32;
                user_id_param.Value = user_id;
                cmd.Parameters.Add(user_id_param);

                DbParameter type_name_param = cmd.CreateParameter();
                type_name_param.ParameterName = "@type_name";
                type_name_param.DbType = DbType.String;
                type_name_param.Value = item_type;
                cmd.Parameters.Add(type_name_param);

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // GetString needs column 0 to hold non-null text; a NULL value throws
                        // instead of being added.
                        results.Add(reader.GetString(0));
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Sends the user id, the type name and every entry of names to the set script in one call;
        /// names is enumerated once while the XML is built, and a null sequence throws in the
        /// foreach.
        /// </summary>
        public static void SetSelectedItems(Transaction transaction, int user_id, string item_type, IEnumerable<string> names)
        {
            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_moe_item.set_selected_items.sql");

                DbParameter user_id_param = cmd.CreateParameter();
                user_id_param.ParameterName = "@user_id";
                user_id_param.DbType = DbType.Int32;
                user_id_param.Value = user_id;
                cmd.Parameters.Add(user_id_param);

                DbParameter type_name_param = cmd.CreateParameter();
                type_name_param.ParameterName = "@type_name";
                type_name_param.DbType = DbType.String;
                type_name_param.Value = item_type;
                cmd.Parameters.Add(type_name_param);

                DbParameter unique_names_param = cmd.CreateParameter();
                unique_names_param.ParameterName = "@unique_names";
                unique_names_param.DbType = DbType.Xml;
                // UTF-16 is used both to write the stream and to turn its bytes back into the
                // string parameter, so the two encodings must stay the same.
                UnicodeEncoding encoding = new UnicodeEncoding();
                using (MemoryStream ms = new MemoryStream())
                using (XmlTextWriter writer = new XmlTextWriter(ms, encoding))
                {
                    // Builds a document with a standalone declaration and a root element holding
                    // one n element per name. For example, names a and b give two n elements with
                    // the texts a and b. The writer escapes characters such as ampersands, and an
                    // empty sequence gives an empty root.
                    writer.WriteStartDocument(true);
                    writer.WriteStartElement("root");
                    foreach (string n in names)
                    {
                        writer.WriteElementString("n", n);
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    // Flush must come before ms.ToArray, or buffered output would be missing from
                    // the string.
                    writer.Flush();
                    unique_names_param.Value = encoding.GetString(ms.ToArray());
                }
                cmd.Parameters.Add(unique_names_param);

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Delete orphaned selection items.
        /// </summary>
        /// <param name="transaction"></param>
        public static void DeleteOrphans(Transaction transaction)
        {
            // Takes no parameters; what counts as an orphan is decided entirely by the embedded
            // delete_orphans script.
            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.prod_product_user_selected_moe_item.delete_orphans.sql");
                cmd.ExecuteNonQuery();
            }
        }
		#endregion Extension Code

	}	
	
}
