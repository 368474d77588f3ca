/*
 * Maps rows of dbo.asm_application_middleware to entities that tie an application_id to a
 * middleware_application_id, both integers, alongside the row's own id. The static constructor
 * sets the script ids, and RetrieveAll uses RetrieveAllSQL with Namespace to fetch its SQL text.
 * ObjectFactory, BindParams, Marshal and Unmarshal keep one slot order: row id at 0,
 * application_id at 1, middleware_application_id at 2.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	// primary object	
	[Serializable]
	public class asm_application_middleware : Entity<asm_application_middleware>
	{
        #region Constructor logic
        static asm_application_middleware()
        {
		    Namespace = SqlScripts.BriveTorNamespace;
		    CreateSQL =	1900801;
		    RetrieveSQL	= 1901057;
		    RetrieveAllSQL = 1901313;
		    RetrieveByValAndSQL	= 1901314;
		    RetrieveByValOrSQL = 1901315;
		    UpdateSQL =	1901569;
		    DeleteSQL =	1901825;
        }

        #endregion

        // override for primary key
        public override int key_id { get { return this.application_middleware_id; } set { this.application_middleware_id = value; } }
			
        // properties
        private int m_application_middleware_id;
	    [SqlField]
	    public int application_middleware_id 
	    {
		    get { return m_application_middleware_id; }
		    set { m_application_middleware_id = value; SetProp("application_middleware_id"); }
	    }
	
	
        private int m_application_id;
	    [SqlField]
	    public int application_id 
	    {
		    get { return m_application_id; }
		    set { m_application_id = value; SetProp("application_id"); }
	    }
	
	
        /// <summary>
        /// Holds a second application id, separate from application_id.
        /// </summary>
        private int m_middleware_application_id;
	    [SqlField]
	    public int middleware_application_id 
	    {
		    get { return m_middleware_application_id; }
		    set { m_middleware_application_id = value; SetProp("middleware_application_id"); }
	    }
	

        //--------------------------------------------------------------------------------
		public asm_application_middleware() {
		}

	// entity framework logic

		//--------------------------------------------------------------------------------
		public static string Hash(Transaction aTran) {
			aTran.CreateCommand();
			// Table fingerprint: per-row BINARY_CHECKSUM as BIGINT, times 65536, averaged, without
			// shared locks.
			string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_middleware] WITH (nolock)";
			aTran.Cmd.CommandText = SQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object o = aTran.Cmd.ExecuteScalar();
			// NULL from AVG over zero rows comes back as DBNull and is returned as "null".
			if (DBNull.Value == o) return "null";
			return (string)o;
		}

	// instance factory 
	protected static asm_application_middleware ObjectFactory(object[] aValues) {
		// All three slots are unboxed directly to Int32, so none of these columns may be NULL.
		return new asm_application_middleware() {
			application_middleware_id = (Int32)aValues[0],
			application_id = (Int32)aValues[1],
			middleware_application_id = (Int32)aValues[2]
		};
	}

	// helpers
	protected static void BindParams(Transaction aTran) { 
		// Each parameter is Int32 with size 0.
		EntityBase.BindParam(aTran, "@application_middleware_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@middleware_application_id", DbType.Int32, 0);
	}

	protected override void Marshal(Transaction aTran) { 
		// Slot numbers 0 to 2 line up with the positions ObjectFactory reads.
		base.Marshal(aTran, 0, this.application_middleware_id);
		base.Marshal(aTran, 1, this.application_id);
		base.Marshal(aTran, 2, this.middleware_application_id);
	}

	protected override void Unmarshal(Transaction aTran) { 
		// Writes by reference into the backing fields, so SetProp does not run during loading.
		base.Unmarshal(aTran, ref this.m_application_middleware_id, 0);
		base.Unmarshal(aTran, ref this.m_application_id, 1);
		base.Unmarshal(aTran, ref this.m_middleware_application_id, 2);
	}

	// global retrieves

	/// <summary>
    /// Retrieve all.
	/// </summary>
	public static asm_application_middleware[] RetrieveAll(Transaction aTran) {
		// A new command from ProviderFactory replaces aTran.Cmd, gets the RetrieveAllSQL script as
		// its text, and ExecuteAndConstructArray returns the entities.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL); 
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray(aTran);
	}
}
}
