/*
 * Maps the rep_type table, which pairs a type_id with an identifier, and resolves six well-known
 * identifiers to their ids. GetConstants reads every row once per database configuration, matches
 * identifiers without regard to case and keeps the result in a static per-database cache. Each of
 * the six accessors at the end goes through GetConstants, so only the first call for a
 * configuration touches the table. Column positions 0 and 1 are shared by ObjectFactory,
 * BindParams, Marshal and Unmarshal.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public partial class rep_type : Entity<rep_type>
    {
	    #region Construction
        /// <summary>
        /// Each id is combined with Namespace to fetch a script text from SqlScripts.
        /// </summary>
        static rep_type()
        {
		    Namespace      = SqlScripts.BriveTorNamespace;
		    CreateSQL      = 21496065;
		    RetrieveSQL    = 21496321;
		    RetrieveAllSQL = 21496577;
		    RetrieveByValAndSQL = 21496578;
		    RetrieveByValOrSQL = 21496579;
		    UpdateSQL      = 21496833;
		    DeleteSQL      = 21497089;
        }
		#endregion Construction

        private int m_type_id;
        private string m_identifier;

        /// <summary>
        /// Makes type_id the key that the base class reads and writes.
        /// </summary>
        public override int key_id { get { return type_id ; } set { type_id = value ; } }

        [ SqlField ]
        public int type_id { get { return m_type_id; } set { m_type_id = value; SetProp("type_id"); } }
        [ SqlField ]
        public string identifier { get { return m_identifier; } set { m_identifier = value; SetProp("identifier"); } }

        #region Hash
        /// <summary>
        /// Averages each row's BINARY_CHECKSUM, widened to bigint and scaled by 0x10000, and
        /// returns the result as text. With no rows, AVG yields NULL and the result is "null".
        /// </summary>
        public static string Hash( Transaction aTran )
        {
            string hash;
                
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_type] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result)
            {
                hash = "null";
            }
            else
            {
                hash = (string)result;
            }

            return hash;
        }
        #endregion Hash

	    #region ObjectFactory
        /// <summary>
        /// Slot 0 must hold an int and slot 1 a string, and a DBNull identifier fails the string
        /// cast.
        /// </summary>
        protected static rep_type ObjectFactory(object[] aValues)
        {
            return new rep_type
            {
                type_id = (int)aValues[0],
                identifier = (string)aValues[1]
            };
        }
        #endregion ObjectFactory

	    #region BindParams
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@type_id", DbType.Int32, 0);
            BindParam(aTran, "@identifier", DbType.String, 128);
        }
        #endregion BindParams

	    #region Marshalling
        protected override void Marshal( Transaction aTran )
        {
            Marshal( aTran, 0, type_id );
            Marshal( aTran, 1, identifier );
        }
        #endregion Marshalling

	    #region Unmarshalling
        /// <summary>
        /// Writes the fields by ref, bypassing the setters and SetProp.
        /// </summary>
        protected override void Unmarshal( Transaction aTran )
        {
            Unmarshal( aTran, ref m_type_id, 0);
            Unmarshal( aTran, ref m_identifier, 1);
        }
        #endregion Unmarshalling

	    #region RetrieveAll

        public static rep_type[] RetrieveAll( Transaction aTran )
        {
            // Any earlier command on aTran is replaced here.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
		    aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

		    return ExecuteAndConstructArray(aTran);
        }

        #endregion RetrieveAll

   
        /// <summary>
        /// Holds the ids found for the six known identifiers. int.MaxValue marks an identifier with
        /// no matching row.
        /// </summary>
        internal class Constants
        {
            public int _int32      = int.MaxValue;
            public int _int64      = int.MaxValue;
            public int _string     = int.MaxValue;
            public int _datetime   = int.MaxValue;
            public int _version    = int.MaxValue;
            public int _xml        = int.MaxValue;
        }

	    /// <summary>
	    /// Keyed by aTran.DBConfiguration, so separate databases keep separate constants.
	    /// </summary>
	    private static PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();

        internal static Constants GetConstants( Transaction aTran )
        {
            Constants constants;
            // Checked once without the lock for the common cached case. It is checked again inside
            // the lock because another thread may have stored the data between the two checks.
            if (!_constants.TryGetData(aTran.DBConfiguration, out constants))
            {
                lock (typeof(asm_manifest_type))
                {
                    if (!_constants.TryGetData(aTran.DBConfiguration, out constants))
                    {
                        constants = new Constants();
                        rep_type[] allTypes = RetrieveAll(aTran);
                        // Each row is tested against the names in turn. A later row with a
                        // matching name overwrites an earlier one, and rows that match none of the
                        // names are ignored. With rows (1, "Int32") and (2, "STRING"), _int32
                        // becomes 1 and _string becomes 2.
                        foreach (rep_type type in allTypes)
                        {
                            if (0 == string.Compare(type.identifier, "int32", true))
                            {
                                constants._int32 = type.type_id;
                            }
                            else if (0 == string.Compare(type.identifier, "int64", true))
                            {
                                constants._int64 = type.type_id;
                            }
                            else if (0 == string.Compare(type.identifier, "string", true))
                            {
                                constants._string = type.type_id;
                            }
                            else if (0 == string.Compare(type.identifier, "datetime", true))
                            {
                                constants._datetime = type.type_id;
                            }
                            else if (0 == string.Compare(type.identifier, "version", true))
                            {
                                constants._version = type.type_id;
                            }
                            else if (0 == string.Compare(type.identifier, "xml", true))
                            {
                                constants._xml = type.type_id;
                            }
                        }

                        // Only a table containing none of the six names is rejected. In the
                        // example above the other four fields stay int.MaxValue and no exception
                        // is thrown, so xml_type then returns int.MaxValue.
                        if ( int.MaxValue == constants._int32 && 
                                    int.MaxValue == constants._int64 && 
                                    int.MaxValue == constants._string && 
                                    int.MaxValue == constants._datetime && 
                                    int.MaxValue == constants._version && 
                                    int.MaxValue == constants._xml)
                        {
                            throw new DataBasedException("Table rep_type has invalid data");
                        }
                        // The data is cached only after the checks pass, so a load that throws is
                        // tried again on the next call.
                        _constants.SetData(aTran.DBConfiguration, constants, false);
                    }
                }
            }
            return constants;
        }

        /// <summary>
        /// Each accessor below loads the constants on first use for the transaction's database and
        /// reads the cache afterwards.
        /// </summary>
        public static int int32_type(Transaction aTran) { return GetConstants(aTran)._int32; }  

        public static int int64_type(Transaction aTran) { return GetConstants(aTran)._int64; }  

        public static int string_type(Transaction aTran) { return GetConstants(aTran)._string; }  

        public static int datetime_type(Transaction aTran) { return GetConstants(aTran)._datetime; }  

        public static int version_type(Transaction aTran) { return GetConstants(aTran)._version; }  

        public static int xml_type(Transaction aTran) { return GetConstants(aTran)._xml; }  

     }
}
