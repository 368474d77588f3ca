/*
 * Connects to a license server over .NET Remoting TCP, using either a remoting XML config or a
 * host and port, then forwards entitlement, reservation, commit and rollback calls to it. Each
 * public call opens a transacted client-id provider from the injected manager, reads the client
 * id, passes it to the server and disposes the provider; CommitUsage also stores the id the server
 * hands back. Errors from connecting go into a static per-endpoint cache, so for five seconds
 * later attempts rethrow that error unless force_retry is set. An AES key and IV fetched once from
 * the server are kept per instance for Encrypt and Decrypt.
 */
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Licensing.Server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Security.Cryptography;
using System.Xml;

namespace BriveTor.ASM.Licensing.Client
{
    public class LicenseClient : IDisposable
    {
        public const int DefaultPort = 8079;

        /// <summary>
        /// Remoting proxy set by Init; every server call goes through it.
        /// </summary>
        private ILicenseServer5 _server;

        /// <summary>
        /// Set only after the server answered a ping. The static GetSADate passes null here and
        /// uses only _server directly.
        /// </summary>
        private IManageClientId _client_id_manager;

        /// <summary>
        /// Stops a second run of Init on the same instance from registering channels and building
        /// proxies again.
        /// </summary>
        private bool _init;

        /// <summary>
        /// Key is the AES key and Value the IV. Stays null until the first Encrypt or Decrypt
        /// fetches it, then is reused for the rest of the instance's life.
        /// </summary>
        private KeyValuePair<byte[], byte[]>? _encryption_key;


        public LicenseClient(string remoting_cfg_xml,
            IManageClientId client_id_manager, bool force_retry = false)
        {
            this.Init(remoting_cfg_xml, client_id_manager, force_retry);
        }

        public LicenseClient(string hostname, int tcp_port, IManageClientId client_id_manager, bool force_retry = false)
        {
            this.Init(hostname, tcp_port, client_id_manager, force_retry);
        }

        public string LicenseServerMachine { get; private set; }

        public int LicenseServerPort { get; private set; }

        private void Init(string license_server_remoting_xml, IManageClientId client_id_manager, bool force_retry)
        {
            if (String.IsNullOrEmpty(license_server_remoting_xml))
            {
                throw new ApplicationException(Properties.Resource.strLicenseClientNoDatabaseLic);
            }

            string url = null;

            var doc = new XmlDocument();
            doc.LoadXml(license_server_remoting_xml);

            var url_node = doc.SelectSingleNode("/configuration/system.runtime.remoting/application/client/@url");

            if (url_node != null)
            {
                url = url_node.Value;
            }
            else
            {
                url_node = doc.SelectSingleNode("/configuration/system.runtime.remoting/application/client/wellknown/@url");
                if (url_node != null)
                {
                    url = url_node.Value.Substring(0, url_node.Value.LastIndexOf("ASM_LicenseServer.soap"));
                }
            }

            if (String.IsNullOrEmpty(url))
            {
                throw new ASMLicensing(Properties.Resource.strLicenseClientNoUrlForActivateRemote);
            }

            var url_info = new Uri(url);

            this.Init(url_info.Host, url_info.Port, client_id_manager, force_retry);
        }

        /// <summary>
        /// Shared, thread-safe record of the last Init failure per endpoint. The key is the host
        /// followed by the port digits, e.g. "lic01" and 8079 give "lic018079".
        /// </summary>
        private class InitErrorCache : ThreadSafeDictionary<string, LastError>
        {
            public void AddError(string id, Exception err)
            {
                this.SetValue(id, new LastError { Timestamp = DateTime.UtcNow, Error = err });
            }

