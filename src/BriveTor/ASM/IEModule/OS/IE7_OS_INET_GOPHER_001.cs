/*
 * A SQL-only rule that reports binaries using the WinINet Gopher APIs. PerformSqlSubstitution
 * loads the embedded script and replaces {APP_IDS} with the selected application ids and
 * {API_CALLS} with six Gopher API names joined by WebAppModule.ConcatenateApi. Results map to five
 * string columns through the base's cell writing.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.Common.RuleModules.Rules;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.OS
{
    /// <summary>
    /// Api usage check on specified binary files over the Gopher APIs
    /// </summary>
    class IE7_OS_INET_GOPHER_001 : SqlOnlyRule
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public IE7_OS_INET_GOPHER_001(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // The same resource name is repeated as a literal in PerformSqlSubstitution, so a
            // rename must change both places.
            sqlResourceName = "BriveTor.ASM.IEModule.OS.IE7_OS_INET_GOPHER_001.sql";
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// The view_index values start at 3, so row slots 0 to 2 are not mapped to any cell.
        /// </summary>
        protected override MicrocellFormat[] CellFields
        {
            get
            {
                return new MicrocellFormat[] { new MicrocellFormat(3, typeof(string), "filename"),
                                               new MicrocellFormat(4, typeof(string), "target_path"),
                                               new MicrocellFormat(5, typeof(string), "version"),
                                               new MicrocellFormat(6, typeof(string), "version_number"),
                                               new MicrocellFormat(7, typeof(string), "fn_name")};
            }
        }

        protected override String PerformSqlSubstitution(IReportDataGenerator dataGenerator)
        {
            // Six API names; ConcatenateApi decides the text that replaces {API_CALLS}.
            var apiNames = new [] {
                                          "GopherAttributeEnumerator",
                                          "GopherCreateLocator",
                                          "GopherFindFirstFile",
                                          "GopherGetAttribute",
                                          "GopherGetLocatorType",
                                          "GopherOpenFile"
                                      };

            // Reads the literal name instead of sqlResourceName.
            string sql = WebAppModule.GetStringResource(GetType().Assembly, "BriveTor.ASM.IEModule.OS.IE7_OS_INET_GOPHER_001.sql");
            // Restricts the query to the currently selected applications.
            sql = sql.Replace("{APP_IDS}", dataGenerator.ApplicationIDs);
            sql = sql.Replace("{API_CALLS}", WebAppModule.ConcatenateApi(apiNames));

            // Returns the completed SQL text.
            return sql;
        }
        #endregion
    }
}
