/*
 * SQL-only image rule for Windows 7 that sets only the embedded query resource name. It has no
 * column mapping or row handling of its own, so the base class runs the query and writes the rows.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Rules;
using BriveTor.ASM.Common.RuleModules.webapps;

namespace BriveTor.ASM.IEModule.ACTIVEX
{
	internal class IE_AX_CLIENT_ALL_001 : SqlOnlyRule, IImageRule
	{
	
	#region Implementation of SQLOnlyRule

		public IE_AX_CLIENT_ALL_001(RuleGroup ruleGroup)
			: base(ruleGroup)
		{
			sqlResourceName = "BriveTor.ASM.IEModule.ACTIVEX.IE_AX_CLIENT_ALL_001.sql";
		}

		#endregion

        #region IRule Members

        public string OSFamily
        {
            get { return "Windows 7"; }
        }

        #endregion
    }
}
