using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Checks on lists and dictionaries of settings.
    /// </summary>
    public static class ListHelper
    {
        /// <summary>
        /// Whether every key is present and its value passes the check.
        /// </summary>
        public static bool CheckKeys(Dictionary<string, string> settings, Func<string, bool> check, params string[] keys)
        {
            // A null dictionary fails even when no keys are asked for; otherwise an empty key list
            // passes.
            if (settings == null)
            {
                return false;
            }
            foreach (string key in keys)
            {
                string value;
                // check is called only for keys that are present, and the first failing key ends
                // the loop.
                if (!settings.TryGetValue(key, out value) || !check(value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether both lists hold equal items in the same order.
        /// </summary>
        public static bool CompareList<T>(List<T> a, List<T> b)
        {
            if (a == null || b == null)
            {
                // Two nulls count as equal; null against any list, even an empty one, does not.
                return a == b;
            }
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                // object.Equals accepts nulls, so two null items at the same index are equal.
                if (!Equals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
