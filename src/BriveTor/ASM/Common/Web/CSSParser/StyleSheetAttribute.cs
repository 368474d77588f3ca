namespace BriveTor.ASM.Common.Web.CSSParser
{
    /// <summary>
    /// A declaration of a style sheet rule: property name and value.
    /// </summary>
    public class StyleSheetAttribute
    {
        /// <summary>
        /// CssParser gives the name trimmed and in lower case, the value trimmed as written.
        /// </summary>
        public string Name { get; set; }

        public string Value { get; set; }
    }
}
