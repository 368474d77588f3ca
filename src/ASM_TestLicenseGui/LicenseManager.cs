/*
 * Manages a license-server client on behalf of a database: it connects to the server, keeps the
 * database's client id in a product setting, assigns licenses, and moves them out and in through
 * transfer files. A Connect call must come first, because it stores the database configuration in
 * a static field that every transactional method here reads later. The connection is built inside
 * a separate AppDomain, and arguments and results pass through that domain's named data slots. The
 * client id setting holds either an encrypted Base64 form, keyed by the server's EncryptionKey, or
 * a plain Base64 form written on export. Readers try the plain form first, and import requires it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Common.BusinessLogic;
using System.Security.Cryptography;
using BriveTor.ASM.Licensing.Server;
using System.IO;
using System.Windows.Forms;

namespace ASM_TestLicenseGui
{
    public class LicenseManager
    {
        public delegate void OnMessage(string msg);
        /// <summary>
        /// Set by each Connect overload and read by GetClientId, both export methods and both
        /// import methods. Until a Connect call has run it is null, and those methods pass null to
        /// ServiceHelper or Transaction.
        /// </summary>
        private static DBConfiguration _db_cfg;

        /// <summary>
        /// Throwing variant: on failure the server's error text is wrapped in an
        /// ApplicationException, so a client is returned only on success.
        /// </summary>
        public static LicenseManagerClient Connect(DBConfiguration db_cfg, string server, string server_port)
        {
            _db_cfg = db_cfg;
            LicenseManagerClient client = null;
            string errormessage = "";
            bool success = TryConnect(server, server_port, out errormessage, out client);
            if (!success)
                throw new ApplicationException("Failed to connect to license server: " + errormessage);

            return client;
        }

        /// <summary>
        /// Interactive variant: a failed connection is reported in a message box and null is
        /// returned instead of an exception, so callers must check for null.
        /// </summary>
        public static LicenseManagerClient Connect(DBConfiguration db_cfg, Control parent, string server, 
            string server_port, string return_screen, OnMessage message, bool suppress_error)
        {
            _db_cfg = db_cfg;
            LicenseManagerClient client = null;
            string errormessage = "";
            bool success = TryConnect(server, server_port, out errormessage, out client);
            if (!success)
            {
                client = null;
                MessageBox.Show(errormessage, "Failed to connect to license server");
            }

            return client;
        }

        /// <summary>
        /// Runs DoConnectinAppDomain inside a newly created AppDomain and reads its outcome back
        /// from that domain's data slots. If the client constructor threw, "licenseclient" was
        /// never set, so outClient comes back null and the result is false, with the exception
        /// message as the error text.
        /// </summary>
        public static bool TryConnect(string server, string server_port,
            out string strOuterrormessage, out LicenseManagerClient outClient)
        {
            AppDomain otherDomain = AppDomain.CreateDomain("otherDomain");

            // These slot names must match the ones DoConnectinAppDomain reads and writes; a
            // mismatch yields null and a failing cast.
            otherDomain.SetData("server", server);
            otherDomain.SetData("serverport", server_port);
            // Defaults give the slots values of the right type before the callback stores its own.
            otherDomain.SetData("result", false); //false
            otherDomain.SetData("errordescription", "");

            CrossAppDomainDelegate cross_app_domain_delegate = new CrossAppDomainDelegate(LicenseManager.DoConnectinAppDomain); // Pass delegate to the other appdomain
            // DoCallBack runs synchronously, so the callback has finished writing its slots before
            // the reads below.
            otherDomain.DoCallBack(cross_app_domain_delegate);

            bool result = (bool)otherDomain.GetData("result");
            strOuterrormessage = (string)otherDomain.GetData("errordescription");
            outClient = (LicenseManagerClient)otherDomain.GetData("licenseclient");
            return result;
        }

        /// <summary>
        /// Callback body for TryConnect. It reads its arguments from AppDomain.CurrentDomain, so it
        /// only works in a domain whose "server" and "serverport" slots have been set. Any
        /// exception from the client constructor is caught and turned into a false result plus its
        /// message.
        /// </summary>
        public static void DoConnectinAppDomain()
        {
            AppDomain current = AppDomain.CurrentDomain;
            string server = (string)current.GetData("server");
            string serverport = (string)current.GetData("serverport");

            string errormessage = "";
            LicenseManagerClient client = null;
            bool result = false;
            try
            {
                client = new LicenseManagerClient(server, serverport);
                current.SetData("licenseclient", client);

                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                errormessage = ex.Message;
            }

            current.SetData("result", result);
            current.SetData("errordescription", errormessage);
        }

        /// <summary>
        /// Opens its own transaction on the stored configuration and commits only after the inner
        /// overload returns, so a newly generated id is persisted in the same transaction that read
        /// the setting.
        /// </summary>
        public static ClientId GetClientId(LicenseManagerClient client, bool force_new_generation, string Token)
        {
            ClientId client_id;

            using (ServiceHelper sh = new ServiceHelper(_db_cfg, false, null))
            {
                sh.BeginTran(Transaction.TransactionLengthEnum.Medium);
                client_id = GetClientId(client, sh, force_new_generation);
                sh.CommitTran();
            }

            return client_id;
        }

        /// <summary>
        /// Writes the client id as plain Base64 of its binary serialization under the same
        /// "LicenseServerClientId" key used for the encrypted form, replacing that form. The export
        /// methods write this plain form, and the import methods later require it.
        /// </summary>
        public static void SetClientIdUnencrypted(ClientId client_id, Transaction tr)
        {
            MemoryStream ms = new MemoryStream();
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, client_id);
            byte[] serialisation = ms.ToArray();

            BriveTor.ASM.BusinessLogic.ProductSetting.Store(tr, "LicenseServerClientId", Convert.ToBase64String(serialisation));
        }

        /// <summary>
        /// Returns true only when the setting exists and deserializes directly as a ClientId. An
        /// encrypted value fails deserialization, and the catch turns that into false, leaving
        /// client_id as a default ClientId. The Base64 decode sits outside the try, so a value that
        /// is not valid Base64 throws instead of returning false.
        /// </summary>
        public static bool HasUnencryptedClientId(ServiceHelper sh, out ClientId client_id)
        {
            client_id = new ClientId();
            IFormatter formatter = new BinaryFormatter();

            string str_client_id = BriveTor.ASM.BusinessLogic.ProductSetting.Read(sh.Transaction, "LicenseServerClientId");
            if (str_client_id != null)
            {
                byte[] serialisation = Convert.FromBase64String(str_client_id);
                try
                {
                    using (MemoryStream ms = new MemoryStream(serialisation))
                    {
                        client_id = (ClientId)formatter.Deserialize(ms);
                        return true;
                    }
                }
                catch
                {
                    // The client id is not unencrypted
                }
            }

            return false;
        }

        /// <summary>
        /// Makes the same decision as the transaction-based overload, but on a caller-supplied
        /// string. A null input or force_new_generation asks the server for a fresh id and hands
        /// its encrypted form back through new_encrypted_client_id for the caller to store;
        /// otherwise that out value stays null.
        /// </summary>
        public static ClientId GetClientId(LicenseManagerClient _client, string encrypted_client_id, bool force_new_generation, out string new_encrypted_client_id)
        {
            new_encrypted_client_id = null; // If set, a new encrypted client id has been generated for the caller to store

            KeyValuePair<byte[], byte[]> encryption_key = _client.EncryptionKey;
            ClientId client_id = new ClientId();

            if (encrypted_client_id == null || force_new_generation)
            {
                client_id = _client.GenerateClientId();
                new_encrypted_client_id = EncryptClientId(encryption_key, client_id);
            }
            else
            {
                // A plain serialized id is returned as it is; only when that fails is the value
                // treated as encrypted.
                IFormatter formatter = new BinaryFormatter();

                byte[] serialisation = Convert.FromBase64String(encrypted_client_id);
                try
                {
                    using (MemoryStream ms = new MemoryStream(serialisation))
                    {
                        client_id = (ClientId)formatter.Deserialize(ms);
                        return client_id;
                    }
                }
                catch
                {
                    // The client id is encrypted
                }

                // The EncryptionKey pair supplies the Rijndael key as Key and the IV as Value,
                // matching EncryptClientId. Decoding therefore depends on the same server key that
                // encrypted the value, and no exception from this path is caught.
                RijndaelManaged rmam = new RijndaelManaged();
                rmam.Key = encryption_key.Key;
                rmam.IV = encryption_key.Value;

                ICryptoTransform decrypter = rmam.CreateDecryptor(encryption_key.Key, encryption_key.Value);

                byte[] brinary = decrypter.TransformFinalBlock(serialisation, 0, serialisation.Length);
                using (MemoryStream ms = new MemoryStream(brinary))
                {
                    client_id = (ClientId)formatter.Deserialize(ms);
                }
            }

            return client_id;
        }

        /// <summary>
        /// Reads the stored id within sh's transaction. When none exists or force_new_generation is
        /// set, it gets a new id from the server and stores it encrypted in that same transaction,
        /// which the caller must commit.
        /// </summary>
        public static ClientId GetClientId(LicenseManagerClient _client, ServiceHelper sh, bool force_new_generation)
        {
            KeyValuePair<byte[], byte[]> encryption_key = _client.EncryptionKey;
            ClientId client_id = new ClientId();

            string encrypted_client_id = BriveTor.ASM.BusinessLogic.ProductSetting.Read(sh.Transaction, "LicenseServerClientId");
            if (encrypted_client_id == null || force_new_generation)
            {
                client_id = _client.GenerateClientId();
                SetClientId(sh, encryption_key, client_id);
            }
            else
            {
                IFormatter formatter = new BinaryFormatter();

                // A plain value written by SetClientIdUnencrypted after an export is still
                // accepted here, so reading the id needs the server key only once the value has
                // been re-encrypted.
                byte[] serialisation = Convert.FromBase64String(encrypted_client_id);
                try
                {
                    using (MemoryStream ms = new MemoryStream(serialisation))
                    {
                        client_id = (ClientId)formatter.Deserialize(ms);
                        return client_id;
                    }
                }
                catch
                {
                    // The client id is encrypted
                }

                RijndaelManaged rmam = new RijndaelManaged();
                rmam.Key = encryption_key.Key;
                rmam.IV = encryption_key.Value;

                ICryptoTransform decrypter = rmam.CreateDecryptor(encryption_key.Key, encryption_key.Value);

                byte[] brinary = decrypter.TransformFinalBlock(serialisation, 0, serialisation.Length);
                using (MemoryStream ms = new MemoryStream(brinary))
                {
                    client_id = (ClientId)formatter.Deserialize(ms);
                }
            }

            return client_id;
        }

        /// <summary>
        /// Serializes with BinaryFormatter, encrypts with RijndaelManaged in its default CBC mode
        /// with PKCS7 padding, and Base64-encodes the cipher text so it fits a string setting. The
        /// decrypt branches of GetClientId reverse these steps.
        /// </summary>
        private static string EncryptClientId(KeyValuePair<byte[], byte[]> encryption_key, ClientId client_id)
        {
            MemoryStream ms = new MemoryStream();
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(ms, client_id);
            byte[] serialisation = ms.ToArray();

            RijndaelManaged rmam = new RijndaelManaged();
            rmam.Key = encryption_key.Key;
            rmam.IV = encryption_key.Value;

            ICryptoTransform encrypter = rmam.CreateEncryptor(encryption_key.Key, encryption_key.Value);

            byte[] binary = encrypter.TransformFinalBlock(serialisation, 0, serialisation.Length);

            return Convert.ToBase64String(binary);
        }

        /// <summary>
        /// Overwrites the setting with the encrypted form, which also replaces any plain form left
        /// by an export.
        /// </summary>
        private static void SetClientId(ServiceHelper sh, KeyValuePair<byte[], byte[]> encryption_key, ClientId client_id)
        {
            BriveTor.ASM.BusinessLogic.ProductSetting.Store(sh.Transaction, "LicenseServerClientId", EncryptClientId(encryption_key, client_id));
        }

        /// <summary>
        /// If any license the server lists already carries this client's identifier, the license is
        /// upgraded; otherwise it is attached. The loop keeps scanning after a match, but the
        /// outcome is the same. The server's host and port are then saved in the caller's
        /// transaction, which the caller must commit.
        /// </summary>
        public static void AssignLicense(LicenseId lic_id, LicenseManagerClient client, ServiceHelper sh, ClientId client_id,
            string txtServerMachineName, string txtServerTcpPort)
        {
            bool bFound = false;
            foreach (ILicenseInfo li in client.Licenses)
            {
                // A license's ClientId is nullable, and licenses with no client are skipped.
                if ((li.ClientId != null) && (li.ClientId.Value.Identifier == client_id.Identifier))
                {
                    bFound = true;
                }
            }

            if (bFound)
            {
                client.UpgradeLicense(lic_id, client_id);
            }
            else
            {
                client.AttachLicense(lic_id, client_id);
            }

            // Write to database where to find the license server. This is necessary if we've just imported a ASM37 db and convert it into a 38db, y ou need the license server settings.
            // It also allows for two copies of the same license file to work on the same license server although with different ids (one in each of the client ids in the two versions of the db)
            string config_xml 
            = "<?xml version='1.0' encoding='UTF-16' ?>\r\n"
            + "<configuration>\r\n"
            + "<system.runtime.remoting>\r\n"
            + "<application name='ASM_LicenseServer'>\r\n"
            + "<client url='tcp://{0}:{1}'>\r\n"
            + "    <!--<wellknown type='BriveTor.ASM.Licensing.Server.ILicenseServer, ASM_LicenseServerInterfaces'\r\n"
            + "                url='tcp://{0}:{1}/ASM_LicenseServer.soap' />-->\r\n"
            + "</client>\r\n"
            + "</application>\r\n"
            + "</system.runtime.remoting>\r\n"
            + "</configuration>\r\n";
            config_xml = string.Format(config_xml, txtServerMachineName, txtServerTcpPort);
            BriveTor.ASM.BusinessLogic.ProductSetting.Store(sh.Transaction, "LicenseServerRemotingXml", config_xml);
        }

        /// <summary>
        /// error_str is updated before each step, so if a step throws, the caller's string names
        /// the step that failed. The order is: export the bytes, write the transfer file, commit
        /// the plain client id, then deprecate the license on the server. If deprecation fails, the
        /// file is deleted and the exception rethrown, but the plain id stays committed.
        /// </summary>
        public static byte[] ExportLicenseFile(LicenseManagerClient client, ref LicenseId lic_id, string target_filename, ref string error_str)
        {
            error_str = "Failed to export the license due to error: ";
            byte[] license = client.ExportLicense(lic_id);

            error_str = string.Format("Failed to create the folder {0} due to error: ", Path.GetDirectoryName(target_filename));
            Directory.CreateDirectory(Path.GetDirectoryName(target_filename));

            error_str = string.Format("Failed to save the transfer file {0} due to error: ", target_filename);
            using (Stream s = File.Create(target_filename))
            {
                s.Write(license, 0, license.Length);
            }

            // Deprecate
            error_str = string.Format("Failed to mark the database in transfer mode due to error: ");
            // Opens and commits its own transaction; if no id exists yet, one is generated and
            // stored encrypted before it is rewritten in plain form below.
            ClientId client_id = GetClientId(client, false, "LicenseServer");

            using (Transaction t = new Transaction(_db_cfg, null))
            {
                t.BeginTran(Transaction.TransactionLengthEnum.Medium);
                SetClientIdUnencrypted(client_id, t);
                t.CommitTran();
            }

            error_str = string.Format("Failed to deprecate the license due to error: ");
            try
            {
                client.DeprecateLicense(lic_id);
            }
            catch (Exception)
            {
                // Errors from deleting the file are swallowed, so the deprecation exception is the
                // one rethrown.
                try
                {
                    File.Delete(target_filename); // gets around a Windows bug it seems
                }
                catch
                {
                }
                throw;
            }

            return license;
        }

        /// <summary>
        /// Follows the same flow as ExportLicenseFile, but the export is bound to a target server
        /// hostname. The plain client id is written only after deprecation succeeds, so a failed
        /// deprecation leaves the setting in its encrypted form.
        /// </summary>
        public static byte[] ExportLicenseFile2(LicenseManagerClient client, ref LicenseId lic_id,
            string target_filename, ref string error_str, string target_license_server_hostname)
        {
            error_str = "Failed to export the license due to error: ";
            byte[] license = client.ExportLicense2(lic_id, target_license_server_hostname);

            error_str = string.Format("Failed to create the folder {0} due to error: ", Path.GetDirectoryName(target_filename));
            Directory.CreateDirectory(Path.GetDirectoryName(target_filename));

            error_str = string.Format("Failed to save the transfer file {0} due to error: ", target_filename);
            using (Stream s = File.Create(target_filename))
            {
                s.Write(license, 0, license.Length);
            }

            // Deprecate
            error_str = string.Format("Failed to mark the database in transfer mode due to error: ");
            // The id is read here, before deprecation, although it is stored only afterwards.
            ClientId client_id = GetClientId(client, false, "LicenseServer");

            error_str = string.Format("Failed to deprecate the license due to error: ");
            try
            {
                client.DeprecateLicense(lic_id);
            }
            catch (Exception)
            {
                try
                {
                    File.Delete(target_filename); // gets around a Windows bug it seems
                }
                catch
                {
                }
                throw;
            }

            using (Transaction t = new Transaction(_db_cfg, null))
            {
                t.BeginTran(Transaction.TransactionLengthEnum.Medium);
                SetClientIdUnencrypted(client_id, t);
                t.CommitTran();
            }

            return license;
        }

        /// <summary>
        /// Requires the plain client id left by an export and throws otherwise. The id is
        /// re-encrypted with this server's key before the server import runs. The commit is reached
        /// only if ImportLicense returns, which keeps the new setting and the import together.
        /// </summary>
        public static LicenseId ImportLicenseFile(LicenseManagerClient client, byte[] license_file)
        {
            ClientId client_id;
            LicenseId lic_id;
            using (ServiceHelper sh = new ServiceHelper(_db_cfg, false, null))
            {
                sh.BeginTran(Transaction.TransactionLengthEnum.Medium);
                if (!HasUnencryptedClientId(sh, out client_id))
                {
                    throw new ApplicationException("The current database has not had its license exported");
                }

                KeyValuePair<byte[], byte[]> encryption_key = client.EncryptionKey;
                SetClientId(sh, encryption_key, client_id);

                lic_id = client.ImportLicense(license_file, client_id);
                sh.CommitTran();
            }

            return lic_id;
        }

        /// <summary>
        /// Works like ImportLicenseFile but calls ImportLicense2 and also hands back the client id
        /// used. HasUnencryptedClientId assigns client_id even when the method then throws.
        /// </summary>
        public static LicenseId ImportLicenseFile2(LicenseManagerClient client, byte[] license_file, out ClientId client_id)
        {
            LicenseId lic_id;
            using (ServiceHelper sh = new ServiceHelper(_db_cfg, false, null))
            {
                sh.BeginTran(Transaction.TransactionLengthEnum.Medium);
                if (!HasUnencryptedClientId(sh, out client_id))
                {
                    throw new ApplicationException("The current database has not had its license exported");
                }

                KeyValuePair<byte[], byte[]> encryption_key = client.EncryptionKey;
                SetClientId(sh, encryption_key, client_id);

                lic_id = client.ImportLicense2(license_file, client_id);
                sh.CommitTran();
            }

            return lic_id;
        }
    }
}
