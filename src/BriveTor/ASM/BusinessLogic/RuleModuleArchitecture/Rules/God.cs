/*
 * Root of the rule tree: its children are rule modules, which hold rule groups, which hold rules.
 * RuleMap gives a lookup of every rule by identifier.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class God : Parent
    {
        private Dictionary<string, Rule> _ruleMap;
        public God(string identifier)
            : base(null, identifier)
        {
        }

        public Dictionary<string, Rule> RuleMap
        {
            get
            {
                // Built once on first read and cached after that. A duplicate rule identifier
                // makes Add throw.
                if (_ruleMap == null)
                {
                    _ruleMap = new Dictionary<string,Rule>();
                    foreach(RuleModule rulemodule in GetChildEnumerator())
                        foreach(RuleGroup rulegroup in rulemodule.GetChildEnumerator())
                            foreach (Rule rule in rulegroup.GetChildEnumerator())
                                _ruleMap.Add(rule.Identifier, rule);
                }
                return _ruleMap;
            }
        }
    }
}
