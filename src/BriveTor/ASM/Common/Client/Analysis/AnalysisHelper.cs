/*
 * Static helper that keeps one cached snapshot of modules, groups, rules and licensed active
 * modules read through ModuleFacade, and derives progress, elapsed time and per-module rule lists.
 * The cache is filled either by Prepare or lazily by the first query through RuleDataLoaded.
 * ReadRuleData runs under a lock and replaces the whole snapshot in one assignment. Queries return
 * null when no module list is available.
 */
using BriveTor.ASM.Common.WebServices;
using System;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Common.Client.Analysis
{
    public static class AnalysisHelper
    {
        /// <summary>
        /// Serializes concurrent reloads so two threads never fetch and assign at the same time.
        /// </summary>
        private static object readRuleDataSync = new object();

        private class RuleData
        {
            public List<Rule> Rules { get; set; }

            public List<RuleGroup> Groups { get; set; }

            public List<RuleModule> Modules { get; set; }

            public List<RuleModule> ActiveModules { get; set; }
        }

        /// <summary>
        /// Null until the first successful read; each read swaps in a new object rather than
        /// editing the lists in place.
        /// </summary>
        private static RuleData data;

        #region Public

        public static void Prepare()
        {
            ReadRuleData();
        }

        public static int GetProgressValueFromProcessingTask(ProcessingTask task)
        {
            var progress = Convert.ToInt32(task.Progress);
            if (task.Status == StatusEnum.COMPLETED)
            {
                progress = 100;
            }
            else if (task.Status == StatusEnum.RUNNING && progress > 95)
            {
                progress = 95;
            }
            // Worked values: COMPLETED gives 100, RUNNING at 98 gives 95, and 0 or anything above
            // 100 gives 1, so a bar is never shown empty.
            return progress != 0 && progress <= 100 ? progress : 1;
        }

        public static TimeSpan GetElapsedTimeFromTask(ProcessingTask task, ref TimeSpan localTimeDifferenceWithServer)
        {
            var elapsedTime = DateTime.UtcNow - task.DateStarted;
            // The ref offset tracks the smallest elapsed time seen, so a server clock ahead of the
            // local one never yields a negative span: with an offset of 5s and 3s elapsed, the
            // offset drops to 3s and 0 is returned; a later 10s then returns 7s.
            if (elapsedTime < localTimeDifferenceWithServer)
            {
                localTimeDifferenceWithServer = elapsedTime;
            }
            return new TimeSpan((elapsedTime - localTimeDifferenceWithServer).Ticks);
        }

        public static Dictionary<int, List<Rule>> GetActiveRulesForModules(List<int> moduleIds)
        {
            if (RuleDataLoaded())
            {
                // Keeps a rule only if it is active and its group is active; First throws if a
                // rule's group identifier matches no loaded group, and ToDictionary throws on
                // duplicate module ids.
                return data.Modules.Where(m => moduleIds.Contains(m.Id))
                                        .ToDictionary(
                                            m => m.Id, 
                                            m => data.Rules.Where(r => r.ModuleIdentifier == m.Identifier && r.Active && data.Groups.Where(g => g.Identifier == r.GroupIdentifier).Select(g => g.Active).First())
                                                           .ToList());
            }            
            return null;
        }

        public static Dictionary<int, string> GetModuleNames(List<int> moduleIds)
        {
            if (RuleDataLoaded())
            {
                return data.Modules.Where(m => moduleIds.Contains(m.Id))
                                    .ToDictionary(m => m.Id, m => m.Name);
            }
            return null;
        }

        public static List<RuleModule> GetActiveModules()
        {
            if (RuleDataLoaded())
            {
                return data.ActiveModules;
            }
            return null;
        }   

        #endregion

        #region Private

        private static void ReadRuleData()
        {
            lock (readRuleDataSync)
            {
                Rule[] rules;
                RuleModule[] modules;
                var version = (string)null;
                RuleGroup[] groups;
                ReportCustomisation[] customisations;
                WebServices.Attribute[] attributes;
                // Version is passed in as null and the facade fills the out arrays; customisations
                // and attributes are read but not kept.
                ModuleFacade.ReadModulesGroupsRulesCustomisations(ref version, out modules, out groups, out rules, out customisations, out attributes);

                data = new RuleData
                {
                    Rules = rules.ToList(),
                    Groups = groups.ToList(),
                    Modules = modules.ToList(),
                    ActiveModules = ModuleFacade.GetLicensedActiveModules(false)
                };

            }
        }

        private static bool RuleDataLoaded()
        {
            if (data == null)
            {
                // An exception from the read reaches the caller and leaves the previous cache
                // unchanged.
                ReadRuleData();
            }
            return data != null && data.Modules != null;
        }

        #endregion
    }
}
