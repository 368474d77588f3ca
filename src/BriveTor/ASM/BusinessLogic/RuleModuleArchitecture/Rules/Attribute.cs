/*
 * Represents a node of type "attribute" in the HierarchichalIdentifier tree and writes it, with
 * every attribute nested under it, as XML. ToXML builds one <attribute> element on the parent
 * element's owner document, adds its attributes and text, recurses into the children through
 * AddChildren, then appends the finished element to the parent. CalculateTextIdentifier builds a
 * dotted identifier that chains through attribute parents.
 */
using System;
using System.Xml;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class Attribute : HierarchichalIdentifier
    {
        /// <summary>
        /// Defaults to false until IsBoolean is set.
        /// </summary>
        private bool _is_boolean;

        private string _attribute_type = "string";

        /// <summary>
        /// The "attribute" type string passed to the base is what CalculateTextIdentifier checks on
        /// a parent to decide whether to chain its TextIdentifier.
        /// </summary>
        public Attribute(HierarchichalIdentifier parent, string name                        //Attribute has parent
                                 , string value)
            : base(parent, name, value, "attribute")
        {
        }

        public Attribute(string name                                                        // This is the case where the attribute has no parent
                                 , string value)
            : base(name, value, "attribute")
        {
        }

        internal void ToXML(XmlElement module)
        {
             XmlElement element_attribute = module.OwnerDocument.CreateElement("attribute");

            XmlAttribute sub_attribute = element_attribute.OwnerDocument.CreateAttribute("type");
            sub_attribute.Value = "attribute";

            XmlAttribute sub_attribute2 = element_attribute.OwnerDocument.CreateAttribute("name");
            // The name and id attributes both carry Id.
            sub_attribute2.Value = this.Id;

            XmlAttribute sub_attribute3 = element_attribute.OwnerDocument.CreateAttribute("id");
            sub_attribute3.Value = this.Id;

            element_attribute.Attributes.Append(sub_attribute);
            element_attribute.Attributes.Append(sub_attribute2);
            element_attribute.Attributes.Append(sub_attribute3);

            // is_system and is_active are written only when false, so their value is always
            // "False".
            if (!this.IsSystem)
            {
                XmlAttribute sub_attribute4 = element_attribute.OwnerDocument.CreateAttribute("is_system");
                sub_attribute4.Value = this.IsSystem.ToString();
                element_attribute.Attributes.Append(sub_attribute4);
            }

            if (!this.IsActive)
            {
                XmlAttribute sub_attribute4 = element_attribute.OwnerDocument.CreateAttribute("is_active");
                sub_attribute4.Value = this.IsActive.ToString();
                element_attribute.Attributes.Append(sub_attribute4);
            }

            // A null Value leaves the element with no text.
            if (this.Value != null)
                element_attribute.InnerText = this.Value.ToString();
            
            // Children go into the element before it is appended to module, each recursing through
            // its own ToXML; the foreach casts every _Properties value to Attribute.
            AddChildren(element_attribute);

            module.AppendChild(element_attribute);
        }

        private void AddChildren(XmlElement attributeElement)
        {
            foreach (Attribute attrib in _Properties.Values)
            {
                attrib.ToXML(attributeElement);
            }
        }

        public string AttributeType
        {
            get
            {
                return _attribute_type;
            }
            set
            {
                _attribute_type = value;
            }

        }

        /// <summary>
        /// Example: a parent of type "attribute" with TextIdentifier "a.b" and an entity Id "c"
        /// gives "a.b.c"; any other parent with Id "g" gives "g.c".
        /// </summary>
        public static string CalculateTextIdentifier(HierarchichalIdentifier entity)
        {
            // entity is guaranteed to have a parent. 
            if (entity.Parent.Type == "attribute")            // if parent is attribute - get the text identifier from the parent
                return String.Format("{0}.{1}", entity.Parent.TextIdentifier, entity.Id);
            else
                return String.Format("{0}.{1}", entity.Parent.Id, entity.Id);
        }

        public bool IsBoolean
        {
            get
            {
                return _is_boolean;
            }
            set
            {
                _is_boolean = value;
            }
        }
    }
}
