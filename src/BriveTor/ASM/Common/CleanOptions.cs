using System;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// What HtmlHelper.CleanUp does to a report page before it is exported.
    /// </summary>
    [Flags]
    public enum CleanOptions
    {
        /// <summary>
        /// Each value is one bit, so options combine with |; None changes nothing.
        /// </summary>
        None = 0,
        InlineBackgroundImages = 1,
        RemoveInteractivity = 2,
        ShowHiddenElements = 4,
        InlineStyleSheets = 8,
        ReplaceAllUrlsToAbsolute = 16,
        ExpandCollapsed = 32
    }
}
