/*
 * Maps one row of the prod_audit_trail table onto an entity: an id, a UTC timestamp, a user login,
 * a product name and free text. The static constructor registers script ids that are resolved
 * through SqlScripts under Namespace, as RetrieveAll shows for RetrieveAllSQL. Rows come in
 * through ObjectFactory or Unmarshal and go out through Marshal, all at positional indices 0 to 4.
 * BindParams declares the matching parameters in that same order. Hash returns a fingerprint of
 * the whole table's contents as text.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class prod_audit_trail : Entity<prod_audit_trail>
    {
        #region Schema Definition
        
        private Int32 m_audit_trail_id;
        
        /// <summary>
        /// Set when the object is constructed, to the current time converted to UTC, so a new audit
        /// row has a timestamp even if when is never assigned. This direct field assignment skips
        /// SetProp, and ObjectFactory overwrites the value for rows read back.
        /// </summary>
        private DateTime m_when = System.DateTime.Now.ToUniversalTime();
        
        private String m_user_login;
        
        private String m_product_name;
        
        private String m_what;
        
        static prod_audit_trail()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            
            CreateSQL = 17826049;
            
            RetrieveSQL = 17826305;
            
            RetrieveAllSQL = 17826561;
            
            RetrieveByValAndSQL = 17826562;
            
            RetrieveByValOrSQL = 17826563;
            
            UpdateSQL = 17826817;
            
            DeleteSQL = 17827073;
            
        }
        
        /// <summary>
        /// Goes through the audit_trail_id property rather than the field, so setting the key also
        /// runs SetProp("audit_trail_id").
        /// </summary>
        public override int key_id
        {
            get
	    {
                return audit_trail_id;
            }
            set
            {
                audit_trail_id = value;
            }
        }
        
        [SqlField()]
        public int audit_trail_id
        {
            get
            {
                return m_audit_trail_id;
            }
            set
            {
                m_audit_trail_id = value;
                SetProp("audit_trail_id");
            }
        }
        
        [SqlField()]
        public DateTime when
        {
            get
            {
                return m_when;
            }
            set
            {
                m_when = value;
                SetProp("when");
            }
        }
        
        [SqlField()]
        public String user_login
        {
            get
            {
                return m_user_login;
            }
            set
            {
                m_user_login = value;
                SetProp("user_login");
            }
        }
        
        [SqlField()]
        public String product_name
        {
            get
            {
                return m_product_name;
            }
            set
            {
                m_product_name = value;
                SetProp("product_name");
            }
        }
        
        [SqlField()]
        public String what
        {
            get
            {
                return m_what;
            }
            set
            {
                m_what = value;
                SetProp("what");
            }
        }
        #endregion
        
        #region Constructors
        public prod_audit_trail()
        {
        }
        #endregion
        #region Public and overridden methods
        public static string Hash(Transaction aTran)
        {
            // Hash relies on CreateCommand leaving a new command in aTran.Cmd, which the following
            // lines fill in.
            aTran.CreateCommand();
            // BINARY_CHECKSUM(*) gives one integer per row over all its columns. Each is widened
            // to BIGINT and scaled by 0x10000 before AVG, because AVG over integers truncates.
            // Checksums 1 and 2 average to 1 unscaled, but 65536 and 131072 average to 98304. WITH
            // (nolock) reads without shared locks, so uncommitted rows can affect the result.
            const string aSqlScript = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                                      "FROM [dbo].[prod_audit_trail] WITH (nolock)";
            aTran.Cmd.CommandText = aSqlScript;
            aTran.Cmd.CommandType = CommandType.Text;
            var hashResult = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields SQL NULL, which arrives as DBNull.Value and is
            // returned as the text "null" instead of reaching the cast below.
            if (hashResult == DBNull.Value)
            {
                return ("null");
            }
            return (String)(hashResult);
        }
            
        /// <summary>
        /// Builds an entity from a positional row whose indices 0 to 4 follow the same column order
        /// as Marshal, Unmarshal and BindParams, so a new column has to be added to all four. A
        /// slot holding another type makes its cast throw InvalidCastException.
        /// </summary>
        protected static prod_audit_trail ObjectFactory(object[] aValues)
        {
            return new prod_audit_trail
            {
                            audit_trail_id = (Int32)(aValues[0]),
            when = (DateTime)(aValues[1]),
            user_login = (String)(aValues[2]),
            product_name = (String)(aValues[3]),
            what = (String)(aValues[4]),
            };
        }
        
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@audit_trail_id", DbType.Int32);
            BindParam(aTran, "@when", DbType.DateTime);
            BindParam(aTran, "@user_login", DbType.String, 128);
            BindParam(aTran, "@product_name", DbType.String, 128);
            BindParam(aTran, "@what", DbType.String, 3000);
        }
        
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, audit_trail_id);
            Marshal(aTran, 1, when);
            Marshal(aTran, 2, user_login);
            Marshal(aTran, 3, product_name);
            Marshal(aTran, 4, what);
        }
        
        protected override void Unmarshal(Transaction aTran)
        {
            // Fills the backing fields by ref, so unlike ObjectFactory it bypasses the property
            // setters.
            Unmarshal(aTran, ref m_audit_trail_id, 0);
            Unmarshal(aTran, ref m_when, 1);
            Unmarshal(aTran, ref m_user_login, 2);
            Unmarshal(aTran, ref m_product_name, 3);
            Unmarshal(aTran, ref m_what, 4);
        }
        
        public static prod_audit_trail[] RetrieveAll(Transaction aTran)
        {
            // Replaces aTran.Cmd with a new command from the provider factory and loads the script
            // text registered under RetrieveAllSQL. ExecuteAndConstructArray then builds the
            // result array.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
        #endregion
    }
}
