/*
 * Holds report data as name-keyed values. A Cell carries a RAG, its own values and a list of
 * Microcells, and each value is typed through a CellFields map. Cell.Add stores a clone, so one
 * Microcell can be recycled and refilled for each row without changing rows already added.
 * Enumerating a Cell or Microcell pairs each value with its field type as a ValueTypeDatum, so
 * every stored key must be in the fields map. Microcell string values are filtered character by
 * character before they are stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports
{
    public class Microcell
    {
        /// <summary>
        /// The one-argument constructor defaults the type to String.
        /// </summary>
        public class MicrocellFormat
        {
            public string name;
            public ValueTypeEnum type;

            public MicrocellFormat(string name_p)
                :
                this(name_p, ValueTypeEnum.String)
            { }

            public MicrocellFormat(string name_p, ValueTypeEnum type_p)
            {
                name = name_p;
                type = type_p;
            }
        }

        /// <summary>
        /// The field map is shared with every clone; only _values belongs to this instance.
        /// </summary>
        CellFields _fields;
        CellValues _values;

        public Microcell(CellFields fields)
        {
            _fields = fields;
            _values = new CellValues();
        }

        public static string ElementName
        {
            get { return "μcell"; }
        }

        public object this[string field]
        {
            // Reading a field that was never set throws KeyNotFoundException.
            get { return _values[field]; }
            set {
                // Only strings are filtered; other values, including null, are stored as given.
                if (value is String)
                {
                    _values[field] = SanitiseForUTF16((string)value);
                }
                else
                {
                    _values[field] = value;
                }
            }
        }

        public void Recycle()
        {
            _values.Clear();
        }

        /// <summary>
        /// Copies only values whose key is in the field map, so a value stored under an unknown
        /// field is dropped. Strings pass the filter again, which leaves already filtered text
        /// unchanged, and other objects are shared by reference.
        /// </summary>
        public Object Clone()
        {
            Microcell copy = new Microcell(_fields);

            foreach (KeyValuePair<string, ValueTypeEnum> field in _fields)
                if (_values.ContainsKey(field.Key))
                    copy[field.Key] = this[field.Key];

            return copy;
        }

        /// <summary>
        /// Throws KeyNotFoundException if a value's key is missing from the field map.
        /// </summary>
        public IEnumerator<ValueTypeDatum> GetEnumerator()
        {
            foreach (KeyValuePair<string, object> kvp in _values)
            {
                yield return new ValueTypeDatum(kvp.Key, _fields[kvp.Key], kvp.Value);
            }
        }

        /// <summary>
        /// Keeps tab, line feed, carriage return, 0x20 to 0xD7FF and 0xE000 to 0xFFFC, plus a high
        /// surrogate immediately followed by a low one, and drops everything else. For example,
        /// 'a', 0xD83D, 0xDE00 keeps all three, while 0xD83D followed by 'b' yields only "b".
        /// </summary>
        private static string SanitiseForUTF16(string raw_string)
        {
            System.IO.StringReader reader = new System.IO.StringReader(raw_string);
            StringBuilder writer_sb = new StringBuilder();
            System.IO.StringWriter writer = new System.IO.StringWriter(writer_sb);

            bool highsurrogate = false;
            int ci = 0;              // char as int
            char c = '\0';           // current char
            char hs = '\0';          // highsurrogate
            char ls = '\0';          // lowsurrogate

            while (true)
            {
                ci = reader.Read();
                if (ci == -1) break;    // eof
                c = (char)ci;

                {
                    // its not a <surrogate-high,surrogate-low> pair
                    if
                    (
                        /* #x9 | #xA | #xD | [#x20-#xD7FF] | [#xE000-#xFFFC] */
                        (c == 0x9 || c == 0xA || c == 0xD ||
                        (c >= 0x20 && c <= 0xD7FF) || (c >= 0xE000 && c <= 0xFFFC))
                    )
                    {
                        writer.Write(c);
                        // An allowed character abandons any pending high surrogate.
                        highsurrogate = false;
                        continue;   // fast path
                    }
                }

                // we are building a surrogate pair
                // if its a high-surrogate, flag that it needs a low-surrogate
                if (!highsurrogate && c >= 0xD800 && c <= 0xDBFF)    // high-surrogate
                {
                    hs = c;
                    highsurrogate = true;
                }
                // its a low surrogate and we previously read a high surrogate
                // now we can write out both
                else if (highsurrogate && (c >= 0xDC00 && c <= 0xDFFF))  // low-surrogate
                {
                    ls = c;
                    if (highsurrogate)
                    {
                        writer.Write(hs);
                        writer.Write(ls);
                        highsurrogate = false;
                    }
                }
                // discard this char
                else
                {
                    // Drops other control characters, 0xFFFD to 0xFFFF, unpaired low surrogates
                    // and a second high surrogate, and also abandons the pending one. So 0xD83D,
                    // 0xD83D, 0xDE00 yields nothing.
                    highsurrogate = false;
                }
            }

            return writer_sb.ToString();
        }
    }

    public class MicrocellList : List<Microcell>
    {
    }
}

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports
{
    public class Cell
    {
        RAG _rag;
        public RAG RAG
        {
            get { return _rag; }
            set { _rag = value; }
        }

        CellFields _fields = new CellFields();
        CellValues _values = new CellValues();
        MicrocellList _micro_cells = new MicrocellList();

        /// <summary>
        /// The field map starts empty, so enumerating a cell whose values have keys throws until
        /// fields are added.
        /// </summary>
        public Cell()
        { }

        public Cell(CellFields fields)
        {
            _fields = fields;
        }

        /// <summary>
        /// Unlike Microcell, values are stored unfiltered and are not checked against the field
        /// map.
        /// </summary>
        public object this[string field]
        {
            get { return _values[field]; }
            set { _values[field] = value; }
        }

        /// <summary>
        /// Later changes to the passed microcell do not reach this cell.
        /// </summary>
        public void Add(Microcell microcell)
        {
            _micro_cells.Add((Microcell)microcell.Clone());
        }

        public int MicrocellCount
        { get { return _micro_cells.Count; } }

        /// <summary>
        /// Returns the live list, so adding to it directly bypasses the cloning in Add.
        /// </summary>
        public MicrocellList Microcells
        {
            get
            {
                return _micro_cells;
            }
        }

        public void Recycle()
        {
            this.RAG = RAG.None;
            _values.Clear();
            _micro_cells.Clear();
        }

        public IEnumerator<ValueTypeDatum> GetEnumerator()
        {
            foreach (KeyValuePair<string, object> kvp in _values)
            {
                yield return new ValueTypeDatum(kvp.Key, _fields[kvp.Key], kvp.Value);
            }
        }
    }

    public class ValueTypeDatum
    {
        private string _value;
        private ValueTypeEnum _type;
        private object _datum;

        public ValueTypeDatum(string value, ValueTypeEnum type, object datum)
        {
            _value = value;
            _type = type;
            _datum = datum;
        }

        public string value
        {
            get { return _value; }
        }

        public ValueTypeEnum type
        {
            get { return _type; }
        }

        public object datum
        {
            get { return _datum; }
        }

        internal bool IsNull()
        {
            // An empty string counts as null; zero or DBNull count as present.
            return ((datum == null) || ((datum is String) && (((String)datum).Length == 0)));
        }
    }

    public class CellFields : Dictionary<string, ValueTypeEnum>
    {
        public void Add(string name)
        {
            Add(name, ValueTypeEnum.String);
        }

        /// <summary>
        /// A repeated name throws from the base dictionary, and names added before it stay added.
        /// </summary>
        public void AddRange(IEnumerable<string> fields)
        {
            foreach (string field in fields)
            {
                Add(field, ValueTypeEnum.String);
            }
        }

        public void AddRange(Dictionary<string, ValueTypeEnum> fields)
        {
            foreach (KeyValuePair<string, ValueTypeEnum> field_type_pair in fields)
            {
                Add(field_type_pair.Key, field_type_pair.Value);
            }
        }

        public void Add(string name, ValueTypeEnum displayFormat)
        {
            // Every Add and AddRange overload here goes through this method, so a field named
            // version_number in any case always becomes Version.
            if (String.Compare(name, "version_number", true) == 0)
            {
                displayFormat = ValueTypeEnum.Version;
            }

            base.Add(name, displayFormat);
        }

        /// <summary>
        /// In debug builds, checks that the field is one of the keys.
        /// </summary>
        [Conditional("DEBUG")]
        public void DebugRangeCheck(string field)
        {
            if (!ContainsKey(field))
            {
                throw new ArgumentOutOfRangeException();
            }
        }
    }

    public class CellValues : Dictionary<string, object>
    {
    }
}
