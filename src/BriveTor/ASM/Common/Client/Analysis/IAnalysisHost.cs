/*
 * Contract that an analysis run uses to get module and application ids from its host, hear
 * cancellation, and report status, completion or failure.
 */
using System.Collections.Generic;

namespace BriveTor.ASM.Common.Client.Analysis
{
    public interface IAnalysisHost
    {
        List<int> GetModules();
        List<int> GetApplications();
        event System.EventHandler AnalysisCancel;
        void OnAnalysisStatus(AnalysisChangedEventArgs e);
        void OnAnalysisFinished(AnalysisFinishedEventArgs e);
        void OnAnalysisFailed(System.UnhandledExceptionEventArgs e);
    }
}
