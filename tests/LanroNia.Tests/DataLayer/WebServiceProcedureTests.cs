using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using Xunit;

namespace LanroNia.Tests.DataLayer
{
    // Each web service call is checked by the stored procedure webservice_cancallservice;
    // without a database the call stops at the closed connection, after the binding.
    public class WebServiceProcedureTests
    {
        [Fact]
        public void CanCallServiceAsksTheProcedureWithTokenAndService()
        {
            var tran = new Transaction(new DBConfiguration(new DBConfig { ServerInstance = "localhost", ASMDatabase = "LanroNia" }));

            // The closed connection makes the call throw after binding, leaving the command to
            // inspect.
            Assert.Throws<InvalidOperationException>(() =>
                BriveTor.ASM.DataLayer.StoredProcedure.Facade.WebService.CanCallService(tran, "session-token", "ApplicationAdmin"));

            Assert.Equal("webservice_cancallservice", tran.Cmd.CommandText);
            Assert.Equal(CommandType.StoredProcedure, tran.Cmd.CommandType);
            Assert.Equal("session-token", tran.Cmd.Parameters["@token"].Value);
            Assert.Equal("ApplicationAdmin", tran.Cmd.Parameters["@servicename"].Value);
            // The procedure's answer comes back in @result, so it is bound as output only.
            Assert.Equal(ParameterDirection.Output, tran.Cmd.Parameters["@result"].Direction);
        }
    }
}
