/*
 * Maps rows of msi_ice, keyed by ice_id and linked by ice_profile_id, with ice, error and
 * description text, to objects and back through the generic Entity base. The static constructor
 * registers the script ids for that base, and each setter stores its value and then calls SetProp
 * with the column name. ObjectFactory, BindParams, Marshal and Unmarshal share five column
 * positions that must stay aligned. Hash returns a checksum of the whole table, and RetrieveAll
 * loads every row.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_ice : Entity<msi_ice>
	{
		/// <summary>
		/// Runs before first use of msi_ice. The values are stored on Entity&lt;msi_ice&gt;,
		/// separate from other entity types.
		/// </summary>
		static msi_ice()
		{
			Entity<msi_ice>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_ice>.CreateSQL = 13304065;
			Entity<msi_ice>.RetrieveSQL = 13304321;
			Entity<msi_ice>.RetrieveAllSQL = 13304577;
			Entity<msi_ice>.RetrieveByValAndSQL = 13304578;
			Entity<msi_ice>.RetrieveByValOrSQL = 13304579;
			Entity<msi_ice>.UpdateSQL = 13304833;
			Entity<msi_ice>.DeleteSQL = 13305089;
		}

		/// <summary>
		/// Exposes ice_id as the base-class key. Setting it goes through the ice_id setter, so
		/// SetProp still runs.
		/// </summary>
		public override int key_id
		{
			get { return ice_id; }
			set { ice_id = value; }
		}

		private int m_ice_id;
		[SqlField()]
		public int ice_id
		{
			get { return m_ice_id; }
			set
			{
				m_ice_id = value;
				base.SetProp("ice_id");
			}
		}

		private int m_ice_profile_id;
		[SqlField()]
		public int ice_profile_id
		{
			get { return m_ice_profile_id; }
			set
			{
				m_ice_profile_id = value;
				base.SetProp("ice_profile_id");
			}
		}

		private string m_ice;
		[SqlField()]
		public string ice
		{
			get { return m_ice; }
			set
			{
				m_ice = value;
				base.SetProp("ice");
			}
		}

		private string m_error;
		[SqlField()]
		public string error
		{
			get { return m_error; }
			set
			{
				m_error = value;
				base.SetProp("error");
			}
		}

		private string m_description;
		[SqlField()]
		public string description
		{
			get { return m_description; }
			set
			{
				m_description = value;
				base.SetProp("description");
			}
		}

		public msi_ice()
		{
		}

		/// <summary>
		/// Averages each row's BINARY_CHECKSUM multiplied by 65536 and returns it as text under
		/// nolock. An empty table gives "null".
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sqlCommand = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_ice] WITH (nolock)";
			aTran.Cmd.CommandText = sqlCommand;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object objRetval = aTran.Cmd.ExecuteScalar();
			if (System.DBNull.Value == objRetval)
				return "null";

			return (string)objRetval;
		}

		/// <summary>
		/// Positions 0 and 1 are unboxed as int with no DBNull check, so they are expected to be
		/// non-NULL. Positions 2 to 4 turn DBNull into null.
		/// </summary>
		protected static msi_ice ObjectFactory(
			object[] aValues)
		{
			msi_ice objEntity = new msi_ice();
			objEntity.ice_id = (int)aValues[0];
			objEntity.ice_profile_id = (int)aValues[1];
            objEntity.ice = (aValues[2] == DBNull.Value) ? null : (System.String)aValues[2];
            objEntity.error = (aValues[3] == DBNull.Value) ? null : (System.String)aValues[3];
            objEntity.description = (aValues[4] == DBNull.Value) ? null : (System.String)aValues[4];
			return objEntity;
		}
 
		/// <summary>
		/// Sizes differ widely here: ice is 14, error 10 and description 4000. Parameter order
		/// matches the Marshal positions.
		/// </summary>
		protected static void BindParams(
			Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@ice_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@ice_profile_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@ice", System.Data.DbType.String, 14 );
			EntityBase.BindParam( aTran, "@error", System.Data.DbType.String, 10 );
			EntityBase.BindParam( aTran, "@description", System.Data.DbType.String, 4000 );
		}

		protected override void Marshal(
			Transaction aTran)
		{
			Marshal(aTran, 0, ice_id);
			Marshal(aTran, 1, ice_profile_id);
			Marshal(aTran, 2, ice);
			Marshal(aTran, 3, error);
			Marshal(aTran, 4, description);
		}

		/// <summary>
		/// Fills the backing fields by ref, so loading through this path skips the setters and
		/// SetProp.
		/// </summary>
		protected override void Unmarshal(
			Transaction aTran)
		{
			Unmarshal(aTran, ref m_ice_id, 0);
			Unmarshal(aTran, ref m_ice_profile_id, 1);
			Unmarshal(aTran, ref m_ice, 2);
			Unmarshal(aTran, ref m_error, 3);
			Unmarshal(aTran, ref m_description, 4);
		}

		/// <summary>
		/// Creates a fresh command from the provider factory, sets the retrieve-all script for this
		/// entity, and returns the constructed array.
		/// </summary>
		public static msi_ice[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
		}
	}
}
