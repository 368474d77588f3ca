/*
 * Versioned contracts for a license server that tracks usage per client. ILicenseServer to
 * ILicenseServer3 form an obsolete chain that queries by module, mode and id and returns old-style
 * entitlements. ILicenseServer4 starts a separate chain, not derived from them, that works by
 * module alone with LicenseEntitlement2. In both, Reserve yields a LicenseTransactionId that
 * CommitUsage and Rollback take back together with the ClientId.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Licensing.Server
{
    [Obsolete("Exists only to support pre BlowfishSP1")]
    public interface ILicenseServer
    {
        System.Collections.Generic.KeyValuePair<byte[],byte[]> EncryptionKey { get; }
        ClientId CommitUsage(ClientId client_id, LicenseTransactionId license_tran, int actual_usage_count);
        string CompanyAddress(ClientId client_id);
        string CompanyName(ClientId client_id);
        string ContactEmail(ClientId client_id);
        string InstallID(ClientId client_id);
        LicenseEntitlement[] Entitlements(ClientId client_id, string module);
        LicenseEntitlement[] Entitlements(ClientId client_id);
        LicenseEntitlement[] Entitlements(ClientId client_id, string module, string mode);
        LicenseEntitlement[] Entitlements(ClientId client_id, string module, string mode, string id);  
        bool HasEntitlements(ClientId client_id, string module);
        bool HasEntitlements(ClientId client_id, string module, string mode, string id);
        bool HasEntitlements(ClientId client_id, string module, string mode);
        /// <summary>
        /// These overloads add a uint usage count, so a negative request cannot be expressed,
        /// whereas CommitUsage takes a signed int actual count.
        /// </summary>
        bool HasEntitlements(ClientId client_id, uint requested_usage);
        bool HasEntitlements(ClientId client_id, string module, uint requested_usage);
        bool HasEntitlements(ClientId client_id, string module, string mode, string id, uint requested_usage);
        bool HasEntitlements(ClientId client_id, string module, string mode, uint requested_usage);
        LicenseTransactionId Reserve(ClientId client_id, string module, string mode, string id, uint requested_count);
        LicenseTransactionId Reserve(ClientId client_id, string module, string mode, uint requested_count);
        void Rollback(ClientId client_id, LicenseTransactionId license_tran);
    }

    [Obsolete("Exists only to support pre BlowfishSP1")]
    public interface ILicenseServer2 : ILicenseServer
    {
        string MaxServerVersion(ClientId client_id);
    }

    [Obsolete("Exists only to support pre BlowfishSP1")]
    public interface ILicenseServer3 : ILicenseServer2 
    {
        LicenseEntitlement[] AllEntitlements(ClientId client_id, string module, string mode, string id);
    }

    /// <summary>
    /// Repeats EncryptionKey, CommitUsage and Rollback with ILicenseServer's exact signatures, so a
    /// class implementing both chains can satisfy each pair with one member; Reserve drops mode and
    /// id.
    /// </summary>
    public interface ILicenseServer4
    {
        void Rollback(ClientId client_id, LicenseTransactionId license_tran);
        System.Collections.Generic.KeyValuePair<byte[], byte[]> EncryptionKey { get; }
        LicenseTransactionId Reserve(ClientId client_id, string module, uint requested_count);
        ClientId CommitUsage(ClientId client_id, LicenseTransactionId license_tran, int actual_usage_count);
        LicenseEntitlement2[] UnexpiredEntitlements(ClientId client_id);
        LicenseEntitlement2 UnexpiredEntitlement(ClientId client_id, string module);
        bool HasUnexpiredEntitlementWithQuota(ClientId client_id, string module);
        LicenseEntitlement2[] AllEntitlements(ClientId client_id);

        /// <summary>
        /// Returns a plain DateTime, whereas GetSADate below returns DateTime? and reads a supplied
        /// license file instead of a client.
        /// </summary>
        DateTime SADate(ClientId client_id);
        bool HasHadRetailEntitlements(ClientId client_id);
    }
    public interface ILicenseServer5 : ILicenseServer4
    {
        DateTime? GetSADate(byte[] license_file);
    }
    public interface ILicenseServer6 : ILicenseServer5
    {
        string[] PlatinumEntitlements { get; }
    }
}
