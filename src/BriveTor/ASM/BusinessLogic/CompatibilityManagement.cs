using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Xsl;

using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.DataLayer.EntityLayer;
using CompatibilityCommentEnum = BriveTor.ASM.BusinessLogic.Objects.ApplicationCompatibilityComment.CompatibilityCommentEnum;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// Identifier returns this GUID, so changing it changes the filter's identity.
    /// </summary>
    [Guid("D00962DB-2181-4b6f-8BE8-19AC16724E7A")]
    class CompatibilityManagement : HoldsTransaction, IReportFilter
    {
        private RuleModule _rule_module;

        public CompatibilityManagement(Transaction tr, RuleModule rule_module)
            : base(tr)
        {
            _rule_module = rule_module;
        }

        #region IReportFilter Members

        public Guid Identifier
        {
            get { return this.GetType().GUID; }
        }

        /// <summary>
        /// This filter supplies no XSLT; Transform edits the XML directly.
        /// </summary>
        public XslCompiledTransform BuildXSLT(Transaction tr, XmlDocument xml)
        {
            return null;
        }

        // Mark each application of the report with the compatibility status a user (or an external
        // data source) has set for it in this rule module.
        private void ApplyStatuses(Transaction tr, XmlDocument xml)
        {
            asm_compatibility_application search = new asm_compatibility_application();
            search.rule_module_id = _rule_module.DELEntity.key_id;

            Dictionary<int, asm_compatibility_comment> statuses = new Dictionary<int, asm_compatibility_comment>();
            // Only the first status per sticky application is kept, so lookup order decides
            // between duplicates.
            foreach (asm_compatibility_application app in search.Lookup(tr.DBL_Transaction))
            {
                if (statuses.ContainsKey(app.sticky_application_id))
                    continue;

                ApplicationCompatibilityComment status = new ApplicationCompatibilityComment(tr, app.compatibility_status_id);
                statuses.Add(app.sticky_application_id, status.DELEntity);
            }

            if (statuses.Count == 0)
                return;

            // application rows and selected applications carry the application's sticky id
            foreach (XmlNode appNode in xml.SelectNodes(@"//report//*[@app-sid]"))
            {
                int sticky_id;
                asm_compatibility_comment status;
                // Nodes with an unparseable app-sid or with no recorded status are left unchanged.
                if (!int.TryParse(appNode.Attributes["app-sid"].Value, out sticky_id) || !statuses.TryGetValue(sticky_id, out status))
                    continue;

                XmlAttribute compatibility = xml.CreateAttribute("compatibility");
                // The status is written as its enum member name, and the RAG value in its string
                // form.
                compatibility.InnerText = ((CompatibilityCommentEnum)status.value).ToString();
                appNode.Attributes.Append(compatibility);

                XmlAttribute compatibilityRAG = xml.CreateAttribute("compatibility_rag");
                compatibilityRAG.InnerText = status.rag.ToString();
                appNode.Attributes.Append(compatibilityRAG);
            }
        }

        public string Transform(Transaction tr, XmlDocument report_xml)
        {
            ApplyStatuses(tr, report_xml);
            return report_xml.OuterXml;
        }
        #endregion
    }
}