            /// <summary>
            /// Rethrows the stored error if it was recorded at most five seconds ago. Otherwise it
            /// drops the stale entry so the next check is a plain miss. Example: an error stored at
            /// t is rethrown at t+4s and removed at t+6s.
            /// </summary>
            public void CheckForRecentError(string id)
            {
                LastError e;
                if (!this.TryGetValue(id, out e))
                {
                    return;
                }

                if ((DateTime.UtcNow - e.Timestamp) <= TimeSpan.FromSeconds(5))
                {
                    throw e.Error;
                }

                this.Remove(id);
            }
        }
        /// <summary>
        /// Static, so the check-then-register of the TCP channel is serialized across all instances
        /// and threads in the process.
        /// </summary>
        private static object lock_object = new object();

        private static InitErrorCache _init_error_cache = new InitErrorCache();

        /// <summary>
        /// The recent-error check runs outside the try, so a rethrown cached error is not recorded
        /// again and the five-second window still counts from the first failure. Any exception
        /// raised inside the try, from channel setup, the proxy or the ping, is stored for this
        /// endpoint before it is rethrown.
        /// </summary>
        private void Init(string host, int port, IManageClientId client_id_manager, bool force_retry)
        {
            if (!force_retry)
            {
                _init_error_cache.CheckForRecentError(host + port.ToString());
            }

            try
            {
                if (!_init)
                {
                    try
                    {
                        {
                            // Registered only when no channel with the same name exists yet, so
                            // many clients in one process share a single TCP client channel.
                            var tcp = new TcpClientChannel();

                            lock (lock_object)
                            {
                                var channels = ChannelServices.RegisteredChannels;
                                if (!channels.Any(channel => channel.ChannelName == tcp.ChannelName))
                                {
                                    ChannelServices.RegisterChannel(tcp, false);
                                }
                            }
                        }
                    }
                    catch (RemotingException e)
                    {
                        // Another registration racing this one is tolerated; any other remoting
                        // error is rethrown.
                        if (!e.Message.Contains("already registered"))
                        {
                            throw;
                        }
                    }

                    LicenseServerMachine = host;
                    LicenseServerPort = port;

                    var url = String.Format("tcp://{0}:{1}/ASM_LicenseServer.soap", host, port);

                    try
                    {

                        // Activator.GetObject only builds a proxy and does not contact the server,
                        // so the Ping is what proves the server is reachable. Ping needs the
                        // remote object to implement IManageLicenseServer as well.
                        _server = (ILicenseServer5)Activator.GetObject(typeof(ILicenseServer5), url);

                        ((IManageLicenseServer)_server).Ping();
                    }
                    catch (Exception e)
                    {
                        var msg = String.Format(Properties.Resource.strLicenseClientFailToConnectLicenseSrv, host, port);
                        msg += Environment.NewLine;
                        msg += String.Format(Properties.Resource.strLicenseClientEnsureServiceRunning, host, port);

                        throw new LicenseServerUnresponsive(msg, e);
                    }

                    // Stored only once the connection works, so a failed Init leaves the manager
                    // unset.
                    _client_id_manager = client_id_manager;

                    _init = true;
                }
            }
            catch (Exception e)
            {
                _init_error_cache.AddError(host + port.ToString(), e);

                throw;
            }
        }

        /// <summary>
        /// A failure while fetching the key and a failure while decrypting are wrapped in separate
        /// ASMLicensing messages. RijndaelManaged uses its defaults here (CBC mode, PKCS7 padding),
        /// so a wrong key or corrupt data usually shows up as a padding error.
        /// </summary>
        public byte[] Decrypt(byte[] data)
        {
            try
            {
                if (!_encryption_key.HasValue)
                {
                    _encryption_key = _server.EncryptionKey;
                }
            }
            catch (Exception e)
            {
                throw new ASMLicensing(Properties.Resource.strLicenseClientFailToGetEncryKey, e);
            }

            try
            {
                RijndaelManaged aes = new RijndaelManaged();

                aes.Key = _encryption_key.Value.Key;

                aes.IV = _encryption_key.Value.Value;

                var aes_decryptor = aes.CreateDecryptor(_encryption_key.Value.Key, _encryption_key.Value.Value);

                var decrypted = aes_decryptor.TransformFinalBlock(data, 0, data.Length);

                return decrypted;
            }
            catch (Exception e)
            {
                throw new ASMLicensing(Properties.Resource.strLicenseClientDataCouldNotDecrypt, e);
            }
        }

