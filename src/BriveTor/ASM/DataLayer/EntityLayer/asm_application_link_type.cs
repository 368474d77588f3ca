/*
 * Maps rows of dbo.asm_application_link_type, each an id, a name and an optional description, to
 * entity objects. The static constructor sets the script ids, and RetrieveAll fetches its SQL
 * through RetrieveAllSQL and Namespace. ObjectFactory, BindParams, Marshal and Unmarshal share the
 * order id, name, description.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	// primary object	
	[Serializable]
	public class asm_application_link_type : Entity<asm_application_link_type>
	{
        #region Constructor logic
        static asm_application_link_type()
        {
		    Namespace = SqlScripts.BriveTorNamespace;
		    CreateSQL =	1835265;
		    RetrieveSQL	= 1835521;
		    RetrieveAllSQL = 1835777;
		    RetrieveByValAndSQL	= 1835778;
		    RetrieveByValOrSQL = 1835779;
		    UpdateSQL =	1836033;
		    DeleteSQL =	1836289;
        }

        #endregion

        // override for primary key
        public override int key_id { get { return this.application_link_type_id; } set { this.application_link_type_id = value; } }
			
        // properties
        private int m_application_link_type_id;
	    [SqlField]
	    public int application_link_type_id 
	    {
		    get { return m_application_link_type_id; }
		    set { m_application_link_type_id = value; SetProp("application_link_type_id"); }
	    }
	
	
        private string m_name;
	    [SqlField]
	    public string name 
	    {
		    get { return m_name; }
		    set { m_name = value; SetProp("name"); }
	    }
	
	
        /// <summary>
        /// May be null, which ObjectFactory uses for a NULL database value.
        /// </summary>
        private string m_description;
	    [SqlField]
	    public string description 
	    {
		    get { return m_description; }
		    set { m_description = value; SetProp("description"); }
	    }
	

        //--------------------------------------------------------------------------------
		public asm_application_link_type() {
		}

	// entity framework logic

		//--------------------------------------------------------------------------------
		public static string Hash(Transaction aTran) {
			aTran.CreateCommand();
			// Averages each row's BINARY_CHECKSUM as BIGINT times 65536 into one string, read with
			// NOLOCK.
			string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_link_type] WITH (nolock)";
			aTran.Cmd.CommandText = SQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object o = aTran.Cmd.ExecuteScalar();
			// An empty table returns DBNull and becomes "null".
			if (DBNull.Value == o) return "null";
			return (string)o;
		}

	// instance factory 
	protected static asm_application_link_type ObjectFactory(object[] aValues) {
		// Only description is checked for DBNull; name is cast directly, so a NULL name becomes a
		// null string through the cast only if it is not DBNull.
		return new asm_application_link_type() {
			application_link_type_id = (Int32)aValues[0],
			name = (String)aValues[1],
			description = (String)(aValues[2] == DBNull.Value ? null : (String)aValues[2])
		};
	}

	// helpers
	protected static void BindParams(Transaction aTran) { 
		EntityBase.BindParam(aTran, "@application_link_type_id", DbType.Int32, 0);
		// name allows up to 512 characters.
		EntityBase.BindParam(aTran, "@name", DbType.String, 512);
		// 2147483647 is Int32.MaxValue, so description has no practical length limit.
		EntityBase.BindParam(aTran, "@description", DbType.String, 2147483647);
	}

	protected override void Marshal(Transaction aTran) { 
		base.Marshal(aTran, 0, this.application_link_type_id);
		base.Marshal(aTran, 1, this.name);
		base.Marshal(aTran, 2, this.description);
	}

	protected override void Unmarshal(Transaction aTran) { 
		// Fills the backing fields by reference, so SetProp is not called.
		base.Unmarshal(aTran, ref this.m_application_link_type_id, 0);
		base.Unmarshal(aTran, ref this.m_name, 1);
		base.Unmarshal(aTran, ref this.m_description, 2);
	}

	// global retrieves

	/// <summary>
    /// Retrieve all.
	/// </summary>
	public static asm_application_link_type[] RetrieveAll(Transaction aTran) {
		// Replaces aTran.Cmd with a new command running the RetrieveAllSQL script and returns one
		// entity per row.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL); 
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray(aTran);
	}
}
}
