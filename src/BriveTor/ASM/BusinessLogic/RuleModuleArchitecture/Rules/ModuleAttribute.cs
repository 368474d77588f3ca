/*
 * Root node of the rule tree: a module that owns groups keyed by group id, plus typed key,
 * version, date and contact fields. AddEntry finds or creates the group and hands the rule on to
 * GroupAttribute.AddEntry. ToXML writes the module as an entity element with its groups nested
 * inside. RuleModuleXML.LoadModule fills the typed fields from the loaded property set, and ToXML
 * writes back only guid and description among them.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class ModuleAttribute : HierarchichalIdentifier
    {
        private Guid _guid;
        private string _xslt;
        private byte[] _licensekey;
        /// <summary>
        /// Version parts are nullable, so any part missing from the loaded XML stays null rather
        /// than zero.
        /// </summary>
        private int? _version_major;
        private int? _version_minor;
        private int? _version_build;
        private int? _version_revision;
        private string _release_notes;
        /// <summary>
        /// Set by the loader from hyphen-separated day-month-year text; null when absent.
        /// </summary>
        private DateTime? _startdate;
        private DateTime? _expiry;
        private string _company;
        private string _address;
        private string _install_id;
        private bool _openquery;

        /// <summary>
        /// Groups keyed by group id; the XML writer and the enumerator visit them in dictionary
        /// order.
        /// </summary>
        public Dictionary<string, GroupAttribute> _groups = new Dictionary<string, GroupAttribute>();

        /// <summary>
        /// module_name goes into the base value slot, so Name and Product are assigned again here;
        /// Parent stays null because modules are roots.
        /// </summary>
        public ModuleAttribute(string module_id, string module_name, string product_name, Guid module_guid, string module_description, bool openquery)
            : base(null, module_id, module_name, product_name, "module")
        {
            _guid = module_guid;
            Description = module_description;
            Name = module_name;
            Product = product_name;
            _openquery = openquery;
        }

        /// <summary>
        /// Empty module for the loader, which then fills Id, Name and the rest from XML.
        /// </summary>
        public ModuleAttribute()
            : base(null, null, null, null, "module")
        {
        }

        /// <summary>
        /// An existing group keeps its description but takes the new group_name. Otherwise a new
        /// group is built from all three values and stored under group_id. The group then builds
        /// and stores the rule.
        /// </summary>
        public RuleAttribute AddEntry(string group_id, string group_name, string group_desc, Dictionary<string, Attribute> properties)
        {
            GroupAttribute group = null;
            if (_groups.ContainsKey(group_id))
            {
                group = _groups[group_id];
                group.Name = group_name;
            }
            else
            {
                group = new GroupAttribute(this, group_id, group_name, group_desc);
                _groups.Add(group_id, group);
            }
            return group.AddEntry(properties);
        }

        /// <summary>
        /// guid and description go into the property set before AppendProperties because LoadModule
        /// removes them after moving them into typed fields. Writing them here overwrites any
        /// entries with those keys.
        /// </summary>
        internal void ToXML(XmlElement taxonomy)
        {
            XmlElement element = taxonomy.OwnerDocument.CreateElement("entity");

            XmlAttribute typeAttr = element.OwnerDocument.CreateAttribute("type");
            typeAttr.Value = "module";
            element.Attributes.Append(typeAttr);

            // AppendProperties later replaces this name attribute with the same value when Name is
            // not null.
            XmlAttribute idAttr = element.OwnerDocument.CreateAttribute("name");
            idAttr.Value = Name;
            element.Attributes.Append(idAttr);

            Attribute guidAttr = new Attribute("guid", guid.ToString());
            _Properties["guid"] = guidAttr;

            Attribute descAttr = new Attribute("description", Description);
            _Properties["description"] = descAttr;

            AppendProperties(element);

            // Each group appends its own entity under this element before this element is attached
            // to the taxonomy root.
            foreach (KeyValuePair<string, GroupAttribute> kvp in _groups)
            {
                kvp.Value.ToXML(element);
            }
            taxonomy.AppendChild(element);
        }

        public Guid guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }

        public string Xslt
        {
            get
            {
                return _xslt;
            }
            set
            {
                _xslt = value;
            }
        }

        public byte[] Licensekey
        {
            get
            {
                return _licensekey;
            }
            set
            {
                _licensekey = value;
            }
        }

        public int? VersionMajor
        {
            get
            {
                return _version_major;
            }
            set
            {
                _version_major = value;
            }
        }

        public int? VersionMinor
        {
            get
            {
                return _version_minor;
            }
            set
            {
                _version_minor = value;
            }
        }

        public int? VersionBuild
        {
            get
            {
                return _version_build;
            }
            set
            {
                _version_build = value;
            }
        }

        public int? VersionRevision
        {
            get
            {
                return _version_revision;
            }
            set
            {
                _version_revision = value;
            }
        }

        public string ReleaseNotes
        {
            get
            {
                return _release_notes;
            }
            set
            {
                _release_notes = value;
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return _startdate;
            }
            set
            {
                _startdate = value;
            }
        }

        public DateTime? Expiry
        {
            get
            {
                return _expiry;
            }
            set
            {
                _expiry = value;
            }
        }

        public string Company
        {
            get
            {
                return _company;
            }
            set
            {
                _company = value;
            }
        }
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        public string InstallId
        {
            get { return _install_id; }
            set { _install_id = value; }
        }

        public bool Openquery
        {
            get { return _openquery; }
            set { _openquery = value; }
        }

    }
}