        /// <summary>
        /// Uses the same cached key and IV as Decrypt, so the output can be decrypted here or by
        /// the server. Unlike Decrypt, an error while fetching the key is not wrapped.
        /// </summary>
        public byte[] Encrypt(byte[] data)
        {
            if (!_encryption_key.HasValue)
            {
                _encryption_key = _server.EncryptionKey;
            }


            var aes = new RijndaelManaged
            {
                Key = _encryption_key.Value.Key,
                IV = _encryption_key.Value.Value
            };

            var enc = aes.CreateEncryptor(_encryption_key.Value.Key, _encryption_key.Value.Value);

            var encrypted = enc.TransformFinalBlock(data, 0, data.Length);

            return encrypted;
        }

        /// <summary>
        /// Copies each element through LicenseEntitlement.Convert, so null elements stay null and
        /// order is kept.
        /// </summary>
        private LicenseEntitlement[] ConvertServerEntitlementsToClient (IEnumerable<LicenseEntitlement2> entitlements)
        {
            var in_list = new List<LicenseEntitlement2>(entitlements);

            Converter<LicenseEntitlement2, LicenseEntitlement> conv = LicenseEntitlement.Convert;

            return in_list.ConvertAll<LicenseEntitlement>(conv).ToArray();
        }

        public DateTime GetSADate()
        {
            using (var client_id_access = _client_id_manager.GetTransactedClientIdProvider())
            {
                return _server.SADate(client_id_access.Read(this));
            }
        }

        /// <summary>
        /// Unlike _encryption_key, this asks the server again on every get.
        /// </summary>
        public KeyValuePair<byte[], byte[]> EncryptionKey
        {
            get
            {
                return _server.EncryptionKey;
            }
        }

        /// <summary>
        /// The server returns an updated ClientId, which is saved inside the same provider that
        /// read the old one, so the read and the store share one transaction.
        /// </summary>
        public void CommitUsage(LicenseTransaction license_tran, int actual_count)
        {
            using (var client_id_access = _client_id_manager.GetTransactedClientIdProvider())
            {
                client_id_access.Store(
                    this,
                    CommitUsage(client_id_access.Read(this), license_tran.Id, actual_count));
            }
        }

        public LicenseEntitlement UnexpiredEntitlement(string module)
        {
            using (var client_id_access = _client_id_manager.GetTransactedClientIdProvider())
            {
                return LicenseEntitlement.Convert(
                    UnexpiredEntitlement(client_id_access.Read(this), module));
            }
        }

        public LicenseEntitlement[] UnexpiredEntitlements()
        {
            using (var client_id_access = _client_id_manager.GetTransactedClientIdProvider())
            {
                return ConvertServerEntitlementsToClient(
                    UnexpiredEntitlements(client_id_access.Read(this)));
            }
        }

        public bool HasUnexpiredEntitlementWithQuota(string module)
        {
            using (var client_id_access = _client_id_manager.GetTransactedClientIdProvider())
            {
                return HasUnexpiredEntitlementWithQuota(
                    client_id_access.Read(this), module);
            }
        }

        /// <summary>
        /// The returned transaction carries the server's id. It must later be passed to CommitUsage
        /// or Rollback on a client using the same client-id source.
        /// </summary>
        public LicenseTransaction Reserve(string module, uint requested_count)
        {
            using (var client_id_access = _client_id_manager.GetTransactedClientIdProvider())
            {
                return new LicenseTransaction(
                    Reserve(
                        client_id_access.Read(this), module, requested_count));
            }
        }

        /// <summary>
        /// Chooses how Rollback reports failures: swallow them, rethrow the original, or wrap it in
        /// an ASMLicensing.
        /// </summary>
        public enum RollbackErrorHandling
        {
            IGNORE_ERRORS,
            THROW_ERRORS,
            throwNewException
        };

