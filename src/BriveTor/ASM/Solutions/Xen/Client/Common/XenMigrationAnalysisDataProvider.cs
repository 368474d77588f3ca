/*
 * Extends the Xen upgrade analysis setup with a XenAppRuleModule for solutions that move non-Xen
 * current platforms onto a Xen target. Each override starts from the base result and appends to
 * it: the module id joins the target module ids, a target entry lists the applications on
 * qualifying platforms, and a dependency entry lists the rules to enable. An entry is left out
 * whenever its helper returns null.
 */
using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common;


namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public class XenMigrationAnalysisDataProvider : XenUpgradeAnalysisDataProvider
    {
        protected override List<IAnalysisModuleTargetInfo> AdditionalModuleTargets(ISolution solution)
        {
            List<IAnalysisModuleTargetInfo> moduleTargets = new List<IAnalysisModuleTargetInfo>();
            moduleTargets.AddRange(base.AdditionalModuleTargets(solution));

             // The cast throws InvalidCastException if the solution is not a SolutionConfig.
             var xenTarget = GetXenHostedReportTargetForPlatforms((SolutionConfig)solution);
             if (xenTarget != null)
                 moduleTargets.Add(xenTarget);

             return moduleTargets;
        }
        protected override List<ModuleInfo> AdditionalModuleDependencies(ISolution solution)
        {
            List<ModuleInfo> moduleDependencies = new List<ModuleInfo>();
            moduleDependencies.AddRange(base.AdditionalModuleDependencies(solution));

            var xenDependency = GetXenHostedReportDependenciesForPlatforms((SolutionConfig)solution);
            if (xenDependency != null)
            {
                moduleDependencies.Add(xenDependency); 
            }
              
            return moduleDependencies;
        }
           private AnalysisModuleTargetInfo GetXenHostedReportTargetForPlatforms(SolutionConfig solution)
           {
               // Without a registered id for this module there is nothing to target.
               if (!_targetModuleIds.ContainsKey("XenAppRuleModule")) return null;
               // A platform qualifies when it is not Xen while the target is; a non-Xen target
               // qualifies none.
               var applicationIdsForXen = GetSelectedApplicationsForPlatforms(solution, p => !p.Xen && solution.TargetPlatform.Xen);

               if (!applicationIdsForXen.Any())
                   return null;
               return new AnalysisModuleTargetInfo()
               {
                   ModuleId = _targetModuleIds["XenAppRuleModule"],
                   ApplicationIds = applicationIdsForXen
               }; 
           }

           private ModuleInfo GetXenHostedReportDependenciesForPlatforms(SolutionConfig solution)
           {
               const string moduleId = "XenAppRuleModule";
               var enabledRulePage = new List<string>();
               // Same gate as the target entry: no rules unless some current platform is non-Xen
               // and the target is Xen.
               if (!solution.CurrentPlatforms.Any(p => !p.Xen && solution.TargetPlatform.Xen))
                   return null;

               //Get Target OS Rules
               enabledRulePage.AddRange(RuleModuleHelper.GetXenAppRules( (GetFamilyIdentifier(solution.TargetPlatform.Image.OsFamilyName))));

               //Get Existing OS instances rules
               foreach (SolutionPlatform platform in solution.CurrentPlatforms)
               {
                   bool isCompatible = true;
                   // The helper picks the OS whose rules apply for this platform; null adds no OS
                   // rules, and the flag it sets by ref is not read.
                   string os = PlatformHelper.DesktopMigrationOS(platform, solution.TargetPlatform, ref isCompatible);
                   if (os != null)
                       enabledRulePage.AddRange(RuleModuleHelper.GetXenAppRules(GetFamilyIdentifier(os)));

               }
               //Get Non-OS rules
               enabledRulePage.AddRange(RuleModuleHelper.GetNonOsRelatedXenAppRules());

               // Rules run target OS, then each platform's OS, then non-OS rules.
               return new ModuleInfo(moduleId, enabledRulePage);
           }

        protected override List<string> GetTargetModuleIds()
        {
            List<string> list = base.GetTargetModuleIds();
            list.Add("XenAppRuleModule");
            return list;
        }
    }
}
