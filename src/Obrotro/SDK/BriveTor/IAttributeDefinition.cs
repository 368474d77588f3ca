using System;
using System.Xml.Serialization;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// The XmlEnum names are the numeric strings written to and read from XML. Renaming a member
    /// keeps the wire format, but changing a Name breaks existing data.
    /// </summary>
    public enum TrustLevel
    {
        [XmlEnum(Name = "0")]
        Unknown,

        [XmlEnum(Name = "1")]
        Low,

        [XmlEnum(Name = "2")]
        Medium,

        [XmlEnum(Name = "3")]
        High
    }

    /// <summary>
    /// Unknown is "4" here but "0" in TrustLevel, so the two enums cannot be compared or mapped by
    /// their numeric text.
    /// </summary>
    public enum SourceCategory
    {
        [XmlEnum(Name = "0")]
        Packaged,

        [XmlEnum(Name = "1")]
        Cached,

        [XmlEnum(Name = "2")]
        Snapshot,

        [XmlEnum(Name = "3")]
        WebApplication,

        [XmlEnum(Name = "4")]
        Unknown
    }

    /// <summary>
    /// Defines the data types for a given attribute.
    /// </summary>
    public enum AttributeDefinitionDataType
    {
        /// <summary>
        /// Numeric data
        /// </summary>
        [XmlEnum(Name = "0")]
        Numeric,

        /// <summary>
        /// String data    
        /// </summary>
        [XmlEnum(Name = "1")]
        String,

        /// <summary>
        /// Boolean data
        /// </summary>
        [XmlEnum(Name = "2")]
        Boolean,
                                                                            
        /// <summary> 
        /// DateTime data
        /// </summary>
        [XmlEnum(Name = "3")]
        DateTime,

        /// <summary>
        /// StringList data
        /// </summary>
        [XmlEnum(Name = "4")]
        StringList,

        /// <summary>
        /// Rag data
        /// </summary>
        [XmlEnum(Name = "5")]
        Rag,
    }

    /// <summary>
    /// Defines the visibility of a given attribute in a given context. To specify a given context, 
    /// multiple flags can be combined via logical OR.
    /// </summary>
    [Flags]
    public enum AttributeDefinitionVisibilities
    {
        /// <summary>
        /// Not visible
        /// </summary>
        [XmlEnum(Name = "0")]
        None = 0, 
        /// <summary>
        /// Attribute may be visible in the application list.
        /// </summary>
        [XmlEnum(Name = "1")]
        ShowInAppList = 0x1,

        /// <summary>
        /// Attribute may be visible as a column in the issues and actions view.
        /// </summary>
        [XmlEnum(Name = "2")]
        ShowInIssuesActions = 0x2,

        /// <summary>
        /// Attribute may be visible under remediation tasks, e.g. as a filter.
        /// </summary>
        [XmlEnum(Name = "3")]
        ShowInRemediation = 0x8,

        /// <summary>
        /// Attribute is visible under the overview tab
        /// </summary>
        [XmlEnum(Name = "4")]
        ShowInOverview = 0x4
    }
}
