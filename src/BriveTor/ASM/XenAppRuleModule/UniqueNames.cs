/*
 * Holds one shared static map from string keys to integer values.
 */
using System.Collections.Generic;

class LookupTable
{
    internal static Dictionary<string, int> NameIndex;
}
