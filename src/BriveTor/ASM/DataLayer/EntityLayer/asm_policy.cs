/*
 * Maps rows of the asm_policy table, an id, a name, a group id and a description, to asm_policy
 * objects and back. Setters record each change through SetProp, while ObjectFactory, BindParams,
 * Marshal and Unmarshal address the four columns by the same positions 0 to 3. RetrieveAll fetches
 * every row through the script registered under Namespace and RetrieveAllSQL, and Hash summarizes
 * the table with an inline checksum query.
 */
using System;
using System.Data;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// asm_policy entity class
    /// </summary>
    [Serializable()]
    public class asm_policy : Entity<asm_policy>
    {
        #region Class factories

        /// <summary>
        /// Class constructor
        /// </summary>
        static asm_policy()
        {
            // RetrieveAll looks up its query text with Namespace and RetrieveAllSQL, so both must
            // match a script registered for this table.
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 0x003c0101;
            RetrieveSQL = 0x003c0201;
            RetrieveAllSQL = 0x003c0301;
            RetrieveByValAndSQL = 0x003c0302;
            RetrieveByValOrSQL = 0x003c0303;
            UpdateSQL = 0x003c0401;
            DeleteSQL = 0x003c0501;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Unmarshal writes these fields by ref, so loaded values do not pass through the setters
        /// or SetProp.
        /// </summary>
        private int m_policy_id;
        private string m_name;
        private int m_policy_group_id;
        private string m_description;


        #endregion

        #region Properties
        /// <summary>
        /// Entity key identifier
        /// </summary>
        public override int key_id
        {
            // key_id forwards to policy_id, so key changes still reach SetProp.
            get { return policy_id; }
            set { policy_id = value; }
        }
        
        [SqlField]
        public int policy_id
        {
            get { return m_policy_id; }
            set
            {
                m_policy_id = value;
                SetProp("policy_id");
            }
        }
        [SqlField]
        public string name
        {
            get { return m_name; }
            set
            {
                m_name = value;
                SetProp("name");
            }
        }
        [SqlField]
        public int policy_group_id
        {
            get { return m_policy_group_id; }
            set
            {
                m_policy_group_id = value;
                SetProp("policy_group_id");
            }
        }
        [SqlField]
        public string description
        {
            get { return m_description; }
            set
            {
                m_description = value;
                SetProp("description");
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Default class constructor
        /// </summary>
        public asm_policy()
            : base()
        {
        }

        #endregion
        #region Hash

        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();

            // Per-row checksums are widened to BIGINT and scaled by 0x10000 before averaging, so
            // checksums 7 and 8 give 458752 and 524288 and an average of 491520. NOLOCK lets
            // uncommitted rows count.
            String query = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) " +
                    "FROM [dbo].[asm_policy] WITH (nolock)";

            aTran.Cmd.CommandText = query;
            aTran.Cmd.CommandType = CommandType.Text;

            Object aResult = aTran.Cmd.ExecuteScalar();

            // An empty table makes AVG return NULL, which becomes the text "null".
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
        protected static asm_policy ObjectFactory(Object[] aValues)
        {
            // Entries are unboxed in column order, so both ids must be int and both strings must
            // be string values. A DBNull in any position fails its cast.
            return new asm_policy() {
                policy_id = (int)aValues[0],
                name = (string)aValues[1],
                policy_group_id = (int)aValues[2],
                description = (string)aValues[3],
            };
        }


        /// <summary>
        /// Bind all fields needed for this object
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            // These are bound in the order Marshal and Unmarshal use, with name sized 256 and
            // description 512.
            EntityBase.BindParam(aTran, "@" + "policy_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "name", DbType.String, 256);
            EntityBase.BindParam(aTran, "@" + "policy_group_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@" + "description", DbType.String, 512);
        }

        /// <summary>
        /// Marshal
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            // Positions 0 to 3 here must match Unmarshal and ObjectFactory.
            base.Marshal(aTran, 0, policy_id);
            base.Marshal(aTran, 1, name);
            base.Marshal(aTran, 2, policy_group_id);
            base.Marshal(aTran, 3, description);
        }
        /// <summary>
        /// UnMarshal
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_policy_id, 0);
            base.Unmarshal(aTran, ref m_name, 1);
            base.Unmarshal(aTran, ref m_policy_group_id, 2);
            base.Unmarshal(aTran, ref m_description, 3);
        }
        #endregion

        #region Public methods

        public static asm_policy[] RetrieveAll(Transaction aTran)
        {
            // A fresh command replaces aTran.Cmd before the retrieve-all script is loaded into it.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript (Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }



        #endregion

    }


}
