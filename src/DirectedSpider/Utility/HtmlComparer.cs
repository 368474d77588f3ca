using System;
using System.Collections.Generic;
using System.Linq;

namespace DirectedSpider.Utility
{
    /// <summary>
    /// Tells how far two captures of the same url differ, so that a page whose content changed (a form's next step,
    /// a search result) can be captured again.
    /// </summary>
    public class HtmlComparer
    {
        /// <summary>
        /// The share of lines, in percent, that are in one html and not in the other
        /// </summary>
        public int Difference(string html, string otherHtml)
        {
            var lines = Lines(html);
            var otherLines = Lines(otherHtml);
            int total = lines.Count + otherLines.Count;
            // Two empty (or null) pages count as identical.
            if (total == 0)
            {
                return 0;
            }
            // Example: 10 and 10 distinct lines with 2 unmatched on each side give 4 * 100 / 20 =
            // 20. Integer division rounds down.
            int differing = lines.Count(l => !otherLines.Contains(l)) + otherLines.Count(l => !lines.Contains(l));
            return differing * 100 / total;
        }

        private static HashSet<string> Lines(string html)
        {
            // Lines are trimmed, blank lines dropped and duplicates counted once; their order does
            // not matter.
            return new HashSet<string>((html ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
        }
    }
}
