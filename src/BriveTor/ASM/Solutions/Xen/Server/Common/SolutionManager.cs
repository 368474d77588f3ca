/*
 * Lists the stored solutions for a solution template on the server side, reading through admin
 * services with one token. ReadAllStacksForSolution wraps the token in a SolutionDataRetriever and
 * hands it to XenUpgradeUtilities.ReadAllSolutions with the template. The retriever answers each
 * query by calling RuleModuleAdmin, ApplicationAdmin, SolutionAdmin or PlatformAdmin. Its only
 * state is the token, which every call it makes passes along.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.BusinessLogic.Service;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Server.Common
{
    public class SolutionManager
    {
        public static List<SolutionConfig> ReadAllStacksForSolution(string token, ISolutionTemplate solutionTemplate)
        {
            var dataRetriever = new SolutionDataRetriever(token);
            return XenUpgradeUtilities.ReadAllSolutions(dataRetriever, solutionTemplate);
        }

        public class SolutionDataRetriever : ISolutionDataRetriever
        {
            /// <summary>
            /// Set once in the constructor and passed to every admin call below.
            /// </summary>
            string _token;
            public SolutionDataRetriever(string token)
            {
                _token = token;
            }

            public IEnumerable<string> GetAllModuleIds()
            {
                // Keeps only modules flagged Stack, so these identifiers and
                // GetLicensedModuleIdentifiers never share a module.
                return RuleModuleAdmin.Read(_token, new List<int>()).Where(m => m.Stack).Select(m => m.Identifier);
            }

            public Dictionary<string, string> GetAllModuleSettings(string moduleId)
            {
                // Only the settings named in SolutionPlatform.ObligatorySettingsToSave are read,
                // and the result is keyed by setting name.
                return RuleModuleAdmin.ReadSettingsByIdentifier(_token, moduleId, SolutionPlatform.ObligatorySettingsToSave).Distinct().ToDictionary(s => s.Name, s => s.Value);
            }

            public IAnalysisDataProvider AnalysisDataProvider
            {
                // Always null, the same as the provider each SolutionConfig from GetSolutions is
                // built with.
                get { return null; }
            }

            public SolutionConfig CreateDefaultSolution(string id)
            {
                return new SolutionConfig { Identifier = id };
            }

            public IEnumerable<string> GetLicensedModuleIdentifiers()
            {
                // Licensed modules that are not stacks, the opposite filter on Stack to
                // GetAllModuleIds.
                return RuleModuleAdmin.Read(_token, new List<int>()).Where(m => m.Licensed && !m.Stack).Select(m => m.Identifier);
            }

            public List<int> GetSelection(string selectionName)
            {
                return ApplicationAdmin.GetSelection(_token, selectionName);
            }

            public void SetSelection(List<int> applications, string selectionName)
            {
                ApplicationAdmin.SetSelection(_token, applications, selectionName);
            }

            public int GetSolutionTemplateId(string identifier)
            {
                return SolutionAdmin.GetSolutionTemplate(_token, identifier).Id;
            }

            public List<SolutionConfig> GetSolutions(ISolutionTemplate template)
            {
                // Only name, description and identifier are copied from each stored solution; its
                // settings come separately from GetSolutionSettings.
                return SolutionAdmin.GetAllSolutions(_token, template.Id).Select(x => new SolutionConfig((IAnalysisDataProvider)null)
                {
                    Name = x.Name,
                    Description = x.Description,
                    Identifier = x.Identifier,
                    SolutionTemplate = template
                }).ToList();
            }

            public Dictionary<string, string> GetSolutionSettings(string solutionIdentifier)
            {
                // ToDictionary throws if two settings share a name.
                return  SolutionAdmin.GetSettings(_token, solutionIdentifier).ToDictionary(x => x.Name, x => x.Value);
            }

            public string GetLoadedImage(int imageId)
            {
                // SingleOrDefault gives null when no image has this id and throws when two or more
                // do.
                var image = PlatformAdmin.ReadLoadedImages(_token).SingleOrDefault(i => i.Imageid == imageId);
                if (image == null)
                    return null;
                return image.ImageName;
            }
        }
    }
}
