/*
 * Event arguments that carry one analysis target info, set once at construction.
 */
using System;

namespace BriveTor.ASM.Analysis
{
    public class AnalysisTargetInfoEventArgs : EventArgs
    {
        public AnalysisTargetInfo Info { get; private set; }

        public AnalysisTargetInfoEventArgs(AnalysisTargetInfo info)
        {
            Info = info;
        }
    }
}
