/*
 * Maps rows of the dbo.msi_icon table to objects holding an icon id, an application id, a nullable
 * name and a nullable byte array. Setters record the changed property through SetProp.
 * ObjectFactory, Marshal and Unmarshal all address the columns by positions 0 to 3, matching the
 * order of the parameters in BindParams. RetrieveAll executes the script keyed by Namespace and
 * RetrieveAllSQL, and Hash reduces the table to a single checksum string.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    #region Using Directives
    using System;
    using System.Data;

    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.DataLayer.Common;
    #endregion

    [Serializable]
    // --- SYSTEM (TABLE) ---
    public class msi_icon : Entity<msi_icon>
    {
        // --- VARS ---
        private Int32 m_icon_id;
        private Int32 m_application_id;
        private String m_name;
        private byte[] m_data;

        // --- STATIC CTOR(S) ---
        static msi_icon()
        {
            // These assignments complete before any static member of msi_icon is first used, so
            // RetrieveAll can rely on them.
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 13435137;
            RetrieveSQL = 13435393;
            RetrieveAllSQL = 13435649;
            RetrieveByValAndSQL = 13435650;
            RetrieveByValOrSQL = 13435651;
            UpdateSQL = 13435905;
            DeleteSQL = 13436161;
        }

        // --- KEY ID ---
        public override int key_id
        {
            // key_id reads and writes icon_id, so assigning it raises the icon_id SetProp call.
            get { return this.icon_id; }
            set { this.icon_id = value; }
        }

        #region Attributes

        // --- ATTRIBUTES ---
        [SqlField]
        public Int32 icon_id
        {
            get { return this.m_icon_id; }
            set { this.m_icon_id = value; SetProp("icon_id"); }
        }
        [SqlField]
        public Int32 application_id
        {
            get { return this.m_application_id; }
            set { this.m_application_id = value; SetProp("application_id"); }
        }
        [SqlField]
        public String name
        {
            get { return this.m_name; }
            set { this.m_name = value; SetProp("name"); }
        }
        [SqlField]
        public byte[] data
        {
            get { return this.m_data; }
            set { this.m_data = value; SetProp("data"); }
        }
        #endregion

        #region Class

        // --- CTOR ---
        public msi_icon()
            : base()
        {
        }
        #endregion

        #region Clustered

        // --- HASH ---
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each row checksum is multiplied by 65536 before averaging so that integer AVG keeps
            // part of the fraction: checksums -1 and 2 average to 0 unscaled, but here to (-65536
            // + 131072) / 2 = 32768; WITH (nolock) reads without taking shared locks.
            String Sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_icon] WITH (nolock)";
            aTran.Cmd.CommandText = Sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object hash = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG return NULL, seen here as DBNull.Value and reported as
            // "null".
            if (DBNull.Value == hash)
                return "null";
            return (string)hash;
        }
        #endregion

        #region Factories

        // --- FACTORY ---
        protected static new msi_icon ObjectFactory(object[] aValues)
        {
            // The ids are cast directly and throw InvalidCastException if DBNull; name and data
            // become null when their column is DBNull.
            return new msi_icon
            {
                icon_id = (Int32)aValues[0],
                application_id = (Int32)aValues[1],
                name = (aValues[2] == DBNull.Value) ? null : (String)aValues[2],
                data = (aValues[3] == DBNull.Value) ? null : (byte[])aValues[3],
            };
        }
        #endregion

        #region IEntity Members

        protected static new void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@icon_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@name", DbType.String, 512);
            // The byte array is bound as DbType.Binary with size Int32.MaxValue, whereas the
            // string parameter above has a fixed size of 512.
            EntityBase.BindParam(aTran, "@data", DbType.Binary, Int32.MaxValue);
        }

        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.icon_id);
            Marshal(aTran, 1, this.application_id);
            Marshal(aTran, 2, this.name);
            Marshal(aTran, 3, this.data);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            Unmarshal(aTran, ref this.m_icon_id, 0);
            Unmarshal(aTran, ref this.m_application_id, 1);
            Unmarshal(aTran, ref this.m_name, 2);
            Unmarshal(aTran, ref this.m_data, 3);
        }

        #endregion

        public static msi_icon[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }


}
