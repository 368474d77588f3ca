using BriveTor.ASM.Common;

namespace BriveTor.ASM.Analysis
{
    public interface IAnalysisContext
    {
        // Set to true when you want to kick off analysis
        bool AnalysisRequested { get; set; }

        // Used to fill the target data structure with properties from the implementing UI context
        AnalysisTargetInfo GetAnalysisContext();
    }
}
