using System;
using System.Collections.Generic;
using System.Linq;

namespace BriveTor.ASM.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Whether the text holds the value, ignoring case.
        /// </summary>
        public static bool ContainsCI(this string text, string value)
        {
            // An empty value is found at index 0, so it always counts as contained.
            return text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The whole number the text holds, or null when it holds none.
        /// </summary>
        public static int? ToNullableInt(this string text)
        {
            int value;
            // A null, empty or non-numeric text, or one outside the int range, gives null instead
            // of throwing.
            return int.TryParse(text, out value) ? value : (int?)null;
        }

        /// <summary>
        /// The whole numbers of a comma separated list (empty entries left out).
        /// </summary>
        public static List<int> ToListOfInt(this string text)
        {
            // RemoveEmptyEntries keeps entries of only spaces; after Trim they are empty, and
            // int.Parse throws on them as on any non-number.
            return text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => int.Parse(id.Trim())).ToList();
        }

        /// <summary>
        /// The text made a legal SQL column name: each character other than a letter, digit or
        /// underscore becomes an underscore, and a name starting with a digit gets one in front.
        /// </summary>
        public static string ToLegalSqlColumnName(this string text)
        {
            string name = new string(text.Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_').ToArray());
            // An empty text gives "_", and "1a-b" gives "_1a_b".
            return name.Length == 0 || char.IsDigit(name[0]) ? "_" + name : name;
        }

        /// <summary>
        /// The text with each value of the pairs (old value, new value, old value, new value, ...) replaced in turn.
        /// </summary>
        public static string MultipleReplace(this string text, string[] pairs)
        {
            // An odd last entry has no partner and is skipped; each pair works on the text the
            // earlier pairs left.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                text = text.Replace(pairs[i], pairs[i + 1]);
            }
            return text;
        }

        /// <summary>
        /// The text from the index on, as far as its given number of line breaks (or its end).
        /// </summary>
        public static string GetNLines(this string text, int lineBreaks, int index)
        {
            // With lineBreaks 2 on "a\nb\nc" from index 0 the result is "a\nb\n", each line break
            // kept.
            int end = index;
            for (int i = 0; i < lineBreaks; i++)
            {
                int next = text.IndexOf('\n', end);
                // Too few line breaks left: the rest of the text from the index on.
                if (next < 0)
                    return text.Substring(index);
                end = next + 1;
            }
            return text.Substring(index, end - index);
        }
    }
}
