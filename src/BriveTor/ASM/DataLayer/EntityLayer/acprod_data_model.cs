/*
 * Maps rows of the prod_entity table, an entity_id key plus a name, onto the prod_entity class.
 * Rows enter through ObjectFactory or Unmarshal and leave through Marshal, all at indices 0 and 1
 * in the order BindParams declares. Hash and RetrieveAll each leave their own command in
 * aTran.Cmd, replacing the one held before.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class prod_entity : Entity<prod_entity>
    {
        #region Schema Definition
        
        private Int32 m_entity_id;
        
        private String m_name;
        
        /// <summary>
        /// Registers script ids that are resolved through SqlScripts under Namespace, as
        /// RetrieveAll does with RetrieveAllSQL.
        /// </summary>
        static prod_entity()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            
            CreateSQL = 18022657;
            
            RetrieveSQL = 18022913;
            
            RetrieveAllSQL = 18023169;
            
            RetrieveByValAndSQL = 18023170;
            
            RetrieveByValOrSQL = 18023171;
            
            UpdateSQL = 18023425;
            
            DeleteSQL = 18023681;
            
        }
        
        /// <summary>
        /// Routes through entity_id, so setting the key also runs SetProp.
        /// </summary>
        public override int key_id
        {
            get
	    {
                return entity_id;
            }
            set
            {
                entity_id = value;
            }
        }
        
        [SqlField()]
        public int entity_id
        {
            get
            {
                return m_entity_id;
            }
            set
            {
                m_entity_id = value;
                SetProp("entity_id");
            }
        }
        
        [SqlField()]
        public String name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
                SetProp("name");
            }
        }
        #endregion
        
        #region Constructors
        public prod_entity()
        {
        }
        #endregion
        #region Public and overridden methods
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Scaling each row's checksum by 0x10000 before AVG keeps what integer averaging would
            // drop. Checksums 2 and 3 give 163840 instead of 2.
            const string aSqlScript = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                                      "FROM [dbo].[prod_entity] WITH (nolock)";
            aTran.Cmd.CommandText = aSqlScript;
            aTran.Cmd.CommandType = CommandType.Text;
            var hashResult = aTran.Cmd.ExecuteScalar();
            // An empty table yields NULL from AVG, which is returned as "null".
            if (hashResult == DBNull.Value)
            {
                return ("null");
            }
            return (String)(hashResult);
        }
            
        /// <summary>
        /// Indices must stay aligned with Marshal, Unmarshal and BindParams. A slot of another type
        /// makes its cast throw InvalidCastException.
        /// </summary>
        protected static prod_entity ObjectFactory(object[] aValues)
        {
            return new prod_entity
            {
                            entity_id = (Int32)(aValues[0]),
            name = (String)(aValues[1]),
            };
        }
        
        protected static void BindParams(Transaction aTran)
        {
            BindParam(aTran, "@entity_id", DbType.Int32);
            BindParam(aTran, "@name", DbType.String, 128);
        }
        
        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, entity_id);
            Marshal(aTran, 1, name);
        }
        
        protected override void Unmarshal(Transaction aTran)
        {
            // Writes the fields by ref, so the property setters and their SetProp calls are
            // skipped.
            Unmarshal(aTran, ref m_entity_id, 0);
            Unmarshal(aTran, ref m_name, 1);
        }
        
        public static prod_entity[] RetrieveAll(Transaction aTran)
        {
            // Builds a new command rather than reusing aTran.Cmd, then fetches the RetrieveAllSQL
            // script text.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
        #endregion
    }
}
