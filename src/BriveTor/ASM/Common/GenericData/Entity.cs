using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace BriveTor.ASM.Common.GenericData
{
    /// <summary>
    /// An entity of a BriveTor Meta XML generic data document being written: its values and
    /// child entities are held until the Writer writes it, when the next entity or relation
    /// of its parent comes, or when the parent is written. Entities read from a source (ConfigMgr's
    /// WqlObject) give their values by name and free what they hold on Dispose.
    /// </summary>
    public class Entity : IDisposable
    {
        private string _type;
        private string _id;
        /// <summary>
        /// A list, not a dictionary: a name may be added more than once, and values are written in
        /// the order added.
        /// </summary>
        private List<KeyValuePair<string, object>> _values = new List<KeyValuePair<string, object>>();
        private List<Entity> _children = new List<Entity>();

        /// <summary>
        /// For subclasses such as the Writer, which is the document's root and has no type or id.
        /// </summary>
        protected Entity()
        {
        }

        private Entity(string type, string id)
        {
            _type = type;
            _id = id;
        }

        public virtual Entity AddEntity(string type)
        {
            return AddEntity(type, null);
        }

        public virtual Entity AddEntity(string type, string id)
        {
            Entity entity = new Entity(type, id);
            _children.Add(entity);
            return entity;
        }

        /// <summary>
        /// Adds a value (a null value is left out): whole numbers are written as long, dates,
        /// booleans and byte arrays as themselves, anything else as its text.
        /// </summary>
        public void AddValue(string name, object value)
        {
            // Because nulls are never stored, the indexer gives null for a name that was only
            // given null.
            if (value != null)
                _values.Add(new KeyValuePair<string, object>(name, value));
        }

        /// <summary>
        /// The value of the name (the last one added), or null
        /// </summary>
        public virtual object this[string index]
        {
            get
            {
                // Searching from the end makes the last value added under a name win over earlier
                // ones.
                for (int i = _values.Count - 1; i >= 0; i--)
                    if (_values[i].Key == index)
                        return _values[i].Value;
                return null;
            }
        }

        public virtual void Dispose()
        {
        }

        public virtual void AddRelation(string name, string src_type, string src_id, string dst_type, string dst_id)
        {
            AddRelation(name, src_type, src_id, dst_type, dst_id, null, null);
        }

        public virtual void AddRelation(string name, string src_type, string src_id, string dst_type, string dst_id, string rel_entity_type, string rel_entity_id)
        {
            // Only the Writer overrides this; on any other entity adding a relation throws.
            throw new InvalidOperationException("Relations are added to the document (the Writer)");
        }

        internal void WriteTo(XmlWriter xml)
        {
            xml.WriteStartElement("Entity");
            xml.WriteAttributeString("type", _type);
            // A null id leaves the attribute out, and the Reader then passes null to BeginEntity.
            if (_id != null)
                xml.WriteAttributeString("id", _id);
            WriteContent(xml);
            xml.WriteEndElement();
        }

        internal void WriteContent(XmlWriter xml)
        {
            foreach (KeyValuePair<string, object> value in _values)
            {
                xml.WriteStartElement("Value");
                xml.WriteAttributeString("name", value.Key);
                object data = value.Value;
                if (data is DateTime)
                {
                    xml.WriteAttributeString("type", "datetime");
                    // Round-trip format "o" keeps the Kind, which the Reader restores with
                    // RoundtripKind.
                    xml.WriteString(((DateTime)data).ToString("o", CultureInfo.InvariantCulture));
                }
                else if (data is bool)
                {
                    xml.WriteAttributeString("type", "bool");
                    // XmlConvert writes lowercase "true" or "false", which the Reader's
                    // XmlConvert.ToBoolean reads back.
                    xml.WriteString(XmlConvert.ToString((bool)data));
                }
                else if (data is byte[])
                {
                    xml.WriteAttributeString("type", "binary");
                    xml.WriteString(Convert.ToBase64String((byte[])data));
                }
                else if (data is sbyte || data is byte || data is short || data is ushort || data is int || data is uint || data is long)
                {
                    // ulong is not among these types, so it goes to the string branch and is read
                    // back as text.
                    xml.WriteAttributeString("type", "long");
                    xml.WriteString(Convert.ToInt64(data).ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    xml.WriteAttributeString("type", "string");
                    // Decimal, float, double and anything else go out as invariant-culture text
                    // and come back as strings, not numbers.
                    xml.WriteString(Convert.ToString(data, CultureInfo.InvariantCulture));
                }
                xml.WriteEndElement();
            }
            // Children follow the values, so a reader sees an entity's values before its nested
            // entities.
            foreach (Entity child in _children)
                child.WriteTo(xml);
            // Clearing makes each value and child be written only once, even when the Writer calls
            // WriteContent again for its next entity.
            _values.Clear();
            _children.Clear();
        }
    }
}
