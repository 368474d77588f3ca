using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using BriveTor.ASM.Common.Web;
using HtmlAgilityPack;

namespace BriveTor.ASM.Utilities {
    public static class HtmlDocumentExtensions {
        /// <summary>
        /// The elements a CSS selector picks, found through its XPath form (SelectorToXPathConverter);
        /// null when the selector has no XPath form.
        /// </summary>
        public static List<HtmlNode> SelectElementsViaCss(this HtmlDocument doc, string selector) {
            XPathExpression expression;
            try {
                // This registers the Extensions prefix that the converter's class test calls.
                // Without it the compiled expression cannot resolve AttributeFinder.
                XsltCustomContext context = new XsltCustomContext(new NameTable());
                context.AddNamespace("Extensions", XsltCustomContext.NamespaceUri);
                expression = XPathExpression.Compile(SelectorToXPathConverter.Convert(selector));
                expression.SetContext(context);
            }
            catch (System.Exception) {
                return null;
            }

            List<HtmlNode> nodes = new List<HtmlNode>();
            XPathNodeIterator iterator = doc.CreateNavigator().Select(expression);
            while (iterator.MoveNext()) {
                // The cast holds because the navigator comes from HtmlDocument.CreateNavigator.
                nodes.Add(((HtmlNodeNavigator)iterator.Current).CurrentNode);
            }
            return nodes;
        }
    }
}
