/*
 * Maps a license entitlement to and from attributes of an XML element and orders entitlements by
 * module, then mode, then ID. FromXml fills the inherited properties from the element's
 * attributes, ToXml appends attributes with the same names so a written element can be read back,
 * and Compare and CompareTo give the ordering used when entitlements are sorted.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Licensing.Server
{
    [Serializable]
    public class LicenseEntitlementImpl : LicenseEntitlement, IComparable, IComparer<LicenseEntitlement>
    {
        public static readonly String PLATFORM_MODULE = "Platform";

        /// <summary>
        /// Delegates to the base type's Clone and casts the result back to LicenseEntitlement.
        /// </summary>
        public static LicenseEntitlement CloneBase(LicenseEntitlement src)
        {
            return (LicenseEntitlement)src.Clone();
        }

        public LicenseEntitlementImpl()
            : base()
        {

        }

        /// <summary>
        /// Builds the entitlement straight from an XML element, so it throws whenever FromXml does.
        /// </summary>
        public LicenseEntitlementImpl(System.Xml.XmlElement xml_entitlement)
        {
            FromXml(xml_entitlement);
        }

        internal void FromXml(System.Xml.XmlElement xml_entitlement)
        {
            // The module, mode, id, count, comment, start and end attributes are required: a
            // missing one yields a null attribute and a NullReferenceException on .Value. Only
            // usage and sa_date are optional.
            Module = xml_entitlement.Attributes["module"].Value;
            Mode = xml_entitlement.Attributes["mode"].Value;
            ID = xml_entitlement.Attributes["id"].Value;
            UsageLimit = int.Parse(xml_entitlement.Attributes["count"].Value);
            // Without a usage attribute both InitialUsage and CurrentUsage start at 0; with one,
            // both start at its value.
            InitialUsage = xml_entitlement.HasAttribute("usage") ?
                int.Parse(xml_entitlement.Attributes["usage"].Value) : 0;
            CurrentUsage = InitialUsage;
            Comment = xml_entitlement.Attributes["comment"].Value;
            // DateTime.Parse treats text without a zone as local time, so ToUniversalTime shifts
            // it; text with a zone suffix, such as the Z written by ToXml, is parsed and converted
            // back to UTC.
            Start = DateTime.Parse(xml_entitlement.Attributes["start"].Value).ToUniversalTime();
            End = DateTime.Parse(xml_entitlement.Attributes["end"].Value).ToUniversalTime();
            // When sa_date is absent, SADate keeps whatever value it already had.
            if (xml_entitlement.HasAttribute("sa_date"))
            {
                SADate = DateTime.Parse(xml_entitlement.Attributes["sa_date"].Value).ToUniversalTime();
            }
        }

        internal void ToXml(System.Xml.XmlElement xml_entitlement)
        {
            XmlAttribute xml_a_ent = null;

            xml_a_ent = xml_entitlement.OwnerDocument.CreateAttribute("module");
            xml_entitlement.Attributes.Append(xml_a_ent).Value = Module;

            xml_a_ent = xml_entitlement.OwnerDocument.CreateAttribute("mode");
            xml_entitlement.Attributes.Append(xml_a_ent).Value = Mode;

            xml_a_ent = xml_entitlement.OwnerDocument.CreateAttribute("id");
            xml_entitlement.Attributes.Append(xml_a_ent).Value = ID;

            xml_a_ent = xml_entitlement.OwnerDocument.CreateAttribute("count");
            xml_entitlement.Attributes.Append(xml_a_ent).Value = UsageLimit.ToString();

            xml_a_ent = xml_entitlement.OwnerDocument.CreateAttribute("usage");
            // Writes the higher of the two counts so usage never drops across a save and reload:
            // InitialUsage 2 and CurrentUsage 5 write usage="5", which FromXml then loads into
            // both.
            xml_entitlement.Attributes.Append(xml_a_ent).Value = Math.Max(InitialUsage, CurrentUsage).ToString();

            xml_a_ent = xml_entitlement.OwnerDocument.CreateAttribute("comment");
            xml_entitlement.Attributes.Append(xml_a_ent).Value = Comment;

            xml_a_ent = xml_entitlement.OwnerDocument.CreateAttribute("start");
            // The "u" format appends Z but does not convert the value, so Start and End need to be
            // UTC already, as FromXml leaves them.
            xml_entitlement.Attributes.Append(xml_a_ent).Value = Start.ToString("u");

            xml_a_ent = xml_entitlement.OwnerDocument.CreateAttribute("end");
            xml_entitlement.Attributes.Append(xml_a_ent).Value = End.ToString("u");

            xml_a_ent = xml_entitlement.OwnerDocument.CreateAttribute("sa_date");
            // Unlike FromXml, which treats sa_date as optional, this writes it unconditionally.
            xml_entitlement.Attributes.Append(xml_a_ent).Value = SADate.ToString("u");
        }

        /// <summary>
        /// Orders by Module, then Mode, then ID, each with the culture-sensitive String.CompareTo;
        /// a later key is consulted only when all earlier ones tie. A null key on the left side
        /// throws when it is reached.
        /// </summary>
        public int Compare(LicenseEntitlement left, LicenseEntitlement right)
        {
            var modCompare = left.Module.CompareTo(right.Module);
            if (modCompare == 0)
            {
                modCompare = left.Mode.CompareTo(right.Mode);
            }
            if (modCompare == 0)
            {
                modCompare = left.ID.CompareTo(right.ID);
            }
            return modCompare;
        }

        /// <summary>
        /// A non-LicenseEntitlement argument throws InvalidCastException; null passes the cast and
        /// then fails inside Compare.
        /// </summary>
        public int CompareTo(Object obj)
        {
            return Compare(this, (LicenseEntitlement)obj);
        }
    }
}
