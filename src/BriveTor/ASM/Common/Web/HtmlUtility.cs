using System;
using System.Collections.Generic;
using System.Linq;

namespace BriveTor.ASM.Common.Web
{
    /// <summary>
    /// What HTML 4.01 defines: the attributes of each element, its own and those every element has, by tag name.
    /// </summary>
    public static class HtmlUtility
    {
        /// <summary>
        /// Space separated; added to every element in the table below.
        /// </summary>
        private const string CoreAttributes = "id class style title lang dir onclick ondblclick onmousedown onmouseup onmouseover onmousemove onmouseout onkeypress onkeydown onkeyup";

        /// <summary>
        /// Only tags listed here get an entry in TagNameToAttributes; an unlisted tag has none, not
        /// even the core attributes.
        /// </summary>
        private static readonly Dictionary<string, string> ElementAttributes = new Dictionary<string, string>
        {
            { "a", "charset type name href hreflang rel rev accesskey shape coords tabindex onfocus onblur target" },
            { "area", "shape coords href nohref alt tabindex accesskey onfocus onblur target" },
            { "body", "onload onunload background text link vlink alink bgcolor" },
            { "button", "name value type disabled tabindex accesskey onfocus onblur" },
            { "div", "align" },
            { "form", "action method enctype accept name onsubmit onreset accept-charset target" },
            { "frame", "longdesc name src frameborder marginwidth marginheight noresize scrolling" },
            { "iframe", "longdesc name src frameborder marginwidth marginheight scrolling align height width" },
            { "img", "src alt longdesc name height width usemap ismap align border hspace vspace" },
            { "input", "type name value checked disabled readonly size maxlength src alt usemap ismap tabindex accesskey onfocus onblur onselect onchange accept align" },
            { "label", "for accesskey onfocus onblur" },
            { "li", "type value" },
            { "link", "charset href hreflang type rel rev media target" },
            { "object", "declare classid codebase data type codetype archive standby height width usemap name tabindex align border hspace vspace" },
            { "ol", "type compact start" },
            { "option", "selected disabled label value" },
            { "p", "align" },
            { "pre", "width" },
            { "select", "name size multiple disabled tabindex onfocus onblur onchange" },
            { "span", "" },
            { "table", "summary width border frame rules cellspacing cellpadding align bgcolor" },
            { "tbody", "align char charoff valign" },
            { "td", "abbr axis headers scope rowspan colspan align char charoff valign nowrap bgcolor width height" },
            { "textarea", "name rows cols disabled readonly tabindex accesskey onfocus onblur onselect onchange" },
            { "tfoot", "align char charoff valign" },
            { "th", "abbr axis headers scope rowspan colspan align char charoff valign nowrap bgcolor width height" },
            { "thead", "align char charoff valign" },
            { "tr", "align char charoff valign bgcolor" },
            { "ul", "type compact" }
        };

        /// <summary>
        /// Declared below ElementAttributes on purpose: static fields are initialized in text
        /// order, and moved above it this would read a null dictionary. Each set is the core
        /// attributes plus the element's own; empty entries are dropped, so "span" gets only the
        /// core ones. Tag and attribute lookups ignore case: "IMG" and "SRC" match.
        /// </summary>
        public static readonly Dictionary<string, HashSet<string>> TagNameToAttributes = ElementAttributes.ToDictionary(
            element => element.Key,
            element => new HashSet<string>((CoreAttributes + " " + element.Value).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), StringComparer.OrdinalIgnoreCase),
            StringComparer.OrdinalIgnoreCase);
    }
}
