// Stand-in for MSXML2 (Microsoft XML Core Services 6.0, a COM library, Windows only): the DOM documents,
// elements and XSLT processor ReportExtractor builds its reports with, on System.Xml and
// XslCompiledTransform (with MSXML 6's defaults: no scripts, no document(), no external resources).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Xsl;

namespace MSXML2
{
    public interface IXMLDOMNode
    {
        IXMLDOMNode appendChild(IXMLDOMNode newChild);
    }

    public interface IXMLDOMElement : IXMLDOMNode
    {
        string text { get; set; }
        void setAttribute(string name, object value);
    }

    public interface IXSLProcessor
    {
        object input { get; set; }
        object output { get; }
        bool transform();
    }

    internal class DOMNode : IXMLDOMNode
    {
        internal readonly XmlNode Node;

        internal DOMNode(XmlNode node)
        {
            Node = node;
        }

        internal static IXMLDOMNode Wrap(XmlNode node)
        {
            return node is XmlElement ? new DOMElement((XmlElement)node) : new DOMNode(node);
        }

        public IXMLDOMNode appendChild(IXMLDOMNode newChild)
        {
            return Wrap(Node.AppendChild(((DOMNode)newChild).Node));
        }
    }

    internal class DOMElement : DOMNode, IXMLDOMElement
    {
        internal DOMElement(XmlElement element) : base(element)
        {
        }

        public string text
        {
            get { return Node.InnerText; }
            set { Node.InnerText = value; }
        }

        public void setAttribute(string name, object value)
        {
            ((XmlElement)Node).SetAttribute(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    public class DOMDocument60 : IXMLDOMNode
    {
        internal readonly XmlDocument Document = new XmlDocument();

        public bool async { get; set; }
        public bool resolveExternals { get; set; }

        public IXMLDOMElement documentElement
        {
            get { return Document.DocumentElement == null ? null : new DOMElement(Document.DocumentElement); }
        }

        // As MSXML: a document that doesn't parse leaves the document empty and returns false. White space between
        // elements is dropped (preserveWhiteSpace false), but for xml:space="preserve" and a stylesheet's xsl:text.
        public bool loadXML(string bstrXML)
        {
            Document.XmlResolver = resolveExternals ? new XmlUrlResolver() : null;
            Document.PreserveWhitespace = true;
            try
            {
                Document.LoadXml(bstrXML);
                foreach (XmlWhitespace space in Document.SelectNodes("//text()[not(parent::*[local-name() = 'text' and namespace-uri() = 'http://www.w3.org/1999/XSL/Transform'])]").OfType<XmlWhitespace>().ToList())
                    space.ParentNode.RemoveChild(space);
                return true;
            }
            catch (XmlException)
            {
                Document.RemoveAll();
                return false;
            }
        }

        public IXMLDOMElement createElement(string tagName)
        {
            return new DOMElement(Document.CreateElement(tagName));
        }

        public IXMLDOMNode appendChild(IXMLDOMNode newChild)
        {
            return DOMNode.Wrap(Document.AppendChild(((DOMNode)newChild).Node));
        }
    }

    /// <summary>
    /// Adds nothing to DOMDocument60, so in this stub it has no thread safety, unlike MSXML's
    /// free-threaded document, which may be shared between threads.
    /// </summary>
    public class FreeThreadedDOMDocument60 : DOMDocument60
    {
    }

    public class XSLTemplate60
    {
        public object stylesheet { get; set; }

        public IXSLProcessor createProcessor()
        {
            var transform = new XslCompiledTransform();
            transform.Load(((DOMDocument60)stylesheet).Document, XsltSettings.Default, null);
            return new XSLProcessor(transform);
        }

        private class XSLProcessor : IXSLProcessor
        {
            private readonly XslCompiledTransform xslt;
            private string result;

            public XSLProcessor(XslCompiledTransform xslt)
            {
                this.xslt = xslt;
            }

            public object input { get; set; }

            // The transformation's result, as a string.
            public object output { get { return result; } }

            public bool transform()
            {
                var writer = new StringWriter(CultureInfo.InvariantCulture);
                using (XmlWriter xml = XmlWriter.Create(writer, xslt.OutputSettings))
                    xslt.Transform(((DOMDocument60)input).Document, null, xml);
                result = writer.ToString();
                return true;
            }
        }
    }
}
