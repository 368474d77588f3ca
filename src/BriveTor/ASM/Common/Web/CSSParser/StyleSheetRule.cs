using System.Collections.Generic;

namespace BriveTor.ASM.Common.Web.CSSParser
{
    /// <summary>
    /// One rule of a style sheet: a selector and its declarations.
    /// </summary>
    public class StyleSheetRule
    {
        public StyleSheetRule()
        {
            Attributes = new List<StyleSheetAttribute>();
        }

        public string Selector { get; set; }

        /// <summary>
        /// CssParser gives every selector of one rule the same list instance.
        /// </summary>
        public List<StyleSheetAttribute> Attributes { get; set; }
    }
}
