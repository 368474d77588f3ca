/*
 * Maps one row of the asm_rule_module table to an object and adds module-level queries on top of
 * the generic Entity base class. Each column has a private field and a [SqlField] property whose
 * setter calls SetProp with the column name. Three mapping paths share the same column order, 0 to
 * 20: ObjectFactory builds from a value array, Marshal writes into command parameters and
 * Unmarshal reads back, and that order also has to match the order of BindParams. The install,
 * uninstall and synchronise helpers first read existing rows and match them by guid, then create,
 * update or delete rows. The remaining static methods load SQL from embedded resources or inline
 * text, run it on the Transaction they are given, and return a scalar, a list of ids or a
 * DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;
using System.Text;
using System.Linq;
using System.Threading;
using Version = System.Version;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
    /// <summary>
    /// Marked serializable; every field declared in this class is a value type, a string or a byte
    /// array.
    /// </summary>
    [Serializable()]
    public class asm_rule_module : Entity<asm_rule_module>
    {
        /// <summary>
        /// Exposes rule_module_id as the generic key; setting it goes through the rule_module_id
        /// setter, so SetProp is called for that column too.
        /// </summary>
        public override int key_id
        {
            get { return rule_module_id; }
            set { rule_module_id = value; }
        }

        /// <summary>
        /// Numeric row id; a newly constructed instance holds 0 until it is assigned or read from a
        /// row.
        /// </summary>
        private int m_rule_module_id;
        
        

        /// <summary>
        /// Text identifier. FindByIdentifier, ResolveModuleName and several resource queries match
        /// on it, and BindParams limits it to 128 characters.
        /// </summary>
        private string m_identifier;
        
        
        

        /// <summary>
        /// Bound as binary of up to 512 bytes. InstallRuleModule stores the caller's key here,
        /// while CreateModule and UpdateModule always store an empty array.
        /// </summary>
        private byte[] m_licensekey;
        
        
        

        /// <summary>
        /// The four version fields hold the parts of a System.Version. InstallRuleModule copies
        /// them from its argument, and UninstallRuleModule rebuilds a Version from them to compare.
        /// </summary>
        private int m_version_major;
        
        
        

        private int m_version_minor;
        
        
        

        private int m_version_build;
        
        
        

        private int m_version_revision;
        
        
        

        private bool m_active;
        
        
        

        private string m_release_notes;
        
        
        

        /// <summary>
        /// Starts as the construction time in UTC rather than null. InstallRuleModule never sets
        /// startdate, so a module it creates keeps this value.
        /// </summary>
        private DateTime? m_startdate = DateTime.Now.ToUniversalTime();
        
        
        

        /// <summary>
        /// Like m_startdate, this starts as the UTC construction time and is kept by
        /// InstallRuleModule. The two fields come from separate clock reads, so they can differ by
        /// a few ticks.
        /// </summary>
        private DateTime? m_expiry = DateTime.Now.ToUniversalTime();
        
        
        

        private string m_company;
        
        
        

        /// <summary>
        /// The company, address, install_id and product strings are bound with a limit of 128
        /// characters. name allows 2000 and description has no limit.
        /// </summary>
        private string m_address;
        
        
        

        private string m_install_id;
        
        
        

        private string m_description;
        
        
        

        private string m_name;
        
        
        

        private string m_product;
        
        
        

        /// <summary>
        /// openquery, techpreview and stack are plain flags. When an existing row is synchronised,
        /// UpdateModule keeps openquery from that row instead of taking it from the caller.
        /// </summary>
        private bool m_openquery;
        
        
        

        private bool m_techpreview;
        
        
        

        private bool m_stack;
        

        /// <summary>
        /// Runs once, before the type is first used. It sets the script namespace and the numeric
        /// keys that RetrieveAll, Fill and the base class pass to SqlScripts.Singleton.GetSqlScript
        /// to fetch the SQL text.
        /// </summary>
        static asm_rule_module()
        {
            Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 4915457;
            RetrieveSQL = 4915713;
            RetrieveAllSQL = 4915969;
            RetrieveByValAndSQL = 4915970;
            RetrieveByValOrSQL = 4915971;
            UpdateSQL = 4916225;
            DeleteSQL = 4916481;
        }



        /// <summary>
        /// Each property follows this pattern: store the value in the field, then call SetProp with
        /// the exact column name. A new column needs the same string in SetProp, BindParams and the
        /// scripts.
        /// </summary>
        [SqlField]
        public int rule_module_id
        {
            get { return m_rule_module_id; }
            set { m_rule_module_id = value; this.SetProp("rule_module_id"); }
        }

        
        /// <summary>
        /// The guid is the key that InstallRuleModule, UninstallRuleModule, SynchroniseModule and
        /// FindByGuid match on; the id is not used for that.
        /// </summary>
        [SqlField]        
        public Guid guid
        {
            get { return m_guid; }
            set { m_guid = value; this.SetProp("guid"); }
        }

        
        

        [SqlField]
        public string identifier
        {
            get { return m_identifier; }
            set { m_identifier = value; this.SetProp("identifier"); }
        }

        
        

        /// <summary>
        /// The setter stores the caller's array reference itself, so later changes to that array
        /// show through this property.
        /// </summary>
        [SqlField]
        public byte[] licensekey
        {
            get { return m_licensekey; }
            set { m_licensekey = value; this.SetProp("licensekey"); }
        }

        
        

        [SqlField]
        public int version_major
        {
            get { return m_version_major; }
            set { m_version_major = value; this.SetProp("version_major"); }
        }

        
        

        [SqlField]
        public int version_minor
        {
            get { return m_version_minor; }
            set { m_version_minor = value; this.SetProp("version_minor"); }
        }

        
        

        [SqlField]
        public int version_build
        {
            get { return m_version_build; }
            set { m_version_build = value; this.SetProp("version_build"); }
        }

        
        

        [SqlField]
        public int version_revision
        {
            get { return m_version_revision; }
            set { m_version_revision = value; this.SetProp("version_revision"); }
        }

        
        

        [SqlField]
        public bool active
        {
            get { return m_active; }
            set { m_active = value; this.SetProp("active"); }
        }

        
        

        [SqlField]
        public string release_notes
        {
            get { return m_release_notes; }
            set { m_release_notes = value; this.SetProp("release_notes"); }
        }

        
        

        /// <summary>
        /// Nullable, so a database NULL can be held; ObjectFactory and UpdateDateValue turn DBNull
        /// into null.
        /// </summary>
        [SqlField]
        public DateTime? startdate
        {
            get { return m_startdate; }
            set { m_startdate = value; this.SetProp("startdate"); }
        }

        
        

        [SqlField]
        public DateTime? expiry
        {
            get { return m_expiry; }
            set { m_expiry = value; this.SetProp("expiry"); }
        }

        
        

        [SqlField]
        public string company
        {
            get { return m_company; }
            set { m_company = value; this.SetProp("company"); }
        }

        
        

        [SqlField]
        public string address
        {
            get { return m_address; }
            set { m_address = value; this.SetProp("address"); }
        }

        
        

        [SqlField]
        public string install_id
        {
            get { return m_install_id; }
            set { m_install_id = value; this.SetProp("install_id"); }
        }

        
        

        [SqlField]
        public string description
        {
            get { return m_description; }
            set { m_description = value; this.SetProp("description"); }
        }

        
        

        [SqlField]
        public string name
        {
            get { return m_name; }
            set { m_name = value; this.SetProp("name"); }
        }

        
        

        [SqlField]
        public string product
        {
            get { return m_product; }
            set { m_product = value; this.SetProp("product"); }
        }

        
        

        [SqlField]
        public bool openquery
        {
            get { return m_openquery; }
            set { m_openquery = value; this.SetProp("openquery"); }
        }

        
        

        [SqlField]
        public bool techpreview
        {
            get { return m_techpreview; }
            set { m_techpreview = value; this.SetProp("techpreview"); }
        }

        
        

        [SqlField]
        public bool stack
        {
            get { return m_stack; }
            set { m_stack = value; this.SetProp("stack"); }
        }

        
        

        /// <summary>
        /// Backing field for guid. It is declared apart from the other fields and holds
        /// default(Guid) until a value is assigned.
        /// </summary>
        private Guid m_guid = default(Guid);
        /// <summary>
        /// Parameterless constructor, used by ObjectFactory, the install helpers and object
        /// initializers such as the one in GetModuleID(Guid).
        /// </summary>
        public asm_rule_module() { }
        
        /// <summary>
        /// Returns one string fingerprint for the whole table. BINARY_CHECKSUM runs over every
        /// column of each row, each result is widened to bigint and multiplied by 0x10000, and the
        /// values are averaged and cast to nvarchar(32). Example: a single row with checksum 5
        /// gives 5 × 65536 = 327680, returned as "327680".
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            // The command this call returns is not kept; the next lines set up and run aTran.Cmd.
            aTran.CreateCommand();
            string hashSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule_module] WITH (nolock)";
            aTran.Cmd.CommandText = hashSQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object ret_obj = aTran.Cmd.ExecuteScalar();
            // AVG over an empty table yields NULL, which arrives as DBNull, so the method then
            // returns the literal text "null".
            if (DBNull.Value == ret_obj)
                return "null";
            return (string)ret_obj;
        }

        /// <summary>
        /// Builds an instance from a value array in column order. The int, Guid, byte-array and
        /// bool slots (0–8 and 18–20) are cast directly, so a DBNull there throws
        /// InvalidCastException. The string and date slots turn DBNull into null. Every assignment
        /// goes through a property setter and so calls SetProp.
        /// </summary>
        protected static asm_rule_module ObjectFactory(object[] aValues)
        {
            asm_rule_module temp = new asm_rule_module();
            temp.rule_module_id = (int)aValues[0];
            temp.guid = (System.Guid)aValues[1];
            temp.identifier = (string)aValues[2];
            temp.licensekey = (byte[])aValues[3];
            temp.version_major = (int)aValues[4];
            temp.version_minor = (int)aValues[5];
            temp.version_build = (int)aValues[6];
            temp.version_revision = (int)aValues[7];
            temp.active = (bool)aValues[8];
            temp.release_notes = aValues[9] == DBNull.Value ? null : (string)aValues[9];
            temp.startdate = aValues[10] != DBNull.Value ? (System.DateTime?)aValues[10] : null;
            temp.expiry = aValues[11] != DBNull.Value ? (System.DateTime?)aValues[11] : null;
            temp.company = aValues[12] == DBNull.Value ? null : (string)aValues[12];
            temp.address = aValues[13] == DBNull.Value ? null : (string)aValues[13];
            temp.install_id = aValues[14] == DBNull.Value ? null : (string)aValues[14];
            temp.description = aValues[15] == DBNull.Value ? null : (string)aValues[15];
            temp.name = aValues[16] == DBNull.Value ? null : (string)aValues[16];
            temp.product = aValues[17] == DBNull.Value ? null : (string)aValues[17];
            temp.openquery = (bool)aValues[18];
            temp.techpreview = (bool)aValues[19];
            temp.stack = (bool)aValues[20];
            return temp;
        }

        /// <summary>
        /// Declares one parameter per column with its DbType and size. Size is 0 for fixed-width
        /// types and int.MaxValue for the unbounded release_notes and description columns. The
        /// names must match the @ names in the scripts, and the order matches the Marshal and
        /// Unmarshal indices.
        /// </summary>
        protected static void BindParams(Transaction aTran)
        {

            EntityBase.BindParam(aTran, "@rule_module_id", DbType.Int32, 0);
            
            EntityBase.BindParam(aTran, "@guid", DbType.Guid, 0);
            
            EntityBase.BindParam(aTran, "@identifier", DbType.String, 128);
            
            EntityBase.BindParam(aTran, "@licensekey", DbType.Binary, 512);
            
            EntityBase.BindParam(aTran, "@version_major", DbType.Int32, 0);
            
            EntityBase.BindParam(aTran, "@version_minor", DbType.Int32, 0);
            
            EntityBase.BindParam(aTran, "@version_build", DbType.Int32, 0);
            
            EntityBase.BindParam(aTran, "@version_revision", DbType.Int32, 0);
            
            EntityBase.BindParam(aTran, "@active", DbType.Boolean, 0);
            
            EntityBase.BindParam(aTran, "@release_notes", DbType.String, int.MaxValue);
            
            EntityBase.BindParam(aTran, "@startdate", DbType.DateTime, 0);
            
            EntityBase.BindParam(aTran, "@expiry", DbType.DateTime, 0);
            
            EntityBase.BindParam(aTran, "@company", DbType.String, 128);
            
            EntityBase.BindParam(aTran, "@address", DbType.String, 128);
            
            EntityBase.BindParam(aTran, "@install_id", DbType.String, 128);
            
            EntityBase.BindParam(aTran, "@description", DbType.String, int.MaxValue);
            
            EntityBase.BindParam(aTran, "@name", DbType.String, 2000);
            
            EntityBase.BindParam(aTran, "@product", DbType.String, 128);
            
            EntityBase.BindParam(aTran, "@openquery", DbType.Boolean, 0);
            
            EntityBase.BindParam(aTran, "@techpreview", DbType.Boolean, 0);
            
            EntityBase.BindParam(aTran, "@stack", DbType.Boolean, 0);

            
        }
        
        /// <summary>
        /// Writes each property into the parameter slot given by its index. The index must match
        /// that column's position in BindParams, or values land in the wrong parameter.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, rule_module_id);
            
            base.Marshal(aTran, 1, guid);
            
            base.Marshal(aTran, 2, identifier);
            
            base.Marshal(aTran, 3, licensekey);
            
            base.Marshal(aTran, 4, version_major);
            
            base.Marshal(aTran, 5, version_minor);
            
            base.Marshal(aTran, 6, version_build);
            
            base.Marshal(aTran, 7, version_revision);
            
            base.Marshal(aTran, 8, active);
            
            base.Marshal(aTran, 9, release_notes);
            
            base.Marshal(aTran, 10, startdate);
            
            base.Marshal(aTran, 11, expiry);
            
            base.Marshal(aTran, 12, company);
            
            base.Marshal(aTran, 13, address);
            
            base.Marshal(aTran, 14, install_id);
            
            base.Marshal(aTran, 15, description);
            
            base.Marshal(aTran, 16, name);
            
            base.Marshal(aTran, 17, product);
            
            base.Marshal(aTran, 18, openquery);
            
            base.Marshal(aTran, 19, techpreview);
            
            base.Marshal(aTran, 20, stack);

        }
        /// <summary>
        /// Reads each slot straight into its backing field by ref. This bypasses the property
        /// setters, so SetProp is not called for values loaded this way.
        /// </summary>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_rule_module_id, 0);
            
            base.Unmarshal(aTran, ref m_guid, 1);
            
            base.Unmarshal(aTran, ref m_identifier, 2);
            
            base.Unmarshal(aTran, ref m_licensekey, 3);
            
            base.Unmarshal(aTran, ref m_version_major, 4);
            
            base.Unmarshal(aTran, ref m_version_minor, 5);
            
            base.Unmarshal(aTran, ref m_version_build, 6);
            
            base.Unmarshal(aTran, ref m_version_revision, 7);
            
            base.Unmarshal(aTran, ref m_active, 8);
            
            base.Unmarshal(aTran, ref m_release_notes, 9);
            
            base.Unmarshal(aTran, ref m_startdate, 10);
            
            base.Unmarshal(aTran, ref m_expiry, 11);
            
            base.Unmarshal(aTran, ref m_company, 12);
            
            base.Unmarshal(aTran, ref m_address, 13);
            
            base.Unmarshal(aTran, ref m_install_id, 14);
            
            base.Unmarshal(aTran, ref m_description, 15);
            
            base.Unmarshal(aTran, ref m_name, 16);
            
            base.Unmarshal(aTran, ref m_product, 17);
            
            base.Unmarshal(aTran, ref m_openquery, 18);
            
            base.Unmarshal(aTran, ref m_techpreview, 19);
            
            base.Unmarshal(aTran, ref m_stack, 20);

        }

        /// <summary>
        /// Puts a fresh command from the provider factory into aTran.Cmd, replacing any earlier
        /// one, and loads the RetrieveAllSQL script into it. ExecuteAndConstructArray then runs it
        /// and returns the rows as instances.
        /// </summary>
        public static asm_rule_module[] RetrieveAll(Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;
            
            return ExecuteAndConstructArray(aTran);
        }

        /// <summary>
        /// This function installs a new rule module into the database
        /// if it hasn't been installed yet. If it is already installed then it updates
        /// the key.
        /// </summary>
        public static void InstallRuleModule(Transaction aTran, Guid aGUID, string aName, byte[] aKey, Version aVersion)
        {
            // Reads every row and matches by guid in memory. If several rows share the guid, the
            // loop leaves module set to the last of them.
            asm_rule_module[] ret = asm_rule_module.RetrieveAll(aTran);

            asm_rule_module module = null;

            foreach (asm_rule_module mod in ret)
            {
                if (mod.guid == aGUID)
                    module = mod;
            }

            // No row has this guid, so a new one is created. It is active, has empty release
            // notes, keeps the construction-time startdate and expiry, and leaves the other
            // strings null.
            if (module == null)
            {
                module = new asm_rule_module();
                module.guid = aGUID;
                module.identifier = aName;
                module.licensekey = aKey;
                // A Version built from two parts reports -1 for Build and Revision, and those -1
                // values are stored as they are. Example: new Version(3,2) is saved as 3, 2, -1,
                // -1.
                module.version_major = aVersion.Major;
                module.version_minor = aVersion.Minor;
                module.version_build = aVersion.Build;
                module.version_revision = aVersion.Revision;
                module.active = true;
                module.release_notes = "";
                module.Create(aTran);
            }
            else
            {
                // check if the key changed
                bool same = module.licensekey.Length == aKey.Length;
                for (int i = module.licensekey.Length - 1; same && i >= 0; i--)
                    same = module.licensekey[i] == aKey[i];

                // The existing row is overwritten with the new key and version, set active and
                // given empty release notes. Update runs on every call, whether or not any value
                // changed.
                module.licensekey = aKey;
                module.version_major = aVersion.Major;
                module.version_minor = aVersion.Minor;
                module.version_build = aVersion.Build;
                module.version_revision = aVersion.Revision;
                module.active = true;
                module.release_notes = "";

                module.Update(aTran);
            }
        }

        public static void UninstallRuleModule(Transaction aTran, Guid aGUID, Version aVersion)
        {
            asm_rule_module[] ret = asm_rule_module.RetrieveAll(aTran);

            Version v2;
            foreach (asm_rule_module mod in ret)
            {
                if (aGUID.CompareTo(mod.guid)==0)
                {
                    // The four-argument Version constructor throws ArgumentOutOfRangeException if
                    // any part is negative, so a row stored with -1 parts makes this line throw.
                    v2 = new Version(mod.version_major, mod.version_minor, mod.version_build, mod.version_revision);
                    // Version equality covers all four parts, and undefined parts count as -1. So
                    // new Version(2,1) never equals a row rebuilt as 2.1.0.0.
                    if(aVersion.CompareTo(v2)==0)
                        mod.Delete(aTran);
                }
            }
            
        }


        #region "Extended Functions"

        /// <summary>
        /// Loads the delete script from an embedded resource and puts the identifier in place of
        /// {MODULE_IDENTIFIER}. Single quotes are doubled first, so O'Brien becomes O''Brien inside
        /// a quoted SQL literal. A null identifier throws NullReferenceException at Replace.
        /// </summary>
        public static void DeleteModule(Transaction aTran, string moduleidentifier)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.delete.sql");

            sql = sql.Replace("{MODULE_IDENTIFIER}", moduleidentifier.Replace("'", "''"));

            //execute
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandType = CommandType.Text;
            aTran.Cmd.CommandText = sql;
            // Runs through DbReliableExecutor instead of calling ExecuteNonQuery on the command
            // directly, unlike the other methods here.
            DbReliableExecutor.ExecuteNonQuery(aTran);
        }

        /// <summary>
        /// Looks up the name column for an identifier, passed as a real parameter; null becomes an
        /// empty string. If several rows match, the last row read wins. No match returns "", and a
        /// DBNull name also gives "" through ToString.
        /// </summary>
        public static string ResolveModuleName(Transaction aTran, string moduleidentifier)
        {
            try
            {
            string sql = "select name from [dbo].[asm_rule_module] where identifier = @identifier";
            
            var adapter = aTran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = aTran.CreateCommand();
            adapter.SelectCommand.CommandText = sql;
            DbParameter identifierParam = adapter.SelectCommand.CreateParameter();
            identifierParam.ParameterName = "@identifier";
            identifierParam.Value = moduleidentifier ?? string.Empty;
            adapter.SelectCommand.Parameters.Add(identifierParam);

            DataTable table = new DataTable();
            adapter.Fill(table);

            string t = "";
            foreach (DataRow row in table.Rows)
            {
                t = row["name"].ToString();
            }
            return t;
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception whose message combines the
                // identifier with the original exception's message.
                throw new Exception("Resolving of the Module Name with identifier: " + moduleidentifier + " failed with the following exception: " + e.Message);
            }
        }

        /// <summary>
        /// Loads the by-guid script and puts guid.ToString() in place of {GUID}, which gives the
        /// 36-character hyphenated form. Whatever result set the script returns is filled into a
        /// new DataTable.
        /// </summary>
        public static DataTable SelectTable(Transaction tran, Guid rule_module_guid)
        {
            var adapter = tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = tran.CreateCommand();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.select_rule_module_by_guid.sql");
            adapter.SelectCommand.CommandText = sql.Replace("{GUID}", rule_module_guid.ToString());

            DataTable rule_groups = new DataTable();
            adapter.Fill(rule_groups);
            return rule_groups;
        }

        /// <summary>
        /// Runs the caller's SQL text exactly as given and returns the first result in a DataTable
        /// named "OpenQuerySQL". Any error is rethrown with the original message prefixed.
        /// </summary>
        public static DataTable ExecuteOpenQuerySQL(Transaction aTran, string sql)
        {
            try
            {
                string t = sql;
                var adapter = aTran.ProviderFactory.CreateDataAdapter();
                adapter.SelectCommand = aTran.CreateCommand();
                adapter.SelectCommand.CommandText = t;

                DataTable table = new DataTable("OpenQuerySQL");
                adapter.Fill(table);
                return table;
            }
            catch (Exception e)
            {
                throw new Exception("Executing the SQL failed because of the following exception: " + e.Message);
            }
        }

        /// <summary>
        /// Instance method that queries by this.identifier, with null sent as an empty string. The
        /// out values start as DateTime.MaxValue and an empty string, and they keep those values
        /// when the script returns no usable row.
        /// </summary>
        public void GetLastProcessedData(Transaction tran, out DateTime last_processed, out string username)
        {
            last_processed = DateTime.MaxValue;
            username = string.Empty;

            tran.CreateCommand();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.get_last_processed_date.sql");
            
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;
            DbParameter identifierParam = tran.Cmd.CreateParameter();
            identifierParam.ParameterName = "@identifier";
            identifierParam.Value = this.identifier ?? string.Empty;
            tran.Cmd.Parameters.Add(identifierParam);

           
            using (DbDataReader pok = tran.Cmd.ExecuteReader())
            {
                // NextResult is called before Read, so the first result set is skipped and only
                // the first row of the second one is used. GetDateTime and GetString throw if that
                // row holds NULL in column 0 or 1.
                if (pok.NextResult() && pok.Read())
                {
                    last_processed = pok.GetDateTime(0);
                    username = pok.GetString(1);
                }
            }

            
        }

        /// <summary>
        /// Puts the application id and load time into the %APP_SID% and %DATE_LOADED% placeholders,
        /// then reads int ids from column 0 of the script's second result set. The list comes back
        /// empty if there is no second result set or it has no rows.
        /// </summary>
        public static List<int> GetModulesThatProcessedApp(Transaction tran, int app_sid, DateTime date_loaded)
        {
            tran.CreateCommand();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.get_modules_that_processed_app.sql");
            sql = sql.Replace("%APP_SID%", app_sid.ToString());
            // The "u" format writes the value in the yyyy-MM-dd HH:mm:ssZ pattern without
            // converting it to UTC. A local time therefore appears with a Z suffix but unchanged
            // digits.
            sql = sql.Replace("%DATE_LOADED%", date_loaded.ToString("u"));
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            List<int> values = new List<int>();
            using (DbDataReader reader = tran.Cmd.ExecuteReader())
            {
                if (reader.NextResult())
                { 
                    while (reader.Read())
                    {
                        values.Add(reader.GetInt32(0));
                    }
                }
                return values;
            }        
        }
        #endregion


        #region "Find Methods"

        /// <summary>
        /// Requires identifier to be set, and throws ArgumentException when it is null. The
        /// equality clause goes through ClauseBuilder and LookupWhere, which return every matching
        /// row, possibly none.
        /// </summary>
        public asm_rule_module[] FindByIdentifier(Transaction tr)
        {
            if (identifier == null)
            {
                throw new ArgumentException("Please fill in the identifier field");
            }


            ClauseBuilder cb = new ClauseBuilder(this);
            return LookupWhere(tr, cb.MakeClause("identifier", "=", this.identifier));
        }

        /// <summary>
        /// Returns the id only when exactly one row has this guid. Zero rows or several rows both
        /// give null.
        /// </summary>
        public int? FindByGuid(Transaction tr)
        {
            ClauseBuilder cb = new ClauseBuilder(this);
            asm_rule_module[] result = LookupWhere(tr, cb.MakeClause("guid", "=", guid.ToString()));
            if (result.Length == 1)
            {
                return result[0].rule_module_id;
            }

            return null;
        }

        /// <summary>
        /// Looks up rows by this instance's rule_module_id. A fresh instance has id 0, so it
        /// matches only a row whose id is 0.
        /// </summary>
        public asm_rule_module[] FindByRuleModuleID(Transaction tr)
        {
            ClauseBuilder cb = new ClauseBuilder(this);
            return LookupWhere(tr, cb.MakeClause("rule_module_id", "=", this.rule_module_id));
        }

        /// <summary>
        /// Called during rule installation to locate the Parent Module
        /// </summary>
        public static int GetModuleID(Transaction tran, String identifier)
        {
            asm_rule_module retModule = new asm_rule_module();
            retModule.identifier = identifier;
            retModule.FindByIdentifier(tran);
            asm_rule_module[] result = retModule.FindByIdentifier(tran);
            // Returns the id of the first row found. No match throws "Parent module not found",
            // and a null identifier throws ArgumentException from FindByIdentifier.
            if (result.Length > 0)
            {
                return result[0].rule_module_id;
            }

            throw new Exception("Parent module not found");
        }

        public static int? GetModuleID(Transaction tran, Guid guid)
        {
            // Sets guid through an object initializer and defers to FindByGuid, so both "no row"
            // and "more than one row" come back as null.
            return new asm_rule_module() { guid = guid }.FindByGuid(tran);
        }

        #endregion

        #region "Create"

        /// <summary>
        /// Inserts a new row from the given values with an empty license key, not null. It returns
        /// whatever rule_module_id holds once Create has finished, and SynchroniseModule passes
        /// that value back to its caller.
        /// </summary>
        private static int CreateModule(Transaction tran, string identifier, Guid guid, int version_major, int version_minor, int version_build, int version_revision, bool active, string release_notes, DateTime? startdate, DateTime? expiry, string company, string address, string install_id, string description, string name, string product, bool openquery, bool techpreview, bool stack)
        {

            asm_rule_module am = new asm_rule_module();
            am.guid = guid;
            am.identifier = identifier;
            am.licensekey = new byte[0];
            am.version_major = version_major;
            am.version_minor = version_minor;
            am.version_build = version_build;
            am.version_revision = version_revision;
            am.active = active;
            am.release_notes = release_notes;
            am.startdate = startdate;
            am.expiry = expiry;
            am.company = company;
            am.address = address;
            am.install_id = install_id;
            am.description = description;
            am.name = name;
            am.product = product;
            am.openquery = openquery;
            am.techpreview = techpreview;
            am.stack = stack;
            am.Create(tran);

            return am.rule_module_id;
        }

        #endregion

        #region "Update"

        /// <summary>
        /// Rebuilds an entity from an existing row. It copies id, identifier, active and guid from
        /// the row, replaces licensekey with an empty array, and takes every other column from the
        /// arguments. Update runs only if one of the compared columns differs. Example: if only
        /// name changes from "A" to "B", updateRow becomes true and every column is written.
        /// </summary>
        private static int UpdateModule(Transaction tran, DataRow row, Guid guid, int version_major, int version_minor, int version_build, int version_revision, bool active, string release_notes, DateTime? startdate, DateTime? expiry, string company, string address, string install_id, string description, string name, string product, bool openquery, bool techpreview, bool stack)
        {
            bool updateRow = false;
            asm_rule_module am = new asm_rule_module();

            am.rule_module_id = (int)row["rule_module_id"];
            am.identifier = (string)row["identifier"];
            am.active = (bool)row["active"];
            am.guid = (Guid)row["guid"];
            am.licensekey = new byte[0];
            am.version_major = UpdateIntValue(row, "version_major", version_major, ref updateRow);
            am.version_minor = UpdateIntValue(row, "version_minor", version_minor, ref updateRow);
            am.version_build = UpdateIntValue(row, "version_build", version_build, ref updateRow);
            am.version_revision = UpdateIntValue(row, "version_revision", version_revision, ref updateRow);
            am.release_notes = UpdateStringValue(row, "release_notes", release_notes, ref updateRow);
            am.company = UpdateStringValue(row, "company", company, ref updateRow);
            am.address = UpdateStringValue(row, "address", address, ref updateRow);
            am.install_id = UpdateStringValue(row, "install_id", install_id, ref updateRow);
            am.description = UpdateStringValue(row, "description", description, ref updateRow);
            am.name = UpdateStringValue(row, "name", name, ref updateRow);
            am.product = UpdateStringValue(row, "product", product, ref updateRow);
            // openquery is taken from the stored row, with DBNull read as false, and it is not
            // compared. Because of that it never causes an update on its own.
            am.openquery = (row["openquery"] != DBNull.Value) && (bool)row["openquery"];
            am.techpreview = UpdateBoolValue(row, "techpreview", techpreview, ref updateRow);
            am.stack = UpdateBoolValue(row, "stack", stack, ref updateRow);
            am.startdate = UpdateDateValue(row, "startdate", startdate, ref updateRow);
            am.expiry = UpdateDateValue(row, "expiry", expiry, ref updateRow);


            if (updateRow)
                am.Update(tran);

            return am.rule_module_id;
        }

        /// <summary>
        /// Finds rows by guid. With no row it creates one, using 0 for any null version part.
        /// Otherwise it updates the first row, using the stored value for any null version part.
        /// The active value passed to UpdateModule is read from the row, so the caller's active
        /// only matters when a row is created. The method returns the module's id in both cases.
        /// </summary>
        public static int SynchroniseModule(Transaction tran, string moduleIdentifier, bool active, Guid guid, string xslt, int? version_major, int? version_minor, int? version_build, int? version_revision, string release_notes, DateTime? startdate, DateTime? expiry, string company, string address, string install_id, string description, string name, string product, bool openquery, bool techpreview, bool stack)
        {
            var adapter = tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = tran.CreateCommand();
            // The select lists active twice. Position 1 is the one read by index as Rows[0][1] in
            // the update branch below.
            adapter.SelectCommand.CommandText = string.Format("select rule_module_id,active,guid,identifier,licensekey,version_major,version_minor,version_build,version_revision,active,release_notes,startdate,expiry,company,address,install_id,description,name,product,[openquery],[techpreview],[stack] FROM [dbo].[asm_rule_module] WHERE guid = '{0}'", guid.ToString());

            DataTable table = new DataTable();
            adapter.Fill(table);
            int pkModID = 0;
            if (table.Rows.Count == 0)
            {
                pkModID = CreateModule(tran, moduleIdentifier, guid
                    , version_major == null ? 0 : (int)version_major
                    , version_minor == null ? 0 : (int)version_minor
                    , version_build == null ? 0 : (int)version_build
                    , version_revision == null ? 0 : (int)version_revision
                    , active, release_notes, startdate, expiry, company, address, install_id, description, name, product, openquery, techpreview, stack);

            }
            else
            {
                pkModID = UpdateModule(tran, table.Rows[0], guid
                    , version_major == null ? (int)table.Rows[0]["version_major"] : (int)version_major
                    , version_minor == null ? (int)table.Rows[0]["version_minor"] : (int)version_minor
                    , version_build == null ? (int)table.Rows[0]["version_build"] : (int)version_build
                    , version_revision == null ? (int)table.Rows[0]["version_revision"] : (int)version_revision
                    , (bool)table.Rows[0][1], release_notes, startdate, expiry, company, address, install_id, description, name, product, openquery, techpreview, stack);

            }


            
            return pkModID;
        }

        private static string UpdateStringValue(DataRow row, string name, string newValue, ref bool updateRow)
        {
            // A DBNull column counts as "", and the comparison is ordinal. Example: a NULL column
            // with a null new value gives "" != null, which marks the row as changed; with "" as
            // the new value it does not.
            string currValue = row[name] == DBNull.Value ? "" : (string)row[name];
            if (currValue != newValue)
                updateRow = true;
            return newValue;
        }

        private static int UpdateIntValue(DataRow row, string name, int newValue, ref bool updateRow)
        {
            // Casts directly, so a DBNull in an int column throws InvalidCastException here.
            int currValue = (int)row[name];
            if (currValue != newValue)
                updateRow = true;
            return newValue;
        }

        private static bool UpdateBoolValue(DataRow row, string name, bool newValue, ref bool updateRow)
        {
            // DBNull counts as false, so a NULL column with a new value of false is not treated as
            // a change.
            bool currValue = (row[name] != DBNull.Value) && (bool)row[name];
            if (currValue != newValue)
                updateRow = true;

            return newValue;
        }

        private static DateTime? UpdateDateValue(DataRow row, string name, DateTime? newValue, ref bool updateRow)
        {
            // Nullable equality treats two nulls as equal. Two DateTimes are equal when their
            // ticks match, whatever their Kind, so a UTC value and an Unspecified value with the
            // same ticks are not a change.
            DateTime? currValue = row[name] != DBNull.Value ? (DateTime)row[name] : (DateTime?)null;
            if (!currValue.Equals(newValue))
                updateRow = true;

            return newValue;
        }
        #endregion


        #region "The most important folks"

        /// <summary>
        /// Loads a script from the application resources, puts app_ids in place of %APP_IDS% as it
        /// is, and reads int column 0 from the second result set. A null app_ids throws
        /// NullReferenceException at ToString.
        /// </summary>
        public static List<int> GetApplicationFileAndRegistryData(Transaction tran, string app_ids)
        {
            tran.CreateCommand();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application.get_file_and_registry_data.sql");
            sql = sql.Replace("%APP_IDS%", app_ids.ToString());
            tran.Cmd.CommandText = sql;
            tran.Cmd.CommandType = CommandType.Text;

            List<int> values = new List<int>();
            using (DbDataReader reader = tran.Cmd.ExecuteReader())
            {
                if (reader.NextResult())
                {
                    while (reader.Read())
                    {
                        values.Add(reader.GetInt32(0));
                    }
                }
                return values;
            }
        }

        #endregion


        #region "Dataset fillers"

        /// <summary>
        /// Sends both the identifier and the application id text as real parameters, with null
        /// turned into an empty string. It returns the script's first result as a DataTable.
        /// </summary>
        public static DataTable GetProductRulesComplexityModule(Transaction tran, string moduleIdentifier, string apps)
        {
            var adapter = tran.ProviderFactory.CreateDataAdapter(); 
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.getproductrulescomplexitymodule.sql");
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = sql;
            DbParameter identifierParam = adapter.SelectCommand.CreateParameter();
            identifierParam.ParameterName = "@identifier";
            identifierParam.Value = moduleIdentifier ?? string.Empty;
            adapter.SelectCommand.Parameters.Add(identifierParam);
            DbParameter appsParam = adapter.SelectCommand.CreateParameter();
            appsParam.ParameterName = "@app_ids";
            appsParam.Value = apps ?? string.Empty;
            adapter.SelectCommand.Parameters.Add(appsParam);

            DataTable table = new DataTable();

            adapter.Fill(table);

            return table;
        }

        #endregion

        #region DataSet fillers

        /// <summary>
        /// Fills three tables of the DataSet in one round trip by joining three retrieve-all
        /// scripts into a single batch. All three keys are looked up under this class's Namespace,
        /// so the group and rule scripts must be registered there too.
        /// </summary>
        public  void Fill(Transaction tran, RuleModuleDataSet ruleModuleDataSet)
        {
            asm_rule_module rule_module = new asm_rule_module();

            StringBuilder sql = new StringBuilder();
            sql.AppendLine(SqlScripts.Singleton.GetSqlScript(asm_rule_module.Namespace, asm_rule_module.RetrieveAllSQL).ToString());
            sql.AppendLine(SqlScripts.Singleton.GetSqlScript(asm_rule_module.Namespace, asm_rule_group.RetrieveAllSQL).ToString());
            sql.AppendLine(SqlScripts.Singleton.GetSqlScript(asm_rule_module.Namespace, asm_rule.RetrieveAllSQL).ToString());

            // Uses SqlDataAdapter directly rather than the provider factory, so this method only
            // works with SQL Server commands.
            DbDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = sql.ToString();
            // Unnamed result sets arrive as Table, Table1 and Table2 in batch order. These
            // mappings therefore follow the order of the AppendLine calls above, and reordering
            // either one puts rows in the wrong table.
            adapter.TableMappings.Add("Table", "asm_rule_module");
            adapter.TableMappings.Add("Table1", "asm_rule_group");
            adapter.TableMappings.Add("Table2", "asm_rule");
            adapter.Fill(ruleModuleDataSet);
        }
        #endregion


        #region extended queries

        /// <summary>
        /// The script must return an int scalar. The cast then throws on DBNull or a null result,
        /// and Convert.ToBoolean maps 0 to false and any other value to true.
        /// </summary>
        public static bool HasRuleCustomisations(Transaction tran, string moduleIdentifier)
        {
            DbCommand cmd = tran.CreateCommand();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.has_rule_customisations.sql");
            cmd.CommandText = sql;
            DbParameter identifierParam = cmd.CreateParameter();
            identifierParam.ParameterName = "@identifier";
            identifierParam.Value = moduleIdentifier ?? string.Empty;
            cmd.Parameters.Add(identifierParam);
            return Convert.ToBoolean((int)cmd.ExecuteScalar());
        }

        /// <summary>
        /// Puts the integer id as text in place of {RULE_MODULE_ID} in the OS rules script and
        /// returns the first result.
        /// </summary>
        public static DataTable GetOsRules(Transaction tran, int rule_module_id)
        {
            var adapter = tran.ProviderFactory.CreateDataAdapter();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.getOSRules.sql");
            sql = sql.Replace("{RULE_MODULE_ID}", rule_module_id.ToString());
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = sql;
            DataTable table = new DataTable();
            adapter.Fill(table);
            return table;

        }
        //For the custom report to identify whether the operating system/architecture filter needs to be applied or not
        public static DataTable GetImageDependantRuleModulesInCustomReport(Transaction tran, int module_id)
        {
            // Uses the same {RULE_MODULE_ID} placeholder as GetOsRules, but with a different
            // resource script.
            var adapter = tran.ProviderFactory.CreateDataAdapter();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.IsOSRule.sql");
            sql = sql.Replace("{RULE_MODULE_ID}", module_id.ToString());
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = sql;
            DataTable table = new DataTable();
            adapter.Fill(table);
            return table;

        }

        public static DataTable GetRuleGroupDetails(Transaction tran, string ruleModuleIdentifier)
        {
            var adapter = tran.ProviderFactory.CreateDataAdapter();
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.getRuleGroupDetails.sql");
            sql = sql.Replace("@LCID", Thread.CurrentThread.CurrentUICulture.LCID.ToString());
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = sql;
            DbParameter identifierParam = adapter.SelectCommand.CreateParameter();
            identifierParam.ParameterName = "@identifier";
            identifierParam.Value = ruleModuleIdentifier ?? string.Empty;
            adapter.SelectCommand.Parameters.Add(identifierParam);
            DataTable table = new DataTable();
            adapter.Fill(table);
            return table;
        }

        /// <summary>
        /// Puts the caller's comma-separated id text, for example "4,9,12", in place of {RULE_IDS}
        /// as it is. A null argument makes string.Replace simply remove the placeholder.
        /// </summary>
        public static DataTable GetModuleIdsForRules(Transaction tran, string rule_csv_ids)
        {
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_module.get_modules_for_rules.sql");
            sql = sql.Replace("{RULE_IDS}", rule_csv_ids);
            var adapter = tran.ProviderFactory.CreateDataAdapter();
 
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = sql;
          
            DataTable result = new DataTable();
            adapter.Fill(result);
            
            return result;
        }

        /// <summary>
        /// Counts every rule in every group that belongs to modules with this identifier, using the
        /// group and module joins. The adapter only supplies the command, which runs with
        /// ExecuteScalar. COUNT returns an int, so the cast holds, and no matching module gives 0.
        /// </summary>
        public static int GetModuleRulesCount(Transaction tran,string identifier)
        {
            var adapter = tran.ProviderFactory.CreateDataAdapter();
            adapter.SelectCommand = tran.CreateCommand();
            adapter.SelectCommand.CommandText = "SELECT COUNT(r.rule_id)\r\n                                    FROM [dbo].[asm_rule_group] g \r\n                                    INNER JOIN [dbo].[asm_rule_module] m ON g.rule_module_id = m.rule_module_id \r\n                                    INNER JOIN [dbo].[asm_rule] r ON r.rule_group_id = g.rule_group_id\r\n                                    WHERE m.identifier = @identifier";
            DbParameter identifierParam = adapter.SelectCommand.CreateParameter();
            identifierParam.ParameterName = "@identifier";
            identifierParam.Value = identifier ?? string.Empty;
            adapter.SelectCommand.Parameters.Add(identifierParam);

            return (Int32)adapter.SelectCommand.ExecuteScalar();
        }

        #endregion








    }
}
