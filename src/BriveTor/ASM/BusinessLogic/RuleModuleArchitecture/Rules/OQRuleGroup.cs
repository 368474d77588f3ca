/*
 * A rule group whose CreateGroup only stores the identifier and parent module and returns true,
 * and whose name and description ignore the culture. FindRule goes up to the module's parent, cast
 * to God, and looks the rule up in its RuleMap.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
  internal class OQRuleGroup:RuleGroup
  {
    public int MyProperty { get; set; }
    public OQRuleGroup(RuleModule rule_module)
      : base(rule_module)
    {
    }

    public OQRuleGroup()
    {
    }

    public bool CreateGroup(string identifier, RuleModule rule_module)
    {
      bool has_group_been_added_to_DB = true;

      Identifier = identifier;
      Parent = rule_module;

      return has_group_been_added_to_DB;
    }

    public void RuleGroup(string linkedIden)
    {

    }

    public override string InternalName(System.Globalization.CultureInfo culture)
    {
      return EntityName;
    }
    public override string InternalDescription(System.Globalization.CultureInfo culture)
    {
      return EntityDescription;
    }

    /// <summary>
    /// Gives null when the identifier is not a key of RuleMap; the cast throws if the module's
    /// parent is not a God.
    /// </summary>
    internal Rule FindRule(string rule)
    {
      God s = (God)Parent.Parent;
      if (s.RuleMap.ContainsKey(rule))
        return s.RuleMap[rule];

      return null;
    }
  }
}
