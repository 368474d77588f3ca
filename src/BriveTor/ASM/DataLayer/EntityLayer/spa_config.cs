/*
 * Maps one row of spa_config (an ID, an integer column and a config string) onto an entity using
 * the Entity pattern. The static constructor sets the script keys. BindParams, Marshal, Unmarshal
 * and ObjectFactory all use positions 0 to 2 in the same order, and property setters report
 * changes through SetProp. Hash checksums the table, and RetrieveAll loads every row.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;

	[Serializable]
	public class spa_config : Entity<spa_config>
	{
		// Private Variables
		private int m_config_id;
		private int m_unused_column;
		private string m_config;
		
		// Fields
		public override int key_id { get { return config_id; } set { config_id = value; } }
		
		[SqlField]
		public int config_id
		{
			get { return m_config_id; }
			set { m_config_id = value; SetProp("config_id"); }
		}

		[SqlField]
		public int unused_column
		{
			get { return m_unused_column; }
			set { m_unused_column = value; SetProp("unused_column"); }
		}

		[SqlField]
		public string config
		{
			get { return m_config; }
			set { m_config = value; SetProp("config"); }
		}
		
		// Static Constructor
		static spa_config()
		{
			// Keys passed with Namespace to SqlScripts.GetSqlScript to fetch the SQL text for each
			// operation.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 22544641;
			RetrieveSQL = 22544897;
			RetrieveAllSQL = 22545153;
			RetrieveByValAndSQL = 22545154;
			RetrieveByValOrSQL = 22545155;
			UpdateSQL = 22545409;
			DeleteSQL = 22545665;
		}

		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			// Same scaled-checksum average as the other tables, read with nolock; an empty table
			// returns the string "null".
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[spa_config] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object resultCount = aTran.Cmd.ExecuteScalar();
			if( DBNull.Value == resultCount )
				return "null";

			return (string)resultCount;
		}

		protected static spa_config ObjectFactory( object[] aValues )
		{
			spa_config aObj = new spa_config ( );

			// None of the three slots is guarded for DBNull, so a NULL in any column throws on the
			// cast.
			aObj.config_id = (int)aValues[0];
			aObj.unused_column = (int)aValues[1];
			aObj.config = (string)aValues[2];

			return aObj;
		}

		// Static methods
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam(aTran, "@config_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam(aTran, "@unused_column", System.Data.DbType.Int32, 0 );
			// config is bound with Int32.MaxValue as its size, so its length is not capped here.
			EntityBase.BindParam(aTran, "@config", System.Data.DbType.String, Int32.MaxValue);

		}

		// Virtual Functions
		protected override void Marshal( Transaction aTran )
		{
			// unused_column is still marshalled at index 1, so it stays in the parameter order
			// shared with ObjectFactory and Unmarshal.
			base.Marshal( aTran, 0, config_id);
			base.Marshal( aTran, 1, unused_column);
			base.Marshal( aTran, 2, config);

		}

		protected override void Unmarshal( Transaction aTran )
		{
			// Fills backing fields by ref without calling SetProp.
			base.Unmarshal( aTran, ref m_config_id, 0);
			base.Unmarshal( aTran, ref m_unused_column, 1);
			base.Unmarshal( aTran, ref m_config, 2);

		}
		
		public static spa_config[] RetrieveAll( Transaction aTran )
		{
			// Creates a new command and reads every row through the RetrieveAllSQL script.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (Namespace, RetrieveAllSQL) ;
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

	
	}
}
