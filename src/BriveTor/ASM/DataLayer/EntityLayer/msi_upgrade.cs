/*
 * Maps rows of dbo.msi_upgrade, nine columns indexed 0 to 8, to msi_upgrade objects and back.
 * ObjectFactory turns a positional value array into an object through the property setters.
 * Unmarshal reads the same indices straight into the backing fields, while Marshal and BindParams
 * send and declare the columns in that same order. The static constructor stores the script
 * namespace and keys, and RetrieveAll combines them to fetch its query. Hash returns a single
 * checksum-derived string for the whole table, or "null" when it is empty.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using System;
    using System.Data;
    using System.Data.Common;
    
    
    /// <summary>
    /// ADO.NET Entity Class for the msi_upgrade table.
    /// </summary>
    [Serializable()]
    public class msi_upgrade : Entity<msi_upgrade> {
        /// <summary>
        /// Primary key at index 0; key_id reads and writes it through the upgrade_id property.
        /// </summary>
        private int m_upgrade_id;
        /// <summary>
        /// Non-nullable int at index 1. A DBNull here makes ObjectFactory's direct cast throw.
        /// </summary>
        private int m_application_id;
        private string m_upgradecode;
        private string m_versionmin;
        private string m_versionmax;
        /// <summary>
        /// In this table language is a string column, so DBNull maps to null rather than to an
        /// empty Nullable&lt;int&gt;.
        /// </summary>
        private string m_language;
        /// <summary>
        /// The only nullable int column in this entity. It stays empty until a non-DBNull value is
        /// assigned.
        /// </summary>
        private System.Nullable<int> m_attributes = null;
        private string m_remove;
        private string m_actionproperty;
        
        /// <summary>
        /// Runs once before the first access to msi_upgrade, so RetrieveAll always finds Namespace
        /// and RetrieveAllSQL already assigned.
        /// </summary>
        static msi_upgrade() {
            // Set the Namespace.
            msi_upgrade.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            // Set the SQL Script.
            msi_upgrade.CreateSQL = 17170689;
            msi_upgrade.RetrieveSQL = 17170945;
            msi_upgrade.RetrieveAllSQL = 17171201;
            msi_upgrade.RetrieveByValAndSQL = 17171202;
            msi_upgrade.RetrieveByValOrSQL = 17171203;
            msi_upgrade.UpdateSQL = 17171457;
            msi_upgrade.DeleteSQL = 17171713;
        }
        
        /// <summary>
        /// Overrides the base key accessor by forwarding to upgrade_id. Its setter therefore
        /// records SetProp("upgrade_id").
        /// </summary>
        public override int key_id {
            get {
                return this.upgrade_id;
            }
            set {
                this.upgrade_id = value;
            }
        }
        
        /// <summary>
        /// Each setter stores the value and then calls SetProp with the column name, without
        /// checking whether the value changed.
        /// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public int upgrade_id {
            get {
                return this.m_upgrade_id;
            }
            set {
                this.m_upgrade_id = value;
                this.SetProp("upgrade_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public int application_id {
            get {
                return this.m_application_id;
            }
            set {
                this.m_application_id = value;
                this.SetProp("application_id");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string upgradecode {
            get {
                return this.m_upgradecode;
            }
            set {
                this.m_upgradecode = value;
                this.SetProp("upgradecode");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string versionmin {
            get {
                return this.m_versionmin;
            }
            set {
                this.m_versionmin = value;
                this.SetProp("versionmin");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string versionmax {
            get {
                return this.m_versionmax;
            }
            set {
                this.m_versionmax = value;
                this.SetProp("versionmax");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string language {
            get {
                return this.m_language;
            }
            set {
                this.m_language = value;
                this.SetProp("language");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public System.Nullable<int> attributes {
            get {
                return this.m_attributes;
            }
            set {
                this.m_attributes = value;
                this.SetProp("attributes");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string remove {
            get {
                return this.m_remove;
            }
            set {
                this.m_remove = value;
                this.SetProp("remove");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string actionproperty {
            get {
                return this.m_actionproperty;
            }
            set {
                this.m_actionproperty = value;
                this.SetProp("actionproperty");
            }
        }
        
        /// <summary>
        /// Constructor for the msi_upgrade class.
        /// </summary>
        public msi_upgrade() {
        }
        
        /// <summary>
        /// Hash function for the msi_upgrade class.
        /// </summary>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Execute the Sql Command.
            aTran.CreateCommand();
            // Averages each row's BINARY_CHECKSUM times 65536 as a BIGINT, and integer AVG drops
            // the fraction. For three rows with checksums 1, 1 and 2 the sum is 65536 + 65536 +
            // 131072 = 262144, and 262144 / 3 truncates to 87381, returned as "87381". With
            // nolock, uncommitted rows can be part of the average.
            string t_SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_upgrade] WITH (nolock)";
            aTran.Cmd.CommandText = t_SQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object t_rc = aTran.Cmd.ExecuteScalar();
            // AVG over no rows gives NULL, which arrives as DBNull.Value and is turned into the
            // text "null".
            if (t_rc == DBNull.Value) {
                return "null";
            }
            else {
                // The NVARCHAR cast in the query makes the scalar a string, so this is a plain
                // reference cast.
                return ((string)(t_rc));
            }
        }
        
        /// <summary>
        /// Factory method for the msi_upgrade class.
        /// </summary>
        protected static msi_upgrade ObjectFactory(object[] aValues) {
            // Expects the nine column values in the same index order that Marshal and Unmarshal
            // use. Assigning through the setters means SetProp runs once per column.
            msi_upgrade t_object = new msi_upgrade();
            t_object.upgrade_id = ((int)(aValues[0]));
            t_object.application_id = ((int)(aValues[1]));
            // Each string column maps DBNull to null. Any other value must be a string, or the
            // cast throws InvalidCastException.
            t_object.upgradecode = ((aValues[2] == DBNull.Value) ? null : ((string)(aValues[2])));
            t_object.versionmin = ((aValues[3] == DBNull.Value) ? null : ((string)(aValues[3])));
            t_object.versionmax = ((aValues[4] == DBNull.Value) ? null : ((string)(aValues[4])));
            t_object.language = ((aValues[5] == DBNull.Value) ? null : ((string)(aValues[5])));
            // DBNull becomes an empty Nullable<int>. Any other value must be a boxed int for the
            // unboxing cast to succeed.
            t_object.attributes = ((aValues[6] == DBNull.Value) ? new System.Nullable<int>() : new System.Nullable<int>(((int)(aValues[6]))));
            t_object.remove = ((aValues[7] == DBNull.Value) ? null : ((string)(aValues[7])));
            t_object.actionproperty = ((aValues[8] == DBNull.Value) ? null : ((string)(aValues[8])));
            return t_object;
        }
        
        /// <summary>
        /// Bind params method.
        /// </summary>
        protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Declares the nine parameters in column-index order. The Int32 parameters get size 0,
            // language and remove get 1024, and the other strings get 512.
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.BindParam(aTran, "@upgrade_id", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.BindParam(aTran, "@application_id", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.BindParam(aTran, "@upgradecode", DbType.String, 512);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.BindParam(aTran, "@versionmin", DbType.String, 512);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.BindParam(aTran, "@versionmax", DbType.String, 512);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.BindParam(aTran, "@language", DbType.String, 1024);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.BindParam(aTran, "@attributes", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.BindParam(aTran, "@remove", DbType.String, 1024);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.BindParam(aTran, "@actionproperty", DbType.String, 512);
        }
        
        /// <summary>
        /// Marshal object to database.
        /// </summary>
        protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Marshals by the same indices that BindParams declares. Adding or moving a column
            // means changing ObjectFactory, BindParams, Marshal and Unmarshal together.
            base.Marshal(aTran, 0, this.upgrade_id);
            base.Marshal(aTran, 1, this.application_id);
            base.Marshal(aTran, 2, this.upgradecode);
            base.Marshal(aTran, 3, this.versionmin);
            base.Marshal(aTran, 4, this.versionmax);
            base.Marshal(aTran, 5, this.language);
            base.Marshal(aTran, 6, this.attributes);
            base.Marshal(aTran, 7, this.remove);
            base.Marshal(aTran, 8, this.actionproperty);
        }
        
        /// <summary>
        /// Unmarshal object from the database.
        /// </summary>
        protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Reads into the backing fields by ref, skipping the setters, so no SetProp calls are
            // made here, unlike in ObjectFactory.
            base.Unmarshal(aTran, ref this.m_upgrade_id, 0);
            base.Unmarshal(aTran, ref this.m_application_id, 1);
            base.Unmarshal(aTran, ref this.m_upgradecode, 2);
            base.Unmarshal(aTran, ref this.m_versionmin, 3);
            base.Unmarshal(aTran, ref this.m_versionmax, 4);
            base.Unmarshal(aTran, ref this.m_language, 5);
            base.Unmarshal(aTran, ref this.m_attributes, 6);
            base.Unmarshal(aTran, ref this.m_remove, 7);
            base.Unmarshal(aTran, ref this.m_actionproperty, 8);
        }
        
        /// <summary>
        /// Creates a new command from the provider factory in place of any existing aTran.Cmd, sets
        /// its text from the script stored under RetrieveAllSQL, and returns the array that
        /// ExecuteAndConstructArray builds.
        /// </summary>
        public static msi_upgrade[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Construct the DbCommand.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade.Namespace, BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            // Execute and populate the objects.
            return BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_upgrade>.ExecuteAndConstructArray(aTran);
        }
    }
}
