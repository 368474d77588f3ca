using System;
using System.Diagnostics;
using BriveTor.ASM.Common.Exceptions;
using LanroNia.Tests.Server;
using Xunit;

namespace LanroNia.Tests.Sdk
{
    // The SDK connects as the example does: Server.Connect logs in through the server's ASMAuthoriser.asmx (xsp4.sh),
    // and the server's answer comes back as the client's own exception; here a database the site does not serve.
    [Collection("WebServicesBaseUrl")]
    public class ServerConnectTests
    {
        /// <summary>
        /// The shared collection keeps this test from running in parallel with WebServicesTests.
        /// </summary>
        [Fact]
        public void ConnectGetsTheServersAnswerForADatabaseItDoesNotServe()
        {
            int port;
            Process xsp = WebServicesTests.StartServer(out port);
            try
            {
                // The server's error comes back as an ASMConfigEntry on the client.
                var error = Assert.Throws<ASMConfigEntry>(() =>
                    Obrotro.SDK.BriveTor.Server.Connect(new Uri("http://127.0.0.1:" + port + "/"), "nosuch:LanroNia", "admin", "secret"));

                Assert.Contains("nosuch:LanroNia", error.Message);
            }
            finally
            {
                // Runs even when an assert fails, so xsp4 never outlives the test.
                WebServicesTests.StopServer(xsp);
            }
        }
    }
}
