/*
 * Declares a rule whose results come from an embedded SQL resource: the constructor names that
 * resource, and CellFields tells the SqlOnlyRule base which microcell fields to fill.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common;
using System.Data;

namespace BriveTor.ASM.VirtualisationModule.VMHL
{
   /* ================================================================
    * Description:	Rule to find any Windows Services installed by the 
    * application.
    * ================================================================*/

    [AppVVersion(AppVVersion.V5_Full)]
    public class VWINSRVC_001 : SqlOnlyRule
    {
        protected override SQLOnlyRule.MicrocellFormat[] CellFields
        {
            get
            {
                // A new four-entry array is built on every read of the property; the leading
                // numbers 1 to 4 follow the array order, and all four fields are typed as string.
                SQLOnlyRule.MicrocellFormat[] format_array = new SQLOnlyRule.MicrocellFormat[4];
                format_array[0] = new SQLOnlyRule.MicrocellFormat(1, typeof(string), "displayname");
                format_array[1] = new SQLOnlyRule.MicrocellFormat(2, typeof(string), "startname");
                format_array[2] = new SQLOnlyRule.MicrocellFormat(3, typeof(string), "description");
                format_array[3] = new SQLOnlyRule.MicrocellFormat(4, typeof(string), "MSI_table");
                return format_array;
            }
        }
        public VWINSRVC_001(RuleGroup ruleGroup) : base(ruleGroup) { sqlResourceName = "BriveTor.ASM.VirtualisationModule.VMHL.VWINSRVC_001.sql"; }
    }
}
