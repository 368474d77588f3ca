/*
 * Holds one group of rules under a module, keyed by rule id, and writes the group with its rules
 * nested inside as entity elements.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class GroupAttribute : HierarchichalIdentifier
    {
        /// <summary>
        /// Rules keyed by the "id" entry of each rule's property set; the first rule stored for an
        /// id stays.
        /// </summary>
        public Dictionary<string, RuleAttribute> _rules = new Dictionary<string, RuleAttribute>();

        /// <summary>
        /// The base receives group_name in its value slot, so it lands in Value and Name is left
        /// unset by this constructor.
        /// </summary>
        public GroupAttribute(ModuleAttribute module, string group_id, string group_name, string group_desc) 
            : base(module, group_id, group_name, "group")
        {
            Description = group_desc;
        }

        public GroupAttribute(ModuleAttribute module)
            : base(module, null, null, "group")
        {
        }

        /// <summary>
        /// The properties must contain an "id" entry or the lookup throws KeyNotFoundException. A
        /// duplicate id still returns a new rule but keeps the stored one. Null properties give a
        /// blank rule with no parent that is never stored.
        /// </summary>
        public RuleAttribute AddEntry(Dictionary<string, Attribute> properties)
        {
            RuleAttribute rule = null;
            if (properties != null)
            {
                string id = properties["id"].Value.ToString();
                rule = new RuleAttribute(this, properties);
                if (!_rules.ContainsKey(id))
                {
                    _rules.Add(id, rule);
                }
            }
            else
            {
                rule = new RuleAttribute();
            }
            return rule;
        }

        internal void ToXML(XmlElement module)
        {
            XmlElement element = module.OwnerDocument.CreateElement("entity");

            XmlAttribute typeAttr = element.OwnerDocument.CreateAttribute("type");
            typeAttr.Value = "group";
            element.Attributes.Append(typeAttr);

            XmlAttribute idAttr = element.OwnerDocument.CreateAttribute("name");
            idAttr.Value = Name;
            element.Attributes.Append(idAttr);

            Attribute descAttr = new Attribute("description", Description);
            _Properties["description"] = descAttr;

            AppendProperties(element);

            foreach (KeyValuePair<string, RuleAttribute> kvp in _rules)
            {
                kvp.Value.ToXML(element);
            }
            module.AppendChild(element);
        }
    }
}
