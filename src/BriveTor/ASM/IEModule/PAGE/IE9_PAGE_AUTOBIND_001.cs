namespace BriveTor.ASM.IEModule.PAGE
{
    using Common.RuleModules;
    using Common.RuleModules.WebApplicationModules;
    using Common.RuleModules.WebApplicationModules.Rules;

    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;


    using HtmlAgilityPack;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Reports elements whose tag prefix is a namespace imported from an object element on the same
    /// page.
    /// </summary>
    public class IE9_PAGE_AUTOBIND_001 : HtmlDocumentRule<IECaptureFile>
    {
        public IE9_PAGE_AUTOBIND_001(RuleGroup ruleGroup, IFileRetriever<IECaptureFile> fileRetriever) : base(ruleGroup, fileRetriever) { }

        /// <summary>
        /// Finds the database bound elements, resulting from using IE 6 behavior DSC property in JScript files.
        /// IE6 DSC behaviors are no longer supported in Internet Explorer 10 and later
        /// </summary>
        /// <param name="text">The contents of the file</param>
        /// <returns>List of elements, which indicate presence of IE6 DBinding/RDS DSC DB-Bound elements <see cref="HtmlNode">Html Nodes</see></returns>
        protected override List<HtmlNode> FindNodes(string text)
        {
            var result = new List<HtmlNode>();
            #region Collect the ids of the object elements
            // A set, so repeated ids count once. Objects without an id can never be referenced
            // below.
            var objectIds = new HashSet<string>();
            var doc = new HtmlDocument();
            doc.LoadHtml(text);
            // Checks every node in the document, not just top-level ones.
            foreach (var elem in doc.DocumentNode.AllNodes().Where(elem => elem.Name == "object"))
            {
                if (elem.Attributes["id"] != null)
                {
                    objectIds.Add(elem.Attributes["id"].Value);
                }
            }
            #endregion

            #region Find the elements in namespaces imported from those objects
            var namespaces = new HashSet<string>();
            foreach (var elem in doc.DocumentNode.AllNodes().Where(
                elem =>
                    elem.Name == "?import" &&
                    elem.Attributes["implementation"] != null &&
                    objectIds.Contains(elem.Attributes["implementation"].Value.Replace("#", ""))))
            {
                // An import without a namespace adds nothing, even when it refers to a known
                // object.
                if (elem.Attributes["namespace"] != null)
                {
                    namespaces.Add(elem.Attributes["namespace"].Value);
                }
            }
            foreach (var record in namespaces)
            {
                // Matches on the "prefix:" form. For example, namespace "db" selects "db:grid" but
                // not "dbgrid". A node that fits two prefixes is added twice.
                result.AddRange(doc.DocumentNode.AllNodes().Where(elem => elem.Name.StartsWith(record + ":")));
            }
            #endregion

            // Empty when the page has no matching object, import or prefixed element.
            return result;
        }

    }
}
