/*
 * Family node read from an XML element: family_identifier is copied and pre_os is parsed with
 * Boolean.Parse, so a missing attribute throws NullReferenceException and a non-Boolean value
 * throws FormatException.
 */
using System;
using System.Xml;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class Family : HierarchichalIdentifier
    {
         public Family(HierarchichalIdentifier parent, XmlNode node)
            : base(parent)
        {
            this.FamilyIdentifier = node.Attributes.GetNamedItem("family_identifier").Value;
            this.preOS = Boolean.Parse(node.Attributes.GetNamedItem("pre_os").Value);
        }

        public string FamilyIdentifier { get; set; }

        public bool preOS { get; set; }
    }
}
