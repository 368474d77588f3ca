/*
 * Declares public string constants, and in every case the value is the exact text of the
 * constant's own identifier, so FF_SCRIPT_DOM_003 holds "FF_SCRIPT_DOM_003". The class has no
 * methods and no state. Each member is a compile-time constant and is implicitly static, so it is
 * read as RuleNames.FF_CSS_001 and can serve as a switch case label or an attribute argument. C#
 * copies const values into each referencing assembly when that assembly is compiled, so a changed
 * value reaches other assemblies only after they are rebuilt. ASM_Win2012 and ASM_Win8 also
 * declare a class named RuleNames, so code that imports more than one of these namespaces must
 * qualify the name.
 */
using System.Linq.Expressions;

namespace BriveTor.ASM.Common.RMA.ASM_FFModule
{
    /// <summary> 
    /// Class to declare all rule names as constants 
    /// </summary>
    public class RuleNames
    {
        
        /// <summary>
        /// FF_AX_1 ends in a single digit where the other entries end in three. The default string
        /// equality in C# compares character by character, so "FF_AX_1" and "FF_AX_001" are
        /// different values.
        /// </summary>
        public const string FF_AX_1 = "FF_AX_1"; 
                
        /// <summary>
        /// Only these three values begin with "FF_OBS_", so a prefix test on that text selects
        /// exactly FF_OBS_CDF_001, FF_OBS_MIME_002 and FF_OBS_PROTO_001 from this class.
        /// </summary>
        public const string FF_OBS_CDF_001 = "FF_OBS_CDF_001"; 
                
        public const string FF_OBS_MIME_002 = "FF_OBS_MIME_002"; 
                
        public const string FF_OBS_PROTO_001 = "FF_OBS_PROTO_001"; 
                
        /// <summary>
        /// Five values begin with "FF_PAGE_": BASE, EXT, FRAME, HTTPS and UPLOAD.
        /// </summary>
        public const string FF_PAGE_BASE_001 = "FF_PAGE_BASE_001"; 
                
        public const string FF_PAGE_EXT_001 = "FF_PAGE_EXT_001"; 
                
        public const string FF_PAGE_FRAME_001 = "FF_PAGE_FRAME_001"; 
                
        public const string FF_PAGE_HTTPS_001 = "FF_PAGE_HTTPS_001"; 
                
        public const string FF_PAGE_UPLOAD_001 = "FF_PAGE_UPLOAD_001"; 
                
        /// <summary>
        /// Neither FF_BHO_001 nor FF_EXTERNAL_PLUGINS_001 begins with "FF_PLUGINS", so a prefix
        /// test on that text matches only FF_PLUGINS_001 in this class.
        /// </summary>
        public const string FF_BHO_001 = "FF_BHO_001"; 
                
        public const string FF_EXTERNAL_PLUGINS_001 = "FF_EXTERNAL_PLUGINS_001"; 
                
        public const string FF_PLUGINS_001 = "FF_PLUGINS_001"; 
                
        /// <summary>
        /// "FF_CSS_001" is a prefix of "FF_CSS_001_1", so a begins-with test on the shorter value
        /// is true for both of them, while an equality test tells them apart. The same holds for
        /// FF_CSS_002 and FF_CSS_002_1.
        /// </summary>
        public const string FF_CSS_001 = "FF_CSS_001"; 
                
        public const string FF_CSS_001_1 = "FF_CSS_001_1"; 
                
        public const string FF_CSS_002 = "FF_CSS_002"; 
                
        public const string FF_CSS_002_1 = "FF_CSS_002_1"; 
                
        public const string FF_CSS_004 = "FF_CSS_004"; 
                
        public const string FF_CSS_005 = "FF_CSS_005"; 
                
        public const string FF_CSS_006 = "FF_CSS_006"; 
                
        public const string FF_CSS_007 = "FF_CSS_007"; 
                
        public const string FF_CSS_008 = "FF_CSS_008"; 
                
        public const string FF_CSS_009 = "FF_CSS_009"; 
                
        public const string FF_CSS_010 = "FF_CSS_010"; 
                
        /// <summary>
        /// The three-digit zero padding keeps ordinal order the same as numeric order.
        /// "FF_SCRIPT_DOM_009" sorts before "FF_SCRIPT_DOM_010" because the first character that
        /// differs is '0' against '1'. Unpadded values such as "DOM_9" would sort after "DOM_10".
        /// </summary>
        public const string FF_SCRIPT_DOM_001 = "FF_SCRIPT_DOM_001"; 
                
        public const string FF_SCRIPT_DOM_002 = "FF_SCRIPT_DOM_002"; 
                
        public const string FF_SCRIPT_DOM_003 = "FF_SCRIPT_DOM_003"; 
                
        public const string FF_SCRIPT_DOM_004 = "FF_SCRIPT_DOM_004"; 
                
