/*
 * Maps rows of the prod_product_role_user table, four integer columns and a boolean flag, to
 * objects and back. Marshal and Unmarshal copy the five fields to and from a command by index, and
 * BindParams declares the matching named parameters. ObjectFactory builds an instance from a row's
 * values, and RetrieveAll loads every row into an array. Hash gives a table-wide checksum as a
 * string.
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
	/// Entity class for prod_product_role_user
	/// </summary>
	[Serializable()]
	public class prod_product_role_user : Entity<prod_product_role_user>
	{

		#region constructors

		public prod_product_role_user()
		{
		}
	
		#endregion

		#region constants

		/// <summary>
		/// Namespace and the ids set here are what RetrieveAll later hands to SqlScripts.Singleton
		/// to get its query.
		/// </summary>
		static prod_product_role_user()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 19005697;
			RetrieveSQL = 19005953;
			RetrieveAllSQL = 19006209;
			RetrieveByValAndSQL = 19006210;
			RetrieveByValOrSQL = 19006211;
			UpdateSQL = 19006465;
			DeleteSQL = 19006721;
		}

		#endregion

		#region properties

		private int m_product_role_user_id;
		private int m_product_id;
		private int m_role_id;
		private int m_user_id;
		private bool m_system;

		/// <summary>
		/// Key of the prod_product_role_user entity.
		/// </summary>
		override public int key_id
		{
			// key_id and product_role_user_id are one value; either setter ends in SetProp with
			// product_role_user_id.
			get { return product_role_user_id; }
			set { product_role_user_id = value; }
		}

		[SqlField]
		public int product_role_user_id
		{
			get { return m_product_role_user_id; }
			set { m_product_role_user_id = value; SetProp("product_role_user_id"); }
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

		[SqlField]
		public int user_id
		{
			get { return m_user_id; }
			set { m_user_id = value; SetProp("user_id"); }
		}

		[SqlField]
		public bool system
		{
			get { return m_system; }
			set { m_system = value; SetProp("system"); }
		}
	
		#endregion

		#region public functions

		public static string Hash(Transaction aTran)
		{
			// Hash prepares its command through aTran.CreateCommand, whereas RetrieveAll assigns
			// aTran.Cmd a command made by ProviderFactory.
			aTran.CreateCommand();

			// Each row's BINARY_CHECKSUM, scaled by 0x10000 in BIGINT, is averaged and cast to
			// NVARCHAR(32). For example, three rows with checksums 1, 1 and 2 give 65536, 65536
			// and 131072, which average to 87381.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_role_user] WITH (nolock)";			
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object aChecksum = aTran.Cmd.ExecuteScalar();
			// No rows means a NULL average, which is returned as the text null rather than failing
			// the cast.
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

		protected static prod_product_role_user ObjectFactory( object[] aValues )
		{
			// system is unboxed as bool, so the row must supply a boolean, not an integer 0 or 1,
			// or the cast throws.
			return new prod_product_role_user
			{
				product_role_user_id = (int)aValues[0],
				product_id = (int)aValues[1],
				role_id = (int)aValues[2],
				user_id = (int)aValues[3],
				system = (bool)aValues[4]
			};
		}

		protected static void BindParams(Transaction aTran)
		{

			EntityBase.BindParam(aTran,"@product_role_user_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@product_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@role_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@user_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@system",DbType.Boolean,0);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, product_role_user_id);
			base.Marshal(aTran, 1, product_id);
			base.Marshal(aTran, 2, role_id);
			base.Marshal(aTran, 3, user_id);
			base.Marshal(aTran, 4, system);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_product_role_user_id,0);
			base.Unmarshal(aTran, ref m_product_id,1);
			base.Unmarshal(aTran, ref m_role_id,2);
			base.Unmarshal(aTran, ref m_user_id,3);
			base.Unmarshal(aTran, ref m_system,4);
		}

		/// <summary>
		/// Executes a SELECT * on this table and creates an array of the entities
		/// </summary>
		/// <param name="aTran">The transaction in which to execute in</param>
		/// <returns>array of prod_product_role_user</returns>
		public static prod_product_role_user[] RetrieveAll(Transaction aTran)
		{
			// Replaces any command already on aTran; the text comes from SqlScripts under
			// RetrieveAllSQL rather than being written inline like the query in Hash.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return prod_product_role_user.ExecuteAndConstructArray(aTran);
		}

		#endregion
	}

}
