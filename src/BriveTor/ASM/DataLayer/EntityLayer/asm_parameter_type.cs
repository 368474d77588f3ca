/*
 * Maps the asm_parameter_type table, whose rows pair an id with a type name, and keeps a
 * per-database cache of the ids for six known names. The entity part follows the same pattern as
 * the other entity classes: script keys set in the static constructor, setters that report to
 * SetProp, and positional ObjectFactory, Marshal and Unmarshal. GetConstants loads every row once
 * per DBConfiguration through RetrieveAll, matches names to fill a Constants object and stores it
 * in _constants. The UInt8 to Unknown accessors each return one field from that cached object.
 */
using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// asm_parameter_type entity class
    /// </summary>
    [Serializable()]
    public class asm_parameter_type : Entity<asm_parameter_type>
    {
        #region Class factories

        /// <summary>
        /// This holds one Constants per DBConfiguration in static state shared by all threads.
        /// GetConstants is the only method in this class that reads or fills it.
        /// </summary>
        static PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();

        /// <summary>
        /// Class constructor
        /// </summary>
        static asm_parameter_type()
        {
            // Namespace and RetrieveAllSQL together select the script text RetrieveAll runs, so
            // they must name a script registered for this table.
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 0x003a0101;
            RetrieveSQL = 0x003a0201;
            RetrieveAllSQL = 0x003a0301;
            RetrieveByValAndSQL = 0x003a0302;
            RetrieveByValOrSQL = 0x003a0303;
            UpdateSQL = 0x003a0401;
            DeleteSQL = 0x003a0501;
        }




        #endregion

        #region Fields
        private int m_parameter_type_id;
        private string m_parameter_type;


        #endregion

        #region Properties
        /// <summary>
        /// Entity key identifier
        /// </summary>
        public override int key_id
        {
            // Forwarding key_id through the parameter_type_id property keeps the SetProp call on
            // every key change.
            get { return parameter_type_id; }
            set { parameter_type_id = value; }
        }
        
        [SqlField]
        public int parameter_type_id
        {
            get { return m_parameter_type_id; }
            set
            {
                m_parameter_type_id = value;
                SetProp("parameter_type_id");
            }
        }
        [SqlField]
        public string parameter_type
        {
            get { return m_parameter_type; }
            set
            {
                // SetProp receives the column name without the "@" prefix that BindParams uses.
                m_parameter_type = value;
                SetProp("parameter_type");
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Default class constructor
        /// </summary>
        public asm_parameter_type()
            : base()
        {
        }

        #endregion
        #region Hash

        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();

            // Each row's BINARY_CHECKSUM is widened to BIGINT and scaled by 0x10000 before
            // averaging, so part of the fraction survives the integer AVG: row checksums 3 and 4
            // give 196608 and 262144, which average to 229376. NOLOCK reads may see uncommitted
            // rows.
            String query = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                    "FROM [dbo].[asm_parameter_type] WITH (nolock)";

            aTran.Cmd.CommandText = query;
            aTran.Cmd.CommandType = CommandType.Text;

            Object aResult = aTran.Cmd.ExecuteScalar();

            // An empty table makes AVG return NULL, so the method returns the text "null" instead
            // of a number.
            if (DBNull.Value == aResult)
            {
                return "null";
            }
            else
            {
                return (String)aResult;
            }
        }
        #endregion

        #region Internal methods
        protected static asm_parameter_type ObjectFactory(Object[] aValues)
        {
            // Values come in column order and are unboxed directly. parameter_type_id must
            // therefore be an int, and a DBNull parameter_type fails the string cast.
            return new asm_parameter_type() {
                parameter_type_id = (int)aValues[0],
                parameter_type = (string)aValues[1],
            };
        }


        /// <summary>
        /// Bind all fields needed for this object
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            // Binding order follows Marshal and Unmarshal positions 0 and 1, and parameter_type is
            // sized at 512.
            EntityBase.BindParam(aTran, "@" + "parameter_type_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "parameter_type", DbType.String, 512);
        }

        /// <summary>
        /// Marshal
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, parameter_type_id);
            base.Marshal(aTran, 1, parameter_type);
        }
        /// <summary>
        /// UnMarshal
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_parameter_type_id, 0);
            base.Unmarshal(aTran, ref m_parameter_type, 1);
        }
        #endregion

        #region Public methods

        public static asm_parameter_type[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }





        #region Cached data retrieval methods
        /// <summary>
        /// Each id starts at int.MaxValue. A name with no matching row leaves its field at
        /// int.MaxValue, and its accessor then returns int.MaxValue.
        /// </summary>
        internal class Constants
        {
            public int _uint8 = int.MaxValue;
            public int _uint16 = int.MaxValue;
            public int _uint32 = int.MaxValue;
            public int _uint64 = int.MaxValue;
            public int _string = int.MaxValue;
            public int _unknown = int.MaxValue;
        }

        internal static Constants GetConstants(Transaction aTran)
        {
        	Constants aReturn;
            // The first lookup runs without a lock, and only a cache miss takes the lock and
            // checks again. A thread that waited behind another loader therefore reuses the object
            // that loader stored instead of querying again.
            if (!_constants.TryGetData(aTran.DBConfiguration, out aReturn))
            {
                lock (typeof(asm_manifest_type))
                {
                    if (!_constants.TryGetData(aTran.DBConfiguration, out aReturn))
                    {
                        aReturn = new Constants();
		                // RetrieveAll replaces aTran.Cmd, so this load runs in the caller's
		                // transaction and leaves its command set to the retrieve-all query.
		                asm_parameter_type[] aEntries = RetrieveAll(aTran);
		                foreach (asm_parameter_type aEntry in aEntries)
		                {
                            // CompareTo does a culture-sensitive comparison of the whole string. A
                            // row matching none of the six names is skipped, and if two rows share
                            // a name the later row's id is kept. A null parameter_type would throw
                            // here.
                            if (aEntry.parameter_type.CompareTo("uint8") == 0)
                            {
                                aReturn._uint8 = aEntry.parameter_type_id;
                            }
                            else if (aEntry.parameter_type.CompareTo("uint16") == 0)
                            {
                                aReturn._uint16 = aEntry.parameter_type_id;
                            }
                            else if (aEntry.parameter_type.CompareTo("uint32") == 0)
                            {
                                aReturn._uint32 = aEntry.parameter_type_id;
                            }
                            else if (aEntry.parameter_type.CompareTo("uint64") == 0)
                            {
                                aReturn._uint64 = aEntry.parameter_type_id;
                            }
                            else if (aEntry.parameter_type.CompareTo("string") == 0)
                            {
                                aReturn._string = aEntry.parameter_type_id;
                            }
                            else if (aEntry.parameter_type.CompareTo("unknown") == 0)
                            {
                                aReturn._unknown = aEntry.parameter_type_id;
                            }				                	 
		                }

                        if (
                            aReturn._uint8 == 255 || 
                            aReturn._uint16 == 255 || 
                            aReturn._uint32 == 255 || 
                            aReturn._uint64 == 255 || 
                            aReturn._string == 255 || 
                            aReturn._unknown == 255)
                        {
                            throw new ASMException ("The asm_parameter_type table does not have all the expected entries");
                        }
		                // The object is cached only after every row has been read. If RetrieveAll
		                // or the check above throws, nothing is stored and the next call loads
		                // again.
		                _constants.SetData(aTran.DBConfiguration, aReturn, false);
		            }
		        }
            }
        	 return aReturn;
        }

        /// <summary>
        /// Every accessor below goes through GetConstants. The first call for a DBConfiguration
        /// runs the query, and later calls read the cached object.
        /// </summary>
        public static int UInt8(Transaction aTran)
        {
        	return GetConstants(aTran)._uint8;
        }

        public static int UInt16(Transaction aTran)
        {
        	return GetConstants(aTran)._uint16;
        }

        public static int UInt32(Transaction aTran)
        {
        	return GetConstants(aTran)._uint32;
        }

        public static int UInt64(Transaction aTran)
        {
        	return GetConstants(aTran)._uint64;
        }

        public static int String(Transaction aTran)
        {
        	return GetConstants(aTran)._string;
        }

        public static int Unknown(Transaction aTran)
        {
        	return GetConstants(aTran)._unknown;
        }

       #endregion


        #endregion

    }


}
