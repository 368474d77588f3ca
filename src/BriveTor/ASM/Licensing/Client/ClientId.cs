/*
 * Declares how the license client gets and saves its client id: a manager hands out disposable
 * providers, and each one scopes a read and a store.
 */
using BriveTor.ASM.Common;
using BriveTor.ASM.Licensing.Server;
using System;

namespace BriveTor.ASM.Licensing.Client
{
    public interface IManageClientId {
        IProvideTransactedClientId GetTransactedClientIdProvider();
        IProvideTransactedClientId GetTransactedClientIdProvider(DBConfiguration cfg, string Token);
    }

    public interface IProvideTransactedClientId : IDisposable
    {
        ClientId Read(LicenseClient license_client);

        void Store(LicenseClient license_client, ClientId client_id);
    }
}
