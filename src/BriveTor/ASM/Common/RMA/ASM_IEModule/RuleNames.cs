/*
 * Collects the IE rule identifiers as public string constants, each holding exactly the text of
 * its own name, so callers pass and compare names through the compiler rather than repeated
 * literals. Identifiers start with IE and an optional number, then area and topic words and a
 * three-digit counter, sometimes with a trailing letter. A nested class repeats one value under a
 * second path. Const values are copied into calling assemblies at compile time, so a changed value
 * reaches callers only after they are rebuilt.
 */
namespace BriveTor.ASM.Common.RMA.ASM_IEModule
{

    public class RuleNames
    {
        /// <summary>
        /// Eleven AX identifiers, all ending in _001, so each topic after AX_ has exactly one
        /// entry.
        /// </summary>
        public const string IE_AX_CLIENT_ALL_001 = "IE_AX_CLIENT_ALL_001"; 
        public const string IE_AX_CLIENT_MISSING_001 = "IE_AX_CLIENT_MISSING_001"; 
        public const string IE_AX_DISABLE_001 = "IE_AX_DISABLE_001"; 
        public const string IE_AX_EXTERNAL_001 = "IE_AX_EXTERNAL_001"; 
        public const string IE_AX_NOTSAFESCRIPTING_001 = "IE_AX_NOTSAFESCRIPTING_001"; 
        public const string IE_AX_PROVIDED_001 = "IE_AX_PROVIDED_001"; 
        public const string IE_AX_SAFESCRIPTINGBLOCKED_001 = "IE_AX_SAFESCRIPTINGBLOCKED_001"; 
        public const string IE_AX_SERVER_001 = "IE_AX_SERVER_001"; 
        public const string IE_AX_UNSIGNED_001 = "IE_AX_UNSIGNED_001"; 
        public const string IE_AX_ZINTERNET_SCRIPT_DISABLED_001 = "IE_AX_ZINTERNET_SCRIPT_DISABLED_001"; 
        public const string IE_AX_ZINTRA_SCRIPT_DISABLED_001 = "IE_AX_ZINTRA_SCRIPT_DISABLED_001"; 

        /// <summary>
        /// All LIB identifiers carry the IE9 prefix, and JQUERY is the only topic here with two
        /// counters, 001 and 002.
        /// </summary>
        public const string IE9_LIB_DOJO_001 = "IE9_LIB_DOJO_001"; 
        public const string IE9_LIB_JQUERY_001 = "IE9_LIB_JQUERY_001"; 
        public const string IE9_LIB_JQUERY_002 = "IE9_LIB_JQUERY_002"; 
        public const string IE9_LIB_MOOTOOLS_001 = "IE9_LIB_MOOTOOLS_001"; 
        public const string IE9_LIB_PROTOTYPE_001 = "IE9_LIB_PROTOTYPE_001"; 
        public const string IE9_LIB_SCRIPTACULOUS_001 = "IE9_LIB_SCRIPTACULOUS_001"; 

        /// <summary>
        /// OBS identifiers differ in the number after IE: one for IE10 here, then three for IE7 and
        /// one for IE8 below.
        /// </summary>
        public const string IE10_OBS_VML_001 = "IE10_OBS_VML_001"; 

        public const string IE7_OBS_CDF_001 = "IE7_OBS_CDF_001"; 
        public const string IE7_OBS_MIME_002 = "IE7_OBS_MIME_002"; 
        public const string IE7_OBS_PROTO_001 = "IE7_OBS_PROTO_001"; 

        public const string IE8_OBS_ANIM_001 = "IE8_OBS_ANIM_001"; 

        /// <summary>
        /// This OS identifier has no number after IE, unlike the seven IE7_OS identifiers that
        /// follow.
        /// </summary>
        public const string IE_OS_VDEPNX_001 = "IE_OS_VDEPNX_001"; 

