using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using Xunit;

namespace LanroNia.Tests.DataLayer
{
    // An entity binds its fields to the command's parameters before it runs its statement; without a
    // database the run stops at the closed connection, after the binding.
    public class EntityTests
    {
        static Transaction NewTransaction()
        {
            return new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "localhost", ASMDatabase = "LanroNia" }));
        }

        [Fact]
        public void CreateSendsEveryFieldAsAParameter()
        {
            var tran = NewTransaction();
            var driver = new msi_odbcdriver { application_id = 42, driver = "SQL Server", file_ = "SQLSRV32.DLL" };

            Assert.Throws<InvalidOperationException>(() => driver.Create(tran));

            var p = tran.Cmd.Parameters;
            Assert.Equal(7, p.Count);
            Assert.Equal("@odbcdriver_id", p[0].ParameterName);
            Assert.Equal(DbType.Int32, p[0].DbType);
            Assert.Equal(ParameterDirection.InputOutput, p[0].Direction);
            Assert.Equal(42, p["@application_id"].Value);
            Assert.Equal("SQL Server", p["@driver"].Value);
            Assert.Equal(512, p["@driver"].Size);
            Assert.Equal(DBNull.Value, p["@description"].Value);
            Assert.Equal("SQLSRV32.DLL", p["@file_"].Value);
        }

        [Fact]
        public void LookupFiltersOnTheFieldsThatWereSet()
        {
            var tran = NewTransaction();
            var driver = new msi_odbcdriver { application_id = 42, description = null };

            Assert.Throws<InvalidOperationException>(() => driver.Lookup(tran));

            Assert.EndsWith(" WHERE [application_id] = @application_id AND [description] IS NULL  ORDER BY 1", tran.Cmd.CommandText);
            Assert.Equal(42, tran.Cmd.Parameters["@application_id"].Value);
        }

        [Fact]
        public void LookupWithNoFieldSetTakesEveryRow()
        {
            var tran = NewTransaction();

            Assert.Throws<InvalidOperationException>(() => new msi_odbcdriver().Lookup(tran));

            Assert.DoesNotContain("WHERE", tran.Cmd.CommandText);
            Assert.EndsWith(" ORDER BY 1", tran.Cmd.CommandText);
        }

        [Fact]
        public void RuleModuleQueriesSendTheModuleIdentifierAsAParameter()
        {
            var tran = NewTransaction();
            Assert.Throws<InvalidOperationException>(() => asm_rule_module.HasRuleCustomisations(tran, "VistaModule"));
            Assert.Equal("VistaModule", tran.Cmd.Parameters["@identifier"].Value);

            tran = NewTransaction();
            DateTime last_processed;
            string username;
            Assert.Throws<InvalidOperationException>(() => new asm_rule_module { identifier = "VistaModule" }.GetLastProcessedData(tran, out last_processed, out username));
            Assert.Equal("VistaModule", tran.Cmd.Parameters["@identifier"].Value);
        }
    }
}
