using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace TaskManager.Tasks {
    class WIXCleanup {

        /// <summary>
        /// Get HEAT to remove stubborn nodes from its output 
        /// </summary>
        /// <param name="wxsDocument"></param>
        public static void HeatCleanup(XmlDocument wxsDocument) {
            XmlNamespaceManager manager = new XmlNamespaceManager(wxsDocument.NameTable);
            manager.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/wi");
            DropAllNodes(wxsDocument, @"//ns:Component/ns:TypeLib", manager);
        }

        public static void HeatCleanup(IEnumerable<XmlDocument> docs) {
            // Shared by every document, so Directory Ids end up unique across the whole set. The
            // first element to claim an Id keeps it unchanged.
            Dictionary<string, string> usedIdentifiers = new Dictionary<string, string>();
            string path = @"//ns:Directory";

            foreach (XmlDocument doc in docs) {
                // remove TypeLibs
                HeatCleanup(doc);

                // iterate through directories and fix up their name and identifiers
                XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
                manager.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/wi");
                Dictionary<XmlElement, XmlElement> examined = new Dictionary<XmlElement, XmlElement>();

                // Replacing a Directory's InnerXml swaps in new descendant elements, so the list
                // is re-selected until a pass rewrites nothing. `examined` is keyed by element
                // identity, so those new copies get checked on the next pass.
                bool foundNewDone = true;
                while (foundNewDone) {
                    foundNewDone = false;

                    XmlNodeList dirList = doc.SelectNodes(path, manager);
                    foreach (XmlElement dirNode in dirList) {
                        if (!examined.ContainsKey(dirNode)) {
                            examined.Add(dirNode, dirNode);
                                

                            string id = dirNode.GetAttribute("Id");
                            string origId = id;
                            int iotaId = 0;
                            while (usedIdentifiers.ContainsKey(id)) {
                                // A repeated "A" becomes "A_000", and a third "A" becomes "A_001".
                                // Past 999 the suffix grows to four digits.
                                id = origId + "_" + iotaId++.ToString("000");
                            }
                            if (iotaId != 0) {
                                dirNode.SetAttribute("Id", id);
                                // if the Name is empty, set it as the original identifier so the 
                                // directory path remains intact
                                if (!dirNode.HasAttribute("Name")) {
                                    dirNode.SetAttribute("Name", origId);
                                }
                                // Escaped because square brackets are regex metacharacters. This
                                // matches "[origId]" property references inside the directory's
                                // own XML.
                                string pattern = Regex.Escape("[" + origId + "]");
                                Regex rgx = new Regex(pattern);

                                if (rgx.Matches(dirNode.InnerXml).Count > 0) {
                                    dirNode.InnerXml = rgx.Replace(dirNode.InnerXml, "[" + id + "]");
                                    foundNewDone = true;
                                }

                                // Fix up typelib nodes
                                string fixupPath = String.Format(@"//ns:TypeLib/@HelpDirectory[.='{0}']", origId);
                                foreach (XmlAttribute n in dirNode.SelectNodes(fixupPath, manager)) {
                                    n.Value = id;
                                }

                                // Fix up shortcuts
                                fixupPath = String.Format(@"//ns:Shortcut/@WorkingDirectory[.='{0}']", origId);
                                foreach (XmlAttribute n in dirNode.SelectNodes(fixupPath, manager)) {
                                    n.Value = id;
                                }
                            }

                            usedIdentifiers.Add(id, id);
                        }
                    }
                }
            }
        }
        public static void DropAllNodes(XmlDocument doc, string xpath, XmlNamespaceManager manager) {
            XmlNodeList nl = doc.SelectNodes(xpath, manager);
            // Walks from the end so each removal leaves the indexes still to be visited in place.
            for (int i = nl.Count - 1; i >= 0; i--) {
                XmlNode n = nl[i];
                n.ParentNode.RemoveChild(n);
            }
        }

        public static void CandleCleanup(IEnumerable<XmlDocument> docs) {
            // Shared across all documents, so each key value appears only once in the whole set.
            Dictionary<string, string> usedRegIndexes = new Dictionary<string, string>();
            // Position 1 is the first field of each Registry row. XPath positions start at 1.
            string path = @"//ns:table[@name='Registry']/ns:row/ns:field[1]";


            foreach (XmlDocument doc in docs) {
                XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
                manager.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/objects");
                
                // registry indexes must be unique within a component
                XmlNodeList roots = doc.SelectNodes(path, manager);
                foreach (XmlElement regNode in roots) {
                    string val = regNode.InnerText;
                    int iotaId = 0;
                    while (usedRegIndexes.ContainsKey(val)) {
                        // Always suffixes the unchanged InnerText, so suffixes never stack up like
                        // "_000_001".
                        val = regNode.InnerText + "_" + iotaId++.ToString("000");
                    }
                    if (iotaId != 0) {
                        regNode.InnerText = val;
                    }
                    usedRegIndexes.Add(val, val);
                }
            }
        }

        /// <summary>
        /// <para>Before calling candle on the input wxs file, make an extra pass through it to 
        /// remove any problematic nodes.</para>
        /// <para>An example of this is if it includes empty description tags, such as 
        /// &lt;Class Id="{F8842F8E-DAFE-4b37-9D6D-4F1DF7F06BDC}" Description="" /&gt;
        /// Candle will break if the description is not specified</para>
        /// <para>Another example is includes two identical &lt;Class&gt; nodes within a component,
        /// the second instance needs to be removed.</para>
        /// </summary>
        /// <param name="wxsFileName"></param>
        internal static void PreCandleCleanup(string wxsFileName) {
            if (string.IsNullOrEmpty(wxsFileName))
                throw new ArgumentException("File name cannot be null or empty.", "wxsFileName");

            XmlDocument wxsDoc = new XmlDocument();
            bool requiresSave = false;

            // preventatively remove XML from the wxs:
            // bug in Candle won't compile as written if the appid is not set
            wxsDoc.Load(wxsFileName);
            XmlNode wxsRoot = wxsDoc.DocumentElement;

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(wxsDoc.NameTable);
            // Maps "x" to the root's default namespace, so the queries match whatever WiX
            // namespace the file declares.
            nsmgr.AddNamespace("x", wxsRoot.GetNamespaceOfPrefix(string.Empty));

            XmlNodeList classes = wxsRoot.SelectNodes("//x:Class[@Description='']", nsmgr);
            foreach (XmlNode classNode in classes)
            {
                classNode.Attributes.Remove(classNode.Attributes["Description"]);
                requiresSave = true;
            }
            // remove empty COM class elements within components
            classes = wxsRoot.SelectNodes("//x:Component/x:Class[@Id and @SafeForScripting and @SafeForInitializing]", nsmgr);
            // Walks backwards so removing a node doesn't disturb the indexes not yet visited.
            for (int i = classes.Count - 1; i >= 0; i--)
            {
                XmlNode classNode = classes[i];
                // The three attributes in the query and no children means nothing else is set, so
                // the whole element is dropped.
                if (classNode.ChildNodes.Count == 0 && classNode.Attributes.Count == 3)
                {
                    classNode.ParentNode.RemoveChild(classNode);
                    requiresSave = true;
                }
            }

            // The file is rewritten only when something was removed.
            if (requiresSave) wxsDoc.Save(wxsFileName);
        }
    }
}
