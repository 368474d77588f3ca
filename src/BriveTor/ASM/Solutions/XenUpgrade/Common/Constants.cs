/*
 * Holds the shared lookup data for the upgrade and adoption solutions: display names of products
 * and operating systems, rule-module identifiers, settings keys, image names and report page
 * names, plus static tables that relate them. OsHelper sorts an OS name into server or client
 * through ServerOs and ClientOs, finds its module through ModuleNameToOsName, ranks it with
 * ModulesWeight and moves between desktop and server through DesktopToServer. The tables are keyed
 * and valued by the string constants declared above them, so a display name must match exactly,
 * including case and any 64-bit suffix, for a lookup to succeed. Every table is static and is
 * built once, when the class is first used.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using Version = System.Version;

namespace BriveTor.ASM.Solutions.XenUpgrade.Common
{
    /// <summary>
    /// Every member is const or static and is read through the type name, never through an
    /// instance.
    /// </summary>
    public class Constants
    {
        public const string DefaultProfileName = "Default";

        public const string XenSolutionId = "4582E03F-7D59-4FDC-A015-1165538D85B9";
        public const string XenMigrationSolutionId = "82FFC917-916A-4F48-95FB-314FCBE3BC84";

        public const string XenUpgradeSolutionName = "XenDesktop 7 Upgrade";
        public const string XenMigrationSolutionName = "XenDesktop 7 Adoption";

        public const string XenAdoptionSolutionDescription = "Select this template if you are moving from an environment that is not XenApp or XenDesktop to a one that is.";
        public const string XenUpgradeSolutionDescription = "Select this template if you are upgrading from an earlier version of XenApp or XenDesktop.";

        #region Supported Platforms
        //App-V
        public const string AppV42 = "App-V 4.2";
        public const string AppV45 = "App-V 4.5";
        public const string AppV46SP1 = "App-V 4.6 SP1";
        public const string AppV46SP2 = "App-V 4.6 SP2";
        public const string AppV5 = "App-V 5.0";

        // Obrotro
        public const string PresentServ3 = "Presentation Server 3.0";
        /// <summary>
        /// Display strings for earlier product versions; the two version-list properties further
        /// down build their arrays from these constants.
        /// </summary>
        public const string PresentServ4 = "Presentation Server 4.0";
        public const string PresentServ45 = "Presentation Server 4.5";
        public const string XenApp5 = "XenApp 5.0";
        public const string XenApp6 = "XenApp 6.0";
        public const string XenApp65 = "XenApp 6.5";
        public const string XenDesktop2 = "XenDesktop 2.0";
        public const string XenDesktop21 = "XenDesktop 2.1";
        public const string XenDesktop3 = "XenDesktop 3.0";
        public const string XenDesktop4 = "XenDesktop 4.0";
        public const string XenDesktop5 = "XenDesktop 5.0";
        public const string XenDesktop55 = "XenDesktop 5.5";
        public const string XenDesktop56 = "XenDesktop 5.6";
        public const string XenDesktop7 = "XenDesktop 7";

        //OSes
        //Server
        public const string WinServer2k = "Windows Server 2000";
        /// <summary>
        /// Server OS display names; the exact text, including the 64-bit suffix, is the key used by
        /// the tables below and the value OsHelper looks for.
        /// </summary>
        public const string WinServer2k3 = "Windows Server 2003";
        public const string WinServer2k364 = "Windows Server 2003 64-bit";
        public const string WinServer2k8 = "Windows Server 2008";
        public const string WinServer2k864 = "Windows Server 2008 64-bit";
        /// <summary>
        /// The R2 names carry the 64-bit suffix in their text and have no 32-bit counterpart, while
        /// the older server names have separate 32-bit and 64-bit entries.
        /// </summary>
        public const string WinServer2k8R2 = "Windows Server 2008 R2 64-bit";
        public const string WinServer2k8R2SP1 = "Windows Server 2008 R2 SP1 64-bit";
        public const string WindowsServer2012x64 = "Windows Server 2012 64-bit";
        public const string WindowsServer2012R2x64 = "Windows Server 2012 R2 64-bit";

        //Client
        public const string Win2k = "Windows 2000";
        /// <summary>
        /// Client OS display names, gathered in ClientOs; a 32-bit and a 64-bit variant are
        /// separate names that share one version and one rule module.
        /// </summary>
        public const string WinXP = "Windows XP";
        public const string WinXP64 = "Windows XP 64-bit";
        public const string WinVista = "Windows Vista";
        public const string WinVista64 = "Windows Vista 64-bit";
        public const string Win7 = "Windows 7";
        public const string Win7x64 = "Windows 7 64-bit";
        /// <summary>
        /// The two Windows 8 names include the edition in their text, unlike the 8.1 names, so a
        /// lookup must use the exact string.
        /// </summary>
        public const string Windows8 = "Windows 8 Enterprise";
        public const string Windows8x64 = "Windows 8 Enterprise 64-bit";
        public const string Windows81 = "Windows 8.1";
        public const string Windows81x64 = "Windows 8.1 64-bit";

        public const string ProductNameXenApp = "XenApp";
        public const string ProductNameXenDesktop = "XenDesktop";

        /// <summary>
        /// Product names that key OsProductNameToOsName; some equal a display name, such as
        /// Windows7OSProductName and Win7, but others differ, such as Windows2000OSProductName
        /// against Win2k, so the two sets cannot be swapped.
        /// </summary>
        public const string Windows2000OSProductName = "Microsoft Windows 2000";
        public const string Windows2000AdvancedOSProductName = "Windows 2000 Advanced Server";
        public const string Windows7OSProductName = "Windows 7";
        public const string Windows8OSProductName = "Windows 8 Enterprise";
        public const string Windows81OSProductName = "Windows 8.1";
        public const string Windows2003OSProductName = "Windows Server 2003";
        public const string Windows2008OSProductName = "Windows Server 2008";
        public const string Windows2008R2OSProductName = "Windows Server 2008 R2";
        /// <summary>
        /// The 2012 product name includes the edition, while the 2012 R2 name does not.
        /// </summary>
        public const string Windows2012OSProductName = "Windows Server 2012 Standard";
        public const string Windows2012R2OSProductName = "Windows Server 2012 R2";
        public const string WindowsVistaOSProductName = "Windows Vista";
        public const string WindowsXPOSProductName = "Windows XP";

        /// <summary>
        /// Builds a new array on every read, so a caller may change the returned array without
        /// affecting later reads; versions run oldest first.
        /// </summary>
        public static string[] XenAppVersions
        {
            get { return new string[] { PresentServ4, PresentServ45, XenApp5, XenApp6, XenApp65 }; }
        }

        /// <summary>
        /// Also a fresh array on each read, oldest version first.
        /// </summary>
        public static string[] XenDesktopVersions
        {
            get { return new string[] { XenDesktop2, XenDesktop21, XenDesktop3, XenDesktop4, XenDesktop5, XenDesktop55, XenDesktop56 }; }
        }

        /// <summary>
        /// Server OS names that OsHelper treats as server; readonly fixes only the reference, so
        /// adding or removing an item changes the classification for every caller.
        /// </summary>
        public static readonly List<string> ServerOs = new List<string>
        {
            WinServer2k,
            WinServer2k3,
            WinServer2k364,
            WinServer2k8,
            WinServer2k864,
            WinServer2k8R2,
            WinServer2k8R2SP1,
            WindowsServer2012x64,
            WindowsServer2012R2x64,
        };

        /// <summary>
        /// Client OS names, the counterpart of ServerOs; AdoptPreOsToSamePostOsFamily decides
        /// server versus desktop purely by membership in these two lists.
        /// </summary>
        public static readonly List<string> ClientOs = new List<string>
        {
            Win2k,
            WinXP,
            WinXP64,
            WinVista,
            WinVista64,
            Win7,
            Win7x64,
            Windows8,
            Windows8x64,
            Windows81,
            Windows81x64,
        };

        /// <summary>
        /// Maps each OS display name to a major.minor Version; client and server names of the same
        /// generation share a value, for example Win7 and WinServer2k8R2 both map to 6.1, so
        /// comparing versions puts them at the same level.
        /// </summary>
        public static readonly Dictionary<string, Version> WinVersions = new Dictionary<string, Version>
        {
            { WinServer2k, new Version(5, 0) },
            { WinServer2k3, new Version(5, 2) },
            { WinServer2k364, new Version(5, 2) },
            { WinServer2k8, new Version(6, 0) },
            { WinServer2k864, new Version(6, 0) },
            { WinServer2k8R2, new Version(6, 1) },
            { WinServer2k8R2SP1, new Version(6, 1) },
            { WindowsServer2012x64, new Version(6, 2) },
            { WindowsServer2012R2x64, new Version(6, 3) },
            { Win2k, new Version(5, 0) },
            { WinXP, new Version(5, 1) },
            { WinXP64, new Version(5, 1) },
            { WinVista, new Version(6, 0) },
            { WinVista64, new Version(6, 0) },
            { Win7, new Version(6, 1) },
            { Win7x64, new Version(6, 1) },
            { Windows8, new Version(6, 2) },
            { Windows8x64, new Version(6, 2) },
            { Windows81, new Version(6, 3) },
            { Windows81x64, new Version(6, 3) },
        };

        /// <summary>
        /// Pairs each desktop OS with its server counterpart; OsHelper searches it in list order
        /// with First, so when a name appears twice the earlier pair wins. For example Win7x64 is
        /// paired first with WinServer2k8R2 and then with WinServer2k8R2SP1, so converting Win7x64
        /// gives WinServer2k8R2, and WindowsServer2012x64 appears twice, so converting it back
        /// gives Windows8.
        /// </summary>
        public static readonly List<Tuple<string, string>> DesktopToServer = new List<Tuple<string, string>>
        {
            new Tuple<string, string>(Constants.Win2k, Constants.WinServer2k),
            new Tuple<string, string>(Constants.WinXP, Constants.WinServer2k3), 
            new Tuple<string, string>(Constants.WinXP64, Constants.WinServer2k364), 
            new Tuple<string, string>(Constants.WinVista, Constants.WinServer2k8),
            new Tuple<string, string>(Constants.WinVista64, Constants.WinServer2k864), 
            new Tuple<string, string>(Constants.Win7, Constants.WinServer2k8R2), 
            new Tuple<string, string>(Constants.Win7x64, Constants.WinServer2k8R2), 
            new Tuple<string, string>(Constants.Win7x64, Constants.WinServer2k8R2SP1), 
            new Tuple<string, string>(Constants.Windows8, Constants.WindowsServer2012x64), 
            new Tuple<string, string>(Constants.Windows8x64, Constants.WindowsServer2012x64),
            new Tuple<string, string>(Constants.Windows81, Constants.WindowsServer2012R2x64), 
            new Tuple<string, string>(Constants.Windows81x64, Constants.WindowsServer2012R2x64)
        };
        #endregion

        #region Modules
        /// <summary>
        /// Rule-module identifiers; the OS module names below are the keys of ModuleNameToOsName
        /// and ModulesWeight.
        /// </summary>
        public const string AppVModuleIdentifier = "VirtualisationRuleModule";
        public const string x64ModuleIdentifier = "x64BitModule";

        public const string Win2003Module   = "Win2003RuleModule";
        public const string Win2008Module   = "Win2008RuleModule";
        public const string Win2008R2Module = "Win2008R2Module";
        public const string Win2012RuleModule = "Win2012Module";
        public const string WinXpModule     = "XPRuleModule";
        public const string VistaModule     = "VistaRuleModule";
        public const string Win7Module      = "Win7Module";
        public const string Win8Module      = "Win8Module";

        /// <summary>
        /// Lists the OS display names each rule module covers; GetModuleNameByOsName returns the
        /// first key whose list contains the name. Win2k and WinServer2k are in no list, so they
        /// get no module and a weight of zero.
        /// </summary>
        public static readonly Dictionary<string, List<string>> ModuleNameToOsName = new Dictionary<string, List<string>>
        {
            { WinXpModule, new List<string>{ Constants.WinXP, Constants.WinXP64 }}, 
            { VistaModule, new List<string>{ Constants.WinVista, Constants.WinVista64 }}, 
            { Win7Module, new List<string>{ Constants.Win7, Constants.Win7x64 }}, 
            { Win8Module, new List<string>{ Constants.Windows8, Constants.Windows8x64, Constants.Windows81, Constants.Windows81x64 }},
            { Win2003Module, new List<string>{ Constants.WinServer2k3, Constants.WinServer2k364 }}, 
            { Win2008Module, new List<string>{ Constants.WinServer2k8, Constants.WinServer2k864 }}, 
            { Win2008R2Module, new List<string>{ Constants.WinServer2k8R2, Constants.WinServer2k8R2SP1 }},
            { Win2012RuleModule, new List<string>{ Constants.WindowsServer2012x64, Constants.WindowsServer2012R2x64 }},
        };

        //weight describes 'importance' of module e.g. Platform with Win7Module will have more ignored rules than Platform with VistaRuleModule
        public static readonly Dictionary<string, int> ModulesWeight = new Dictionary<string, int>
        {
            {WinXpModule, 1},
            {Win2003Module, 1},

            {VistaModule, 2},
            {Win2008Module, 2},

            {Win7Module, 3},
            {Win2008R2Module, 3},

            {Win8Module, 4}, 
            {Win2012RuleModule, 4}
        };
        #endregion

        #region Settings
        /// <summary>
        /// Keys under which a solution's settings are stored; ReadAllSolutions reads the two
        /// serialized entries as XML for the current platform list and the target platform.
        /// </summary>
        public const string PlatformSerializedSetting = "Platform.Serialized";
        public const string TargetPlatformSerializedSetting = "TargetPlatform.Serialized";
        public const string SolutionTemplateIdSetting = "SolutionTemplate.Id";
        /// <summary>
        /// RestoreFromSettings declares its own local constants with the same text as these two, so
        /// a change here must be mirrored there.
        /// </summary>
        public const string SolutionIdSetting = "Solution.Id";
        public const string SolutionNameSetting = "Solution.Name";
        public const string SolutionDescription = "Solution.Description";
        public const string SolutionSelectionSetting = "Solution.Selection";
        #endregion

        #region Image names
        /// <summary>
        /// Image names; a 32-bit and a 64-bit OS variant map to the same image in
        /// OsNameToImageName.
        /// </summary>
        public const string Win2000Image      = "MICROSOFTWIN2000";
        public const string WinXpImage        = "WINXP";
        public const string WinVistaImage     = "WINVISTA";
        public const string Win7Image         = "WIN7";
        public const string Win8Image         = "WIN8";
        public const string WinServer2k3Image = "WINSERVER2003";
        public const string WinServer2k8Image = "WINSERVER2008";
        public const string WinServer2k8R2Image  = "WINSERVER2008R2";
        public const string WinServer2kImage  = "WIN2000ADVANCEDSERVER";
        #endregion

        #region Reports
        /// <summary>
        /// Report page names and titles, one pair per solution kind.
        /// </summary>
        public const string ReportPageName = "XenAppUpgradeReport";
        public const string ReportPageTitle = "XenDesktop Upgrade Report";
        public const string XenMigrationReportPageName = "XenMigrationReport";
        public const string XenMigrationReportPageTitle = "XenDesktop Adoption Report";
        #endregion

        /// <summary>
        /// Maps an OS display name to its image name, folding 32-bit and 64-bit variants onto one
        /// image; for example WinXP64 gives WinXpImage.
        /// </summary>
        public static readonly Dictionary<string, string> OsNameToImageName = new Dictionary<string, string>
        {
            { Win2k,      Win2000Image  },
            { WinServer2k,      WinServer2kImage  },
            
            { WinXP,      WinXpImage        },
            { WinXP64,    WinXpImage        },
            
            { WinServer2k3, WinServer2k3Image  },
            { WinServer2k364, WinServer2k3Image  },

            { WinVista,   WinVistaImage     },
            { WinVista64, WinVistaImage     },

            { Win7,       Win7Image         },
            { Win7x64,    Win7Image         },

            { WinServer2k8,     WinServer2k8Image },
            { WinServer2k864,   WinServer2k8Image },
            { WinServer2k8R2,   WinServer2k8R2Image   },
            { WinServer2k8R2SP1,   WinServer2k8R2Image   }
        };

        /// <summary>
        /// Turns an OS product name into one or more display names; the 2012 and 2012 R2 product
        /// names each yield a single 64-bit name, while most others yield two variants.
        /// </summary>
        public static readonly Dictionary<string, List<string>> OsProductNameToOsName = new Dictionary<string, List<string>>
        {
            { Windows2000OSProductName,         new List<string> { Win2k }},
            { Windows2000AdvancedOSProductName, new List<string> { WinServer2k }},

            { Windows7OSProductName,    new List<string> { Win7, Win7x64 }},
            { Windows8OSProductName,    new List<string> { Windows8, Windows8x64 }},
            { Windows81OSProductName,   new List<string> { Windows81, Windows81x64 }},

            { Windows2003OSProductName, new List<string> { WinServer2k3, WinServer2k364 }},
            { Windows2008OSProductName, new List<string> { WinServer2k8, WinServer2k864 }},
            { Windows2008R2OSProductName, new List<string> { WinServer2k8R2, WinServer2k8R2SP1 }},
            { Windows2012OSProductName, new List<string> { WindowsServer2012x64 }},
            { Windows2012R2OSProductName, new List<string> { WindowsServer2012R2x64 }},

            { WindowsVistaOSProductName, new List<string> { WinVista, WinVista64 }},
            { WindowsXPOSProductName,    new List<string> { Constants.WinXP, WinXP64 }},
        };

        /// <summary>
        /// Same mapping keyed by the OSFamily enum instead of a product name; entry by entry it
        /// holds the same display-name lists as OsProductNameToOsName.
        /// </summary>
        public static readonly Dictionary<OSFamily, List<string>> OsFamilyIdentifierToOsName = new Dictionary<OSFamily, List<string>>
        {
            { OSFamily.Windows2000,     new List<string> { Win2k }},
            { OSFamily.Windows2000Adv,  new List<string> { WinServer2k }},

            { OSFamily.Windows7,    new List<string> { Win7, Win7x64 }},
            { OSFamily.Windows8,    new List<string> { Windows8, Windows8x64 }},
            { OSFamily.Windows81,   new List<string> { Windows81, Windows81x64 }},

            { OSFamily.Windows2003, new List<string> { WinServer2k3, WinServer2k364 }},
            { OSFamily.Windows2008, new List<string> { WinServer2k8, WinServer2k864 }},
            { OSFamily.Windows2008R2,   new List<string> { WinServer2k8R2, WinServer2k8R2SP1 }},
            { OSFamily.Windows2012, new List<string> { WindowsServer2012x64 }},
            { OSFamily.Windows2012R2, new List<string> { WindowsServer2012R2x64 }},

            { OSFamily.WindowsVista, new List<string> { WinVista, WinVista64 }},
            { OSFamily.WindowsXp,    new List<string> { Constants.WinXP, WinXP64 }},
        };

        /// <summary>
        /// Returns true only for one of three exact group identifiers; the match is case-sensitive,
        /// null yields false, and the list is rebuilt on each call.
        /// </summary>
        public static bool IsServerCoreGroup(string groupIdentifier)
        {
            List<string> validTypes = new List<string>
                {
                    "SERVER_CORE12",
                    "SERVER_CORE",
                    "SERVER_CORE8R2"
                };

            return validTypes.Contains(groupIdentifier);
        }

        /// <summary>
        /// Maps the three DesktopMigrationOS values that ValidatePlatform checks, WinXp, Win7 and
        /// Win8, to their rule modules.
        /// </summary>
        public static readonly Dictionary<DesktopMigrationOS, string> DesktopMigrationOSToModule = new Dictionary<DesktopMigrationOS, string>
        {
            { DesktopMigrationOS.WinXp, WinXpModule },
            { DesktopMigrationOS.Win7, Win7Module },
            { DesktopMigrationOS.Win8, Win8Module }
        };
    }
}
