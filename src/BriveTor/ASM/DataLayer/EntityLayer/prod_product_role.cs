/*
 * Maps rows of the prod_product_role table, three integer columns, to objects and back. BindParams
 * declares the parameters, Marshal and Unmarshal copy fields by position, ObjectFactory builds an
 * instance from one row's values, and RetrieveAll loads the table. All of them use the order id,
 * product id, role id.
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
	/// Entity class for prod_product_role
	/// </summary>
	[Serializable()]
	public class prod_product_role : Entity<prod_product_role>
	{

		#region constructors

		public prod_product_role()
		{
		}
	
		#endregion

		#region constants

		/// <summary>
		/// Runs before an instance is created or RetrieveAll or Hash is first called, so the script
		/// ids are in place for the lookup in RetrieveAll.
		/// </summary>
		static prod_product_role()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 18809089;
			RetrieveSQL = 18809345;
			RetrieveAllSQL = 18809601;
			RetrieveByValAndSQL = 18809602;
			RetrieveByValOrSQL = 18809603;
			UpdateSQL = 18809857;
			DeleteSQL = 18810113;
		}

		#endregion

		#region properties

		private int m_product_role_id;
		private int m_product_id;
		private int m_role_id;

		/// <summary>
		/// Key of the prod_product_role entity.
		/// </summary>
		override public int key_id
		{
			// Forwards through the property, so assigning the key also reaches SetProp.
			get { return product_role_id; }
			set { product_role_id = value; }
		}

		[SqlField]
		public int product_role_id
		{
			get { return m_product_role_id; }
			set { m_product_role_id = value; SetProp("product_role_id"); }
		}

		[SqlField]
		public int product_id
		{
			get { return m_product_id; }
			set { m_product_id = value; SetProp("product_id"); }
		}

		[SqlField]
		public int role_id
		{
			get { return m_role_id; }
			set { m_role_id = value; SetProp("role_id"); }
		}
	
		#endregion

		#region public functions

		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			// AVG of BIGINT is integer-valued, so scaling each row's checksum by 0x10000 first
			// keeps fractional detail: checksums 2 and 3 average to 163840 rather than 2.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_role] WITH (nolock)";			
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object aChecksum = aTran.Cmd.ExecuteScalar();
			// With no rows AVG is NULL, so the method returns the string null instead of failing
			// on the string cast.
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

		protected static prod_product_role ObjectFactory( object[] aValues )
		{
			// Each value is unboxed as int, so a DBNull or a column of another numeric type throws
			// InvalidCastException.
			return new prod_product_role
			{
				product_role_id = (int)aValues[0],
				product_id = (int)aValues[1],
				role_id = (int)aValues[2]
			};
		}

		protected static void BindParams(Transaction aTran)
		{

			EntityBase.BindParam(aTran,"@product_role_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@product_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@role_id",DbType.Int32,0);
		}

		protected override void Marshal(Transaction aTran)
		{
			// Indexes 0 to 2 follow the same column order as BindParams, ObjectFactory and
			// Unmarshal; changing one of them alone would swap values between columns.
			base.Marshal(aTran, 0, product_role_id);
			base.Marshal(aTran, 1, product_id);
			base.Marshal(aTran, 2, role_id);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_product_role_id,0);
			base.Unmarshal(aTran, ref m_product_id,1);
			base.Unmarshal(aTran, ref m_role_id,2);
		}

		/// <summary>
		/// Executes a SELECT * on this table and creates an array of the entities
		/// </summary>
		/// <param name="aTran">The transaction in which to execute in</param>
		/// <returns>array of prod_product_role</returns>
		public static prod_product_role[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return prod_product_role.ExecuteAndConstructArray(aTran);
		}

		#endregion
	}

}
