// Stand-in for Microsoft.VisualBasic.FileIO.TextFieldParser (Microsoft.VisualBasic.dll, which Debian's Mono
// lacks): reads delimited text a record at a time; fields are trimmed, may be enclosed in quotes (a doubled
// quote stands for one) and then hold delimiters and line breaks; blank lines are skipped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.VisualBasic.FileIO
{
    public enum FieldType
    {
        Delimited
    }

    public class TextFieldParser : IDisposable
    {
        private readonly TextReader reader;
        private string[] delimiters = { "," };

        public TextFieldParser(string path) : this(new StreamReader(path, true))
        {
        }

        public TextFieldParser(TextReader reader)
        {
            this.reader = reader;
        }

        public FieldType TextFieldType { get; set; }
        public bool HasFieldsEnclosedInQuotes { get; set; } = true;

        public bool EndOfData
        {
            get { return reader.Peek() < 0; }
        }

        public void SetDelimiters(params string[] delimiters)
        {
            this.delimiters = delimiters;
        }

        // The fields of the next record, or null when only blank lines are left.
        public string[] ReadFields()
        {
            string line;
            do
            {
                line = reader.ReadLine();
                if (line == null)
                    return null;
            } while (line.Trim().Length == 0);

            var fields = new List<string>();
            int pos = 0;
            while (true)
            {
                while (pos < line.Length && char.IsWhiteSpace(line[pos]) && DelimiterAt(line, pos) == 0)
                    pos++;
                var field = new StringBuilder();
                if (HasFieldsEnclosedInQuotes && pos < line.Length && line[pos] == '"')
                {
                    pos++;
                    while (true)
                    {
                        if (pos >= line.Length)
                        {
                            string next = reader.ReadLine();
                            if (next == null)
                                throw new InvalidDataException("A quoted field is not closed: " + field);
                            field.Append('\n');
                            line = next;
                            pos = 0;
                            continue;
                        }
                        if (line[pos] == '"')
                        {
                            if (pos + 1 < line.Length && line[pos + 1] == '"')
                            {
                                field.Append('"');
                                pos += 2;
                                continue;
                            }
                            pos++;
                            break;
                        }
                        field.Append(line[pos++]);
                    }
                    while (pos < line.Length && DelimiterAt(line, pos) == 0)
                        pos++;
                    fields.Add(field.ToString());
                }
                else
                {
                    while (pos < line.Length && DelimiterAt(line, pos) == 0)
                        field.Append(line[pos++]);
                    fields.Add(field.ToString().Trim());
                }
                if (pos >= line.Length)
                    return fields.ToArray();
                pos += DelimiterAt(line, pos);
            }
        }

        // The length of the delimiter that starts at pos, 0 if none does.
        private int DelimiterAt(string line, int pos)
        {
            foreach (string delimiter in delimiters)
                if (string.CompareOrdinal(line, pos, delimiter, 0, delimiter.Length) == 0)
                    return delimiter.Length;
            return 0;
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
