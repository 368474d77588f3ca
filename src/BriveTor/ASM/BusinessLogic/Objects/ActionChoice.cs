/*
 * Records one chosen action for a rule: the rule, action and sub-action identifiers, the rule
 * module and group, and a system flag. ActionSuggestion derives from it, and ActionInfoPack keeps
 * lists of both.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
public class ActionChoice
{
	private string rule_module_identifier;
	private string rule_group_identifier;
	public ActionChoice() { }
	/// <summary>
	/// Sets only the three identifiers; RuleModuleIdentifier, RuleGroupIdentifier and IsSystem keep
	/// their defaults (null, null, false) until assigned.
	/// </summary>
	public ActionChoice(string rule_identifier, string action_identifier, string sub_action_identifier)
    {
		_rule_identifier = rule_identifier;
		_action_identifier = action_identifier;
		_sub_action_identifier = sub_action_identifier;
    }
	public string RuleModuleIdentifier
	{
		get { return rule_module_identifier; }
		set { rule_module_identifier = value; }
	}
	public string RuleGroupIdentifier
	{
		get { return rule_group_identifier; }
		set { rule_group_identifier = value; }
	}
	private string _rule_identifier;
	private string _action_identifier;
	private string _sub_action_identifier;
	private bool _is_system;
	public string RuleIdentifier
	{
		get { return _rule_identifier; }
		set { _rule_identifier = value; }
	}
	public string ActionIdentifier 
	{ 
		get { return _action_identifier; }
		set { _action_identifier = value; }
	}
	public string SubActionIdentifier
	{
		get { return _sub_action_identifier; }
		set { _sub_action_identifier = value; }
	}
	public bool IsSystem
	{
		get
		{
			return _is_system;
		}
		set
		{
			_is_system = value;
		}
	}
}

}
