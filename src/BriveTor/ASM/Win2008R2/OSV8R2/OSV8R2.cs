/*
 * Gives the OSV8R2 namespace its rule group type; the class has only a constructor, which hands
 * the RuleModule to RuleGroupPropertiesImplementation without adding behaviour.
 */
using System.Data;

using BriveTor.ASM.Common.RuleModules;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Win2008R2.OSV8R2
{
	///<summary>
	///Rule Group properties
	///</summary>
    public class OSV8R2 : RuleGroupPropertiesImplementation
    {
        public OSV8R2(RuleModule rule_module) : base(rule_module) {}
    }
}
