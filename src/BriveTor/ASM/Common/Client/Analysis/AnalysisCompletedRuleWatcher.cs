/*
 * Tracks rule completion for one analysis task across a chosen set of rule modules. The
 * constructor loads each requested module's name, identifier and active rules once. Each
 * GetCurrentCompletedRuleStatus call then re-fetches the task's completed rules and counts them
 * per module. Counts are keyed by module name, and completed rules are matched to a module through
 * its identifier string.
 */
using BriveTor.ASM.Common.WebServices;
using System.Collections.Generic;
using System;
using System.Linq;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Common.Client.Analysis
{
    internal class AnalysisCompletedRuleWatcher
    {
        private readonly int taskId;
        private Dictionary<int, string> analysisModules;     
        private Dictionary<int, string> analysisModuleIdentifiers;
        private Dictionary<int, List<Rule>> activeRules;     
        private List<TaskRule> completedRules;

        internal AnalysisCompletedRuleWatcher(int taskId, List<int> analysisTaskModuleIds)
        {
            if (analysisTaskModuleIds == null || !analysisTaskModuleIds.Any())
            {
                throw new ArgumentException("Module(s) must be specified");
            }
            // Empty maps are set first, so if the module read below returns null, the status
            // reports empty count maps instead of failing.
            analysisModules = new Dictionary<int, string>();
            analysisModuleIdentifiers = new Dictionary<int, string>();
            activeRules = new Dictionary<int, List<Rule>>();
            completedRules = new List<TaskRule>();
            this.taskId = taskId;
            LoadAnalysisRuleModuleInfo(analysisTaskModuleIds);
        }

        public AnalysisCompletedRuleStatus GetCurrentCompletedRuleStatus()
        {
            UpdateCompletedRules();
            var rawModuleCounts = new Dictionary<string, int>();
            var rawModuleCompletedCounts = new Dictionary<string, int>();
            foreach (var module in analysisModules)
            {
                var moduleRuleCount = GetRuleCountForModule(module.Key);
                var completeRuleCount = GetCompletedRuleCountForModule(module.Key);
                // Keyed by name, so two module ids sharing a name keep only the last one's counts.
                rawModuleCounts[module.Value] = moduleRuleCount;
                rawModuleCompletedCounts[module.Value] = completeRuleCount;
            }

            return new AnalysisCompletedRuleStatus
            {
                ActiveRuleCount = rawModuleCounts,
                CompletedRuleCount = rawModuleCompletedCounts,
                CompletedRules = completedRules
            };
        }

        private int GetRuleCountForModule(int moduleId)
        {
            if (!activeRules.ContainsKey(moduleId))
            {
                return 0;
            }
            return activeRules[moduleId].Count();
        }

        private int GetCompletedRuleCountForModule(int moduleId)
        {
            if (!analysisModuleIdentifiers.ContainsKey(moduleId))
            {
                return 0;
            }
            // For example, if module 7 maps to identifier X and three completed rules carry X,
            // this returns 3. An id missing from the map gives 0.
            return completedRules.Where(cr => cr.ModuleIdentifier == analysisModuleIdentifiers[moduleId]).Count();
        }


        private void UpdateCompletedRules()
        {
            var freshCompletedRules = RuleFacade.RetrieveCompletedRules(taskId);
            // A null result becomes an empty list. Each call replaces the list, so earlier status
            // objects keep the list they were given.
            completedRules = freshCompletedRules != null ? freshCompletedRules.ToList() : new List<TaskRule>();
        }

        private void LoadAnalysisRuleModuleInfo(List<int> moduleIds)
        {
            Rule[] rules;
            RuleModule[] modules;
            var version = (string)null;
            RuleGroup[] groups;
            ReportCustomisation[] customisations;
            WebServices.Attribute[] attributes;
            // Only the modules output is used here, and version goes in as null.
            ModuleFacade.ReadModulesGroupsRulesCustomisations(ref version, out modules, out groups, out rules, out customisations, out attributes);
            if (modules != null)
            {
                analysisModules = AnalysisHelper.GetModuleNames(moduleIds);
                // Limited to the requested ids. ToDictionary throws if the module array holds the
                // same id twice.
                analysisModuleIdentifiers = modules.Where(m => moduleIds.Contains(m.Id)).ToDictionary(m => m.Id, m => m.Identifier);
                activeRules = AnalysisHelper.GetActiveRulesForModules(moduleIds);
            }
        }

    }
}
