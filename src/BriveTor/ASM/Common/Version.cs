/*
 * Converts between version strings and a packed 64-bit form with four 16-bit parts, major in the
 * top bits and revision in the bottom. It also compares versions, either as int arrays or as
 * BuildVersion objects. ParseVersion marks unusable input with a value whose four parts are all
 * 0x8000, and ToString(long) turns that value into an empty string. BuildVersion keeps each part
 * nullable, so a part that is absent stays distinct from zero.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.Common
{
    public class Version
    {
        public static string ToString(int major, int minor, int build, int revision)
        {
            return (string.Format("{0}.{1}.{2}.{3}", major, minor, build, revision));
        }

        public static string ToString(long version)
        {
            long major = (version >> (3 * 16)) & 0xffff;
            long minor = (version >> (2 * 16)) & 0xffff;
            long build = (version >> (1 * 16)) & 0xffff;
            long revision = (version >> (0 * 16)) & 0xffff;

            if (major == 32768 && revision == 32768)
            {
                return "";
            }
            return (string.Format("{0}.{1}.{2}.{3}", major, minor, build, revision));
        }

        /// <summary>
        /// Takes the first run of two to four dot-separated numbers of up to five digits and adds
        /// each into its slot from major downward, so "1.2" gives (1&lt;&lt;48)+(2&lt;&lt;32). A
        /// part above 65535 stops the loop and keeps the parts before it. Null input, no match or
        /// any exception yields 0.
        /// </summary>
        public static long ToLong(string version_string)
        {
            long integer_version = 0;
            Regex r = new Regex(@"(\d{1,5})(?:\.(\d{1,5})){1,3}");
            if (version_string != null)
            {
                try
                {
                    Match m = r.Match(version_string);
                    if (m.Success)
                    {
                        List<String> parts = new List<String>();
                        parts.Add(m.Groups[1].Value);
                        foreach (Capture cap in m.Groups[2].Captures)
                        {
                            parts.Add(cap.Value);
                        }

                        int part_i = 3;
                        foreach (string part in parts)
                        {
                            long part_int = int.Parse(part);
                            if (part_int < 0 || part_int > 65535) break;
                            integer_version = integer_version + ((part_int) << (16 * part_i));
                            part_i--;
                        }
                    }
                }
                catch (Exception) { }
            }
            return integer_version;
        }

        static Regex version_regex = new Regex(@"[0-9]+");
        /// <summary>
        /// ORs the digit runs in at bits 48, 32, 16 and then 0, so "10.0.2" gives
        /// (10&lt;&lt;48)|(2&lt;&lt;16). A run too long for a long leaves its slot zero.
        /// </summary>
        public static long ParseVersion(string version)
        {
            long invalid_version = unchecked((long)0x8000800080008000);

            if (version == null || version.Length == 0)
            {
                return invalid_version;
            }

            MatchCollection matches = null;
            lock (version_regex)
            {
                matches = version_regex.Matches(version);
            }

            long val = 0;
            int shift = 48;
            foreach (Match part in matches)
            {
                long subpart_val = 0;
                if (long.TryParse(part.ToString(), out subpart_val))
                {
                    val |= (subpart_val << shift);
                }
                shift -= 16;
            }

            // Any digit run, even "0", counts as valid; only text without digits gets the marker.
            if (matches.Count > 0 || val != 0)
            {
                return val;
            }
            return invalid_version;
        }

        /// <summary>
        /// Compares part by part from major down, and returns false for equal versions. Each array
        /// needs at least four elements; {1,2,3,4} against {1,2,4,0} returns true at the third
        /// part.
        /// </summary>
        public static bool IsLower(int[] version, int[] targetVersion)
        {
            if (version[0] < targetVersion[0])
            {
                return true;
            }
            else if (version[0] == targetVersion[0])
            {
                if (version[1] < targetVersion[1])
                {
                    return true;
                }
                else if (version[1] == targetVersion[1])
                {
                    if (version[2] < targetVersion[2])
                    {
                        return true;
                    }
                    else if (version[2] == targetVersion[2])
                    {
                        if (version[3] < targetVersion[3])
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

    }

    [Serializable()]
    public class BuildVersion : IComparable<BuildVersion>
    {
        /// <summary>
        /// Accepts only a whole string of one to four dot-separated digit groups, and "1.2" leaves
        /// Build and Revision null. Any other text throws, and a group too large for an int makes
        /// Int32.Parse throw.
        /// </summary>
        public static BuildVersion Parse(string version_string)
        {
            BuildVersion version = new BuildVersion();

            Regex r = new Regex(@"^(\d+)(?:\.(\d+)){0,3}$");
            Match m = r.Match(version_string);
            if (!m.Success)
                throw new Exception("BuildVersion could not parse: " + version_string);
            else
            {
                version.Major = int.Parse(m.Groups[1].Value);

                if (m.Groups[2].Success)
                {
                    int i = 0;
                    foreach (Capture cap in m.Groups[2].Captures)
                    {
                        switch (i++)
                        {
                            case 0: version.Minor = Int32.Parse(cap.Value); break;
                            case 1: version.Build = Int32.Parse(cap.Value); break;
                            case 2: version.Revision = Int32.Parse(cap.Value); break;
                            default:
                                throw new Exception("BuildVersion could not parse: " + version_string);
                        }
                    }
                }
            }

            return version;
        }

        /// <summary>
        /// Joins the parts that are set, so "1.2" prints as "1.2", though leading zeros are lost.
        /// </summary>
        public override string ToString()
        {
            string out_val = string.Empty;
            if (Major != null)
                out_val += Major.Value.ToString();

            if (Minor != null)
                out_val += "." + Minor.Value.ToString();

            if (Build != null)
                out_val += "." + Build.Value.ToString();

            if (Revision != null)
                out_val += "." + Revision.Value.ToString();

            return out_val;
        }

        public Nullable<int> Major { get; set; }
        public Nullable<int> Minor { get; set; }
        public Nullable<int> Build { get; set; }
        public Nullable<int> Revision { get; set; }

        /// <summary>
        /// other must not be null. With nulls ordered first, "1.2" sorts before "1.2.0".
        /// </summary>
        public int CompareTo(BuildVersion other)
        {
            var this_parts = new Nullable<int>[] { Major, Minor, Build, Revision };
            var that_parts = new Nullable<int>[] { other.Major, other.Minor, other.Build, other.Revision };

            //for each version part
            for (int i = 0; i < this_parts.Length; i++)
            {
                //compare parts -- assumes null is less obj than non-null object
                int comp_result = Nullable.Compare(this_parts[i], that_parts[i]);
                if (comp_result != 0)
                    return comp_result;
            }

            //if no parts not equal return total equality
            return 0;
        }
    }
}
