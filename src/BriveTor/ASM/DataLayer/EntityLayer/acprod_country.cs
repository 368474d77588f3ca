/*
 * Maps rows of the prod_country table onto an entity: a country_id key and a country name bound
 * with size 128. Rows are built by ObjectFactory or Unmarshal and written by Marshal at indices 0
 * and 1, which follow the order BindParams declares its parameters. RetrieveAll loads its
 * registered script from SqlScripts and turns the result into an array.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class prod_country : Entity<prod_country>
    {
        #region Schema Definition
        
        private Int32 m_country_id;
        
        private String m_country;
        
        /// <summary>
        /// These numbers are script ids resolved through SqlScripts under Namespace, the way
        /// RetrieveAll uses RetrieveAllSQL.
        /// </summary>
        static prod_country()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            
            CreateSQL = 17957121;
            
            RetrieveSQL = 17957377;
            
            RetrieveAllSQL = 17957633;
            
            RetrieveByValAndSQL = 17957634;
            
            RetrieveByValOrSQL = 17957635;
            
            UpdateSQL = 17957889;
            
            DeleteSQL = 17958145;
            
        }
        
        /// <summary>
        /// Goes through country_id, so setting the key also calls SetProp.
        /// </summary>
        public override int key_id
        {
            get
	    {
                return country_id;
            }
            set
            {
                country_id = value;
            }
        }
        
        [SqlField()]
        public int country_id
        {
            get
            {
                return m_country_id;
            }
            set
            {
                m_country_id = value;
                SetProp("country_id");
            }
        }
        
        [SqlField()]
        public String country
        {
            get
            {
                return m_country;
            }
            set
            {
                m_country = value;
                SetProp("country");
            }
        }
        #endregion
        
        #region Constructors
        public prod_country()
        {
        }
        #endregion
        #region Public and overridden methods
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each row's checksum is scaled by 0x10000 before AVG, so integer averaging keeps
            // fractional parts. Checksums 4 and 7 give 360448, where the unscaled average would be
            // 5.
            const string aSqlScript = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                                      "FROM [dbo].[prod_country] WITH (nolock)";
            aTran.Cmd.CommandText = aSqlScript;
            aTran.Cmd.CommandType = CommandType.Text;
            var hashResult = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG return NULL, which is reported as "null".
            if (hashResult == DBNull.Value)
            {
                return ("null");
            }
            return (String)(hashResult);
        }
            
        /// <summary>
        /// A slot holding another type makes its cast throw InvalidCastException. Assigning through
        /// the setters calls SetProp for both columns.
        /// </summary>
        protected static prod_country ObjectFactory(object[] aValues)
        {
            return new prod_country
            {
                            country_id = (Int32)(aValues[0]),
            country = (String)(aValues[1]),
            };
        }
        
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@country_id", DbType.Int32);
            BindParam(aTran, "@country", DbType.String, 128);
        }
        
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, country_id);
            Marshal(aTran, 1, country);
        }
        
        protected override void Unmarshal(Transaction aTran)
        {
            // Fills the fields by ref, bypassing the property setters.
            Unmarshal(aTran, ref m_country_id, 0);
            Unmarshal(aTran, ref m_country, 1);
        }
        
        public static prod_country[] RetrieveAll(Transaction aTran)
        {
            // Uses a new command from the provider factory, replacing whatever aTran.Cmd held
            // before.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
        #endregion
    }
}
