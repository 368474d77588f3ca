using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.Extensions.Analysis;
using Xunit;

namespace LanroNia.Tests.Client
{
    // A solution's analysis names its target modules; the analysis wizard's module page hands on the ones the user
    // left checked, and the progress page starts one task for each of them.
    public class AnalysisTargetInfoTests
    {
        [Fact]
        public void TasksAreMadeOnlyForTheTargetModulesLeftSelected()
        {
            var info = new AnalysisTargetInfo
            {
                ModuleTargetInfos = new List<IAnalysisModuleTargetInfo>
                {
                    new AnalysisModuleTargetInfo { ModuleId = 4, ApplicationIds = new List<int> { 1, 2 } },
                    new AnalysisModuleTargetInfo { ModuleId = 5, ApplicationIds = new List<int> { 1 } },
                    new AnalysisModuleTargetInfo { ModuleId = 6, ApplicationIds = new List<int> { 3 } }
                }
            };

            info.SetSelectedModules(new List<int> { 4, 6 });
            List<AnalysisTask> tasks = info.GenerateAnalysisTasks();

            Assert.Equal(new[] { 4, 6 }, tasks.SelectMany(t => t.Modules));
            Assert.Equal(new[] { 1, 2, 3 }, tasks.SelectMany(t => t.Applications));
        }
    }
}
