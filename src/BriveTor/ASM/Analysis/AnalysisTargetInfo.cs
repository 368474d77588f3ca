/*
 * Holds one analysis request, either as per-module target entries (ModuleTargetInfos) or as flat
 * Modules, Applications and Guids lists. Every method checks AnyTargetModules first and uses the
 * target entries whenever any exist, otherwise the flat lists. Selection is set with
 * SetSelectedModules before GenerateAnalysisTasks, which turns the request into analysis tasks.
 * GetAllSelectedApplications feeds GetDetailsForTargetModules, and the product helpers copy or
 * collect product names from the target entries.
 */
using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Import;
using BriveTor.ASM.Modules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriveTor.ASM.Analysis
{
    public class AnalysisTargetInfo
    {
        public List<int> Modules { get; set; }
        public List<int> Applications { get; set; }
        public List<string> Guids { get; set; }

        public ModuleType ModuleType { get; set; }

        public bool AnalyseSelectedApps { get; set; }
        public bool ForceReanalysis { get; set; }

        public List<IAnalysisModuleTargetInfo> ModuleTargetInfos { get; set; }

        /// <summary>
        /// With target entries this returns every entry's module id, selected or not; otherwise it
        /// returns Modules, which may be null.
        /// </summary>
        public List<int> GetAnalysisModuleIds()
        {
            if (AnyTargetModules())
            {
                return ModuleTargetInfos.Select(m => m.ModuleId).ToList();
            }

            return Modules;
        }

        public bool AnySelectedModules()
        {
            if (AnyTargetModules())
            {
                return ModuleTargetInfos.Any(m => m.IsSelected);
            }

            return Modules != null && Modules.Any();
        }

        public bool AnyApplications()
        {
            if (AnyTargetModules())
            {
                return ModuleTargetInfos.Where(m => m.ApplicationIds != null).SelectMany(m => m.ApplicationIds).Any();
            }

            // Since && binds tighter than ||, this is true when either Applications or Guids has
            // an element.
            return Applications != null && Applications.Any() || (Guids != null && Guids.Any());
        }

        public bool AnyTargetModules()
        {
            return ModuleTargetInfos != null && ModuleTargetInfos.Any();
        }

        public void SetSelectedModules(List<int> moduleIds)
        {
            // A null or empty list is a no-op, so any earlier selection stays in place.
            if (moduleIds == null || !moduleIds.Any())
            {
                return;
            }

            if (AnyTargetModules())
            {
                // Clearing every flag first makes the call replace the selection rather than add
                // to it; ids with no matching entry are ignored.
                ModuleTargetInfos.ForEach(m => m.IsSelected = false);
                var selectedModules = ModuleTargetInfos.Where(m => moduleIds.Contains(m.ModuleId)).ToList();
                selectedModules.ForEach(m => m.IsSelected = true);

                return;
            }

            Modules = moduleIds;
        }

        public List<AnalysisTask> GenerateAnalysisTasks()
        {
            if (AnyTargetModules())
            {
                // Each selected entry becomes its own single-module task, and Guids are not
                // carried. For example, entry 3 (selected, apps [1,2]) and entry 5 (not selected)
                // yield one task with Modules [3] and Applications [1,2].
                return ModuleTargetInfos.Where(m => m.IsSelected).Select(m => new AnalysisTask()
                {
                    Modules = new List<int>() {m.ModuleId},
                    Applications = m.ApplicationIds
                }).ToList();
            }

            // Without target entries, everything is bundled into a single task.
            return new List<AnalysisTask>()
            {
                new AnalysisTask()
                {
                    Modules = Modules,
                    Applications = Applications,
                    Guids = Guids
                }
            };
        }

        public Dictionary<int, string> GetDetailsForTargetModules(List<RuleModule> loadedRuleModules)
        {
            var appIds = GetAllSelectedApplications();
            if (appIds == null)
            {
                return new Dictionary<int, string>();
            }

            var detailsBuilder = new ModuleDetailsInfoBuilder(loadedRuleModules, appIds);

            if (AnyTargetModules())
            {
                // This covers unselected entries too, and ToDictionary throws if two entries share
                // a ModuleId.
                return ModuleTargetInfos.ToDictionary(m => m.ModuleId, detailsBuilder.GetApplicationOsInfoFromModuleTarget);
            }

            return Modules.ToDictionary(id => id, id => detailsBuilder.GetApplicationsOsInfoByModuleId(id, Applications, Guids));
        }

        public void ApplyModuleTargetProducts(List<RuleModule> ruleModules)
        {
            if (!AnyTargetModules())
            {
                return;
            }

            foreach (var ruleModule in ruleModules)
            {
                // The first entry for the module that has a non-empty product name wins; later
                // matches are ignored.
                var moduleTarget = ModuleTargetInfos.FirstOrDefault(mt => mt.ModuleId == ruleModule.Id && !string.IsNullOrEmpty(mt.Product.Name));
                if (moduleTarget != null)
                {
                    ruleModule.ProductName = moduleTarget.Product.Name;
                }
            }
        }

        public List<IModuleProductInfo> GetModuleTargetProducts()
        {
            if (!AnyTargetModules())
            {
                return Enumerable.Empty<IModuleProductInfo>().ToList();
            }

            // Products are deduplicated by Id, keeping the first occurrence in list order.
            return ModuleTargetInfos.Where(m => !string.IsNullOrEmpty(m.Product.Name)).GroupBy(m => m.Product.Id).Select(g => g.First().Product).ToList();
        }

        public List<int> GetAllSelectedApplications()
        {
            // Target entries give the distinct union of their application ids. Otherwise
            // Applications is used when set, falling back to ids converted from Guids.
            return AnyTargetModules()
                ? ModuleTargetInfos.Where(m => m.ApplicationIds != null).SelectMany(m => m.ApplicationIds).Distinct().ToList()
                : Applications ?? ApplicationFacade.ConvertGUIDListToApplicationSids(Guids).ToList();
        }
    }
}
