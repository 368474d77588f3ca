/*
 * A SQL-only image rule for "Windows 7" that only names its embedded SQL script and declares five
 * string columns. Query preparation and cell writing both come from SqlOnlyRule, since neither is
 * overridden.
 */
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.Common.RuleModules.webapps;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.OS
{
    class IE7_OS_UAC_022b : SqlOnlyRule, IImageRule
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ruleGroup"></param>
        public IE7_OS_UAC_022b(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // Manifest name of the embedded script; it must match the resource exactly.
            sqlResourceName = "BriveTor.ASM.IEModule.OS.IE7_OS_UAC_022b.sql";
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
                // Five string columns at view_index 1 to 5.
                return new MicrocellFormat[]   
                { 
					new MicrocellFormat(1, typeof(string), "filename"),
                    new MicrocellFormat(2, typeof(string), "target_path"),
                    new MicrocellFormat(3, typeof(string), "version"),
                    new MicrocellFormat(4, typeof(string), "version_number"),
                    new MicrocellFormat(5, typeof(string), "admin_function")    
                };
            }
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
