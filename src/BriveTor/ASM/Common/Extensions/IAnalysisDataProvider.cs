/*
 * Supplies analysis results and dependency data, each fetched for a given solution.
 */
using BriveTor.ASM.Common.Extensions.Analysis;

namespace BriveTor.ASM.Common.Extensions
{
    public interface IAnalysisDataProvider
    {
        AnalysisData GetAnalysisData(ISolution solution);
        DependenciesData GetDependencies(ISolution solution);
    }
}
