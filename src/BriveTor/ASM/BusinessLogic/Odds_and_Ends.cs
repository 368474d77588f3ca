/*
 * Stores this installation's license client id in the database and builds the license client that
 * uses it. LicenseClientFactory reads the license server setting inside a short transaction and
 * creates a LicenseClient, giving it a ClientIdManager bound to that transaction's database
 * configuration and token. The manager creates TransactedClientIdProvider instances, and each one
 * owns its own Transaction. A provider's Read and Store move the id through the
 * "LicenseServerClientId" product setting as a binary-serialized ClientId, encrypted by the
 * license client and kept as Base64 text. Read and Store each begin and end their own short
 * transaction, so callers need no open transaction for them.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Remoting;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Licensing.Client;
using BriveTor.ASM.Licensing.Server;
using SAL_Entities = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common.Exceptions;

using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;




namespace BriveTor.ASM.BusinessLogic
{
    class ClientIdManager : BriveTor.ASM.Licensing.Client.IManageClientId
    {
        /// <summary>
        /// Database configuration captured during construction and reused by the parameterless
        /// overload.
        /// </summary>
        DBConfiguration _cfg;
        public IProvideTransactedClientId GetTransactedClientIdProvider()
        {
            // Builds a fresh provider, and so a fresh Transaction, on every call from the
            // configuration held in _cfg.
            return new TransactedClientIdProvider(_cfg, "");
        }

        /// <summary>
        /// This class is passed to the LicenseClient,
        /// it knows how to load and store this client instances ClientId from the database
        /// </summary>
        internal ClientIdManager(DBConfiguration cfg, string Token)
        {
            // The call is made for its side effect of storing cfg in _cfg, which the parameterless
            // overload relies on.
            GetTransactedClientIdProvider(cfg, Token);
        }

        public IProvideTransactedClientId GetTransactedClientIdProvider(DBConfiguration cfg, string Token)
        {
            _cfg = cfg;
            return new TransactedClientIdProvider(_cfg, Token);
        }

    }

    /// <summary>
    /// Loading and storing the clients ClientID needs a Transaction, which we can ask the 
    /// LicenseClient to provide for us when we respond to this interface
    /// </summary>
    class TransactedClientIdProvider : IProvideTransactedClientId, IDisposable
    {
        BriveTor.ASM.Common.BusinessLogic.Transaction _tran;

        #region IDisposable members

        private bool disposed;

        #endregion

        public TransactedClientIdProvider(DBConfiguration cfg, string Token)
        {
            // The transaction is created once and reused by every Read and Store, each of which
            // begins and ends it.
            _tran = new BriveTor.ASM.Common.BusinessLogic.Transaction(cfg, Token);
        }

        
        public BriveTor.ASM.Licensing.Server.ClientId Read(BriveTor.ASM.Licensing.Client.LicenseClient license_client)
        {
            //Loading the client id entry from the table
            _tran.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
            // A null result means no client id has been stored; the transaction is rolled back and
            // the database is reported as unlicensed.
            string s64 = ProductSetting.Read(_tran, "LicenseServerClientId");
            if (s64 == null)
            {
                _tran.RollbackTran();
                throw new BriveTor.ASM.Common.Exceptions.EntityNotFound("This database is not licensed.");
            }

            // Decoding, decryption, deserialization and the commit all sit in this block, so a
            // failure in any of them rolls back and is rewrapped as an ASMLicensing error with the
            // original exception inside.
            try
            {
                //Converting to what was stored.
                byte[] bytes = Convert.FromBase64String(s64);
                //The client id is encrypted
                bytes = license_client.Decrypt(bytes);

                // The decrypted bytes must be a BinaryFormatter stream of a ClientId; any other
                // type fails the cast, and the catch below turns that into a licensing error.
                MemoryStream ms = new MemoryStream(bytes);
                IFormatter fmt = new BinaryFormatter();
                BriveTor.ASM.Licensing.Server.ClientId client_id = (BriveTor.ASM.Licensing.Server.ClientId)fmt.Deserialize(ms);

                _tran.CommitTran();
                return client_id;
            }
            catch (Exception ex)
            {
                _tran.RollbackTran();
                throw new BriveTor.ASM.Common.Exceptions.ASMLicensing("The client id does not belong to the specified license server.", ex);
            }

        }

        /// <summary>
        /// Reverses Read's steps: serialize, encrypt with the same license client, Base64-encode,
        /// then store under the setting name that Read looks up.
        /// </summary>
        public void Store(BriveTor.ASM.Licensing.Client.LicenseClient license_client, BriveTor.ASM.Licensing.Server.ClientId client_id)
        {
            _tran.BeginTran(BriveTor.ASM.Common.BusinessLogic.Transaction.TransactionLengthEnum.Short);
            try
            {
                MemoryStream ms = new MemoryStream();
                IFormatter fmt = new BinaryFormatter();
                fmt.Serialize(ms, client_id);
                byte[] bytes = license_client.Encrypt(ms.ToArray());
                ProductSetting.Store(_tran, "LicenseServerClientId", Convert.ToBase64String(bytes));
                _tran.CommitTran();
            }
            catch
            {
                // Rolling back first keeps a partial store from being committed; unlike Read, the
                // original exception then goes up unchanged.
                _tran.RollbackTran();
                throw;//Pass the error on up the line.
            }
        }



        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Sets the disposed flag on the first call; later calls find it set and return.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {

                disposed = true;
            }
        }

    }

    public class LicenseClientFactory : IProvideLicenseClients
    {
        public BriveTor.ASM.Licensing.Client.LicenseClient GetLicenseClient(string token)
        {
            //Fetch the LicenseClient so we can make a request to the License Server 
            using (TokenServiceHelper tsh = new TokenServiceHelper(token))
            {
                // The short transaction covers only the settings read in the overload below and is
                // committed before the client is returned; the using block then disposes the
                // helper.
                tsh.BeginShortTran();
                LicenseClient lc = GetLicenseClient(tsh.Transaction);
                tsh.CommitTran();
                return lc;
            }

        }

        public BriveTor.ASM.Licensing.Client.LicenseClient GetLicenseClient(BriveTor.ASM.Common.BusinessLogic.Transaction tr)
        {
            // The license server address comes from the "LicenseServerRemotingXml" product
            // setting, read through the caller's transaction.
            string url = ProductSetting.Read(tr, "LicenseServerRemotingXml");
            // The ClientIdManager takes its database configuration and token from this
            // transaction, so the providers it creates open transactions against the same
            // database.
            LicenseClient license_client = new BriveTor.ASM.Licensing.Client.LicenseClient(url, new ClientIdManager(tr.DBL_Transaction.DBConfiguration, tr.Token), false);
            return license_client;
        }

    }
}


// End of file.
