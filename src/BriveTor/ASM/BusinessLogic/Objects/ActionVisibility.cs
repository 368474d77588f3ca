/*
 * Marks whether one action is hidden within a rule module, keyed by action identifier and module
 * identifier, with a system flag. Both flags default to false, so a new instance reads as visible.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
	[Serializable]
	public class ActionVisibility
	{
		private string _action_id;
		private string _rule_module_identifier;
		private bool _is_system;
		private bool _invisible;
		public string ActionIdentifier { get { return _action_id; } set { _action_id = value; } }
		public string RuleModuleIdentifier { get { return _rule_module_identifier; } set { _rule_module_identifier = value; } }
		public bool IsSystem { get { return _is_system; } set { _is_system = value; } }
		public bool Invisible { get { return _invisible; } set { _invisible = value; } }

		public ActionVisibility()
		{ }
	}
}
