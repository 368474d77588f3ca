/*
 * Event data carrying the status a finished analysis task ended with.
 */
using System;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.Client.Analysis
{
    public class AnalysisFinishedEventArgs : EventArgs
    {
        public StatusEnum Status { get; private set; }

        public AnalysisFinishedEventArgs(StatusEnum status)
        {
            Status = status;
        }
    }
}
