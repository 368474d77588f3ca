/*
 * A List<int> that refuses duplicates: Add skips a value already present, and AddRange routes each
 * item through Add.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.Common
{
    public class Set : List<int>
    {
        /// <summary>
        /// Add hides List.Add rather than overriding it, so only calls made through a Set reference
        /// get the duplicate check.
        /// </summary>
        public new void Add(int item)
        {
            if (!Contains(item))
            {
                base.Add(item);
            }
        }

        public new void AddRange(IEnumerable<int> items)
        {
            foreach (int item in items)
            {
                Add(item);
            }
        }
    }
}
