/*
 * Maps rows of dbo.asm_application_link to entities, each made of five integers: the row id, an
 * application_link_type_id, the lhs and rhs application ids and a rule_id. The static constructor
 * sets the script ids, and RetrieveAll uses RetrieveAllSQL with Namespace to fetch its SQL.
 * ObjectFactory, BindParams, Marshal and Unmarshal keep the same slot order 0 to 4, so they must
 * change together.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	// primary object	
	[Serializable]
	public class asm_application_link : Entity<asm_application_link>
	{
        #region Constructor logic
        static asm_application_link()
        {
		    Namespace = SqlScripts.BriveTorNamespace;
		    CreateSQL =	1769729;
		    RetrieveSQL	= 1769985;
		    RetrieveAllSQL = 1770241;
		    RetrieveByValAndSQL	= 1770242;
		    RetrieveByValOrSQL = 1770243;
		    UpdateSQL =	1770497;
		    DeleteSQL =	1770753;
        }

        #endregion

        // override for primary key
        public override int key_id { get { return this.application_link_id; } set { this.application_link_id = value; } }
			
        // properties
        private int m_application_link_id;
	    [SqlField]
	    public int application_link_id 
	    {
		    get { return m_application_link_id; }
		    set { m_application_link_id = value; SetProp("application_link_id"); }
	    }
	
	
        /// <summary>
        /// Carries the same name as the key of asm_application_link_type.
        /// </summary>
        private int m_application_link_type_id;
	    [SqlField]
	    public int application_link_type_id 
	    {
		    get { return m_application_link_type_id; }
		    set { m_application_link_type_id = value; SetProp("application_link_type_id"); }
	    }
	
	
        /// <summary>
        /// lhs and rhs hold two application ids, kept in separate columns so their order is
        /// preserved.
        /// </summary>
        private int m_lhs_application_id;
	    [SqlField]
	    public int lhs_application_id 
	    {
		    get { return m_lhs_application_id; }
		    set { m_lhs_application_id = value; SetProp("lhs_application_id"); }
	    }
	
	
        private int m_rhs_application_id;
	    [SqlField]
	    public int rhs_application_id 
	    {
		    get { return m_rhs_application_id; }
		    set { m_rhs_application_id = value; SetProp("rhs_application_id"); }
	    }
	
	
        private int m_rule_id;
	    [SqlField]
	    public int rule_id 
	    {
		    get { return m_rule_id; }
		    set { m_rule_id = value; SetProp("rule_id"); }
	    }
	

        //--------------------------------------------------------------------------------
		public asm_application_link() {
		}

	// entity framework logic

		//--------------------------------------------------------------------------------
		public static string Hash(Transaction aTran) {
			aTran.CreateCommand();
			// Fingerprint of the table: each row's BINARY_CHECKSUM as BIGINT, times 65536,
			// averaged; for one row with checksum 3 the result is "196608".
			string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_link] WITH (nolock)";
			aTran.Cmd.CommandText = SQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object o = aTran.Cmd.ExecuteScalar();
			// No rows means AVG returns NULL, reported as "null".
			if (DBNull.Value == o) return "null";
			return (string)o;
		}

	// instance factory 
	protected static asm_application_link ObjectFactory(object[] aValues) {
		// Every slot is unboxed straight to Int32, so each of the five columns must come back as a
		// non-null integer; DBNull here would throw InvalidCastException.
		return new asm_application_link() {
			application_link_id = (Int32)aValues[0],
			application_link_type_id = (Int32)aValues[1],
			lhs_application_id = (Int32)aValues[2],
			rhs_application_id = (Int32)aValues[3],
			rule_id = (Int32)aValues[4]
		};
	}

	// helpers
	protected static void BindParams(Transaction aTran) { 
		// All five parameters are Int32 with size 0.
		EntityBase.BindParam(aTran, "@application_link_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@application_link_type_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@lhs_application_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@rhs_application_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@rule_id", DbType.Int32, 0);
	}

	protected override void Marshal(Transaction aTran) { 
		// Slot numbers match the ObjectFactory positions, from application_link_id at 0 to rule_id
		// at 4.
		base.Marshal(aTran, 0, this.application_link_id);
		base.Marshal(aTran, 1, this.application_link_type_id);
		base.Marshal(aTran, 2, this.lhs_application_id);
		base.Marshal(aTran, 3, this.rhs_application_id);
		base.Marshal(aTran, 4, this.rule_id);
	}

	protected override void Unmarshal(Transaction aTran) { 
		// Loads straight into the backing fields, skipping SetProp.
		base.Unmarshal(aTran, ref this.m_application_link_id, 0);
		base.Unmarshal(aTran, ref this.m_application_link_type_id, 1);
		base.Unmarshal(aTran, ref this.m_lhs_application_id, 2);
		base.Unmarshal(aTran, ref this.m_rhs_application_id, 3);
		base.Unmarshal(aTran, ref this.m_rule_id, 4);
	}

	// global retrieves

	/// <summary>
    /// Retrieve all.
	/// </summary>
	public static asm_application_link[] RetrieveAll(Transaction aTran) {
		// Fresh command, text from SqlScripts under RetrieveAllSQL, then ExecuteAndConstructArray
		// builds the array.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL); 
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray(aTran);
	}
}
}
