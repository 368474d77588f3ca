using System.Linq;
using System;

namespace BriveTor.ASM.Common
{
    public class UrlHelper
    {
        /// <summary>
        /// Combines path and query parameters
        /// </summary>
        /// <param name="path">path</param>
        /// <param name="queryParams">set of variable name and values in format 'var=value'</param>
        /// <returns>Combined URL</returns>
        public static string Combine(string path, params QueryPair[] queryParams) {
            // QueryPair.ToString gives each pair its text; with no pairs the joined string is
            // empty.
            string concatenatedParams = string.Join("&", queryParams.Select(qp => qp.ToString()).ToArray());
            // A path without '?' always gets one, even with no pairs: "a" with x=1 gives "a?x=1",
            // and "a" alone gives "a?".
            if(!path.Contains("?")) path += "?";
            else if(concatenatedParams.Length > 0 && !path.EndsWith("?") && !path.EndsWith("&")) path += "&";
            return path + concatenatedParams;
        }

        /// <summary>
        /// Combines two paths and makes sure that only one slash is in the middle.
        /// </summary>
        /// <param name="path1">First path</param>
        /// <param name="path2">Second path</param>
        /// <returns>Combined URL</returns>
        public static string Combine(string path1, string path2) {
            // An empty side returns the other unchanged, so no slash is added.
            if (string.IsNullOrEmpty(path1)) return path2;
            if (string.IsNullOrEmpty(path2)) return path1;

            // Every trailing and leading slash goes: "a//" and "//b" give "a/b".
            path1 = path1.TrimEnd('/');
            path2 = path2.TrimStart('/');
            return path1 + '/' + path2;
        }

        public static bool IsValidURL(string url) {
            Uri result;
            return IsValidURL(url, out result);
        }

        public static bool IsValidURL(string url, out Uri uri) {
            bool isValid = true;
            try {
                if (!url.StartsWith("http://") && !url.StartsWith("https://")) url = "http://" + url;
                uri = new Uri(url);
            } catch (UriFormatException) {
                isValid = false;
                uri = null;
            }
            return isValid;
        }
    }
}
