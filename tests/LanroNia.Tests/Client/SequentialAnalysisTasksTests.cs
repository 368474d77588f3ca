using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.Client.Analysis;
using BriveTor.ASM.Common.Client.Tasks;
using BriveTor.ASM.Common.WebServices;
using Xunit;

namespace LanroNia.Tests.Client
{
    // The analysis wizard's progress page waits for the tasks' Finished: a task that can't start must end the
    // analysis as failed (with the reason through Failed) instead of leaving the page busy, and start no later task.
    public class SequentialAnalysisTasksTests
    {
        [Fact]
        public void TaskThatCannotStartEndsTheAnalysisAsFailed()
        {
            // This task has applications but no modules; it is the one that cannot start and must
            // raise the ArgumentException through Failed.
            var noModules = new AnalysisTask { Applications = new List<int> { 1 } };
            var next = new AnalysisTask { Applications = new List<int> { 2 } };
            var tasks = new SequentialAnalysisTasks(new List<AnalysisTask> { noModules, next }, false);
            var failures = new List<Exception>();
            var finished = new List<StatusEnum>();
            tasks.Failed += (s, e) => failures.Add((Exception)e.ExceptionObject);
            tasks.Finished += (s, e) => finished.Add(e.Status);

            // The assertions follow Start with no wait, so the failure and Finished must both be
            // raised before Start returns.
            tasks.Start();

            // Exactly one failure, so the error is not reported again through any other path.
            Assert.IsType<ArgumentException>(Assert.Single(failures));
            Assert.Equal(StatusEnum.FAILED, Assert.Single(finished));
            // Neither task has started: the failing one never got going, and next must not run
            // after it.
            Assert.Empty(tasks.StartedTaskIds);
        }

        // A cancelled task has ended (as a failed or completed one has): the analysis then reports Finished and the wizard goes back.
        [Theory]
        [InlineData(StatusEnum.RUNNING, true)]
        [InlineData(StatusEnum.CANCELLED, false)]
        public void TaskRunsUntilItsLastStatus(StatusEnum status, bool running)
        {
            // Of these two states only RUNNING counts as running; CANCELLED is a last status like
            // FAILED or COMPLETED.
            Assert.Equal(running, new TaskChangedEventArgs(new ProcessingTask { Status = status }).TaskIsRunning);
        }
    }
}
