/*
 * Keeps the license lists per server supplied at construction and serves both the server list and
 * each server's licenses to the control. It applies upgrade text to one server through
 * LicenseManagerClient and remembers the last text submitted for each server in CachedUpgradeXml.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using BriveTor.ASM.Licensing.Server;
using BriveTor.ASM.Common.BusinessLogic;

namespace ASM_TestLicenseGui
{
    public class LicenseUpgradeModel
    {
        #region Constructors

        /// <summary>
        /// The dictionary is stored by reference, so later changes by the caller show through here.
        /// </summary>
        public LicenseUpgradeModel(Dictionary<LicenseServerLocator, List<ILicenseInfo>> licenses)
        {
            this.CachedUpgradeXml = new Dictionary<LicenseServerLocator, string>();

            _licenses = licenses;
        }

        #endregion

        #region DataMembers

        private readonly Dictionary<LicenseServerLocator, List<ILicenseInfo>> _licenses;

        #endregion

        #region Properties

        public Dictionary<LicenseServerLocator, string> CachedUpgradeXml { get; set; }

        /// <summary>
        /// Throws KeyNotFoundException for a server that is not among the keys.
        /// </summary>
        public List<ILicenseInfo> this[LicenseServerLocator lic_srv]
        {
            get
            {
                return _licenses[lic_srv];
            }
        }

        public IList<LicenseServerLocator> Servers
        {
            get
            {
                // Returns a new list on each call, in the dictionary's key order, so changes to it
                // leave the model untouched.
                return new List<LicenseServerLocator>(new List<LicenseServerLocator>(_licenses.Keys));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rejects servers unknown to the model. The raw text is cached before the server is
        /// contacted, so it stays cached even if the upgrade call throws.
        /// </summary>
        public void UpgradeLicenseServerVersion(LicenseServerLocator server, string upgrade_codes)
        {
            if (!_licenses.ContainsKey(server))
            {
                throw new System.ApplicationException("LicenseUpgradeModel.UpgradeLicenseServerVersion was passed a server that it was not intialised with");
            }

            List<string> license_ids = _licenses[server].ConvertAll<string>(delegate(ILicenseInfo license) { return license.ID.Identifier; });
            CachedUpgradeXml[server] = upgrade_codes;

            LicenseManagerClient lic_mgr_client = new LicenseManagerClient(server.machine, server.tcp_port);
            // Splits on Environment.NewLine only and drops blank lines. For example, "X", newline,
            // newline, "Y" yields ["X","Y"].
            List<string> codes_list = new List<string>(upgrade_codes.Split(new string[] { System.Environment.NewLine }, System.StringSplitOptions.RemoveEmptyEntries));
            lic_mgr_client.UpgradeLicensedServerVersion(codes_list.ToArray());
        }

        #endregion
    }
}
