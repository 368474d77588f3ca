/*
 * Maps rows from an embedded SQL script onto four microcell fields for a Windows 7 image rule,
 * rewriting two of the values on the way. WriteToCells takes each row's objects by position. It
 * turns the hive value into a hive name and cuts the registry key at the first "&#x00;" marker
 * before storing it.
 */
using System.Linq;

namespace BriveTor.ASM.IEModule.OS
{
    using Common.RuleModules.Rules;

    using ASM.BusinessLogic.RuleModuleArchitecture.Reports;
    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using Common.RuleModules;
    using Common.RuleModules.webapps;

    using System.Collections.Generic;

    class IE7_OS_UAC_017a : SqlOnlyRule, IImageRule
    {
        protected override SQLOnlyRule.MicrocellFormat[] CellFields
        {
            get
            {
                return new SQLOnlyRule.MicrocellFormat[]
                {
                    new SQLOnlyRule.MicrocellFormat(1, typeof(string), "target_path"),
                    new SQLOnlyRule.MicrocellFormat(2, typeof(string), "function_name"),
                    new SQLOnlyRule.MicrocellFormat(3, typeof(string), "hive_key"),
                    new SQLOnlyRule.MicrocellFormat(4, typeof(string), "registry_key")
                };
            }
        }

        public IE7_OS_UAC_017a(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            sqlResourceName = "BriveTor.ASM.IEModule.OS.IE7_OS_UAC_017a.sql";
        }

        /// <summary>
        /// Reads dataObjects at positions 1 to 4, matching the ordinals in CellFields; position 0
        /// is not read here.
        /// </summary>
        protected override void WriteToCells(Microcell microcell, object[] dataObjects)
        {            
            microcell["target_path"] = dataObjects[1];

            // Maps only the three hive strings below. Any other value throws
            // NotSupportedException, and so does a non-string object, which the as cast turns into
            // null.
            switch (dataObjects[3] as string)
            {
                case "2147483648": microcell["hive_key"] = "HKEY_CLASSES_ROOT"; break;
                case "2147483650": microcell["hive_key"] = "HKEY_LOCAL_MACHINE"; break;
                case "2147483653": microcell["hive_key"] = "HKEY_CURRENT_CONFIG"; break;
                default: throw new System.NotSupportedException("Hive not found");
            }

            microcell["function_name"] = dataObjects[2];
            string registry_key = dataObjects[4] as string;
            // Cuts the key at the first marker, dropping the marker and everything after it:
            // "Software\App&#x00;xyz" becomes "Software\App". A key without the marker is stored
            // unchanged.
            if (registry_key.Contains("&#x00;"))
            {
                registry_key = registry_key.Remove(registry_key.IndexOf("&#x00;"));
            }
            microcell["registry_key"] = registry_key;
        }

        public string OSFamily
        {
            get { return "Windows 7"; }
        }
    }
}
