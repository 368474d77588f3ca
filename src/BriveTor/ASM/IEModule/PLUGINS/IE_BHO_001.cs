/*
 * Runs the SQL query held in the embedded resource named in the constructor. Its results fill the
 * two string fields that CellFields declares, ClassId at position 1 and Registration at position
 * 2.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using static BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.SQLOnlyRule;

namespace BriveTor.ASM.IEModule.PLUGINS
{
    internal class IE_BHO_001 : SqlOnlyRule
    {
        public IE_BHO_001(RuleGroup ruleGroup) : base(ruleGroup)
        {
            sqlResourceName = "BriveTor.ASM.IEModule.PLUGINS.IE_BHO_001.sql";
        }

        protected override MicrocellFormat[] CellFields
        {
            get
            {
                return new MicrocellFormat[]
                {
                    new MicrocellFormat(1, typeof (String), "ClassId"),
                    new MicrocellFormat(2, typeof (String), "Registration")
                };
            }
        }
    }
}
