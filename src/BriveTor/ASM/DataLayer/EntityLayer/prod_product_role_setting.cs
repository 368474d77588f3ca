/*
 * Maps rows of the prod_product_role_setting table, four integer columns plus a text value, to
 * objects and back. BindParams, Marshal, Unmarshal and ObjectFactory all address columns by the
 * same positions 0 to 4, so they share one column order. RetrieveAll runs the retrieve-all script
 * and builds an array of instances, and Hash returns one checksum string for the whole table.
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
	/// Entity class for prod_product_role_setting
	/// </summary>
	[Serializable()]
	public class prod_product_role_setting : Entity<prod_product_role_setting>
	{

		#region constructors

		public prod_product_role_setting()
		{
		}
	
		#endregion

		#region constants

		/// <summary>
		/// Because these statics are assigned here, they are set before any instance is made or any
		/// static method of this class runs.
		/// </summary>
		static prod_product_role_setting()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 18940161;
			RetrieveSQL = 18940417;
			RetrieveAllSQL = 18940673;
			RetrieveByValAndSQL = 18940674;
			RetrieveByValOrSQL = 18940675;
			UpdateSQL = 18940929;
			DeleteSQL = 18941185;
		}

		#endregion

		#region properties

		private int m_product_role_setting_id;
		private int m_product_id;
		private int m_role_id;
		private int m_setting_id;
		private string m_value;

		/// <summary>
		/// Key of the prod_product_role_setting entity.
		/// </summary>
		override public int key_id
		{
			get { return product_role_setting_id; }
			set { product_role_setting_id = value; }
		}

		[SqlField]
		public int product_role_setting_id
		{
			get { return m_product_role_setting_id; }
			set { m_product_role_setting_id = value; SetProp("product_role_setting_id"); }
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
		public int setting_id
		{
			get { return m_setting_id; }
			set { m_setting_id = value; SetProp("setting_id"); }
		}

		/// <summary>
		/// The property is named value, so inside its own setter the keyword value is the incoming
		/// argument and m_value is the field.
		/// </summary>
		[SqlField]
		public string value
		{
			get { return m_value; }
			set { m_value = value; SetProp("value"); }
		}
	
		#endregion

		#region public functions

		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			// Casting to BIGINT before the multiply by 0x10000 keeps the scaled checksum, which
			// can reach about 2 to the 47th, from overflowing an int.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product_role_setting] WITH (nolock)";			
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object aChecksum = aTran.Cmd.ExecuteScalar();
			// An empty table yields NULL from AVG, and the method returns the string null.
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

		protected static prod_product_role_setting ObjectFactory( object[] aValues )
		{
			// value is cast to string, so a NULL in that column, which arrives as DBNull, throws
			// instead of yielding null.
			return new prod_product_role_setting
			{
				product_role_setting_id = (int)aValues[0],
				product_id = (int)aValues[1],
				role_id = (int)aValues[2],
				setting_id = (int)aValues[3],
				value = (string)aValues[4]
			};
		}

		protected static void BindParams(Transaction aTran)
		{

			EntityBase.BindParam(aTran,"@product_role_setting_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@product_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@role_id",DbType.Int32,0);
			EntityBase.BindParam(aTran,"@setting_id",DbType.Int32,0);
			// The value parameter gets int.MaxValue as its size, unlike the fixed 0 of the Int32
			// parameters.
			EntityBase.BindParam(aTran,"@value",DbType.String,int.MaxValue);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, product_role_setting_id);
			base.Marshal(aTran, 1, product_id);
			base.Marshal(aTran, 2, role_id);
			base.Marshal(aTran, 3, setting_id);
			// Position 4 carries value, matching index 4 in ObjectFactory and Unmarshal.
			base.Marshal(aTran, 4, value);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_product_role_setting_id,0);
			base.Unmarshal(aTran, ref m_product_id,1);
			base.Unmarshal(aTran, ref m_role_id,2);
			base.Unmarshal(aTran, ref m_setting_id,3);
			// The ref overload writes into m_value directly, so no SetProp call is made while
			// unmarshalling.
			base.Unmarshal(aTran, ref m_value,4);
		}

		/// <summary>
		/// Executes a SELECT * on this table and creates an array of the entities
		/// </summary>
		/// <param name="aTran">The transaction in which to execute in</param>
		/// <returns>array of prod_product_role_setting</returns>
		public static prod_product_role_setting[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return prod_product_role_setting.ExecuteAndConstructArray(aTran);
		}

		#endregion
	}

}
