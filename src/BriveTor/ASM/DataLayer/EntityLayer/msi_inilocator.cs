/*
 * Maps rows of the dbo.msi_inilocator table to objects holding two integer ids, four nullable
 * strings and two nullable integers, field and type. Setters pass their property name to SetProp.
 * ObjectFactory, Marshal and Unmarshal use column positions 0 to 7 in the same order as the
 * BindParams parameters. RetrieveAll fetches rows through the script keyed by Namespace and
 * RetrieveAllSQL, and Hash turns the table's row checksums into one string.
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
    public class msi_inilocator : Entity<msi_inilocator>
    {
        // --- VARS ---
        private Int32 m_inilocator_id;
        private Int32 m_application_id;
        private String m_signature_;
        private String m_filename;
        private String m_section;
        private String m_key;
        /// <summary>
        /// field and type are nullable, so a locator without them keeps null instead of 0.
        /// </summary>
        private int? m_field = default(int?);
        private int? m_type = default(int?);

        // --- STATIC CTOR(S) ---
        static msi_inilocator()
        {
            // The static constructor runs before the first static member access, so RetrieveAll
            // always sees Namespace and RetrieveAllSQL set.
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 13566209;
            RetrieveSQL = 13566465;
            RetrieveAllSQL = 13566721;
            RetrieveByValAndSQL = 13566722;
            RetrieveByValOrSQL = 13566723;
            UpdateSQL = 13566977;
            DeleteSQL = 13567233;
        }

        // --- KEY ID ---
        public override int key_id
        {
            // key_id maps onto inilocator_id, and assigning it goes through that property's
            // SetProp call.
            get { return this.inilocator_id; }
            set { this.inilocator_id = value; }
        }

        #region Attributes

        // --- ATTRIBUTES ---
        [SqlField]
        public Int32 inilocator_id
        {
            get { return this.m_inilocator_id; }
            set { this.m_inilocator_id = value; SetProp("inilocator_id"); }
        }
        [SqlField]
        public Int32 application_id
        {
            get { return this.m_application_id; }
            set { this.m_application_id = value; SetProp("application_id"); }
        }
        [SqlField]
        public String signature_
        {
            get { return this.m_signature_; }
            set { this.m_signature_ = value; SetProp("signature_"); }
        }
        [SqlField]
        public String filename
        {
            get { return this.m_filename; }
            set { this.m_filename = value; SetProp("filename"); }
        }
        [SqlField]
        public String section
        {
            get { return this.m_section; }
            set { this.m_section = value; SetProp("section"); }
        }
        [SqlField]
        public String key
        {
            get { return this.m_key; }
            set { this.m_key = value; SetProp("key"); }
        }
        [SqlField]
        public int? field
        {
            get { return this.m_field; }
            set { this.m_field = value; SetProp("field"); }
        }
        [SqlField]
        public int? type
        {
            get { return this.m_type; }
            set { this.m_type = value; SetProp("type"); }
        }
        #endregion

        #region Class

        // --- CTOR ---
        public msi_inilocator()
            : base()
        {
        }
        #endregion

        #region Clustered

        // --- HASH ---
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // The query averages the row checksums after scaling each by 65536, so that integer
            // AVG keeps 16 fractional bits: checksums 5 and 6 give 5 unscaled but 360448 here.
            // WITH (nolock) reads without taking shared locks.
            String Sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_inilocator] WITH (nolock)";
            aTran.Cmd.CommandText = Sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object hash = aTran.Cmd.ExecuteScalar();
            // AVG over zero rows is NULL, which this method returns as the string "null".
            if (DBNull.Value == hash)
                return "null";
            return (string)hash;
        }
        #endregion

        #region Factories

        // --- FACTORY ---
        protected static new msi_inilocator ObjectFactory(object[] aValues)
        {
            // The two ids are cast without a DBNull check and throw InvalidCastException on null;
            // field and type are unboxed to int? and become null on DBNull.
            return new msi_inilocator
            {
                inilocator_id = (Int32)aValues[0],
                application_id = (Int32)aValues[1],
                signature_ = (aValues[2] == DBNull.Value) ? null : (String)aValues[2],
                filename = (aValues[3] == DBNull.Value) ? null : (String)aValues[3],
                section = (aValues[4] == DBNull.Value) ? null : (String)aValues[4],
                key = (aValues[5] == DBNull.Value) ? null : (String)aValues[5],
                field = (aValues[6] == DBNull.Value) ? (int?)null : (int?)aValues[6],
                type = (aValues[7] == DBNull.Value) ? (int?)null : (int?)aValues[7],
            };
        }
        #endregion

        #region IEntity Members

        protected static new void BindParams(Transaction aTran)
        {
            // Here @section is sized 512, while @filename and @key are sized 1024; the integer
            // parameters pass size 0.
            EntityBase.BindParam(aTran, "@inilocator_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@signature_", DbType.String, 512);
            EntityBase.BindParam(aTran, "@filename", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@section", DbType.String, 512);
            EntityBase.BindParam(aTran, "@key", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@field", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@type", DbType.Int32, 0);
        }

        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.inilocator_id);
            Marshal(aTran, 1, this.application_id);
            Marshal(aTran, 2, this.signature_);
            Marshal(aTran, 3, this.filename);
            Marshal(aTran, 4, this.section);
            Marshal(aTran, 5, this.key);
            Marshal(aTran, 6, this.field);
            Marshal(aTran, 7, this.type);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            // Writing through ref to the backing fields bypasses the setters, so SetProp is not
            // called for any of these eight columns.
            Unmarshal(aTran, ref this.m_inilocator_id, 0);
            Unmarshal(aTran, ref this.m_application_id, 1);
            Unmarshal(aTran, ref this.m_signature_, 2);
            Unmarshal(aTran, ref this.m_filename, 3);
            Unmarshal(aTran, ref this.m_section, 4);
            Unmarshal(aTran, ref this.m_key, 5);
            Unmarshal(aTran, ref this.m_field, 6);
            Unmarshal(aTran, ref this.m_type, 7);
        }

        #endregion

        public static msi_inilocator[] RetrieveAll(Transaction aTran)
        {
            // A new command from the provider factory replaces aTran.Cmd, then the script for
            // RetrieveAllSQL is loaded and its rows are built into an array.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }


}
