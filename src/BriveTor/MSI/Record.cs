/*
 * Holds an MSI record handle together with a managed copy of each field value, so a record can be
 * written to XML and rebuilt into a new native record. Each SetField call replaces the managed
 * slot and writes the value into the native record at once. The Get methods read straight from the
 * native record and ignore the managed copies. Public indexes are zero-based and become native
 * one-based field numbers by adding one. Deserialize builds the managed fields first, then creates
 * the native record and writes every field into it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace BriveTor.MSI
{
    public partial class Record : IDisposable
    {
        public enum ColumnTypesEnum : int
        {
            StringColumn = 0,
            IntegerColumn = 1,
            BinaryColumn = 2,
            TemporaryStringColumn = 3,
            TemporaryIntegerColumn = 4
        }

        /// <summary>
        /// Each managed field value can write itself into a native record field and serialize
        /// itself. Clone gives CopyFields an independent copy for the destination.
        /// </summary>
        private interface ISetRecordValue : ICloneable
        {
            void set_record_value(SafeMsiHandle record, UInt32 field);
            void Serialize(XmlWriter xml);
        }

        /// <summary>
        /// One slot per field, indexed from zero; slot i matches native field i + 1.
        /// </summary>
        private ISetRecordValue[] _fields;
        private SafeMsiHandle _record;
        private bool _disposed;

        private Record()
        {
        }

        /// <summary>
        /// Wraps an existing handle without writing to it. The managed slots only get placeholder
        /// values chosen by column type. A type outside the enum leaves its slot null.
        /// </summary>
        public Record(SafeMsiHandle record, ColumnTypesEnum[] field_types)
        {
            _record = record;
            _disposed = false;
            _fields = new ISetRecordValue[field_types.Length];
            for (int i = 0; i < _fields.Length; i++)
            {
                switch (field_types[i])
                {
                    case ColumnTypesEnum.StringColumn:
                    case ColumnTypesEnum.TemporaryStringColumn:
                        _fields[i] = new RecordString("");
                        break;
                    case ColumnTypesEnum.IntegerColumn:
                    case ColumnTypesEnum.TemporaryIntegerColumn:
                        // Int32.MinValue is the value that _get_integer and set_record_value treat
                        // as "no value", so this placeholder is an empty integer.
                        _fields[i] = new RecordInteger(Int32.MinValue);
                        break;
                    case ColumnTypesEnum.BinaryColumn:
                        _fields[i] = new RecordBinary(new byte[0]);
                        break;
                }
            }
        }

        public Record(UInt32 field_count)
        {
            _disposed = false;
            // The new handle is checked as a raw value, and zero means creation failed.
            _record = new SafeMsiHandle(Module1.MsiCreateRecord(field_count), true);
            if ((UInt32)_record == 0)
            {
                throw new ApplicationException("Failed to create an Msi Record of field count" + field_count.ToString());
            }
            _fields = new ISetRecordValue[field_count];
            for (UInt32 i = 0; i < field_count; i++)
            {
                // Every slot starts as a null string until SetField or CopyFields replaces it.
                _fields[i] = new RecordString(null);
            }
        }

        private void DisposeManaged()
        {
            if (!_disposed)
            {
                if (_record != null)
                {
                    _record.Dispose();
                    _record = null;
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Writes one Field element per managed slot, so the XML reflects the managed copies rather
        /// than a fresh read of the native record.
        /// </summary>
        public void Serialize(XmlWriter xml)
        {
            foreach (ISetRecordValue field in _fields)
            {
                xml.WriteStartElement("Field");
                field.Serialize(xml);
                xml.WriteEndElement();
            }
        }

        /// <summary>
        /// The private constructor leaves _record unset until OnDeserialization creates it. Field
        /// elements whose Type is not string, integer or binary are skipped, which moves every
        /// later field down one index.
        /// </summary>
        public static Record Deserialize(XmlNode xml)
        {
            Record result = new Record();
            List<ISetRecordValue> fields = new List<ISetRecordValue>();
            foreach (XmlNode node in xml.SelectNodes("Field"))
            {
                XmlAttribute type = node.Attributes["Type"];
                if (type.Value == "string")
                    fields.Add(RecordString.Deserialize(node));
                else if (type.Value == "integer")
                    fields.Add(RecordInteger.Deserialize(node));
                else if (type.Value == "binary")
                    fields.Add(RecordBinary.Deserialize(node));
            }
            result._fields = fields.ToArray();
            result.OnDeserialization(null);
            return result;
        }

        /// <summary>
        /// The field counts must match or it throws before copying anything. Each value is cloned
        /// and written into the destination's native record at i + 1. The source's native record is
        /// not read.
        /// </summary>
        public void CopyFields(Record destination)
        {
            if (destination._fields.Length != _fields.Length)
            {
                throw new ApplicationException("An attempt was made to copy the fields of an msi record to another record with a differing field count");
            }
            for (int i = 0; i < _fields.Length; i++)
            {
                destination._fields[i] = (ISetRecordValue)_fields[i].Clone();
                destination._fields[i].set_record_value(destination._record, (UInt32)(i + 1));
            }
        }

        /// <summary>
        /// Reads native field idx + 1; the managed copy in _fields is not consulted.
        /// </summary>
        public String GetString(UInt32 idx)
        {
            return _get_string(_record, idx + 1);
        }

        public static String GetString(SafeMsiHandle record, UInt32 idx)
        {
            return _get_string(record, idx + 1);
        }

        public Nullable<Int32> GetInteger(UInt32 idx)
        {
            return _get_integer(_record, idx + 1);
        }

        public static Nullable<Int32> GetInteger(SafeMsiHandle record, UInt32 idx)
        {
            return _get_integer(record, idx + 1);
        }

        public byte[] ReadStream(UInt32 idx)
        {
            return _read_stream(_record, idx + 1);
        }

        public static byte[] ReadStream(SafeMsiHandle record, UInt32 idx)
        {
            return _read_stream(record, idx + 1);
        }

        /// <summary>
        /// A field counts as null only when the native call returns exactly 1.
        /// </summary>
        public bool IsNull(UInt32 idx)
        {
            return Module1.MsiRecordIsNull((UInt32)_record, idx + 1) == 1;
        }

        /// <summary>
        /// Each overload replaces the slot with a new value object of its own type, so a field can
        /// change type, and writes it at once. An idx past the managed array throws
        /// IndexOutOfRangeException before any native call.
        /// </summary>
        public void SetField(UInt32 idx, byte[] value)
        {
            _fields[idx] = new RecordBinary(value);
            _fields[idx].set_record_value(_record, idx + 1);
        }

        public void SetField(UInt32 idx, Nullable<Int32> value)
        {
            _fields[idx] = new RecordInteger(value);
            _fields[idx].set_record_value(_record, idx + 1);
        }

        public void SetField(UInt32 idx, String value)
        {
            _fields[idx] = new RecordString(value);
            _fields[idx].set_record_value(_record, idx + 1);
        }

        public UInt32 FieldCount
        {
            get
            {
                UInt32 count = Module1.MsiRecordGetFieldCount((UInt32)_record);
                // UInt32.MaxValue is the failure result. The Win32Exception constructor without a
                // code takes the last Win32 error.
                if (count == UInt32.MaxValue)
                {
                    throw new Win32Exception("Failed to retrieve the field count from an msi record field.");
                }
                return count;
            }
        }

        /// <summary>
        /// Goes through SafeMsiHandle's UInt32 conversion, which gives the raw handle value that
        /// native calls such as MsiViewExecute take.
        /// </summary>
        public static implicit operator UInt32(Record record)
        {
            return record._record;
        }

        public override String ToString()
        {
            // The count comes from the native record, not from _fields. For example, three fields
            // with the second one null give "a, <null>, c"; no separator follows the last field.
            UInt32 count = Module1.MsiRecordGetFieldCount((UInt32)_record);
            String result = "";
            for (UInt32 i = 0; i < count; i++)
            {
                if (IsNull(i))
                    result += "<null>";
                else
                    result += _get_string(_record, i + 1);
                if (i != count - 1)
                    result += ", ";
            }
            return result;
        }

        /// <summary>
        /// Creates a native record sized to the deserialized field count and writes each managed
        /// field into it at i + 1. A zero handle throws.
        /// </summary>
        private void OnDeserialization(Object sender)
        {
            int count = _fields.Length;
            _record = new SafeMsiHandle(Module1.MsiCreateRecord((UInt32)count), true);
            if ((UInt32)_record == 0)
            {
                throw new ApplicationException("Failed to create an Msi Record of field count" + count.ToString());
            }
            for (int i = 0; i < _fields.Length; i++)
            {
                _fields[i].set_record_value(_record, (UInt32)(i + 1));
            }
        }

        /// <summary>
        /// Int32.MinValue from the native call becomes an empty Nullable, so a stored
        /// Int32.MinValue reads back as no value.
        /// </summary>
        private static Nullable<Int32> _get_integer(SafeMsiHandle record, UInt32 i)
        {
            Int32 value = Module1.MsiRecordGetInteger((UInt32)record, i);
            if (value == Int32.MinValue)
                return new Nullable<Int32>();
            return value;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private partial class RecordString : ISetRecordValue
        {
            private String _value;

            public RecordString()
            {
            }

            public RecordString(String value)
            {
                _value = value;
            }

            public virtual void Serialize(XmlWriter xml)
            {
                xml.WriteAttributeString("Type", "string");
                // Null and empty strings both serialize as empty text, and Deserialize turns empty
                // text back into null, so an empty string comes back from XML as null.
                xml.WriteValue(String.IsNullOrEmpty(_value) ? "" : _value);
            }

            public static RecordString Deserialize(XmlNode xml)
            {
                return new RecordString(String.IsNullOrEmpty(xml.InnerText) ? null : xml.InnerText);
            }

            public String Value
            {
                get { return _value; }
                set { _value = value; }
            }

            public static implicit operator String(RecordString value)
            {
                return value._value;
            }

            public override String ToString()
            {
                return _value == null ? "<null>" : _value;
            }

            public virtual Object Clone()
            {
                return new RecordString(_value == null ? null : (String)_value.Clone());
            }
        }

        private class RecordInteger : ISetRecordValue
        {
            private Nullable<Int32> _value;

            public RecordInteger()
            {
            }

            public RecordInteger(Nullable<Int32> value)
            {
                _value = value;
            }

            public virtual void Serialize(XmlWriter xml)
            {
                xml.WriteAttributeString("Type", "integer");
                // No value serializes as empty text, which Deserialize maps back to an empty
                // Nullable. Non-empty text goes through Int32.Parse, which throws on anything that
                // is not an integer.
                xml.WriteValue(_value.HasValue ? _value.Value.ToString() : "");
            }

            public static RecordInteger Deserialize(XmlNode xml)
            {
                Nullable<Int32> value = new Nullable<Int32>();
                if (!String.IsNullOrEmpty(xml.InnerText))
                    value = Int32.Parse(xml.InnerText);
                return new RecordInteger(value);
            }

            public Nullable<Int32> Value
            {
                get { return _value; }
                set { _value = value; }
            }

            public static implicit operator Nullable<Int32>(RecordInteger value)
            {
                return value._value;
            }

            public virtual void set_record_value(SafeMsiHandle record, UInt32 field)
            {
                // An empty value is written as Int32.MinValue, the same value _get_integer maps
                // back to no value. For example, SetField(0, (int?)null) writes Int32.MinValue to
                // native field 1.
                Int32 value = _value.HasValue ? _value.Value : Int32.MinValue;
                UInt32 er = Module1.MsiRecordSetInteger((UInt32)record, field, value);
                if (er != 0)
                {
                    throw new Win32Exception((Int32)er, "Failed to set an integer value in an msi record");
                }
            }

            public override String ToString()
            {
                return !_value.HasValue ? "<null>" : _value.Value.ToString();
            }

            public virtual Object Clone()
            {
                return new RecordInteger(_value);
            }
        }

        private partial class RecordBinary : ISetRecordValue
        {
            private byte[] _value;

            public RecordBinary()
            {
            }

            public RecordBinary(byte[] value)
            {
                _value = value;
            }

            public byte[] Value
            {
                get { return _value; }
                set { _value = value; }
            }

            public static implicit operator byte[](RecordBinary value)
            {
                return value._value;
            }

            public virtual void Serialize(XmlWriter xml)
            {
                xml.WriteAttributeString("Type", "binary");
                // Bytes are stored as Base64. An empty array also produces empty text, so it comes
                // back from Deserialize as null, the same as a null array.
                xml.WriteValue(_value == null ? "" : Convert.ToBase64String(_value));
            }

            public static RecordBinary Deserialize(XmlNode xml)
            {
                return new RecordBinary(String.IsNullOrEmpty(xml.InnerText) ? null : Convert.FromBase64String(xml.InnerText));
            }

            public override String ToString()
            {
                return _value == null ? "<null>" : "<binary>";
            }

            public virtual Object Clone()
            {
                // Copies the array so that the clone shares no bytes with the source.
                return new RecordBinary(_value == null ? null : (byte[])_value.Clone());
            }
        }
    }
}
