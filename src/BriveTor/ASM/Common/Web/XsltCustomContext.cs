/*
 * Supplies an XsltContext for XPath evaluation that adds one custom function, AttributeFinder,
 * which tests whether a space-separated attribute value holds a given token. ResolveFunction hands
 * it out only when the call's prefix maps to NamespaceUri in this context. A caller must therefore
 * bind the prefix it uses (the selector converter emits "Extensions:") to that URI before
 * evaluating. Variables are never resolved, and all documents compare as equal.
 */
using System.Xml.XPath;
using System.Xml.Xsl;
using System;
using System.Xml;
using System.Linq;

namespace BriveTor.ASM.Common.Web
{
    public class XsltCustomContext : XsltContext
    {
        public XsltCustomContext() : base()
        {

        }

        public XsltCustomContext(NameTable nt)
            : base(nt)
        {
        }

        public const string NamespaceUri = "http://XsltCustomContext";

        /// <summary>
        /// Any other function name or namespace gets null.
        /// </summary>
        public override IXsltContextFunction ResolveFunction(string prefix, string name, XPathResultType[] ArgTypes)
        {
            string namespaceUri = this.LookupNamespace(prefix);
            if (namespaceUri == XsltCustomContext.NamespaceUri)
            {
                switch (name)
                {
                    case "AttributeFinder":
                        return AttributeFinder.Instance;
                }
            }
            return null;
        }

        private class AttributeFinder : IXsltContextFunction
        {
            private static XPathResultType[] argTypes = { XPathResultType.String };

            /// <summary>
            /// Takes exactly one string and returns a boolean; the single shared instance holds no
            /// state.
            /// </summary>
            private static AttributeFinder instance = new AttributeFinder();
            public static AttributeFinder Instance
            {
                get { return instance; }
            }

            public XPathResultType[] ArgTypes
            {
                get { return argTypes; }
            }

            public int Maxargs
            {
                get { return 1; }
            }

            public int Minargs
            {
                get { return 1; }
            }

            public XPathResultType ReturnType
            {
                get { return XPathResultType.Boolean; }
            }

            /// <summary>
            /// Splits the node's value on single spaces and compares each trimmed token ignoring
            /// case. For example, class="btn  Primary" tested with 'primary' yields the tokens btn,
            /// an empty token and Primary, and returns true.
            /// </summary>
            public object Invoke(XsltContext xsltContext, object[] args, XPathNavigator navigator)
            {
                string toFind = args[0] as string;
                var data = navigator.Value.Split(' ');
                return data.Any(p => string.Compare(p.Trim(), toFind, true) == 0);
            }
        }

        public override IXsltContextVariable ResolveVariable(string prefix, string name)
        {
            return null;
        }

        public override int CompareDocument(string baseUri, string nextbaseUri)
        {
            return 0;
        }

        public override bool PreserveWhitespace(XPathNavigator node)
        {
            return false;
        }

        public override bool Whitespace
        {
            get
            {
                return true;
            }
        }
    }
}
