/*
 * Rule group that takes its identifier from the name of its runtime class and returns its entity
 * name and description whatever culture is passed.
 */
using System.Globalization;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Common.RuleModules
{
	public class RuleGroupPropertiesImplementation : RuleGroup
	{
		private string _class_name;
		private string _module_identifier;

		public RuleGroupPropertiesImplementation(RuleModule rule_module)
            : base(rule_module)
		{
			// GetType returns the runtime type, so each subclass gets its own class name as
			// identifier.
			_class_name = base.GetType().Name;
			base.Identifier = _class_name;
			this._module_identifier = rule_module.Identifier;
		}

		public override string InternalName(CultureInfo culture)
		{
			return EntityName;
		}

		public override string InternalDescription(CultureInfo culture)
		{
			return EntityDescription;
		}
	}
}
