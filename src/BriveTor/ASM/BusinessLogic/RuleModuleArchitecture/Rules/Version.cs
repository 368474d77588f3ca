/*
 * Version node read from an XML element's major, minor, revision, date, catagory and description
 * attributes. A missing attribute throws NullReferenceException and a non-integer number throws
 * FormatException.
 */
using System;
using System.Xml;
using System.Globalization;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class Version : HierarchichalIdentifier
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Revision { get; set; }
        public DateTime Date { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }

        public Version(HierarchichalIdentifier parent, XmlNode node)
            : base(parent)
        {
            this.Major = int.Parse(node.Attributes.GetNamedItem("major").Value);
            this.Minor = int.Parse(node.Attributes.GetNamedItem("minor").Value);
            this.Revision = int.Parse(node.Attributes.GetNamedItem("revision").Value);
            // The en-GB culture fixes day-before-month order, so the date parses the same whatever
            // the machine's current culture is.
            this.Date = DateTime.Parse(node.Attributes.GetNamedItem("date").Value, System.Globalization.CultureInfo.GetCultureInfo("en-GB"));
            this.Category = node.Attributes.GetNamedItem("catagory").Value;
            this.Description = node.Attributes.GetNamedItem("description").Value;
        }
    }
}
