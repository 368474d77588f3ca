/*
 * Maps rows of the dbo.msi_customaction table to objects and back, using seven columns: the id,
 * application_id, action, a nullable integer type, source, target and expanded_target. Each column
 * has a private field and a [SqlField] property whose setter calls SetProp. The static constructor
 * stores the script IDs, and RetrieveAll resolves them against SqlScripts.BriveTorNamespace.
 * Column positions 0 to 6 are shared by ObjectFactory, BindParams, Marshal and Unmarshal, so these
 * four must stay in step. Hash sends its own checksum SQL against the table.
 */
using System;
using System.Data;
using System.Data.SqlTypes;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_customaction : Entity<msi_customaction>
    {
        private int m_customaction_id;
        private int m_application_id;
        private string m_action;
        /// <summary>
        /// type is the only nullable value column, and it starts as null, which stays distinct from
        /// 0.
        /// </summary>
        private Nullable<int> m_type = null;
        private string m_source;
        private string m_target;
        private string m_expanded_target;

        /// <summary>
        /// Runs once, before the type is first used; RetrieveAll depends on the RetrieveAllSQL
        /// value set here.
        /// </summary>
        static msi_customaction()
        {
            msi_customaction.Namespace = SqlScripts.BriveTorNamespace;
            msi_customaction.CreateSQL = 12386561;
            msi_customaction.RetrieveSQL = 12386817;
            msi_customaction.RetrieveAllSQL = 12387073;
            msi_customaction.RetrieveByValAndSQL = 12387074;
            msi_customaction.RetrieveByValOrSQL = 12387075;
            msi_customaction.UpdateSQL = 12387329;
            msi_customaction.DeleteSQL = 12387585;
        }

        /// <summary>
        /// Routes the generic key through customaction_id, so setting it also calls
        /// SetProp("customaction_id").
        /// </summary>
        public override int key_id
        {
            get { return customaction_id; }
            set { customaction_id = value; }
        }
        [SqlField]
        public int customaction_id
        {
            get { return m_customaction_id; }
            set { m_customaction_id = value; SetProp("customaction_id"); }
        }
        [SqlField]
        public int application_id
        {
            get { return m_application_id; }
            set { m_application_id = value; SetProp("application_id"); }
        }
        [SqlField]
        public string action
        {
            get { return m_action; }
            set { m_action = value; SetProp("action"); }
        }
        [SqlField]
        public Nullable<int> type
        {
            get { return m_type; }
            set { m_type = value; SetProp("type"); }
        }
        [SqlField]
        public string source
        {
            get { return m_source; }
            set { m_source = value; SetProp("source"); }
        }
        [SqlField]
        public string target
        {
            get { return m_target; }
            set { m_target = value; SetProp("target"); }
        }
        [SqlField]
        public string expanded_target
        {
            get { return m_expanded_target; }
            set { m_expanded_target = value; SetProp("expanded_target"); }
        }

        public msi_customaction()
		{
		}

        /// <summary>
        /// Multiplies each row's BINARY_CHECKSUM, widened to BIGINT, by 65536, then averages the
        /// results and returns them as NVARCHAR text. For checksums 2 and 4 this gives AVG(131072,
        /// 262144) = 196608. An empty table gives NULL, which comes back as DBNull and is returned
        /// as the string "null". WITH (nolock) reads without waiting for locks.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_customaction] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result) return "null";
            else return (string)result;
        }
        /// <summary>
        /// Slots 0 and 1 must hold integers because they are cast without a DBNull check. Slot 3
        /// becomes a null int? on DBNull, and the string slots become null.
        /// </summary>
        protected static msi_customaction ObjectFactory(Object[] aValues)
        {
            msi_customaction target = new msi_customaction
            {
                customaction_id = (int)aValues[0],
                application_id = (int)aValues[1],
                action = (aValues[2] == DBNull.Value ? (string)null : (string)aValues[2])
            };
            target.type = (aValues[3] == DBNull.Value ? (int?)null : (int)aValues[3]);
            target.source = (aValues[4] == DBNull.Value ? (string)null : (string)aValues[4]);
            // The local variable is named target, so target.target sets that object's target
            // property.
            target.target = (aValues[5] == DBNull.Value ? (string)null : (string)aValues[5]);
            target.expanded_target = (aValues[6] == DBNull.Value ? (string)null : (string)aValues[6]);
            return target;
        }
		/// <summary>
		/// Declared in the same index order that Marshal uses. target and expanded_target are given
		/// Int32.MaxValue as their size, while the other strings get 512.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
            BindParam(aTran, "@customaction_id", DbType.Int32, 0);
            BindParam(aTran, "@application_id", DbType.Int32, 0);
            BindParam(aTran, "@action", DbType.String, 512);
            BindParam(aTran, "@type", DbType.Int32, 0);
            BindParam(aTran, "@source", DbType.String, 512);
            BindParam(aTran, "@target", DbType.String, Int32.MaxValue);
            BindParam(aTran, "@expanded_target", DbType.String, Int32.MaxValue);
		}
		protected override void Marshal(Transaction aTran)
		{
            base.Marshal(aTran, 0, this.customaction_id);
            base.Marshal(aTran, 1, this.application_id);
            base.Marshal(aTran, 2, this.action);
            base.Marshal(aTran, 3, this.type);
            base.Marshal(aTran, 4, this.source); 
            base.Marshal(aTran, 5, this.target);
            base.Marshal(aTran, 6, this.expanded_target);
		}
        /// <summary>
        /// Fills the fields through ref rather than through the properties, so no SetProp call
        /// happens here.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_customaction_id, 0);
            base.Unmarshal(aTran, ref m_application_id, 1);
            base.Unmarshal(aTran, ref m_action, 2);
            base.Unmarshal(aTran, ref m_type, 3);
            base.Unmarshal(aTran, ref m_source, 4);
            base.Unmarshal(aTran, ref m_target, 5);
            base.Unmarshal(aTran, ref m_expanded_target, 6);
        }
        /// <summary>
        /// Creates a new command from the provider factory, loads the RetrieveAllSQL script, and
        /// passes the transaction to ExecuteAndConstructArray to build the array.
        /// </summary>
        public static msi_customaction[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
           
            return ExecuteAndConstructArray(aTran);
        }
    }
}
