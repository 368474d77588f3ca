using System.Globalization;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Common.RuleModules
{
	// the base of the module rules: name, description, manifestation, remediation and RAG
	// are what RuleModule.LoadData reads for the rule from asm_rule
	public abstract class RulePropertiesImplementation : Rule
	{
		private string _class_name;

		public RulePropertiesImplementation(RuleGroup rule_group)
			: base(rule_group)
		{
			// GetType() yields the concrete rule class, so its name becomes the identifier
			// ProcessedRule uses to address report cells. Renaming a rule class changes that key.
			_class_name = base.GetType().Name;
			base.Identifier = _class_name;
		}

		/// <summary>
		/// The culture is ignored for all texts here; each culture gets the same stored value.
		/// </summary>
		public override string InternalName(CultureInfo culture)
		{
			return EntityName;
		}

		public override string InternalDescription(CultureInfo culture)
		{
			return EntityDescription;
		}

		protected override string InternalManifestation(CultureInfo culture)
		{
			return RuleManifestation;
		}

		protected override string InternalRemediation(CultureInfo culture)
		{
			return RuleRemediation;
		}

		/// <summary>
		/// No test plan is kept for these rules; an empty string is returned rather than null.
		/// </summary>
		protected override string InternalTestPlan(CultureInfo culture)
		{
			return "";
		}

		protected override RAG Internalrag
		{
			get
			{
				return RuleRag;
			}
		}
	}
}
