/*
 * Names the keys for user-preference and persistent-data settings as shared fields so every caller
 * uses identical strings, all under the BriveTor.ASM.Profiles prefix.
 */
namespace BriveTor.ASM.Common
{
     /// <summary>
     /// The keys are static readonly fields rather than const, so other assemblies read the value
     /// at run time instead of copying it in at compile time.
     /// </summary>
     public static class PreferenceKeys
    {
        /// <summary>
        /// The only key under PersistentData; every other key sits under UserPreferences.
        /// </summary>
        public static readonly string PREFKEY_RUNNINGTASKS = "BriveTor.ASM.Profiles.PersistentData.RunningTasks";

        public static readonly string PREFKEY_IMPORTNONMSICONFIG = "BriveTor.ASM.Profiles.UserPreferences.ImportNonMsiConfig";

        public static readonly string PREFKEY_IMPORTSKIPVMSYSTEMCHECK = "BriveTor.ASM.Profiles.UserPreferences.ImportSkipVMSystemCheck";

        // For non-MSI
        public static readonly string PREFKEY_IMPORTNONMSIEXECUTIONPROFILES = "BriveTor.ASM.Profiles.UserPreferences.ImportNonMsiExecutionProfiles";

        public static readonly string PREFKEY_IMPORTMSICONFIG = "BriveTor.ASM.Profiles.UserPreferences.ImportMsiConfig";
        public static readonly string PREFKEY_IMPORTSEARCHFILTER = "BriveTor.ASM.Profiles.UserPreferences.ImportSearchFilter";
        public static readonly string PREFKEY_IMPORTSEARCHFOLDER = "BriveTor.ASM.Profiles.UserPreferences.ImportSearchFolder";
        public static readonly string PREFKEY_IMPORTCHKMSI = "BriveTor.ASM.Profiles.UserPreferences.ImportChkMsi";
        public static readonly string PREFKEY_IMPORTCHKMST = "BriveTor.ASM.Profiles.UserPreferences.ImportChkMst";
        public static readonly string PREFKEY_IMPORTCHKNONMSI = "BriveTor.ASM.Profiles.UserPreferences.ImportChkNonMsi";
        public static readonly string PREFKEY_IMPORTOSVMCONFIG = "BriveTor.ASM.Profiles.UserPreferences.ImportOSVMConfig";
        public static readonly string PREFKEY_ADSCCMIMPORTCONFIG = "BriveTor.ASM.Profiles.UserPreferences.AdSccmImportConfig";
        public static readonly string PREFKEY_FIRSTRUN = "BriveTor.ASM.Profiles.UserPreferences.FirstRun";
        public static readonly string PREFKEY_SELFPROVISIONCONFIG = "BriveTor.ASM.Profiles.UserPreferences.SelfProvisionConfig";


    }
}
