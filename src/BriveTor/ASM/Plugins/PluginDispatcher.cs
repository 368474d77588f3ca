/*
 * Finds solution template plugins once, in the folder of the running executable, and caches them
 * in a static list. It records any plugin that is not yet stored through the solution facade, and
 * answers queries that span all plugins. The first call to GetSolutions fills the cache, and
 * FindReportOwner and GetDependencies both go through it, so either of them can trigger that
 * loading and registration. Later calls reuse the same list without searching the folder again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Facades;
using System.Windows.Forms;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.Extensions.Analysis;
using System.Collections;

namespace BriveTor.ASM.Plugins
{
    public class PluginDispatcher
    {
        /// <summary>
        /// Null until the first GetSolutions call; static, so every caller in the process shares
        /// the same list.
        /// </summary>
        private static List<ISolutionTemplate> _plugins;

        public static IEnumerable<ISolutionTemplate> GetSolutions()
        {
            if (_plugins != null)
            {
                return _plugins;
            }

            // Plugins are searched for in the directory that holds the running executable, not in
            // the current working directory.
            _plugins = PluginManager.GetSolutions(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath)).ToList();

            var solutionTemplates = Common.Facades.Facades.SolutionFacade.GetAllSolutionTemplates();
            foreach (var solutionTemplate in _plugins)
            {
                // A template is recorded only when no stored template has the same identifier, so
                // starting the program again does not create a duplicate for an already known
                // plugin.
                if (solutionTemplates.All(dbt => dbt.Identifier != solutionTemplate.Id))
                {
                    var dbTemplate = new Common.WebServices.SolutionTemplate
                    {
                        Identifier = solutionTemplate.Id,
                        Name = solutionTemplate.Name,
                        Description = solutionTemplate.Description,
                        Enable = true
                    };

                    Common.Facades.Facades.SolutionFacade.CreateSolutionTemplate(dbTemplate);   
                }
            }

            return _plugins;
        }

        public static ISolution FindReportOwner(CoreReportData coreReportData)
        {
            foreach (var solutionTemplate in GetSolutions())
            {
                foreach (var solution in solutionTemplate.Solutions)
                {
                    var reportsData = solutionTemplate.GetReportsData(solution);
                    // Uses ==, which compares references unless CoreReportData defines its own
                    // operator. The first solution whose report list contains the object wins, and
                    // null is returned when no plugin lists it.
                    if (reportsData.Any(data => data == coreReportData))
                    {
                        return solution;
                    }
                }
            }

            return null;
        }

        public static Dictionary<string, List<string>> GetDependencies()
        {
            var dependenciesData = new List<DependenciesData>();
            foreach (var solutionTemplate in GetSolutions())
            {
                foreach (var solution in solutionTemplate.Solutions)
                {
                    dependenciesData.Add(solutionTemplate.AnalysisDataPovider.GetDependencies(solution));
                }
            }

            // Merges the data of all solutions by module identifier and removes repeated rules.
            // For example, module M with rules [a,b] in one solution and [b,c] in another gives M
            // -> [a,b,c].
            return dependenciesData.SelectMany(d => d.Modules).GroupBy(m => m.ModuleIdentifier)
                .ToDictionary(g => g.Key, g => g.SelectMany(x => x.Rules).Distinct().ToList());
        }      
    }
}
