/*
 * Administrative contracts for a license server: listing licenses and clients, adding, importing,
 * exporting and deprecating licenses, and binding clients to licenses. IManageLicenseServer to
 * IManageLicenseServer4 form one inheritance chain; IManageLicenseServer5 starts a new one that
 * IManageLicenseServer6 extends.
 */
namespace BriveTor.ASM.Licensing.Server
{
    public interface IManageLicenseServer
    {
        ILicenseInfo[] Licenses();
        ILicenseInfo[] UnusedLicenses();
        ClientId[] UnlicensedClients();
        LicenseId AddLicense(byte[] license_xml);
        ClientId GenerateClientId();
        ILicenseInfo GetClientLicense(ClientId client_id);
        ClientDescriptor? GetClientDescriptor(ClientId client_id);
        void SetClientDescriptor(ClientId client_id, ClientDescriptor? descriptor);
        void AttachToLicense(ClientId client_id, LicenseId license_id);
        void UpgradeLicense(ClientId client_id, LicenseId license_id);
        string RetrieveLocalMachineId(LicenseId license_id);
        string RetrieveLocalMachineId(string lockdown_provider_type);
        string Ping();
    }

    public interface IManageLicenseServer2 : IManageLicenseServer
    {
        LicenseId AddLicense(byte[] license_xml, bool throw_if_exists);
    }

    public interface IManageLicenseServer3 : IManageLicenseServer2
    {
        byte[] ExportLicense(LicenseId lic_id);
        /// <summary>
        /// target_client_id is nullable, so an import need not name a client.
        /// </summary>
        LicenseId ImportLicense(byte[] license_file_xml_bytes, ClientId? target_client_id);
        void DeprecateLicense(LicenseId lic_id);
    }

	public interface IManageLicenseServer4 : IManageLicenseServer3
	{
		void UpgradeLicensedServerVersion(string[] server_version_upgrade_codes_xml);
	}

	public interface IManageLicenseServer5
    {
        void AddObrotroLicenseFiles(FileData[] license_files, bool eval_files, ClientId client_id);
        string HostName { get; }
        /// <summary>
        /// Adds a target server name to ExportLicense's parameters; ImportLicense2 likewise mirrors
        /// ImportLicense with a nullable target client.
        /// </summary>
        byte[] ExportLicense2(LicenseId lic_id, string target_server_name);
        LicenseId ImportLicense2(byte[] data, ClientId? target_client_id);
        /// <summary>
        /// Takes the same arguments as AddObrotroLicenseFiles, in a different order.
        /// </summary>
        void VerifyCanAddFile(ClientId client_id, FileData[] license_files, bool eval_files);
    }

    public interface IManageLicenseServer6 : IManageLicenseServer5
    {
        bool IsInPlatinumActivation(ClientId clientId);
        bool TryActivateForPlatinumLicense(ClientId clientId, string platinumLicenseServerAddress, int platinumLicenseServerport, bool commit_on_success);
    }
}
