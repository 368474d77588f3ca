/*
 * Maps rows of dbo.asm_application_group_user to entities that pair an application_group_id with a
 * user_id that may be NULL. The static constructor sets the script ids, and RetrieveAll fetches
 * its SQL text with RetrieveAllSQL and Namespace. ObjectFactory, BindParams, Marshal and Unmarshal
 * share one column order: row id at 0, application_group_id at 1, user_id at 2.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	// primary object	
	[Serializable]
	public class asm_application_group_user : Entity<asm_application_group_user>
	{
        #region Constructor logic
        static asm_application_group_user()
        {
		    Namespace = SqlScripts.BriveTorNamespace;
		    CreateSQL =	1704193;
		    RetrieveSQL	= 1704449;
		    RetrieveAllSQL = 1704705;
		    RetrieveByValAndSQL	= 1704706;
		    RetrieveByValOrSQL = 1704707;
		    UpdateSQL =	1704961;
		    DeleteSQL =	1705217;
        }

        #endregion

        // override for primary key
        public override int key_id { get { return this.application_group_user_id; } set { this.application_group_user_id = value; } }
			
        // properties
        private int m_application_group_user_id;
	    [SqlField]
	    public int application_group_user_id 
	    {
		    get { return m_application_group_user_id; }
		    set { m_application_group_user_id = value; SetProp("application_group_user_id"); }
	    }
	
	
        private int m_application_group_id;
	    [SqlField]
	    public int application_group_id 
	    {
		    get { return m_application_group_id; }
		    set { m_application_group_id = value; SetProp("application_group_id"); }
	    }
	
	
        /// <summary>
        /// Nullable so that a NULL user_id column can be held as null instead of a made-up number.
        /// </summary>
        private int? m_user_id = null;
	    [SqlField]
	    public int? user_id 
	    {
		    get { return m_user_id; }
		    set { m_user_id = value; SetProp("user_id"); }
	    }
	

        //--------------------------------------------------------------------------------
		public asm_application_group_user() {
		}

	// entity framework logic

		//--------------------------------------------------------------------------------
		public static string Hash(Transaction aTran) {
			aTran.CreateCommand();
			// Same fingerprint as the other tables: the average of each row's checksum times
			// 65536, with NOLOCK.
			string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_group_user] WITH (nolock)";
			aTran.Cmd.CommandText = SQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object o = aTran.Cmd.ExecuteScalar();
			// An empty table gives NULL from AVG and so the text "null".
			if (DBNull.Value == o) return "null";
			return (string)o;
		}

	// instance factory 
	protected static asm_application_group_user ObjectFactory(object[] aValues) {
		// Only user_id is tested for DBNull and becomes null; the two id columns are unboxed
		// directly and must not be NULL.
		return new asm_application_group_user() {
			application_group_user_id = (Int32)aValues[0],
			application_group_id = (Int32)aValues[1],
			user_id = ((int?)(aValues[2] == DBNull.Value ? null : (int?)aValues[2]))
		};
	}

	// helpers
	protected static void BindParams(Transaction aTran) { 
		EntityBase.BindParam(aTran, "@application_group_user_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@application_group_id", DbType.Int32, 0);
		// Bound as Int32 with size 0 like the two non-null ids.
		EntityBase.BindParam(aTran, "@user_id", DbType.Int32, 0);
	}

	protected override void Marshal(Transaction aTran) { 
		base.Marshal(aTran, 0, this.application_group_user_id);
		base.Marshal(aTran, 1, this.application_group_id);
		base.Marshal(aTran, 2, this.user_id);
	}

	protected override void Unmarshal(Transaction aTran) { 
		// Assigns backing fields directly, so SetProp is not called while loading.
		base.Unmarshal(aTran, ref this.m_application_group_user_id, 0);
		base.Unmarshal(aTran, ref this.m_application_group_id, 1);
		base.Unmarshal(aTran, ref this.m_user_id, 2);
	}

	// global retrieves

	/// <summary>
    /// Retrieve all.
	/// </summary>
	public static asm_application_group_user[] RetrieveAll(Transaction aTran) {
		// Builds a fresh command whose text comes from the script registered under RetrieveAllSQL,
		// then ExecuteAndConstructArray returns one entity per row.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL); 
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray(aTran);
	}
}
}
