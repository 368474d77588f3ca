/*
 * Builds the analysis targets and rule dependencies for an upgrade solution, both gathered from
 * the solution's current platforms and its target platform. GetAnalysisData first loads the
 * licensed target module ids into _targetModuleIds, then collects per-platform, OS and add-on
 * module targets, and finally checks each target against application states fetched in one batch.
 * GetDependencies reloads the cached modules, rules and customisations only when the customisation
 * hash changes, and every dependency method reads that cache. Dependency calls therefore need
 * GetDependencies to have loaded _rules and _customisations first, while the AppV and x64 target
 * methods need LoadTargetModuleIds to have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using Attribute = BriveTor.ASM.Common.WebServices.Attribute;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public class XenUpgradeAnalysisDataProvider : IAnalysisDataProvider
    {
        /// <summary>
        /// Maps a module identifier from GetTargetModuleIds to its licensed module id; identifiers
        /// with no licensed module are absent, which disables the matching add-on target.
        /// </summary>
        protected Dictionary<string, int> _targetModuleIds;

        /// <summary>
        /// Set only while AllTargetsAnalyzed runs and reset to null afterwards, so IsTargetAnalyzed
        /// works only inside that call.
        /// </summary>
        private Dictionary<int, List<ApplicationRuleModuleState>> _applicationStatesForModules;
        /// <summary>
        /// Customisation hash that the cached modules, groups, rules, customisations and attributes
        /// below were read for.
        /// </summary>
        private string _hash;
        private RuleModule[] _modules;
        private RuleGroup[] _groups;
        protected Rule[] _rules;
        private ReportCustomisation[] _customisations;
        private Attribute[] _attributes;

        AnalysisData IAnalysisDataProvider.GetAnalysisData(ISolution solution)
        {
            // Targets must be built first because building them loads _targetModuleIds, and their
            // module and application ids drive the state lookup.
            var targets = GetAllTargets(solution);
            var isAnalyzed = AllTargetsAnalyzed(targets);
            return new AnalysisData(targets, isAnalyzed);
        }

        /// <summary>
        /// Casts to SolutionConfig, so any other ISolution throws InvalidCastException. The
        /// per-platform targets come first, then the OS targets, then the additional ones.
        /// </summary>
        private List<IAnalysisModuleTargetInfo> GetAllTargets(ISolution solution)
        {
            LoadTargetModuleIds();

            var sol = (SolutionConfig)solution;
            var targets = new List<IAnalysisModuleTargetInfo>();

            var targetsForPlatforms = GetCustomReportTargetsForPlatforms(sol);
            var windowsTargetsForPlatforms = GetWindowsReportTargetsForPlatforms(sol);
            var additionalModuleTargets = AdditionalModuleTargets(solution);

            targets.AddRange(targetsForPlatforms);
            targets.AddRange(windowsTargetsForPlatforms);
            targets.AddRange(additionalModuleTargets);

            // Every target, whichever step produced it, is stamped with the solution's identifier
            // and name.
            targets.ForEach(m => m.Product = new ModuleProductInfo { Id = solution.Identifier, Name = solution.Name });

            return targets;
        }

        BriveTor.ASM.Common.Extensions.Analysis.DependenciesData IAnalysisDataProvider.GetDependencies(ISolution solution)
        {
            // The cache is reloaded only when the reported hash differs from the stored one; the
            // call receives _hash by ref together with all five cache arrays.
            var customisationHash = ModuleFacade.ModuleCustomisationHash();
            if (_hash != customisationHash)
            {
                ModuleFacade.ReadModulesGroupsRulesCustomisations(ref _hash, out _modules, out _groups, out _rules, out _customisations, out _attributes);
            }

            var dependencies = new List<ModuleInfo>();

            var sol = (SolutionConfig)solution;
            var targetDependenciesForPlatforms = GetCustomReportDependenciesForPlatforms(sol);
            var windowsTargetDependenciesForPlatforms = GetWindowsReportDependenciesForPlatforms(sol);
            var additionalModuleDependencies = AdditionalModuleDependencies(solution);

            dependencies.AddRange(targetDependenciesForPlatforms);
            dependencies.AddRange(windowsTargetDependenciesForPlatforms);
            dependencies.AddRange(additionalModuleDependencies);

            return new DependenciesData(dependencies);
        }

        private bool IsRuleRequired(Rule r, ISolution solution)
        {            
            if (r.RAG != (int)RAG.Amber && r.RAG != (int)RAG.Red)
            {
                return false;
            }

            var required = GetTargetModuleIds()
                .Contains(r.Identifier);

            required = required || true;

            return required;
        }
        
        protected static List<int> GetSelectedApplicationsForPlatforms(SolutionConfig solution, Func<SolutionPlatform, bool> platformPredicate)
        {
            // Application ids are merged across the matching platforms and deduplicated, so an
            // application on two platforms appears once.
            return solution.CurrentPlatforms
                .Where(platformPredicate)
                .SelectMany(p => p.Applications)
                .Distinct()
                .ToList();
        }
        
        /// <summary>
        /// Virtual so subclasses can supply other add-on targets; the x64 target is added before
        /// the AppV one, and each is skipped when its method returns null.
        /// </summary>
        protected virtual List<IAnalysisModuleTargetInfo> AdditionalModuleTargets(ISolution solution)
        {
            var targets = new List<IAnalysisModuleTargetInfo>();

            var appVTarget = GetAppVReportTargetForPlatforms((SolutionConfig)solution);
            var x64Target = Getx64ReportTargetForPlatforms((SolutionConfig)solution);

            if (x64Target != null) targets.Add(x64Target);
            if (appVTarget != null) targets.Add(appVTarget);

            return targets;
        }

        protected void LoadTargetModuleIds()
        {
            // The dictionary is rebuilt on each call, so modules that lose their licence drop out.
            _targetModuleIds = new Dictionary<string, int>();
            
            var licensedModules = ModuleFacade.GetLicensedModules();

            // Dictionary.Add throws on a duplicate key, so an override of GetTargetModuleIds must
            // not return the same identifier twice.
            foreach (var id in GetTargetModuleIds())
            {
                AddTargetModuleByIdentifier(id, licensedModules);
            }
        }
        
        protected virtual List<string> GetTargetModuleIds()
        {
            return new List<string> { "VirtualisationRuleModule", "x64BitModule" };
        }

        private static List<IAnalysisModuleTargetInfo> GetCustomReportTargetsForPlatforms(SolutionConfig solution)
        {
            var targets = new List<IAnalysisModuleTargetInfo>();

            foreach (var platform in solution.CurrentPlatforms)
            {
                // Each current platform gets its own target, holding all of its applications and
                // keyed by the rule module PlatformManager returns for the platform's identifier.
                var ruleModule = PlatformManager.GetPlatformModule(platform.Identifier);
                targets.Add(new AnalysisModuleTargetInfo { ApplicationIds = platform.Applications, ModuleId = ruleModule.Id });
            }

            return targets;
        }

        private static List<IAnalysisModuleTargetInfo> GetWindowsReportTargetsForPlatforms(SolutionConfig solution)
        {
            var targets = new List<IAnalysisModuleTargetInfo>();
            // Passed by ref, so whatever DesktopMigrationOS leaves in it carries into the next
            // platform's call.
            var xpToWin7 = false;

            foreach (var platform in solution.CurrentPlatforms)
            {
                // The test uses the target platform's OS, not the current platform's, so a server
                // target adds the target-OS module once for every current platform.
                if (Constants.ServerOs.Contains(solution.TargetPlatform.Image.OsFamilyName))
                {
                    targets.Add(new AnalysisModuleTargetInfo {
                        ApplicationIds = platform.Applications,
                        ModuleId = ModuleFacade.GetModuleByIdentifier(XenUpgrade.Common.OsHelper.GetModuleNameByOsName(solution.TargetPlatform.Image.OsFamilyName)).Id
                    });
                }

                var desktopMigrationOs = PlatformHelper.DesktopMigrationOS(platform, solution.TargetPlatform, ref xpToWin7);
                // A desktop migration target is added only for the desktop hosted model and only
                // when DesktopMigrationOS yields an OS.
                if (solution.TargetPlatform.UseDesktopHostedModel && desktopMigrationOs != null)
                {
                    targets.Add(new AnalysisModuleTargetInfo
                    {
                        ApplicationIds = platform.Applications,
                        ModuleId = ModuleFacade.GetModuleByIdentifier(XenUpgrade.Common.OsHelper.GetModuleNameByOsName(desktopMigrationOs)).Id
                    });
                }
            }

            // Targets sharing a module are merged: module 7 with apps [1,2] and module 7 with apps
            // [2,3] become one target, module 7 with apps [1,2,3].
            return targets
                .GroupBy(x => x.ModuleId)
                .Select(g => new AnalysisModuleTargetInfo
                {
                    ModuleId = g.Key,
                    ApplicationIds = g.SelectMany(m => m.ApplicationIds)
                    .Distinct()
                    .ToList()
                })
                .OfType<IAnalysisModuleTargetInfo>()
                .ToList();
        }

        private AnalysisModuleTargetInfo GetAppVReportTargetForPlatforms(SolutionConfig solution)
        {
            // Without a licensed VirtualisationRuleModule no AppV target is built.
            if (!_targetModuleIds.ContainsKey("VirtualisationRuleModule"))
                return null;

            // Selects applications from platforms without AppV when the target platform uses AppV.
            var applications = GetSelectedApplicationsForPlatforms(solution, p => p.AppV == false && solution.TargetPlatform.AppV);

            if (!applications.Any())
                return null;

            return new AnalysisModuleTargetInfo { ModuleId = _targetModuleIds["VirtualisationRuleModule"], ApplicationIds = applications };
        }

        private AnalysisModuleTargetInfo Getx64ReportTargetForPlatforms(SolutionConfig solution)
        {
            if (!_targetModuleIds.ContainsKey("x64BitModule"))
                return null;

            // Same as the AppV case: applications on non-x64 platforms when the target is x64.
            var applications = GetSelectedApplicationsForPlatforms(solution, p => p.X64 == false && solution.TargetPlatform.X64);

            if (!applications.Any())
                return null;

            return new AnalysisModuleTargetInfo { ModuleId = _targetModuleIds["x64BitModule"], ApplicationIds = applications };
        }

        private void AddTargetModuleByIdentifier(string identifier, List<RuleModule> licensedModules)
        {
            // Matching ignores case, but the key added below is the identifier as requested, which
            // is the exact key the AppV and x64 lookups use.
            var module = licensedModules.FirstOrDefault(m => m.Identifier.Equals(identifier, StringComparison.InvariantCultureIgnoreCase));

            if (module != null)
                _targetModuleIds.Add(identifier, module.Id);
        }

        private bool AllTargetsAnalyzed(List<IAnalysisModuleTargetInfo> targets)
        {
            var applicationIds = targets.SelectMany(t => t.ApplicationIds).Distinct().ToList();
            var moduleIds = targets.Select(t => t.ModuleId).ToList();
            // One batched request fetches states for all applications and modules; a null result
            // is treated as a load failure.
            var allApplicationStates = ApplicationFacade.GetApplicationStates(applicationIds, moduleIds);

            if (allApplicationStates == null)
                throw new Exception(Strings.ErrorLoadAppStates);

            // Only modules that have at least one state become keys, so a module with no states
            // fails IsTargetAnalyzed.
            _applicationStatesForModules = moduleIds
                .Where(m => allApplicationStates.Any(s => s.ModuleId == m))
                .ToDictionary(m => m, m => allApplicationStates.Where(a => a.ModuleId == m).ToList());

            // An empty target list counts as analysed, because All returns true on no elements.
            var allTargetsAnalyzed = targets.All(IsTargetAnalyzed);
            _applicationStatesForModules = null;

            return allTargetsAnalyzed;
        }

        private bool IsTargetAnalyzed(IAnalysisModuleTargetInfo target)
        {
            if (!(_applicationStatesForModules.ContainsKey(target.ModuleId)))
                return false;

            var ruleModuleAppStates = _applicationStatesForModules[target.ModuleId];

            // Every application of the target needs a state for this module, and the first such
            // state must be Analysed; an application with no state fails the target.
            var allAppsAnalyzed = target.ApplicationIds.All(a => ruleModuleAppStates.Any(s => s.ApplicationId == a) && ruleModuleAppStates.First(s => s.ApplicationId == a).State == ApplicationState.Analysed);

            return allAppsAnalyzed;
        }

        /// <summary>
        /// Virtual counterpart of AdditionalModuleTargets, keeping the same x64-then-AppV order.
        /// </summary>
        protected virtual List<ModuleInfo> AdditionalModuleDependencies(ISolution solution)
        {
            var modules = new List<ModuleInfo>();

            var appVDependencies = GetAppVReportDependenciesForPlatforms((SolutionConfig)solution);
            var x64Dependencies = Getx64ReportDependenciesForPlatforms((SolutionConfig)solution);

            if (x64Dependencies != null) modules.Add(x64Dependencies);
            if (appVDependencies != null) modules.Add(appVDependencies);

            return modules;
        }

        private ModuleInfo GetAppVReportDependenciesForPlatforms(SolutionConfig solution)
        {
            var moduleIdentifier = "VirtualisationRuleModule";
            // Returns null unless some current platform lacks AppV while the target uses it, the
            // same test the AppV target applies.
            if (!solution.CurrentPlatforms.Any(p => p.AppV == false && solution.TargetPlatform.AppV)) return null;

            var rules = new List<string>();
            // Candidate AppV rules come from the target OS family plus each desktop migration OS;
            // the hosted-model flag is not checked here.
            rules.AddRange(RuleModuleHelper.GetAppVRules(GetFamilyIdentifier(solution.TargetPlatform.Image.OsFamilyName)));

            var xpToWin7 = false;
            foreach (var platform in solution.CurrentPlatforms)
            {
                var desktopMigrationOs = PlatformHelper.DesktopMigrationOS(platform, solution.TargetPlatform, ref xpToWin7);
                if (desktopMigrationOs != null)
                    rules.AddRange(RuleModuleHelper.GetAppVRules(GetFamilyIdentifier(desktopMigrationOs)));
            }

            // Keeps only candidates that exist in the cached VirtualisationRuleModule rules and
            // are red or amber after customisation.
            rules = _rules.Where(r => r.ModuleIdentifier == moduleIdentifier && IsRedOrAmber(r) && rules.Contains(r.Identifier)).Select(r => r.Identifier).ToList();

            return new ModuleInfo(moduleIdentifier, rules);
        }

        private ModuleInfo Getx64ReportDependenciesForPlatforms(SolutionConfig solution)
        {
            var moduleIdentifier = "x64BitModule";
            if (!solution.CurrentPlatforms.Any(p => p.X64 == false && solution.TargetPlatform.X64)) return null;

            var rules = new List<string>();

            // The x64 dependency always carries an empty rule list.
            return new ModuleInfo(moduleIdentifier, rules);
        }

        private List<ModuleInfo> GetCustomReportDependenciesForPlatforms(SolutionConfig solution)
        {
            var modules = new List<ModuleInfo>();

            // One entry per platform, keyed by the platform identifier, each with no rules.
            foreach (var platform in solution.CurrentPlatforms)
            {
                var rules = new List<string>();
                modules.Add(new ModuleInfo(platform.Identifier, rules));
            }

            return modules;
        }

        private List<ModuleInfo> GetWindowsReportDependenciesForPlatforms(SolutionConfig solution)
        {
            var modules = new List<ModuleInfo>();
            var xpToWin7 = false;

            foreach (var currentPlatform in solution.CurrentPlatforms)
            {
                var targetClientOs = Constants.ClientOs.Contains(solution.TargetPlatform.Image.OsFamilyName);
                var targetServerOs = Constants.ServerOs.Contains(solution.TargetPlatform.Image.OsFamilyName);
                var platformClientOs = Constants.ClientOs.Contains(currentPlatform.Image.OsFamilyName);
                var platformServerOs = Constants.ServerOs.Contains(currentPlatform.Image.OsFamilyName);

                // The module is always the target OS's module; only same-class moves (client to
                // client, server to server) get rules.
                var moduleIdentifier = XenUpgrade.Common.OsHelper.GetModuleNameByOsName(solution.TargetPlatform.Image.OsFamilyName);
                var rules = new List<string>();

                // From server to server or from client to client
                if ((targetClientOs && platformClientOs) || (platformServerOs && targetServerOs))
                {
                    // Picks red or amber rules of that module whose PreImage matches the current
                    // platform's OS family identifier.
                    rules = _rules.Where(r => r.ModuleIdentifier == moduleIdentifier 
                    && IsRedOrAmber(r) && r.PreImage == GetFamilyIdentifier(currentPlatform.Image.OsFamilyName)).Select(r => r.Identifier).ToList();
                    modules.Add(new ModuleInfo(moduleIdentifier, rules));
                }

                // Adds the module again, with an empty list when the classes differ; the grouping
                // at the end merges repeated entries.
                modules.Add(new ModuleInfo(moduleIdentifier, rules));

                var desktopMigrationOs = PlatformHelper.DesktopMigrationOS(currentPlatform, solution.TargetPlatform, ref xpToWin7);
                if (solution.TargetPlatform.UseDesktopHostedModel && desktopMigrationOs != null)
                {
                    moduleIdentifier = XenUpgrade.Common.OsHelper.GetModuleNameByOsName(desktopMigrationOs);
                    // Rules are recomputed only for a client current platform; otherwise the list
                    // from the target-OS step is reused for this module.
                    if (platformClientOs)
                    {
                        rules = _rules.Where(r => r.ModuleIdentifier == moduleIdentifier && IsRedOrAmber(r) && r.PreImage == GetFamilyIdentifier(currentPlatform.Image.OsFamilyName)).Select(r => r.Identifier).ToList();
                    }
                    modules.Add(new ModuleInfo(moduleIdentifier, rules));
                }
            }

            // Entries sharing a module identifier are merged and their rule identifiers
            // deduplicated.
            return modules
                .GroupBy(x => x.ModuleIdentifier)
                .Select(g => new ModuleInfo(g.Key, g.SelectMany(m => m.Rules).Distinct().ToList()))
                .ToList();
        }

        protected string GetFamilyIdentifier(string osName)
        {
            // Single throws unless exactly one family entry's value contains osName; an unknown OS
            // name therefore throws instead of returning null.
            return Constants.OsFamilyIdentifierToOsName.Single(i => i.Value.Contains(osName)).Key.ToString();
        }

        protected bool IsRedOrAmber(Rule rule)
        {
            // Searches across all customisations; SingleOrDefault throws if one rule identifier is
            // customised more than once.
            var ruleCustomisation = _customisations
                .SelectMany(x => x.RuleCustomisations)
                .SingleOrDefault(x => x.RuleIdentifier == rule.Identifier);
            
            // A customisation's RAG overrides the rule's own, so an amber rule customised to green
            // is excluded.
            if (ruleCustomisation == null)
            {
                return rule.RAG == (int)RAG.Amber || rule.RAG == (int)RAG.Red;
            }
            else
            {
                return ruleCustomisation.RAG == (int)RAG.Amber || ruleCustomisation.RAG == (int)RAG.Red;
            }
        }
    }
}
