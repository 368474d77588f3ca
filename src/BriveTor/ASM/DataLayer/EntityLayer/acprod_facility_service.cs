/*
 * Maps prod_facility_service rows, each pairing a facility_id with a service_id under its own
 * facility_service_id key. All three columns are Int32 and share the order facility_service_id,
 * facility_id, service_id across ObjectFactory, Marshal, Unmarshal and BindParams. Hash
 * fingerprints the table contents, and RetrieveAll loads every row through the script registered
 * under RetrieveAllSQL.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class prod_facility_service : Entity<prod_facility_service>
    {
        #region Schema Definition
        
        private Int32 m_facility_service_id;
        
        private Int32 m_facility_id;
        
        private Int32 m_service_id;
        
        /// <summary>
        /// The numbers are script ids looked up through SqlScripts under Namespace, as RetrieveAll
        /// does with RetrieveAllSQL.
        /// </summary>
        static prod_facility_service()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            
            CreateSQL = 18153729;
            
            RetrieveSQL = 18153985;
            
            RetrieveAllSQL = 18154241;
            
            RetrieveByValAndSQL = 18154242;
            
            RetrieveByValOrSQL = 18154243;
            
            UpdateSQL = 18154497;
            
            DeleteSQL = 18154753;
            
        }
        
        /// <summary>
        /// The key is the row's own facility_service_id, not either of the paired ids. Setting it
        /// runs SetProp through the property.
        /// </summary>
        public override int key_id
        {
            get
	    {
                return facility_service_id;
            }
            set
            {
                facility_service_id = value;
            }
        }
        
        [SqlField()]
        public int facility_service_id
        {
            get
            {
                return m_facility_service_id;
            }
            set
            {
                m_facility_service_id = value;
                SetProp("facility_service_id");
            }
        }
        
        [SqlField()]
        public int facility_id
        {
            get
            {
                return m_facility_id;
            }
            set
            {
                m_facility_id = value;
                SetProp("facility_id");
            }
        }
        
        [SqlField()]
        public int service_id
        {
            get
            {
                return m_service_id;
            }
            set
            {
                m_service_id = value;
                SetProp("service_id");
            }
        }
        #endregion
        
        #region Constructors
        public prod_facility_service()
        {
        }
        #endregion
        #region Public and overridden methods
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // BINARY_CHECKSUM(*) covers all three columns of each row. Scaling by 0x10000 before
            // AVG keeps fractions: checksums 1 and 2 give 98304 instead of 1.
            const string aSqlScript = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                                      "FROM [dbo].[prod_facility_service] WITH (nolock)";
            aTran.Cmd.CommandText = aSqlScript;
            aTran.Cmd.CommandType = CommandType.Text;
            var hashResult = aTran.Cmd.ExecuteScalar();
            // An empty table produces NULL from AVG, returned as "null".
            if (hashResult == DBNull.Value)
            {
                return ("null");
            }
            return (String)(hashResult);
        }
            
        /// <summary>
        /// Positions 0 to 2 follow the same column order as Marshal and BindParams. A non-Int32
        /// slot makes its cast throw InvalidCastException.
        /// </summary>
        protected static prod_facility_service ObjectFactory(object[] aValues)
        {
            return new prod_facility_service
            {
                            facility_service_id = (Int32)(aValues[0]),
            facility_id = (Int32)(aValues[1]),
            service_id = (Int32)(aValues[2]),
            };
        }
        
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@facility_service_id", DbType.Int32);
            BindParam(aTran, "@facility_id", DbType.Int32);
            BindParam(aTran, "@service_id", DbType.Int32);
        }
        
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, facility_service_id);
            Marshal(aTran, 1, facility_id);
            Marshal(aTran, 2, service_id);
        }
        
        /// <summary>
        /// Writes the fields by ref, so the property setters are not run.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref m_facility_service_id, 0);
            Unmarshal(aTran, ref m_facility_id, 1);
            Unmarshal(aTran, ref m_service_id, 2);
        }
        
        public static prod_facility_service[] RetrieveAll(Transaction aTran)
        {
            // Replaces aTran.Cmd with a new command before loading the RetrieveAllSQL script, so
            // any command left by an earlier call is dropped.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
        #endregion
    }
}
