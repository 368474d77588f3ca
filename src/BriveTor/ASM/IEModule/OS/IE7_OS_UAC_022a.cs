/*
 * Declares a Windows 7 image rule that runs its embedded SQL script through the base class and
 * maps result columns 1 to 5 onto filename, target_path, version, version_number and
 * admin_function. No PerformSqlSubstitution override is made here, so the query text depends only
 * on the script named by sqlResourceName and on the base class.
 */
namespace BriveTor.ASM.IEModule.OS
{
    using Common.RuleModules.Rules;

    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;

    class IE7_OS_UAC_022a : SqlOnlyRule, IImageRule
    {
        public IE7_OS_UAC_022a(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            sqlResourceName = "BriveTor.ASM.IEModule.OS.IE7_OS_UAC_022a.sql";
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
                    new SQLOnlyRule.MicrocellFormat(5, typeof(string), "admin_function")
                }; 
            }
        }
        
        public string OSFamily
        {
            get { return "Windows 7"; }
        }
    }
}
