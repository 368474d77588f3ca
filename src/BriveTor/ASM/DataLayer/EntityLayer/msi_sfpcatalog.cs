/*
 * Maps rows of dbo.msi_sfpcatalog, five columns including a binary catalog, to objects and back in
 * the same way as msi_serviceinstall. Script ids are set once in the static constructor.
 * ObjectFactory, Marshal and Unmarshal must agree on indices 0 to 4. Hash checksums the table, and
 * RetrieveAll loads every row.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class msi_sfpcatalog : Entity<msi_sfpcatalog>
    {
        private int m_sfpcatalog_id;
        private int m_application_id;
        private string m_sfpcatalog;
        /// <summary>
        /// Raw catalog bytes, which are null when the column is NULL.
        /// </summary>
        private byte[] m_catalog;
        private string m_dependency;

        static msi_sfpcatalog()
        {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 0x00FF0101; // [msi_sfpcatalog_create]
            RetrieveSQL = 0x00FF0201; // [msi_sfpcatalog_retrieve]
            RetrieveAllSQL = 0x00FF0301; // [msi_sfpcatalog_retrieve_all]
            RetrieveByValAndSQL = 0x00FF0302; // [msi_sfpcatalog_retrieve_by_val_and]
            RetrieveByValOrSQL = 0x00FF0303; // [msi_sfpcatalog_retrieve_by_val_or]
            UpdateSQL = 0x00FF0401; // [msi_sfpcatalog_update]
            DeleteSQL = 0x00FF0501; // [msi_sfpcatalog_delete]
        }

        /// <summary>
        /// Assigning key_id runs the sfpcatalog_id setter, so SetProp records "sfpcatalog_id".
        /// </summary>
        public override int key_id { get { return this.sfpcatalog_id; } set { this.sfpcatalog_id = value; } }

        [SqlField]
        public int sfpcatalog_id { get { return m_sfpcatalog_id; } set { m_sfpcatalog_id = value; SetProp("sfpcatalog_id"); } }
        [SqlField]
        public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }
        [SqlField]
        public string sfpcatalog { get { return m_sfpcatalog; } set { m_sfpcatalog = value; SetProp("sfpcatalog"); } }
        [SqlField]
        public byte[] catalog { get { return m_catalog; } set { m_catalog = value; SetProp("catalog"); } }
        [SqlField]
        public string dependency { get { return m_dependency; } set { m_dependency = value; SetProp("dependency"); } }

        public msi_sfpcatalog()
        {
        }

        /// <summary>
        /// Computes the same checksum as msi_serviceinstall.Hash: each row's BINARY_CHECKSUM times
        /// 65536, averaged and returned as text, or "null" for an empty table.
        /// </summary>
        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            String lChecksumSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_sfpcatalog] WITH (nolock)";
            aTran.Cmd.CommandText = lChecksumSql;
            aTran.Cmd.CommandType = CommandType.Text;
            object lResult = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == lResult)
            {
                return "null";
            }

            return (String)lResult;
        }

        /// <summary>
        /// The object initializer still runs each setter, so SetProp fires for all five fields.
        /// Only the two int ids are cast without a DBNull check, so a NULL id throws
        /// InvalidCastException.
        /// </summary>
        protected static msi_sfpcatalog ObjectFactory(object[] aValues)
        {
            return new msi_sfpcatalog()
            {
                sfpcatalog_id = (int)aValues[0],
                application_id = (int)aValues[1],
                sfpcatalog = (aValues[2] == DBNull.Value) ? null : (string)aValues[2],
                catalog = (aValues[3] == DBNull.Value) ? null : (byte[])aValues[3],
                dependency = (aValues[4] == DBNull.Value) ? null : (string)aValues[4]
            };
        }

        /// <summary>
        /// catalog and dependency are bound with size 2147483647, which is int.MaxValue, while
        /// sfpcatalog is limited to 1024.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@sfpcatalog_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@sfpcatalog", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@catalog", DbType.Binary, 2147483647);
            EntityBase.BindParam(aTran, "@dependency", DbType.String, 2147483647);
        }

        /// <summary>
        /// The order here follows ObjectFactory, from sfpcatalog_id at 0 to dependency at 4.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, sfpcatalog_id);
            base.Marshal(aTran, 1, application_id);
            base.Marshal(aTran, 2, sfpcatalog);
            base.Marshal(aTran, 3, catalog);
            base.Marshal(aTran, 4, dependency);
        }

        /// <summary>
        /// Fills the backing fields by reference without calling the setters, so no SetProp calls
        /// are made.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_sfpcatalog_id, 0);
            base.Unmarshal(aTran, ref m_application_id, 1);
            base.Unmarshal(aTran, ref m_sfpcatalog, 2);
            base.Unmarshal(aTran, ref m_catalog, 3);
            base.Unmarshal(aTran, ref m_dependency, 4);
        }

        /// <summary>
        /// Builds a new command on the transaction, loads the retrieve-all script by Namespace and
        /// RetrieveAllSQL, and lets ExecuteAndConstructArray run it and build the array.
        /// </summary>
        static public msi_sfpcatalog[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }
}
