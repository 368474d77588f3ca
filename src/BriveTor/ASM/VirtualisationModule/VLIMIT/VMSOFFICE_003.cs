using System;
using BriveTor.ASM.VirtualisationModule.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.VirtualisationModule.VLIMIT {
	/// <summary>
	/// Rule to check if MS OFFICE Version 2013! is supported by APPV.
	/// </summary>
	 
	[AppVVersion(AppVVersion.V0_23)]
	public class VMSOFFICE_003 : MSOfficePropertiesBaseDetectionRule {

        /// <summary>
        /// Passes the release year and its major version, 15 for Office 2013; both must describe
        /// one release.
        /// </summary>
        public VMSOFFICE_003(BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup ruleGroup)
            : base(ruleGroup, "2013", "15") {
        }
    }
}