        /// <summary>
        /// The try also covers opening the provider and reading the client id, so errors from those
        /// steps follow the same handling choice.
        /// </summary>
        public void Rollback(LicenseTransaction license_tran, RollbackErrorHandling handling)
        {
            try
            {
                using (var client_id_access = _client_id_manager.GetTransactedClientIdProvider())
                {
                    Rollback(client_id_access.Read(this), license_tran.Id);
                }
            }
            catch (Exception e)
            {
                if (handling == RollbackErrorHandling.THROW_ERRORS) {
                    throw;
                }
                if (handling == RollbackErrorHandling.throwNewException) {
                    throw new ASMLicensing("Failed to roll back the license transaction: " + e.Message, e);
                }
            }
        }

        public LicenseEntitlement[] AllEntitlements()
        {
            using (var client_id_access = _client_id_manager.GetTransactedClientIdProvider())
            {
                return ConvertServerEntitlementsToClient(
                    _server.AllEntitlements(client_id_access.Read(this)));
            }
        }

        public bool HasHadRetailEntitlements()
        {
            using (var client_id_access = _client_id_manager.GetTransactedClientIdProvider())
            {
                return HasHadRetailEntitlements(client_id_access.Read(this));
            }
        }

        #region ILicenseServer Interface Functions
        /// <summary>
        /// These protected methods take an explicit ClientId and call _server directly, without
        /// going through the client-id provider.
        /// </summary>
        protected ClientId CommitUsage(ClientId client_id, LicenseTransactionId license_tran, int actual_count)
        {
            return _server.CommitUsage(client_id, license_tran, actual_count);
        }

        protected LicenseEntitlement2 UnexpiredEntitlement(ClientId client_id, string module)
        {
            return _server.UnexpiredEntitlement(client_id, module);
        }

        protected LicenseEntitlement2[] UnexpiredEntitlements(ClientId client_id)
        {
            return _server.UnexpiredEntitlements(client_id);
        }

        protected bool HasUnexpiredEntitlementWithQuota(ClientId client_id, string module)
        {
            return _server.HasUnexpiredEntitlementWithQuota(client_id, module);
        }

        protected LicenseTransactionId Reserve(ClientId client_id, string module, uint requested_count)
        {
            return _server.Reserve(client_id, module, requested_count);
        }

        protected void Rollback(ClientId client_id, LicenseTransactionId license_tran)
        {
            _server.Rollback(client_id, license_tran);
        }
        protected bool HasHadRetailEntitlements(ClientId client_id)
        {
            return _server.HasHadRetailEntitlements(client_id);
        }
        #endregion ILicenseServer Interface Functions
        #region IDisposable Members

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only marks the instance as disposed; _server and the manager are left as they are, and
        /// no other member checks the flag.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (_server != null)
                {
                }

                _disposed = true;
            }
        }
        #endregion
        /// <summary>
        /// Builds a short-lived client with no client-id manager, reads the license file into
        /// memory and lets the server work out the date from the raw bytes. The server may return
        /// null.
        /// </summary>
        public static DateTime? GetSADate(string server, int port, string license_filename, bool force_retry = false)
        {
            using (var client = new LicenseClient(server, port, null, force_retry))
            {

                using (FileStream sr = File.OpenRead(license_filename))
                {
                    var license_data = new byte[sr.Length];
                    sr.Read(license_data, 0, (int)sr.Length);

                    var result = client._server.GetSADate(license_data);

                    return result;
                }
            }
        }
        /// <summary>
        /// Failure entry for InitErrorCache. Timestamp is in UTC so it can be compared with
        /// DateTime.UtcNow.
        /// </summary>
        private struct LastError
        {
            public Exception Error;
            public DateTime Timestamp;
        }

        public class ServerUnresponsive : ASMLicensing
        {
            public ServerUnresponsive(string msg, Exception inner)
                : base(msg, inner)
            {
            }
        }
    }
}
