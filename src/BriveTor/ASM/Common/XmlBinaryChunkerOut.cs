using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// The bytes a client sends to a web service as an xmlBinaryChunkerOut: the size of the stream and its bytes, read
    /// from its start, in base64 chunks.
    /// </summary>
    [XmlSchemaProvider("GetSchema")]
    public class XmlBinaryChunkerOut : XmlBinaryChunker, IXmlSerializable
    {
        private const int ChunkSize = 65536;

        /// <summary>
        /// Must be seekable, since WriteXml sets Position and reads Length.
        /// </summary>
        private readonly Stream _stream;

        // for the serializer of the proxies that send one
        private XmlBinaryChunkerOut()
        {
        }

        public XmlBinaryChunkerOut(Stream stream)
        {
            _stream = stream;
        }

        public static XmlQualifiedName GetSchema(XmlSchemaSet schemas)
        {
            // the schema both types stand in, added once, as XmlBinaryChunkerIn adds it
            XmlBinaryChunkerIn.GetSchema(schemas);
            return new XmlQualifiedName("xmlBinaryChunkerOut", ns);
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Received bytes are read as an XmlBinaryChunkerIn instead.
            throw new NotSupportedException("An xmlBinaryChunkerOut is only sent");
        }

        public void WriteXml(XmlWriter writer)
        {
            // Rewinds first, so the whole stream is sent wherever it was left.
            _stream.Position = 0;
            writer.WriteElementString("size", ns, XmlConvert.ToString(_stream.Length));
            byte[] buffer = new byte[ChunkSize];
            int read;
            // Each chunk holds what one Read returned, at most 64 KiB. A short read makes a
            // shorter chunk.
            while ((read = _stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                writer.WriteStartElement("chunk", ns);
                writer.WriteBase64(buffer, 0, read);
                writer.WriteEndElement();
            }
        }
    }
}
