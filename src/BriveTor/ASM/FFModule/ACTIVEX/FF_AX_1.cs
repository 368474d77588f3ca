using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;

namespace BriveTor.ASM.FFModule.ACTIVEX
{
    /// <summary>
    /// Pages that use ActiveX controls, which Firefox does not run: the page, its path and the control's class id.
    /// </summary>
    internal class FF_AX_1 : SqlOnlyRule
    {
        #region Constructors

        public FF_AX_1(RuleGroup ruleGroup)
            : base(ruleGroup)
        {
            // Must equal the embedded .sql resource's full manifest name, namespace path included.
            sqlResourceName = "BriveTor.ASM.FFModule.ACTIVEX.FF_AX_1.sql";
        }

        #endregion Constructors
    }
}
