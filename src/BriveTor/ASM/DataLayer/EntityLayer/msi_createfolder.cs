/*
 * Maps rows of the dbo.msi_createfolder table to objects and back, using four columns: the id,
 * application_id, directory_ and component_. The static constructor stores script IDs under
 * SqlScripts.BriveTorNamespace, and RetrieveAll looks up RetrieveAllSQL from them to load its
 * command text. ObjectFactory, BindParams, Marshal and Unmarshal all use the column positions 0 to
 * 3, so changing the order in one means changing it in all four.
 */
using System;
using System.Data;
using System.Data.SqlTypes;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_createfolder : Entity<msi_createfolder>
    {
        private int m_createfolder_id;
        private int m_application_id;
        private string m_directory_;
        private string m_component_;

        static msi_createfolder()
        {
            msi_createfolder.Namespace = SqlScripts.BriveTorNamespace;
            msi_createfolder.CreateSQL = 12321025;
            msi_createfolder.RetrieveSQL = 12321281;
            msi_createfolder.RetrieveAllSQL = 12321537;
            msi_createfolder.RetrieveByValAndSQL = 12321538;
            msi_createfolder.RetrieveByValOrSQL = 12321539;
            msi_createfolder.UpdateSQL = 12321793;
            msi_createfolder.DeleteSQL = 12322049;
        }

        /// <summary>
        /// Returns and sets createfolder_id as the generic key, and setting it calls
        /// SetProp("createfolder_id").
        /// </summary>
        public override int key_id
        {
            get { return createfolder_id; }
            set { createfolder_id = value; }
        }
        [SqlField]
        public int createfolder_id
        {
            get { return m_createfolder_id; }
            set { m_createfolder_id = value; SetProp("createfolder_id"); }
        }
        [SqlField]
        public int application_id
        {
            get { return m_application_id; }
            set { m_application_id = value; SetProp("application_id"); }
        }
        [SqlField]
        public string directory_
        {
            get { return m_directory_; }
            set { m_directory_ = value; SetProp("directory_"); }
        }
        [SqlField]
        public string component_
        {
            get { return m_component_; }
            set { m_component_ = value; SetProp("component_"); }
        }

        public msi_createfolder()
		{
		}

        /// <summary>
        /// Returns the table-wide average of each row's BINARY_CHECKSUM times 65536 as text. A
        /// single row with checksum 3 gives "196608", and an empty table gives DBNull, which
        /// becomes "null". The nolock hint lets the read see uncommitted rows.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_createfolder] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result) return "null";
            else return (string)result;
        }
        /// <summary>
        /// Slots 0 and 1 are cast to int without a DBNull check, so they must hold integers; the
        /// string slots map DBNull to null. Every value goes through a setter and so calls SetProp.
        /// </summary>
        protected static msi_createfolder ObjectFactory(Object[] aValues)
        {
            return new msi_createfolder
            {
                createfolder_id = (int)aValues[0],
                application_id = (int)aValues[1],
                directory_ = (aValues[2] == DBNull.Value ? (string)null : (string)aValues[2]),
                component_ = (aValues[3] == DBNull.Value ? (string)null : (string)aValues[3])
            };
        }
		/// <summary>
		/// Parameters follow the same order as the Marshal indices, and both strings are sized 512.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
            BindParam(aTran, "@createfolder_id", DbType.Int32, 0);
            BindParam(aTran, "@application_id", DbType.Int32, 0);
            BindParam(aTran, "@directory_", DbType.String, 512);
            BindParam(aTran, "@component_", DbType.String, 512);
		}
		protected override void Marshal(Transaction aTran)
		{
            base.Marshal(aTran, 0, this.createfolder_id);
            base.Marshal(aTran, 1, this.application_id);
            base.Marshal(aTran, 2, this.directory_);
            base.Marshal(aTran, 3, this.component_);
		}
        /// <summary>
        /// Uses ref on the backing fields, so reading values back never calls SetProp.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_createfolder_id, 0);
            base.Unmarshal(aTran, ref m_application_id, 1);
            base.Unmarshal(aTran, ref m_directory_, 2);
            base.Unmarshal(aTran, ref m_component_, 3);
        }
        /// <summary>
        /// Replaces aTran.Cmd with a new command before loading the script text, then leaves
        /// execution to the inherited ExecuteAndConstructArray.
        /// </summary>
        public static msi_createfolder[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
           
            return ExecuteAndConstructArray(aTran);
        }
    }
}