        public const string IE7_OS_INET_GOPHER_001 = "IE7_OS_INET_GOPHER_001"; 
        /// <summary>
        /// UAC identifiers come in pairs whose counter (015, 017, 022) is followed by a lowercase a
        /// or b. That letter is part of the stored text, so under ordinal comparison the value
        /// differs from an upper-case spelling.
        /// </summary>
        public const string IE7_OS_UAC_015a = "IE7_OS_UAC_015a"; 
        public const string IE7_OS_UAC_015b = "IE7_OS_UAC_015b"; 
        public const string IE7_OS_UAC_017a = "IE7_OS_UAC_017a"; 
        public const string IE7_OS_UAC_017b = "IE7_OS_UAC_017b"; 
        public const string IE7_OS_UAC_022a = "IE7_OS_UAC_022a"; 
        public const string IE7_OS_UAC_022b = "IE7_OS_UAC_022b"; 

        /// <summary>
        /// IE_PAGE_EXT_001 is the only PAGE identifier without a number after IE. The rest are
        /// grouped by that number: IE10, IE7, IE8, then IE9.
        /// </summary>
        public const string IE_PAGE_EXT_001 = "IE_PAGE_EXT_001"; 

        public const string IE10_PAGE_COMMENTS_001 = "IE10_PAGE_COMMENTS_001"; 
        public const string IE10_PAGE_NAMESPACES_001 = "IE10_PAGE_NAMESPACES_001"; 
        public const string IE10_PAGE_XML_001 = "IE10_PAGE_XML_001"; 

        public const string IE7_PAGE_BASE_001 = "IE7_PAGE_BASE_001"; 
        public const string IE7_PAGE_OBJECT_001 = "IE7_PAGE_OBJECT_001"; 
        public const string IE7_PAGE_PROLOG_001 = "IE7_PAGE_PROLOG_001"; 

        public const string IE8_PAGE_ENCODE_001 = "IE8_PAGE_ENCODE_001"; 
        public const string IE8_PAGE_HTTPS_001 = "IE8_PAGE_HTTPS_001"; 
        public const string IE8_PAGE_UPLOAD_001 = "IE8_PAGE_UPLOAD_001"; 

        public const string IE9_PAGE_AUTOBIND_001 = "IE9_PAGE_AUTOBIND_001"; 
        /// <summary>
        /// FRAME is the only PAGE topic with two counters.
        /// </summary>
        public const string IE9_PAGE_FRAME_001 = "IE9_PAGE_FRAME_001"; 
        public const string IE9_PAGE_FRAME_002 = "IE9_PAGE_FRAME_002"; 
        /// <summary>
        /// Shares topic and counter with IE7_PAGE_OBJECT_001 but differs in the number after IE, so
        /// the two are distinct strings.
        /// </summary>
        public const string IE9_PAGE_OBJECT_001 = "IE9_PAGE_OBJECT_001"; 

        /// <summary>
        /// None of these three has a number after IE. IE_PLUGINS_001 begins with the same text as
        /// the group constant IE_PLUGINS, but nothing in this class links them.
        /// </summary>
        public const string IE_BHO_001 = "IE_BHO_001"; 
        public const string IE_EXTERNAL_PLUGINS_001 = "IE_EXTERNAL_PLUGINS_001"; 
        public const string IE_PLUGINS_001 = "IE_PLUGINS_001"; 

        /// <summary>
        /// CSS identifiers carry no topic word, only the number after IE and a counter, so
        /// IE7_CSS_001 and IE8_CSS_001 differ solely in that number.
        /// </summary>
        public const string IE10_CSS_001 = "IE10_CSS_001"; 

        public const string IE7_CSS_001 = "IE7_CSS_001"; 
        public const string IE7_CSS_002 = "IE7_CSS_002"; 
        public const string IE7_CSS_003 = "IE7_CSS_003"; 
        public const string IE7_CSS_004 = "IE7_CSS_004"; 
        public const string IE7_CSS_005 = "IE7_CSS_005"; 
        public const string IE7_CSS_006 = "IE7_CSS_006"; 

