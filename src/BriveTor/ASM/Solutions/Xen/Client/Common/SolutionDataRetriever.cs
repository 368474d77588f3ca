/*
 * Implements ISolutionDataRetriever as thin calls to the module, application and solution facades.
 * The analysis data provider given to the constructor is kept and passed to every SolutionConfig
 * built here, so all of them share that provider.
 */
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Common.Facades.Facades;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public partial class SolutionDataRetriever : ISolutionDataRetriever
    {
        public SolutionDataRetriever(IAnalysisDataProvider analysisDataProvider)
        {
            _analysisDataProvider = analysisDataProvider;
        }

        #region ISolutionDataRetriever Members

        public IEnumerable<string> GetAllModuleIds()
        {
            // Only modules whose Stack flag is set are returned, as their identifiers.
            return ModuleFacade.GetAllModules().Where(m => m.Stack).Select(m => m.Identifier);
        }

        public Dictionary<string,string> GetAllModuleSettings(string moduleId)
        {
            // Only the settings listed in SolutionPlatform.ObligatorySettingsToSave are read.
            // Distinct drops equal entries, but two entries with the same name and different
            // values still make ToDictionary throw.
            return ModuleFacade.ReadRuleModuleSettings(moduleId, XenUpgrade.Common.SolutionPlatform.ObligatorySettingsToSave).Distinct().ToDictionary(s => s.Name, s => s.Value);
        }

        public IAnalysisDataProvider AnalysisDataProvider
        {
            get { return _analysisDataProvider; }
        }

        #endregion

        public SolutionConfig CreateDefaultSolution(string id)
        {
            // Only the identifier is set; the name, description and template keep the defaults of
            // SolutionConfig.
            return new SolutionConfig(this._analysisDataProvider) { Identifier = id };
        }

        public IEnumerable<string> GetLicensedModuleIdentifiers()
        {
            return ModuleFacade.GetLicensedModules().Select(m => m.Identifier);
        }

        public List<int> GetSelection(string selectionName)
        {
            return ApplicationFacade.GetSelectionByName(selectionName);
        }

        public void SetSelection(List<int> applications, string selectionName)
        {
            ApplicationFacade.SetSelectionByName(applications, selectionName);
        }

        public int GetSolutionTemplateId(string id)
        {
            // Resolves the string identifier to the template's numeric Id.
            return SolutionFacade.GetSolutionTemplateByIdentifier(id).Id;
        }

        public List<SolutionConfig> GetSolutions(ISolutionTemplate template)
        {
            // Builds configs from the stored identifier, name and description plus the given
            // template; platform data is not set here.
            return SolutionFacade.GetAllSolutions(template.Id).Select(s => new SolutionConfig(AnalysisDataProvider) { Identifier = s.Identifier, Name = s.Name, SolutionTemplate = template, Description = s.Description }).ToList();
        }

        private IAnalysisDataProvider _analysisDataProvider;
    }
}
