/*
 * Maps rows of dbo.msi_uitext, four columns from uitext_id to text, to msi_uitext objects and back
 * using the same positional scheme. ObjectFactory builds an object from a value array through the
 * setters, and Unmarshal fills the fields directly. Marshal and BindParams send and declare the
 * columns in index order 0 to 3. The static constructor sets the script namespace and keys that
 * RetrieveAll uses to fetch its query, and Hash reduces the table to one checksum string.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using System;
    using System.Data;
    using System.Data.Common;
    
    
    /// <summary>
    /// ADO.NET Entity Class for the msi_uitext table.
    /// </summary>
    [Serializable()]
    public class msi_uitext : Entity<msi_uitext> {
        /// <summary>
        /// Primary key at index 0, also exposed through key_id.
        /// </summary>
        private int m_uitext_id;
        private int m_application_id;
        private string m_key;
        private string m_text;
        
        /// <summary>
        /// Assigned once before the type is first used. RetrieveAll relies on RetrieveAllSQL and
        /// Namespace being set here.
        /// </summary>
        static msi_uitext() {
            // Set the Namespace.
            msi_uitext.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            // Set the SQL Script.
            msi_uitext.CreateSQL = 17105153;
            msi_uitext.RetrieveSQL = 17105409;
            msi_uitext.RetrieveAllSQL = 17105665;
            msi_uitext.RetrieveByValAndSQL = 17105666;
            msi_uitext.RetrieveByValOrSQL = 17105667;
            msi_uitext.UpdateSQL = 17105921;
            msi_uitext.DeleteSQL = 17106177;
        }
        
        /// <summary>
        /// Forwards to uitext_id, so writing key_id also records SetProp("uitext_id").
        /// </summary>
        public override int key_id {
            get {
                return this.uitext_id;
            }
            set {
                this.uitext_id = value;
            }
        }
        
        /// <summary>
        /// The setter calls SetProp unconditionally after storing the value, even when the value is
        /// unchanged.
        /// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public int uitext_id {
            get {
                return this.m_uitext_id;
            }
            set {
                this.m_uitext_id = value;
                this.SetProp("uitext_id");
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
        public string key {
            get {
                return this.m_key;
            }
            set {
                this.m_key = value;
                this.SetProp("key");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string text {
            get {
                return this.m_text;
            }
            set {
                this.m_text = value;
                this.SetProp("text");
            }
        }
        
        /// <summary>
        /// Constructor for the msi_uitext class.
        /// </summary>
        public msi_uitext() {
        }
        
        /// <summary>
        /// Hash function for the msi_uitext class.
        /// </summary>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Execute the Sql Command.
            aTran.CreateCommand();
            // Each row's BINARY_CHECKSUM is scaled by 65536 and the results are averaged as an
            // integer, then returned as text. For example, a table with one row whose checksum is
            // -4 gives "-262144".
            string t_SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_uitext] WITH (nolock)";
            aTran.Cmd.CommandText = t_SQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object t_rc = aTran.Cmd.ExecuteScalar();
            // An empty table makes AVG return NULL, so the method returns the text "null" instead
            // of casting DBNull.
            if (t_rc == DBNull.Value) {
                return "null";
            }
            else {
                return ((string)(t_rc));
            }
        }
        
        /// <summary>
        /// Factory method for the msi_uitext class.
        /// </summary>
        protected static msi_uitext ObjectFactory(object[] aValues) {
            // Indices 0 and 1 are cast directly to int, so a DBNull in either throws. Indices 2
            // and 3 become null when they are DBNull.
            msi_uitext t_object = new msi_uitext();
            t_object.uitext_id = ((int)(aValues[0]));
            t_object.application_id = ((int)(aValues[1]));
            t_object.key = ((aValues[2] == DBNull.Value) ? null : ((string)(aValues[2])));
            t_object.text = ((aValues[3] == DBNull.Value) ? null : ((string)(aValues[3])));
            return t_object;
        }
        
        /// <summary>
        /// Bind params method.
        /// </summary>
        protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Parameter order matches the indices used by ObjectFactory, Marshal and Unmarshal.
            // text is sized 1024 and key 512.
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_uitext>.BindParam(aTran, "@uitext_id", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_uitext>.BindParam(aTran, "@application_id", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_uitext>.BindParam(aTran, "@key", DbType.String, 512);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_uitext>.BindParam(aTran, "@text", DbType.String, 1024);
        }
        
        /// <summary>
        /// Marshal object to database.
        /// </summary>
        protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Sends the four properties by column index. Keep these indices in step with
            // BindParams when columns change.
            base.Marshal(aTran, 0, this.uitext_id);
            base.Marshal(aTran, 1, this.application_id);
            base.Marshal(aTran, 2, this.key);
            base.Marshal(aTran, 3, this.text);
        }
        
        /// <summary>
        /// Unmarshal object from the database.
        /// </summary>
        protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Fills the fields by ref without going through the setters, so no SetProp calls
            // happen on this path.
            base.Unmarshal(aTran, ref this.m_uitext_id, 0);
            base.Unmarshal(aTran, ref this.m_application_id, 1);
            base.Unmarshal(aTran, ref this.m_key, 2);
            base.Unmarshal(aTran, ref this.m_text, 3);
        }
        
        /// <summary>
        /// Replaces aTran.Cmd with a new provider command, loads the text stored under
        /// RetrieveAllSQL in Namespace, and lets ExecuteAndConstructArray build the msi_uitext
        /// array.
        /// </summary>
        public static msi_uitext[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Construct the DbCommand.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(BriveTor.ASM.DataLayer.EntityLayer.msi_uitext.Namespace, BriveTor.ASM.DataLayer.EntityLayer.msi_uitext.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            // Execute and populate the objects.
            return BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_uitext>.ExecuteAndConstructArray(aTran);
        }
    }
}
