using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// The bytes a web service receives as an xmlBinaryChunkerIn: their size and the bytes themselves in base64 chunks.
    /// </summary>
    [XmlSchemaProvider("GetSchema")]
    public class XmlBinaryChunkerIn : XmlBinaryChunker, IXmlSerializable
    {
        /// <summary>
        /// Chunks are written and read in pieces of 64 KiB. A chunk that holds more base64 is still
        /// read, in several passes.
        /// </summary>
        private const int ChunkSize = 65536;

        private readonly MemoryStream _stream = new MemoryStream();

        /// <summary>
        /// The bytes received, read from their start.
        /// </summary>
        public Stream Stream
        {
            get { return _stream; }
        }

        public static XmlQualifiedName GetSchema(XmlSchemaSet schemas)
        {
            // The schema goes into the set only when its namespace is missing, so
            // XmlBinaryChunkerOut can call this too and the schema is still added once.
            if (!schemas.Contains(ns))
            {
                using (StringReader reader = new StringReader(xsd))
                {
                    schemas.Add(XmlSchema.Read(reader, null));
                }
            }
            return new XmlQualifiedName("xmlBinaryChunkerIn", ns);
        }

        /// <summary>
        /// The schema comes from the XmlSchemaProvider method, so this one is not used.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // An empty element has no end tag, so ReadEndElement would fail on it. The stream then
            // stays empty.
            bool empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (empty)
                return;

            reader.MoveToContent();
            long size = reader.ReadElementContentAsLong("size", ns);
            // The declared size presizes the stream by at most one chunk, and a negative size
            // gives 0. For example, 10 gives 10 and 1,000,000 gives 65536. Writes grow the stream
            // past this.
            _stream.Capacity = (int)Math.Max(0, Math.Min(size, ChunkSize));
            byte[] buffer = new byte[ChunkSize];
            reader.MoveToContent();
            while (reader.IsStartElement("chunk", ns))
            {
                int read;
                // Returns 0 at the end of the chunk element and moves past it. This drains each
                // chunk in buffer-sized pieces.
                while ((read = reader.ReadElementContentAsBase64(buffer, 0, buffer.Length)) > 0)
                {
                    _stream.Write(buffer, 0, read);
                }
                reader.MoveToContent();
            }
            reader.ReadEndElement();
            // Rewound so readers of Stream start at the first byte.
            _stream.Position = 0;
        }

        public void WriteXml(XmlWriter writer)
        {
            // The size is written before the chunks because ReadXml reads it first. An empty
            // stream writes the size 0 and no chunk.
            writer.WriteElementString("size", ns, XmlConvert.ToString(_stream.Length));
            byte[] bytes = _stream.ToArray();
            for (int offset = 0; offset < bytes.Length; offset += ChunkSize)
            {
                writer.WriteStartElement("chunk", ns);
                writer.WriteBase64(bytes, offset, Math.Min(ChunkSize, bytes.Length - offset));
                writer.WriteEndElement();
            }
        }
    }
}
