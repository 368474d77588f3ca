using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using ASM_LicenseServerInterfaces;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Licensing.Client;
using BriveTor.ASM.Licensing.Server;
using Xunit;

namespace LanroNia.Tests.Licensing
{
    // The license server as its start hosts it (tcp, on this machine), reached by the LicenseClient and the LicenseManagerClient.
    public class LicenseServerFixture
    {
        /// <summary>
        /// IClassFixture makes one instance for the whole class, so all tests share one server on a
        /// port found free here.
        /// </summary>
        public LicenseServerFixture()
        {
            Port = FreePort();
            Program.Start(Port);
        }

        public int Port { get; private set; }

        public static int FreePort()
        {
            // Port 0 lets the system choose. Stopping the listener frees the port for the server,
            // or leaves it with nothing listening for the unreachable-server test.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    public class LicenseServerTests : IClassFixture<LicenseServerFixture>
    {
        private const string Module = "Desktop Compatibility Manager";

        private readonly int _port;

        public LicenseServerTests(LicenseServerFixture server)
        {
            _port = server.Port;
        }

        // The database's client id, as the business logic reads and stores it.
        private class DatabaseClientId : IManageClientId, IProvideTransactedClientId
        {
            private ClientId _client_id;

            public DatabaseClientId(ClientId client_id)
            {
                _client_id = client_id;
            }

            public IProvideTransactedClientId GetTransactedClientIdProvider() { return this; }

            public IProvideTransactedClientId GetTransactedClientIdProvider(DBConfiguration cfg, string Token) { return this; }

            public ClientId Read(LicenseClient license_client) { return _client_id; }

            public void Store(LicenseClient license_client, ClientId client_id) { _client_id = client_id; }

            public void Dispose() { }
        }

        // The server's address as LicenseManager.AssignLicense stores it in the database.
        private string RemotingXml()
        {
            // {0} and {1} receive the loopback address and the fixture's port.
            return string.Format("<?xml version='1.0' encoding='UTF-16' ?>\r\n<configuration>\r\n<system.runtime.remoting>\r\n"
                + "<application name='ASM_LicenseServer'>\r\n<client url='tcp://{0}:{1}'>\r\n</client>\r\n</application>\r\n"
                + "</system.runtime.remoting>\r\n</configuration>\r\n", "127.0.0.1", _port);
        }

        private static ClientId NewClientId()
        {
            // A new client id starts at sequence "0".
            return new ClientId { Identifier = Guid.NewGuid().ToString(), Sequence = "0" };
        }

        [Fact]
        public void UnlicensedDatabaseIsRefused()
        {
            // With an empty remoting configuration there is no server address, so the client
            // refuses before any connection.
            var no_server = Assert.Throws<ApplicationException>(() => new LicenseClient("", new DatabaseClientId(NewClientId())));
            Assert.Contains("not licensed", no_server.Message);

            // This id was made locally and never generated by the server, so the server does not
            // know it.
            using (var client = new LicenseClient(RemotingXml(), new DatabaseClientId(NewClientId())))
            {
                var refused = Assert.Throws<LicenseServerException>(() => client.Reserve(Module, 1));
                Assert.Contains("unrecognised by the license server", refused.Message);
            }
        }

        [Fact]
        public void RegisteredDatabaseGetsNoReservationWithoutLicenseAndMustBeInSequence()
        {
            var manager = new LicenseManagerClient("127.0.0.1", _port.ToString());
            // GenerateClientId registers the id with the server. It has no license yet, so
            // GetClientLicense returns null.
            ClientId client_id = manager.GenerateClientId();
            Assert.Null(manager.GetClientLicense(client_id));

            using (var client = new LicenseClient("127.0.0.1", _port, new DatabaseClientId(client_id)))
            {
                var no_license = Assert.ThrowsAny<Exception>(() => client.Reserve(Module, 1));
                Assert.Contains("No license found for the specified client id", no_license.Message);
            }

            // a copy of the database more than 3 commits ahead of the server is refused before its license is looked at
            client_id.Sequence = "4";
            using (var client = new LicenseClient("127.0.0.1", _port, new DatabaseClientId(client_id)))
            {
                var out_of_sync = Assert.Throws<LicenseServerException>(() => client.Reserve(Module, 1));
                Assert.Contains("Invalid client sequence number", out_of_sync.Message);
            }
        }

        private static XmlDocument LicenseXml()
        {
            var doc = new XmlDocument();
            // This document carries no signature element.
            doc.LoadXml("<lanronia-license-file version='10' installid='AAAAAAAAAAAAAAAAAAAAAA' id='" + Guid.NewGuid() + "'>"
                + "<company name='Contoso' address='1 Road' email='it@contoso.example'/>"
                + "<license-entitlements><entitlement module='Desktop Compatibility Manager' mode='Assessment' id='' usage_limit='1000'/></license-entitlements>"
                + "</lanronia-license-file>");
            return doc;
        }

        [Fact]
        public void LicenseFileMustCarryTheBriveTorSignature()
        {
            var manager = new LicenseManagerClient("127.0.0.1", _port.ToString());

            var unsigned = LicenseXml();
            var no_signature = Assert.Throws<CryptographicException>(() => manager.AddLicense(Encoding.UTF8.GetBytes(unsigned.OuterXml)));
            Assert.Contains("No Signature was found", no_signature.Message);

            var tampered = LicenseXml();
            // The document is signed with a freshly generated 1024-bit key and then altered, so
            // the signature does not hold for what the server receives. The enveloped transform
            // leaves the signature element out of its own digest.
            var signer = new SignedXml(tampered) { SigningKey = new RSACryptoServiceProvider(1024) };
            var reference = new Reference("");
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signer.AddReference(reference);
            signer.ComputeSignature();
            tampered.DocumentElement.AppendChild(tampered.ImportNode(signer.GetXml(), true));
            tampered.DocumentElement.SelectSingleNode("license-entitlements/entitlement").Attributes["usage_limit"].Value = "99999";

            var refused = Assert.Throws<LicenseServerException>(() => manager.AddLicense(Encoding.UTF8.GetBytes(tampered.OuterXml)));
            Assert.Contains("Invalid license signature", refused.Message);
        }

        [Fact]
        public void TransferFileWithoutTheServersSignatureIsRefused()
        {
            var manager = new LicenseManagerClient("127.0.0.1", _port.ToString());

            // The payload is gzip data with a matching SHA-256 hash, so the file is well formed;
            // refusal still follows.
            var zipped = new MemoryStream();
            using (var zip = new GZipStream(zipped, CompressionMode.Compress))
            {
                zip.Write(new byte[] { 1, 2, 3 }, 0, 3);
            }
            var forged = new ExportedLicense { data = zipped.ToArray() };
            forged.hash = SHA256.Create().ComputeHash(forged.data);
            var file = new MemoryStream();
            new BinaryFormatter().Serialize(file, forged);

            var refused = Assert.Throws<LicenseServerException>(() => manager.ImportLicense2(file.ToArray(), null));
            Assert.Contains("The transfer file is invalid", refused.Message);
        }

        [Fact]
        public void LicensesAreBoundToTheServersInstallationId()
        {
            // the installation id the admin GUI shows, from this machine's BIOS version and machine SID
            string install_id = new LicenseManagerClient("127.0.0.1", _port.ToString()).MachineId;
            // LicenseFile names the lockdown provider type, which is loaded from the LanroNia
            // assembly.
            var lockdown = (IServerLockdown)Activator.CreateInstance(Type.GetType(new LicenseFile().ServerLockdownProviderType + ", LanroNia"));
            Assert.Null(lockdown.GetInstallIDErrors(install_id));

            // The install id is base64 without padding. Its 22 characters plus "==" make 24, which
            // decode to 16 bytes. Flipping the bits of byte 15 gives an id of the same length for
            // another machine.
            byte[] other_machine = Convert.FromBase64String(install_id + "==");
            other_machine[15] ^= 0xff;
            string refused = lockdown.GetInstallIDErrors(Convert.ToBase64String(other_machine).Replace("=", ""));
            Assert.Equal("The provided Install ID does not match the License Server's Install ID - 1", refused);
        }

        [Fact]
        public void UnreachableServerIsReportedAndNotRetriedAtOnce()
        {
            int closed_port = LicenseServerFixture.FreePort();
            var ids = new DatabaseClientId(NewClientId());

            var first = Assert.Throws<LicenseServerUnresponsive>(() => new LicenseClient("127.0.0.1", closed_port, ids));
            Assert.Contains("Failed to connect to the license server", first.Message);

            var again = Assert.Throws<LicenseServerUnresponsive>(() => new LicenseClient("127.0.0.1", closed_port, ids));
            // The second attempt gets the very same exception object as the first, not a new
            // connection failure.
            Assert.Same(first, again);
        }

        [Fact]
        public void InspectLicenseShowsTheLicenseOfNoDatabase()
        {
            var license = new LicenseFile { InstallID = "AAAAAAAAAAAAAAAAAAAAAA" };
            // InspectLicenseImpl is a form and is disposed by the using block.
            using (var inspect = new ASM_TestLicenseGui.InspectLicenseImpl(license))
            {
                var properties = (System.Windows.Forms.DataGridView)inspect.Controls.Find("lvProperties", true)[0];
                var shown = new System.Collections.Generic.Dictionary<string, string>();
                foreach (System.Windows.Forms.DataGridViewRow row in properties.Rows)
                {
                    // The grid's placeholder row for new entries holds no property and is skipped.
                    if (!row.IsNewRow)
                    {
                        shown[(string)row.Cells[0].Value] = (string)row.Cells[1].Value;
                    }
                }

                Assert.Equal(license.ID.Identifier, shown["License ID"]);
                // A license with no client id shows "<unassigned>".
                Assert.Equal("<unassigned>", shown["Client ID"]);
                Assert.Equal("AAAAAAAAAAAAAAAAAAAAAA", shown["Installation ID"]);
                Assert.Equal("Unlicensed", shown["Production Manager"]);
            }
        }

        [Fact]
        public void HardUsageLimitAllowsTenPercentOver()
        {
            // 100 gives 110, 5 gives 6 (5.5 rounded up), and -1 is kept as -1 rather than scaled.
            Assert.Equal(110, new LicenseEntitlement2 { UsageLimit = 100 }.HardUsageLimit);
            Assert.Equal(6, new LicenseEntitlement2 { UsageLimit = 5 }.HardUsageLimit);
            Assert.Equal(-1, new LicenseEntitlement2 { UsageLimit = -1 }.HardUsageLimit);
        }
    }
}
