/*
 * Manages rule-module platforms for an upgrade solution: it creates, saves, renames and deletes
 * them through ModuleFacade and RuleFacade, and picks which rules of a target OS module apply to a
 * source platform. ProcessOsModules finds the target module from the post platform's OS family and
 * narrows its rules with the static per-upgrade-path identifier lists. It then drops rules that
 * are green or customised to green, and rules tied to another pre-image. ComputeCreationEffort
 * totals such selections for progress reporting. BuildCustomReport creates a module for a
 * platform, saves its settings, and deletes the module again if a later step throws.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using System.Linq;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public class PlatformManager
    {



        /// <summary>
        /// Rule identifiers returned by PreFilterDesktopRules for a WINVISTA source with Win7Module
        /// as target.
        /// </summary>
        static List<String> fromVistaToWin7 = new List<string>{
"W7_APPINIT_001",
"W7_APPINIT_002",
"DOTNET7_001" ,
"DOTNET7_002",
"W7_GLOB_CACLS",
"W7_GLOB_HCP_CA_001",
"W7_GLOB_HCP_DRLOC_001",
"W7_GLOB_HCP_FILE_001",
"W7_GLOB_HCP_INI_001",
"W7_GLOB_HCP_PROP_001",
"W7_GLOB_ICACLS",
"W7_GLOB_LOCK",
"W7_GLOB_SETACL",
"W7_MSAGENT_001",
"W7_MSI_DEPLOY_001",
"W7_MSI_DEPLOY_002",
"W7_MSI_DEPLOY_003",
"W7_MSI_DEPLOY_004",
"W7_MSI_DEPLOY_005",
"W7_MSI_DEPLOY_006",
"W7_MSI_DEPLOY_007",
"W7_MSI_DEPLOY_008",
"W7_MSMQ_001",
"OBS7_WINVISTA_001",
"OBS7_WINVISTA_002",
"OBS7_WINVISTA_003",
"OBS7_WINVISTA_004",
"W7_OE_001",
"W7_OE_002",
"W7_OE_003",
"W7_OFF_CONTENT_001",
"W7_OFF_PLGN_001",
"W7_OFF_PLGN_002",
"W7_OFF_PLGN_003",
"W7_OFF_PLGN_004",
"W7_OFF_PLGN_005",
"W7_OFF_PLGN_006",
"W7_OFF_CONTENT_001",
"W7_WSK_001" };

        /// <summary>
        /// Rules for a WIN7 source with a Win8Module target; they are also unioned into the
        /// WINVISTA to Win8Module selection.
        /// </summary>
        static List<String> fromWin7ToWin8Rules = new List<string>
        {
	"WIN8_BP_006",
	"WIN8_DOTNET_003",
	"WIN8_DOTNET_004",
	"WIN8_DRV_009",
	"WIN8_DRV_010",
	"WIN8_DWMAO_001",
	"WIN8_DWMAO_002",
	"WIN8_FTAM_001",
	"WIN8_OBS_WIN7_001",
	"WIN8_OBS_WIN7_002",
	"WIN8_OBS_WIN7_003",
	"WIN8_OBS_WIN7_004",
	"WIN8_RDS_001",
	"WIN8_STORE_PATH_001",
	"WIN8_UNTRUSTED_001",
        };

        /// <summary>
        /// Rules for a WINVISTA source with a Win8Module target; they are only ever used unioned
        /// with fromWin7ToWin8Rules.
        /// </summary>
        static List<String> fromVistaToWin8Rules = new List<string>
        {
	"WIN8_APPINIT_001",
	"WIN8_APPINIT_002",
	"WIN8_DOTNET_001",
	"WIN8_DOTNET_002",
	"WIN8_DRV_008",
	"WIN8_GLOB_CACLS",
	"WIN8_GLOB_HCP_CA_001",
	"WIN8_GLOB_HCP_DRLOC_001",
	"WIN8_GLOB_HCP_DRLOC_001",
	"WIN8_GLOB_HCP_FILE_001",
	"WIN8_GLOB_HCP_INI_001",
	"WIN8_GLOB_HCP_PROP_001",
	"WIN8_GLOB_ICACLS",
	"WIN8_GLOB_LOCK",
	"WIN8_GLOB_SETACL",
	"WIN8_MSAGENT_001",
	"WIN8_MSI_DEPLOY_001",
	"WIN8_MSI_DEPLOY_002",
	"WIN8_MSI_DEPLOY_003",
	"WIN8_MSI_DEPLOY_004",
	"WIN8_MSI_DEPLOY_005",
	"WIN8_MSI_DEPLOY_006",
	"WIN8_MSI_DEPLOY_007",
	"WIN8_MSI_DEPLOY_008",
	"WIN8_MSMQ_001",
	"WIN8_OBS_WINVISTA_001",
	"WIN8_OBS_WINVISTA_002",
	"WIN8_OBS_WINVISTA_003",
	"WIN8_OBS_WINVISTA_004",
	"WIN8_OE_001",
	"WIN8_OE_002",
	"WIN8_OE_003",
	"WIN8_OFF_CONTENT_001",
	"WIN8_OFF_PLGN_001",
	"WIN8_OFF_PLGN_002",
	"WIN8_OFF_PLGN_003",
	"WIN8_OFF_PLGN_004",
	"WIN8_OFF_PLGN_005",
	"WIN8_OFF_PLGN_006",
	"WIN8_REG_REFLECT_001",
	"WIN8_S0I_001",
	"WIN8_SB_001",
	"WIN8_WSK_001",
        };




        /// <summary>
        /// Rules for a WINSERVER2008 source with a Win2008R2Module target.
        /// </summary>
        static List<String> from2008to2008R2NewRules = new List<string>() {	
         "W2K8R2_APPINIT_001",
	 "W2K8R2_APPINIT_002",
	 "W2K8R2_DRV_008",
	 "W2K8R2_MSAGENT_001",
	 "W2K8R2_MSMQ_001",
	 "W2K8R2_OBS_WIN2008_001",
	 "W2K8R2_OBS_WIN2008_002",
	 "W2K8R2_OBS_WIN2008_003",
	 "W2K8R2_OBS_WIN2008_004",
	 "W2K8R2_OE_001",
	 "W2K8R2_OE_002",
	 "W2K8R2_OE_003",
	 "W2K8R2_x16bit_DOS_001",
	 "W2K8R2_x16bit_DRV_001",
	 "W2K8R2_x16bit_x16_001",
	 "W2K8R2_x16bit_x16_002",
	 "W2K8R2_x16bit_x16_003",
	 "W2K8R2_x16bit_x64DEPNX_001",
	 "W2K8R2_xPAE_001",
    };



        /// <summary>
        /// Rules for a WINSERVER2008R2 source with a Win2012Module target; they are also unioned
        /// into the WINSERVER2008 to Win2012Module selection.
        /// </summary>
        static List<String> from2k8R2to2012NewRules = new List<string> {
       "W2K12_BP_006",
       "W2K12_DOTNET_003",
       "W2K12_DOTNET_004",
       "W2K12_DRV_009",
       "W2K12_DRV_010",
       "W2K12_DRV_011",
       "W2K12_DRV_012",
       "W2K12_DWMAO_001",
       "W2K12_DWMAO_002",
	 "W2K12_FM_CFS_001",
	 "W2K12_FM_SMB_001",
       "W2K12_FTAM_001",
       "W2K12_OBS_WIN2008R2_001",
       "W2K12_OBS_WIN2008R2_002",
       "W2K12_OBS_WIN2008R2_003",
       "W2K12_OBS_WIN2008R2_004",
       "W2K12_RDS_001",
	 "W2K12_ReFS_001",
       "W2K12_SB_001",
       "W2K12_STORE_PATH_001",
       "W2K12_UNTRUSTED_001",
        };


        /// <summary>
        /// Rules for a WINSERVER2008 source with a Win2012Module target; they are only ever used
        /// unioned with from2k8R2to2012NewRules.
        /// </summary>
        static List<String> from2k8to2012R8NewRules = new List<string>{
	 "W2K12_APPINIT_001",
	 "W2K12_APPINIT_002",
	 "W2K12_DRV_008",
	 "W2K12_DRVSYS_001",
	 "W2K12_DRVx32_001",
	 "W2K12_DRVx32_002",
	 "W2K12_DRVx32_003",
	 "W2K12_DRVx64_001",
	 "W2K12_DRVx64_002",
	 "W2K12_DRVx64_002a",
	 "W2K12_MSAGENT_001",
	 "W2K12_MSMQ_001",
	 "W2K12_OBS_WIN2008_001",
	 "W2K12_OBS_WIN2008_002",
	 "W2K12_OBS_WIN2008_003",
	 "W2K12_OBS_WIN2008_004",
	 "W2K12_OE_001",
	 "W2K12_OE_002",
	 "W2K12_OE_003",
	 "W2K12_REG_REFLECT_001",
	 "W2K12_SHELL32_001",
	 "W2K12_VDEPNX_001",
	 "W2K12_x16bit_DOS_001",
	 "W2K12_x16bit_DRV_001",
	 "W2K12_x16bit_x16_001",
	 "W2K12_x16bit_x16_002",
	 "W2K12_x16bit_x16_003",
	 "W2K12_x16bit_x64DEPNX_001",
	 "W2K12_xPAE_001",
        };


        /// <summary>
        /// Returns a new list for the desktop upgrade path, so callers never hold a static list
        /// itself. Union drops repeated identifiers: WIN8_GLOB_HCP_DRLOC_001 is listed twice for
        /// Vista to Win8 but appears once in the result. Paths that are not listed, such as WIN7 to
        /// Win7Module, fall through to an empty list.
        /// </summary>
        static List<string> PreFilterDesktopRules(String preImageName, string moduleIdentifier)
        {
            if (preImageName == "WINVISTA")
            {
                if (moduleIdentifier == "Win7Module")
                {                    
                    return fromVistaToWin7.ToList();
                }
                if (moduleIdentifier == "Win8Module")
                {
                    return fromVistaToWin8Rules.Union(fromWin7ToWin8Rules).ToList();
                }

            }
            if (preImageName == "WIN7")
            {
                if (moduleIdentifier == "Win8Module")
                {
                    return fromWin7ToWin8Rules.ToList();
                }
            }
            // An empty list means no pre-filter in ProcessOsModules, so every rule of the module
            // stays in play rather than none.
            return new List<String>();

        }

        /// <summary>
        /// Server counterpart of PreFilterDesktopRules with the same rules: copies or unions of the
        /// static lists, and an empty list for any other source and target pair.
        /// </summary>
        static List<string> PreFilterServerRules(String preImageName, string moduleIdentifier)
        {
            if (preImageName == "WINSERVER2008")
            {
                if (moduleIdentifier == "Win2008R2Module")
                {
                    return from2008to2008R2NewRules.ToList();
                }
                if (moduleIdentifier == "Win2012Module")
                {
                    return from2k8to2012R8NewRules.Union(from2k8R2to2012NewRules).ToList();
                }
            }
            if (preImageName == "WINSERVER2008R2")
            {
                if (moduleIdentifier == "Win2012Module")
                {
                    return from2k8R2to2012NewRules.ToList();
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// Builds the settings for a platform module and stores them under platform.Identifier, so
        /// that identifier must already be set. The serialised platform is always saved, and the
        /// owning solution's id, name, description and template id are added when a solution is
        /// given.
        /// </summary>
        public static void SavePlatfromParameters(SolutionPlatform platform, SolutionConfig owningSolution)
        {
            List<Setting> settings = new List<Setting>();

            //Serialize Platform to settings
            settings.Add(new Setting { Name = "Platform.Serialized", Value = platform.Serialise() });

            if (!(platform.IsTarget))
            {
                // Source platforms (IsTarget false) also have their application selection saved
                // under SelectionName before the module settings are stored.
                new SolutionDataRetriever(null).SetSelection(platform.Applications, platform.SelectionName);
                
            }

            if (owningSolution != null)
            {
                settings.Add(new Setting { Name = "Solution.Id", Value = owningSolution.Identifier});
                settings.Add(new Setting { Name = "Solution.Name", Value = owningSolution.Name });
                settings.Add(new Setting { Name = "Solution.Description", Value = owningSolution.Description });
                // Dereferences SolutionTemplate, so a solution without a template throws here.
                settings.Add(new Setting { Name = "SolutionTemplate.Id", Value = owningSolution.SolutionTemplate.Id});
            }


            //Store module parameters
            ModuleFacade.StoreRuleModuleSettings(platform.Identifier, settings);
        }

        /// <summary>
        /// Reloads every solution, renames the first one with a matching identifier and saves its
        /// settings again, so the new name and description reach each platform module. An
        /// identifier that matches no solution does nothing.
        /// </summary>
        public static void UpdateSolution(String solutionIdentifier, String newName, String newDescription, ISolutionTemplate solutionTemplate)
        {
            SolutionConfig[] sols = XenUpgradeUtilities.ReadAllSolutions(new SolutionDataRetriever(solutionTemplate.AnalysisDataPovider),solutionTemplate).ToArray();
            var toUpdate = sols.Where(s => s.Identifier == solutionIdentifier );
            if (toUpdate.Any())
            {
                var temp = toUpdate.First();
                temp.Name = newName;
                temp.Description = newDescription;

                //save both the current and target platforms
                temp.CurrentPlatforms.Concat(new [] {temp.TargetPlatform}).ToList().ForEach( p =>
                    {
                        SavePlatfromParameters(p, temp);
                    });

            }

            
            
        }

        /// <summary>
        /// Finds a platform module by its identifier and returns it back if found.
        /// </summary>
        /// <param name="platformIdentifier"></param>
        /// <returns></returns>
        public static RuleModule GetPlatformModule(string platformIdentifier)
        {
            // Throws instead of returning null, so callers always receive a real module.
            var module = ModuleFacade.GetModuleByIdentifier(platformIdentifier);

            if (module == null)
                throw new Exception(String.Format(Strings.PlatformNotFound, platformIdentifier));

            return module;
        }

        /// <summary>
        /// Deletes the platform; throws an exception if the deletion failed.
        /// </summary>
        /// <param name="id"></param>
        public static void DeletePlatform(string id)
        {
            
            // Deletion reported as false is turned into an exception that names the id.
            bool isDeleted = RuleFacade.DeleteOQRuleModule(id);
            
            if (!isDeleted)
            {
                throw new Exception(String.Format(Strings.PlatformDeleteFailed, id));
            }
        }


        /// <summary>
        /// Builds, per rule group of the target OS module, the rules to carry over, leaving out
        /// groups where nothing remains. adoptedPreOs returns the source OS after it has been
        /// adapted to the target's OS family. The same helper call sets isServerOS, which chooses
        /// between the server and desktop pre-filter lists.
        /// </summary>
        static Dictionary< RuleGroup, List<Rule>> ProcessOsModules(SolutionPlatform prePlatfrom, SolutionPlatform postPlatform, out String adoptedPreOs)
        {
            bool isServerOS = false;
            var preRulesToProcess = new List<string>();

            Dictionary< RuleGroup, List<Rule>> res = new Dictionary< RuleGroup, List<Rule>>();


         

            var postPlatformosName = XenUpgrade.Common.OsHelper.GetModuleNameByOsName(postPlatform.Image.OsFamilyName);

            var module = ModuleFacade.GetModuleByIdentifier(postPlatformosName);
            // The default customisation of the target module decides below whether a rule counts
            // as selected or green.
            var customisations = CustomisationFacade.GetDefaultCustomisation(postPlatformosName);


            var ruleGroups = RuleFacade.GetAllRuleGroups(module.Id);


            adoptedPreOs = XenUpgrade.Common.OsHelper.AdoptPreOsToSamePostOsFamily(prePlatfrom, postPlatform, out isServerOS);
            // preimageName is used both to choose the pre-filter list and to match each rule's
            // PreImage.
            var preimageName = OsHelper.GetImageNameByOsName(adoptedPreOs);


            if (isServerOS)
            {
                preRulesToProcess = PreFilterServerRules(preimageName, postPlatformosName);
            }
            else
            {
                preRulesToProcess = PreFilterDesktopRules(preimageName, postPlatformosName);

            }

            foreach (var ruleGroup in ruleGroups)
            {
                
                //Skip Core templates
                if (Constants.IsServerCoreGroup(ruleGroup.Identifier))
                {
                    continue;
                }

                var rulesToProcess = new List<Rule>();

                var rules = RuleFacade.GetAllRules(module.Id, new[] { ruleGroup });


                foreach (var rule in rules)
                {
                    // A non-empty pre-filter keeps only the identifiers it lists; an empty one
                    // lets every rule through to the checks below.
                    if (preRulesToProcess.Any() && !(preRulesToProcess.Contains(rule.Identifier)))
                    {
                        continue;
                    }
                    // All customisations of this rule, so that several entries for one rule are
                    // judged together.
                    var selectedCustomisations = customisations.RuleCustomisations.Where(r => r.RuleIdentifier == rule.Identifier).ToList();

                    //If the rule is not selected and its final rag is green the rule can be skipped
                    if (selectedCustomisations.Any() && selectedCustomisations.All(r => r.RAG == 0))
                    {
                        continue;
                    }

                    //if there are no customisations made then include the rule if current rag is not green
                    if (selectedCustomisations.Any() || rule.RAG != 0)
                    {
                        // Trace: a rule with no customisations and RAG 0 is skipped; a rule with
                        // one customisation of RAG 2 is kept. A kept rule with a PreImage survives
                        // only when it equals the source image name, so a rule for WIN7 is dropped
                        // for a WINVISTA source, while rules without a PreImage always pass.
                        if (!String.IsNullOrEmpty(rule.PreImage))
                        {
                            if (rule.PreImage == preimageName)
                            {
                                rulesToProcess.Add(rule);
                            }
                        }
                        else
                        {
                            rulesToProcess.Add(rule);
                        }
                        
                    }
                }
                if (rulesToProcess.Any())
                {
                    // Only groups with at least one rule are added, so the result never holds
                    // empty lists.
                    res.Add(ruleGroup, rulesToProcess);
                }
            }
            return res;
        }


        
        /// <summary>
        /// Totals for a batch of rule selections used to drive progress; PercentagePerRule is the
        /// share of 100 that each created rule adds.
        /// </summary>
        public class CreationData
        {
            public int GroupsCount { get; set; }
            public int RulesCount { get; set; }
            public IEnumerable<Dictionary<RuleGroup, List<Rule>>> ToBeCreated { get; set; }
            public double PercentagePerRule { get; set; }
        }

        /// <summary>
        /// Sums groups and rules over all selections. For example, two groups holding 3 and 1 rules
        /// give GroupsCount 2, RulesCount 4 and PercentagePerRule 25. With zero rules, 100.0 / 0
        /// gives positive infinity in double arithmetic, not an exception.
        /// </summary>
        static CreationData ComputeCreationEffort(params Dictionary<RuleGroup, List<Rule>>[] sets)
        {
            int groups = 0;
            int rules = 0;


            foreach (var set in sets)
            {
                groups += set.Keys.Count;
                set.Keys.ToList().ForEach(k => rules += set[k].Count);

            }
            return new CreationData
            {
                GroupsCount = groups,
                RulesCount = rules,
                PercentagePerRule = 100.0 / rules,
                ToBeCreated = sets
            };
        }


        /// <summary>
        /// Creates a stack rule module named after the platform and tags it with the solution name.
        /// It copies the module identifier into pre, saves pre's settings, and can apply pending
        /// open query changes, reporting progress along the way. It returns the new identifier, or
        /// null when any step throws, because every exception is caught and swallowed here.
        /// </summary>
        public static String BuildCustomReport(SolutionConfig solution, SolutionPlatform pre, bool applyChanges, Action<double, string> progressCallback = null)
        {
            RuleModule module = null;
            try
            {

                // pp is never increased, so both early progress reports send 0 and only the last
                // one sends 100.
                double pp = 0;


                if (progressCallback != null)
                    progressCallback(pp, String.Format(Strings.CreatingPlatform, pre.Name));

                
                var moduleID =  RuleFacade.CreateOQRuleModule(pre.Name, pre.Description, isStack: true);

                ModuleFacade.UpdateExternalRuleModuleProductName(moduleID, solution.Name, false);

                module = ModuleFacade.GetModuleById(moduleID);

                // Throwing here jumps to the catch with module still null, so nothing is deleted.
                if (module == null)
                    throw new Exception(String.Format(Strings.ModuleDoesntExists, moduleID));


                // Must come before SavePlatfromParameters, which stores the settings under
                // pre.Identifier.
                pre.Identifier = module.Identifier;


                SavePlatfromParameters(pre, solution);

                
               


                if (progressCallback != null)
                    progressCallback(pp, Strings.ApplyingReportChanges);

                if (applyChanges)
                {
                    ModuleFacade.ApplyOpenQueryChanges(false);
                }



                if (progressCallback != null)
                    progressCallback(100, Strings.CreationFinished);

                return module.Identifier;
            }
            catch (Exception)
            {
                // Only a module already fetched by GetModuleById is deleted again, so the catch
                // leaves no half-built platform behind once that lookup has succeeded.
                if (module != null && !String.IsNullOrEmpty(module.Identifier))
                {
                    RuleFacade.DeleteOQRuleModule(module.Identifier);
                }
                return null;
                
            }
        }


    }
}
