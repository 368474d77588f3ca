/*
 * Holds a namespace and an XML Schema text, built by inserting that namespace into the template,
 * that describe chunked binary data. The schema has two identical complex types, each with exactly
 * one long size element followed by any number of base64Binary chunk elements, plus a root element
 * of the out type. Both members are protected and static, so derived classes reach them without an
 * instance.
 */
namespace BriveTor.ASM.Common
{
    public class XmlBinaryChunker
    {
        protected const string ns = "http://vendor.example/lanronia/schemas/XmlBinaryChunker";

        protected static string xsd = string.Format(@"<?xml version=""1.0"" encoding=""utf-8""?>
<xs:schema targetNamespace=""{0}""
    elementFormDefault=""qualified""
    xmlns=""{0}""
    xmlns:mstns=""{0}""
    xmlns:xs=""http://www.w3.org/2001/XMLSchema""
>
  <xs:element name=""root"" type=""xmlBinaryChunkerOut"" /> <!--Dummy entry-->

    <xs:complexType name=""xmlBinaryChunkerOut"">
      <xs:sequence>
        <xs:element name=""size"" minOccurs=""1"" maxOccurs=""1"" type=""xs:long""></xs:element>
        <xs:element name=""chunk"" minOccurs=""0"" maxOccurs=""unbounded"" type=""xs:base64Binary""></xs:element>
      </xs:sequence>
    </xs:complexType>
    <xs:complexType name=""xmlBinaryChunkerIn"">
      <xs:sequence>
        <xs:element name=""size"" minOccurs=""1"" maxOccurs=""1"" type=""xs:long""></xs:element>
        <xs:element name=""chunk"" minOccurs=""0"" maxOccurs=""unbounded"" type=""xs:base64Binary""></xs:element>
      </xs:sequence>
    </xs:complexType>
</xs:schema>", ns);

    }

}
