using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.WebServices;
using System.Collections.Generic;
using System.Linq;

namespace BriveTor.ASM.Analysis
{
    /// <summary>
    /// Builds the details line the analysis wizard shows under each module: how many of the
    /// applications picked for analysis the module will analyse.
    /// </summary>
    public class ModuleDetailsInfoBuilder
    {
        private readonly List<RuleModule> _modules;
        private readonly List<int> _applicationIds;

        public ModuleDetailsInfoBuilder(List<RuleModule> loadedRuleModules, List<int> applicationIds)
        {
            _modules = loadedRuleModules ?? new List<RuleModule>();
            _applicationIds = applicationIds ?? new List<int>();
        }

        public string GetApplicationOsInfoFromModuleTarget(IAnalysisModuleTargetInfo target)
        {
            // A null ApplicationIds counts as 0. Any AnalysisInfoText is appended after a comma,
            // e.g. "3 applications, " followed by the text.
            string details = DescribeApplications(target.ApplicationIds != null ? target.ApplicationIds.Count : 0);
            return string.IsNullOrEmpty(target.AnalysisInfoText) ? details : details + ", " + target.AnalysisInfoText;
        }

        public string GetApplicationsOsInfoByModuleId(int moduleId, List<int> applications, List<string> guids)
        {
            // A module not among the loaded modules gets no details.
            if (!_modules.Any(m => m.Id == moduleId))
            {
                return string.Empty;
            }
            // Explicit applications take precedence, then guids, then the ids given to the
            // constructor.
            int count = applications != null ? applications.Count : (guids != null ? guids.Count : _applicationIds.Count);
            return DescribeApplications(count);
        }

        private static string DescribeApplications(int count)
        {
            // 1 gives "1 application". Every other count, including 0, uses the plural.
            return count == 1 ? "1 application" : count + " applications";
        }
    }
}
