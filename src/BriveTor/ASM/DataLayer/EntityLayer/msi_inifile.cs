/*
 * Maps rows of the dbo.msi_inifile table to objects with two integer ids, seven nullable strings
 * and a nullable integer action. Each setter stores its value and reports the property name to
 * SetProp. The ten columns sit at positions 0 to 9 in ObjectFactory, Marshal and Unmarshal, in the
 * same order as the parameters in BindParams, so adding or moving a column means changing all four
 * together. RetrieveAll loads rows through a script keyed by the static ids, and Hash fingerprints
 * the table with an inline query.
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
    public class msi_inifile : Entity<msi_inifile>
    {
        // --- VARS ---
        private Int32 m_inifile_id;
        private Int32 m_application_id;
        private String m_inifile;
        private String m_filename;
        private String m_dirproperty;
        private String m_section;
        private String m_key;
        private String m_value;
        /// <summary>
        /// m_action is the only nullable value field, so an action never set stays null rather than
        /// 0.
        /// </summary>
        private int? m_action = default(int?);
        private String m_component_;

        // --- STATIC CTOR(S) ---
        static msi_inifile()
        {
            // The static constructor has run before RetrieveAll can read Namespace and
            // RetrieveAllSQL, so the script lookup always sees these ids.
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 13500673;
            RetrieveSQL = 13500929;
            RetrieveAllSQL = 13501185;
            RetrieveByValAndSQL = 13501186;
            RetrieveByValOrSQL = 13501187;
            UpdateSQL = 13501441;
            DeleteSQL = 13501697;
        }

        // --- KEY ID ---
        public override int key_id
        {
            // key_id is an alias for inifile_id, so setting it also calls SetProp for that
            // property.
            get { return this.inifile_id; }
            set { this.inifile_id = value; }
        }

        #region Attributes

        // --- ATTRIBUTES ---
        [SqlField]
        public Int32 inifile_id
        {
            get { return this.m_inifile_id; }
            set { this.m_inifile_id = value; SetProp("inifile_id"); }
        }
        [SqlField]
        public Int32 application_id
        {
            get { return this.m_application_id; }
            set { this.m_application_id = value; SetProp("application_id"); }
        }
        [SqlField]
        public String inifile
        {
            get { return this.m_inifile; }
            set { this.m_inifile = value; SetProp("inifile"); }
        }
        [SqlField]
        public String filename
        {
            get { return this.m_filename; }
            set { this.m_filename = value; SetProp("filename"); }
        }
        [SqlField]
        public String dirproperty
        {
            get { return this.m_dirproperty; }
            set { this.m_dirproperty = value; SetProp("dirproperty"); }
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
        public String value
        {
            get { return this.m_value; }
            // Inside this setter, value is the setter's implicit parameter, not the property, so
            // the incoming value is stored in m_value.
            set { this.m_value = value; SetProp("value"); }
        }
        [SqlField]
        public int? action
        {
            get { return this.m_action; }
            set { this.m_action = value; SetProp("action"); }
        }
        [SqlField]
        public String component_
        {
            get { return this.m_component_; }
            set { this.m_component_ = value; SetProp("component_"); }
        }
        #endregion

        #region Class

        // --- CTOR ---
        public msi_inifile()
            : base()
        {
        }
        #endregion

        #region Clustered

        // --- HASH ---
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // BINARY_CHECKSUM(*) is scaled by 0x10000 before the integer AVG so that fractional
            // averages still differ: checksums 1 and 2 give 1 unscaled, but (65536 + 131072) / 2 =
            // 98304 here. The result is cast to NVARCHAR(32) and read back as a string.
            String Sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_inifile] WITH (nolock)";
            aTran.Cmd.CommandText = Sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object hash = aTran.Cmd.ExecuteScalar();
            // With no rows, AVG is NULL and the method returns the word "null" instead of a
            // checksum.
            if (DBNull.Value == hash)
                return "null";
            return (string)hash;
        }
        #endregion

        #region Factories

        // --- FACTORY ---
        protected static new msi_inifile ObjectFactory(object[] aValues)
        {
            // In this initializer, value refers to the property of the new object. The ids are
            // cast without a DBNull check and throw on null, while action is unboxed to int? and
            // becomes null on DBNull.
            return new msi_inifile
            {
                inifile_id = (Int32)aValues[0],
                application_id = (Int32)aValues[1],
                inifile = (aValues[2] == DBNull.Value) ? null : (String)aValues[2],
                filename = (aValues[3] == DBNull.Value) ? null : (String)aValues[3],
                dirproperty = (aValues[4] == DBNull.Value) ? null : (String)aValues[4],
                section = (aValues[5] == DBNull.Value) ? null : (String)aValues[5],
                key = (aValues[6] == DBNull.Value) ? null : (String)aValues[6],
                value = (aValues[7] == DBNull.Value) ? null : (String)aValues[7],
                action = (aValues[8] == DBNull.Value) ? (int?)null : (int?)aValues[8],
                component_ = (aValues[9] == DBNull.Value) ? null : (String)aValues[9],
            };
        }
        #endregion

        #region IEntity Members

        protected static new void BindParams(Transaction aTran)
        {
            // Integer parameters get size 0; the string sizes range from 128 for @section to 4000
            // for @value, and the order matches positions 0 to 9.
            EntityBase.BindParam(aTran, "@inifile_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@inifile", DbType.String, 512);
            EntityBase.BindParam(aTran, "@filename", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@dirproperty", DbType.String, 512);
            EntityBase.BindParam(aTran, "@section", DbType.String, 128);
            EntityBase.BindParam(aTran, "@key", DbType.String, 1024);
            EntityBase.BindParam(aTran, "@value", DbType.String, 4000);
            EntityBase.BindParam(aTran, "@action", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@component_", DbType.String, 512);
        }

        protected override void Marshal(Transaction aTran)
        {
            Marshal(aTran, 0, this.inifile_id);
            Marshal(aTran, 1, this.application_id);
            Marshal(aTran, 2, this.inifile);
            Marshal(aTran, 3, this.filename);
            Marshal(aTran, 4, this.dirproperty);
            Marshal(aTran, 5, this.section);
            Marshal(aTran, 6, this.key);
            Marshal(aTran, 7, this.value);
            Marshal(aTran, 8, this.action);
            Marshal(aTran, 9, this.component_);
        }

        protected override void Unmarshal(Transaction aTran)
        {
            // Filling the fields by ref skips the property setters, so no SetProp call is made for
            // these columns.
            Unmarshal(aTran, ref this.m_inifile_id, 0);
            Unmarshal(aTran, ref this.m_application_id, 1);
            Unmarshal(aTran, ref this.m_inifile, 2);
            Unmarshal(aTran, ref this.m_filename, 3);
            Unmarshal(aTran, ref this.m_dirproperty, 4);
            Unmarshal(aTran, ref this.m_section, 5);
            Unmarshal(aTran, ref this.m_key, 6);
            Unmarshal(aTran, ref this.m_value, 7);
            Unmarshal(aTran, ref this.m_action, 8);
            Unmarshal(aTran, ref this.m_component_, 9);
        }

        #endregion

        public static msi_inifile[] RetrieveAll(Transaction aTran)
        {
            // aTran.Cmd is replaced with a new provider command before the RetrieveAll script text
            // is loaded and executed.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            return ExecuteAndConstructArray(aTran);
        }
    }


}
