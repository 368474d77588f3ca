using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BriveTor.ASM.Common.Extensions
{
    public static class EnumerableExtensions
    {
        // ConfigurationManager.AppSettings is a NameValueCollection instance
        // and a NameValueCollection.Item() returns the first match.
        public static NameValueCollection ToNameValueCollection<T>(
                        this IEnumerable<T> collection,
                        Func<T, string> keySelector,
                        Func<T, string> valueSelector) {
            var results = new NameValueCollection();
            foreach (T item in collection) {
                // Add does not replace: a repeated key keeps every value under that key, in the
                // order added.
                results.Add(keySelector(item), valueSelector(item));
            }
            return results;
        }

        // The items' strings, the separator between each two.
        public static string IEnumerableToString<T>(this IEnumerable<T> collection, string separator) {
            // string.Join calls ToString on each item, and a null item becomes an empty string.
            return string.Join(separator, collection);
        }

        // Whether the item is one of the collection's.
        public static bool IsIn<T>(this T item, IEnumerable<T> collection) {
            // An ICollection<T> answers with its own Contains; anything else is compared with the
            // default equality comparer.
            return System.Linq.Enumerable.Contains(collection, item);
        }
    }
}
