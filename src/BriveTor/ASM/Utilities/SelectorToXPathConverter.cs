/*
 * Turns a CSS-style selector into an XPath expression. Convert normalizes spacing, then recursive
 * helpers split the text into levels on spaces (descendant), '>' (child) and '+' (adjacent
 * sibling). They split each level into element, .class and #id items kept in one shared static
 * XPathList, which ConvertListToXPath then serializes. The helpers run only inside the lock that
 * public Convert takes after clearing the list. Example: "div.menu > a#home" becomes
 * //div[@class[Extensions:AttributeFinder('menu')]]/a[@id='home'].
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace BriveTor.ASM.Utilities {
    public class SelectorToXPathConverter {
        private static XPathList xPathList = new XPathList();

        /// <summary>
        /// A part may carry one pseudo-class after ':', which is cut off and returned: "a:hover"
        /// leaves "a" and returns "hover". Two colons throw.
        /// </summary>
        private static string ProcessAndRemovePseudoClasses(ref string selectorPart) {
            string[] pseudoClasses = selectorPart.Split(':');
            if (pseudoClasses.Length > 2)
                throw new Exception("Invalid syntax");

            if (pseudoClasses.Length == 2) {
                selectorPart = pseudoClasses[0];
                return pseudoClasses[1];
            }
            return string.Empty;
        }

        private static string ConvertListToXPath() {
            const string ClassXPath = "@class[Extensions:AttributeFinder('{0}')]";
            const string IdXPath = "@id='{0}'";
            const string ElementXPath = "{0}[";
            
            StringBuilder builder = new StringBuilder(500);
            builder.Append("//");

            // Each level opens with its element name, or '*' if it has none, followed by a
            // bracketed predicate that joins its class and id tests with ' and '. An element
            // standing alone is written bare.
            for (int levelNumber = 0; levelNumber < xPathList.PathList.Count; levelNumber++)
            {
                List<SelectorItem> level = xPathList.PathList[levelNumber];
                for (int i = 0; i < level.Count; i++)
                {
                    if (i == 0)
                    {
                        if (level[i].SelectorType == SelectorType.Element)
                        {
                            if (level.Count == 1)
                            {
                                builder.Append(level[i].Value.ToLower());
                                continue;
                            }

                            builder.AppendFormat(ElementXPath, level[i].Value.ToLower());
                            continue;
                        }
                        else
                        {
                            builder.Append("*[");
                        }
                    }
                    if (level[i].SelectorType == SelectorType.Class)
                        builder.AppendFormat(ClassXPath, level[i].Value.ToLower());
                    if (level[i].SelectorType == SelectorType.Id)
                        builder.AppendFormat(IdXPath, level[i].Value);

                    if (i < level.Count - 1)
                        builder.Append(" and ");
                    else
                        builder.Append("]");
                }

                // The relation stored for a level is its link to the next level, so nothing
                // follows the last one. A sibling link selects the very next sibling and then
                // checks it against the next level's name.
                if (xPathList.PathList.Last() != level)
                {
                    if (xPathList.GetLevelRelation(levelNumber) == RelationType.DirectChild)
                        builder.Append("/");
                    else if (xPathList.GetLevelRelation(levelNumber) == RelationType.IndirectChild)
                        builder.Append("//");
                    else if (xPathList.GetLevelRelation(levelNumber) == RelationType.Sibling)
                        builder.Append("/following-sibling::*[1]/self::");
                }

            }

            return builder.ToString();
        }

        public static string Convert(string selector) {
            lock (xPathList) {
                xPathList.Clear();
                ToCanonicalForm(ref selector);
                Convert(selector, -1);
                return ConvertListToXPath();
            }
        }

        /// <summary>
        /// Collapses whitespace runs and strips spaces around '&gt;' and '+', so "ul  &gt;  li + a"
        /// becomes "ul&gt;li+a" and only descendant steps keep a space.
        /// </summary>
        private static void ToCanonicalForm(ref string selector) {
            selector = System.Text.RegularExpressions.Regex.Replace(selector, "\\s+", " ");
            selector = System.Text.RegularExpressions.Regex.Replace(selector, "\\s*>\\s*", ">");
            selector = System.Text.RegularExpressions.Regex.Replace(selector, "\\s*\\+\\s*", "+");
        }

        /// <summary>
        /// Returns the text from the next '.' or '#' marker on, skipping a leading marker: ".a.b"
        /// gives ".b", "div#x" gives "#x", and "div" gives an empty string.
        /// </summary>
        private static string GetNextLexem(string data) {
            bool removeChar = (data[0] == '.' || data[0] == '#');
            string truncated = removeChar ? data.Substring(1) : data;
            int index = truncated.IndexOfAny(new char[] { '.', '#' });
            if (index > 0)
                return data.Substring(removeChar ? index + 1 : index);
            return string.Empty;
        }

        /// <summary>
        /// Returns the part before that next marker: ".a.b" gives ".a" and "div#x" gives "div".
        /// </summary>
        private static string GetCurrentLexem(string data) {
            bool removeChar = (data[0] == '.' || data[0] == '#');
            string truncated = removeChar ? data.Substring(1) : data;
            int index = truncated.IndexOfAny(new char[] { '.', '#' });
            if (index > 0)
                return data.Substring(0, removeChar ? index + 1 : index);
            return data;
        }

        /// <summary>
        /// Records the first lexem at this level, with the marker removed for classes and ids, then
        /// recurses on the rest. For example, "div.a#b" adds div, a and b to one level.
        /// </summary>
        private static void ProcessPart(ref string cssPart, int level, SelectorType selectorType) {
            string pseudoClass = ProcessAndRemovePseudoClasses(ref cssPart);
            if (!string.IsNullOrEmpty(pseudoClass))
                xPathList.SetPseudoClass(pseudoClass, level);


            string lexem = GetCurrentLexem(cssPart);
            if (selectorType == SelectorType.Class || selectorType == SelectorType.Id)
                xPathList.AddValue(selectorType, lexem.Substring(1), level);
            else
                xPathList.AddValue(selectorType, lexem, level);
             Convert(GetNextLexem(cssPart), level);
        }

        private static bool ProcessChildren(string css, char splitter, RelationType relationType, int level) {
            string[] children = css.Split(splitter);
            if (children.Length < 2)
                return false;
            Convert(children[0], level);
            // Uses the last level rather than the level argument because the left side may have
            // created levels itself. In "a+b>c" the sibling split puts b at level 1, so the '>'
            // relation must go on level 1.
            xPathList.SetLevelRelation(relationType, xPathList.PathList.Count - 1);
            // Three or more parts are handled by recursing on the remainder, with each right-hand
            // part opening a new level.
            if (children.Length == 2)
                Convert(children[1], xPathList.AddLevel());
            else
                ProcessChildren(string.Join(splitter.ToString(), children.Skip(1).ToArray()), xPathList.AddLevel());
            return true;
        }

        private static bool ProcessChildren(string css, int level) {
            // '>' is tried before '+', so '+' splits happen inside each '>' part.
            return (ProcessChildren(css, '>', RelationType.DirectChild, level) ||
                    ProcessChildren(css, '+', RelationType.Sibling, level));
        }

        private static void Convert(string selector, int level) {
            if (string.IsNullOrEmpty(selector))
                return;
            var splittedSelectors = selector.Split(' ').Where(s => !string.IsNullOrEmpty(s));

            foreach (string s in splittedSelectors) {
                // Several space-separated words each open a new level. A single word stays on the
                // given level unless none exists yet (-1).
                if (splittedSelectors.Count() > 1 || level == -1)
                    level = xPathList.AddLevel();

                if (!ProcessChildren(s, level)) {
                    string tempStr = s;
                    if (char.IsLetterOrDigit(s[0]))
                        ProcessPart(ref tempStr, level, SelectorType.Element);
                    if (s[0] == '.')
                        ProcessPart(ref tempStr, level, SelectorType.Class);
                    if (s[0] == '#')
                        ProcessPart(ref tempStr, level, SelectorType.Id);
                }
            }
        }
    }
}
