/*
 * Wraps a named file payload and pulls its INCREMENT, FEATURE and UPGRADE records out as single
 * logical lines.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BriveTor.ASM.Licensing.Server
{
    [Serializable]
    public class ObrotroLicenseFile : FileData
    {
        /// <summary>
        /// Data is assigned rather than copied, so the byte array is shared with src.
        /// </summary>
        public ObrotroLicenseFile(FileData src)
        {
            Name = src.Name;
            Data = src.Data;
        }

        /// <summary>
        /// Lines starting with # are skipped without touching the continuation flags. A trailing
        /// backslash continues a record onto the next line: a kept record loses the backslash and
        /// gets the following lines appended after a space, so "INCREMENT f \" then "x" give one
        /// entry.
        /// </summary>
        internal static List<string> GetIncrementLines(TextReader lic_file)
        {
            List<string> lines = new List<string>();
            bool prev_line_unmatched_slash = false;
            bool line_unmatched_slash = false;
            string line = lic_file.ReadLine();
            while (line != null)
            {
                string trimmed = line.Trim();

                line = lic_file.ReadLine();

                if (trimmed.StartsWith("#"))
                {
                    continue;
                }
                // Reached only when the previous line began an unwanted record and ended in a
                // backslash; this continuation is dropped, and the flag carries on if it too ends
                // in a backslash.
                if (!prev_line_unmatched_slash && line_unmatched_slash == true)
                {
                    line_unmatched_slash = trimmed.EndsWith("\\");
                    continue;
                }
                
                line_unmatched_slash = trimmed.EndsWith("\\");
                if (line_unmatched_slash)
                {
                    trimmed = trimmed.Remove(trimmed.Length - 1);
                }

                if (prev_line_unmatched_slash)
                {
                    lines[lines.Count - 1] = lines[lines.Count - 1] + " " + trimmed;
                }
                else if (trimmed.StartsWith("INCREMENT") ||
                    trimmed.StartsWith("FEATURE") ||
                    trimmed.StartsWith("UPGRADE"))
                {
                    prev_line_unmatched_slash = true;
                    lines.Add(trimmed);
                }

                prev_line_unmatched_slash = prev_line_unmatched_slash ? line_unmatched_slash : false;
            }

            return lines;
        }
    }
}
