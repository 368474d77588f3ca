/*
 * Builds the query for a rule that loads an embedded SQL script, fills its placeholders with the
 * application IDs and two lists of API names, and reads back five string columns. The base class
 * calls PerformSqlSubstitution to get the final query text. It uses CellFields to map result
 * column positions 1 to 5 onto named microcell fields.
 */
namespace BriveTor.ASM.IEModule.OS
{
    using Common.RuleModules.Rules;

    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using ASM.Common.RuleModules.webapps;

    class IE7_OS_UAC_015b : SqlOnlyRule
    {
        public IE7_OS_UAC_015b(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // Name of the embedded script in this assembly; PerformSqlSubstitution loads the
            // script by this exact name.
            sqlResourceName = "BriveTor.ASM.IEModule.OS.IE7_OS_UAC_015b.sql";
        }

        protected override SQLOnlyRule.MicrocellFormat[] CellFields
        {
            get
            {
                return new SQLOnlyRule.MicrocellFormat[]
                {
                    new SQLOnlyRule.MicrocellFormat(1, typeof(string), "filename"),
                    new SQLOnlyRule.MicrocellFormat(2, typeof(string), "target_path"),
                    new SQLOnlyRule.MicrocellFormat(3, typeof(string), "version"),
                    new SQLOnlyRule.MicrocellFormat(4, typeof(string), "version_number"),
                    new SQLOnlyRule.MicrocellFormat(5, typeof(string), "admin_functions")
                };
            }
        }

        protected override string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
        {
            // Holds the 25 API names substituted for {API_CALLS}. The array is rebuilt on each
            // call, so an edit here shows up in the next generated query.
            string[] admin_func = new string[] {
                "AbortSystemShutdown",
                "CreateProcessAsUser",
                "DebugActiveProcess",
                "InitiateSystemShutdown",            
                "InitiateSystemShutdownEx",
                "LookupPrivilegeDisplayName",
                "MQSetQueueSecurity",                
                "SHCreateProcessAsUser",                
                "SetDateTime",
                "SetFileValidData",
                "SetLocalTime",
                "SetProcessWorkingSetSizeEx",
                "SetSystemTime",
                "SetSystemTimeAdjustment",
                "CreateFile",
                "CreateFileEx",
                "OpenFile",
                "OpenFileEx",
                "fopen",
                "RegOpenKey",
                "RegOpenKeyEx",
                "RegCreateKey",
                "RegCreateKeyEx",
                "RegDeleteKey",
                "RegDeleteKeyEx"
            };

            // Holds the three names substituted for {API_CALLS2}, kept apart from admin_func so
            // the script can use them under their own placeholder.
            string[] filter_func = new string[] {
                "RegisterServiceCtrlHandlerEx",
                "RegisterServiceCtrlHandler",
                "IoCreateDevice"
            };

            string sqlScript = WebAppModule.GetStringResource(this.GetType().Assembly, sqlResourceName);

            sqlScript = sqlScript.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
            // Each Replace swaps every occurrence of its token. "{API_CALLS}" is not a substring
            // of "{API_CALLS2}" because the character after CALLS differs, so the two API
            // replacements can run in either order.
            sqlScript = sqlScript.Replace("{API_CALLS}", WebAppModule.ConcatenateApi(admin_func));
            sqlScript = sqlScript.Replace("{API_CALLS2}", WebAppModule.ConcatenateApi(filter_func));

            return sqlScript;
            
        }
    }
}
