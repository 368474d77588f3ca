/*
 * Reads the key and value attributes of the XML elements at a comma-separated element path into a
 * NameValueCollection. Load or query errors are logged, and whatever was collected so far is
 * returned.
 */
namespace BriveTor.ASM.SystemCheck
{
    using System;
    using System.Collections.Specialized;
    using System.Xml;

    using BriveTor.ASM.Common;

    public static class Xml
    {
        public static NameValueCollection GetNameValueCollectionFromXml(string filename, string path)
        {
            NameValueCollection collection = new NameValueCollection();
            XmlDocument doc = new XmlDocument();
            // With no resolver set, external resources that the document references are not
            // fetched while loading.
            doc.XmlResolver = null;
            try
            {
                // Each path step gets an x: prefix, so "configuration,appSettings,add" becomes
                // /x:configuration/x:appSettings/x:add.
                string target = "/x:";
                if(!String.IsNullOrEmpty(path))
                    target += path.Replace(",", "/x:");
                doc.Load(filename);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                // Binding x to the root's namespace lets the steps match elements in a default
                // namespace.
                nsmgr.AddNamespace("x", doc.DocumentElement.NamespaceURI);
                // A missing attribute reads as an empty string, and a repeated key keeps its last
                // value.
                foreach (XmlElement item in doc.SelectNodes(target, nsmgr))
                    collection[item.GetAttribute("key")] = item.GetAttribute("value");
            }
            catch (Exception ex)
            {
                Logger.AppendToLogFile("Loading the file: " + filename + " generated the following exception: " + ex.Message, System.Diagnostics.TraceLevel.Info);
            }

            return collection;
        }
    }
}
