/*
 * Mutable description of one module's analysis target: its application ids, display text and
 * product; a new instance starts out selected.
 */
using BriveTor.ASM.Common.Extensions.Analysis;
using System.Collections.Generic;

namespace BriveTor.ASM.Common.Client.Analysis
{
    public class AnalysisModuleTargetInfo : IAnalysisModuleTargetInfo
    {
        public int ModuleId { get; set; }

        public List<int> ApplicationIds { get; set; }

        public string AnalysisInfoText { get; set; }

        public IModuleProductInfo Product { get; set; }

        public bool IsSelected { get; set; }

        public AnalysisModuleTargetInfo()
        {
            IsSelected = true;
        }
    }
}
