/*
 * Base for the module, group and rule nodes of the rule tree: each keeps a parent link, identity
 * fields, flags and a dictionary of named Attribute properties. Loaders fill the fields and the
 * property set. Each subclass's ToXML calls AppendProperties to write them back out. The string
 * indexer and ContainsKey give keyed access to the same dictionary.
 */
using System.Xml;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class HierarchichalIdentifier
    {
        private HierarchichalIdentifier _parent;
        private string _identifier;
        private string _name;
        private string _type;
        private string _product;
        private string _description;
        private object _value;
        private string _textIdentifier;
        private bool _is_openquery;
        private bool _is_techpreview;
        private bool _is_stack;
        /// <summary>
        /// System and active flags start true; the other flags start false until set.
        /// </summary>
        private bool _is_system = true;
        private bool _is_active = true;

        /// <summary>
        /// Extra properties keyed by name or id; subclasses and the loader read, add and remove
        /// entries directly, and RuleModuleXML's enumerator walks them recursively.
        /// </summary>
        public Dictionary<string, Attribute> _Properties = new Dictionary<string, Attribute>();

        internal HierarchichalIdentifier()
        {
        }

        internal HierarchichalIdentifier(HierarchichalIdentifier parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// The value argument goes to Value, not Name; TextIdentifier starts equal to the
        /// identifier.
        /// </summary>
        internal HierarchichalIdentifier(HierarchichalIdentifier parent, string identifier, string value, string product, string type)
        {
            _parent = parent;
            _identifier = identifier;
            _type = type;
            _product = product;
            _textIdentifier = identifier;
            _value = value;
        }

        internal HierarchichalIdentifier(HierarchichalIdentifier parent, string identifier, string value, string type)
        {
            _parent = parent;
            _identifier = identifier;
            _type = type;
            _textIdentifier = identifier;
            _value = value;
        }

        /// <summary>
        /// No parent is set, so an entity built here is a root.
        /// </summary>
        internal HierarchichalIdentifier(string identifier, string value, string type)
        {
            _identifier = identifier;
            _value = value;
            _type = type;
            _textIdentifier = identifier;
        }

        public HierarchichalIdentifier Parent
        {
            get
            {
                return _parent;
            }
        }

        public string Id
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public string Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public object Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Defaults to true; the XML loader sets it from an "active" attribute, true only when the
        /// text equals bool.TrueString exactly.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _is_active;
            }
            set
            {
                _is_active = value;
            }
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
        /// <summary>
        /// Starts as the identifier in the constructors that take one; the loader replaces it with
        /// the upper-cased id or a value computed by Attribute.CalculateTextIdentifier.
        /// </summary>
        public string TextIdentifier
        {
            get
            {
                return _textIdentifier;
            }
            set
            {
                _textIdentifier = value;
            }
        }

        public bool IsOpenQuery
        {
            get
            {
                return _is_openquery;
            }
            set
            {
                _is_openquery = value;
            }
        }

        public bool IsTechPreview
        {
            get
            {
                return _is_techpreview;
            }
            set
            {
                _is_techpreview = value;
            }
        }

        public bool IsStack
        {
            get
            {
                return _is_stack;
            }
            set
            {
                _is_stack = value;
            }
        }

        /// <summary>
        /// Non-null id, name, type and product become XML attributes. XmlAttributeCollection.Append
        /// replaces an attribute of the same name, so these overwrite any the caller added first.
        /// Every property except id, name and type then writes itself through Attribute.ToXML, in
        /// dictionary order.
        /// </summary>
        protected void AppendProperties(XmlElement element)
        {
            if (_identifier != null)
            {
                AddAttributeToXML("id", _identifier, element);
            }
            if (_name != null)
            {
                AddAttributeToXML("name", _name, element);
            }
            if (_type != null)
            {
                AddAttributeToXML("type", _type, element);
            }
            if (_product != null)
            {
                AddAttributeToXML("product", _product, element);
            }
            foreach (string key in _Properties.Keys)
            {
                if (key != "id" && key != "name" && key != "type")
                {
                    _Properties[key].ToXML(element);
                }
            }

        }

        /// <summary>
        /// The attribute is created from the element's own document because an element only accepts
        /// attributes owned by that document.
        /// </summary>
        private void AddAttributeToXML(string name, string value, XmlElement element)
        {
            XmlAttribute attr = element.OwnerDocument.CreateAttribute(name);
            attr.Value = value;
            element.Attributes.Append(attr);
        }

        private void AppendProperty(string key, string val, XmlElement element)
        {
            XmlElement propertyElement = element.OwnerDocument.CreateElement(key);
            if (val.Length > 0)
            {
                val = val.Replace("<", "&lt;");
                val = val.Replace(">", "&gt;");
                val = val.Replace("&", "&amp;");
                propertyElement.InnerXml = val;
            }
            element.AppendChild(propertyElement);
        }

        /// <summary>
        /// The getter throws KeyNotFoundException for an absent key; the setter only adds a key not
        /// yet present, so a second assignment to the same key is ignored.
        /// </summary>
        public  Attribute this[string index]
        {
            get
            {
                return _Properties[index];
            }
            set
            {
                if (!_Properties.ContainsKey(index))
                {
                    _Properties[index] = value;
                }
            }
        }

        public bool ContainsKey(string index)
        {
            return _Properties.ContainsKey(index);
        }
    }
}
