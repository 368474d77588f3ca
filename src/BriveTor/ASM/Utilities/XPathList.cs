/*
 * Stores a parsed selector as levels, in three parallel lists indexed by level: the level's items,
 * its pseudo-class, and its relation to the next level. AddLevel grows all three together, which
 * every level-indexed method relies on. An index with no level throws ArgumentOutOfRangeException
 * from List.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace BriveTor.ASM.Utilities
{
    public class XPathList
    {
        private List<List<SelectorItem>> pathList = new List<List<SelectorItem>>();
        private List<string> pseudoClasses = new List<string>();
        private List<RelationType> levelRelations = new List<RelationType>();

        public List<List<SelectorItem>> PathList
        {
            get { return pathList; }
        }

        public int Count
        {
            get { return pathList.Count; }
        }

        /// <summary>
        /// Empties all three lists together so they stay aligned.
        /// </summary>
        public void Clear() {
            pathList.Clear();
            pseudoClasses.Clear();
            levelRelations.Clear();
        }


        public RelationType GetLevelRelation(int level) {
            return levelRelations[level];
        }

        public void SetLevelRelation(RelationType relation, int level) {
            levelRelations[level] = relation;
        }

        public List<SelectorItem> GetSelectorPart(int level) {
            return pathList[level];
        }

        public int AddLevel()
        {
            pathList.Add(new List<SelectorItem>());
            pseudoClasses.Add(string.Empty);
            // New levels default to a descendant link; child and sibling links are set afterwards
            // through SetLevelRelation.
            levelRelations.Add(RelationType.IndirectChild);
            return pathList.Count - 1;
        }

        public void SetPseudoClass(string selector, int level)
        {
            pseudoClasses[level] = selector;
        }

        public string GetPseudoClass(int level) {
            return pseudoClasses[level];
        }

        /// <summary>
        /// A level may hold at most one element name, and a second one throws; classes and ids may
        /// repeat.
        /// </summary>
        public void AddValue(SelectorType type, string value, int index)
        {
            if (type == SelectorType.Element)
            {
                int count = pathList[index].Count(e => e.SelectorType == SelectorType.Element);
                if (count != 0)
                    throw new Exception("Only one element node is allowed in selector");
            }

            pathList[index].Add(new SelectorItem
                                    {
                                        SelectorType = type,
                                        Value = value
                                        });
        }
    }
}
