/*
 * Maps rows of the prod_product_operation table to objects and back. BindParams declares the
 * command parameters, and Marshal and Unmarshal copy fields to and from a command by position.
 * ObjectFactory builds an instance from one row's values, and RetrieveAll loads the table. All of
 * them share the column order id, product id, name, description.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;
using BriveTor.ASM.DataLayer;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity class for prod_product_operation
	/// </summary>
	[Serializable()]
	public class prod_product_operation : Entity<prod_product_operation>
	{

		#region constructors

		public prod_product_operation()
		{
		}
	
		#endregion

		#region constants

		/// <summary>
		/// Runs before an instance is created or a static method declared here, such as
		/// RetrieveAll, is first called, so RetrieveAll finds Namespace and RetrieveAllSQL already
		/// set.
		/// </summary>
		static prod_product_operation()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 18743553;
			RetrieveSQL = 18743809;
			RetrieveAllSQL = 18744065;
			RetrieveByValAndSQL = 18744066;
			RetrieveByValOrSQL = 18744067;
			UpdateSQL = 18744321;
			DeleteSQL = 18744577;
		}

		#endregion

		#region properties

		private int m_product_operation_id;
		private int m_product_id;
		private string m_name;
		private string m_description;

		/// <summary>
		/// Key of the prod_product_operation entity.
		/// </summary>
		override public int key_id
		{
			// Uses the property, not the field, so setting the key also calls SetProp.
			get { return product_operation_id; }
			set { product_operation_id = value; }
		}

		[SqlField]
		public int product_operation_id
		{
			get { return m_product_operation_id; }
			set { m_product_operation_id = value; SetProp("product_operation_id"); }
		}

		[SqlField]
		public int product_id
		{
			get { return m_product_id; }
			set { m_product_id = value; SetProp("product_id"); }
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
	
		#endregion

		#region public functions

		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			// BINARY_CHECKSUM yields an int per row. Casting it to BIGINT before multiplying by
			// 0x10000 avoids overflow, and the multiply keeps precision that the integer AVG would
			// drop: checksums 1 and 2 give 65536 and 131072, which average to 98304 instead of 1.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_operation] WITH (nolock)";			
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object aChecksum = aTran.Cmd.ExecuteScalar();
			// An empty table gives a NULL AVG, which arrives as DBNull and is reported as the text
			// null.
			if ( aChecksum == DBNull.Value )
			{
				return "null";
			}
			else
			{
				return (string)aChecksum;
			}
		}

		#endregion

		#region internals

		protected static prod_product_operation ObjectFactory( object[] aValues )
		{
			// Unboxes by position, so the array must follow the column order with exact int and
			// string types; a NULL name or description arriving as DBNull fails its string cast.
			return new prod_product_operation
			{
				product_operation_id = (int)aValues[0],
				product_id = (int)aValues[1],
				name = (string)aValues[2],
				description = (string)aValues[3]
			};
		}

		protected static void BindParams(Transaction aTran)
		{

			EntityBase.BindParam(aTran,"@product_operation_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@product_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@name",DbType.String,128);
			EntityBase.BindParam(aTran,"@description",DbType.String,512);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, product_operation_id);
			base.Marshal(aTran, 1, product_id);
			base.Marshal(aTran, 2, name);
			base.Marshal(aTran, 3, description);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			// Writes the backing fields by ref and bypasses the setters, so SetProp is not called.
			base.Unmarshal(aTran, ref m_product_operation_id,0);
			base.Unmarshal(aTran, ref m_product_id,1);
			base.Unmarshal(aTran, ref m_name,2);
			base.Unmarshal(aTran, ref m_description,3);
		}

		/// <summary>
		/// Executes a SELECT * on this table and creates an array of the entities
		/// </summary>
		/// <param name="aTran">The transaction in which to execute in</param>
		/// <returns>array of prod_product_operation</returns>
		public static prod_product_operation[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return prod_product_operation.ExecuteAndConstructArray(aTran);
		}

		#endregion
	}

}
