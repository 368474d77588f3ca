/*
 * Models one key=value query string item that can be parsed from text, read from session state or
 * a posted form, and written back as text. Parse remembers whether the value was wrapped in single
 * quotes and ToString puts them back, so "id='5'" round-trips. IncludeQuotes switches quoting on
 * and returns the same pair for chaining.
 */
using System;
using System.Web;
using System.Web.SessionState;

namespace BriveTor.ASM.Common
{
	public class QueryPair
	{
        public string Key { get; private set; }
        public string Value { get; set; }

        public bool IsSingleQuotesNeeded { get; set; }

		public QueryPair(string key, string value)
		{
            Key = key;
            Value = value;
		}

        public override string ToString()
        {
            return string.Format(IsSingleQuotesNeeded ? "{0}='{1}'" : "{0}={1}", Key, Value);
        }

	    public static QueryPair Parse(string input) {
            try {
                // Splits on the first '=' only, so "a=b=c" gives key a and value b=c.
                var pair = input.Split(new[] { '=' }, 2);
                bool isSingleQuotesNeeded = pair[1].StartsWith("'") && pair[1].EndsWith("'");
                var result = new QueryPair(pair[0], pair[1].Trim('\''));
                result.IsSingleQuotesNeeded = isSingleQuotesNeeded;
                return result;
            } catch (Exception) {
                throw new FormatException("Cannot parse query pair, incorrect syntax: " + input);
            }
        }

        public static QueryPair FromSession(string key, HttpSessionState session) {
            if (session == null) throw new ArgumentNullException("session");
            if (key == null) throw new ArgumentNullException("key");
            // A missing session entry yields an empty value rather than null.
            return new QueryPair(key, (session[key] ?? "").ToString());
        }

        public static QueryPair FromRequest(string key, HttpRequest request) {
            if (request == null) throw new ArgumentNullException("request");
            if (key == null) throw new ArgumentNullException("key");
            return new QueryPair(key, request.Form.Get(key));
        }
    }

    public static class QueryPairBuilder {
        public static QueryPair IncludeQuotes(this QueryPair pair) {
            pair.IsSingleQuotesNeeded = true;
            return pair;
        }
    }
}
