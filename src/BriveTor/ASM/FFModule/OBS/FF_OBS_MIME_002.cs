using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;

namespace BriveTor.ASM.FFModule.OBS
{
    /// <summary>
    /// Pages served with a MIME type that the application registers for a handler of its own (as IE7_OBS_MIME_002).
    /// </summary>
    internal class FF_OBS_MIME_002 : SqlOnlyRule
    {
        #region Constructors

        public FF_OBS_MIME_002(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // Must equal the embedded .sql resource's full manifest name.
            sqlResourceName = "BriveTor.ASM.FFModule.OBS.FF_OBS_MIME_002.sql";
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Report cells in order: index 1 holds web_filename, index 2 holds Path, both as strings.
        /// </summary>
        protected override SQLOnlyRule.MicrocellFormat[] CellFields
        {
            get
            {
                return new SQLOnlyRule.MicrocellFormat[] {
                        new SQLOnlyRule.MicrocellFormat(1, typeof(System.String), "web_filename"),
                        new SQLOnlyRule.MicrocellFormat(2, typeof(System.String), "Path")
                        };
            }
        }

        #endregion Methods
    }
}
