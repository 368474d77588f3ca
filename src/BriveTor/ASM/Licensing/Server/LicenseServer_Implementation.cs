using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using ASM_SS;
using System.Linq;
using ASM_LicenseServerInterfaces;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using System.Text.RegularExpressions;
using System.Threading;

namespace BriveTor.ASM.Licensing.Server
{
    /// <summary>
    /// A remoting object shared by all clients. Every field is read under _lock's reader lock and
    /// changed under its writer lock, and each persistent change is written out with save_state
    /// while the writer lock is still held.
    /// </summary>
    internal class LicenseServer_Implementation : MarshalByRefObject, ILicenseServer2, IManageLicenseServer2, IManageLicenseServer3, ILicenseServer3, ILicenseServer4, IManageLicenseServer4, ILicenseServer5, ILicenseServer6, IManageLicenseServer5, IManageLicenseServer6
    {
        private const string AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE = "Assessment";
        private KeyValuePair<byte[], byte[]> _encryption_key; // encryption key has no effect on the server.
        private LicenseLookup _license_lookup;
        /// <summary>
        /// Transactions are not part of LicenseStorage, so open reservations exist only in memory
        /// and are gone after the server restarts.
        /// </summary>
        private LicenseTransactions _license_transactions;
        /// <summary>
        /// Maps each known client to the entry the server last issued for it. Lookups use the
        /// incoming id as the key, and the stored value's Sequence is the server's copy that
        /// validate_client_id checks against.
        /// </summary>
        private Dictionary<ClientId, ClientId> _client_list;
        private Dictionary<ClientId, ClientDescriptor> _client_descriptions;
        /// <summary>
        /// Entitlements for these modules are removed from every result of the simplified
        /// entitlement methods.
        /// </summary>
        private string[] _obsolete_modules = new string[] { "Integration Manager", "Forward Path Manager" };
        private string _data_storage_path;
        /// <summary>
        /// ReaderWriterLock throws ApplicationException when a lock is not granted within this many
        /// milliseconds (60 s).
        /// </summary>
        private int LOCK_TIMEOUT = 60000;
        /// <summary>
        /// Nested acquisitions on the same thread are allowed, so locked methods can call other
        /// locked methods. The private helpers called under the writer lock take no lock of their
        /// own.
        /// </summary>
        private ReaderWriterLock _lock = new ReaderWriterLock();

        //  A license server will be created at startup
        //  If no saved data file exists this will be empty,
        //  and clients will be added during a registration call.

        public LicenseServer_Implementation()
        {
            // check for existing storage
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            // The lock is acquired before try, so the finally never releases a lock this thread
            // does not hold. The same pattern is used in every locked method.
            try
            {
                GenerateEncryptionKey();
                _license_lookup = new LicenseLookup();

                _license_transactions = new LicenseTransactions();

                _client_list = new Dictionary<ClientId, ClientId>();
                _client_descriptions = new Dictionary<ClientId, ClientDescriptor>();

                // fixed location for ASM  (csidl 35 ... COMMONAPPDATA)
                this._data_storage_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                // csidl 35

                _data_storage_path = Path.Combine(_data_storage_path, "BriveTor");

                // This creates the folder if it is missing and does nothing if it exists, so the
                // .tmp and .bak files written by save_state always have somewhere to go.
                Directory.CreateDirectory(_data_storage_path);

                _data_storage_path = Path.Combine(_data_storage_path, @"imperative.dat");

                // This is a one-time migration. When no data file exists yet, data found at
                // old_path is read in the old format and then written back in the current format
                // before the normal load.
                if (!File.Exists(_data_storage_path))
                {
                    // try the old storage path
                    string new_path = _data_storage_path;
                    string old_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

                    old_path = Path.Combine(old_path, @"BriveTor");
                    old_path = Path.Combine(old_path, @"imperative.dat");

                    if (File.Exists(old_path))
                    {
                        _data_storage_path = old_path;
                        // Passing false keeps load_state_old from saving in the old format. The
                        // data is written once below by save_state.
                        load_state_old(false);
                    }

                    _data_storage_path = new_path;
                    // This always runs on a missing file, so even a fresh server with no data
                    // leaves a data file behind for load_state to read.
                    save_state();

                    // Renaming the old file keeps it from being migrated again. Errors, including
                    // a missing file, are ignored.
                    try
                    {
                        // deprecate the old ASM storage
                        File.Move(old_path, old_path + ".depr");
                    }
                    catch { }
                }
                // This reads back what was just saved, and it revalidates the licenses in either
                // case.
                load_state();
            }
            finally { _lock.ReleaseWriterLock(); }
        }

        // the licence server is a remoting singleton: it lives as long as its host, with its transactions.
        public override object InitializeLifetimeService()
        {
            // A null lease means remoting never expires this object. Its in-memory transactions
            // live as long as the host.
            return null;
        }

        /// <summary>
        /// The key pair is stored in LicenseStorage and replaced from the file by load_state, so a
        /// newly generated pair only lasts when no saved state exists.
        /// </summary>
        private void GenerateEncryptionKey()
        {
            // make a fake encryption key so the code doesn't need to change.
            Rijndael r = Rijndael.Create();
            r.GenerateKey();
            r.GenerateIV();
            this._encryption_key = new KeyValuePair<byte[], byte[]>(r.Key, r.IV);
        }

        /// <summary>
        /// Generate a new client id after a successful commit.   
        /// 
        /// The purpose of the new id is so that once an operation has been commited the client has an up-to-date
        /// copy of the id on the server.  
        /// 
        /// This is so that if the user reverts the database and commits to a different server, the server will
        /// be able to detect multiple copies of the database.
        /// </summary>
        /// <param name="client_id"></param>
        /// <returns></returns>
        private ClientId increment_client_id(ClientId client_id)
        {
            // ClientId is a struct (it is used as ClientId?), so this assignment copies it.
            // Changing Sequence below leaves the caller's client_id as it was.
            ClientId new_client_id = client_id;
            int seq = client_sequence_to_int(client_id.Sequence);

            new_client_id.Sequence = int_to_client_sequence(++seq);

            return new_client_id;
        }

        private int client_sequence_to_int(string sequence)
        {
            // Sequences are stored as decimal strings. A non-numeric sequence throws
            // FormatException here, and therefore from validate_client_id.
            return int.Parse(sequence);
        }

        private string int_to_client_sequence(int sequence)
        {
            return sequence.ToString();
        }

        /// <summary>
        /// validate that the client id is known, and that it's sequence number is currectly less that 
        ///        than or equal to 3 greater than that known by the server
        /// </summary>
        /// <param name="client_id"></param>
        private void validate_client_id(ClientId client_id)
        {
            // An unknown client id throws before any sequence check, for example after the server
            // data has been reset.
            ClientId client;
            if (!this._client_list.TryGetValue(client_id, out client))
                throw new LicenseServerException("Could not validate the client id as it was unrecognised by the license server. The license server may have been reset, in which case the database must be relicensed to this license server.");

            int seq = this.client_sequence_to_int(client_id.Sequence);
            int seq_known = this.client_sequence_to_int(client.Sequence);
            // allow the database to be 3 versions ahead of the server.
            for (int i = 0; i < 6; i++)
            {
                // The loop accepts a client sequence from seq_known - 2 up to seq_known + 3. For
                // example, with seq_known = 10 the values 8 through 13 pass, and 7 or 14 throw.
                if (seq - 3 + i == seq_known)
                    return;
            }

            throw new LicenseServerException("Invalid client sequence number. The database is out of sync with the license server. This may indicate that the database or the license server has been reverted, or the same client id is being used by multiple databases.");   
        }

        /// <summary>
        /// Confidential encryption of the data file.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        byte[] calc(byte[] data)
        {
            SHA1 sha = SHA1.Create();
            byte[] hash = sha.ComputeHash(data);
            string text = "";
            foreach (byte b in hash)
            {
                text += b.ToString("x2");
            }

            return ASM_SS.SS.H(text);

        }

