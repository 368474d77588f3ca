/*
 * Maps rows of dbo.msi_verb, seven columns indexed 0 to 6, to msi_verb objects and back.
 * ObjectFactory builds an object from a positional value array through the setters. Unmarshal
 * reads the same indices into the backing fields, and Marshal and BindParams send and declare them
 * in the same order. The static constructor fixes the script namespace and keys that RetrieveAll
 * uses to look up its query text. Hash condenses the table into one checksum-based string.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using System;
    using System.Data;
    using System.Data.Common;
    
    
    /// <summary>
    /// ADO.NET Entity Class for the msi_verb table.
    /// </summary>
    [Serializable()]
    public class msi_verb : Entity<msi_verb> {
        /// <summary>
        /// Primary key at index 0, also reachable as key_id.
        /// </summary>
        private int m_verb_id;
        private int m_application_id;
        private string m_extension_;
        private string m_verb;
        /// <summary>
        /// The only nullable int column here; it is empty when the database value is NULL.
        /// </summary>
        private System.Nullable<int> m_sequence = null;
        private string m_command;
        private string m_argument;
        
        /// <summary>
        /// Executes once before the first use of msi_verb, so the script namespace and keys are set
        /// before RetrieveAll reads them.
        /// </summary>
        static msi_verb() {
            // Set the Namespace.
            msi_verb.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
            // Set the SQL Script.
            msi_verb.CreateSQL = 17236225;
            msi_verb.RetrieveSQL = 17236481;
            msi_verb.RetrieveAllSQL = 17236737;
            msi_verb.RetrieveByValAndSQL = 17236738;
            msi_verb.RetrieveByValOrSQL = 17236739;
            msi_verb.UpdateSQL = 17236993;
            msi_verb.DeleteSQL = 17237249;
        }
        
        /// <summary>
        /// Forwards to verb_id, so a write through key_id records SetProp("verb_id").
        /// </summary>
        public override int key_id {
            get {
                return this.verb_id;
            }
            set {
                this.verb_id = value;
            }
        }
        
        /// <summary>
        /// The setter always calls SetProp after storing the value, even if the value is the same
        /// as before.
        /// </summary>
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public int verb_id {
            get {
                return this.m_verb_id;
            }
            set {
                this.m_verb_id = value;
                this.SetProp("verb_id");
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
        public string extension_ {
            get {
                return this.m_extension_;
            }
            set {
                this.m_extension_ = value;
                this.SetProp("extension_");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string verb {
            get {
                return this.m_verb;
            }
            set {
                this.m_verb = value;
                this.SetProp("verb");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public System.Nullable<int> sequence {
            get {
                return this.m_sequence;
            }
            set {
                this.m_sequence = value;
                this.SetProp("sequence");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string command {
            get {
                return this.m_command;
            }
            set {
                this.m_command = value;
                this.SetProp("command");
            }
        }
        
        [BriveTor.ASM.DataLayer.BaseLayer.SqlField()]
        public string argument {
            get {
                return this.m_argument;
            }
            set {
                this.m_argument = value;
                this.SetProp("argument");
            }
        }
        
        /// <summary>
        /// Constructor for the msi_verb class.
        /// </summary>
        public msi_verb() {
        }
        
        /// <summary>
        /// Hash function for the msi_verb class.
        /// </summary>
        public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Execute the Sql Command.
            aTran.CreateCommand();
            // The query multiplies each row's checksum by 65536 and takes an integer average. Two
            // rows with checksums 3 and 4 give (196608 + 262144) / 2 = 229376, returned as
            // "229376". nolock lets the scan include uncommitted rows.
            string t_SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_verb] WITH (nolock)";
            aTran.Cmd.CommandText = t_SQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object t_rc = aTran.Cmd.ExecuteScalar();
            // With no rows the average is NULL, reported as DBNull.Value, so the text "null" is
            // returned.
            if (t_rc == DBNull.Value) {
                return "null";
            }
            else {
                return ((string)(t_rc));
            }
        }
        
        /// <summary>
        /// Factory method for the msi_verb class.
        /// </summary>
        protected static msi_verb ObjectFactory(object[] aValues) {
            // Reads seven values by index, 0 to 6. Indices 0 and 1 are cast straight to int and
            // throw on DBNull, while the other columns map DBNull to null or to an empty
            // Nullable<int>.
            msi_verb t_object = new msi_verb();
            t_object.verb_id = ((int)(aValues[0]));
            t_object.application_id = ((int)(aValues[1]));
            t_object.extension_ = ((aValues[2] == DBNull.Value) ? null : ((string)(aValues[2])));
            t_object.verb = ((aValues[3] == DBNull.Value) ? null : ((string)(aValues[3])));
            // A non-DBNull sequence must be a boxed int; any other boxed numeric type makes the
            // unboxing throw.
            t_object.sequence = ((aValues[4] == DBNull.Value) ? new System.Nullable<int>() : new System.Nullable<int>(((int)(aValues[4]))));
            t_object.command = ((aValues[5] == DBNull.Value) ? null : ((string)(aValues[5])));
            t_object.argument = ((aValues[6] == DBNull.Value) ? null : ((string)(aValues[6])));
            return t_object;
        }
        
        /// <summary>
        /// Bind params method.
        /// </summary>
        protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Parameter order follows the column indices. extension_, command and argument are
            // sized 1024, verb 512, and the Int32 parameters 0.
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_verb>.BindParam(aTran, "@verb_id", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_verb>.BindParam(aTran, "@application_id", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_verb>.BindParam(aTran, "@extension_", DbType.String, 1024);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_verb>.BindParam(aTran, "@verb", DbType.String, 512);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_verb>.BindParam(aTran, "@sequence", DbType.Int32, 0);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_verb>.BindParam(aTran, "@command", DbType.String, 1024);
            BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_verb>.BindParam(aTran, "@argument", DbType.String, 1024);
        }
        
        /// <summary>
        /// Marshal object to database.
        /// </summary>
        protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Passes each property with its index. These indices must match BindParams and
            // ObjectFactory for values to reach the right parameters.
            base.Marshal(aTran, 0, this.verb_id);
            base.Marshal(aTran, 1, this.application_id);
            base.Marshal(aTran, 2, this.extension_);
            base.Marshal(aTran, 3, this.verb);
            base.Marshal(aTran, 4, this.sequence);
            base.Marshal(aTran, 5, this.command);
            base.Marshal(aTran, 6, this.argument);
        }
        
        /// <summary>
        /// Unmarshal object from the database.
        /// </summary>
        protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Fills the fields by ref, bypassing the setters, so no SetProp calls occur while
            // reading through this path.
            base.Unmarshal(aTran, ref this.m_verb_id, 0);
            base.Unmarshal(aTran, ref this.m_application_id, 1);
            base.Unmarshal(aTran, ref this.m_extension_, 2);
            base.Unmarshal(aTran, ref this.m_verb, 3);
            base.Unmarshal(aTran, ref this.m_sequence, 4);
            base.Unmarshal(aTran, ref this.m_command, 5);
            base.Unmarshal(aTran, ref this.m_argument, 6);
        }
        
        /// <summary>
        /// Replaces aTran.Cmd with a fresh provider command, takes its text from the script under
        /// RetrieveAllSQL, and returns the msi_verb array that ExecuteAndConstructArray builds.
        /// </summary>
        public static msi_verb[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran) {
            // Construct the DbCommand.
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(BriveTor.ASM.DataLayer.EntityLayer.msi_verb.Namespace, BriveTor.ASM.DataLayer.EntityLayer.msi_verb.RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            // Execute and populate the objects.
            return BriveTor.ASM.DataLayer.BaseLayer.Entity<BriveTor.ASM.DataLayer.EntityLayer.msi_verb>.ExecuteAndConstructArray(aTran);
        }
    }
}
