using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace BriveTor.ASM.Common.GenericData
{
    /// <summary>
    /// Reads a BriveTor Meta XML generic data document (as the Writer writes it) from a stream
    /// and hands its content to a Processor, entity by entity.
    /// </summary>
    public class Reader
    {
        private Stream _stream;
        private Processor _processor;

        public Reader(Stream stream, Processor processor)
        {
            _stream = stream;
            _processor = processor;
        }

        /// <summary>
        /// Reads the whole document; false when the processor stopped it.
        /// </summary>
        public bool Read()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            // XmlReaderSettings leaves CloseInput false here, so the stream stays open and remains
            // the caller's.
            using (XmlReader xml = XmlReader.Create(_stream, settings))
            {
                // Moves past the declaration to the root element.
                xml.MoveToContent();
                if (xml.Name != "BriveTorMeta")
                    throw new FormatException(string.Format("Not a BriveTor Meta XML document: {0}", xml.Name));
                if (!_processor.Begin(xml.GetAttribute("version"), xml.GetAttribute("source"), xml.GetAttribute("instance"),
                        xml.GetAttribute("instanceVersion"), ReadDateTime(xml.GetAttribute("timestamp"))))
                    return false;
                // An empty root element has no end element for the loop to stop at.
                if (!xml.IsEmptyElement)
                {
                    xml.Read();
                    // ReadNode always moves the reader forward, so the loop ends at the root's end
                    // element.
                    while (xml.NodeType != XmlNodeType.EndElement)
                    {
                        if (!ReadNode(xml))
                            return false;
                    }
                }
                return _processor.End();
            }
        }

        // Reads the element the reader stands on (an entity, value or relation) and moves past it.
        private bool ReadNode(XmlReader xml)
        {
            // Any node between elements that is not an element is stepped over.
            if (xml.NodeType != XmlNodeType.Element)
            {
                xml.Read();
                return true;
            }
            switch (xml.Name)
            {
                case "Entity":
                    // A stop here returns before EndEntity is called.
                    if (!_processor.BeginEntity(xml.GetAttribute("type"), xml.GetAttribute("id")))
                        return false;
                    // An empty element has no end tag; one Read moves past it.
                    if (xml.IsEmptyElement)
                        xml.Read();
                    else
                    {
                        xml.Read();
                        while (xml.NodeType != XmlNodeType.EndElement)
                        {
                            if (!ReadNode(xml))
                                return false;
                        }
                        // Moves past the entity's own end element.
                        xml.Read();
                    }
                    return _processor.EndEntity(true);
                case "Value":
                    string name = xml.GetAttribute("name");
                    string type = xml.GetAttribute("type");
                    // ReadElementContentAsString also moves past the end tag, and throws when the
                    // value holds child elements.
                    return _processor.AddValue(name, ReadValue(type, xml.ReadElementContentAsString()));
                case "Relation":
                    // The attributes are read while the reader still stands on the element, before
                    // Skip moves it on.
                    bool result = _processor.AddRelation(xml.GetAttribute("name"), xml.GetAttribute("srcType"), xml.GetAttribute("srcId"),
                        xml.GetAttribute("dstType"), xml.GetAttribute("dstId"), xml.GetAttribute("relType"), xml.GetAttribute("relId"));
                    xml.Skip();
                    return result;
                default:
                    // An unknown element is skipped whole, children included.
                    xml.Skip();
                    return true;
            }
        }

        private static object ReadValue(string type, string text)
        {
            switch (type)
            {
                case "long":
                    return long.Parse(text, CultureInfo.InvariantCulture);
                case "datetime":
                    return ReadDateTime(text);
                case "bool":
                    return XmlConvert.ToBoolean(text);
                case "binary":
                    return Convert.FromBase64String(text);
                default:
                    // A missing or unknown type gives the text as it stands.
                    return text;
            }
        }

        private static DateTime ReadDateTime(string text)
        {
            // A missing timestamp gives DateTime.MinValue rather than a parse error.
            if (string.IsNullOrEmpty(text))
                return DateTime.MinValue;
            // RoundtripKind reads a trailing "Z" back as Utc, as the Writer writes it.
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
    }
}
