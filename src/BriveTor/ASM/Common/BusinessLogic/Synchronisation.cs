using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Licensing.Client;
using DEL = BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.Common.BusinessLogic
{
    /// <summary>
    /// The licence uses of the database, kept in the db_sync row encrypted with the licence
    /// server's key (through the licence client), and read or extended under db_sync's own
    /// connection. Only a writable Synchronisation (read_only false) records consumed uses, when disposed.
    /// </summary>
    public class Synchronisation : IDisposable
    {
        private Transaction _transaction;
        private bool _read_only;
        private DEL.db_sync _sync;
        private List<Use> _uses;
        private bool _changed = false;
        private bool _disposed = false;

        public Synchronisation(Transaction transaction, bool read_only)
        {
            _transaction = transaction;
            _read_only = read_only;
            // This row stays open until Dispose, which writes the re-encrypted uses back and then
            // disposes it.
            _sync = new DEL.db_sync(transaction.DBL_Transaction, true);
            _uses = new List<Use>();
            // A null or empty sync column means no uses have been recorded yet, and the list stays
            // empty.
            if (_sync.sync != null && _sync.sync.Length > 0)
            {
                byte[] bytes;
                using (LicenseClient license_client = new LicenseClientFactory().GetLicenseClient(transaction))
                {
                    bytes = license_client.Decrypt(_sync.sync);
                }
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    // The decrypted bytes must hold a BinaryFormatter-serialised List<Use>; other
                    // content makes Deserialize or the cast throw.
                    _uses = (List<Use>)new BinaryFormatter().Deserialize(ms);
                }
            }
        }

        public List<Use> GetUses()
        {
            // The uses are cloned with their validity, so callers can change what they get back
            // without touching the list that Dispose writes.
            return _uses.Select(use => use.Clone(true)).ToList();
        }

        public void Consume(Use use)
        {
            if (_read_only)
                throw new InvalidOperationException("Licence uses can't be consumed through a read only synchronisation");
            // One use is kept per application and product pair. A duplicate is ignored and does
            // not mark the row changed. The caller's Validity is not copied: a new use is always
            // Valid.
            if (!_uses.Any(u => u.AppSID == use.AppSID && u.ProductIdentifier == use.ProductIdentifier))
            {
                _uses.Add(new Use { AppSID = use.AppSID, ProductIdentifier = use.ProductIdentifier, Validity = Use.Validness.Valid });
                _changed = true;
            }
        }

        public void Consume(IEnumerable<Use> uses)
        {
            foreach (Use use in uses)
                Consume(use);
        }

        public static List<Use> GetUses(Transaction transaction)
        {
            // It is read only, so disposing it never re-encrypts or assigns the row.
            using (Synchronisation sync = new Synchronisation(transaction, true))
            {
                return sync.GetUses();
            }
        }

        // The uses of one product, by application sticky id.
        public static Dictionary<int, Use> GetUses(Transaction transaction, string product_identifier)
        {
            Dictionary<int, Use> result = new Dictionary<int, Use>();
            // If stored data holds two uses of the product for one application, the later one in
            // the list wins.
            foreach (Use use in GetUses(transaction).Where(u => u.ProductIdentifier == product_identifier))
                result[use.AppSID] = use;
            return result;
        }

        public void Dispose()
        {
            // Dispose may run more than once, but only the first call does any work.
            if (_disposed)
                return;
            _disposed = true;
            try
            {
                // Only Consume sets _changed, so a read-only instance never rewrites the stored
                // bytes.
                if (_changed)
                {
                    byte[] bytes;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        new BinaryFormatter().Serialize(ms, _uses);
                        bytes = ms.ToArray();
                    }
                    using (LicenseClient license_client = new LicenseClientFactory().GetLicenseClient(_transaction))
                    {
                        _sync.sync = license_client.Encrypt(bytes);
                    }
                }
            }
            finally
            {
                // The row is disposed even if serialising or encrypting throws; in that case sync
                // keeps its previous value.
                _sync.Dispose();
            }
        }
    }
}
