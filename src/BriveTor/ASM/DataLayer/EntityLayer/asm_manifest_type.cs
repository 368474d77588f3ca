using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Implementation of data layer side of Assembly Manifest type 
	/// </summary>
	[Serializable()]
	public class asm_manifest_type: Entity<asm_manifest_type>
	{
		private int m_manifest_type_id;
		private string m_manifest_type;
        // constant handling
        static PerDBCacheData<Constants> _constants = 
            new PerDBCacheData<asm_manifest_type.Constants>();
		/// <summary>
		/// Static constructor for the Entity, to set up the generic constants
		/// </summary>
		static asm_manifest_type()
		{
			// These ids are looked up with Namespace in SqlScripts and must not collide with
			// another entity's ids in the same namespace.
			Namespace = SqlScripts.BriveTorNamespace; 
			CreateSQL = 0x370101;
			RetrieveSQL = 0x370201;
			RetrieveAllSQL = 0x370301;
			RetrieveByValAndSQL = 0x370302;
			RetrieveByValOrSQL = 0x370303;
			UpdateSQL = 0x370401;
			DeleteSQL = 0x370501;
		}
		#region properties
		/// <summary>
		/// Property that represents the key by the object. Required to implement this way for the base class
		/// </summary>
		public override int key_id
		{
			get { return manifest_type_id;}
			set { manifest_type_id = value;}
		}
		/// <summary>
		/// Property for manifest_type_id [Primary Key][Type int]
		/// </summary>
		[SqlField()]
		public int manifest_type_id {
			get { return m_manifest_type_id; }
			set { m_manifest_type_id = value; SetProp("manifest_type_id");}
		}
		/// <summary>
		/// Property for manifest_type [Type nvarchar]
		/// </summary>
		[SqlField()]
		public string manifest_type {
			get { return m_manifest_type; }
			set { m_manifest_type = value; SetProp("manifest_type");}
		}
		#endregion
		#region contructors and initialisers
		/// <summary>
		/// Default constructor to enforce use of factory methods
		/// </summary>
		public asm_manifest_type()
		{
		}

		#endregion
		#region Generated Methods
		/// <summary>
		/// Method enabling checking that the database schema is equal to entity model.
		/// </summary>
		/// <returns>An nvarchar(32) representing the hash of the values <code>BINARY_CHECKSUM</code>.</returns>
		public static String Hash(
			Transaction aTran)
		{
			aTran.CreateCommand();

			// BIGINT before the 0x10000 scaling prevents int overflow, and the scaling keeps AVG's
			// fraction. nolock lets uncommitted rows affect the value.
			String sqlCommand =  
				"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
				"FROM [dbo].[asm_manifest_type] WITH (nolock)";
			aTran.Cmd.CommandText = sqlCommand;

			aTran.Cmd.CommandType = CommandType.Text;
			Object val = aTran.Cmd.ExecuteScalar();
			// An empty table makes AVG return NULL, reported as "null".
			if( DBNull.Value == val )
				return "null";
			return (string) val;
		}
		/// <summary>
		/// Method <code>ObjectFactory</code> builds a new asm_manifest_type from an array of values
		/// </summary>
		/// <returns>a reference to the object created</returns>
		protected static asm_manifest_type ObjectFactory(object[] aValues) 
		{
			// Order must match Marshal, Unmarshal and the script's columns. A DBNull name makes
			// the string cast throw.
			return 
				new asm_manifest_type
				{
					manifest_type_id = (int) aValues[ 0 ], // int
					manifest_type = (string) aValues[ 1 ], // nvarchar
				};
		}
		/// <summary>
		/// Method <code>BindParams</code> binds all of the formal parameters for the SQL statements to the fields in the entity
		/// </summary>
		protected static void BindParams(
			Transaction aTran) 
		{
			BindParam(aTran, "@manifest_type_id", DbType.Int32, 0);
			// The name must match the script parameter. manifest_type is sized 128.
			BindParam(aTran, "@manifest_type", DbType.String, 128);
		}
		/// <summary>
		/// Method <code>Marshal</code> marshals the paramters for the script
		/// </summary>
		protected override void Marshal(
			Transaction aTran)
		{
			base.Marshal(aTran, 0, manifest_type_id);
			base.Marshal(aTran, 1, manifest_type);
		}

		/// <summary>
		/// Method <code>Unmarshal</code> unmarshals the paramters for the script
		/// </summary>
		protected override void Unmarshal(
			Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_manifest_type_id, 0);
			base.Unmarshal(aTran, ref m_manifest_type, 1);
		}
		/// <summary>
		/// Method <code>RetrieveAll</code> gets a reference to all asm_manifest_types defined in the table
		/// </summary>
		/// <returns>asm_manifest_type[]</returns>
		public static asm_manifest_type[] RetrieveAll(
			Transaction aTran) 
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		#endregion // Generated Methods
        #region constants

        /// <summary>
        /// Wrapper class for constants from the dictionary
        /// </summary>
        internal class Constants
        {
            public int mCreateProcess;
            public int mIsolationAware;
            public int mIsolationAwareNoStatic;
        }

        /// <summary>
        /// Fill the constants upon startup
        /// </summary>
        internal static Constants GetConstants(Transaction aTran)
        {
            Constants tmp;
            // The first lookup runs without the lock for the common cached case. The second,
            // inside the lock, stops two threads that both missed from each loading and storing.
            if (!_constants.TryGetData(aTran.DBConfiguration, out tmp))
            {
                // The lock is on the type and shared by every DBConfiguration, so loading for one
                // database blocks loading for another.
                lock (typeof(asm_manifest_type))
                {
                    if (!_constants.TryGetData(aTran.DBConfiguration, out tmp))
                    {
                        tmp = new Constants();

                        // This loads through the caller's transaction, once per DBConfiguration.
                        var lookups = RetrieveAll(aTran);
                        foreach (var lookup in lookups)
                        {
                            // Matching uses culture-sensitive String.CompareTo against the stored
                            // names. A name not found leaves its field 0, a null manifest_type
                            // throws here, and if a name repeats, the last row wins.
                            if (lookup.manifest_type.CompareTo("Create Process") == 0)
                                tmp.mCreateProcess = lookup.manifest_type_id;

                            else if (lookup.manifest_type.CompareTo("Isolation Aware") == 0)
                                tmp.mIsolationAware = lookup.manifest_type_id;

                            else if (lookup.manifest_type.CompareTo("Isolation Aware No Static") == 0)
                                tmp.mIsolationAwareNoStatic = lookup.manifest_type_id;
                        }
                        // Storing only after every row is scanned means the lock-free lookup never
                        // sees a half-filled Constants.
                        _constants.SetData(aTran.DBConfiguration, tmp, false);
                    }
                }
            }

            return tmp;
        }

        /// <summary>
        /// The accessors return the cached id for the transaction's database. A result of 0 also
        /// occurs when the name was absent from the table.
        /// </summary>
        public static int CreateProcess(Transaction aTran)
        {
            return GetConstants(aTran).mCreateProcess;
        }
        
        public static int IsolationAware(Transaction aTran)
        {
            return GetConstants(aTran).mIsolationAware;
        }        
        
        public static int IsolationAwareNoStatic(Transaction aTran)
        {
            return GetConstants(aTran).mIsolationAwareNoStatic;
        }

        #endregion constants
	}
}
