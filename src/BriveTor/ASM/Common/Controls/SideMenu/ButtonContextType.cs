using System;

namespace BriveTor.ASM.Common.Controls.SideMenu
{
    /// <summary>
    /// What a side menu button opens; tested bit by bit when the menu navigates to a report.
    /// </summary>
    [Flags]
    public enum ButtonContextType
    {
        /// <summary>
        /// The values are powers of two, so one context can combine several of them.
        /// </summary>
        Unspecified = 0,
        Module = 1,
        ModuleSummary = 2,
        EffortCalculator = 4,
        Forwardpath = 8,
        MultiplePluginReports = 16
    }
}
