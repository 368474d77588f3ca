/*
 * Maps one row of sol_setting, which holds a setting ID, a value and the owning sol_instance_id,
 * onto an entity using the same Entity pattern. Property setters report changes through SetProp,
 * and the script keys from the static constructor are used by the base and by RetrieveAll.
 * BindParams, Marshal, Unmarshal and ObjectFactory all use positions 0 to 3 in the same order.
 * GetAllSettings bypasses the entity mapping and returns a raw DataTable for one solution.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;
    using System.Globalization;

	[Serializable]
	public class sol_setting : Entity<sol_setting>
	{
		// Private Variables
		private int m_sol_setting_id;
		private int m_setting_id;
		private string m_value;
		private int m_sol_instance_id;
		
		// Fields
		public override int key_id { get { return sol_setting_id; } set { sol_setting_id = value; } }
		
		[SqlField]
		public int sol_setting_id
		{
			get { return m_sol_setting_id; }
			set { m_sol_setting_id = value; SetProp("sol_setting_id"); }
		}

		[SqlField]
		public int setting_id
		{
			get { return m_setting_id; }
			set { m_setting_id = value; SetProp("setting_id"); }
		}

		[SqlField]
		public string value
		{
			get { return m_value; }
			set { m_value = value; SetProp("value"); }
		}

		[SqlField]
		public int sol_instance_id
		{
			get { return m_sol_instance_id; }
			set { m_sol_instance_id = value; SetProp("sol_instance_id"); }
		}
		
		// Static Constructor
		static sol_setting()
		{
			// Keys passed with Namespace to SqlScripts.GetSqlScript to fetch the SQL text for each
			// operation.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 24969473;
			RetrieveSQL = 24969729;
			RetrieveAllSQL = 24969985;
			RetrieveByValAndSQL = 24969986;
			RetrieveByValOrSQL = 24969987;
			UpdateSQL = 24970241;
			DeleteSQL = 24970497;
		}

		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			// Same table checksum as the other entities: the AVG of scaled BINARY_CHECKSUMs, read
			// with nolock; an empty table yields the string "null".
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[sol_setting] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object resultCount = aTran.Cmd.ExecuteScalar();
			if( DBNull.Value == resultCount )
				return "null";

			return (string)resultCount;
		}

		protected static sol_setting ObjectFactory( object[] aValues )
		{
			sol_setting aObj = new sol_setting ( );

			aObj.sol_setting_id = (int)aValues[0];
			aObj.setting_id = (int)aValues[1];
			// value has no DBNull guard, so a NULL value column makes this cast throw
			// InvalidCastException.
			aObj.value = (string)aValues[2];
			aObj.sol_instance_id = (int)aValues[3];

			return aObj;
		}

		// Static methods
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam(aTran, "@sol_setting_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam(aTran, "@setting_id", System.Data.DbType.Int32, 0 );
			// value is bound with Int32.MaxValue as its size, so it is not held to a fixed string
			// length the way the names in other entities are.
			EntityBase.BindParam(aTran, "@value", System.Data.DbType.String, Int32.MaxValue);
			EntityBase.BindParam(aTran, "@sol_instance_id", System.Data.DbType.Int32, 0 );

		}

		// Virtual Functions
		protected override void Marshal( Transaction aTran )
		{
			// The indexes 0 to 3 must stay in step with ObjectFactory and Unmarshal.
			base.Marshal( aTran, 0, sol_setting_id);
			base.Marshal( aTran, 1, setting_id);
			base.Marshal( aTran, 2, value);
			base.Marshal( aTran, 3, sol_instance_id);

		}

		protected override void Unmarshal( Transaction aTran )
		{
			// Writes backing fields by ref, bypassing SetProp.
			base.Unmarshal( aTran, ref m_sol_setting_id, 0);
			base.Unmarshal( aTran, ref m_setting_id, 1);
			base.Unmarshal( aTran, ref m_value, 2);
			base.Unmarshal( aTran, ref m_sol_instance_id, 3);

		}
		
		public static sol_setting[] RetrieveAll( Transaction aTran )
		{
			// Builds a new command from the provider factory and loads every row through the
			// RetrieveAllSQL script.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (Namespace, RetrieveAllSQL) ;
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

        /// <summary>
        /// Returns a table with the settings of the given solution and their names.
        /// </summary>
        public static DataTable GetAllSettings( Transaction tran, int solutionId )
        {
            // The solution ID is formatted with the invariant culture and put into the
            // {SOLUTION_ID} placeholder by text replacement. For example, 42 becomes "42" whatever
            // the current culture is.
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.sol_setting_get_settings_with_names.sql");
            sql = sql.Replace("{SOLUTION_ID}", solutionId.ToString(CultureInfo.InvariantCulture));

            return QueryTable(tran, sql);
        }
	}
}