        public const string FF_SCRIPT_DOM_005 = "FF_SCRIPT_DOM_005"; 
                
        public const string FF_SCRIPT_DOM_006 = "FF_SCRIPT_DOM_006"; 
                
        public const string FF_SCRIPT_DOM_007 = "FF_SCRIPT_DOM_007"; 
                
        public const string FF_SCRIPT_DOM_008 = "FF_SCRIPT_DOM_008"; 
                
        public const string FF_SCRIPT_DOM_009 = "FF_SCRIPT_DOM_009"; 
                
        public const string FF_SCRIPT_DOM_010 = "FF_SCRIPT_DOM_010"; 
                
        /// <summary>
        /// The EVENT values share the "FF_SCRIPT_" prefix with the DOM and STYLE values, so a test
        /// on "FF_SCRIPT_" alone cannot separate these runs. A test on "FF_SCRIPT_EVENT_" selects
        /// just these five.
        /// </summary>
        public const string FF_SCRIPT_EVENT_001 = "FF_SCRIPT_EVENT_001"; 
                
        public const string FF_SCRIPT_EVENT_002 = "FF_SCRIPT_EVENT_002"; 
                
        public const string FF_SCRIPT_EVENT_003 = "FF_SCRIPT_EVENT_003"; 
                
        public const string FF_SCRIPT_EVENT_004 = "FF_SCRIPT_EVENT_004"; 
                
        public const string FF_SCRIPT_EVENT_005 = "FF_SCRIPT_EVENT_005"; 
                
        public const string FF_SCRIPT_ATTR_002 = "FF_SCRIPT_ATTR_002"; 
                
        public const string FF_SCRIPT_CASE_001 = "FF_SCRIPT_CASE_001"; 
                
        public const string FF_SCRIPT_CLASS_001 = "FF_SCRIPT_CLASS_001"; 
                
        public const string FF_SCRIPT_DHTML_001 = "FF_SCRIPT_DHTML_001"; 
                
        public const string FF_SCRIPT_EXEC_001 = "FF_SCRIPT_EXEC_001"; 
                
        public const string FF_SCRIPT_FSO_001 = "FF_SCRIPT_FSO_001"; 
                
        public const string FF_SCRIPT_JSON_001 = "FF_SCRIPT_JSON_001"; 
                
        public const string FF_SCRIPT_LOAD_001 = "FF_SCRIPT_LOAD_001"; 
                
        public const string FF_SCRIPT_MIME_001 = "FF_SCRIPT_MIME_001"; 
                
        public const string FF_SCRIPT_POPUP_001 = "FF_SCRIPT_POPUP_001"; 
                
        public const string FF_SCRIPT_SCROLL_001 = "FF_SCRIPT_SCROLL_001"; 
                
        public const string FF_SCRIPT_SELECTION_001 = "FF_SCRIPT_SELECTION_001"; 
                
        public const string FF_SCRIPT_SIZE_001 = "FF_SCRIPT_SIZE_001"; 
                
        public const string FF_SCRIPT_SRC_001 = "FF_SCRIPT_SRC_001"; 
                
        public const string FF_SCRIPT_STATUSBAR_001 = "FF_SCRIPT_STATUSBAR_001"; 
                
        public const string FF_SCRIPT_UA_001 = "FF_SCRIPT_UA_001"; 
                
        public const string FF_SCRIPT_URL_001 = "FF_SCRIPT_URL_001"; 
                
        public const string FF_SCRIPT_URLHASH_001 = "FF_SCRIPT_URLHASH_001"; 
                
        public const string FF_SCRIPT_VERSION_001 = "FF_SCRIPT_VERSION_001"; 
                
        public const string FF_SCRIPT_XDR_001 = "FF_SCRIPT_XDR_001"; 
                
        /// <summary>
        /// The STYLE values begin with "FF_SCRIPT_STYLE_" and not with "FF_CSS_", so a CSS prefix
        /// test does not include them.
        /// </summary>
        public const string FF_SCRIPT_STYLE_001 = "FF_SCRIPT_STYLE_001"; 
                
        public const string FF_SCRIPT_STYLE_002 = "FF_SCRIPT_STYLE_002"; 
                
        public const string FF_SCRIPT_STYLE_003 = "FF_SCRIPT_STYLE_003"; 
                
        public const string FF_SCRIPT_STYLE_004 = "FF_SCRIPT_STYLE_004"; 
                
        /// <summary>
        /// The x in FF_x64_001 and FF_x64_002 is lower case in both the name and the value. Under
        /// the default case-sensitive equality, "FF_X64_001" does not match them; it matches only
        /// under a comparer that ignores case, such as StringComparer.OrdinalIgnoreCase.
        /// </summary>
        public const string FF_x64_001 = "FF_x64_001"; 
                
        public const string FF_x64_002 = "FF_x64_002"; 
                
    }
}
