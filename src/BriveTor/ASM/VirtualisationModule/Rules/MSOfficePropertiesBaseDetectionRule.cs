/*
 * SQL-only detection rule that reports Office property values. The constructor picks an embedded
 * SQL resource and keeps a component year and version, which PerformSqlSubstitution places into
 * the SQL text after the base substitution. CellFields declares the two string fields, target_path
 * and value, that result rows supply.
 */
namespace BriveTor.ASM.VirtualisationModule.Rules
{
    using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using BriveTor.ASM.Common.Extensions;
    using BriveTor.ASM.Common.RuleModules.Rules;
    using MicrocellFormat = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule.MicrocellFormat;

    public class MSOfficePropertiesBaseDetectionRule : SqlOnlyRule
    {
        private string year;

        private string version;

        protected override MicrocellFormat[] CellFields
        {
            get
            {
                MicrocellFormat[] mcf = new MicrocellFormat[2];
                mcf[0] = new MicrocellFormat(1, typeof(string), "target_path");
                mcf[1] = new MicrocellFormat(2, typeof(string), "value");
                return mcf;
            }
        }

        /// <summary>
        /// Arguments come as year then version, the reverse of the order the substitution array
        /// lists them in; both are strings, so a swap still compiles.
        /// </summary>
        public MSOfficePropertiesBaseDetectionRule(RuleGroup ruleGroup, string year, string version)
            : base(ruleGroup)
        {
            this.year = year;
            this.version = version;
            this.sqlResourceName = "BriveTor.ASM.VirtualisationModule.VLIMIT.VMSOFFICE_PROPERTIES_BASE.sql";
        }

        protected override string PerformSqlSubstitution(IReportDataGenerator dataGenerator)
        {
            string result = base.PerformSqlSubstitution(dataGenerator);
            result = result.MultipleReplace(new string[]
            {
                "{COMPONENT_VERSION}",
                this.version,
                "{COMPONENT_YEAR}",
                this.year
            });
            return result;
        }
    }
}
