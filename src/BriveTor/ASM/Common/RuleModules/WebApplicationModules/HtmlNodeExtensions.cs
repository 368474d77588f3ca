using System.Collections.Generic;
using HtmlAgilityPack;

namespace BriveTor.ASM.Common.RuleModules.WebApplicationModules
{
    public static class HtmlNodeExtensions
    {
        /// <summary>
        /// The node and every node under it, in document order: the page rules walk a whole document with it.
        /// </summary>
        public static IEnumerable<HtmlNode> AllNodes(this HtmlNode node)
        {
            // Includes the node itself as the first item, so passing a document's root node also
            // yields the root.
            return node.DescendantsAndSelf();
        }
    }
}
