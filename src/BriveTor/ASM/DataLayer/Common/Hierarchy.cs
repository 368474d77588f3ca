using System;
using System.Collections.Generic;

namespace BriveTor.ASM.DataLayer.Common
{
    // A tree of paths split on a separator ("HKLM\Software\Key"), each node holding a datum.
    // Walk visits the nodes top down; a visitor can stop the walk from going below a node.
    public class Hierarchy<T>
    {
        public enum WalkAction
        {
            CONTINUE,
            DO_NOT_GO_BELOW,
        }

        public delegate WalkAction Visitor(string path, string label, T data);

        /// <summary>
        /// Labels compare ignoring case. The first spelling stored for a label is kept.
        /// </summary>
        private class Node
        {
            public string Label;
            public T Data;
            public List<Node> Children = new List<Node>();
        }

        private char _separator;
        private Node _root = new Node();

        public Hierarchy(char separator)
        {
            _separator = separator;
        }

        // Stores data at path; the nodes made on the way to it get intermediate.
        public void Store(string path, T intermediate, T data)
        {
            Node node = _root;
            // Empty segments are dropped, so "A\\B" and "\A\B\" reach the same node.
            foreach (string label in path.Split(new char[] { _separator }, StringSplitOptions.RemoveEmptyEntries))
            {
                Node child = node.Children.Find(n => string.Compare(n.Label, label, StringComparison.OrdinalIgnoreCase) == 0);
                if (child == null)
                {
                    child = new Node { Label = label, Data = intermediate };
                    node.Children.Add(child);
                }
                node = child;
            }
            // Storing the same path again overwrites the datum. An empty path writes to the root,
            // which Walk never visits.
            node.Data = data;
        }

        public void Walk(Visitor visitor)
        {
            foreach (Node child in _root.Children)
            {
                // Paths are stored labels joined by the separator with no leading separator, e.g.
                // "HKLM\Software".
                Walk(visitor, child, child.Label);
            }
        }

        private void Walk(Visitor visitor, Node node, string path)
        {
            // DO_NOT_GO_BELOW skips only this node's subtree. Its siblings are still visited.
            if (visitor(path, node.Label, node.Data) == WalkAction.DO_NOT_GO_BELOW)
                return;
            foreach (Node child in node.Children)
            {
                Walk(visitor, child, path + _separator + child.Label);
            }
        }
    }
}
