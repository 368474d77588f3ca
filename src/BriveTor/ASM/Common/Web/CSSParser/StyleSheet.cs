using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Common.Web.CSSParser
{
    /// <summary>
    /// The rules of one style sheet of a page, and where it was loaded from (null when it is inline in the page).
    /// </summary>
    public class StyleSheet
    {
        public StyleSheet()
        {
            // Starts empty so rules can be added without a null check.
            Rules = new List<StyleSheetRule>();
        }

        public Uri Url { get; set; }

        public List<StyleSheetRule> Rules { get; set; }
    }
}