        void save_state_old()
        {
            LicenseStorage storage;
            storage = new LicenseStorage(this._license_lookup, this._client_list, this._encryption_key, this._client_descriptions);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream m = new MemoryStream();
            b.Serialize(m, storage);

            byte[] data1, data2;
            data1 = m.ToArray();
            data2 = this.calc(data1);

            byte[] initial_junk = new byte[10];
            byte[] ending_junk = new byte[4];
            new Random().NextBytes(initial_junk);
            new Random().NextBytes(ending_junk);

            string adn_tmp_text = "";
            foreach (byte f in initial_junk)
            {
                adn_tmp_text += f.ToString("x2");
            }
            foreach (byte g in data2)
            {
                adn_tmp_text += g.ToString("x2");
            }
            foreach (byte h in ending_junk)
            {
                adn_tmp_text += h.ToString("x2");
            }

            string path = this._data_storage_path + ".adn.tmp";

            if (File.Exists(path))
                File.Delete(path);
            File.WriteAllText(path, adn_tmp_text, Encoding.ASCII);

            try
            {
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        SaveFiles(data1, path);
                        break;
                    }
                    catch
                    {
                        if (i == 9)
                            throw;
                        System.Threading.Thread.Sleep(500);
                    }
                }
            }
            catch
            {
                // try to use a previous save
                // this is an exceptional case since we can read the current stored file
                try
                {
                    load_state();
                }
                catch { }
                throw;
            }
        }

        /// <summary>
        /// Everything is serialised to memory first, so the file on disk is only touched once the
        /// whole state has been encoded.
        /// </summary>
        void save_state()
        {
            // we serialise to memory and then encrypt
            // in simple format (no header) as it should be secure
            LicenseStorage storage;
            storage = new LicenseStorage(this._license_lookup, this._client_list, this._encryption_key, this._client_descriptions);

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            MemoryStream m = new MemoryStream();
            b.Serialize(m, storage);

            // use the new style encode
            byte[] data = ASM_SS.SS.SE(m.ToArray());

            try
            {
                // Up to ten attempts are made, with 500 ms between them (about 4.5 s of waiting in
                // all), so that a file briefly held by another process does not fail the call.
                for (int i = 0; i < 10; i++)
                {
                    try
                    {
                        // The new data goes to .tmp first. The current file is moved to .bak and
                        // only then replaced, so at every step a complete copy exists under one of
                        // the three names.
                        File.WriteAllBytes(_data_storage_path + ".tmp", data);
                        if (File.Exists(_data_storage_path))
                        {
                            // its possible the old bak exists (if the server crashed)
                            if (File.Exists(_data_storage_path + ".bak"))
                                File.Delete(_data_storage_path + ".bak");
                            File.Move(_data_storage_path, _data_storage_path + ".bak");
                        }
                        try
                        {
                            File.Move(_data_storage_path + ".tmp", _data_storage_path);
                        }
                        catch
                        { // if this fails because something unexpected happened
                            // (and not because the emergency bak swap failed), 
                            // we should restore the old data file
                            try
                            {
                                // If the final move fails, the previous file is put back from .bak
                                // so the next load finds the last good state.
                                File.Move(_data_storage_path + ".bak", _data_storage_path);
                            }
                            catch { }
                            throw;
                        }
                        // After a successful save, the previous version stays on disk as .bak.
                        break;
                    }
                    catch
                    {
                        if (i == 9)
                            throw;
                        System.Threading.Thread.Sleep(500);
                    }
                }
            }
            catch
            {
                // try to use a previous save
                // this is an exceptional case since we can read the current stored file
                try
                {
                    // The in-memory state is reloaded from disk, so memory matches the last file
                    // that was saved. The original exception is then rethrown, not any error from
                    // the reload.
                    load_state();
                }
                catch { }
                throw;
            }
        }

        private void SaveFiles(byte[] data, string adn_tmp)
        {
            string path_tmp = _data_storage_path + ".tmp";

            using (FileStream fs = new FileStream(path_tmp, FileMode.Create, FileAccess.Write))
                fs.Write(data, 0, data.Length);

            // move old save to a backup, so if there's an error we can roll back
            string path_bak = this._data_storage_path + ".bak";

            File.Delete(path_bak);

            if (File.Exists(_data_storage_path))
                File.Move(_data_storage_path, path_bak);
            try
            {
                File.Move(path_tmp, _data_storage_path);
                File.Delete(this._data_storage_path + ".adn");
                File.Move(adn_tmp, _data_storage_path + ".adn");
            }
            catch
            {
                // if this fails, we should restore the old data file
                try
                {
                    File.Move(path_bak, this._data_storage_path);
                }
                catch { }
                throw;
            }
        }

        /// <summary>
        /// This must be called with the writer lock held. It replaces the lookup and client tables
        /// and may call save_state.
        /// </summary>
        void load_state()
        {
            bool license_file_has_changed = false;

            // With no data file, the fields set by the constructor stay as they are, and only the
            // checks below run.
            if (File.Exists(_data_storage_path))
            {

                byte[] all;
                using (FileStream fs = new FileStream(_data_storage_path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    all = new byte[fs.Length];
                    fs.Read(all, 0, (int)fs.Length);
                }

                // we serialise to memory and then encrypt
                // in simple format (no header) as it should be secure
                all = ASM_SS.SS.SD(all);
                using (MemoryStream m = new MemoryStream(all))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    LicenseStorage storage = (LicenseStorage)b.Deserialize(m);
                    this._client_list = storage.Clients;
                    this._license_lookup = storage.Lookup;
                    this._encryption_key = storage.EncryptionKey;
                    // Files saved without client descriptions give null here. An empty table is
                    // used so later lookups need no null checks.
                    if (storage.ClientDescriptions == null)
                    {
                        this._client_descriptions = new Dictionary<ClientId, ClientDescriptor>();
                    }
                    else
                    {
                        this._client_descriptions = storage.ClientDescriptions;
                    }
                }
            }

            // for all the installed licenses, check we are still valid
            List<ILicenseInfo> bad_licenses = new List<ILicenseInfo>();
            // Every valid license is rechecked against this machine at load time. A license whose
            // lockdown provider reports errors, or cannot be created from its type name, is moved
            // to the invalid set.
            foreach (ILicenseInfo info in _license_lookup.Licenses.Values)
            {
                try
                {
                    IServerLockdown server_lockdown = (IServerLockdown)Activator.CreateInstance(Type.GetType(info.ServerLockdownProviderType));

                    if (!String.IsNullOrEmpty(server_lockdown.GetInstallIDErrors(info.InstallID)))
                    {
                        bad_licenses.Add(info);
                    }
                }
                catch // a partial install_id may have been lost but the license is otherwise valid. Not sure what to do, so for now flag the license invalid.
                {
                    bad_licenses.Add(info);
                }
            }
            foreach (ILicenseInfo info in bad_licenses)
            {
                this._license_lookup.InvalidateLicense(info);
            }

            license_file_has_changed = bad_licenses.Count > 0;

            bad_licenses.Clear();
            // This second pass gives invalid licenses another chance. Any that now pass the
            // lockdown check are moved back, so a transient failure does not lose them for good.
            foreach (ILicenseInfo info in _license_lookup.InvalidLicenses.Values)
            {
                // check if it is not bad, some kind of server error may have caused
                // the licenses to be marked invalid (but valid)
                try
                {
                    IServerLockdown server_lockdown = (IServerLockdown)Activator.CreateInstance(Type.GetType(info.ServerLockdownProviderType));
                    string fail_reason = server_lockdown.GetInstallIDErrors(info.InstallID);
                    if (String.IsNullOrEmpty(fail_reason))
                    {
                        // license is not bad, restore it
                        bad_licenses.Add(info);
                    }
                }
                catch
                {
                    // Here an exception means the license is restored. In the first pass an
                    // exception means it is invalidated.
                    bad_licenses.Add(info);
                }
            }
            foreach (ILicenseInfo info in bad_licenses)
            {
                this._license_lookup.ValidateLicense(info);
            }
            license_file_has_changed = license_file_has_changed || bad_licenses.Count > 0;

            // update HasHadRetailLicense flags
            // we will look at the eval flag only on the next Add to see if it was changed
            foreach (var lic in this._license_lookup.Licenses.Where(delegate (KeyValuePair<LicenseId, LicenseFile> lic) { return !lic.Value.HasHadRetailLicense; }))
            {
                // Only licenses not yet flagged as retail are examined. The flag is only ever set
                // here, never cleared, so one retail finding stays on the license.
                if (!lic.Value.ObrotroLicenseFiles.Any())
                {
                    if (lic.Value.PreObrotroLicenseFile == null) continue;
                    // some old version licenses have no obrotro license files
                    // look at the pre obrotro licenses instead
                    var lf = lic.Value.PreObrotroLicenseFile;
                    // Module names are grouped ignoring case, so entitlements whose module names
                    // differ only in case share a list.
                    var dict = new Dictionary<string, List<int>>(StringComparer.OrdinalIgnoreCase);
                    foreach (var ent in lf.Entitlements())
                    {
                        List<int> list;
                        if (!dict.TryGetValue(ent.Module, out list))
                        {
                            list = new List<int>();
                            dict[ent.Module] = list;
                        }
                        list.Add(ent.UsageLimit);
                    }
                    bool retail = false;
                    foreach(var kv in dict)
                    {
                        // retail databases will have a wide range of usage limits, but most such limits
                        // are not the same as the trial or eval database limits.
                        if (kv.Value.Count == 3)
                        {// this module is part of the full license
                            // Only a module with exactly three entitlements is judged. A sum of
                            // 15, 30 or 1060 leaves it as non-retail, and any other sum marks the
                            // license retail. For example, limits 5, 5 and 5 sum to 15 and count
                            // as non-retail, while 10, 20 and 30 sum to 60 and count as retail.
                            switch (kv.Value.Sum())
                            {
                                case 15:
                                case 30:
                                case 1060:
                                    // Inside the switch, continue moves on to the next module. The
                                    // break in the default case leaves only the switch, and retail
                                    // stays true.
                                    continue;
                                default:
                                    retail = true;
                                    break;
                            }
                        }
                    }
                    lic.Value.HasHadRetailLicense = retail;
                }
                else
                {
                    // go through the entitlements - for any that are not eval,
                    // set it to true
                    lic.Value.HasHadRetailLicense = lic.Value.ObrotroLicenses.Entitlements.Any(ent => LicenseFile.IsLicenseTypeRetail(ent.Value.LicenseType));
                }

                // Setting the flag to true is enough to force a save. A license left false does
                // not force one.
                if (lic.Value.HasHadRetailLicense)
                    license_file_has_changed = true;
            }



            // The file is rewritten only when something changed, so a normal start leaves it
            // untouched.
            if (license_file_has_changed)
            {
                this.save_state();
            }
        }


      void load_state_old(bool allow_save)
        {
            bool license_file_has_changed = false;

            if (File.Exists(_data_storage_path))
            {

                byte[] all;
                using (FileStream fs = new FileStream(_data_storage_path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    all = new byte[fs.Length];
                    fs.Read(all, 0, (int)fs.Length);
                }
                byte[] new_data = this.calc(all);

                // determine if a tamper check failed.
                bool failed = false;
                if (File.Exists(this._data_storage_path + ".adn"))
                {
                    string file = File.ReadAllText(this._data_storage_path + ".adn", Encoding.ASCII);
                    if (file.Length == 68)
                    {
                        string hashstr_old = file.Substring(20, 40);
                        string hashstr_new = "";
                        foreach (byte b in new_data)
                        {
                            hashstr_new += b.ToString("x2");
                        }
                        failed = hashstr_old != hashstr_new;
                    }

                }
                else
                {
                    ASM_SS.SS p = new ASM_SS.SS(0);
                    byte[] old_data = p.Read();
                    failed = old_data.Length != new_data.Length;
                    if (!failed)
                    {
                        for (int i = 0; i < new_data.Length; i++)
                        {
                            if (new_data[i] != old_data[i])
                            {
                                failed = true;
                                break;
                            }
                        }
                    }
                }

                using (MemoryStream m = new MemoryStream(all))
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    LicenseStorage storage = (LicenseStorage)b.Deserialize(m);
                    this._client_list = storage.Clients;
                    this._license_lookup = storage.Lookup;
                    this._encryption_key = storage.EncryptionKey;
                    if (storage.ClientDescriptions == null)
                    {
                        this._client_descriptions = new Dictionary<ClientId, ClientDescriptor>();
                    }
                    else
                    {
                        this._client_descriptions = storage.ClientDescriptions;
                    }
                }
            }
            else
            {
                // With no data file, a non-empty record from SS means a data file was deleted, and
                // loading stops.
                ASM_SS.SS p = new SS(0);
                byte[] data = p.Read();
                if (data.Length > 0)
                    throw new LicenseServerException("Missing data file. Data file has been deleted.");
            }

            // for all the installed licenses, check we are still valid
            List<ILicenseInfo> bad_licenses = new List<ILicenseInfo>();
            foreach (ILicenseInfo info in _license_lookup.Licenses.Values)
            {
                try
                {
                    IServerLockdown server_lockdown = (IServerLockdown)Activator.CreateInstance(Type.GetType(info.ServerLockdownProviderType));
                    if (!String.IsNullOrEmpty(server_lockdown.GetInstallIDErrors(info.InstallID)))
                    {
                        bad_licenses.Add(info);
                    }
                }
                catch // a partial install_id may have been lost but the license is otherwise valid. Not sure what to do, so for now flag the license invalid.
                {
                    bad_licenses.Add(info);
                }
            }
            foreach (ILicenseInfo info in bad_licenses)
            {
                this._license_lookup.InvalidateLicense(info);
            }

            license_file_has_changed = bad_licenses.Count > 0;

            bad_licenses.Clear();
            foreach (ILicenseInfo info in _license_lookup.InvalidLicenses.Values)
            {
                // check if it isnt bad, some kind of server error may have caused
                // the licenses to be marked invalid (but valid)
                try
                {
                    IServerLockdown server_lockdown = (IServerLockdown)Activator.CreateInstance(Type.GetType(info.ServerLockdownProviderType));
                    string fail_reason = server_lockdown.GetInstallIDErrors(info.InstallID);
                    if (String.IsNullOrEmpty(fail_reason))
                    {
                        // license is not bad, restore it
                        bad_licenses.Add(info);
                    }
                }
                catch
                {
                    bad_licenses.Add(info);
                }
            }
            foreach (ILicenseInfo info in bad_licenses)
            {
                this._license_lookup.ValidateLicense(info);
            }
            license_file_has_changed = license_file_has_changed || bad_licenses.Count > 0;

            if (allow_save)
            {
                if (license_file_has_changed)
                {
                    this.save_state_old();
                }
            }
        }

        public KeyValuePair<byte[], byte[]> EncryptionKey
        {
            get { return _encryption_key; }
        }

        /// <summary>
        /// Called after the ASM database has been saved.
        /// Should increment the client's sequential id and return it.
        /// </summary>
        public ClientId CommitUsage(ClientId client_id, LicenseTransactionId license_tran, int actual_usage_count)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                LicenseEntitlement target = (LicenseEntitlement)this._license_transactions.GetTransactionTarget(license_tran);
                // This check runs before anything is changed, so a commit that would go over the
                // limit leaves the transaction in place and the usage untouched. Example:
                // HardUsageLimit 100, CurrentUsage 95, actual_usage_count 6 gives 5 < 6 and
                // throws.
                if (target.HardUsageLimit - target.CurrentUsage < actual_usage_count)
                {
                    throw new UsageExceededException("Commit of transaction failed: The entitlement usage will be exceeded.");
                }

                this._license_transactions.DeleteTransaction(license_tran);

                // target comes from the transaction, and the transaction was created by Reserve
                // from an uncloned entitlement. So this increment changes the stored license, and
                // save_state persists it.
                target.CurrentUsage += actual_usage_count;

                // The client must keep the returned id. The old id still validates only while it
                // stays within the sequence window checked in validate_client_id.
                ClientId new_client_id = this.increment_client_id(client_id);

                // The old entry is removed before the new one is added, so the dictionary never
                // holds the client twice.
                this._client_list.Remove(client_id);
                this._client_list.Add(new_client_id, new_client_id);

                // If saving fails after all retries, save_state reloads the file. That discards
                // the usage increment and the new client id made above.
                this.save_state();
                return new_client_id;
            }
            finally
            {
                this._lock.ReleaseWriterLock();
            }
        }

        public string CompanyAddress(ClientId client_id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                return _license_lookup.GetClientLicense(client_id).CompanyAddress;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public string CompanyName(ClientId client_id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                return _license_lookup.GetClientLicense(client_id).CompanyName;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public string ContactEmail(ClientId client_id)
        {
            
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                return _license_lookup.GetClientLicense(client_id).ContactEmail;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Get the current entitlements for the license and client. If module is not null, only return entitlements that match.
        /// </summary>
        /// <param name="client_id"></param>
        /// <param name="module"></param>
        /// <returns></returns>
        public LicenseEntitlement[] Entitlements(ClientId client_id, string module)
        {
            return this.Entitlements(client_id, module, null, null);
        }

        public LicenseEntitlement[] Entitlements(ClientId client_id)
        {
            return this.Entitlements(client_id, null, null, null);
        }

        public LicenseEntitlement[] Entitlements(ClientId client_id, string module, string mode)
        {
            return this.Entitlements(client_id, module, mode, null);
        }
        
        public LicenseEntitlement[] Entitlements(ClientId client_id, string module, string mode, string id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                return UnlockedEntitlements(client_id, module, mode, id, true);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }
        private LicenseEntitlement[] UnlockedEntitlements(ClientId client_id, string module, string mode, string id, bool clone_entitlements)
        {
            var list = new List<LicenseEntitlement>();
            foreach (var ent in ((LicenseFile)this._license_lookup.GetClientLicense(client_id)).Entitlements(module, mode, id))
            {
                // This is evaluated once per entitlement, so each pass of the loop also refreshes
                // the registry key used by GetLatestKnownTime.
                var current_time = GetLatestKnownTime();
                // Uncounted entitlements have a negative UsageLimit. Counted ones are kept while
                // CurrentUsage is at or below HardUsageLimit, so an entitlement exactly at its
                // limit is still returned.
                if (ent.UsageLimit < 0 || ent.CurrentUsage <= ent.HardUsageLimit)
                { // only return counted entitlements that are not exceeded
                    // Start == End marks an entitlement with no date range. Otherwise both ends of
                    // the range are inclusive.
                    if (ent.Start == ent.End || ent.Start <= current_time && ent.End >= current_time)
                        list.Add(ent);
                }
            }
            // Public callers get clones, so a remote caller cannot change stored counts. Reserve
            // and HasEntitlements pass false because a transaction target must be the stored
            // object that CommitUsage later updates.
            if (clone_entitlements)
            {
                return list.ConvertAll<LicenseEntitlement>(LicenseEntitlementImpl.CloneBase).ToArray();
            }
            else
            {
                return list.ToArray();
            }
        }

        public LicenseEntitlement[] AllEntitlements(ClientId client_id, string module, string mode, string id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                var list = ((LicenseFile)_license_lookup.GetClientLicense(client_id)).Entitlements(module, mode, id).ToList();
                return list.ConvertAll<LicenseEntitlement>(LicenseEntitlementImpl.CloneBase).ToArray();
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Gets the latest known time, and also sets a registry value at HKCU\Software\Classes\CLSID\{{2985F36A-E2B5-43e2-80CD-3A851796B06F}\LastWriteTime
        /// which is used by future calls to this method to discern whether the computer clock been turned backward.
        /// </summary>
        /// <returns></returns>
        static DateTime GetLatestKnownTime()
        {
            // The key's last write time serves as the latest time the server has seen. The key's
            // contents are not used.
            var regkeypath = @"Software\Classes\CLSID\{2985F36A-E2B5-43e2-80CD-3A851796B06F}";
            var time = DateTime.UtcNow;

            try
            {
                UIntPtr key;
                int result = Win32Functions.RegCreateKeyEx(
                    Win32Functions.HKEY_CURRENT_USER,
                    regkeypath,
                    0,
                    null,
                    Win32Functions.RegOption.NonVolatile,
                    Win32Functions.RegSAM.AllAccess,
                    new UIntPtr(),
                    out key,
                    out Win32Functions.RegResult regcreateresult);

                // Any registry failure falls back to the plain clock rather than failing the
                // caller.
                if (result != 0) return time;
                

                DateTime latest_access = DateTime.MinValue;

                try
                {
                    // A key that has just been created has no earlier time to compare against, so
                    // the current clock is used as is. The key's write time then marks this call.
                    if (regcreateresult == Win32Functions.RegResult.CreatedNewKey)
                    {
                        // ok, the registry is clean
                        return time;
                    }

                    // get the last write time of the registry key....
                    uint numchildkeys;
                    System.Text.StringBuilder classtypebuf;
                    uint classtypelen = 0;
                    uint maxchildkeylen, maxclasslen, numvalues, maxvalelen, maxvalnamelen, sdlen;
                    uint[] createtime = new uint[2];

                    result = Win32Functions.RegQueryInfoKey(
                        key,
                        out classtypebuf,
                        ref classtypelen,
                        new System.IntPtr(0),
                        out numchildkeys,
                        out maxchildkeylen,
                        out maxclasslen,
                        out numvalues,
                        out maxvalnamelen,
                        out maxvalelen,
                        out sdlen,
                        createtime);

                    if (result != 0) return time;

                    // The two halves of the FILETIME are joined as high << 32 plus low. For
                    // example, high 1 and low 2 give 4294967298.
                    long createtime64 = ((long)createtime[1] << 32) + createtime[0];

                    // FromFileTime yields local time, so the value is converted back to UTC before
                    // it is compared with DateTime.UtcNow.
                    latest_access = DateTime.FromFileTime(createtime64).ToUniversalTime();
                }
                finally
                {
                    Win32Functions.RegCloseKey(key);
                }

                // When the clock has moved forward, the key is recreated so its write time becomes
                // now. Otherwise the stored time is returned, so setting the clock back cannot
                // move the result earlier. Example: with the key written at T and the clock
                // showing T minus one hour, T is returned.
                if (time > latest_access)
                {
                    // delete and recreate the key - cleaning out all data...
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKey(regkeypath);
                    Microsoft.Win32.Registry.CurrentUser.CreateSubKey(regkeypath).Close();
                }
                else
                {
                    // the current time is earlier than the last recorded access date, 
                    // we should use this instead
                    time = latest_access;
                }
            }
            catch
            {
                // ignore this exception
            }

            // The catch above also covers DeleteSubKey and CreateSubKey, so a failure there
            // returns either the clock time or the stored time, depending on where it happened.
            return time;
        }

        /// <summary>
        /// Returns true iff entitlements exist for this ClientId, module and requested usage count.
        /// </summary>
        public bool HasEntitlements(ClientId client_id, string module)
        {
            return HasEntitlements(client_id, module, null, null);
        }

        public bool HasEntitlements(ClientId client_id, string module, string mode, string id)
        {
            return this.Entitlements(client_id, module, mode, id).Length > 0;
        }

        public bool HasEntitlements(ClientId client_id, string module, string mode)
        {
            return this.Entitlements(client_id, module, mode).Length > 0;
        }

        public bool HasEntitlements(ClientId client_id, uint requested_usage)
        {
            return HasEntitlements(client_id, null, null, null, requested_usage);
        }

        public bool HasEntitlements(ClientId client_id, string module, uint requested_usage)
        {
            return HasEntitlements(client_id, module, null, null, requested_usage);
        }

        public bool HasEntitlements(ClientId client_id, string module, string mode, string id, uint requested_usage)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                foreach (var ent in UnlockedEntitlements(client_id, module, mode, id, false))
                {
                    if (ent.UsageLimit < 0)
                        return true;

                    if (ent.HardUsageLimit - ent.CurrentUsage >= requested_usage)
                        return true;
                }

                return false;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public bool HasEntitlements(ClientId client_id, string module, string mode, uint requested_usage)
        {
            return this.HasEntitlements(client_id, module, mode, null, requested_usage);
        }

        /// <summary>
        /// This calculates how much is available after outstanding transactions, and returns a transaction ID.
        /// It doesn't actually reserve the count (i.e. make it unavailable in a future call).
        /// 
        /// valid parameters are as follows:
        ///      id == null: uses module + mode to match.
        ///      id != null && mode == null: uses id to match
        ///      id != null && mode != null: uses id + mode to match
        ///      
        ///      NOTE: module is not optional.
        /// </summary>
        public LicenseTransactionId Reserve(ClientId client_id, string module, string mode, string id, uint requested_count)
        {
            // The writer lock is held across the availability check and NewTransaction. This keeps
            // another Reserve from reading the same free count in between.
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            LicenseTransactionId transaction;
            try
            {
                // NOTE use UnlockedEntitlements rather than entitlements so a requested transaction is only matched to a single entitlement.
                // this is to try and simplify the search of the database when a transcation is comitted.
                // if this was allowed, there could be many possible entitlements that could reduce their usage counts when the transaction is committed.

                // it is desireable to match multiple possible entitlements in the interests of reducing reservation errors.
                
                validate_client_id(client_id);
                // Purging runs before the available count is computed, so abandoned transactions
                // older than the 48 hour span stop holding their counts.
                this._license_transactions.PurgeExpiredTransactions(TimeSpan.FromHours(48));

                LicenseEntitlement[] ents = UnlockedEntitlements(client_id, module, mode, id, false);

                // A reservation must resolve to exactly one entitlement, so CommitUsage has a
                // single target to charge.
                switch (ents.Length)
                {
                    case 0:
                        throw new UsageExceededException("Tried to reserve a request count for a non-existent entitlement.");
                    case 1:
                        LicenseEntitlement target = ents[0];
                        // An uncounted entitlement starts from int.MaxValue. Pending transactions
                        // and the new request are then subtracted from that.
                        int current_avail = int.MaxValue;
                        if (target.UsageLimit >= 0)
                            current_avail = target.HardUsageLimit - target.CurrentUsage;

                        // Open transactions on the same entitlement count against the available
                        // total, so two reservations cannot both claim the last free uses before
                        // either commits.
                        IEnumerable<LicenseTransactionWithCount> transactions = this._license_transactions.GetTargetTransactions(target);
                        foreach (LicenseTransactionWithCount transaction2 in transactions)
                        {
                            current_avail -= (int)transaction2.RequestedCount;
                        }
                        // Worked example: HardUsageLimit 100, CurrentUsage 90, pending requests of
                        // 4 and 3, and a new request of 5 give 100 - 90 - 4 - 3 - 5 = -2. The call
                        // throws, and the message reports 3 available.
                        current_avail -= (int)requested_count;
                        if (current_avail < 0)
                        {
                            string message = string.Format("Tried to reserve {3} use{5} for module: '{0}' mode: '{1}', id: '{2}' with only {4} available usages.", module, mode, id, requested_count, current_avail + requested_count, requested_count == 1 ? string.Empty : "s");
                            throw new UsageExceededException(message);
                        }

                        // have a target, create transaction
                        transaction = this._license_transactions.NewTransaction(requested_count, target);
                        break;
                    default:
                        throw new UsageExceededException("Tried to reserve a request count using ambiguous parameters to specify the entitlement.");
                }
            }
            finally
            {
                this._lock.ReleaseWriterLock();
            }
            return transaction;
        }

        public LicenseTransactionId Reserve(ClientId client_id, string module, string mode, uint requested_count)
        {
            return this.Reserve(client_id, module, mode, null, requested_count);
        }

        /// <summary>
        /// Aborts a transaction without modifying eny usage counts.
        /// </summary>
        public void Rollback(ClientId client_id, LicenseTransactionId license_tran)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                this._license_transactions.DeleteTransaction(license_tran);
            }
            finally
            {
                this._lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Return the install id for the client's license
        /// </summary>
        /// <param name="client_id"></param>
        public string InstallID(ClientId client_id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                return _license_lookup.GetClientLicense(client_id).InstallID;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }


        /// <summary>
        /// Return all the valid licenses that are not assigned to a client
        /// </summary>
        public ILicenseInfo[] UnusedLicenses()
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                List<ILicenseInfo> unused_licenses = new List<ILicenseInfo>();
                foreach (LicenseFile info in _license_lookup.Licenses.Values)
                {
                    if (info.ClientId == null)
                    {
                        unused_licenses.Add((ILicenseInfo)new LicenseInfo(info));
                    }
                }
                return unused_licenses.ToArray();
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Add a license to the server with no client.
        /// </summary>
        public LicenseId AddLicense(byte[] license_info)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                LicenseFile lf = DeserialiseLicenseFile(license_info);
                ThrowIfTransferLicense(lf);

                return this.AddLicenseFailIfExists(lf);
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        static void ThrowIfTransferLicense(LicenseFile lf)
        {
            // check transfer license - use import
            if (lf.UpgradeMode == UpgradeModeEnum.Transfer)
                throw new LicenseServerException("The specified file is a Transfer license. You must use the Import functionality to import it.");
        }

        // throw if exists
        LicenseId AddLicenseFailIfExists(LicenseFile lf)
        {
            return AddLicenseFailIfExists(lf, true);
        }
        LicenseId AddLicenseFailIfExists(LicenseFile lf, bool save_state)
        {
            IServerLockdown server_lockdown = (IServerLockdown)Activator.CreateInstance(Type.GetType(lf.ServerLockdownProviderType));
            string fail_reason = server_lockdown.GetInstallIDErrors(lf.InstallID);
            if (!String.IsNullOrEmpty(fail_reason))
            {
                throw new LicenseServerException("License is not valid for this server: " + fail_reason);
            }
            this._license_lookup.AddLicense(lf);
            if (save_state)
                this.save_state();
            return lf.ID;
        }

        /// <summary>
        /// Generate a unique id for a client, so that a license can be locked to the client.
        /// A client id is unique for a new database, and will remain unchanged an existing
        /// unless the client id is specifically lost (e.g. at database creation).
        /// </summary>
        public ClientId GenerateClientId()
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                ClientId client_id = new ClientId();
                client_id.Identifier = Guid.NewGuid().ToString();
                // New clients start at sequence "0", and CommitUsage raises it by one on each
                // commit.
                client_id.Sequence = int_to_client_sequence(0);
                // No save is made here, so a new client is only persisted when a later call saves
                // the state.
                this._client_list.Add(client_id, client_id);
                return client_id;
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        public ILicenseInfo GetClientLicense(ClientId client_id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                return new LicenseInfo(_license_lookup.GetClientLicense(client_id));
            }
            catch (EntityNotFound)
            {
                return null;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public ClientDescriptor? GetClientDescriptor(ClientId client_id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                ClientDescriptor descr;
                if (_client_descriptions.TryGetValue(client_id, out descr))
                    return descr;
                else
                    return null;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }
        
        public void SetClientDescriptor(ClientId client_id, ClientDescriptor? descriptor)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                // Descriptors can only be set for known clients. Clearing a descriptor that does
                // not exist writes nothing.
                if (!this._client_list.ContainsKey(client_id))
                    throw new EntityNotFound("The client id specified in a call to SetClientDescriptor could not be found.");

                bool altered_cache = true;
                if (descriptor == null)
                {
                    if (_client_descriptions.ContainsKey(client_id))
                        _client_descriptions.Remove(client_id);
                    else
                        altered_cache = false;
                }
                else
                    _client_descriptions[client_id] = descriptor.Value;

                // Setting a descriptor always saves, even when the value is unchanged.
                if (altered_cache)
                    save_state();
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        public void AttachToLicense(ClientId client_id, LicenseId license_id)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                this._AttachToLicense(client_id, license_id);
            }
            finally
            {
                this._lock.ReleaseWriterLock();
            }
        }
        private void _AttachToLicense(ClientId client_id, LicenseId license_id)
        {
            this.validate_client_id(client_id);
            // A client holds at most one license. Replacing it has to go through UpgradeLicense,
            // which carries the usage over.
            if (_license_lookup.ClientHasLicense(client_id))
                throw new LicenseServerException("This client already has a license. You must call UpgradLicense.");

            _license_lookup.AttachClientToLicense(client_id, license_id);
            this.save_state();
        }

        public void UpgradeLicense(ClientId client_id, LicenseId license_id)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                LicenseFile lf;
                if (!this._license_lookup.Licenses.TryGetValue(license_id, out lf))
                {
                    throw new LicenseServerException("The specified license does not exist");
                }

                // A client with no license is simply attached, so an upgrade also works as a first
                // attach.
                if (!_license_lookup.ClientHasLicense(client_id))
                {
                    _AttachToLicense(client_id, license_id); // could have been corrupted
                    return;
                }
                LicenseFile current_license_file = (LicenseFile)_license_lookup.GetClientLicense(client_id);
                // Identical license ids are a no-op rather than an error.
                if (current_license_file.ID.Identifier == lf.ID.Identifier)
                    return; // nothing to do

                if (lf.UpgradeMode == UpgradeModeEnum.NotUpgradeLicense)
                    throw new LicenseServerException("The specified license is not an upgrade license.");

                // A mismatch is only refused when both upgrade codes are set. A null code on
                // either side is accepted.
                if (current_license_file.UpgradeCode != null && lf.UpgradeCode != null && current_license_file.UpgradeCode != lf.UpgradeCode)
                    throw new LicenseServerException("The specified license is not an upgrade of the client's current license file.");

                // The client is detached before the usage is copied and attached again after, so a
                // failure in between leaves the client without a license.
                this._license_lookup.DetachClientLicense(client_id);

                foreach (LicenseEntitlement old_ent in current_license_file.Entitlements())
                {
                    foreach (LicenseEntitlement new_ent in lf.Entitlements())
                    {
                        if (old_ent.Module == new_ent.Module &&
                            old_ent.Mode == new_ent.Mode &&
                            old_ent.ID == new_ent.ID)
                        {
                            // Usage follows the entitlement when module, mode and ID all match. If
                            // several old entitlements match one new one, the last match wins.
                            new_ent.CurrentUsage = old_ent.CurrentUsage;
                        }
                    }
                }

                this._license_lookup.AttachClientToLicense(client_id, license_id);

                this.save_state();
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        public string RetrieveLocalMachineId(LicenseId license_id)
        {
            LicenseFile lf;
            // The invalid set is searched as well, so the machine id can still be read for a
            // license that failed its lockdown check.
            if (!_license_lookup.Licenses.TryGetValue(license_id, out lf))
                if (!_license_lookup.InvalidLicenses.TryGetValue(license_id, out lf))
                    throw new LicenseServerException("An invalid license_id was specified in the call to: RetrieveLocalMachineId");

            return RetrieveLocalMachineId(lf.ServerLockdownProviderType);
        }


        public string RetrieveLocalMachineId(string type)
        {
            Type lockdown_type = Type.GetType(type);
            if (lockdown_type == null)
                throw new LicenseServerException(String.Format("The server lockdown type {0} could not be found.", type));
            IServerLockdown server = (IServerLockdown)Activator.CreateInstance(lockdown_type);
            return server.GetMachineId();
        }

        /// <summary>
        /// Test that the license server is serving - use by the license admin program.
        /// </summary>
        /// <returns></returns>
        public string Ping()
        {
            return "Alive";
        }

        public ClientId[] UnlicensedClients()
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                // The copy is made from the client table, and every client attached to a valid
                // license is removed. Clients bound only to invalid or deprecated licenses are
                // therefore listed as unlicensed.
                Dictionary<ClientId, ClientId> unlicensed_clients = new Dictionary<ClientId, ClientId>(_client_list);
                foreach (ILicenseInfo info in _license_lookup.Licenses.Values)
                {
                    if (info.ClientId != null)
                        unlicensed_clients.Remove(info.ClientId.Value);
                }

                return new List<ClientId>(unlicensed_clients.Values).ToArray();
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public ILicenseInfo[] Licenses()
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                ILicenseInfo[] licences = new ILicenseInfo[_license_lookup.Licenses.Values.Count];
                int pos = 0;
                foreach (ILicenseInfo info in _license_lookup.Licenses.Values)
                {
                    licences[pos++] = new LicenseInfo(info);
                }
                return licences;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// Add a license to the server, optionally throwing an exception if the license 
        /// file already exists in the license storage.
        /// </summary>
        public LicenseId AddLicense(byte[] license_xml, bool throw_if_exists)
        {
            // With true, the license goes through AddLicenseFailIfExists. With false, the private
            // AddLicense below skips a license whose ID is already present and saves nothing for
            // it.
            if (throw_if_exists)
                return AddLicense(license_xml);

            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                LicenseFile lf = DeserialiseLicenseFile(license_xml);
                ThrowIfTransferLicense(lf);
                // does not throw if the license exists
                return AddLicense(lf);
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// export the license to the client in gzip binary format for transfer to another license server.
        /// </summary>
        /// <param name="lic_id"></param>
        /// <returns></returns>
        public byte[] ExportLicense(LicenseId lic_id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                ExportedLicense exp = new ExportedLicense();
                byte[] data;

                // Export format: the license is serialised with BinaryFormatter, compressed with
                // gzip, hashed with SS.S, and then wrapped in a serialised ExportedLicense.
                // DeserialiseTransferFile reverses these steps in the opposite order.
                if (this._license_lookup.Licenses.ContainsKey(lic_id))
                {
                    // we arent currently tampering with the license. Note that if we want to mark
                    // a license as tampered with, we could simply break it, thus changing the license type
                    LicenseFile lic = this._license_lookup.Licenses[lic_id];

                    // because the clients have been remapped, we need to set the client
                    // id of this license to the new decrypted value....

                    if (lic.ClientId != null)
                    {
                        if (this._client_list.ContainsKey(lic.ClientId.Value))
                        {
                            // This writes the entry held in _client_list into the stored license
                            // itself. ExportLicense2 makes the same change on a clone.
                            lic.ClientId = this._client_list[lic.ClientId.Value];
                        }
                    }

                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    MemoryStream m = new MemoryStream();
                    b.Serialize(m, lic);
                    data = m.ToArray();

                    MemoryStream compressor = new MemoryStream();
                    System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(compressor, System.IO.Compression.CompressionMode.Compress);
                    zip.Write(data, 0, data.Length);
                    zip.Close();

                    data = compressor.ToArray();

                    exp.data = data;

                    ExportEncrypt(exp);
                    exp.hash = ExportHash(exp.data);
                }
                else
                {
                    throw new LicenseServerException("Tried to export an unknown license");
                }

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b2 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                MemoryStream m2 = new MemoryStream();
                b2.Serialize(m2, exp);
                return m2.ToArray();
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        /// <summary>
        /// temporary method used to import a license that has been exported and transferred to this license server
        /// </summary>
        /// <param name="data">a byte array of the form exported by the ExportLicense method on this server, or an alternative terminal license server</param>
        /// <returns>the license id of the imported license</returns>
        public LicenseId ImportLicense(byte[] data, ClientId? target_client_id)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                LicenseFile lic = DeserialiseLicenseFile(data);
                // A license bound to a client is only accepted when the target has the same
                // Identifier. Sequence is not compared. An unbound license is accepted with or
                // without a target.
                if (lic.ClientId != null || target_client_id != null)
                {
                    if (lic.ClientId != null && (target_client_id == null || lic.ClientId.Value.Identifier != target_client_id.Value.Identifier))
                    {
                        throw new LicenseServerException("The license file is bound to a different database");
                    }
                }

                if (lic.UpgradeMode != UpgradeModeEnum.Transfer)
                    throw new ApplicationException("The license is not a transfer license.");

                //  need to add ClientId if the client doesn't exist
                if (lic.ClientId != null)
                {
                    // A client unknown here is added with the sequence carried in the file, so the
                    // validate_client_id in _AttachToLicense passes for it.
                    if (!this._client_list.ContainsKey(lic.ClientId.Value))
                    {
                        this._client_list[lic.ClientId.Value] = lic.ClientId.Value;
                    }
                }

                // give an informative error if the a different license with this id exists
                // but isnt a transfer license
                {
                    LicenseFile olic = null;
                    if (_license_lookup.Licenses.TryGetValue(lic.ID, out olic) ||
                        _license_lookup.InvalidLicenses.TryGetValue(lic.ID, out olic) ||
                        _license_lookup.DeprecatedLicenses.TryGetValue(lic.ID, out olic))
                    {
                        // When the ID is deprecated, this second TryGetValue overwrites olic with
                        // the deprecated entry. That entry is the one compared and removed below.
                        if (olic.UpgradeMode == UpgradeModeEnum.Transfer || _license_lookup.DeprecatedLicenses.TryGetValue(lic.ID, out olic))
                        {
                            // remove the old one
                            if (olic.ClientId == null && lic.ClientId == null ||
                                olic.ClientId != null && lic.ClientId != null && olic.ClientId.Value.Identifier == lic.ClientId.Value.Identifier && olic.ClientId.Value.Sequence == lic.ClientId.Value.Sequence)
                                _license_lookup.RemoveLicense(olic);
                        }
                    }
                }

                // do not check if this file exists because some products might
                // not have assigned a client_id in DDS
                // attach it to the client
                AddLicenseFailIfExists(lic, false);
                // _AttachToLicense already saves. The later save covers an unbound license, which
                // is not attached.
                if (lic.ClientId != null)
                    this._AttachToLicense(lic.ClientId.Value, lic.ID);

                this.save_state();
                return lic.ID;
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }
        /// <summary>
        /// Deprecate a license file, preventing it from being attached to any clients.
        /// </summary>
        /// <param name="id"></param>
        public void DeprecateLicense(LicenseId id)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                // This is saved at once so the deprecation is on disk before the call returns.
                _license_lookup.DeprecateLicense(id);
                // save state, so the calling program 
                // knows this license is future nonusuable.
                this.save_state();

            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }


        public void UpgradeLicensedServerVersion(string[] server_version_upgrade_codes)
        {
            try
            {
                List<LicenseFile> to_upgrade = new List<LicenseFile>();
                List<BuildVersion> maxversions = new List<BuildVersion>();

                foreach (string code in server_version_upgrade_codes)
                {
                    string upgcode = code; // of the form "<licenseid-bytes><vers1-int><vers2-int>"
                    // Codes may come with their base64 padding stripped. '=' is added back up to a
                    // multiple of 4, so for example 22 characters become 24 ending in "==".
                    if (upgcode.Length > 0)
                    {   // add padding characters up to a multiple of 4
                        while ((upgcode.Length % 4) != 0)
                            upgcode += '=';
                    }
                    try
                    {
                        byte[] bytesenc = Convert.FromBase64String(upgcode);
                        byte[] bytes = SS.SD(bytesenc);
                        // A Guid is 16 bytes, so a decoded code needs at least 20 bytes: the
                        // license guid, then two Int16 values for major and minor.
                        int guidsz = Guid.NewGuid().ToByteArray().Length;
                        if (bytes.Length < guidsz + 4)
                            throw new Exception("Upgrade code is too short");
                        byte[] guidbytes = new byte[guidsz];
                        Array.Copy(bytes, guidbytes, guidbytes.Length);
                        Guid licenseid = new Guid(guidbytes);
                        // BitConverter uses the machine's byte order, and the values are read from
                        // offsets 16 and 18.
                        short maxvers1 = BitConverter.ToInt16(bytes, guidsz);
                        short maxvers2 = BitConverter.ToInt16(bytes, guidsz + 2);

                        // One code can match several licenses that share an UpgradeCode, and each
                        // match gets its own entry in maxversions at the same index.
                        foreach (var lic in this._license_lookup.Licenses)
                        {
                            if (lic.Value.UpgradeCode != null && lic.Value.UpgradeCode.Value == licenseid)
                            {
                                to_upgrade.Add(lic.Value);
                                maxversions.Add(new BuildVersion() { Major = maxvers1, Minor = maxvers2 });
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw new Exception("Invalid upgrade code: " + upgcode + "\r\nError: " + e.Message);
                    }
                }

                // Every code is parsed before any license is changed, so one bad code leaves all
                // licenses unchanged.
                _lock.AcquireWriterLock(LOCK_TIMEOUT);
                try
                {
                    for (int i = 0; i < to_upgrade.Count; i++)
                    {
                        to_upgrade[i].MaxServerVersion = maxversions[i];
                    }

                    this.save_state();
                }
                finally { _lock.ReleaseWriterLock(); }
            }
            catch (Exception e)
            {
                // Every failure, including a lock timeout, comes back as a plain Exception that
                // carries only the message.
                throw new Exception("Failed to upgrade the License's Max Server Version due to error: " + e.Message);
            }
        }

        public void AddObrotroLicenseFiles(FileData[] license_files, bool eval_licenses, ClientId client_id)
        {
            
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                if (!this._client_list.ContainsKey(client_id))
                    throw new LicenseServerException("The specified client id (database) is unknown to the license server.");

                // Hashes are only filled for eval files. They are recorded in EvalLicenses at the
                // end, once the add has succeeded.
                Dictionary<FileData, string> hashes = new Dictionary<FileData, string>();
                if (eval_licenses)
                    EnsureEvalLicensesAreValid(license_files, hashes);

                Dictionary<FileData, List<string>> new_sigs = new Dictionary<FileData, List<string>>();
                bool files_have_eval_license = false;
                // For eval files the signature map stays empty and files_have_eval_license stays
                // false, so no signatures are recorded for them.
                if (!eval_licenses) // only new non-eval licenses need verification that they haven't been used before.
                    new_sigs = EnsureNewFilesHaveNotBeenUsed(client_id, license_files, out files_have_eval_license);

                bool new_license = false;
                LicenseId old_lic_id;
                LicenseFile target;
                if (!_license_lookup.TryGetClientLicense(client_id, out old_lic_id))
                {
                    target = CreateNewLicenseFile();
                    new_license = true;
                }
                else
                {
                    if (!this._license_lookup.Licenses.TryGetValue(old_lic_id, out target))
                        throw new LicenseServerException("The database's current license is not valid.");

                    // Eval files may only be added to a license that has no entitlements yet.
                    if (eval_licenses && target.Entitlements().Any())
                        throw new LicenseServerException("The database is already licensed. Evaluation licenses cannot be added to it.");

                    if (!eval_licenses)
                    {
                        // user is trying to add a full license.
                        if (target.HasHadRetailLicense)
                        {
                            // the client cannot add an eval license file to this database
                            if (files_have_eval_license)
                            {
                                throw new LicenseServerException("This is an evaluation license file. You cannot use it with this database, because the database already has a full (retail) license.");
                            }
                        }

                        // not an eval license being added - there are more checks that need to 
                        // be performed.   What if the eval license file being added is the one I used last time?
                        // I might be overwriting my full license with something else.
                        bool target_license_is_trial = false;
                        // If any current file's hash is a recorded eval file, the license is
                        // treated as a trial. Its files and entitlements are wiped so the new
                        // files replace them instead of being merged in.
                        foreach (var lff in target.ObrotroLicenses.LicenseFiles)
                        {
                            string hash = MD5Utility.GetHashString(lff.Data);
                            if (_license_lookup.EvalLicenses.ContainsKey(hash))
                            {
                                target_license_is_trial = true;
                                break;
                            }
                        }
                        if (target_license_is_trial)
                        {
                            target.ObrotroLicenses.LicenseFiles.Clear();
                            target.ObrotroLicenses.Entitlements.Clear();
                            target.ClearEntitlements();
                        }
                    }
                }

                

                // Add receives the latest known time, so the times it checks are not fooled by a
                // clock set back.
                target.Add(license_files, eval_licenses, GetLatestKnownTime());

                // Platinum activation is reapplied only while its expiry has not passed by the
                // latest known time.
                if (target.PlatinumExpiry != null)
                {
                    var time = GetLatestKnownTime();
                    if (time <= target.PlatinumExpiry)
                        target.MakePlatinumActivated(target.PlatinumExpiry.Value);
                }

                // Licenses saved without this list get an empty one, so the append below always
                // works.
                if (target.ObrotroLicenses.UsedSignatures == null)
                    target.ObrotroLicenses.UsedSignatures = new List<string>();
                // Only signatures not already on this license are appended, so adding the same
                // retail file again does not grow the list.
                var new_signatures = new_sigs.SelectMany(item => item.Value);
                new_signatures = new_signatures.Where(delegate(string new_sig) {return !target.ObrotroLicenses.UsedSignatures.Contains(new_sig);});
                target.ObrotroLicenses.UsedSignatures.AddRange(new_signatures);

                // A new license file is added (which saves) and then attached (which saves again)
                // before the final save below.
                if (new_license)
                {
                    var new_lic_id = this.AddLicense(target);
                    this._AttachToLicense(client_id, new_lic_id);
                }

                var time2 = DateTime.UtcNow;
                if (eval_licenses)
                {
                    foreach (string hash in hashes.Values)
                    {
                        // Only the first sighting of an eval file is recorded, so its 30-day
                        // period starts on first use and adding the file again does not restart
                        // it.
                        if (!_license_lookup.EvalLicenses.ContainsKey(hash))
                        {
                            _license_lookup.EvalLicenses[hash] = time2;
                        }
                    }
                }
                this.save_state();
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Throw if any of the eval licenses are too old.
        /// </summary>
        void EnsureEvalLicensesAreValid(FileData[] license_files, Dictionary<FileData, string> hashes)
        {
            foreach (var lff in license_files)
            {
                string hash = MD5Utility.GetHashString(lff.Data);
                hashes[lff] = hash;
                DateTime dt;
                if (_license_lookup.EvalLicenses.TryGetValue(hash, out dt))
                {
                    // Eval files expire 30 days after they were first recorded. At exactly 30 days
                    // the comparison is still false, and later it throws.
                    if (dt + TimeSpan.FromDays(30) < DateTime.UtcNow)
                        throw new LicenseServerException("The evaluation period started more than 30 days ago. Databases can no longer be used in evaluation mode.");


                }
            }

        }


        public string HostName
        {
            get
            {
                // because the obrotro license server file is allocated a name dynamically (it auto assigns a port)
                // it is sometimes necessary to determine the server name dynamically to ensure that
                // the server can be used - this is because the name of the server is embedded in 
                // the license files themselves.
                return ObrotroLicenseServer.GetHostName();
            }
        }

        private Dictionary<FileData, List<string>> EnsureNewFilesHaveNotBeenUsed(ClientId client_id, FileData[] license_files, out bool files_have_eval_license)
        {
            // server_config_exists ends up true when allow_duplicate_increment.txt is absent. If
            // checking the path fails, it also stays true, which keeps the duplicate check on.
            bool server_config_exists = true;
            files_have_eval_license = false;
            try
            {
                // get this file as early as possible to emphasize that it may have suddenly been deleted
                var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                path = System.IO.Path.Combine(path, @"BriveTor\allow_duplicate_increment.txt");
                server_config_exists = !File.Exists(path);
            }
            catch { }

            var newsigs = new Dictionary<FileData, List<string>>();
            // Only SIGN="..." attributes preceded by whitespace are read, and only from the lines
            // returned by GetIncrementLines.
            var regex = new Regex("\\sSIGN=\"([^\"]*)\"");
            // Any line containing LT=Eval, in any case, marks the batch as eval. Once set, the
            // flag stays true for the rest of the files.
            var eval_regex = new Regex("LT=Eval", RegexOptions.IgnoreCase);

            // Files with no data are skipped and produce no signatures.
            foreach (FileData file in license_files.Where(delegate(FileData file) { return file.Data != null; }))
            {
                string text = Encoding.UTF8.GetString(file.Data);
                List<string> lines = ObrotroLicenseFile.GetIncrementLines(new StringReader(text));
                foreach (string line in lines)
                {
                    if (!files_have_eval_license)
                        files_have_eval_license = eval_regex.Match(line).Success;
                    // look for signatures
                    MatchCollection mstext = regex.Matches(line);
                    foreach (Match mtext in mstext)
                    {
                        string new_signature = mtext.Groups[1].Value;
                        // Signatures are reduced to upper-case hex digits before they are compared
                        // or stored. For example, "ab-12 cd" becomes "AB12CD".
                        new_signature = this.SanitizeSignature(new_signature);

                        if (!newsigs.ContainsKey(file))
                            newsigs.Add(file, new List<string>());
                        newsigs[file].Add(new_signature);
                    }
                }
            }

            // The eval flag above is computed even when the check is off. Only the signature check
            // and signature recording are skipped.
            if (!server_config_exists)
            {
                // disable this whole feature if the allow_duplicate_increment file
                // exists - meaning that the user has specifically elected
                // to allow the duplicates
                return new Dictionary<FileData, List<string>>();
            }

            // Valid, invalid and deprecated licenses are all searched, so a signature stays used
            // after its license is invalidated or deprecated.
            var licenses = _license_lookup.InvalidLicenses.Concat(_license_lookup.Licenses).Concat(_license_lookup.DeprecatedLicenses);
            foreach (var newsigsfile in newsigs)
            {
                foreach (string new_signature in newsigsfile.Value)
                {
                    foreach (var lic in licenses.Where(
                        delegate(KeyValuePair<LicenseId, LicenseFile> lic)
                        {
                            // Only licenses bound to another client are searched. The same client
                            // may add a file again, and unbound licenses are ignored.
                            return lic.Value.ClientId != null && lic.Value.ClientId.Value.Identifier != client_id.Identifier;
                        }))
                    {
                        if (lic.Value.ObrotroLicenses.UsedSignatures != null)
                        {
                            List<string> used_sigs = lic.Value.ObrotroLicenses.UsedSignatures;
                            // Comparison ignores case, matching the upper-casing done by
                            // SanitizeSignature.
                            if (used_sigs.Any(delegate(string used_sig) { return string.Compare(new_signature, used_sig, true) == 0; }))
                            {
                                string msg = string.Format("An entitlement in the file {0} has already been used on this license server. This license file cannot be reused.", newsigsfile.Key.Name);

                                throw new LicenseServerException(msg);
                            }
                        }
                    }
                }
            }

            // The caller records these on the target license. That record is what the next
            // client's check compares against.
            return newsigs;
        }

        static Regex _sanitize_signatures_re = new Regex("[^0123456789ABCDEF]", RegexOptions.IgnoreCase);
        private string SanitizeSignature(string p)
        {
            return _sanitize_signatures_re.Replace(p, "").ToUpperInvariant();
        }

        bool IsLicenseATrialLicense(LicenseFile lf)
        {
            // A trial license is exactly one file whose MD5 hash is recorded in EvalLicenses.
            if (lf.ObrotroLicenseFiles.Length != 1)
                return false; // trial licenses always have just one license file
            string hash = MD5Utility.GetHashString(lf.ObrotroLicenseFiles[0].Data);
            return _license_lookup.EvalLicenses.ContainsKey(hash);
        }

        /// <summary>
        /// Export a license while allowing installed_id to be excluded and updated in the returned license object.
        /// </summary>
        public byte[] ExportLicense2(LicenseId lic_id, string target_server_name)
        {
            // A case-insensitive match with this server's own host name is refused before any lock
            // is taken.
            if (string.Compare(this.HostName, target_server_name, true) == 0)
                throw new LicenseServerException("A license cannot be exported to the same license server. Please specify a different target license server.");

            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                // From here on, all changes are made to a clone, so the stored license keeps its
                // InstallID, UpgradeMode and ClientId.
                byte[] data;

                if (!this._license_lookup.Licenses.ContainsKey(lic_id))
                {
                    throw new LicenseServerException("Tried to export an unknown license");
                }                

                // we arent currently tampering with the license. Note that if we want to mark
                // a license as tampered with, we could simply break it, thus changing the license type
                //
                // in this method the installed id is also changed to the server in the file.
                // and the exported file has an upgrade mode of transfer.
                var lf = this._license_lookup.Licenses[lic_id].Clone();

                if (this.IsLicenseATrialLicense(lf))
                    throw new LicenseServerException("Trial licenses cannot be transferred.");

                // The target server's name becomes the install id, and ImportLicense2 on that
                // server only accepts a file whose install id matches itself.
                lf.InstallID = target_server_name;
                lf.UpgradeMode = UpgradeModeEnum.Transfer;
                // because the clients have been remapped, we need to set the client
                // id of this license to the new decrypted value....
                if (lf.ClientId != null)
                {
                    if (this._client_list.ContainsKey(lf.ClientId.Value))
                    {
                        lf.ClientId = this._client_list[lf.ClientId.Value];
                    }
                }
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                MemoryStream m = new MemoryStream();
                b.Serialize(m, lf);
                data = m.ToArray();

                MemoryStream compressor = new MemoryStream();
                System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(compressor, System.IO.Compression.CompressionMode.Compress);
                zip.Write(data, 0, data.Length);
                zip.Close();

                data = compressor.ToArray();

                ExportedLicense exp = new ExportedLicense();
                exp.data = data;

                ExportEncrypt(exp);
                exp.hash = ExportHash(exp.data);

                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter b2 = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                MemoryStream m2 = new MemoryStream();
                b2.Serialize(m2, exp);
                return m2.ToArray();
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }


        /// <summary>
        /// temporary method used to import a license that has been exported and transferred to this license server
        /// </summary>
        /// <param name="data">a byte array of the form exported by the ExportLicense method on this server, or an alternative terminal license server</param>
        /// <returns>the license id of the imported license</returns>
        public LicenseId ImportLicense2(byte[] data, ClientId? target_client_id)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                LicenseFile lic = DeserialiseTransferFile(data);

                // The file is accepted when its install id equals this machine's lockdown id, or
                // equals Environment.MachineName ignoring case.
                var other_hostname = new VirtualizableServerLockdown().GetMachineId();

                if (other_hostname != lic.InstallID && String.Compare(lic.InstallID, Environment.MachineName, true) != 0)
                {
                    throw new LicenseServerException
                        (String.Format(
                            "The license transfer file is bound to license server {0}. It cannot be used on this license server, {1}.",
                            lic.InstallID,
                            this.HostName
                            )
                        );
                }

                // The install id is rewritten before AddLicenseFailIfExists checks it against the
                // lockdown provider.
                lic.InstallID = other_hostname; // now accept it.

                if (lic.ClientId != null || target_client_id != null)
                {
                    if (lic.ClientId != null && (target_client_id == null || lic.ClientId.Value.Identifier != target_client_id.Value.Identifier))
                    {
                        throw new LicenseServerException("The license file is bound to a different database");
                    }
                }

                if (lic.UpgradeMode != UpgradeModeEnum.Transfer)
                    throw new ApplicationException("The license is not a transfer license.");
                //  need to add ClientId if the client doesn't exist
                if (lic.ClientId != null)
                {
                    if (!this._client_list.ContainsKey(lic.ClientId.Value))
                    {
                        this._client_list[lic.ClientId.Value] = lic.ClientId.Value;
                    }
                }

                // give an informative error if the a different license with this id exists
                // but isnt a transfer license
                {
                    LicenseFile olic = null;
                    if (_license_lookup.Licenses.TryGetValue(lic.ID, out olic) ||
                        _license_lookup.InvalidLicenses.TryGetValue(lic.ID, out olic) ||
                        _license_lookup.DeprecatedLicenses.TryGetValue(lic.ID, out olic))
                    {
                        if (olic.UpgradeMode == UpgradeModeEnum.Transfer || _license_lookup.DeprecatedLicenses.TryGetValue(lic.ID, out olic))
                        {
                            // remove the old one
                            if (olic.ClientId == null && lic.ClientId == null ||
                                olic.ClientId != null && lic.ClientId != null && olic.ClientId.Value.Identifier == lic.ClientId.Value.Identifier && olic.ClientId.Value.Sequence == lic.ClientId.Value.Sequence)
                                _license_lookup.RemoveLicense(olic);
                        }
                    }
                }

                // do not check if this file exists because some products might
                // not have assigned a client_id in DDS

                // else attach it to the client
                AddLicenseFailIfExists(lic, false);
                if (lic.ClientId != null)
                {
                    this._AttachToLicense(lic.ClientId.Value, lic.ID);
                }
                // The license is aggregated only after it has been added and attached, and that
                // result is what gets saved next.
                lic.Aggregate(false, GetLatestKnownTime());
                this.save_state();
                return lic.ID;
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        /// <summary>
        /// Throws an exception iff adding the license file(s) will fail.
        /// 
        /// This is intended for the prodops UI to use to provider error messages to the user prior to attempting the increment.
        /// </summary>
        public void VerifyCanAddFile(ClientId client_id, FileData[] license_files, bool eval_licenses)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);

            try
            {
                // The license file folder comes from the local server, which is started here if
                // needed.
                ObrotroLicenseServer svr = new ObrotroLicenseServer("localhost", 27000);
                svr.EnsureStarted();
                string dir_path = svr.GetLicenseFilesPath();
                string file_path = System.IO.Path.Combine(dir_path, Guid.NewGuid().ToString());

                // verify that the license server can write in this folder
                try
                {

                    // Creating and then deleting a throwaway file proves write access without
                    // leaving anything in the folder.
                    using (File.Create(file_path, 1024, FileOptions.DeleteOnClose))
                    { }
                }
                catch
                {
                    throw new LicenseServerException(string.Format("The license server could not write to the folder {0}. Please ensure that the License Server's service account (Local Service) has write permissions.", dir_path));

                }
                Dictionary<FileData, string> hashes = new Dictionary<FileData, string>();
                if (eval_licenses)
                    EnsureEvalLicensesAreValid(license_files, hashes);

                Dictionary<FileData, List<string>> new_sigs = new Dictionary<FileData, List<string>>();
                bool files_have_eval_license = false;
                if (!eval_licenses) // only new non-eval licenses need verification that they haven't been used before.
                    new_sigs = EnsureNewFilesHaveNotBeenUsed(client_id, license_files, out files_have_eval_license);

                LicenseId old_lic_id;
                LicenseFile target;
                // A client with no license has nothing more to check, because adding would create
                // a new license file.
                if (!_license_lookup.TryGetClientLicense(client_id, out old_lic_id))
                {
                    return;
                    
                }
                else
                {
                    if (!this._license_lookup.Licenses.TryGetValue(old_lic_id, out target))
                        throw new LicenseServerException("The database's current license is not valid.");

                    if (eval_licenses)
                    {
                        if (target.Entitlements().Any())
                            throw new LicenseServerException("The database is already licensed. Evaluation licenses cannot be added to it.");
                    }
                    else
                    {
                        if (target.HasHadRetailLicense && files_have_eval_license)
                        {
                            throw new LicenseServerException("This is an evaluation license file. You cannot use it with this database, because the database already has a full (retail) license.");
                        }
                    }
                }
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        // deserialise this format :  an exported license
        private static LicenseFile DeserialiseTransferFile(byte[] data)
        {
            LicenseFile lf;
            try
            {
                ExportedLicense exp;
                using (MemoryStream m = new MemoryStream(data))
                {

                    var b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    exp = (ExportedLicense)b.Deserialize(m);
                }

                bool verified = false;

                byte[] newhash = SS.S(exp.data);
                // A null or wrongly sized hash counts as unverified. Otherwise every byte must
                // match.
                if (newhash != null && exp.hash != null && newhash.Length == exp.hash.Length)
                {
                    verified = true;
                    for (int i = 0; i < newhash.Length; i++)
                    {
                        if (newhash[i] != exp.hash[i])
                        {
                            verified = false;
                            break;
                        }
                    }
                }

                if (!verified)
                {
                    throw new LicenseServerException("The license file has an invalid signature");
                }

                byte[] data2 = null;
                int unused = 0;
                Compression.UnGzipBytes(exp.data, out data2, out unused);

                using (MemoryStream m = new MemoryStream(data2))
                {
                    var b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    lf = (LicenseFile)b.Deserialize(m);
                }

            }
            catch (Exception ex)
            {
                // Every failure here, including a bad signature, is rethrown as one message with
                // the cause kept as the inner exception.
                throw new LicenseServerException("The transfer file is invalid", ex);
            }
            return lf;
        }

        private LicenseFile CreateNewLicenseFile()
        {

            // Each new license gets its own UpgradeCode, so UpgradeLicense later refuses an
            // upgrade license that carries a different, non-null code.
            return new LicenseFile
            {
                InstallID = VirtualizableServerLockdown.InternalGetMachineId(),
                MaxServerVersion = new BuildVersion() { Major = 6, Minor = 1 },
                UpgradeCode = Guid.NewGuid(),
                UpgradeMode = UpgradeModeEnum.NotUpgradeLicense,
                IsPostObrotroLicenseFile = true
            };

        }

        private LicenseId AddLicense(LicenseFile lf)
        {
            IServerLockdown server_lockdown = (IServerLockdown)Activator.CreateInstance(Type.GetType(lf.ServerLockdownProviderType));
            string fail_reason = server_lockdown.GetInstallIDErrors(lf.InstallID);
            if (!String.IsNullOrEmpty(fail_reason))
            {
                throw new LicenseServerException("License is not valid for this server: " + fail_reason);
            }
            // A license ID already in the valid set is returned as it is. Neither an add nor a
            // save happens for it.
            if (!this._license_lookup.Licenses.ContainsKey(lf.ID))
            {
                this._license_lookup.AddLicense(lf);
                this.save_state();
            }
            return lf.ID;
        }

        private static LicenseFile DeserialiseLicenseFile(byte[] license_xml)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, the XML loader does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            MemoryStream m = new MemoryStream(license_xml, false);
            doc.Load(m);
            LicenseFile lf = new LicenseFile();
            // The file is only returned when Deserialise reports success.
            if (!lf.Deserialise(doc))
            {
                throw new LicenseServerException("Invalid license signature");
            }
            return lf;
        }

        /// <summary>
        /// There is no confidentiality in export method
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static byte[] ExportHash(byte[] data)
        {
            // Confidentiality is not needed for exported license files
            // because they are used immediately and not stored in the client database.
            // the exported byte arrays are never saved to disk.
            // use the new style SHA only
            return SS.S(data);
        }

        private static void ExportEncrypt(ASM_LicenseServerInterfaces.ExportedLicense exp)
        {

            // Confidentiality is not needed for exported license files
            // because they are used immediately and not stored in the client database.
            // the exported byte arrays are never saved to disk.
        }

        public string MaxServerVersion(ClientId client_id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                this.validate_client_id(client_id);
                ILicenseInfo info = _license_lookup.GetClientLicense(client_id);
                ILicenseInfo3 info3 = info as ILicenseInfo3;
                return info3.MaxServerVersion;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public LicenseTransactionId Reserve(ClientId client_id, string module, uint requested_count)
        {
            // This simplified overload always reserves in the authoritative mode.
            return Reserve(client_id, module, AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE, requested_count);
        }

        public LicenseEntitlement2[] UnexpiredEntitlements(ClientId client_id)
        {
            // AllEntitlements takes its own reader lock, so this method holds none itself.
            var current_time = GetLatestKnownTime();
            var list = new List<LicenseEntitlement2>();
            foreach (var ent in this.AllEntitlements(client_id))
            {
                if (ent.Start == ent.End || ent.Start <= current_time && ent.End >= current_time)
                {
                    list.Add(ent);
                }
            }
            return list.ToArray();
        }

        public LicenseEntitlement2 UnexpiredEntitlement(ClientId client_id, string module)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                var all = ((LicenseFile)this._license_lookup.GetClientLicense(client_id)).Entitlements(module, AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE, null);
                // Obsolete modules are left out of every result from the simplified methods.
                var ents = all.Where(ent2 => !_obsolete_modules.Contains(ent2.Module)).ToArray();
                if (!ents.Any())
                    return null;
                // Only the first match is considered. If it has expired, null is returned, even
                // when a later match has not.
                var ent = ents.ElementAt(0);
                var current_time = GetLatestKnownTime();
                if (ent.Start == ent.End || ent.Start <= current_time && ent.End >= current_time)
                {
                    return LicenseEntitlement2.Convert(ent);
                }
                else
                    return null;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public bool HasUnexpiredEntitlementWithQuota(ClientId client_id, string module)
        {
            var ent = this.UnexpiredEntitlement(client_id, module);
            if (ent == null)
                return false;
            // This test is strict, so an entitlement exactly at its limit reports no quota,
            // although UnlockedEntitlements still returns it.
            return ent.HardUsageLimit > ent.CurrentUsage;
        }

        public LicenseEntitlement2[] AllEntitlements(ClientId client_id)
        {
            // This skips validate_client_id and the usage and date filters, which makes it the
            // unfiltered view.
            var list = new List<LicenseEntitlement>(this.AllEntitlements(client_id, null, AUTHORITATIVE_SIMPLIFIED_ENTITLEMENT_MODE, null));
            return list.ConvertAll<LicenseEntitlement2>(LicenseEntitlement2.Convert).Where(ent => !_obsolete_modules.Contains(ent.Module)).ToArray();
        }

        public DateTime SADate(ClientId client_id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                string platform_module = LicenseEntitlementImpl.PLATFORM_MODULE;

                // The platform module name is used as module, mode and id together.
                var ents = ((LicenseFile)this._license_lookup.GetClientLicense(client_id)).Entitlements(
                    platform_module, platform_module, platform_module);

                if (ents.Length == 0)
                    return DateTime.MinValue;
                else
                    return ents[0].SADate;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public bool HasHadRetailEntitlements(ClientId client_id)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                var licfile = (LicenseFile)this._license_lookup.GetClientLicense(client_id);
                return licfile.HasHadRetailLicense;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public DateTime? GetSADate(byte[] license_file)
        {
            // A throwaway license file is used only to read the date. It is never added to the
            // lookup and takes no lock.
            var lf = CreateNewLicenseFile();
            var data = new FileData { Data = license_file, Name = "test" };
            lf.Add(new[] { data }, false, GetLatestKnownTime());
            // if the license cannot be loaded, do not return the SA date
            if (!lf.ObrotroLicenses.Entitlements.Any())
                return null;
            var platform_module = LicenseEntitlementImpl.PLATFORM_MODULE;
            LicenseEntitlement[] ents = lf.Entitlements(
                    platform_module, platform_module, platform_module);
            if (ents.Length == 0)
            {
                return null;
            }
            else
            {
                return ents[0].SADate;
            }

        }

        public bool IsInTrial(ClientId clientId)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                ILicenseInfo info = this._license_lookup.GetClientLicense(clientId);
                LicenseFile lf = (LicenseFile)info;
                return this.IsLicenseATrialLicense(lf);
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public bool IsInPlatinumActivation(ClientId clientId)
        {
            _lock.AcquireReaderLock(LOCK_TIMEOUT);
            try
            {
                ILicenseInfo info = this._license_lookup.GetClientLicense(clientId);
                LicenseFile lf = (LicenseFile)info;
                if (lf.PlatinumExpiry == null) return false;
                // The latest known time is used so a clock set back does not extend the
                // activation.
                return GetLatestKnownTime() <= lf.PlatinumExpiry;
            }
            finally
            {
                _lock.ReleaseReaderLock();
            }
        }

        public bool TryActivateForPlatinumLicense(ClientId clientId, string platinumLicenseServerAddress, int platinumLicenseServerport, bool commit_on_success)
        {
            _lock.AcquireWriterLock(LOCK_TIMEOUT);
            try
            {
                LicenseFile target = null;
                LicenseId old_lic_id;
                if (_license_lookup.TryGetClientLicense(clientId, out old_lic_id))
                {
                    if (!this._license_lookup.Licenses.TryGetValue(old_lic_id, out target))
                        throw new LicenseServerException("The database's current license is not valid.");
                }

                var obrotro = new ObrotroLicenseServer(platinumLicenseServerAddress, platinumLicenseServerport);
                DateTime expiry;
                bool succeeded = obrotro.TryGetPlatinumActivationExpiry(out expiry);

                // With commit_on_success false, the call only probes the server and changes
                // nothing.
                if (!commit_on_success)
                    return succeeded;

                if (succeeded)
                {
                    // copy the obrotro information into the target license (or create a new license file)
                    if (target == null)
                    {
                        // A client with no license gets a new one, which is added and attached
                        // (both save) before the activation is applied.
                        target = CreateNewLicenseFile();
                        var lic_id = this.AddLicense(target);
                        this._AttachToLicense(clientId, lic_id);
                    }
                    // target is the same object held in the lookup, so this change is written by
                    // the following save_state.
                    target.MakePlatinumActivated(expiry);
                    this.save_state();
                }

                return succeeded;
            }
            finally
            {
                _lock.ReleaseWriterLock();
            }
        }

        public string[] PlatinumEntitlements
        {
            get
            {
                var modules = LicenseFile.PlatinumActivatedModules;
                return modules;
            }
        }
    }
}
