/*
 * Maps rows of the dbo.msi_typelib table to msi_typelib objects and back, with one property per
 * column. A row arrives in one of two ways: ObjectFactory turns a positional value array into a
 * new object through the property setters, or Unmarshal writes straight into the backing fields.
 * Marshal sends the properties out by the same column indices, and BindParams declares the
 * parameters in that order. The static constructor records a script namespace and numeric script
 * keys, which RetrieveAll uses to fetch the query text for reading rows. Hash asks the server for
 * one checksum-based string that summarises the whole table.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using System;
    using System.Data;
    using System.Data.Common;
    
    
    /// <summary>
    /// ADO.NET Entity Class for the msi_typelib table.
    /// </summary>
    [Serializable()]
    public class msi_typelib : Entity<msi_typelib> {
        /// <summary>
        /// Primary key value. key_id reads and writes it through the typelib_id property, and it
        /// sits at index 0 in every positional method below.
        /// </summary>
        private int m_typelib_id;
        /// <summary>
        /// Non-nullable, like the key. ObjectFactory casts index 1 straight to int, so a DBNull
        /// there throws InvalidCastException rather than becoming zero.
        /// </summary>
        private int m_application_id;
        private string m_libid;
        /// <summary>
        /// The nullable int fields start out empty. ObjectFactory also leaves them empty when the
        /// column value is DBNull, which is how a database NULL is held in this object.
        /// </summary>
        private System.Nullable<int> m_language = null;
        private string m_component_;
        private System.Nullable<int> m_version = null;
        private string m_description;
        private string m_directory_;
        private string m_feature_;
        private System.Nullable<int> m_cost = null;
        
        /// <summary>
        /// Runs once, before the first use of msi_typelib, so every static method below sees these
        /// values already set. The numeric keys are paired with Namespace when looking up SQL text,
        /// as RetrieveAll does with RetrieveAllSQL.
        /// </summary>
        static msi_typelib() {
            // Set the Namespace.
            msi_typelib.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            // Set the SQL Script.
            msi_typelib.CreateSQL = 17039617;
            msi_typelib.RetrieveSQL = 17039873;
            msi_typelib.RetrieveAllSQL = 17040129;
            msi_typelib.RetrieveByValAndSQL = 17040130;
            msi_typelib.RetrieveByValOrSQL = 17040131;
            msi_typelib.UpdateSQL = 17040385;
            msi_typelib.DeleteSQL = 17040641;
        }
        
        /// <summary>
        /// Overrides the base key accessor by forwarding to typelib_id. Setting key_id therefore
        /// also calls SetProp("typelib_id"); there is no separate "key_id" entry.
        /// </summary>
        public override int key_id {
            get {
                return this.typelib_id;
            }
            set {
                this.typelib_id = value;
            }
        }
        
        /// <summary>
        /// Each setter stores the value and then calls SetProp with the column name. The setters
        /// never compare the old and new values, so assigning an unchanged value still calls
        /// SetProp.
        /// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public int typelib_id {
            get {
                return this.m_typelib_id;
            }
            set {
                this.m_typelib_id = value;
                this.SetProp("typelib_id");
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
        public string libid {
            get {
                return this.m_libid;
            }
            set {
                this.m_libid = value;
                this.SetProp("libid");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public System.Nullable<int> language {
            get {
                return this.m_language;
            }
            set {
                this.m_language = value;
                this.SetProp("language");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string component_ {
            get {
                return this.m_component_;
            }
            set {
                this.m_component_ = value;
                this.SetProp("component_");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public System.Nullable<int> version {
            get {
                return this.m_version;
            }
            set {
                this.m_version = value;
                this.SetProp("version");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string description {
            get {
                return this.m_description;
            }
            set {
                this.m_description = value;
                this.SetProp("description");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string directory_ {
            get {
                return this.m_directory_;
            }
            set {
                this.m_directory_ = value;
                this.SetProp("directory_");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string feature_ {
            get {
                return this.m_feature_;
            }
            set {
                this.m_feature_ = value;
                this.SetProp("feature_");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public System.Nullable<int> cost {
            get {
                return this.m_cost;
            }
            set {
                this.m_cost = value;
                this.SetProp("cost");
            }
        }
        
        /// <summary>
        /// Constructor for the msi_typelib class.
        /// </summary>
        public msi_typelib() {
        }
        
        /// <summary>
        /// Hash function for the msi_typelib class.
        /// </summary>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Execute the Sql Command.
            aTran.CreateCommand();
            // BINARY_CHECKSUM(*) gives one int per row over all its columns. Each one is widened
            // to BIGINT and multiplied by 0x10000 (65536) before AVG, which on BIGINT returns an
            // integer. For two rows with checksums 1 and 2 this gives (65536 + 131072) / 2 =
            // 98304, returned as the text "98304". WITH (nolock) reads without taking shared
            // locks, so rows from uncommitted transactions can be included.
            string t_SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_typelib] WITH (nolock)";
            aTran.Cmd.CommandText = t_SQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object t_rc = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which ExecuteScalar reports as DBNull.Value. In
            // that case the literal text "null" is returned, so an empty table still produces a
            // string.
            if (t_rc == DBNull.Value) {
                return "null";
            }
            else {
                // The query casts its result to NVARCHAR, so the scalar arrives as a string and
                // this cast does no numeric conversion.
                return ((string)(t_rc));
            }
        }
        
        /// <summary>
        /// Factory method for the msi_typelib class.
        /// </summary>
        protected static msi_typelib ObjectFactory(object[] aValues) {
            // aValues must hold the ten columns in index order 0 to 9, the same order that
            // BindParams, Marshal and Unmarshal use. Every assignment goes through a property
            // setter, so each column triggers its own SetProp call.
            msi_typelib t_object = new msi_typelib();
            t_object.typelib_id = ((int)(aValues[0]));
            t_object.application_id = ((int)(aValues[1]));
            // String columns map DBNull to null. Any other value must already be a string, or the
            // cast throws.
            t_object.libid = ((aValues[2] == DBNull.Value) ? null : ((string)(aValues[2])));
            // Nullable int columns map DBNull to an empty Nullable<int>. A non-DBNull value must
            // be a boxed int, because unboxing a boxed long or short as int throws
            // InvalidCastException.
            t_object.language = ((aValues[3] == DBNull.Value) ? new System.Nullable<int>() : new System.Nullable<int>(((int)(aValues[3]))));
            t_object.component_ = ((aValues[4] == DBNull.Value) ? null : ((string)(aValues[4])));
            t_object.version = ((aValues[5] == DBNull.Value) ? new System.Nullable<int>() : new System.Nullable<int>(((int)(aValues[5]))));
            t_object.description = ((aValues[6] == DBNull.Value) ? null : ((string)(aValues[6])));
            t_object.directory_ = ((aValues[7] == DBNull.Value) ? null : ((string)(aValues[7])));
            t_object.feature_ = ((aValues[8] == DBNull.Value) ? null : ((string)(aValues[8])));
            t_object.cost = ((aValues[9] == DBNull.Value) ? new System.Nullable<int>() : new System.Nullable<int>(((int)(aValues[9]))));
            return t_object;
        }
        
        /// <summary>
        /// Bind params method.
        /// </summary>
        protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Declares one parameter per column, named after the property with an @ prefix and
            // listed in column-index order. Int32 parameters get size 0 and strings get 512 or
            // 1024; here only description uses 1024.
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@typelib_id", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@application_id", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@libid", DbType.String, 512);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@language", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@component_", DbType.String, 512);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@version", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@description", DbType.String, 1024);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@directory_", DbType.String, 512);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@feature_", DbType.String, 512);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.BindParam(aTran, "@cost", DbType.Int32, 0);
        }
        
        /// <summary>
        /// Marshal object to database.
        /// </summary>
        protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Passes each property value with its column index. These indices line up with
            // BindParams and ObjectFactory, so adding or reordering a column means changing all
            // three together.
            base.Marshal(aTran, 0, this.typelib_id);
            base.Marshal(aTran, 1, this.application_id);
            base.Marshal(aTran, 2, this.libid);
            base.Marshal(aTran, 3, this.language);
            base.Marshal(aTran, 4, this.component_);
            base.Marshal(aTran, 5, this.version);
            base.Marshal(aTran, 6, this.description);
            base.Marshal(aTran, 7, this.directory_);
            base.Marshal(aTran, 8, this.feature_);
            base.Marshal(aTran, 9, this.cost);
        }
        
        /// <summary>
        /// Unmarshal object from the database.
        /// </summary>
        protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Writes by ref into the backing fields and bypasses the setters, so, unlike
            // ObjectFactory, this path makes no SetProp calls while reading.
            base.Unmarshal(aTran, ref this.m_typelib_id, 0);
            base.Unmarshal(aTran, ref this.m_application_id, 1);
            base.Unmarshal(aTran, ref this.m_libid, 2);
            base.Unmarshal(aTran, ref this.m_language, 3);
            base.Unmarshal(aTran, ref this.m_component_, 4);
            base.Unmarshal(aTran, ref this.m_version, 5);
            base.Unmarshal(aTran, ref this.m_description, 6);
            base.Unmarshal(aTran, ref this.m_directory_, 7);
            base.Unmarshal(aTran, ref this.m_feature_, 8);
            base.Unmarshal(aTran, ref this.m_cost, 9);
        }
        
        /// <summary>
        /// Builds a fresh command from the provider factory, replacing whatever aTran.Cmd held,
        /// rather than calling CreateCommand as Hash does. It then resolves the query text from
        /// Namespace and RetrieveAllSQL and hands the command to ExecuteAndConstructArray, which
        /// builds the returned msi_typelib array.
        /// </summary>
        public static msi_typelib[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Construct the DbCommand.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(BriveTor.ASM.DataLayer.EntityLayer.msi_typelib.Namespace, BriveTor.ASM.DataLayer.EntityLayer.msi_typelib.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            // Execute and populate the objects.
            return BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_typelib>.ExecuteAndConstructArray(aTran);
        }
    }
}
