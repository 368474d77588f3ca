/*
 * Maps one row of the sol_instance table onto an entity with six fields, using a generic Entity
 * base that runs numbered SQL scripts. The static constructor assigns the script keys for create,
 * retrieve, update and delete. BindParams declares the command parameters, and Marshal and
 * Unmarshal move values to and from positions 0 to 5. ObjectFactory reads columns in that same
 * order. Each property setter reports its name through SetProp. Hash gives a checksum string for
 * the whole table, RetrieveAll loads every row, and GetByIdentifier fetches the single row with a
 * given identifier.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Linq;
	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;

	[Serializable]
	public class sol_instance : Entity<sol_instance>
	{
		// Private Variables
		private int m_sol_instance_id;
		private string m_name;
		private string m_description;
		private bool m_active;
		private string m_identifier;
		private int m_sol_template_id;
		
		// Fields
		public override int key_id { get { return sol_instance_id; } set { sol_instance_id = value; } }
		
		[SqlField]
		public int sol_instance_id
		{
			get { return m_sol_instance_id; }
			set { m_sol_instance_id = value; SetProp("sol_instance_id"); }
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

		[SqlField]
		public bool active
		{
			get { return m_active; }
			set { m_active = value; SetProp("active"); }
		}

		[SqlField]
		public string identifier
		{
			get { return m_identifier; }
			set { m_identifier = value; SetProp("identifier"); }
		}

		[SqlField]
		public int sol_template_id
		{
			get { return m_sol_template_id; }
			set { m_sol_template_id = value; SetProp("sol_template_id"); }
		}
		
		// Static Constructor
		static sol_instance()
		{
			// Each number is a key that is passed with Namespace to SqlScripts.GetSqlScript, as
			// RetrieveAll does with RetrieveAllSQL, to fetch the SQL text for that operation.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 24903937;
			RetrieveSQL = 24904193;
			RetrieveAllSQL = 24904449;
			RetrieveByValAndSQL = 24904450;
			RetrieveByValOrSQL = 24904451;
			UpdateSQL = 24904705;
			DeleteSQL = 24904961;
		}

		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			// Averages each row's BINARY_CHECKSUM after scaling by 0x10000. For example, rows with
			// checksums 1 and 3 give the scaled value of 2. Because of the nolock hint,
			// uncommitted rows can count. An empty table makes AVG return NULL.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[sol_instance] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object resultCount = aTran.Cmd.ExecuteScalar();
			// Despite its name, resultCount holds the checksum text; a NULL average comes back as
			// the literal string "null".
			if( DBNull.Value == resultCount )
				return "null";

			return (string)resultCount;
		}

		/// <summary>
		/// Values arrive in column order 0 to 5, matching the Marshal and Unmarshal indexes, so
		/// reordering one of them without the others mixes up the fields.
		/// </summary>
		protected static sol_instance ObjectFactory( object[] aValues )
		{
			sol_instance aObj = new sol_instance ( );

			aObj.sol_instance_id = (int)aValues[0];
			aObj.name = (string)aValues[1];
			// description is the only column here that accepts DBNull, turning it into null; a
			// DBNull in any other slot throws on the cast.
			aObj.description = (aValues[2]==DBNull.Value)?null:(string)aValues[2];
			aObj.active = (bool)aValues[3];
			aObj.identifier = (string)aValues[4];
			aObj.sol_template_id = (int)aValues[5];

			return aObj;
		}

		// Static methods
		protected static void BindParams( Transaction aTran )
		{
			// String parameters get their maximum lengths (256 and 1024), while fixed-size types
			// are passed 0.
			EntityBase.BindParam(aTran, "@sol_instance_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam(aTran, "@name", System.Data.DbType.String, 256);
			EntityBase.BindParam(aTran, "@description", System.Data.DbType.String, 1024);
			EntityBase.BindParam(aTran, "@active", System.Data.DbType.Boolean, 0 );
			EntityBase.BindParam(aTran, "@identifier", System.Data.DbType.String, 256);
			EntityBase.BindParam(aTran, "@sol_template_id", System.Data.DbType.Int32, 0 );

		}

		// Virtual Functions
		protected override void Marshal( Transaction aTran )
		{
			// The index passed to each call must match the position used in ObjectFactory and
			// Unmarshal.
			base.Marshal( aTran, 0, sol_instance_id);
			base.Marshal( aTran, 1, name);
			base.Marshal( aTran, 2, description);
			base.Marshal( aTran, 3, active);
			base.Marshal( aTran, 4, identifier);
			base.Marshal( aTran, 5, sol_template_id);

		}

		protected override void Unmarshal( Transaction aTran )
		{
			// Writes the backing fields by ref, so unlike the property setters these assignments
			// do not call SetProp.
			base.Unmarshal( aTran, ref m_sol_instance_id, 0);
			base.Unmarshal( aTran, ref m_name, 1);
			base.Unmarshal( aTran, ref m_description, 2);
			base.Unmarshal( aTran, ref m_active, 3);
			base.Unmarshal( aTran, ref m_identifier, 4);
			base.Unmarshal( aTran, ref m_sol_template_id, 5);

		}
		
		public static sol_instance[] RetrieveAll( Transaction aTran )
		{
			// Replaces the transaction's command with a new one from the provider factory rather
			// than calling CreateCommand as Hash does.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (Namespace, RetrieveAllSQL) ;
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

        public static sol_instance GetByIdentifier(Transaction transaction, String identifier)
        {
            var target = new sol_instance();
            // Single throws if no row or more than one row has this identifier, so callers get
            // exactly one instance or an exception.
            return target.LookupWhere(transaction, ClauseBuilder.MakeClause<sol_instance>(st => st.identifier == identifier)).Single();
        }

	
	}
}