        public const string IE8_CSS_001 = "IE8_CSS_001"; 
        public const string IE8_CSS_002 = "IE8_CSS_002"; 

        public const string IE9_CSS_001 = "IE9_CSS_001"; 

        /// <summary>
        /// Reached as RuleNames.IE10. Its single constant holds the same text as the outer
        /// IE10_PAGE_XML_001, so either reference yields an equal string.
        /// </summary>
        public class IE10
        {
           public const string IE10_PAGE_XML_001 = "IE10_PAGE_XML_001";
        }
        
        /// <summary>
        /// DOM identifiers: four for IE10, one for IE11, three for IE8 and ten for IE9, with the
        /// IE9 counters running from 001 to 010 without gaps.
        /// </summary>
        public const string IE10_SCRIPT_DOM_001 = "IE10_SCRIPT_DOM_001"; 
        public const string IE10_SCRIPT_DOM_002 = "IE10_SCRIPT_DOM_002"; 
        public const string IE10_SCRIPT_DOM_003 = "IE10_SCRIPT_DOM_003"; 
        public const string IE10_SCRIPT_DOM_004 = "IE10_SCRIPT_DOM_004"; 
        public const string IE11_SCRIPT_DOM_001 = "IE11_SCRIPT_DOM_001"; 
        public const string IE8_SCRIPT_DOM_001 = "IE8_SCRIPT_DOM_001"; 
        public const string IE8_SCRIPT_DOM_002 = "IE8_SCRIPT_DOM_002"; 
        public const string IE8_SCRIPT_DOM_003 = "IE8_SCRIPT_DOM_003";
        public const string IE9_SCRIPT_DOM_001 = "IE9_SCRIPT_DOM_001"; 
        public const string IE9_SCRIPT_DOM_002 = "IE9_SCRIPT_DOM_002"; 
        public const string IE9_SCRIPT_DOM_003 = "IE9_SCRIPT_DOM_003"; 
        public const string IE9_SCRIPT_DOM_004 = "IE9_SCRIPT_DOM_004"; 
        public const string IE9_SCRIPT_DOM_005 = "IE9_SCRIPT_DOM_005"; 
        public const string IE9_SCRIPT_DOM_006 = "IE9_SCRIPT_DOM_006"; 
        public const string IE9_SCRIPT_DOM_007 = "IE9_SCRIPT_DOM_007"; 
        public const string IE9_SCRIPT_DOM_008 = "IE9_SCRIPT_DOM_008"; 
        public const string IE9_SCRIPT_DOM_009 = "IE9_SCRIPT_DOM_009"; 
        public const string IE9_SCRIPT_DOM_010 = "IE9_SCRIPT_DOM_010";

        /// <summary>
        /// EVENTS appears only for IE10, with two entries, and IE11, with three.
        /// </summary>
        public const string IE10_SCRIPT_EVENTS_001 = "IE10_SCRIPT_EVENTS_001"; 
        public const string IE10_SCRIPT_EVENTS_002 = "IE10_SCRIPT_EVENTS_002"; 
        public const string IE11_SCRIPT_EVENTS_001 = "IE11_SCRIPT_EVENTS_001"; 
        public const string IE11_SCRIPT_EVENTS_002 = "IE11_SCRIPT_EVENTS_002"; 
        public const string IE11_SCRIPT_EVENTS_003 = "IE11_SCRIPT_EVENTS_003"; 

        /// <summary>
        /// IE_SCRIPT_UA_001 and IE8_SCRIPT_UA_001 further down hold different text, so they are
        /// separate names despite sharing the UA topic.
        /// </summary>
        public const string IE_SCRIPT_UA_001 = "IE_SCRIPT_UA_001"; 
        public const string IE_SCRIPT_VERSION_001 = "IE_SCRIPT_VERSION_001"; 

