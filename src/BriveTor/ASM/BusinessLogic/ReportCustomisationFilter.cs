/*
 * Applies a stored report customisation to a report XML document in place and returns the changed
 * XML. For each row, column or group holding rules, it finds each rule's customisation, records a
 * customised rule value, leaves hidden rules out, and recomputes the module value through the rule
 * module's CalculateAppRag. The new values are added as extra attributes, so the original ones
 * stay in the document. With no customisation id the report passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Xsl;

using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic
{
    /// <summary>
    /// The fixed Guid gives a stable Identifier, since Identifier returns this type's GUID.
    /// </summary>
    [Guid("871427E8-6052-4121-9C0C-6574C62DD35A")]
    class ReportCustomisationFilter : HoldsTransaction, IReportFilter
    {
        private RuleModule _rule_module;
        private int? _report_customisation_id;

        public ReportCustomisationFilter(Transaction tr, int? report_customisation_id, RuleModule rule_module)
            : base(tr)
        {
            _report_customisation_id = report_customisation_id;
            _rule_module = rule_module;
        }

        #region IReportFilter Members

        public Guid Identifier
        {
            get { return this.GetType().GUID; }
        }

        /// <summary>
        /// Supplies no stylesheet; this filter edits the document directly in Transform.
        /// </summary>
        public XslCompiledTransform BuildXSLT(Transaction tr, XmlDocument xml)
        {
            return null;
        }


        // Set any RAG values that have been overidden in this customisation.
        // If a rule has been marked as hidden, do not include it in app rag module rag calculation
        private void CustomiseReport(Transaction tr, XmlDocument xml)
        {
            if (_report_customisation_id == null)
                return;

            ReportCustomisation reportCustomisation = new BusinessLogic.ReportCustomisation(tr, _report_customisation_id.Value);

            // Without a report element the document is left untouched, not even tagged with
            // customisation_id.
            XmlNode reportNode = xml.SelectSingleNode(@"//report");
            if (reportNode == null)
                return;
            reportNode = xml.SelectSingleNode(@"//report");

            // Add the report customisation ID to the report node
            XmlAttribute newCustId = xml.CreateAttribute("customisation_id");
            newCustId.InnerText = _report_customisation_id.ToString();
            reportNode.Attributes.Append(newCustId);

            // for each rule or group in the report, determine the customised rag and adjust the nodes accordingly
            XmlNodeList ruleRows = xml.SelectNodes(@"//report/row[descendant::rule] | //report[child::col/row] | //report[child::group/rule]");
            if (ruleRows != null)
            {
                XmlNode moduleRAGCell = null;

                // for Each Row, Column, Group
                foreach (XmlNode rowOrColumnOrGroup in ruleRows)
                {
                    string xpath = @"descendant::rule | col/row | group/rule";
                    XmlNodeList rulesOrRowsOrColumnsOrGroups = rowOrColumnOrGroup.SelectNodes(xpath);

                    List<int> rags = new List<int>();
                    // Set when at least one rule here has a customisation, hidden or not; only
                    // then are the customised module and journal values written.
                    bool _reset = false;

                    // for Each Rule Node
                    foreach (XmlNode ruleNode in rulesOrRowsOrColumnsOrGroups)
                    {
                        var _rule_id = ruleNode.Attributes["id"].Value;
                        int standardRag = int.Parse(ruleNode.Attributes["std_rule_rag"].Value);
                        int? newRAG = null;
                        RuleCustomisation currentRuleCustomisation = null;

                        // Each customisation's rule identifier is resolved to a Rule and compared
                        // with the node's id; the first match wins.
                        foreach (RuleCustomisation rc in reportCustomisation.RuleCustomisations)
                        {
                            Rule rule = Rule.RuleFromIdentifier(tr, rc.DELEntity.rule_identifier);
                            if (rule.DELEntity.identifier == ruleNode.Attributes["id"].Value)
                            {
                                currentRuleCustomisation = rc;
                                break;
                            }
                        }

                        // Example: rules with std_rule_rag 1, 2 and 3, where the second is
                        // customised to 1 and the third is hidden, give rags of 1 and 1. A
                        // customisation that is not hidden and has a null rag keeps the standard
                        // value but still sets _reset.
                        bool valueToAddToRAGCalc = true;

                        // if there has been a customisation, set the newRAG accordingly and set the node to match.
                        if (currentRuleCustomisation != null)
                        {
                            _reset = true;
                            if (currentRuleCustomisation.DELEntity.hidden == true)
                            {
                                valueToAddToRAGCalc = false;
                            }
                            else
                            {
                                newRAG = currentRuleCustomisation.DELEntity.rag;
                                if (newRAG != null)
                                {
                                    XmlAttribute newRuleRAG = xml.CreateAttribute("cst_rule_rag");
                                    newRuleRAG.InnerText = newRAG.Value.ToString();
                                    ruleNode.Attributes.Append(newRuleRAG);
                                }
                            }
                        }

                        if (valueToAddToRAGCalc)
                        {
                            rags.Add((newRAG != null) ? newRAG.Value : standardRag);
                        }
                    }

                    // When every rule is hidden, an empty list is still passed to CalculateAppRag.
                    int newModuleRag = _rule_module.GetModule(tr).CalculateAppRag(rags);

                    // List of matching Module rags (or a specific one in the case of groups)
                    moduleRAGCell = rowOrColumnOrGroup.SelectSingleNode("cell[@col-ref='module_rag'] | self::report[@module_rag]");
                    // The module value sits either on a cell whose col-ref is module_rag or, for a
                    // report match, on the report element carrying a module_rag attribute.
                    if (moduleRAGCell != null)
                    {
                        if (_reset)
                        {
                            XmlAttribute newModuleRAG = xml.CreateAttribute("cst_mod_rag");
                            newModuleRAG.InnerText = newModuleRag.ToString();
                            moduleRAGCell.Attributes.Append(newModuleRAG);
                        }

                        // Adjust the user_journal_rag if this flag is set
                        if (moduleRAGCell.Attributes["user_journal_rag"] != null)
                        {
                            int originalJournalRag = int.Parse(moduleRAGCell.Attributes["user_journal_rag"].Value);

                            // Only values above 9999 are rewritten: the first four digits are kept
                            // and the new module value appended, with a leading 0 when it is 5 or
                            // less. Example: 12341 with a module value of 3 becomes 123403.
                            if (originalJournalRag > 9999)
                            {
                                if (_reset)
                                {
                                    System.Text.StringBuilder newJournalRagString = new System.Text.StringBuilder();
                                    newJournalRagString.Append(originalJournalRag.ToString().Substring(0, 4));

                                    if (newModuleRag > 5)
                                    {
                                        newJournalRagString.Append(newModuleRag.ToString());
                                    }
                                    else
                                    {
                                        newJournalRagString.Append("0");
                                        newJournalRagString.Append(newModuleRag);
                                    }

                                    XmlAttribute newJournalRAG = xml.CreateAttribute("cst_journal_rag");
                                    newJournalRAG.InnerText = newJournalRagString.ToString();
                                    moduleRAGCell.Attributes.Append(newJournalRAG);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes report_xml itself, so the caller's document carries the added attributes after
        /// this returns.
        /// </summary>
        public string Transform(Transaction tr, XmlDocument report_xml)
        {
            CustomiseReport(tr, report_xml);
            return report_xml.OuterXml;
        }
        #endregion
    }
}
