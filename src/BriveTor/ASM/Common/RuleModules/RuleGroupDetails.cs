/*
 * Value holder for a rule group's identifier, description and name, filled by its constructor
 * without checks.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;

namespace BriveTor.ASM.Common.RuleModules
{
	public struct RuleGroupDetails
	{
		public string identifier, description, name;

		public RuleGroupDetails(string p_identifier,
			string p_description, string p_name)
		{
			this.identifier = p_identifier;
			this.description = p_description;
			this.name = p_name;
		}
	}
}
