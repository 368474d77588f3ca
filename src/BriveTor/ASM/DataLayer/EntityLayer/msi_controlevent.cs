/*
 * Maps rows of the dbo.msi_controlevent table to objects and back, using eight columns that run
 * from the integer id to the nullable ordering. The columns are held in private fields and exposed
 * through [SqlField] properties whose setters call SetProp. The static constructor stores script
 * IDs under SqlScripts.BriveTorNamespace, and RetrieveAll turns one of them into command text.
 * Column positions 0 to 7 are shared by ObjectFactory, BindParams, Marshal and Unmarshal, so all
 * four must keep the same order. Hash bypasses the scripts and sends its own SQL.
 */
using System;
using System.Data;
using System.Data.SqlTypes;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_controlevent : Entity<msi_controlevent>
    {
        private int m_controlevent_id;
        private int m_application_id;
        private string m_dialog_;
        private string m_control_;
        private string m_event;
        private string m_argument;
        private string m_condition;
        /// <summary>
        /// ordering is the only nullable value column, and it starts as null so that an unset
        /// ordering differs from 0.
        /// </summary>
        private Nullable<int> m_ordering = null;

        /// <summary>
        /// Sets the script IDs once, before the type is first used; RetrieveAll reads
        /// RetrieveAllSQL from here.
        /// </summary>
        static msi_controlevent()
        {
            msi_controlevent.Namespace = SqlScripts.BriveTorNamespace;
            msi_controlevent.CreateSQL = 12255489;
            msi_controlevent.RetrieveSQL = 12255745;
            msi_controlevent.RetrieveAllSQL = 12256001;
            msi_controlevent.RetrieveByValAndSQL = 12256002;
            msi_controlevent.RetrieveByValOrSQL = 12256003;
            msi_controlevent.UpdateSQL = 12256257;
            msi_controlevent.DeleteSQL = 12256513;
        }

        /// <summary>
        /// The setter goes through controlevent_id, so SetProp("controlevent_id") runs as well.
        /// </summary>
        public override int key_id
        {
            get { return controlevent_id; }
            set { controlevent_id = value; }
        }
        [SqlField]
        public int controlevent_id
        {
            get { return m_controlevent_id; }
            set { m_controlevent_id = value; SetProp("controlevent_id"); }
        }
        [SqlField]
        public int application_id
        {
            get { return m_application_id; }
            set { m_application_id = value; SetProp("application_id"); }
        }
        [SqlField]
        public string dialog_
        {
            get { return m_dialog_; }
            set { m_dialog_ = value; SetProp("dialog_"); }
        }
        [SqlField]
        public string control_
        {
            get { return m_control_; }
            set { m_control_ = value; SetProp("control_"); }
        }
        [SqlField]
        public string eevent
        {
            get { return m_event; }
            set { m_event = value; SetProp("eevent"); }
        }
        [SqlField]
        public string argument
        {
            get { return m_argument; }
            set { m_argument = value; SetProp("argument"); }
        }
        [SqlField]
        public string condition
        {
            get { return m_condition; }
            set { m_condition = value; SetProp("condition"); }
        }
        [SqlField]
        public Nullable<int> ordering
        {
            get { return m_ordering; }
            set { m_ordering = value; SetProp("ordering"); }
        }

        public msi_controlevent()
		{
		}

        /// <summary>
        /// Computes BINARY_CHECKSUM(*) for each row, widens it to BIGINT, multiplies it by 0x10000
        /// and returns the average as text. For checksums 1 and 2 this is AVG(65536, 131072) =
        /// 98304, returned as "98304". On an empty table AVG yields NULL, which arrives as DBNull
        /// and is returned as "null". WITH (nolock) lets the read see uncommitted rows.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_controlevent] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result) return "null";
            else return (string)result;
        }
        /// <summary>
        /// Reads values in column order; slots 0 and 1 are cast straight to int and so must not be
        /// DBNull, while the other slots turn DBNull into null.
        /// </summary>
        protected static msi_controlevent ObjectFactory(Object[] aValues)
        {
            msi_controlevent target = new msi_controlevent
            {
                controlevent_id = (int)aValues[0],
                application_id = (int)aValues[1],
                dialog_ = (aValues[2] == DBNull.Value ? (string)null : (string)aValues[2]),
                control_ = (aValues[3] == DBNull.Value ? (string)null : (string)aValues[3]),
                eevent = (aValues[4] == DBNull.Value ? (string)null : (string)aValues[4]),
                argument = (aValues[5] == DBNull.Value ? (string)null : (string)aValues[5]),
                condition = (aValues[6] == DBNull.Value ? (string)null : (string)aValues[6])
            };
            target.ordering = (aValues[7] == DBNull.Value ? (int?)null : (int)aValues[7]);
            return target;
        }
		protected static void BindParams(Transaction aTran)
		{
            BindParam(aTran, "@controlevent_id", DbType.Int32, 0);
            BindParam(aTran, "@application_id", DbType.Int32, 0);
            BindParam(aTran, "@dialog_", DbType.String, 512);
            BindParam(aTran, "@control_", DbType.String, 512);
            BindParam(aTran, "@event", DbType.String, 512);
            BindParam(aTran, "@argument", DbType.String, 1024);
            BindParam(aTran, "@condition", DbType.String, 4000);
            BindParam(aTran, "@ordering", DbType.Int32, 0);
		}
		protected override void Marshal(Transaction aTran)
		{
            base.Marshal(aTran, 0, this.controlevent_id);
            base.Marshal(aTran, 1, this.application_id);
            base.Marshal(aTran, 2, this.dialog_);
            base.Marshal(aTran, 3, this.control_);
            base.Marshal(aTran, 4, this.eevent); 
            base.Marshal(aTran, 5, this.argument);
            base.Marshal(aTran, 6, this.condition);
            base.Marshal(aTran, 7, this.ordering);
		}
        /// <summary>
        /// Writes through ref into the backing fields, so unlike ObjectFactory it never calls
        /// SetProp.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_controlevent_id, 0);
            base.Unmarshal(aTran, ref m_application_id, 1);
            base.Unmarshal(aTran, ref m_dialog_, 2);
            base.Unmarshal(aTran, ref m_control_, 3);
            base.Unmarshal(aTran, ref m_event, 4);
            base.Unmarshal(aTran, ref m_argument, 5);
            base.Unmarshal(aTran, ref m_condition, 6);
            base.Unmarshal(aTran, ref m_ordering, 7);
        }
        /// <summary>
        /// Replaces the transaction's command with a new one from its provider factory, then leaves
        /// execution and building the array to the inherited ExecuteAndConstructArray.
        /// </summary>
        public static msi_controlevent[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
           
            return ExecuteAndConstructArray(aTran);
        }
    }
}