        /// <summary>
        /// IE11 script topics with one entry each, except STYLE, which has 001 and 002.
        /// </summary>
        public const string IE11_SCRIPT_EXEC_001 = "IE11_SCRIPT_EXEC_001"; 
        public const string IE11_SCRIPT_LOAD_001 = "IE11_SCRIPT_LOAD_001"; 
        public const string IE11_SCRIPT_POPUP_001 = "IE11_SCRIPT_POPUP_001"; 
        public const string IE11_SCRIPT_SCROLL_001 = "IE11_SCRIPT_SCROLL_001"; 
        public const string IE11_SCRIPT_SELECTION_001 = "IE11_SCRIPT_SELECTION_001"; 
        public const string IE11_SCRIPT_SIZE_001 = "IE11_SCRIPT_SIZE_001"; 
        public const string IE11_SCRIPT_STYLE_001 = "IE11_SCRIPT_STYLE_001"; 
        public const string IE11_SCRIPT_STYLE_002 = "IE11_SCRIPT_STYLE_002"; 
        public const string IE11_SCRIPT_XDR_001 = "IE11_SCRIPT_XDR_001"; 

        public const string IE7_SCRIPT_DHTML_001 = "IE7_SCRIPT_DHTML_001"; 

        public const string IE8_SCRIPT_JSON_001 = "IE8_SCRIPT_JSON_001"; 

        public const string IE7_SCRIPT_OPENER_001 = "IE7_SCRIPT_OPENER_001"; 

        public const string IE7_SCRIPT_STATUSBAR_001 = "IE7_SCRIPT_STATUSBAR_001"; 

        /// <summary>
        /// ATTR is the only topic in this IE8 run with two counters.
        /// </summary>
        public const string IE8_SCRIPT_ATTR_001 = "IE8_SCRIPT_ATTR_001"; 
        public const string IE8_SCRIPT_ATTR_002 = "IE8_SCRIPT_ATTR_002"; 
        public const string IE8_SCRIPT_CASE_001 = "IE8_SCRIPT_CASE_001"; 
        public const string IE8_SCRIPT_CLASS_001 = "IE8_SCRIPT_CLASS_001"; 
        public const string IE8_SCRIPT_FSO_001 = "IE8_SCRIPT_FSO_001"; 
        public const string IE8_SCRIPT_SRC_001 = "IE8_SCRIPT_SRC_001"; 
        public const string IE8_SCRIPT_UA_001 = "IE8_SCRIPT_UA_001"; 

        public const string IE8_SCRIPT_URLHASH_001 = "IE8_SCRIPT_URLHASH_001"; 


        /// <summary>
        /// IE9 script topics. LANG has 001 and 002, and the rest have one entry each.
        /// </summary>
        public const string IE9_SCRIPT_LANG_001 = "IE9_SCRIPT_LANG_001"; 
        public const string IE9_SCRIPT_LANG_002 = "IE9_SCRIPT_LANG_002"; 
        public const string IE9_SCRIPT_MATH_001 = "IE9_SCRIPT_MATH_001"; 
        public const string IE9_SCRIPT_MIME_001 = "IE9_SCRIPT_MIME_001"; 
        public const string IE9_SCRIPT_MOUSE_001 = "IE9_SCRIPT_MOUSE_001"; 
        public const string IE9_SCRIPT_XML_001 = "IE9_SCRIPT_XML_001"; 

        /// <summary>
        /// These keep the lowercase x of the group constant IE_x64, so under ordinal comparison
        /// their text differs from an upper-case X spelling.
        /// </summary>
        public const string IE_x64_001 = "IE_x64_001"; 
        public const string IE_x64_002 = "IE_x64_002"; 

        /// <summary>
        /// XSLT identifiers appear only for IE9, with PROCESS counters running from 001 to 003.
        /// </summary>
        public const string IE9_XSLT_PROCESS_001 = "IE9_XSLT_PROCESS_001"; 
        public const string IE9_XSLT_PROCESS_002 = "IE9_XSLT_PROCESS_002"; 
        public const string IE9_XSLT_PROCESS_003 = "IE9_XSLT_PROCESS_003"; 
    }
}
