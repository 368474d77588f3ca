using System;
using System.Collections.Generic;
namespace BriveTor.ASM.Common.Web
{
    public class UrlComparer : IEqualityComparer<string>, IComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return x.GetHashCode() == y.GetHashCode() || string.CompareOrdinal(Trim(RemoveAnchors(x)), Trim(RemoveAnchors(y))) == 0;
        }

        public int GetHashCode(string obj)
        {
            return base.GetHashCode();
        }

        private static string Trim(string x)
        {
            return x.Trim('/');
        }

        /// <summary>
        /// Cuts at the first '#'; text without '#' is returned unchanged.
        /// </summary>
        public static string RemoveAnchors(string x)
        {
            if (x.Contains("#"))
            {
                x = x.Substring(0, x.IndexOf("#"));
            }
            return x;
        }

        /// <summary>
        /// Returns 0 for equal strings, otherwise the ordinal difference of the normalized forms.
        /// </summary>
        public int Compare(string x, string y)
        {
            if (!Equals(x, y))
                return string.CompareOrdinal(Trim(RemoveAnchors(x)), Trim(RemoveAnchors(y)));

            return 0;
        }
    }
}
