/*
 * Keeps a URL as a UriBuilder plus an ordered, editable list of QueryPair items parsed from its
 * query string. The constructors fill the list, and the Add and Update methods change it. ToString
 * writes the list back into the builder before rendering, so Url and Query reflect the current
 * pairs on every read. QueryPairs exposes the live list, so edits made through it also show up in
 * the output.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BriveTor.ASM.Common.Extensions;

namespace BriveTor.ASM.Common
{
    public class UriExt
    {
        private UriBuilder builder;
        private List<QueryPair> queryPairs = new List<QueryPair>();

        public NameValueCollection Query
        {
            get
            {
                // Rebuilt from the pairs on every read.
                return queryPairs.ToNameValueCollection(col => col.Key, col => col.Value);
            }
        }

        public List<QueryPair> QueryPairs {
            get { return queryPairs; }
        }

        public Uri Url
        {
            get
            {
                return new Uri(ToString());
            }
        }

        public UriExt AddQueryPair(QueryPair pair)
        {
            queryPairs.Add(pair);
            return this;
        }

        /// <summary>
        /// Matches keys ignoring case. The first match takes the new value but keeps its own key
        /// spelling and quote flag, and later matches are removed: [Page=1, x=2, page=3] updated
        /// with PAGE=5 gives [Page=5, x=2]. If nothing matches, the pair is appended.
        /// </summary>
        public UriExt UpdateQueryPair(QueryPair pair)
        {
            var sameKeyPairs = queryPairs.Where(qp => qp.Key.Equals(pair.Key, StringComparison.InvariantCultureIgnoreCase)).ToList();
            if (!sameKeyPairs.Any())
            {
                AddQueryPair(pair);
                return this;
            }

            sameKeyPairs.First().Value = pair.Value;
            
            sameKeyPairs.Skip(1).ToList().ForEach(qp => queryPairs.Remove(qp));

            return this;
        }

        public UriExt UpdateQueryPair(string key, string value)
        {
            return UpdateQueryPair(new QueryPair(key, value));
        }

        public UriExt AddQueryPair(string key, string value)
        {
            return AddQueryPair(new QueryPair(key, value));
        }

        public UriExt AddQueryPair<T>(string key, T value)
        {
            return AddQueryPair(new QueryPair(key, value.ToString()));
        }

        public UriExt UpdateQueryPair<T>(string key, T value)
        {
            return UpdateQueryPair(new QueryPair(key, value.ToString()));
        }
        public UriExt(string path)
        {
            builder = new UriBuilder(path);
            // Uri.Query starts with '?', which is trimmed here. Each '&' part must contain '=' or
            // QueryPair.Parse throws FormatException, so "?flag" or "a=1&&b=2" fails.
            string query = builder.Uri.Query.TrimStart('?');
            if (query != string.Empty)
                queryPairs = query.Split('&').Select(QueryPair.Parse).ToList();
        }

        public UriExt(Uri url)
        {
            builder = new UriBuilder(url);
            string query = builder.Uri.Query.TrimStart('?');
            if (query != string.Empty)
                queryPairs = query.Split('&').Select(QueryPair.Parse).ToList();
        }
        public override string ToString()
        {
            builder.Query = string.Join("&", queryPairs.Select(pair => pair.ToString()).ToArray());
            return builder.ToString();
        }

        public UriExt MergeWith(IEnumerable<QueryPair> newQueryPairs)
        {
            foreach (var pair in newQueryPairs) {
                UpdateQueryPair(pair);
            }
            return this;
        }
    }
}
