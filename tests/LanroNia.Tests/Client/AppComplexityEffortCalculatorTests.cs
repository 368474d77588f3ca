using BriveTor.ASM.Administration;
using BriveTor.ASM.Common.WebServices;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The effort calculator counts each selected application once: remediation as hard as its hardest red action
    // (an exception where that action has no known effort), to test where its actions are amber only, and the rest
    // of its complexity's applications without issues; the complexity model works the effort out of those counts.
    public class AppComplexityEffortCalculatorTests
    {
        static ApplicationAction Action(int app, int complexity, int rag, string effort)
        {
            return new ApplicationAction { Id = app, Complexity = complexity, ActionRAG = rag, ActionComplexity = effort };
        }

        [Fact]
        public void CountsEachApplicationByItsWorstActionAndTheRestAsWithoutIssues()
        {
            var vm = new ComplexityViewModel();
            // Complexity 0 is simple, 5 normal, 10 complex, and RAG 10 red, 5 amber. The last
            // three arguments are each complexity's application count. Simple 3 minus app 1 leaves
            // 2 without issues; complex 2 minus app 2 leaves 1. Their sum is TotalApps, 6.
            AppComplexityEffortCalculator.CountApps(vm, new[]
            {
                Action(1, 0, 10, "Easy"), Action(1, 0, 10, "Hard"), Action(1, 0, 5, "Medium"),
                Action(2, 10, 5, "Hard"),
                Action(3, 5, 10, "")
            }, 3, 1, 2);

            Assert.Equal(1, vm.RemediationAppsSimpleHardCount);
            Assert.Equal(0, vm.RemediationAppsSimpleEasyCount);
            Assert.Equal(1, vm.NoRemediationAppsComplexToTest);
            Assert.Equal(1, vm.NoRemediationAppsNormalExceptions);
            Assert.Equal(2, vm.NoRemediationAppsSimpleNoIssues);
            Assert.Equal(0, vm.NoRemediationAppsNormalNoIssues);
            Assert.Equal(1, vm.NoRemediationAppsComplexNoIssues);
            Assert.Equal(6, vm.TotalApps);
            // Only one bucket is non-empty, so the total is that bucket's time alone.
            Assert.Equal(vm.TimeRemediationHardSimple, vm.ResultTimeRemediationTotal);
        }
    }
}
