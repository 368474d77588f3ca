using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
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
        [WebMethod]
        public List<Objects.RuleModule> Read(string token, List<int> rule_module_ids)
        {
            return RuleModuleAdmin.Read(token, rule_module_ids);
        }

        [WebMethod]
        public Objects.RuleModule GetModuleByIdentifier(string token, string moduleIdentifier)
        {
            return RuleModuleAdmin.GetModuleByIdentifer(token, moduleIdentifier);
        }

        [WebMethod]
        public List<Objects.Threshold> ReadComplexityThresholds(string token, int rule_module_id)
        {
            return RuleModuleAdmin.ReadComplexityThresholds(token, rule_module_id);
        }

        [WebMethod]
        public List<Objects.Threshold> UpdateComplexityThresholds(string token, int rule_module_id, List<Objects.Threshold> thresholds)
        {
            return RuleModuleAdmin.SynchroniseComplexityThresholds(token, rule_module_id, thresholds);
        }

        [WebMethod]
        public List<Objects.RuleGroup> ReadRuleGroups(string token, int rule_module_id)
        {
            return RuleModuleAdmin.ReadRuleGroups(token, rule_module_id);
        }

        [WebMethod]
        public List<Objects.RuleCustomisation> ReadRuleCustomisations(string token, int rule_module_id)
        {
            return RuleModuleAdmin.ReadRuleCustomisations(token, rule_module_id);
        }

        [WebMethod]
        public List<Objects.Rule> ReadRuleGroupRules(string token, int rule_module_id, string rule_group_identifier)
        {
            return RuleModuleAdmin.ReadRuleGroupRules(token, rule_module_id, rule_group_identifier);
        }

        [WebMethod]
        public DashboardReports GetReportAnalysisStates(string token)
        {
            return RuleModuleAdmin.GetReportAnalysisStates(token);
        }

        [WebMethod]
        public List<Objects.ModuleOSDependancyItem> ReadModuleOSFamilies(string token)
        {
            return RuleModuleAdmin.GetModuleOSDependancies(token);
        }

        [WebMethod]
        public List<Objects.TaskRule> RetrieveCompletedRules(string token, int task_id)
        {
            return RuleModuleAdmin.RetrieveCompletedRules(token, task_id);
        }

        [WebMethod]
        public void UpdateRuleModules(string token, List<Objects.RuleModule> entities)
        {
            RuleModuleAdmin.UpdateRuleModules(token, entities);
        }

        [WebMethod]
        public void UpdateRules(string token, int rule_module_id, List<Objects.Rule> entities)
        {
            RuleModuleAdmin.UpdateRules(token, rule_module_id, entities);
        }

        [WebMethod]
        public void UpdateRuleGroups(string token, int rule_module_id, List<Objects.RuleGroup> entities)
        {
            RuleModuleAdmin.UpdateRuleGroups(token, rule_module_id, entities);
        }

        [WebMethod]
        public string Hash(string token)
        {
            return RuleModuleAdmin.Hash(token);
        }

        [WebMethod]
        [return: XmlArray("bolo_modules")]
        public List<Objects.RuleModule> ReadModulesGroupsRulesCustomisations(string token, ref string hash, out List<Objects.RuleGroup> bolo_groups, out List<Objects.Rule> bolo_rules, out List<Objects.ReportCustomisation> bolo_customisations, out List<Objects.Attribute> bolo_attributes)
        {
            List<Objects.RuleModule> modules;
            RuleModuleAdmin.ReadModulesGroupsRulesCustomisations(token, ref hash, out modules, out bolo_groups, out bolo_rules, out bolo_customisations, out bolo_attributes);
            return modules;
        }

        [WebMethod]
        public string ModuleCustomisationHash(string token)
        {
            return RuleModuleAdmin.ModuleCustomisationHash(token);
        }

        [WebMethod]
        public List<Objects.ApplicationComplexity> ReadModuleThresholdApplicationComplexities(string token, int module_id, ref List<Objects.Threshold> thresholds, string app_ids)
        {
            return RuleModuleAdmin.ReadModuleThresholdApplicationComplexities(token, module_id, ref thresholds, app_ids);
        }

        [WebMethod]
        public List<Objects.ApplicationComplexity> ReadModuleApplicationComplexities(string token, int module_id, string app_ids)
        {
            return RuleModuleAdmin.ReadModuleApplicationComplexities(token, module_id, app_ids);
        }

        [WebMethod]
        public List<Objects.Setting> ReadSettings(string token, int module_id, List<string> names)
        {
            List<Objects.Setting> settings = new List<Objects.Setting>();
            foreach (KeyValuePair<string, string> setting in RuleModuleAdmin.ReadSettings(token, module_id, names))
            {
                settings.Add(new Objects.Setting(setting.Key, setting.Value));
            }
            return settings;
        }

        [WebMethod]
        public void SetSettings(string token, int module_id, List<Objects.Setting> settings)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (Objects.Setting setting in settings)
            {
                values[setting.Name] = setting.Value;
            }
            RuleModuleAdmin.SetSettings(token, module_id, values);
        }

        [WebMethod]
        public void DeleteSettings(string token, int module_id, List<string> names)
        {
            RuleModuleAdmin.DeleteSettings(token, module_id, names);
        }

        [WebMethod]
        public XmlNode ExportXml(string token, List<int> module_ids, Objects.RuleModule.SerializationFlagsEnum flags, string[] calc_property_names)
        {
            return RuleModuleAdmin.ExportXml(token, module_ids, flags, calc_property_names).DocumentElement;
        }

        [WebMethod]
        public void ImportXml(string token, List<int> module_ids, XmlNode xml, Objects.RuleModule.SerializationFlagsEnum flags)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.ImportNode(xml, true));
            RuleModuleAdmin.ImportXml(token, module_ids, document, flags);
        }

        [WebMethod]
        public RuleModuleDataSet RetrieveRuleModuleDataTable(string token)
        {
            return RuleModuleAdmin.ReadModuleDataSet(token);
        }

        [WebMethod]
        public bool UpdateRuleModuleDataTable(string token, RuleModuleDataSet updateDataSet)
        {
            return RuleModuleAdmin.UpdateRuleModuleDataSet(token, updateDataSet);
        }

        [WebMethod]
        public int CreateOQRuleGroupTDS(string token, RuleModuleDataSet groupDataSet)
        {
            return RuleModuleAdmin.CreateOQRuleGroup(token, groupDataSet);
        }

        [WebMethod]
        public void ApplyOpenQueryChanges(string token)
        {
            RuleModuleAdmin.ApplyOpenQueryChanges(token);
        }

        [WebMethod]
        public List<Objects.CustomReportRuleCreationResult> CreateTemplatedOQRuleGroupWithGivenRules(string token, int existing_rule_group_id, int module_id, List<int> rulesIds)
        {
            return RuleModuleAdmin.CreateTemplatedOQRuleGroup(token, existing_rule_group_id, module_id, rulesIds);
        }

        [WebMethod]
        public List<Objects.CustomReportRuleCreationResult> CreateTemplatedOQRuleGroup(string token, int existing_rule_group_id, int module_id)
        {
            return RuleModuleAdmin.CreateTemplatedOQRuleGroup(token, existing_rule_group_id, module_id);
        }

        [WebMethod]
        public int CreateOQRuleModule(string token, string modulename, string description, bool isStack)
        {
            return RuleModuleAdmin.CreateOQRuleModule(token, modulename, description, isStack);
        }

        [WebMethod]
        public bool DeleteOQRuleModule(string token, string moduleidentifier)
        {
            return RuleModuleAdmin.DeleteOQRuleModule(token, moduleidentifier);
        }

        [WebMethod]
        public void SetSettingsByIdentifier(string token, string ruleModuleIdentifier, List<Objects.Setting> settings)
        {
            RuleModuleAdmin.SetSettingsByIdentifier(token, ruleModuleIdentifier, settings);
        }

        [WebMethod]
        public void SetSettingByIdentifier(string token, string moduleIdentifier, Objects.Setting setting)
        {
            RuleModuleAdmin.SetSettingByIdentifier(token, moduleIdentifier, setting);
        }

        [WebMethod]
        public List<Objects.Setting> ReadSettingsByIdentifier(string token, string ruleModuleIdentifier, List<string> settingNames)
        {
            return RuleModuleAdmin.ReadSettingsByIdentifier(token, ruleModuleIdentifier, settingNames);
        }

        [WebMethod]
        public string ReadSettingByIdentifier(string token, string moduleIdentifier, string name)
        {
            return RuleModuleAdmin.ReadSettingByIdentifier(token, moduleIdentifier, name);
        }

        [WebMethod]
        public bool DeleteOQRuleGroup(string token, int[] rule_group_ids)
        {
            return RuleModuleAdmin.DeleteOQRuleGroup(token, rule_group_ids);
        }

        [WebMethod]
        public bool CreateOQRule(string token, Objects.Rule newoqrule, string actionidentifier, string subactionidentifier)
        {
            return RuleModuleAdmin.CreateOQRule(token, newoqrule, actionidentifier, subactionidentifier);
        }

        [WebMethod]
        public bool DeleteOQRule(string token, int[] rule_ids)
        {
            return RuleModuleAdmin.DeleteOQRule(token, rule_ids);
        }

        [WebMethod]
        public int CreateOQRuleGroup(string token, Objects.RuleGroup newoqrulegroup)
        {
            return RuleModuleAdmin.CreateOQRuleGroup(token, newoqrulegroup);
        }

        [WebMethod]
        public Objects.CustomReportRuleCreationResult CreateTemplatedOQRule(string token, int existing_rule_id, int rule_group_id, int module_id)
        {
            return RuleModuleAdmin.CreateTemplatedOQRule(token, existing_rule_id, rule_group_id, module_id);
        }

        [WebMethod]
        public bool UpdateOQAlgorithm(string token, string ruleidentifier, string newsqlscript)
        {
            return RuleModuleAdmin.UpdateOQAlgorithm(token, ruleidentifier, newsqlscript);
        }

        [WebMethod]
        public bool UpdateOQRuleModule(string token, int module_id, string newname, string newdescription)
        {
            return RuleModuleAdmin.UpdateOQRuleModule(token, module_id, newname, newdescription);
        }

        [WebMethod]
        public bool UpdateRuleModuleProduct(string token, int module_id, string newProduct)
        {
            return RuleModuleAdmin.UpdateOQRuleModule(token, module_id, newProduct);
        }

        [WebMethod]
        public bool UpdateOQRuleGroup(string token, int rule_group_id, string newidentifier, string newname, string newdescription)
        {
            return RuleModuleAdmin.UpdateOQRuleGroup(token, rule_group_id, newidentifier, newname, newdescription);
        }

        [WebMethod]
        public bool UpdateOQRule(string token, int rule_id, Objects.Rule updatedoqrule, string updatedaction, string updatedsubaction)
        {
            return RuleModuleAdmin.UpdateOQRule(token, rule_id, updatedoqrule, updatedaction, updatedsubaction);
        }

        [WebMethod]
        public string SuggestedOQGroupIdentifier(string token, string proposedidentifier)
        {
            return RuleModuleAdmin.SuggestOQGroupIdentifier(token, proposedidentifier);
        }

        [WebMethod]
        public string SuggestedOQRuleIdentifier(string token, string proposedidentifier)
        {
            return RuleModuleAdmin.SuggestOQRuleIdentifier(token, proposedidentifier);
        }

        [WebMethod]
        public DataTable ExecuteOpenQuerySQL(string token, string sqltorun)
        {
            return RuleModuleAdmin.ExecuteOpenQuerySQL(token, sqltorun);
        }

        [WebMethod]
        public bool SynchroniseModules(string token)
        {
            return RuleModuleAdmin.SynchroniseModules(token);
        }

        [WebMethod]
        public void ReInitialiseRuleModuleManager(string token)
        {
            RuleModuleAdmin.ReInitialiseRuleModuleManager(token);
        }

        [WebMethod]
        public Objects.RuleOSDependency[] GetOSRules(string token, int rule_module_id)
        {
            return RuleModuleAdmin.GetOSRules(token, rule_module_id);
        }
    }
}
