/*
 * Maps rows of the snap_os table onto an entity that the shared Entity base can create, retrieve,
 * update and delete, and adds lookups that pick a reference snapshot id for a given Windows
 * release. The static constructor supplies the script keys the base class uses to fetch SQL, and
 * each property setter reports its own name to SetProp after storing the value. ObjectFactory,
 * BindParams, Marshal and Unmarshal all walk the same 13 columns in the same order, 0 through 12,
 * so adding or moving a column means changing all four together. XP, XPSP2, Vista and Win2008 each
 * load every row inside their own transaction, filter in memory by product name, and return the
 * smallest matching os_id, or log and throw when none matches.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	///	snap_os class.  Contains attributes and persistance methods for table snap_os table
	/// </summary>
	[Serializable]
	public class snap_os : Entity<snap_os>
	{

		/// <summary>
		/// Runs once before snap_os is first used; the keys set here are what RetrieveAll and the
		/// base class hand to SqlScripts.Singleton.GetSqlScript together with Namespace, so
		/// changing one changes which SQL text runs for that operation.
		/// </summary>
		static snap_os()
        {
            snap_os.Namespace = SqlScripts.BriveTorNamespace;
            
            snap_os.CreateSQL			= 0x014E0101;
            snap_os.RetrieveSQL			= 0x014E0201;
            snap_os.RetrieveAllSQL		= 0x014E0301;
            snap_os.RetrieveByValAndSQL = 0x014E0302;
            snap_os.RetrieveByValOrSQL	= 0x014E0303;
            snap_os.UpdateSQL			= 0x014E0401;
            snap_os.DeleteSQL			= 0x014E0501;
        }

		/// <summary>
		/// The generic key maps onto os_id, and setting it goes through the os_id setter, so
		/// SetProp fires for os_id as well.
		/// </summary>
		public override int key_id
		{
			get {return os_id;}
            set {os_id = value;}
		}
	
		int m_os_id;
		[SqlFieldAttribute()]
		public int os_id
		{
			get {return m_os_id;}
			set	
			{ 
				m_os_id = value; 
				SetProp("os_id");
			}
		}

		string m_product_name;
		[SqlFieldAttribute()]
		public string product_name
		{
			get {return m_product_name;}
			set	
			{ 
				m_product_name = value; 
				SetProp("product_name");
			}
		}

		int m_major_version;
		[SqlFieldAttribute()]
		public int major_version
		{
			get {return m_major_version;}
			set	
			{ 
				m_major_version = value; 
				SetProp("major_version");
			}
		}

		int m_minor_version;
		[SqlFieldAttribute()]
		public int minor_version
		{
			get {return m_minor_version;}
			set	
			{ 
				m_minor_version = value; 
				SetProp("minor_version");
			}
		}

		int m_build_number;
		[SqlFieldAttribute()]
		public int build_number
		{
			get {return m_build_number;}
			set	
			{ 
				m_build_number = value; 
				SetProp("build_number");
			}
		}

		string m_csd_version;
		[SqlFieldAttribute()]
		public string csd_version
		{
			get {return m_csd_version;}
			set	
			{ 
				m_csd_version = value; 
				SetProp("csd_version");
			}
		}

		/// <summary>
		/// The field initializer stamps a new instance with the current UTC time without calling
		/// SetProp; ObjectFactory later overwrites it with the stored value, or with null when the
		/// column is NULL.
		/// </summary>
		DateTime? m_created = System.DateTime.Now.ToUniversalTime();
		[SqlFieldAttribute()]
		public DateTime? created
		{
			get {return m_created;}
			set	
			{ 
				m_created = value; 
				SetProp("created");
			}
		}

		DateTime? m_modified = System.DateTime.Now.ToUniversalTime();
		[SqlFieldAttribute()]
		public DateTime? modified
		{
			get {return m_modified;}
			set	
			{ 
				m_modified = value; 
				SetProp("modified");
			}
		}

		/// <summary>
		/// Nullable so that a NULL column can be told apart from false; a new instance starts as
		/// null.
		/// </summary>
		bool? m_is_system = null;
		[SqlFieldAttribute()]
		public bool? is_system
		{
			get {return m_is_system;}
			set	
			{ 
				m_is_system = value; 
				SetProp("is_system");
			}
		}

		string m_name;
		[SqlFieldAttribute()]
		public string name
		{
			get {return m_name;}
			set	
			{ 
				m_name = value; 
				SetProp("name");
			}
		}

		string m_description;
		[SqlFieldAttribute()]
		public string description
		{
			get {return m_description;}
			set	
			{ 
				m_description = value; 
				SetProp("description");
			}
		}

		bool m_new;
		[SqlFieldAttribute()]
		public bool _new
		{
			get {return m_new;}
			set	
			{ 
				m_new = value; 
				SetProp("_new");
			}
		}

		string m_family_identifier;
		[SqlFieldAttribute()]
		public string family_identifier
		{
			get {return m_family_identifier;}
			set	
			{ 
				m_family_identifier = value; 
				SetProp("family_identifier");
			}
		}


		/// <summary>
		///	Constructor
		/// </summary>
		public snap_os() { }

        /// <summary>
        /// Returns a text fingerprint of the whole table; when the table has no rows, AVG yields
        /// NULL and the method returns the literal string "null" rather than a null reference.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // BINARY_CHECKSUM returns an int, so it is widened to BIGINT before multiplying by
            // 0x10000; a checksum near 2^31 times 2^16 is about 2^47, which overflows int but fits
            // in bigint. NOLOCK reads without taking shared locks, so the result can reflect
            // uncommitted writes from other sessions.
            string command = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_os] WITH (nolock)";
            aTran.Cmd.CommandText = command;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == o)
                return "null";
            // The SQL casts the average to NVARCHAR(32), so the scalar comes back as a string and
            // this cast matches it.
            return (string)o;
        }
	
		/// <summary>
		/// BindParms - Binds the parm array to data members in the object.
		/// </summary>
		/// <param name="aValues"></param>
		protected static snap_os ObjectFactory(object[] aValues)
		{
			// Builds an instance from a row array in column order; positions 0-5 and 11 are cast
			// directly, so a DBNull there throws InvalidCastException, while positions 6-10 and 12
			// turn DBNull into null. Each assignment goes through a setter, so SetProp runs for
			// every column.
			snap_os anInstance = new snap_os();
	
			anInstance.os_id = (int)aValues[0];
			anInstance.product_name = (string)aValues[1];
			anInstance.major_version = (int)aValues[2];
			anInstance.minor_version = (int)aValues[3];
			anInstance.build_number = (int)aValues[4];
			anInstance.csd_version = (string)aValues[5];
			// A NULL created value replaces the UTC default set by the field initializer with
			// null.
			anInstance.created = aValues[6] != DBNull.Value ? (DateTime?)aValues[6] : null;
			anInstance.modified = aValues[7] != DBNull.Value ? (DateTime?)aValues[7] : null;
			anInstance.is_system = aValues[8] != DBNull.Value ? (bool?)aValues[8] : null;
			anInstance.name = (aValues[9] == DBNull.Value) ? null : (string)aValues[9];
			anInstance.description = (aValues[10] == DBNull.Value) ? null : (string)aValues[10];
			anInstance._new = (bool)aValues[11];
			anInstance.family_identifier = (aValues[12] == DBNull.Value) ? null : (string)aValues[12];
			
			return anInstance;
		}

		/// <summary>
		///		BindParms - Binds the parm array to data members in the object.
		/// </summary>
		/// <param name="aTran"></param>
		protected static void BindParams(Transaction aTran)
		{
			// String parameters carry a maximum length (512 for product_name, 128 for csd_version,
			// 1024 for name, 2048 for description) and fixed-width types pass 0; the order here is
			// the same order that Marshal indexes by.
			EntityBase.BindParam(aTran, "@os_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@product_name", DbType.String, 512);
			EntityBase.BindParam(aTran, "@major_version", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@minor_version", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@build_number", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@csd_version", DbType.String, 128);
			EntityBase.BindParam(aTran, "@created", DbType.DateTime, 0);
			EntityBase.BindParam(aTran, "@modified", DbType.DateTime, 0);
			EntityBase.BindParam(aTran, "@is_system", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@name", DbType.String, 1024);
			EntityBase.BindParam(aTran, "@description", DbType.String, 2048);
			EntityBase.BindParam(aTran, "@new", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@family_identifier", DbType.String, 512);
		}	
		
		
		/// <summary>
		/// Marshal
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Marshal(Transaction aTran)
		{
			// Each index matches the position of the same column in BindParams; for example, index
			// 11 pairs _new with "@new" and index 12 pairs family_identifier with
			// "@family_identifier".
			base.Marshal(aTran, 0, os_id);
			base.Marshal(aTran, 1, product_name);
			base.Marshal(aTran, 2, major_version);
			base.Marshal(aTran, 3, minor_version);
			base.Marshal(aTran, 4, build_number);
			base.Marshal(aTran, 5, csd_version);
			base.Marshal(aTran, 6, created);
			base.Marshal(aTran, 7, modified);
			base.Marshal(aTran, 8, is_system);
			base.Marshal(aTran, 9, name);
			base.Marshal(aTran, 10, description);
			base.Marshal(aTran, 11, _new);
			base.Marshal(aTran, 12, family_identifier);
		}
		
		
		
		
		/// <summary>
		/// Unmarshal
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Unmarshal(Transaction aTran)
		{
			// Writes straight into the backing fields by ref, so the setters and their SetProp
			// calls are skipped when values are read back.
			base.Unmarshal(aTran, ref m_os_id, 0);
			base.Unmarshal(aTran, ref m_product_name, 1);
			base.Unmarshal(aTran, ref m_major_version, 2);
			base.Unmarshal(aTran, ref m_minor_version, 3);
			base.Unmarshal(aTran, ref m_build_number, 4);
			base.Unmarshal(aTran, ref m_csd_version, 5);
			base.Unmarshal(aTran, ref m_created, 6);
			base.Unmarshal(aTran, ref m_modified, 7);
			base.Unmarshal(aTran, ref m_is_system, 8);
			base.Unmarshal(aTran, ref m_name, 9);
			base.Unmarshal(aTran, ref m_description, 10);
			base.Unmarshal(aTran, ref m_new, 11);
			base.Unmarshal(aTran, ref m_family_identifier, 12);
		}
		
		/// <summary>
		/// Replaces aTran.Cmd with a new command from the provider factory, loads the script stored
		/// under RetrieveAllSQL, and lets ExecuteAndConstructArray build the array; it opens no
		/// transaction itself, so the lookups below wrap it in one.
		/// </summary>
		public static snap_os[] RetrieveAll(Transaction aTran)
		{
		#region Method controlled by template -- DO NOT MODIFY (Additional data access code allowed in region below)

			aTran.Cmd = aTran.ProviderFactory.CreateCommand();

			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		#endregion
		}
		#region User defined data access methods - Modifications allowed

        // find the XP snapshot, assume it has the lowest snapshot id that is not for SP2
        public int XP(Transaction tran)
        {
            // Every row is read and the transaction is committed before filtering, so the
            // selection below runs in memory on a completed read.
            tran.BeginTran(true);
            snap_os[] oss = RetrieveAll(tran);
            tran.CommitTran();
            int? lowestSnapID = null;
            foreach (snap_os os in oss)
            {
                // The product name is compared without regard to case against the name
                // OsSnapshotLoader.os_ids holds for CLNT_XP, but csd_version is matched exactly,
                // so a differently cased "service pack 2" or a null csd_version counts as not SP2.
                // For example, XP rows with ids 7 (SP2), 9 (no service pack) and 4 (SP2) yield 9.
                if (String.Compare(os.product_name, OsSnapshotLoader.os_ids[OsSnapshotLoader.OSSnapshotVersion.CLNT_XP], true) == 0)
                {
                    // check if lowestSnapID is empty or os.os_id less than lowestSnapID
                    if ((os.csd_version != "Service Pack 2") && ((lowestSnapID == null) || ((lowestSnapID.Value > os.os_id))))
                    {
                        // point to the new os_id
                        lowestSnapID = os.os_id;
                    }
                }
            }

            // With no matching row, including an empty table, the method logs the message and
            // throws ArgumentException instead of returning a sentinel id.
            if (lowestSnapID != null)
            {
                return lowestSnapID.Value;
            }
            else
            {
                BriveTor.ASM.Common.Logger.Error("OS Snapshot for Windows XP not found");
                throw new System.ArgumentException("OS Snapshot for Windows XP not found");
            }
        }

        /// <summary>
        /// Same scan as XP, but only rows whose csd_version is exactly "Service Pack 2" qualify; in
        /// the example of ids 7 (SP2), 9 and 4 (SP2), the result is 4.
        /// </summary>
        public int XPSP2(Transaction tran)
        {
            tran.BeginTran(true);
            snap_os[] oss = RetrieveAll(tran);
            tran.CommitTran();
            int? lowestSnapID = null;
            foreach (snap_os os in oss)
            {
                if ((String.Compare(os.product_name, OsSnapshotLoader.os_ids[OsSnapshotLoader.OSSnapshotVersion.CLNT_XP], true) == 0) &&
                    (os.csd_version == "Service Pack 2"))
                {
                    // check if lowestSnapID is empty or os.os_id less than lowestSnapID
                    if ((lowestSnapID == null) || ((lowestSnapID.Value > os.os_id)))
                    {
                        // point to the new os_id
                        lowestSnapID = os.os_id;
                    }
                }
            }

            if (lowestSnapID != null)
            {
                return lowestSnapID.Value;
            }
            else
            {
                BriveTor.ASM.Common.Logger.Error("OS Snapshot for Windows XP SP2 not found");
                throw new System.ArgumentException("OS Snapshot for Windows XP SP2 not found");
            }
        }

        /// <summary>
        /// Matches on product name alone, with no service-pack filter, so any Vista row counts and
        /// the smallest os_id among them is returned.
        /// </summary>
        public int Vista(Transaction tran)
        {
            tran.BeginTran(true);
            snap_os[] oss = RetrieveAll(tran);
            tran.CommitTran();
            int? lowestSnapID = null;
            foreach (snap_os os in oss)
            {
                if (String.Compare(os.product_name, OsSnapshotLoader.os_ids[OsSnapshotLoader.OSSnapshotVersion.CLNT_Vista], true) == 0)
                {
                    // check if lowestSnapID is empty or os.os_id less than lowestSnapID
                    if ((lowestSnapID == null) || ((lowestSnapID.Value > os.os_id)))
                    {
                        // point to the new os_id
                        lowestSnapID = os.os_id;
                    }
                }
            }

            if (lowestSnapID != null)
            {
                return lowestSnapID.Value;
            }
            else
            {
                BriveTor.ASM.Common.Logger.Error("OS Snapshot for Windows Vista not found");
                throw new System.ArgumentException("OS Snapshot for Windows Vista not found");
            }
        }

        /// <summary>
        /// Same selection as Vista, keyed on the SVR_2008 entry of OsSnapshotLoader.os_ids; if the
        /// table holds none, the method logs and throws ArgumentException.
        /// </summary>
        public int Win2008(Transaction tran)
        {
            tran.BeginTran(true);
            snap_os[] oss = RetrieveAll(tran);
            tran.CommitTran();
            int? lowestSnapID = null;
            foreach (snap_os os in oss)
            {
                if (String.Compare(os.product_name, OsSnapshotLoader.os_ids[OsSnapshotLoader.OSSnapshotVersion.SVR_2008], true) == 0)
                {
                    // check if lowestSnapID is empty or os.os_id less than lowestSnapID
                    if ((lowestSnapID == null) || ((lowestSnapID.Value > os.os_id)))
                    {
                        // point to the new os_id
                        lowestSnapID = os.os_id;
                    }
                }
            }

            if (lowestSnapID != null)
            {
                return lowestSnapID.Value;
            }
            else
            {
                BriveTor.ASM.Common.Logger.Error("OS Snapshot for Windows 2008 not found");
                throw new System.ArgumentException("OS Snapshot for Windows 2008 not found");
            }
        }


		#endregion
	}
}
