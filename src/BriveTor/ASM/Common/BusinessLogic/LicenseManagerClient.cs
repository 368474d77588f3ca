using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Licensing.Server;

namespace BriveTor.ASM.Common.BusinessLogic
{
    /// <summary>
    /// The license administration client: a connection to the license server's management interfaces
    /// (IManageLicenseServer..6) at tcp://server:port/ASM_LicenseServer.soap.
    /// </summary>
    public class LicenseManagerClient : MarshalByRefObject
    {
        /// <summary>
        /// Guards the check and registration together across instances, because registering a
        /// channel name that is already registered throws.
        /// </summary>
        private static object lock_object = new object();

        private IManageLicenseServer4 _server;

        public LicenseManagerClient(string server, string server_port)
        {
            LicenseServerMachine = server;
            LicenseServerPort = server_port;

            lock (lock_object)
            {
                var tcp = new TcpClientChannel();
                // Only one TCP client channel is registered per application domain, and later
                // instances reuse it.
                if (!ChannelServices.RegisteredChannels.Any(channel => channel.ChannelName == tcp.ChannelName))
                {
                    ChannelServices.RegisterChannel(tcp, false);
                }
            }

            // A port that is not numeric throws FormatException here, before any connection is
            // tried.
            var url = String.Format("tcp://{0}:{1}/ASM_LicenseServer.soap", server, int.Parse(server_port));
            // GetObject only builds a proxy and sends nothing. Ping makes an unreachable server
            // fail in the constructor rather than on first use.
            _server = (IManageLicenseServer4)Activator.GetObject(typeof(IManageLicenseServer4), url);
            _server.Ping();
        }

        // lives as long as the application domain that holds it (LicenseManager.TryConnect makes it in another domain).
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string LicenseServerMachine { get; private set; }

        public string LicenseServerPort { get; private set; }

        /// <summary>
        /// _server is typed as IManageLicenseServer4. Members from versions 5 and 6 cast the same
        /// proxy, so they work only against a server that implements those interfaces.
        /// </summary>
        public KeyValuePair<byte[], byte[]> EncryptionKey
        {
            get { return ((ILicenseServer4)_server).EncryptionKey; }
        }

        public ILicenseInfo[] Licenses
        {
            get { return _server.Licenses(); }
        }

        public string MachineId
        {
            // The machine id is requested under the full type name of VirtualizableServerLockdown.
            get { return _server.RetrieveLocalMachineId(typeof(VirtualizableServerLockdown).FullName); }
        }

        public string HostName
        {
            get { return ((IManageLicenseServer5)_server).HostName; }
        }

        public ClientId GenerateClientId()
        {
            return _server.GenerateClientId();
        }

        public ILicenseInfo GetClientLicense(ClientId client_id)
        {
            return _server.GetClientLicense(client_id);
        }

        public ClientDescriptor? GetClientDescriptor(ClientId client_id)
        {
            return _server.GetClientDescriptor(client_id);
        }

        public void SetClientDescription(ClientId client_id, string description)
        {
            _server.SetClientDescriptor(client_id, new ClientDescriptor { Description = description });
        }

        public LicenseId AddLicense(byte[] license_xml)
        {
            return _server.AddLicense(license_xml);
        }

        public void AttachLicense(LicenseId license_id, ClientId client_id)
        {
            // The server method takes the client first and the license second, the reverse of this
            // method's parameters.
            _server.AttachToLicense(client_id, license_id);
        }

        public void UpgradeLicense(LicenseId license_id, ClientId client_id)
        {
            _server.UpgradeLicense(client_id, license_id);
        }

        public void UpgradeLicensedServerVersion(string[] server_version_upgrade_codes)
        {
            _server.UpgradeLicensedServerVersion(server_version_upgrade_codes);
        }

        public byte[] ExportLicense(LicenseId license_id)
        {
            return _server.ExportLicense(license_id);
        }

        public byte[] ExportLicense2(LicenseId license_id, string target_server_name)
        {
            return ((IManageLicenseServer5)_server).ExportLicense2(license_id, target_server_name);
        }

        public LicenseId ImportLicense(byte[] license_file, ClientId? target_client_id)
        {
            return _server.ImportLicense(license_file, target_client_id);
        }

        public LicenseId ImportLicense2(byte[] license_file, ClientId? target_client_id)
        {
            return ((IManageLicenseServer5)_server).ImportLicense2(license_file, target_client_id);
        }

        public void DeprecateLicense(LicenseId license_id)
        {
            _server.DeprecateLicense(license_id);
        }

        public void AddObrotroLicenseFiles(FileData[] license_files, bool eval_files, ClientId client_id)
        {
            ((IManageLicenseServer5)_server).AddObrotroLicenseFiles(license_files, eval_files, client_id);
        }

        public void VerifyCanAddFile(ClientId client_id, FileData[] license_files, bool eval_files)
        {
            ((IManageLicenseServer5)_server).VerifyCanAddFile(client_id, license_files, eval_files);
        }

        /// <summary>
        /// The Try and plain forms differ only in the last argument. A false result makes the plain
        /// form throw LicenseServerException.
        /// </summary>
        public bool TryActivateForPlatinumLicense(ClientId client_id, string platinum_server, int platinum_port)
        {
            return ((IManageLicenseServer6)_server).TryActivateForPlatinumLicense(client_id, platinum_server, platinum_port, false);
        }

        public void ActivateForPlatinumLicense(ClientId client_id, string platinum_server, int platinum_port)
        {
            if (!((IManageLicenseServer6)_server).TryActivateForPlatinumLicense(client_id, platinum_server, platinum_port, true))
            {
                throw new LicenseServerException(String.Format("The Platinum license server {0}:{1} holds no Platinum license to activate the database with.", platinum_server, platinum_port));
            }
        }
    }
}
