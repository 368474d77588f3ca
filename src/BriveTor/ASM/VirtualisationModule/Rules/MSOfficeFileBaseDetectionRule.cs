/*
 * SQL-only detection rule that reports Office files. The constructor picks an embedded SQL
 * resource and keeps a version number and product name, and PerformSqlSubstitution writes those
 * two values into the SQL text after the base substitution has run. CellFields tells the base rule
 * which four string fields the result rows supply.
 */
namespace BriveTor.ASM.VirtualisationModule.Rules
{
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common.Extensions;
    using BriveTor.ASM.Common.RuleModules.Rules;
    using MicrocellFormat = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule.MicrocellFormat;

    public class MSOfficeFileBaseDetectionRule : SqlOnlyRule
    {
        private string productName;

        private string versionNumber;

        protected override MicrocellFormat[] CellFields
        {
            get
            {
                // Each entry pairs a number with the string type and a field name; the numbers run
                // 1, 2, 4, 5.
                MicrocellFormat[] mcf = new MicrocellFormat[4];
                mcf[0] = new MicrocellFormat(1, typeof(string), "long_filename");
                mcf[1] = new MicrocellFormat(2, typeof(string), "target_path");
                mcf[2] = new MicrocellFormat(4, typeof(string), "file_version");
                mcf[3] = new MicrocellFormat(5, typeof(string), "product_name");
                return mcf;
            }
        }

        /// <summary>
        /// versionNumber comes before productName, and both are strings, so swapped arguments still
        /// compile.
        /// </summary>
        public MSOfficeFileBaseDetectionRule(RuleGroup ruleGroup, string versionNumber, string productName)
            : base(ruleGroup)
        {
            this.versionNumber = versionNumber;
            this.productName = productName;
            this.sqlResourceName = "BriveTor.ASM.VirtualisationModule.VLIMIT.VMSOFFICE_FILE_BASE.sql";
        }

        protected override string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
        {
            string result = base.PerformSqlSubstitution(dataGenerator);
            result = result.MultipleReplace(new string[]
            {
                "{VERSION_NUMBER}",
                this.versionNumber,
                "{PROD_NAME}",
                this.productName
            });
            return result;
        }
    }
}
