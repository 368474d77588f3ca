/*
 * A SQL-only image rule for "Windows 7" that reports registry API use with the hive shown by name.
 * Its WriteToCells override ignores the CellFields view_index values and reads fixed row slots 1
 * to 4. It translates the numeric hive handle into a hive name and cuts the registry key at the
 * first "&#x00;" sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.OS
{
    /// <summary>
    /// API Usage Check on Specified Binary Files Over [You can use RegQueryKeyEx API]
    /// </summary>
    class IE7_OS_UAC_017b : SqlOnlyRule, IImageRule
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup"></param>
        public IE7_OS_UAC_017b(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // Manifest name of the embedded script; it must match the resource exactly.
            sqlResourceName = "BriveTor.ASM.IEModule.OS.IE7_OS_UAC_017b.sql";
        }
        #endregion

        #region Overriden Methods

        /// <summary>
        /// Rule cell fields definition
        /// </summary>
        /// <returns></returns>
        protected override MicrocellFormat[] CellFields
        {
            get
            {
                // These names are the cell keys written by WriteToCells, which reads fixed row
                // slots rather than view_index.
                return new MicrocellFormat[]   
                { 
					new MicrocellFormat(1, typeof(string), "target_path"),
                    new MicrocellFormat(2, typeof(string), "function_name"),
                    new MicrocellFormat(3, typeof(string), "hive_key"),
                    new MicrocellFormat(4, typeof(string), "registry_key")
                };
            }
        }

        protected override void WriteToCells(Microcell microcell, object[] dataObjects)
        {
            // Written before the hive check, so it is already set if the switch throws.
            microcell["target_path"] = dataObjects[1];
            // A non-string slot gives null and falls to default. The three cases are the handle
            // values 0x80000000, 0x80000002 and 0x80000005.
            switch (dataObjects[3] as String)
            {
                case "2147483648":
                    microcell["hive_key"] = "HKEY_CLASSES_ROOT";
                    break;
                case "2147483650":
                    microcell["hive_key"] = "HKEY_LOCAL_MACHINE";
                    break;
                case "2147483653":
                    microcell["hive_key"] = "HKEY_CURRENT_CONFIG";
                    break;
                default:
                    // Any other hive value throws, and the remaining cells of this row stay
                    // unwritten.
                    throw new NotSupportedException("Hive not found");
            }
            microcell["function_name"] = dataObjects[2];
            // Registry key text from slot 4.
            String reg_key = dataObjects[4] as String;
            // Cuts the key at the first occurrence, so "Software\X&#x00;rest" becomes
            // "Software\X".
            if (reg_key.Contains("&#x00;"))             //  string concatenation is all kinds of messed up on SQL Server 2005
            {
                reg_key = reg_key.Remove(reg_key.IndexOf("&#x00;"));
            }
            microcell["registry_key"] = reg_key;
        }

        /// <summary>
        /// Fixed OS family string that this image rule reports.
        /// </summary>
        public string OSFamily
        {
            get { return "Windows 7"; }
        }

        #endregion
    }
}
