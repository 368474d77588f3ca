/*
 * Maps rows of dbo.asm_application_group_type (id, name, description) to entity objects and turns
 * five well-known group names into their ids. The static constructor sets the script ids.
 * RetrieveAll shows how one is used: it passes RetrieveAllSQL with Namespace to SqlScripts to
 * fetch its SQL text. ObjectFactory, BindParams, Marshal and Unmarshal all use one column order
 * (id, name, description), so a new column needs the same slot in all four. GetConstants loads the
 * whole table once per database configuration through RetrieveAll and caches the name-to-id
 * result.
 */
using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer 
{
	// primary object	
	[Serializable]
	public class asm_application_group_type : Entity<asm_application_group_type>
	{
        #region Constructor logic

        /// <summary>
        /// Holds the id found for each named group; a field stays 0 when no row carries that exact
        /// name.
        /// </summary>
        public class Constants
        {
            public int Group;
            public int Middleware;
            public int Suite;
            public int Family;
            public int Collection;
        }

        /// <summary>
        /// Read and filled through TryGetData and SetData with the transaction's DBConfiguration,
        /// so each configuration gets its own Constants.
        /// </summary>
        private static PerDBCacheData<Constants> _constants; 

        static asm_application_group_type()
        {
            _constants = new PerDBCacheData<Constants>();
		    Namespace = SqlScripts.BriveTorNamespace;
		    CreateSQL =	1638657;
		    RetrieveSQL	= 1638913;
		    RetrieveAllSQL = 1639169;
		    RetrieveByValAndSQL	= 1639170;
		    RetrieveByValOrSQL = 1639171;
		    UpdateSQL =	1639425;
		    DeleteSQL =	1639681;
        }

        #endregion

        // override for primary key
        public override int key_id { get { return this.application_group_type_id; } set { this.application_group_type_id = value; } }
			
        // properties
        private int m_application_group_type_id;
	    [SqlField]
	    public int application_group_type_id 
	    {
		    get { return m_application_group_type_id; }
		    set { m_application_group_type_id = value; SetProp("application_group_type_id"); }
	    }
	
	
        private string m_application_group_name;
	    [SqlField]
	    public string application_group_name 
	    {
		    get { return m_application_group_name; }
		    set { m_application_group_name = value; SetProp("application_group_name"); }
	    }
	
	
        private string m_application_group_desc;
	    [SqlField]
	    public string application_group_desc 
	    {
		    get { return m_application_group_desc; }
		    set { m_application_group_desc = value; SetProp("application_group_desc"); }
	    }
	
	

        //--------------------------------------------------------------------------------
		public asm_application_group_type() {
		}

	// entity framework logic

		//--------------------------------------------------------------------------------
		public static string Hash(Transaction aTran) {
			aTran.CreateCommand();
			// Reduces the table to one fingerprint: each row's BINARY_CHECKSUM is widened to
			// BIGINT, multiplied by 0x10000 (65536) and averaged, so checksums 10 and 20 give
			// (655360 + 1310720) / 2 = 983040, returned as "983040"; NOLOCK reads without shared
			// locks, so uncommitted rows can count.
			string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_group_type] WITH (nolock)";
			aTran.Cmd.CommandText = SQL;
			aTran.Cmd.CommandType = CommandType.Text;
			object o = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields NULL, which arrives as DBNull, so an empty table
			// hashes to the text "null".
			if (DBNull.Value == o) return "null";
			return (string)o;
		}

	// instance factory 
	protected static asm_application_group_type ObjectFactory(object[] aValues) {
		// Reads one result row by position, and going through the setters means SetProp runs for
		// every column.
		return new asm_application_group_type() {
			application_group_type_id = (Int32)aValues[0],
			application_group_name = (String)aValues[1],
			application_group_desc = (String)aValues[2]
		};
	}

	// helpers
	protected static void BindParams(Transaction aTran) { 
		// Integer parameter with size 0; both strings are limited to 128 characters.
		EntityBase.BindParam(aTran, "@application_group_type_id", DbType.Int32, 0);
		EntityBase.BindParam(aTran, "@application_group_name", DbType.String, 128);
		EntityBase.BindParam(aTran, "@application_group_desc", DbType.String, 128);
	}

	protected override void Marshal(Transaction aTran) { 
		base.Marshal(aTran, 0, this.application_group_type_id);
		base.Marshal(aTran, 1, this.application_group_name);
		base.Marshal(aTran, 2, this.application_group_desc);
	}

	protected override void Unmarshal(Transaction aTran) { 
		// Writes the backing fields by reference, so unlike ObjectFactory it bypasses the setters
		// and SetProp.
		base.Unmarshal(aTran, ref this.m_application_group_type_id, 0);
		base.Unmarshal(aTran, ref this.m_application_group_name, 1);
		base.Unmarshal(aTran, ref this.m_application_group_desc, 2);
	}

	// global retrieves

	/// <summary>
    /// Retrieve all.
	/// </summary>
	public static asm_application_group_type[] RetrieveAll(Transaction aTran) {
		// A new command replaces aTran.Cmd before ExecuteAndConstructArray runs it, so any earlier
		// command on the transaction is dropped.
		aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL); 
		aTran.Cmd.CommandType = CommandType.Text;
		return ExecuteAndConstructArray(aTran);
	}
    
    public static Constants GetConstants(Transaction aTran)
    {
        Constants constants;
        // The unlocked check lets every call after the first load return without waiting.
        if (!_constants.TryGetData(aTran.DBConfiguration, out constants))
        {
            lock (typeof(asm_manifest_type))
            {
                // Checked again inside the lock so a thread that waited behind the first loader
                // reuses its result instead of querying again.
                if (!_constants.TryGetData(aTran.DBConfiguration, out constants))
                {
                    constants = new Constants();
                    asm_application_group_type[] list = RetrieveAll(aTran);
                    foreach (asm_application_group_type g in list)
                    {
                        // CompareTo compares case-sensitively under the current culture; a name
                        // matching none of the five is ignored, and a repeated name keeps the id
                        // of its last row.
                        if (g.application_group_name.CompareTo("Group") == 0)
                        {
                            constants.Group = g.application_group_type_id;
                        }
                        else if (g.application_group_name.CompareTo("Middleware") == 0)
                        {
                            constants.Middleware = g.application_group_type_id;
                        }
                        else if (g.application_group_name.CompareTo("Suite") == 0)
                        {
                            constants.Suite = g.application_group_type_id;
                        }
                        else if (g.application_group_name.CompareTo("Family") == 0)
                        {
                            constants.Family = g.application_group_type_id;
                        }
                        else if (g.application_group_name.CompareTo("Collection") == 0)
                        {
                            constants.Collection = g.application_group_type_id;
                        }
                    }
                    // Stored only after the whole list is scanned, so readers never see a partly
                    // filled Constants.
                    _constants.SetData(aTran.DBConfiguration, constants, false);
                }
            }
        }
        return constants;

    } 
}
}
