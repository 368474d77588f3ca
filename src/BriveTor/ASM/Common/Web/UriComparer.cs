/*
 * Compares Uri values as URLs. They are equal if their text matches, or if their query parameters
 * match in any order and their scheme, host, port and path match ignoring case and fragment.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;

namespace BriveTor.ASM.Common.Web {
    class UriComparer : UrlComparer, IEqualityComparer<Uri>, IComparer<Uri> {
        public bool Equals(Uri x, Uri y){
            // Resolves to the inherited string Equals, which already ignores fragments and leading
            // or trailing slashes.
            if (Equals(x.ToString(), y.ToString()))
                return true;
                
            NameValueCollection nvx = HttpUtility.ParseQueryString(x.Query);
            NameValueCollection nvy = HttpUtility.ParseQueryString(y.Query);
            if (!nvx.CollectionEquals(nvy))
                return false;

            return Uri.Compare(new Uri(RemoveAnchors(x.ToString())), new Uri(RemoveAnchors(y.ToString())), UriComponents.SchemeAndServer | UriComponents.Path, UriFormat.UriEscaped, StringComparison.InvariantCultureIgnoreCase) == 0;
        }
        public int GetHashCode(Uri obj){
            return base.GetHashCode();
        }

        public int Compare(Uri x, Uri y){
            // URIs that are not equal are ordered by the inherited ordinal string Compare.
            if (!Equals(x, y))
                return Compare(x.ToString(), y.ToString());

            return 0;
        }
    }
}
