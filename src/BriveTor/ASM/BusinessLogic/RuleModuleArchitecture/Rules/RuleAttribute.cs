/*
 * Leaf node of the rule tree: one rule in a group, with id, name, active flag and loaded
 * properties, plus state flags and version and family lists filled by the loader. ToXML writes it
 * as an entity element, and the module and group accessors climb the parent chain.
 */
using System.Xml;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class RuleAttribute : HierarchichalIdentifier
    {
        private bool _currently_exists;
        /// <summary>
        /// Current and future active states start true; exists stays false until CurrentlyActive is
        /// assigned.
        /// </summary>
        private bool _currently_active = true;
        private bool _will_be_active = true;
        private string _manifestion;
        private string _remediation;
        private int _rag;
        private System.Guid _action_id;

        public RuleAttribute() : base(null, null, null, "rule")
        {
        }

        public RuleAttribute(HierarchichalIdentifier group)
            : base(group, null, null, "rule")
        {
        }

        /// <summary>
        /// The dictionary must hold id, name and active keys or construction throws, and active
        /// goes through bool.Parse. The caller's dictionary becomes _Properties after its active
        /// entry is removed, so the caller sees that removal and any later change.
        /// </summary>
        public RuleAttribute(HierarchichalIdentifier group, Dictionary<string, Attribute> Properties) : 
            this(group, Properties["id"].Value.ToString(), Properties["name"].Value.ToString(), bool.Parse(Properties["active"].Value.ToString()))
        {
            Properties.Remove("active");
            _Properties = Properties;
        }

        public RuleAttribute(HierarchichalIdentifier group, string rule_id, string rule_name, bool active)
            : base(group)
        {
            Id = rule_id;
            Name = rule_name;
            Type = "rule";
            IsActive = active;
        }

        internal void ToXML(XmlElement group)
        {
            XmlElement element = group.OwnerDocument.CreateElement("entity");

            XmlAttribute typeAttr = element.OwnerDocument.CreateAttribute("type");
            typeAttr.Value = Type;
            element.Attributes.Append(typeAttr);

            XmlAttribute idAttr = element.OwnerDocument.CreateAttribute("id");
            idAttr.Value = Id;
            element.Attributes.Append(idAttr);

            XmlAttribute nameAttr = element.OwnerDocument.CreateAttribute("name");
            nameAttr.Value = Name;
            element.Attributes.Append(nameAttr);

            // Written as True or False, the exact text the loader's bool.TrueString comparison
            // reads back.
            XmlAttribute actveAttr = element.OwnerDocument.CreateAttribute("active");
            actveAttr.Value = IsActive.ToString();
            element.Attributes.Append(actveAttr);

            AppendProperties(element);
            group.AppendChild(element);
        }

        public bool CurrentlyActive
        {
            get
            {
                return _currently_active;
            }
            set
            {
                // Any assignment, even false, marks the rule as currently existing.
                _currently_exists = true;
                _currently_active = value;
            }
        }

        public bool CurrentlyExists
        {
            get { return _currently_exists; }
        }

        public bool WillBeActive
        {
            get
            {
                return _will_be_active;
            }
            set
            {
                _will_be_active = value;
            }
        }

        public string ModuleId
        {
            // Needs a parent group that has its own parent; a rule from the parameterless
            // constructor has none, so this throws NullReferenceException.
            get { return this.Parent.Parent.Id; }
        }

        public string ModuleName
        {
            // Casts the grandparent, so this throws InvalidCastException when it is not a
            // ModuleAttribute.
            get { return ((ModuleAttribute)this.Parent.Parent).Name; }
        }

        public string GroupId
        {
            get { return this.Parent.Id; }
        }

        public string GroupName
        {
            get { return this.Parent.Name; }
        }

        public string Manifestion
        {
            get { return _manifestion; }
            set { _manifestion = value; }
        }

        public string Remediation
        {
            get { return _remediation; }
            set { _remediation = value; }
        }

        public int Rag
        {
            get { return _rag; }
            set { _rag = value; }
        }

        public System.Guid ActionId
        {
            get { return _action_id; }
            set { _action_id = value; }
        }

        public List<Version> Versions { get; set; }

        public List<Family> Families { get; set; }
    }
}
