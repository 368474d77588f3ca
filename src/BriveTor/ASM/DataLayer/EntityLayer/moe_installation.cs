/*
 * Maps one row of the moe_installation table to an object whose property setters report each
 * change through SetProp, and adds static helpers that run SQL scripts inside a caller's
 * Transaction. The generic create, retrieve, update and delete work goes through the
 * Entity<moe_installation> base, using the script ids set in the static constructor.
 * ObjectFactory, BindParams, Marshal and Unmarshal all rely on the same fixed column order, 0 to
 * 15. Import code fills instances from SCCM or AD attribute dictionaries and carries over sticky
 * application, fingerprint and grouping ids that GetPersistentData loads, keyed by unique name.
 * The remaining static methods either read DeployedPackage rows through ReadDeployedPackages or
 * run update and delete scripts, and several of them build their SQL text by string replacement.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer {
    using System;
    using System.Data;
	using System.Collections;
	using System.Data.Common;
	using System.Collections.Generic;
	using System.Linq;
    using BriveTor.ASM.DataLayer.BaseLayer;
    using BriveTor.ASM.Common;

    /// <summary>
    /// Serializable entity whose key is the 64-bit installation_id. The int key of the base class
    /// is not supported here.
    /// </summary>
    [System.Serializable]
    public class moe_installation: Entity<moe_installation> {
        private long m_installation_id;
        private string m_deploy_type;
        private long m_entity_id;
        /// <summary>
        /// Nullable backing fields start as null, which stands for a NULL column. ObjectFactory
        /// maps DBNull to null for these same columns.
        /// </summary>
        private bool? m_importable = default(bool?);
        private string m_name;
        private long m_package_id;
        private int? m_sticky_application_id = default(int?);
        private string m_command;
        private int? m_fingerprint_id = default(int?);
        private long? m_flags = default(long?);
        private string m_unique_name;
        private string m_drive_letter;
        private int? m_target_users = default(int?);
        private int? m_target_computers = default(int?);
        private System.Guid? m_grouping_id = default(System.Guid?);
        /// <summary>
        /// Non-nullable byte. ObjectFactory and ReadDeployedPackages read this column with no
        /// DBNull check, so every row must hold a value for it.
        /// </summary>
        private byte m_rationalization_state;

        /// <summary>
        /// Assigns the script namespace and the numeric script ids used by the inherited members.
        /// RetrieveAll shows the lookup: it passes Namespace and RetrieveAllSQL to
        /// SqlScripts.Singleton.GetSqlScript.
        /// </summary>
        static moe_installation() {
            Namespace = SqlScripts.BriveTorNamespace;
            CreateSQL = 9896193;
            RetrieveSQL = 9896449;
            RetrieveAllSQL = 9896705;
            RetrieveByValAndSQL = 9896706;
            RetrieveByValOrSQL = 9896707;
            UpdateSQL = 9896961;
            DeleteSQL = 9897217;
        }

        public moe_installation() {
        }

        /// <summary>
        /// Both accessors throw, because the key does not fit in an int. Callers must use
        /// long_key_id instead.
        /// </summary>
        public override int key_id {
            get {
                throw new System.NotSupportedException();
            }
            set {
               throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Forwards to installation_id, so setting the key through the base class also goes through
        /// SetProp.
        /// </summary>
        public override long long_key_id {
            get {
                return this.installation_id;
            }
            set {
                this.installation_id = value;
            }
        }
        /// <summary>
        /// Each SqlField setter stores the value and then calls SetProp with the property's own
        /// name. These names match the @-parameters declared in BindParams, so a renamed property
        /// must be renamed there as well.
        /// </summary>
        [SqlField]
        public long installation_id {
            get {
                return this.m_installation_id;
            }
            set {
                this.m_installation_id = value;
                this.SetProp("installation_id");
            }
        }

        [SqlField]
        public string deploy_type {
            get {
                return this.m_deploy_type;
            }
            set {
                this.m_deploy_type = value;
                this.SetProp("deploy_type");
            }
        }

        [SqlField]
        public long entity_id {
            get {
                return this.m_entity_id;
            }
            set {
                this.m_entity_id = value;
                this.SetProp("entity_id");
            }
        }

        [SqlField]
        public bool? importable {
            get {
                return this.m_importable;
            }
            set {
                this.m_importable = value;
                this.SetProp("importable");
            }
        }

        [SqlField]
        public string name {
            get {
                return this.m_name;
            }
            set {
                this.m_name = value;
                this.SetProp("name");
            }
        }

        [SqlField]
        public long package_id {
            get {
                return this.m_package_id;
            }
            set {
                this.m_package_id = value;
                this.SetProp("package_id");
            }
        }

        [SqlField]
        public int? sticky_application_id {
            get {
                return this.m_sticky_application_id;
            }
            set {
                this.m_sticky_application_id = value;
                this.SetProp("sticky_application_id");
            }
        }

        [SqlField]
        public string command {
            get {
                return this.m_command;
            }
            set {
                this.m_command = value;
                this.SetProp("command");
            }
        }

        [SqlField]
        public int? fingerprint_id {
            get {
                return this.m_fingerprint_id;
            }
            set {
                this.m_fingerprint_id = value;
                this.SetProp("fingerprint_id");
            }
        }

        [SqlField]
        public long? flags {
            get {
                return this.m_flags;
            }
            set {
                this.m_flags = value;
                this.SetProp("flags");
            }
        }

        [SqlField]
        public string unique_name {
            get {
                return this.m_unique_name;
            }
            set {
                this.m_unique_name = value;
                this.SetProp("unique_name");
            }
        }

        [SqlField]
        public string drive_letter {
            get {
                return this.m_drive_letter;
            }
            set {
                this.m_drive_letter = value;
                this.SetProp("drive_letter");
            }
        }

        [SqlField]
        public int? target_users {
            get {
                return this.m_target_users;
            }
            set {
                this.m_target_users = value;
                this.SetProp("target_users");
            }
        }

        [SqlField]
        public int? target_computers {
            get {
                return this.m_target_computers;
            }
            set {
                this.m_target_computers = value;
                this.SetProp("target_computers");
            }
        }

        [SqlField]
        public System.Guid? grouping_id {
            get {
                return this.m_grouping_id;
            }
            set {
                this.m_grouping_id = value;
                this.SetProp("grouping_id");
            }
        }
        [SqlField]
        public byte rationalization_state {
            get { return m_rationalization_state; }
            set
            {
                m_rationalization_state = value;
                this.SetProp("rationalization_state");
            }
        }

        /// <summary>
        /// Returns a fingerprint of the whole table as text. Each row's BINARY_CHECKSUM is cast to
        /// bigint and multiplied by 0x10000, the products are averaged, and the result is returned
        /// as NVARCHAR. For example, checksums 1 and 3 give (65536 + 196608) / 2 = 131072, which
        /// comes back as "131072". The nolock hint reads without taking shared locks.
        /// </summary>
        public static string Hash(Transaction aTran) {
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_installation] WITH (nolock)";
            aTran.Cmd.CommandText = sql;
            aTran.Cmd.CommandType = CommandType.Text;
            object val = aTran.Cmd.ExecuteScalar();
            // On an empty table AVG yields NULL, which arrives as DBNull; the method then returns
            // the literal string "null" rather than a null reference.
            if (DBNull.Value == val) return "null";
            return (string)val;
        }

        /// <summary>
        /// Builds an instance from one row's values, indexed in column order 0 to 15. It assigns
        /// through the property setters, so every field is also reported to SetProp. Indexes 0, 2,
        /// 4, 5 and 15 (installation_id, entity_id, name, package_id and rationalization_state) are
        /// cast with no DBNull check, so those columns must be non-null.
        /// </summary>
        protected static moe_installation ObjectFactory(object[] aValues){
            moe_installation o = new moe_installation();
            o.installation_id = (long)aValues[0];
            o.deploy_type = (aValues[1]==DBNull.Value)?null:(string)aValues[1];
            o.entity_id = (long)aValues[2];
            // Nullable value columns first unbox to the exact underlying type and then widen to
            // the nullable type. A boxed value of another type, such as a short for an int column,
            // would fail the cast.
            o.importable = (aValues[3]==DBNull.Value)?null:(bool?)(bool)aValues[3];
            o.name = (string)aValues[4];
            o.package_id = (long)aValues[5];
            o.sticky_application_id = (aValues[6]==DBNull.Value)?null:(int?)(int)aValues[6];
            o.command = (aValues[7]==DBNull.Value)?null:(string)aValues[7];
            o.fingerprint_id = (aValues[8]==DBNull.Value)?null:(int?)(int)aValues[8];
            o.flags = (aValues[9]==DBNull.Value)?null:(long?)(long)aValues[9];
            o.unique_name = (aValues[10]==DBNull.Value)?null:(string)aValues[10];
            o.drive_letter = (aValues[11]==DBNull.Value)?null:(string)aValues[11];
            o.target_users = (aValues[12]==DBNull.Value)?null:(int?)(int)aValues[12];
            o.target_computers = (aValues[13]==DBNull.Value)?null:(int?)(int)aValues[13];
            o.grouping_id = (aValues[14]==DBNull.Value)?null:(System.Guid?)(System.Guid)aValues[14];
            o.rationalization_state = (byte)aValues[15];
            return o;
        }

        /// <summary>
        /// Declares the sixteen command parameters in the same order Marshal fills them. Strings
        /// are declared with size -1 and fixed-width types with size 0.
        /// </summary>
        protected static void BindParams(Transaction aTran){
            EntityBase.BindParam(aTran, "@installation_id", DbType.Int64, 0);
            EntityBase.BindParam(aTran, "@deploy_type", DbType.String, -1);
            EntityBase.BindParam(aTran, "@entity_id", DbType.Int64, 0);
            EntityBase.BindParam(aTran, "@importable", DbType.Boolean, 0);
            EntityBase.BindParam(aTran, "@name", DbType.String, -1);
            EntityBase.BindParam(aTran, "@package_id", DbType.Int64, 0);
            EntityBase.BindParam(aTran, "@sticky_application_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@command", DbType.String, -1);
            EntityBase.BindParam(aTran, "@fingerprint_id", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@flags", DbType.Int64, 0);
            EntityBase.BindParam(aTran, "@unique_name", DbType.String, -1);
            EntityBase.BindParam(aTran, "@drive_letter", DbType.String, -1);
            EntityBase.BindParam(aTran, "@target_users", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@target_computers", DbType.Int32, 0);
            EntityBase.BindParam(aTran, "@grouping_id", DbType.Guid, 0);
            Entity<moe_installation>.BindParam(aTran, "@rationalization_state", DbType.Byte, 0);
        }

        /// <summary>
        /// Writes the current property values into the parameters by position. The indexes must
        /// stay aligned with BindParams and the column order used by ObjectFactory.
        /// </summary>
        protected override void Marshal(Transaction aTran){
            base.Marshal(aTran, 0,  installation_id);
            base.Marshal(aTran, 1,  deploy_type);
            base.Marshal(aTran, 2,  entity_id);
            base.Marshal(aTran, 3,  importable);
            base.Marshal(aTran, 4,  name);
            base.Marshal(aTran, 5,  package_id);
            base.Marshal(aTran, 6,  sticky_application_id);
            base.Marshal(aTran, 7,  command);
            base.Marshal(aTran, 8,  fingerprint_id);
            base.Marshal(aTran, 9,  flags);
            base.Marshal(aTran, 10,  unique_name);
            base.Marshal(aTran, 11,  drive_letter);
            base.Marshal(aTran, 12,  target_users);
            base.Marshal(aTran, 13,  target_computers);
            base.Marshal(aTran, 14,  grouping_id);
            base.Marshal(aTran, 15, rationalization_state);
        }

        /// <summary>
        /// Reads results by position straight into the m_ backing fields through ref. Unlike
        /// ObjectFactory, this does not go through the property setters, so it makes no SetProp
        /// calls.
        /// </summary>
        protected override void Unmarshal(Transaction aTran) {
            base.Unmarshal( aTran, ref this.m_installation_id, 0);
            base.Unmarshal( aTran, ref this.m_deploy_type, 1);
            base.Unmarshal( aTran, ref this.m_entity_id, 2);
            base.Unmarshal( aTran, ref this.m_importable, 3);
            base.Unmarshal( aTran, ref this.m_name, 4);
            base.Unmarshal( aTran, ref this.m_package_id, 5);
            base.Unmarshal( aTran, ref this.m_sticky_application_id, 6);
            base.Unmarshal( aTran, ref this.m_command, 7);
            base.Unmarshal( aTran, ref this.m_fingerprint_id, 8);
            base.Unmarshal( aTran, ref this.m_flags, 9);
            base.Unmarshal( aTran, ref this.m_unique_name, 10);
            base.Unmarshal( aTran, ref this.m_drive_letter, 11);
            base.Unmarshal( aTran, ref this.m_target_users, 12);
            base.Unmarshal( aTran, ref this.m_target_computers, 13);
            base.Unmarshal( aTran, ref this.m_grouping_id, 14);
            base.Unmarshal(aTran, ref this.m_rationalization_state, 15);
        }

            /// <summary>
            /// Replaces aTran.Cmd with a new command from the provider factory and loads the
            /// RetrieveAllSQL script into it. ExecuteAndConstructArray in the base class then runs
            /// the command and builds the array.
            /// </summary>
            public static moe_installation[] RetrieveAll(Transaction aTran) {
                // create Command
                aTran.Cmd = aTran.ProviderFactory.CreateCommand();

                aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
                aTran.Cmd.CommandType = CommandType.Text;
                return ExecuteAndConstructArray(aTran);
            }

        /// <summary>
        /// The three values carried from an earlier import onto a newly built installation with the
        /// same unique name. Each value is null when the stored column was NULL.
        /// </summary>
        public class PersistentData
        {
            public int? StickyApplicationId { get; set; }
            public int? FingerPrintId { get; set; }
            public Guid? GroupingId { get; set; }
        }

        // Returns a dictionary of name/PersistentData - used for mapping external platform objects to previously created BriveTor object
        // from a previous import.
        public static Dictionary<string, PersistentData> GetPersistentData(Transaction transaction, int source_id)
        {
            // Keys are the strings in column 0. The values come from columns 1 to 3: sticky
            // application id, fingerprint id and grouping id.
            var result = new Dictionary<string, PersistentData>();

            using (DbCommand cmd = transaction.CreateCommand())
            {
                // Copy an external unique identifier based off of the other known identifying attributes of the installation
                // i.e. For  SCCM its name/source_path/manufacturer and for AD its name/gpo guid.
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_installation.get_persistent_data.sql");

                // source_id is bound as an Int32 parameter, not spliced into the SQL text.
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@source_id";
                p.DbType = DbType.Int32;
                p.Value = source_id;
                cmd.Parameters.Add(p);

               using (DbDataReader reader = cmd.ExecuteReader())
               {
                while (reader.Read())
                {
                    string unique_name = "";
                    int i = 0;
                    object[] rowValues = new object[reader.FieldCount];
                    reader.GetValues(rowValues);
                    for (i = 2; i < reader.FieldCount; i++)
                    {
                        unique_name += (rowValues[i] is DBNull ? "" : rowValues[i] as string) + "|";
                    }
                    var persistentData = new PersistentData();
                    // A NULL column leaves the matching property at its default of null.
                    if (!reader.IsDBNull(1))
                        persistentData.StickyApplicationId = reader.GetInt32(1);
                    if (!reader.IsDBNull(2))
                        persistentData.FingerPrintId = reader.GetInt32(2);
                    if (!reader.IsDBNull(3))
                        persistentData.GroupingId = reader.GetGuid(3);
                    // Assigns through the indexer, so a key that appears more than once keeps the
                    // values of the last row read. Column 0 is read with GetString, so it must be
                    // non-null.
                    result[reader.GetString(0)] = persistentData;
                }
                reader.Close();
                }
            }
            return result;
        }

        public static void SetStickyApplicationId(Transaction transaction, long install_id, int? app_id)
        {
            using (var cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_installation.set_sticky_application_id.sql");

                DbParameter param = cmd.CreateParameter();
                param.ParameterName = "@install_id";
                param.DbType = System.Data.DbType.Int64;
                param.Value = install_id;
                cmd.Parameters.Add(param);

                param = cmd.CreateParameter();
                param.ParameterName = "@app_id";
                if (app_id.HasValue)
                {
                    param.DbType = System.Data.DbType.Int32;
                    param.Value = app_id.Value;    
                }
                else
                {
                    param.Value = System.DBNull.Value;
                }
                cmd.Parameters.Add(param);

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets the three values that together identify the installation. Each one goes through its
        /// setter and is reported to SetProp.
        /// </summary>
        public void SetIdentifier(long entityId, long packageId, string uniqueName)
        {
            this.entity_id = entityId;
            this.package_id = packageId;
            this.unique_name = uniqueName;
        }

        /// <summary>
        /// Each entry in values maps an attribute name to a list, and only the first element is
        /// used. ProgramName must be present, because indexing a missing key throws
        /// KeyNotFoundException; the other keys are optional.
        /// </summary>
        public void SetSccmInstallationProperties(string uniqueName, Dictionary<string, List<object>> values, Dictionary<string, PersistentData> data)
        {
            this.name = values["ProgramName"][0].ToString();
            this.unique_name = uniqueName;

            if (values.ContainsKey("CommandLine"))
            {
                this.command = values["CommandLine"][0].ToString();
            }

            // Builds the flags from nothing, so a value left over from earlier is not kept.
            // MapDrive is set when bit 0x00100000 of ProgramFlags is clear. For example,
            // ProgramFlags 0x00100000 gives flags 0, and ProgramFlags 0 gives flags 1 (MapDrive).
            var flags = (DeployedPackage.Flag)0;
            if (values.ContainsKey("ProgramFlags"))
            {
                // The stored object must be a boxed long, since unboxing to long accepts only that
                // exact type.
                var programFlags = (long)values["ProgramFlags"][0];
                if ((programFlags & 0x00100000) == 0)
                {
                    flags |= DeployedPackage.Flag.MapDrive;
                }
            }
            // Flags are written even when nothing was set, so an installation with no ProgramFlags
            // entry ends up with 0.
            this.flags = (long)flags;

            if (values.ContainsKey("DriveLetter"))
            {
                // Keeps only the first character, so "Z:" becomes "Z". The value must be a
                // non-empty string, or Substring throws.
                this.drive_letter = ((string)values["DriveLetter"][0]).Substring(0, 1);
            }

            // The ids are carried over only when the unique name is non-empty and matches a key
            // returned by GetPersistentData. Otherwise these three properties keep their current
            // values.
            if (!string.IsNullOrEmpty(this.unique_name) && data.ContainsKey(this.unique_name))
            {
                var persistentData = data[this.unique_name];
                this.sticky_application_id = persistentData.StickyApplicationId;
                this.fingerprint_id = persistentData.FingerPrintId;
                this.grouping_id = persistentData.GroupingId;
            }
        }

        /// <summary>
        /// Reads the first element of each attribute list. PackageName must always be present, and
        /// User must be present whenever a command is built. Flags are reset to 0.
        /// </summary>
        public void SetAdInstallationProperties(string uniqueName, Dictionary<string, List<object>> values, Dictionary<string, PersistentData> data)
        {
            this.name = (string)values["PackageName"][0];
            this.unique_name = uniqueName;
            this.flags = 0;

            string command = null;

            if (values.ContainsKey("MsiScriptName"))
            {
                // Maps A, P and R to a deploy type and an msiexec verb. Any other value, or a
                // missing MsiScriptName, leaves both deploy_type and the local command unset.
                switch ((string)values["MsiScriptName"][0])
                {
                case "A":
                    this.deploy_type = "Assigned";
                    command = "msiexec.exe /i";
                    break;
                case "P":
                    this.deploy_type = "Published";
                    command = "msiexec.exe /i";
                    break;
                case "R":
                    this.deploy_type = "Uninstall";
                    command = "msiexec.exe /x";
                    break;
                }
            }

            // Only a command that already has a verb gets the quoted package path. For example,
            // "A" with MsiFile C:\x.msi gives msiexec.exe /i "C:\x.msi". When there is no verb or
            // no MsiFile, importable is set to false; this method never sets it back to true.
            if (!string.IsNullOrEmpty(command) && values.ContainsKey("MsiFile"))
            {
                command += " \"" + (string)values["MsiFile"][0] + "\"";
            }
            else
            {
                this.importable = false;
            }

            if (!string.IsNullOrEmpty(command))
            {
                // User must be a boxed bool. False appends " /qb- ALLUSERS=1". True appends "
                // /qb-" only when Flags contains FullInstallUI, and otherwise appends nothing.
                // This step runs whenever there is a verb, even if MsiFile was missing.
                if ((bool)values["User"][0] == false)
                {
                    command += " /qb- ALLUSERS=1";
                }
                else if (values.ContainsKey("Flags") && ((string)values["Flags"][0]).Contains("FullInstallUI"))
                {
                    command += " /qb-";
                }
            }

            // Every element of the Transform list must be a string. Each one is followed by a
            // semicolon, so two transforms a.mst and b.mst give TRANSFORMS="a.mst;b.mst;".
            if (!string.IsNullOrEmpty(command) && values.ContainsKey("Transform"))
            {
                command += " TRANSFORMS=\"";
                foreach (string transform in values["Transform"])
                {
                    command += transform + ";";
                }
                command += "\"";
            }

            // The command property is assigned only when a command was built, so an existing value
            // stays otherwise.
            if (!string.IsNullOrEmpty(command))
            {
                this.command = command;
            }

            // Carries over the persistent ids under the same rule as the SCCM path: a non-empty
            // unique name that is a key in data.
            if (!string.IsNullOrEmpty(this.unique_name) && data.ContainsKey(this.unique_name))
            {
                var persistentData = data[this.unique_name];
                this.sticky_application_id = persistentData.StickyApplicationId;
                this.fingerprint_id = persistentData.FingerPrintId;
                this.grouping_id = persistentData.GroupingId;
            }
        }

        /// <summary>
        /// Holds one row from the deployed-package scripts. It is filled by ReadDeployedPackages
        /// and is not tracked by SetProp.
        /// </summary>
        public class DeployedPackage
        {
            /// <summary>
            /// MapDrive is the only flag defined. SetSccmInstallationProperties stores it as a long
            /// in moe_installation.flags, and ReadDeployedPackages casts the stored long back to
            /// this enum.
            /// </summary>
            [System.Flags]
            public enum Flag: long
            {
                MapDrive = 0x1,
            }

            private long _package_id;
            private long _installation_id;
            private string _package;
            private string _installation;
            private string _version;
            private string _source_path;
            private string _manufacturer;
            private string _source;
            private string _source_type;
            private string _instance;
            private string _instance_version;
            private string _command;
            private string _drive_letter;
            private Flag _flags;
            private int? _sticky_application_id;
            private int _targeted_users;
            private int _targeted_computers;
            //
            public long PackageId { get { return _package_id; } set { _package_id = value; } }
            public long InstallationId { get { return _installation_id; } set { _installation_id = value; } }
            public string Package { get { return _package; } set { _package = value; } }
            public string Installation { get { return _installation; } set { _installation = value; } }
            public string Version { get { return _version; } set { _version = value; } }
            public string SourcePath { get { return _source_path; } set { _source_path = value; } }
            public string Manufacturer { get { return _manufacturer; } set { _manufacturer = value; } }
            public string Source { get { return _source; } set { _source = value; } }
            public string SourceType { get { return _source_type; } set { _source_type = value; } }
            public string Instance { get { return _instance; } set { _instance = value; } }
            public string InstanceVersion { get { return _instance_version; } set { _instance_version = value; } }
            public string Command { get { return _command; } set { _command = value; } }
            public string DriveLetter { get { return _drive_letter; } set { _drive_letter = value; } }
            public Flag Flags { get { return _flags; } set { _flags = value; } }
            public int? StickyApplicationId { get { return _sticky_application_id; } set { _sticky_application_id = value; } }
            public string UniqueName { get; set; }
            public int TargetedUsers { get { return _targeted_users; } set { _targeted_users = value; } }
            public int TargetedComputers { get { return _targeted_computers; } set { _targeted_computers = value; } }
            public Guid? GroupingId { get; set; }
            public byte rationalizationState { get; set; }
        };

        /// <summary>
        /// Looks up each column ordinal once by name, so the scripts may return the columns in any
        /// order. Every named column must be present, or GetOrdinal throws. NULL text columns
        /// become null, NULL flags become 0, and NULL target counts become 0. package_id,
        /// installation_id and rationalization_state are read with no null check.
        /// </summary>
        private static List<DeployedPackage> ReadDeployedPackages(DbDataReader reader)
        {
            int i_package_id = reader.GetOrdinal("package_id");
            int i_package = reader.GetOrdinal("package");
            int i_version = reader.GetOrdinal("version");
            int i_source_path = reader.GetOrdinal("source_path");
            int i_manufacturer = reader.GetOrdinal("manufacturer");
            int i_installation_id = reader.GetOrdinal("installation_id");
            int i_installation = reader.GetOrdinal("installation");
            int i_command = reader.GetOrdinal("command");
            int i_drive_letter = reader.GetOrdinal("drive_letter");
            int i_flags = reader.GetOrdinal("flags");
            int i_sticky_application_id = reader.GetOrdinal("sticky_application_id");
            int i_source = reader.GetOrdinal("source");
            int i_instance = reader.GetOrdinal("instance");
            int i_instance_version = reader.GetOrdinal("instance_version");
            int i_source_type = reader.GetOrdinal("source_type");
            int i_target_users = reader.GetOrdinal("target_users");
            int i_target_computers = reader.GetOrdinal("target_computers");
            int i_unique_name = reader.GetOrdinal("unique_name");
            int i_grouping_id = reader.GetOrdinal("grouping_id");
            int i_rationalization_state = reader.GetOrdinal("rationalization_state");

            List<DeployedPackage> packages = new List<DeployedPackage>();
            // Produces one DeployedPackage per row. An empty result gives an empty list.
            while (reader.Read())
            {
                DeployedPackage package = new DeployedPackage();

                package.PackageId = reader.GetInt64(i_package_id);
                package.Package = reader.IsDBNull(i_package) ? null : reader.GetString(i_package);
                package.Version = reader.IsDBNull(i_version) ? null : reader.GetString(i_version);
                package.SourcePath = reader.IsDBNull(i_source_path) ? null : reader.GetString(i_source_path);
                package.Manufacturer = reader.IsDBNull(i_manufacturer) ? null : reader.GetString(i_manufacturer);
                package.InstallationId = reader.GetInt64(i_installation_id);
                package.Installation = reader.IsDBNull(i_installation) ? null : reader.GetString(i_installation);
                package.Command = reader.IsDBNull(i_command) ? null : reader.GetString(i_command);
                package.DriveLetter = reader.IsDBNull(i_drive_letter) ? null : reader.GetString(i_drive_letter);
                package.Flags = (DeployedPackage.Flag)(reader.IsDBNull(i_flags) ? 0 : reader.GetInt64(i_flags));
                package.StickyApplicationId = reader.IsDBNull(i_sticky_application_id) ? null : (int?)reader.GetInt32(i_sticky_application_id);
                package.Source = reader.IsDBNull(i_source) ? null : reader.GetString(i_source);
                package.SourceType = reader.IsDBNull(i_source_type) ? null : reader.GetString(i_source_type);
                package.Instance = reader.IsDBNull(i_instance) ? null : reader.GetString(i_instance);
                package.InstanceVersion = reader.IsDBNull(i_instance_version) ? null : reader.GetString(i_instance_version);
                package.UniqueName = reader.IsDBNull(i_unique_name) ? null : reader.GetString(i_unique_name);
                package.GroupingId = reader.IsDBNull(i_grouping_id) ? (Guid?)null : reader.GetGuid(i_grouping_id);
                package.TargetedComputers = reader.IsDBNull(i_target_computers) ? 0 : reader.GetInt32(i_target_computers);
                package.TargetedUsers = reader.IsDBNull(i_target_users) ? 0 : reader.GetInt32(i_target_users);
                package.rationalizationState = reader.GetByte(i_rationalization_state);
                packages.Add(package);
            }

            // Closes the reader before returning the list. The callers' using blocks dispose it
            // afterwards.
            reader.Close();

            return packages;
        }

        /// <summary>
        /// Loads the get_deployed_packages script and fills its {STICKY_APP_ID_FILTER} placeholder
        /// before running it.
        /// </summary>
        public static List<DeployedPackage> GetDeployedPackages(Transaction transaction, ICollection<int> sticky_app_ids)
        {
            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_installation.get_deployed_packages.sql");

                // A null or empty collection puts in "1=1", which leaves the rows unfiltered.
                // Otherwise the placeholder becomes an IN condition on
                // moe_installation.sticky_application_id, using the text that
                // asm_application.BuildAppIDString returns.
                if (sticky_app_ids == null || sticky_app_ids.Count == 0)
                {
                    cmd.CommandText = cmd.CommandText.Replace("{STICKY_APP_ID_FILTER}", "1=1");
                }
                else
                {
                    cmd.CommandText = cmd.CommandText.Replace("{STICKY_APP_ID_FILTER}", "[moe_installation].[sticky_application_id] IN (" + asm_application.BuildAppIDString(sticky_app_ids) + ")");
                }

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    return ReadDeployedPackages(reader);
                }
            }

        }

        /// <summary>
        /// group_ids must be non-null, since its Length is read first.
        /// </summary>
        public static List<DeployedPackage> GetDeployedPackagesByGroup(Transaction transaction, long[] group_ids)
        {
            // An empty array returns an empty list without running any SQL.
            if(group_ids.Length == 0)
                return new List<DeployedPackage>();

            
            // Joins the ids with commas and no trailing separator, so { 3, 7, 9 } gives "3,7,9".
            // Each element is a long, so the text that replaces <group_ids> holds only digits,
            // minus signs and commas.
            string groupids = "";
            foreach (long l in group_ids)
            {
                if (groupids.Length > 0) groupids += ",";
                groupids += l.ToString();
            }

            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_installation.get_deployed_packages_by_group.sql").Replace("<group_ids>", groupids);

                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    return ReadDeployedPackages(reader);
                }
            }
            
        }

        /// <summary>
        /// Splices source_id into the {SOURCE_ID} placeholder as decimal text instead of binding a
        /// parameter. Because it is an int, the inserted text is only digits and, for negative
        /// values, a leading minus sign.
        /// </summary>
        public static void UpdateUserAndComputerInstallations(Transaction transaction, int source_id)
        {
            using (DbCommand cmd = transaction.CreateCommand())
            {
                string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_installation.update_user_and_computer_installations.sql");
                sql = sql.Replace("{SOURCE_ID}", source_id.ToString());
                cmd.CommandText = sql;
 
                cmd.ExecuteNonQuery();
            }
        }

        public static void UpdateTargetUsersAndComputers(Transaction transaction, int source_id)
        {
            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_installation.update_target_users_and_computers.sql");
                
                DbParameter source_param = cmd.CreateParameter();
                source_param.ParameterName = "@source_id";
                source_param.DbType = System.Data.DbType.Int32;
                source_param.Value = source_id;
                cmd.Parameters.Add(source_param);
 
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Does nothing when either list is empty. Otherwise String.Format fills {0} with entityId,
        /// {1} with the comma-joined package ids and {2} with the comma-joined installation ids.
        /// For example, entity 5, packages [10, 11] and installations [20] give "5", "10,11" and
        /// "20". Any literal braces in the script must be doubled for String.Format.
        /// </summary>
        public static void RemoveRedundantSourceEntityInstallations(Transaction transaction, long entityId, List<long> sourceInstallationIds, List<long> sourcePackageIds)
        {
            if (!sourceInstallationIds.Any() || !sourcePackageIds.Any())
            {
                return;
            }

            using (DbCommand cmd = transaction.CreateCommand())
            {
                cmd.CommandText = String.Format(Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_installation.remove_redundant_installations.sql"),
                    entityId, String.Join(",", sourcePackageIds.Select(id => id.ToString()).ToArray()), String.Join(",", sourceInstallationIds.Select(id => id.ToString()).ToArray()));

                cmd.ExecuteNonQuery();
            }
        }
    }
}
