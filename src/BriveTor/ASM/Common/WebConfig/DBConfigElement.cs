using System;
using System.Configuration;

namespace BriveTor.ASM.Common.WebConfig
{
    /// <summary>
    /// One database of the lanroNiaDatabasesConfiguration section. The SQL password is kept encrypted.
    /// </summary>
    public class DBConfigElement : ConfigurationElement
    {
        /// <summary>
        /// The configuration system needs a parameterless constructor to create elements while
        /// reading the section.
        /// </summary>
        public DBConfigElement()
        {
        }

        public DBConfigElement(DBConfig db)
        {
            // Id is the element's key, so an empty Id gets a new Guid instead of several databases
            // sharing Guid.Empty.
            Id = db.Id == Guid.Empty ? Guid.NewGuid() : db.Id;
            ServerInstance = db.ServerInstance;
            ASMDatabase = db.ASMDatabase;
            ServerType = db.ServerType;
            SQLUser = db.SQLUser;
            // Copied still encrypted; this element never decrypts it.
            SQLPasswordEncrypted = db.SQLPasswordEncrypted;
            SQLTimeout = db.SQLTimeout;
            SQLQueryTimeout = db.SQLQueryTimeout;
            SQLLongRunningTimeout = db.SQLLongRunningTimeout;
            BulkCopyTimeout = db.BulkCopyTimeout;
            QueueProcessorLoginUser = db.QueueProcessorLoginUser;
            QueueProcessorLoginPassword = db.QueueProcessorLoginPassword;
        }

        /// <summary>
        /// Required and the key: the elements of the section are told apart by it.
        /// </summary>
        [ConfigurationProperty("id", IsRequired = true, IsKey = true)]
        public Guid Id
        {
            get { return (Guid)this["id"]; }
            set { this["id"] = value; }
        }

        [ConfigurationProperty("serverInstance")]
        public string ServerInstance
        {
            get { return (string)this["serverInstance"]; }
            set { this["serverInstance"] = value; }
        }

        [ConfigurationProperty("asmDatabase")]
        public string ASMDatabase
        {
            get { return (string)this["asmDatabase"]; }
            set { this["asmDatabase"] = value; }
        }

        /// <summary>
        /// MSSQL when the attribute is absent.
        /// </summary>
        [ConfigurationProperty("serverType", DefaultValue = DBConfiguration.DatabaseServerTypeEnum.MSSQL)]
        public DBConfiguration.DatabaseServerTypeEnum ServerType
        {
            get { return (DBConfiguration.DatabaseServerTypeEnum)this["serverType"]; }
            set { this["serverType"] = value; }
        }

        [ConfigurationProperty("sqlUser")]
        public string SQLUser
        {
            get { return (string)this["sqlUser"]; }
            set { this["sqlUser"] = value; }
        }

        /// <summary>
        /// The attribute is named sqlPassword but holds the encrypted text.
        /// </summary>
        [ConfigurationProperty("sqlPassword")]
        public string SQLPasswordEncrypted
        {
            get { return (string)this["sqlPassword"]; }
            set { this["sqlPassword"] = value; }
        }

        /// <summary>
        /// The defaults (60, 600, 6000, 1800) apply when the attribute is absent from the
        /// configuration.
        /// </summary>
        [ConfigurationProperty("sqlTimeout", DefaultValue = 60)]
        public int SQLTimeout
        {
            get { return (int)this["sqlTimeout"]; }
            set { this["sqlTimeout"] = value; }
        }

        [ConfigurationProperty("sqlQueryTimeout", DefaultValue = 600)]
        public int SQLQueryTimeout
        {
            get { return (int)this["sqlQueryTimeout"]; }
            set { this["sqlQueryTimeout"] = value; }
        }

        [ConfigurationProperty("sqlLongRunningTimeout", DefaultValue = 6000)]
        public int SQLLongRunningTimeout
        {
            get { return (int)this["sqlLongRunningTimeout"]; }
            set { this["sqlLongRunningTimeout"] = value; }
        }

        [ConfigurationProperty("bulkCopyTimeout", DefaultValue = 1800)]
        public int BulkCopyTimeout
        {
            get { return (int)this["bulkCopyTimeout"]; }
            set { this["bulkCopyTimeout"] = value; }
        }

        [ConfigurationProperty("queueProcessorLoginUser")]
        public string QueueProcessorLoginUser
        {
            get { return (string)this["queueProcessorLoginUser"]; }
            set { this["queueProcessorLoginUser"] = value; }
        }

        [ConfigurationProperty("queueProcessorLoginPassword")]
        public string QueueProcessorLoginPassword
        {
            get { return (string)this["queueProcessorLoginPassword"]; }
            set { this["queueProcessorLoginPassword"] = value; }
        }

        /// <summary>
        /// The database settings this element holds.
        /// </summary>
        public DBConfig BuildDBConfig()
        {
            // Copies every property back, so DBConfig to element to DBConfig keeps all values,
            // except that an empty Id has become a new one.
            DBConfig db = new DBConfig();
            db.Id = Id;
            db.ServerInstance = ServerInstance;
            db.ASMDatabase = ASMDatabase;
            db.ServerType = ServerType;
            db.SQLUser = SQLUser;
            db.SQLPasswordEncrypted = SQLPasswordEncrypted;
            db.SQLTimeout = SQLTimeout;
            db.SQLQueryTimeout = SQLQueryTimeout;
            db.SQLLongRunningTimeout = SQLLongRunningTimeout;
            db.BulkCopyTimeout = BulkCopyTimeout;
            db.QueueProcessorLoginUser = QueueProcessorLoginUser;
            db.QueueProcessorLoginPassword = QueueProcessorLoginPassword;
            return db;
        }
    }
}
