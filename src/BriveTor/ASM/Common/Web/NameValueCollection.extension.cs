/*
 * Compares two name-value collections by content, ignoring the order in which keys were added.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace BriveTor.ASM.Common.Web {
    public static class NameValueCollectionExtension {
        public static bool CollectionEquals(this NameValueCollection nameValueCollection1, NameValueCollection nameValueCollection2) {
            return ToKeyValue(nameValueCollection1).SequenceEqual(ToKeyValue(nameValueCollection2));
        }

        static IEnumerable<KeyValuePair<string, object>> ToKeyValue(this NameValueCollection nameValueCollection) {
            // Sorting the keys aligns both sides. Repeated keys read as one comma-joined value, so
            // parsed "a=1&a=2" equals parsed "a=1,2".
            return nameValueCollection.AllKeys.OrderBy(x => x).Select(x => new KeyValuePair<string, object>(x, nameValueCollection[x]));
        }
    }
}
