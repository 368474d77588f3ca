using System;
using System.Data.SqlClient;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using Xunit;

namespace LanroNia.Tests.DataLayer
{
    // A Transaction opens its connection from the site's DBConfiguration: SQL Server through SqlClient,
    // with the SQL login when one is set and Windows authentication when not.
    public class TransactionTests
    {
        static DBConfig Config(string user, string password)
        {
            // The doubled backslash is a C# escape; the server instance is localhost\SQLEXPRESS.
            return new DBConfig { ServerInstance = "localhost\\SQLEXPRESS", ASMDatabase = "LanroNia", SQLUser = user, SQLPassword = password };
        }

        static SqlConnectionStringBuilder ConnectionOf(DBConfiguration cfg)
        {
            // The builder is made before the using block disposes the transaction.
            using (var tran = new Transaction(cfg))
                return new SqlConnectionStringBuilder(tran.Cnx.ConnectionString);
        }

        [Fact]
        public void SqlServerConfigurationConnectsWithTheSqlLogin()
        {
            var cfg = new DBConfiguration(Config("asm_user", "secret"));
            using (var tran = new Transaction(cfg))
            {
                Assert.IsType<SqlClientFactory>(tran.ProviderFactory);
                Assert.IsType<SqlConnection>(tran.Cnx);
            }

            var cs = ConnectionOf(cfg);
            Assert.Equal("localhost\\SQLEXPRESS", cs.DataSource);
            Assert.Equal("LanroNia", cs.InitialCatalog);
            Assert.False(cs.IntegratedSecurity);
            Assert.Equal("asm_user", cs.UserID);
            Assert.Equal("secret", cs.Password);
            // Transaction sets a 60 second connect timeout.
            Assert.Equal(60, cs.ConnectTimeout);
        }

        [Fact]
        public void WithoutSqlLoginItUsesWindowsAuthentication()
        {
            var cs = ConnectionOf(new DBConfiguration(Config(null, null)));
            Assert.True(cs.IntegratedSecurity);
            // Under Windows authentication no user name is set.
            Assert.Equal("", cs.UserID);
        }

        [Fact]
        public void DatabaseCreationConnectsWithTheCreatorsLogin()
        {
            // For database creation the creator's login replaces the configured SQL login.
            var creation = new DatabaseConfig(Config("asm_user", "secret"))
            {
                IsDatabaseCreation = true, CreateDatabaseSQLUsername = "sa", CreateDatabaseSQLPassword = "admin"
            };
            var cs = ConnectionOf(new DBConfiguration(creation));
            Assert.Equal("sa", cs.UserID);
            Assert.Equal("admin", cs.Password);

            // Without a creator's name it falls back to Windows authentication, not to the
            // configured SQL login.
            creation.CreateDatabaseSQLUsername = null;
            Assert.True(ConnectionOf(new DBConfiguration(creation)).IntegratedSecurity);
        }

        [Fact]
        public void OtherDatabaseServersAreRefused()
        {
            var cfg = Config("asm_user", "secret");
            cfg.ServerType = DBConfiguration.DatabaseServerTypeEnum.Oracle;
            // Only SQL Server is accepted; the constructor throws for any other server type.
            Assert.Throws<NotSupportedException>(() => new Transaction(new DBConfiguration(cfg)));
        }
    }
}
