using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using BriveTor.ASM.Common.Exceptions;
using System.Xml;
using System.Xml.Serialization;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.BusinessLogic;

namespace BriveTor.ASM.BusinessLogic.Service.WebServices
{
    /// <summary>
    /// The web service over RuleModuleAdmin.
    /// </summary>
    [WebService(Namespace = "http://vendor.example/ASM/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ASMRuleModule : WebService
    {
        /// <summary>
        /// Method names and parameter names here form the SOAP contract. Renaming one changes the
        /// message clients must send, even when the RuleModuleAdmin method behind it stays the
        /// same.
        /// </summary>
        [WebMethod]
        public List<Objects.RuleModule> Read(string token, List<int> rule_module_ids)
        {
            try
            {
                return RuleModuleAdmin.Read(token, rule_module_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                // If wrap_and_throw returns instead of throwing, this rethrows the original
                // exception with its stack trace intact. It also gives the compiler a way out of
                // the catch, so the value-returning methods need no return after it. Every method
                // below ends the same way.
                throw;
            }
        }

        [WebMethod]
        public Objects.RuleModule GetModuleByIdentifier(string token, string moduleIdentifier)
        {
            try
            {
                // The exposed name and the RuleModuleAdmin method name are spelled differently, so
                // renaming either one does not change the other.
                return RuleModuleAdmin.GetModuleByIdentifer(token, moduleIdentifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Threshold> ReadComplexityThresholds(string token, int rule_module_id)
        {
            try
            {
                return RuleModuleAdmin.ReadComplexityThresholds(token, rule_module_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Threshold> UpdateComplexityThresholds(string token, int rule_module_id, List<Objects.Threshold> thresholds)
        {
            try
            {
                // This is exposed as Update but is backed by SynchroniseComplexityThresholds. It
                // returns the list that call produces, not the list the client sent.
                return RuleModuleAdmin.SynchroniseComplexityThresholds(token, rule_module_id, thresholds);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.RuleGroup> ReadRuleGroups(string token, int rule_module_id)
        {
            try
            {
                return RuleModuleAdmin.ReadRuleGroups(token, rule_module_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.RuleCustomisation> ReadRuleCustomisations(string token, int rule_module_id)
        {
            try
            {
                return RuleModuleAdmin.ReadRuleCustomisations(token, rule_module_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Rule> ReadRuleGroupRules(string token, int rule_module_id, string rule_group_identifier)
        {
            try
            {
                return RuleModuleAdmin.ReadRuleGroupRules(token, rule_module_id, rule_group_identifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DashboardReports GetReportAnalysisStates(string token)
        {
            try
            {
                return RuleModuleAdmin.GetReportAnalysisStates(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ModuleOSDependancyItem> ReadModuleOSFamilies(string token)
        {
            try
            {
                return RuleModuleAdmin.GetModuleOSDependancies(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.TaskRule> RetrieveCompletedRules(string token, int task_id)
        {
            try
            {
                return RuleModuleAdmin.RetrieveCompletedRules(token, task_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateRuleModules(string token, List<Objects.RuleModule> entities)
        {
            try
            {
                RuleModuleAdmin.UpdateRuleModules(token, entities);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateRules(string token, int rule_module_id, List<Objects.Rule> entities)
        {
            try
            {
                RuleModuleAdmin.UpdateRules(token, rule_module_id, entities);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void UpdateRuleGroups(string token, int rule_module_id, List<Objects.RuleGroup> entities)
        {
            try
            {
                RuleModuleAdmin.UpdateRuleGroups(token, rule_module_id, entities);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string Hash(string token)
        {
            try
            {
                return RuleModuleAdmin.Hash(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        /// <summary>
        /// The return value is serialized under the element name bolo_modules. Each out parameter
        /// becomes its own element in the SOAP response, and hash travels in both the request and
        /// the response.
        /// </summary>
        [WebMethod]
        [return: XmlArray("bolo_modules")]
        public List<Objects.RuleModule> ReadModulesGroupsRulesCustomisations(string token, ref string hash, out List<Objects.RuleGroup> bolo_groups, out List<Objects.Rule> bolo_rules, out List<Objects.ReportCustomisation> bolo_customisations, out List<Objects.Attribute> bolo_attributes)
        {
            try
            {
                // The modules list is declared here because RuleModuleAdmin delivers it through an
                // out parameter, while this method sends it back as the return value. When an
                // exception is thrown the out parameters need not be assigned, since the method
                // never returns normally.
                List<Objects.RuleModule> modules;
                RuleModuleAdmin.ReadModulesGroupsRulesCustomisations(token, ref hash, out modules, out bolo_groups, out bolo_rules, out bolo_customisations, out bolo_attributes);
                return modules;
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string ModuleCustomisationHash(string token)
        {
            try
            {
                return RuleModuleAdmin.ModuleCustomisationHash(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ApplicationComplexity> ReadModuleThresholdApplicationComplexities(string token, int module_id, ref List<Objects.Threshold> thresholds, string app_ids)
        {
            try
            {
                // Because thresholds is passed by ref, it is both a request and a response
                // element. Whatever RuleModuleAdmin leaves in it is sent back to the client along
                // with the returned complexities.
                return RuleModuleAdmin.ReadModuleThresholdApplicationComplexities(token, module_id, ref thresholds, app_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.ApplicationComplexity> ReadModuleApplicationComplexities(string token, int module_id, string app_ids)
        {
            try
            {
                return RuleModuleAdmin.ReadModuleApplicationComplexities(token, module_id, app_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Setting> ReadSettings(string token, int module_id, List<string> names)
        {
            try
            {
                List<Objects.Setting> settings = new List<Objects.Setting>();
                // The key/value pairs are copied into Setting objects because the XML serializer
                // used for web method results cannot write dictionary types. The list keeps the
                // order in which ReadSettings enumerates its pairs.
                foreach (KeyValuePair<string, string> setting in RuleModuleAdmin.ReadSettings(token, module_id, names))
                {
                    settings.Add(new Objects.Setting(setting.Key, setting.Value));
                }
                return settings;
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetSettings(string token, int module_id, List<Objects.Setting> settings)
        {
            try
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (Objects.Setting setting in settings)
                {
                    // This uses the indexer, not Add, so a repeated name does not throw and the
                    // last value wins. For example, settings a=1 then a=2 become the single entry
                    // a=2. A null Name makes the indexer throw ArgumentNullException, and a null
                    // settings list fails at the foreach. The catch wraps both.
                    values[setting.Name] = setting.Value;
                }
                RuleModuleAdmin.SetSettings(token, module_id, values);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void DeleteSettings(string token, int module_id, List<string> names)
        {
            try
            {
                RuleModuleAdmin.DeleteSettings(token, module_id, names);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public XmlNode ExportXml(string token, List<int> module_ids, Objects.RuleModule.SerializationFlagsEnum flags, string[] calc_property_names)
        {
            try
            {
                // Only the root element is returned, because the web method's result type is
                // XmlNode. Anything outside the root, such as an XML declaration or processing
                // instructions, is not sent to the caller.
                return RuleModuleAdmin.ExportXml(token, module_ids, flags, calc_property_names).DocumentElement;
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void ImportXml(string token, List<int> module_ids, XmlNode xml, Objects.RuleModule.SerializationFlagsEnum flags)
        {
            try
            {
                // The incoming node belongs to the request's own document, and a node cannot be
                // appended to a document that does not own it. ImportNode with deep=true copies it
                // and all its descendants into this new document.
                XmlDocument document = new XmlDocument();
                // Appending the copy makes it the document element, which is the root
                // RuleModuleAdmin.ImportXml reads from. A null xml makes ImportNode throw, and the
                // catch wraps it.
                document.AppendChild(document.ImportNode(xml, true));
                RuleModuleAdmin.ImportXml(token, module_ids, document, flags);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public RuleModuleDataSet RetrieveRuleModuleDataTable(string token)
        {
            try
            {
                return RuleModuleAdmin.ReadModuleDataSet(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool UpdateRuleModuleDataTable(string token, RuleModuleDataSet updateDataSet)
        {
            try
            {
                return RuleModuleAdmin.UpdateRuleModuleDataSet(token, updateDataSet);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int CreateOQRuleGroupTDS(string token, RuleModuleDataSet groupDataSet)
        {
            try
            {
                // This calls the DataSet overload of RuleModuleAdmin.CreateOQRuleGroup. The web
                // method needs its own name because a service cannot expose two web methods under
                // one name without setting MessageName.
                return RuleModuleAdmin.CreateOQRuleGroup(token, groupDataSet);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void ApplyOpenQueryChanges(string token)
        {
            try
            {
                RuleModuleAdmin.ApplyOpenQueryChanges(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.CustomReportRuleCreationResult> CreateTemplatedOQRuleGroupWithGivenRules(string token, int existing_rule_group_id, int module_id, List<int> rulesIds)
        {
            try
            {
                // This uses the overload that takes explicit rule ids. It has its own web method
                // name because web methods cannot be overloaded by name alone.
                return RuleModuleAdmin.CreateTemplatedOQRuleGroup(token, existing_rule_group_id, module_id, rulesIds);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.CustomReportRuleCreationResult> CreateTemplatedOQRuleGroup(string token, int existing_rule_group_id, int module_id)
        {
            try
            {
                // This uses the overload without rule ids, and its web method name differs from
                // CreateTemplatedOQRuleGroupWithGivenRules.
                return RuleModuleAdmin.CreateTemplatedOQRuleGroup(token, existing_rule_group_id, module_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int CreateOQRuleModule(string token, string modulename, string description, bool isStack)
        {
            try
            {
                return RuleModuleAdmin.CreateOQRuleModule(token, modulename, description, isStack);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool DeleteOQRuleModule(string token, string moduleidentifier)
        {
            try
            {
                return RuleModuleAdmin.DeleteOQRuleModule(token, moduleidentifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetSettingsByIdentifier(string token, string ruleModuleIdentifier, List<Objects.Setting> settings)
        {
            try
            {
                // Unlike SetSettings, the list is passed on as received. Repeated names are
                // therefore not collapsed here, and what happens to them depends on
                // RuleModuleAdmin.
                RuleModuleAdmin.SetSettingsByIdentifier(token, ruleModuleIdentifier, settings);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void SetSettingByIdentifier(string token, string moduleIdentifier, Objects.Setting setting)
        {
            try
            {
                RuleModuleAdmin.SetSettingByIdentifier(token, moduleIdentifier, setting);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public List<Objects.Setting> ReadSettingsByIdentifier(string token, string ruleModuleIdentifier, List<string> settingNames)
        {
            try
            {
                // Unlike ReadSettings, this returns RuleModuleAdmin's Setting list directly, so no
                // key/value conversion happens here.
                return RuleModuleAdmin.ReadSettingsByIdentifier(token, ruleModuleIdentifier, settingNames);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string ReadSettingByIdentifier(string token, string moduleIdentifier, string name)
        {
            try
            {
                return RuleModuleAdmin.ReadSettingByIdentifier(token, moduleIdentifier, name);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool DeleteOQRuleGroup(string token, int[] rule_group_ids)
        {
            try
            {
                return RuleModuleAdmin.DeleteOQRuleGroup(token, rule_group_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool CreateOQRule(string token, Objects.Rule newoqrule, string actionidentifier, string subactionidentifier)
        {
            try
            {
                return RuleModuleAdmin.CreateOQRule(token, newoqrule, actionidentifier, subactionidentifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool DeleteOQRule(string token, int[] rule_ids)
        {
            try
            {
                return RuleModuleAdmin.DeleteOQRule(token, rule_ids);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public int CreateOQRuleGroup(string token, Objects.RuleGroup newoqrulegroup)
        {
            try
            {
                // This calls the RuleGroup overload of RuleModuleAdmin.CreateOQRuleGroup, which
                // the CreateOQRuleGroupTDS web method does not use.
                return RuleModuleAdmin.CreateOQRuleGroup(token, newoqrulegroup);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.CustomReportRuleCreationResult CreateTemplatedOQRule(string token, int existing_rule_id, int rule_group_id, int module_id)
        {
            try
            {
                return RuleModuleAdmin.CreateTemplatedOQRule(token, existing_rule_id, rule_group_id, module_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool UpdateOQAlgorithm(string token, string ruleidentifier, string newsqlscript)
        {
            try
            {
                return RuleModuleAdmin.UpdateOQAlgorithm(token, ruleidentifier, newsqlscript);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool UpdateOQRuleModule(string token, int module_id, string newname, string newdescription)
        {
            try
            {
                return RuleModuleAdmin.UpdateOQRuleModule(token, module_id, newname, newdescription);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool UpdateRuleModuleProduct(string token, int module_id, string newProduct)
        {
            try
            {
                // This is the three-argument overload of UpdateOQRuleModule, which takes the
                // product string. The UpdateOQRuleModule web method above uses the separate
                // four-argument overload for name and description.
                return RuleModuleAdmin.UpdateOQRuleModule(token, module_id, newProduct);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool UpdateOQRuleGroup(string token, int rule_group_id, string newidentifier, string newname, string newdescription)
        {
            try
            {
                return RuleModuleAdmin.UpdateOQRuleGroup(token, rule_group_id, newidentifier, newname, newdescription);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool UpdateOQRule(string token, int rule_id, Objects.Rule updatedoqrule, string updatedaction, string updatedsubaction)
        {
            try
            {
                return RuleModuleAdmin.UpdateOQRule(token, rule_id, updatedoqrule, updatedaction, updatedsubaction);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string SuggestedOQGroupIdentifier(string token, string proposedidentifier)
        {
            try
            {
                return RuleModuleAdmin.SuggestOQGroupIdentifier(token, proposedidentifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public string SuggestedOQRuleIdentifier(string token, string proposedidentifier)
        {
            try
            {
                return RuleModuleAdmin.SuggestOQRuleIdentifier(token, proposedidentifier);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public DataTable ExecuteOpenQuerySQL(string token, string sqltorun)
        {
            try
            {
                return RuleModuleAdmin.ExecuteOpenQuerySQL(token, sqltorun);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public bool SynchroniseModules(string token)
        {
            try
            {
                return RuleModuleAdmin.SynchroniseModules(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public void ReInitialiseRuleModuleManager(string token)
        {
            try
            {
                RuleModuleAdmin.ReInitialiseRuleModuleManager(token);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }

        [WebMethod]
        public Objects.RuleOSDependency[] GetOSRules(string token, int rule_module_id)
        {
            try
            {
                return RuleModuleAdmin.GetOSRules(token, rule_module_id);
            }
            catch (Exception err)
            {
                XMLExceptionWrapper.wrap_and_throw(err);
                throw;
            }
        }
    }
}
