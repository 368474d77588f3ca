/*
 * Maps rows of the dbo.msi_ice_profile table to objects that hold two integer ids and two nullable
 * strings. Each property setter stores its value and passes the property's name to SetProp. Rows
 * come in as an object array through ObjectFactory or through Unmarshal, and go out through
 * Marshal. All three use column positions 0 to 3, in the same order as the parameters declared in
 * BindParams. RetrieveAll runs a script looked up by the ids set in the static constructor, while
 * Hash runs its own inline query over the whole table.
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
    public class msi_ice_profile : Entity<msi_ice_profile>
    {
        // --- VARS ---
        private Int32 m_ice_profile_id;
        private Int32 m_application_id;
        private String m_name;
        private String m_description;

        // --- STATIC CTOR(S) ---
        static msi_ice_profile()
        {
            // A static constructor runs before any static member of the class is used, so
            // RetrieveAll always finds Namespace and RetrieveAllSQL already set; of these ids,
            // only RetrieveAllSQL is read in this file.
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 13369601;
            RetrieveSQL = 13369857;
            RetrieveAllSQL = 13370113;
            RetrieveByValAndSQL = 13370114;
            RetrieveByValOrSQL = 13370115;
            UpdateSQL = 13370369;
            DeleteSQL = 13370625;
        }

        // --- KEY ID ---
        public override int key_id
        {
            // key_id forwards to ice_profile_id in both directions, so setting it also goes
            // through that setter's SetProp call.
            get { return this.ice_profile_id; }
            set { this.ice_profile_id = value; }
        }

        #region Attributes

        // --- ATTRIBUTES ---
        [SqlField]
        public Int32 ice_profile_id
        {
            get { return this.m_ice_profile_id; }
            set { this.m_ice_profile_id = value; SetProp("ice_profile_id"); }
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
        public String description
        {
            get { return this.m_description; }
            set { this.m_description = value; SetProp("description"); }
        }
        #endregion

        #region Class

        // --- CTOR ---
        public msi_ice_profile()
            : base()
        {
        }
        #endregion

        #region Clustered

        // --- HASH ---
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // BINARY_CHECKSUM(*) gives one int per row, and each is widened to BIGINT and
            // multiplied by 0x10000 before AVG, so the integer average keeps 16 bits of fraction:
            // checksums 3 and 4 average to 3 unscaled, but here to (196608 + 262144) / 2 = 229376.
            String Sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_ice_profile] WITH (nolock)";
            aTran.Cmd.CommandText = Sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object hash = aTran.Cmd.ExecuteScalar();
            // On an empty table AVG yields NULL, which arrives as DBNull.Value and is returned as
            // the text "null".
            if (DBNull.Value == hash)
                return "null";
            return (string)hash;
        }
        #endregion

        #region Factories

        // --- FACTORY ---
        protected static new msi_ice_profile ObjectFactory(object[] aValues)
        {
            // Positions 0 and 1 are cast straight to Int32 with no DBNull check, so a null there
            // throws InvalidCastException; the strings map DBNull to null.
            return new msi_ice_profile
            {
                ice_profile_id = (Int32)aValues[0],
                application_id = (Int32)aValues[1],
                name = (aValues[2] == DBNull.Value) ? null : (String)aValues[2],
                description = (aValues[3] == DBNull.Value) ? null : (String)aValues[3],
            };
        }
        #endregion

        #region IEntity Members

        protected static new void BindParams(Transaction aTran)
        {
            EntityBase.BindParam(aTran, "@ice_profile_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@name", DbType.String, 255);
            EntityBase.BindParam(aTran, "@description", DbType.String, 4000);
        }

        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.ice_profile_id);
            Marshal(aTran, 1, this.application_id);
            Marshal(aTran, 2, this.name);
            Marshal(aTran, 3, this.description);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            // Values are written by ref into the backing fields, so the property setters and their
            // SetProp calls do not run here.
            Unmarshal(aTran, ref this.m_ice_profile_id, 0);
            Unmarshal(aTran, ref this.m_application_id, 1);
            Unmarshal(aTran, ref this.m_name, 2);
            Unmarshal(aTran, ref this.m_description, 3);
        }

        #endregion

        public static msi_ice_profile[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }


}
