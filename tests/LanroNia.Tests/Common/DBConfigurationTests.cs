using System;
using System.Configuration;
using System.IO;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.WebConfig;
using Xunit;

namespace LanroNia.Tests.Common
{
    // The server's databases come from the lanroNiaDatabasesConfiguration section of the web site's web.config
    // (DBConfigurations); the configuration wizard writes them there.
    public class DBConfigurationTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test has its own web.config, removed
        /// in Dispose.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "LanroNia.Tests." + Guid.NewGuid().ToString("N"));

        public DBConfigurationTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        void WriteWebConfig(string databases)
        {
            // The section is declared with its type in the LanroNia assembly, so the configuration
            // system can build LanroNiaDatabasesConfiguration; the entries go in unchanged.
            File.WriteAllText(Path.Combine(_dir, "web.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
                "<configuration>\n" +
                "  <configSections>\n" +
                "    <section name=\"lanroNiaDatabasesConfiguration\" type=\"BriveTor.ASM.Common.WebConfig.LanroNiaDatabasesConfiguration, LanroNia\" />\n" +
                "  </configSections>\n" +
                "  <lanroNiaDatabasesConfiguration>\n" +
                "    <databases>\n" + databases + "    </databases>\n" +
                "  </lanroNiaDatabasesConfiguration>\n" +
                "</configuration>\n");
        }

        DBConfigurations Read()
        {
            Configuration config = WebConfig.LoadWebConfiguration(_dir);
            DBConfigurations dbs = new DBConfigurations(false);
            dbs.Init(LanroNiaDatabasesConfiguration.LoadFromWebConfig(config));
            return dbs;
        }

        [Fact]
        public void DatabasesAreReadFromWebConfig()
        {
            // The password is stored encrypted with TokenStore and must be read back as plain
            // text.
            WriteWebConfig(
                "      <add id=\"" + Guid.NewGuid() + "\" serverInstance=\"SQL1\\LANRONIA\" asmDatabase=\"LanroNia\" sqlUser=\"asm\" sqlPassword=\"" + TokenStore.Encrypt("pw1") + "\" sqlQueryTimeout=\"900\" />\n" +
                "      <add id=\"" + Guid.NewGuid() + "\" serverInstance=\"SQL2\" asmDatabase=\"Lab\" />\n");

            DBConfigurations dbs = Read();

            // The key is "serverInstance:asmDatabase", matched without regard to case:
            // "sql1\lanronia:lanronia" finds SQL1\LANRONIA with LanroNia.
            DBConfiguration db = dbs.GetConfiguration(@"sql1\lanronia:lanronia");
            Assert.Equal(@"SQL1\LANRONIA", db.ServerInstance);
            Assert.Equal("LanroNia", db.ASMDatabase);
            Assert.Equal("asm", db.SQLUser);
            Assert.Equal("pw1", db.SQLPassword);
            Assert.Equal(900, db.SQLQueryTimeout);
            // There is no attribute for this timeout, so 60 is the default; the query timeout of
            // 900 comes from its attribute.
            Assert.Equal(60, db.SQLTimeout);
            Assert.Equal(DBConfiguration.DatabaseServerTypeEnum.MSSQL, db.ServerType);
            // An entry without sqlUser gives no user.
            Assert.True(string.IsNullOrEmpty(dbs.GetConfiguration("SQL2:Lab").SQLUser));
        }

        [Fact]
        public void UnknownDatabaseIsAConfigurationError()
        {
            WriteWebConfig("      <add id=\"" + Guid.NewGuid() + "\" serverInstance=\"SQL2\" asmDatabase=\"Lab\" />\n");

            // An unknown key throws ASMConfigEntry rather than returning null.
            Assert.Throws<ASMConfigEntry>(() => Read().GetConfiguration("SQL2:Other"));
        }

        [Fact]
        public void DatabaseSavedInWebConfigIsReadBack()
        {
            // The file has no section yet: LoadFromWebConfig must still give one that Save writes
            // out.
            File.WriteAllText(Path.Combine(_dir, "web.config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n</configuration>\n");
            DBConfig saved = new DBConfig { ServerInstance = "SQL3", ASMDatabase = "New", SQLUser = "asm", SQLPassword = "pw3" };

            Configuration config = WebConfig.LoadWebConfiguration(_dir);
            LanroNiaDatabasesConfiguration section = LanroNiaDatabasesConfiguration.LoadFromWebConfig(config);
            section.Databases.Add(new DBConfigElement(saved));
            config.Save(ConfigurationSaveMode.Modified);

            // The saved file must not hold the password in plain text.
            Assert.DoesNotContain("pw3", File.ReadAllText(Path.Combine(_dir, "web.config")));
            DBConfiguration db = Read().GetConfiguration("SQL3:New");
            Assert.Equal("pw3", db.SQLPassword);
            // A new element built from the same DBConfig is found, so Contains compares values,
            // not references.
            Assert.True(LanroNiaDatabasesConfiguration.LoadFromWebConfig(WebConfig.LoadWebConfiguration(_dir)).Contains(new DBConfigElement(saved)));
        }
    }
}
