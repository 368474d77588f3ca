/*
 * A SQL-only rule that only names its embedded SQL script and declares two string columns,
 * web_filename and Path. It overrides neither substitution nor cell writing, so both come from
 * SqlOnlyRule.
 */
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.OBS
{
    /// <summary>
    /// An SQL implementation of the IE7_OBS_MIME_002 rule.
    /// </summary>
    class IE7_OBS_MIME_002 : SqlOnlyRule
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup"></param>
        public IE7_OBS_MIME_002(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // Manifest name of the embedded script; it must match the resource exactly.
            sqlResourceName = "BriveTor.ASM.IEModule.OBS.IE7_OBS_MIME_002.sql";
        }
        #endregion


        /// <summary>
        /// The view_index values 1 and 2 are what WriteToCells overrides elsewhere in this module
        /// use as indexes into the row array.
        /// </summary>
        protected override MicrocellFormat[] CellFields
        {
            get
            {
                return new MicrocellFormat[] { new MicrocellFormat(1, typeof(string), "web_filename"),
                                               new MicrocellFormat(2, typeof(string), "Path")
                                              };
            }
        }
    }
}
