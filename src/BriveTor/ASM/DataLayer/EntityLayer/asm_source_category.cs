/*
 * Maps the asm_source_category table, an id and a category name, through the generic Entity base,
 * and also turns the five expected category names into their database ids. GetConstants reads the
 * whole table once per database configuration, checks that only the five known names appear and
 * that none is missing, and caches the result in a PerDBCacheData. Packaged, Snapshot, Cached,
 * WebApplication and Unknown each return one id from that cache. The first such call for a
 * database runs RetrieveAll in the caller's transaction, and later calls for the same
 * configuration are served from the cache.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_source_category : Entity<asm_source_category>
    {
        /// <summary>
        /// Holds one database id per known category name; 0 means the name was not found, so a real
        /// row with id 0 would be treated as missing.
        /// </summary>
        internal class Constants
        {
            public Int32 _packaged;
            public Int32 _snapshot;
            public Int32 _cached;
            public Int32 _webApplication;
            public Int32 _unknown;
        }

        #region Static constructor

        /// <summary>
        /// Keyed by aTran.DBConfiguration, so each configured database gets its own Constants
        /// instance.
        /// </summary>
        private static PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();
        
        /// <summary>
        /// Registers the script ids that, with Namespace, pick the SQL scripts used by the Entity
        /// base and by RetrieveAll.
        /// </summary>
        static asm_source_category()
        {
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 0x004F0101;
            RetrieveSQL = 0x004F0201;
            RetrieveAllSQL = 0x004F0301;
            RetrieveByValAndSQL = 0x004F0302;
            RetrieveByValOrSQL = 0x004F0303;
            UpdateSQL = 0x004F0401;
            DeleteSQL = 0x004F0501;

        }
		#endregion


        #region Constructor

        public asm_source_category()
        {
        }

        #endregion

        #region override


        public override int key_id
        {
            get
            {
                return source_category_id;
            }

            set
            {
                source_category_id = value;
            }
        }

        #endregion

        #region Properties



        private int m_source_category_id;
        [SqlField]
        public int source_category_id
        {
            get
            {
                return m_source_category_id;
            }

            set
            {
                m_source_category_id = value;
                SetProp("source_category_id");
            }
        }

        private string m_source_category;
        [SqlField]
        public string source_category
        {
            get
            {
                return m_source_category;
            }

            set
            {
                m_source_category = value;
                SetProp("source_category");
            }
        }

		#endregion

        #region Static Methods


        public static String Hash(Transaction aTran)
        {
            //
            // Need to grab a command object from somewhere as there's no instance....
            //
            aTran.CreateCommand();
            // Returns the average of each row's BINARY_CHECKSUM, widened to BIGINT and multiplied
            // by 0x10000, as text, or "null" for an empty table; NOLOCK lets uncommitted rows
            // count.
            string cmdText = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_source_category] WITH (nolock)";
            aTran.Cmd.CommandText = cmdText;
            aTran.Cmd.CommandType = System.Data.CommandType.Text;

            object result = aTran.Cmd.ExecuteScalar();

            if (DBNull.Value == result)
            {
                return "null";
            }
            else
            {
                return (string)result;
            }
        }


        #endregion


        #region Overrides

        protected static asm_source_category ObjectFactory(object[] aValues)
        {
            asm_source_category ent = new asm_source_category();

            // Positions follow BindParams; a DBNull value makes a cast throw InvalidCastException.
            ent.source_category_id = (Int32)aValues[0];
            ent.source_category = (System.String)aValues[1];

            return ent;
        }

        protected static void BindParams(Transaction aTran)
        {
            BindParam( aTran, "@source_category_id", DbType.Int32, 0 );
            BindParam( aTran, "@source_category", DbType.String, 128 );

        }

        protected override void Marshal(Transaction aTran)
        {
            Marshal( aTran, 0 , source_category_id );
            Marshal( aTran, 1 , source_category );
        }

        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal( aTran , out m_source_category_id , 0 );
            Unmarshal( aTran , out m_source_category , 1 );
        }
        #endregion

        #region More static methods
        
        public static asm_source_category[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(
                Namespace, RetrieveAllSQL);

            aTran.Cmd.CommandType = System.Data.CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }

        #endregion

        internal static Constants GetConstants(Transaction aTran)
        {
            Constants toReturn;

            // The first check runs without the lock, so lookups that hit the cache never block.
            if (!_constants.TryGetData(aTran.DBConfiguration, out toReturn))
            {
                // The lock is on the asm_manifest_type type object; the second TryGetData inside
                // it stops two threads that both missed from each loading and storing the table.
                lock (typeof(asm_manifest_type))
                {
                    if (!_constants.TryGetData(aTran.DBConfiguration, out toReturn))
                    {
                        toReturn = new Constants();

                        asm_source_category[] categories = RetrieveAll(aTran);
                        foreach (asm_source_category c in categories)
                        {
                            // CompareTo is case-sensitive, so a row named "packaged" falls through
                            // to the else branch and throws; if a name appears twice, the later
                            // row's id wins.
                            if (c.source_category.CompareTo("Packaged") == 0)
                            {
                                toReturn._packaged = c.source_category_id;
                            }
                            else if (c.source_category.CompareTo("Snapshot") == 0)
                            {
                                toReturn._snapshot = c.source_category_id;
                            }
                            else if (c.source_category.CompareTo("Cached") == 0)
                            {
                                toReturn._cached = c.source_category_id;
                            }
                            else if (c.source_category.CompareTo("WebApplication") == 0)
                            {
                                toReturn._webApplication = c.source_category_id;
                            }
                            else if (c.source_category.CompareTo("Unknown") == 0)
                            {
                                toReturn._unknown = c.source_category_id;
                            }
                            else
                            {
                                // Any row whose name is not one of the five aborts the load, and
                                // nothing is cached.
                                throw new ASMException("Unrecognised asm_source_category entry in the database");
                            }
                        }

                        // An empty table leaves all five at 0 and fails here; with only the rows
                        // Packaged=1 and Snapshot=2, _cached is still 0, so this throws.
                        if ((0 == toReturn._packaged) ||
                            (0 == toReturn._snapshot) ||
                            (0 == toReturn._cached) ||
                            (0 == toReturn._webApplication) ||
                            (0 == toReturn._unknown))
                        {
                            throw new ASMException("The asm_source_category table does not have all the expected entries");
                        }

                        // Stored only after both checks pass, so a failed load is tried again on
                        // the next call.
                        _constants.SetData(aTran.DBConfiguration, toReturn, false);
                    }
                }
            }

            return toReturn;

        }


        /// <summary>
        /// Each accessor goes through GetConstants, so it can throw ASMException or run a query on
        /// the first call for a database.
        /// </summary>
        public static Int32 Packaged(Transaction aTran)
        {
            return GetConstants(aTran)._packaged;
        }


        public static Int32 Snapshot(Transaction aTran)
        {
            return GetConstants(aTran)._snapshot;
        }


        public static Int32 Cached(Transaction aTran)
        {
            return GetConstants(aTran)._cached;
        }


        public static Int32 WebApplication(Transaction aTran)
        {
            return GetConstants(aTran)._webApplication;
        }


        public static Int32 Unknown(Transaction aTran)
        {
            return GetConstants(aTran)._unknown;
        }
    }
}
