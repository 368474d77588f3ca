/*
 * Maps rows of the prod_system_setting table, each a key, a setting id and a text value, to
 * objects and back. The static constructor registers the numeric script ids that RetrieveAll
 * passes to SqlScripts together with Namespace. ObjectFactory, BindParams, Marshal and Unmarshal
 * move the three fields between objects and positional SQL columns or parameters. Hash and
 * RetrieveAll each query the whole table.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Data.Common;

	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;

	[System.Serializable]

	public class prod_system_setting : Entity <prod_system_setting>
	{
		#region membervars	
		int m_system_setting_id;
		int m_setting_id;
		string m_value;
		#endregion
		#region ctor
		static prod_system_setting()
		{
            Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 20054273;
			RetrieveSQL = 20054529;
			RetrieveAllSQL = 20054785;
			RetrieveByValAndSQL = 20054786;
			RetrieveByValOrSQL = 20054787;
			UpdateSQL = 20055041;
			DeleteSQL = 20055297;
		}
	
		#endregion
		#region properties
		/// <summary>
		/// Exposes system_setting_id as the generic key; the setter goes through the property, so
		/// SetProp also records the change.
		/// </summary>
		public override int key_id
		{
			get
			{
				return system_setting_id;
			}
			set
			{
				system_setting_id = value;
			}
		}

		[SqlField]
		public int system_setting_id
		{
			get
			{
				return m_system_setting_id;
			}
			set
			{
				m_system_setting_id = value;
				SetProp("system_setting_id");
			}
		}

		[SqlField]
		public int setting_id
		{
			get
			{
				return m_setting_id;
			}
			set
			{
				m_setting_id = value;
				SetProp("setting_id");
			}
		}

		[SqlField]
		public string value
		{
			get
			{
				return m_value;
			}
			set
			{
				m_value = value;
				SetProp("value");
			}
		}

		#endregion
		#region methods
		/// <summary>
		/// Returns a fingerprint of the whole table: each row's BINARY_CHECKSUM(*) is widened to
		/// BIGINT, multiplied by 0x10000 (65536), averaged and returned as text, so rows with
		/// checksums 1 and 3 give AVG(65536, 196608) = 131072; an empty table makes AVG NULL,
		/// returned as the string "null", and NOLOCK means uncommitted rows can be counted.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_system_setting] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object lRes = aTran.Cmd.ExecuteScalar();
			if( System.DBNull.Value == lRes )
				return "null";
			else
				return (string)lRes;

		}

		// Construct an object from values retrieved from the DB
		protected static prod_system_setting ObjectFactory( object[] aValues)
		{
			prod_system_setting lReturnValue = new prod_system_setting();
			// aValues must hold the columns in the order system_setting_id, setting_id, value; a
			// DBNull in any of them fails its cast, and assigning through the properties also
			// calls SetProp.
			lReturnValue.system_setting_id = (int)aValues[ 0 ];
			lReturnValue.setting_id = (int)aValues[ 1 ];
			lReturnValue.value = (string)aValues[ 2 ];
			return lReturnValue;
		}

		// Bin incoming parameters to the local data members
		protected static void BindParams( Transaction aTran )
		{

			EntityBase.BindParam( aTran, "@system_setting_id", DbType.Int32, 0);
			EntityBase.BindParam( aTran, "@setting_id", DbType.Int32, 0);
			EntityBase.BindParam( aTran, "@value", DbType.String, 0x7fffffff);
		}

		// Copy from local data members into SQL parameters

		protected override void Marshal( Transaction aTran )
		{
			// Positions 0 to 2 match the parameter order in BindParams and the column order in
			// ObjectFactory and Unmarshal, so a new column needs the same position in all four.
			base.Marshal( aTran, 0, system_setting_id);
			base.Marshal( aTran, 1, setting_id);
			base.Marshal( aTran, 2, value);
		}

		// Copy from sql to class members
		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, ref m_system_setting_id, 0);
			base.Unmarshal( aTran, ref m_setting_id, 1);
			base.Unmarshal( aTran, ref m_value, 2);
		}

 
		public static prod_system_setting[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );	

		}
		#endregion
	}

}
