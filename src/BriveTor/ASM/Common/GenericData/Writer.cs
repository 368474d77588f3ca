using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace BriveTor.ASM.Common.GenericData
{
    /// <summary>
    /// Writes a BriveTor Meta XML generic data document of one source (and instance) to a stream:
    /// the document's entities are written one by one as the next one (or a relation) is added,
    /// the relations as they come. Close ends the document and closes the stream.
    /// </summary>
    public class Writer : Entity
    {
        private XmlWriter _xml;

        public Writer(Stream stream, string source, string instance)
            : this(stream, source, instance, null)
        {
        }

        public Writer(Stream stream, string source, string instance, string instanceVersion)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            // No byte-order mark at the start of the stream.
            settings.Encoding = new UTF8Encoding(false);
            // Closing the XmlWriter closes the stream as well.
            settings.CloseOutput = true;
            _xml = XmlWriter.Create(stream, settings);
            _xml.WriteStartDocument();
            _xml.WriteStartElement("BriveTorMeta");
            _xml.WriteAttributeString("version", "1.0");
            _xml.WriteAttributeString("source", source);
            if (instance != null)
                _xml.WriteAttributeString("instance", instance);
            if (instanceVersion != null)
                _xml.WriteAttributeString("instanceVersion", instanceVersion);
            // UTC in round-trip form, which the Reader parses back with Kind Utc.
            _xml.WriteAttributeString("timestamp", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
        }

        public override Entity AddEntity(string type, string id)
        {
            // The entity added before is written now with its children; values added to it
            // afterwards are never written.
            WriteContent(_xml);
            return base.AddEntity(type, id);
        }

        public override void AddRelation(string name, string src_type, string src_id, string dst_type, string dst_id, string rel_entity_type, string rel_entity_id)
        {
            // Pending entities are written first, so a relation follows the entities added before
            // it.
            WriteContent(_xml);
            _xml.WriteStartElement("Relation");
            _xml.WriteAttributeString("name", name);
            _xml.WriteAttributeString("srcType", src_type);
            _xml.WriteAttributeString("srcId", src_id);
            _xml.WriteAttributeString("dstType", dst_type);
            _xml.WriteAttributeString("dstId", dst_id);
            if (rel_entity_type != null)
                _xml.WriteAttributeString("relType", rel_entity_type);
            if (rel_entity_id != null)
                _xml.WriteAttributeString("relId", rel_entity_id);
            _xml.WriteEndElement();
        }

        /// <summary>
        /// Dispose is inherited and does nothing; only Close ends the document and closes the
        /// stream.
        /// </summary>
        public void Close()
        {
            // A second Close does nothing.
            if (_xml == null)
                return;
            // The last pending entity is written before the root ends.
            WriteContent(_xml);
            _xml.WriteEndElement();
            _xml.WriteEndDocument();
            _xml.Close();
            _xml = null;
        }
    }
}
