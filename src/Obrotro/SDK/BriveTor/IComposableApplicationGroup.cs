/*
 * RAG enums whose XML names differ from their numeric values: Red is written as "0" but casts to
 * 10, and Green is written as "2" but casts to 0. Compatibility's names and values match.
 */
namespace Obrotro.SDK.BriveTor
{
    public enum Rag
    {
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Red = 10,

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Amber = 5,
        
        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Green = 0
    }

    public enum Ragu
    {
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Red = 10,

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Amber = 5,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Green = 0,

        /// <summary>
        /// Only Ragu has Unknown, serialized as "-1" with value -1.
        /// </summary>
        [System.Xml.Serialization.XmlEnumAttribute("-1")]
        Unknown = -1
    }

    public enum Compatibility
    {
        [System.Xml.Serialization.XmlEnumAttribute("0")]
        Unknown = 0,

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Compatible = 1,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        MinorIssues = 2,

        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Incompatible = 3
    }
}
