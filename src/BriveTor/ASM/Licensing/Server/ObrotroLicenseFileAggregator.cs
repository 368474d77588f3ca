/*
 * Merges license files into one set of entitlements keyed by P_E_M. Aggregate sends the stored
 * files plus new ones to a local license server, keeps only GALNORIO products (only retail ones
 * once retail is in play) and sums duplicates. LicenseFiles, DeprecatedLicenseFiles,
 * SerializableEntitlements and UsedSignatures are the persisted state; Entitlements is hidden from
 * XML serialization and carried through SerializableEntitlements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Tuples.Generic;

namespace BriveTor.ASM.Licensing.Server
{
    [Serializable]
    public class ObrotroLicenseFileAggregator
    {
        private List<ObrotroLicenseFile> _license_files = new List<ObrotroLicenseFile>();
        private List<ObrotroLicenseFile> _deprecated_license_files = new List<ObrotroLicenseFile>();
        private Dictionary<string, ObrotroLicenseEntitlement> _entitlements = new Dictionary<string, ObrotroLicenseEntitlement>();

        public ObrotroLicenseFileAggregator()
        {
            UsedSignatures = new List<string>();
        }

        /// <summary>
        /// new_license_files is enumerated several times (Any, the server call and ToList), so it
        /// must yield the same files each time. With no files at all the server is not contacted
        /// and the result is empty.
        /// </summary>
        public void Aggregate(IEnumerable<FileData> new_license_files, bool has_had_retail_entitlements)
        {
            ObrotroLicenseServer lctx_server = new ObrotroLicenseServer("localhost", 27000);
            List<ObrotroLicenseEntitlement> new_ents = new List<ObrotroLicenseEntitlement>();
            IEnumerable<FileData> all_license_files = _license_files.Select(file => (FileData)file).Concat(new_license_files);
            if (all_license_files.Any())
            {
                new_ents = lctx_server.AggregateObrotroFiles(all_license_files);
            }

            // Entitlements are rebuilt from scratch on each call, never merged with the previous
            // result.
            _entitlements.Clear();
            // Stored files become the old ones plus the new ones, wrapped as ObrotroLicenseFile;
            // repeated files are not removed.
            _license_files = all_license_files.Select(file => new ObrotroLicenseFile(file)).ToList();

            var sorted_ents = new_ents.Where(ent => ent.Product == "GALNORIO").ToArray();

            // if licence to aggregate includes retail entitlements, or if License Server has previously had them, aggregate retail entitlements only
            bool retail = has_had_retail_entitlements || sorted_ents.Any(ent => LicenseFile.IsLicenseTypeRetail(ent.LicenseType));
            // Once retail appears, non-retail entitlements are dropped entirely, and
            // has_had_retail_entitlements keeps this true on later calls even when no retail file
            // is present.
            if(retail)
            {
                sorted_ents = sorted_ents.Where(ent => LicenseFile.IsLicenseTypeRetail(ent.LicenseType)).ToArray();
            }

            // For each entitlement, add an instance of it to our list of entitlements.
            foreach (var ent in sorted_ents)
            {
                if (!_entitlements.ContainsKey(ent.P_E_M))
                {
                    var shallow_copy = ent.ShallowClone();
                    // Assigning the string to itself reruns the setter, which rebuilds
                    // SubscriptionAdvantageDate from the string (MinValue when empty).
                    shallow_copy.SubscriptionAdvantageString = shallow_copy.SubscriptionAdvantageString;
                    _entitlements[ent.P_E_M] = shallow_copy;
                }
                else
                {
                    var existing_ent = _entitlements[ent.P_E_M];
                    // Duplicates merge: quotas add, and the later SA date and the later expiry
                    // win. Quotas 10 and 5, one of them with a MaxValue expiry, give quota 15 and
                    // a MaxValue expiry.
                    existing_ent.Quota += ent.Quota;
                    if (ent.SubscriptionAdvantageDate > existing_ent.SubscriptionAdvantageDate)
                    {
                        existing_ent.SubscriptionAdvantageDate = ent.SubscriptionAdvantageDate;
                        existing_ent.SubscriptionAdvantageString = ent.SubscriptionAdvantageString;
                    }

                    // Use the best expiry
                    if (ent.Expiry > existing_ent.Expiry)
                    {
                        existing_ent.Expiry = ent.Expiry;
                    }
                }
            }
        }

        public List<ObrotroLicenseFile> LicenseFiles
        {
            get { return _license_files; }
            set { _license_files = value; }
        }

        public List<ObrotroLicenseFile> DeprecatedLicenseFiles
        {
            get { return _deprecated_license_files; }
            set { _deprecated_license_files = value; }
        }

        /// <summary>
        /// XmlSerializer cannot handle a Dictionary, so this is excluded and
        /// SerializableEntitlements carries the data.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<string, ObrotroLicenseEntitlement> Entitlements
        {
            get { return _entitlements; }
            set { _entitlements = value; }
        }

        /// <summary>
        /// The getter builds a new array on each call, so editing it leaves the dictionary
        /// unchanged. The setter clears and refills the current dictionary; a repeated key keeps
        /// the last pair.
        /// </summary>
        public Pair<string, ObrotroLicenseEntitlement>[] SerializableEntitlements
        {
            get
            {
                List<Pair<string, ObrotroLicenseEntitlement>> ents = new List<Pair<string, ObrotroLicenseEntitlement>>();
                foreach (var ent_pair in Entitlements)
                {
                    ents.Add(new Pair<string,ObrotroLicenseEntitlement>(ent_pair.Key, ent_pair.Value));
                }
                return ents.ToArray();
            }
            set
            {
                Entitlements.Clear();
                foreach(var ent_pair in value)
                {
                    Entitlements[ent_pair.first] = ent_pair.second;
                }
            }
        }

        public List<string> UsedSignatures
        { get; set; }
    }
}
