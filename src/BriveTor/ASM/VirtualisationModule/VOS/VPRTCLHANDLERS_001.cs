/*
 * Defines a SQL-only rule. The CellFields property supplies its output fields (registry key,
 * service name and MSI table), and the constructor names its embedded SQL resource. No
 * row-processing code is written here.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules;
using MicrocellFormat = BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule.MicrocellFormat;

namespace BriveTor.ASM.VirtualisationModule.VOS
{
    [AppVVersion(AppVVersion.AppVMinor_4_6_Update_4)]
    public class VPRTCLHANDLERS_001 : SqlOnlyRule
    {
        /// <summary>
        /// A fresh array is built on every read; each format pairs a number with the string type
        /// and a field name.
        /// </summary>
        protected override BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule.MicrocellFormat[] CellFields
        {
            get
            {
                return new MicrocellFormat[] {
                               new MicrocellFormat(1, typeof(string), "registry_key")
                               ,new MicrocellFormat(2, typeof(string), "service_name")
                               ,new MicrocellFormat(3, typeof(string), "MSI_Table")
                };
            }
        }


        public VPRTCLHANDLERS_001(RuleGroup ruleGroup) : base(ruleGroup) 
        {
            sqlResourceName = "BriveTor.ASM.VirtualisationModule.VOS.VPRTCLHANDLERS.sql";
        }

  }
}
