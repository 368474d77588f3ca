/*
 * Maps rows of the prod_product_role_facility_permission table, four integer columns, to objects
 * and back. ObjectFactory turns a row's value array into an instance, and Unmarshal fills an
 * existing instance from a command. Marshal and BindParams prepare a command's parameters, and
 * RetrieveAll runs the table's retrieve-all script and constructs an array.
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
	/// Entity class for prod_product_role_facility_permission
	/// </summary>
	[Serializable()]
	public class prod_product_role_facility_permission : Entity<prod_product_role_facility_permission>
	{

		#region constructors

		public prod_product_role_facility_permission()
		{
		}
	
		#endregion

		#region constants

		/// <summary>
		/// Assigns the script namespace and the numeric script ids; RetrieveAll passes Namespace
		/// with RetrieveAllSQL to SqlScripts to fetch its query text.
		/// </summary>
		static prod_product_role_facility_permission()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 18874625;
			RetrieveSQL = 18874881;
			RetrieveAllSQL = 18875137;
			RetrieveByValAndSQL = 18875138;
			RetrieveByValOrSQL = 18875139;
			UpdateSQL = 18875393;
			DeleteSQL = 18875649;
		}

		#endregion

		#region properties

		private int m_product_role_facility_permission_id;
		private int m_product_role_id;
		private int m_facility_id;
		private int m_permission_id;

		/// <summary>
		/// Key of the prod_product_role_facility_permission entity.
		/// </summary>
		override public int key_id
		{
			get { return product_role_facility_permission_id; }
			set { product_role_facility_permission_id = value; }
		}

		[SqlField]
		public int product_role_facility_permission_id
		{
			get { return m_product_role_facility_permission_id; }
			// Every setter pairs the assignment with a SetProp call that carries the property's
			// name as a string, so renaming a property needs that string changed with it.
			set { m_product_role_facility_permission_id = value; SetProp("product_role_facility_permission_id"); }
		}

		[SqlField]
		public int product_role_id
		{
			get { return m_product_role_id; }
			set { m_product_role_id = value; SetProp("product_role_id"); }
		}

		[SqlField]
		public int facility_id
		{
			get { return m_facility_id; }
			set { m_facility_id = value; SetProp("facility_id"); }
		}

		[SqlField]
		public int permission_id
		{
			get { return m_permission_id; }
			set { m_permission_id = value; SetProp("permission_id"); }
		}
	
		#endregion

		#region public functions

		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			// WITH (nolock) reads without taking shared locks, so rows from uncommitted
			// transactions can count toward the checksum.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_role_facility_permission] WITH (nolock)";			
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object aChecksum = aTran.Cmd.ExecuteScalar();
			// An empty table makes AVG NULL, and that case returns the text null.
			if ( aChecksum == DBNull.Value )
			{
				return "null";
			}
			else
			{
				// Otherwise the NVARCHAR result is already a string, for example 98304 for two
				// rows with checksums 1 and 2.
				return (string)aChecksum;
			}
		}

		#endregion

		#region internals

		protected static prod_product_role_facility_permission ObjectFactory( object[] aValues )
		{
			// The initializer runs each setter, so every field is also passed to SetProp; a DBNull
			// in any column fails its int unboxing.
			return new prod_product_role_facility_permission
			{
				product_role_facility_permission_id = (int)aValues[0],
				product_role_id = (int)aValues[1],
				facility_id = (int)aValues[2],
				permission_id = (int)aValues[3]
			};
		}

		protected static void BindParams(Transaction aTran)
		{

			// Size 0 is used for all four parameters, which are fixed-width Int32 values.
			EntityBase.BindParam(aTran,"@product_role_facility_permission_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@product_role_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@facility_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@permission_id",DbType.Int32,0);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, product_role_facility_permission_id);
			base.Marshal(aTran, 1, product_role_id);
			base.Marshal(aTran, 2, facility_id);
			base.Marshal(aTran, 3, permission_id);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			// Reads the same positions 0 to 3 but writes the fields directly, skipping SetProp.
			base.Unmarshal(aTran, ref m_product_role_facility_permission_id,0);
			base.Unmarshal(aTran, ref m_product_role_id,1);
			base.Unmarshal(aTran, ref m_facility_id,2);
			base.Unmarshal(aTran, ref m_permission_id,3);
		}

		/// <summary>
		/// Executes a SELECT * on this table and creates an array of the entities
		/// </summary>
		/// <param name="aTran">The transaction in which to execute in</param>
		/// <returns>array of prod_product_role_facility_permission</returns>
		public static prod_product_role_facility_permission[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return prod_product_role_facility_permission.ExecuteAndConstructArray(aTran);
		}

		#endregion
	}

}
