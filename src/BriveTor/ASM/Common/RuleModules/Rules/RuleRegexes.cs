namespace BriveTor.ASM.Common.RuleModules.Rules
{
    /// <summary>
    /// Define the Regex used to idendify the usage.
    /// This Regex need to meet the following requrements:
    ///     --Matched one kind of usage
    /// The _001 and alike is used to indicate different usage.
    /// </summary>
    public static class RuleRegexes
    {
        /// <summary>
        /// Javascript regex class
        /// </summary>
        public static class Lib
        {
            /// <summary>
            /// IE related javascript regexes.
            /// </summary>
            public static class IE
            {
                #region ie9 library regex.
                /// <summary>
                /// IE9_LIB_DOJO_001 and IE9_LIB_JQUERY_001 are used to detect javascript library versions.
                /// For that some lib version may move a lot. 
                /// Example:The lib dojo 1.5 we have changed property .version to .ver.
                /// </summary>
                public const string IE9_LIB_DOJO_001 = @"(?<capturedGroup>dojo\.version)\s*?\=\s*?\{.*?\}";

                /// <summary>
                /// IE9_LIB_JQUERY_001 is the regex for detecting usages of jquery version.
                /// For that the version of jquery will change a lot.
                /// So here capture the api name version of this javascript library.
                /// Example:
                /// jQuery.prototype = {
                ///     // The current version of jQuery being used
                ///        jquery: "1.10.1",
                ///        constructor: jQuery
                /// };
                /// </summary>
                public const string IE9_LIB_JQUERY_001 = @"jQuery\.prototype\s*?\=\s*?.*?jquery\:\s*?['""](?<ver>.*?)['""]";

                /// <summary>
                /// IE9_LIB_JQUERY_002_Regex1 for detecting the first kind of usage
                /// </summary>
                public const string IE9_LIB_JQUERY_002_Regex1 = @"\$\.extend\(\s*?\$\.ui\,\s*?\{\s*?version\:\s*?['""](?<ver>.*?)['""]";

                /// <summary>
                /// IE9_LIB_JQUERY_002_Regex2 for detecting the first kind of usage
                /// </summary>
                public const string IE9_LIB_JQUERY_002_Regex2 = @"\$\.ui\s*?\=\s*?\{\s*?version\:\s*?['""](?<ver>.*?)['""]";
                #endregion

                /// <summary>
                /// IE9_LIB_PROTOTYPE_001 is the regex for detecting Prototype's version.
                /// For that the version of prototype will change a lot.
                /// So here capture the api name of this javascript library.
                /// </summary>
                public const string Prototype_001 = @"\bvar\s+Prototype\s*=\s*{\s*Version\s*:\s*'(?<ver>.*?)'";

                /// <summary>
                /// IE9_LIB_MOOTOOLS_001 if the regex for detecting MooTools' versions.
                /// For that the version of mootools will change a lot.
                /// So here capture the api name of this javascript library.
                /// </summary>
                public const string MooTools_001 = @"(\bvar\s+|\bthis\.)MooTools\s*=\s*{\s*'?version'?\s*:\s*'(?<ver>.*?)'";

                /// <summary>
                /// IE9_LIB_SCRIPTACULOUS_001 if the regex for detecting Scriptaculous' versions.
                /// For that the version of scriptaculous will change a lot.
                /// So here capture the api name of this javascript library.
                /// </summary>
                public const string Scriptaculous_001 = @"\bvar\s+Scriptaculous\s*=\s*{\s*Version\s*:\s*'(?<ver>.*?)'";
            }
        }

        /// <summary>
        /// Define the regex related to the obsolete API or attribute.
        /// These API or attributes may be considered not to function normally in IE8 mode.
        /// </summary>
        public static class Obsolete
        {
            /// <summary>
            /// Common regexes
            /// </summary>
            public static class Common
            {
                /// <summary>
                /// Cdf_001 used to detect usage of cdf.
                /// </summary>
                public const string Cdf_001 = @"\bhref\b\s*=\s*[""']\s*[\w/:]+\.cdf\s*[""']";

                /// <summary>
                /// Regex to detect the usage of gopher and telnet protocol.
                /// </summary>
                public const string Proto_001 = @"(telnet|gopher)://(?:.*)\.(?:.*)";
            }

            /// <summary>
            /// IE obsolete regexes.
            /// </summary>
            public static class IE
            {
                /// <summary>
                /// IE10_Vml_001 used to detect usage of vml.
                /// </summary>
                public const string IE10_Vml_001 = @"urn\:schemas-microsoft-com\:vml";
            }
        }

        /// <summary>
        /// Page Regex class
        /// </summary>
        public static class Page
        {
        /// <summary>
        /// Common regexes
        /// </summary>
        public static class Common
            {
                /// <summary>
                /// Https_001 used to detect the usage of http and https
                /// </summary>
                public const string Https_001 = "(?<http>http://).*?(?<https>https://)|(?<https>https://).*?(?<http>http://)";

                /// <summary>
                /// Upload_001 used to detect the usage of input file.
                /// </summary>
                public const string Upload_001 = @"\<input.*?(type\s*=\s*?[""'].*?file.*?[""'])";

                /// <summary>
                /// Fram_001 used to ensure the iframe is full page frame.
                /// </summary>
                public const string Frame_001 = @"\<IFRAME.*?height\s*:\s*100%.*?\>";

                /// <summary>
                /// Base_001_Regex1 targets HTML base (must have had no a regex to capture because the regex is too simple).
                /// </summary>
                public const string Base_001_Regex1 = "<base\\b[^>]*?>";

                /// <summary>
                /// Base_001_Regex2 targets the header.
                /// </summary>
                public const string Base_001_Regex2 = @"<head\b[^>]*?>.*(?!</head>)(?<base><base\b[^>]*?>).*?(?!</head>)</base>.*?</head>";

                /// <summary>
                /// Ext_001 idendify whether page has external url in current domain
                /// </summary>
                public const string Ext_001 = @"(http|ftp|https):\/\/[\w\-_]+(?:\.[\w\-_]+)+(?:[\w\-\.,@?^=%&amp;:/~\+#]*[\w\-\@?^=%&amp;/~\+#])?";
            }

            /// <summary>
            /// IE page regexes
            /// </summary>
            public static class IE
            {
                /// <summary>
                /// Object_001 identifies whether the this <code>object</code> has <code>param</code> children or not. 
                /// Because Edge mode will not reproduce such objects properly.
                /// </summary>
                public const string Object_001 = @"\<object(?!/\>)(.(?!\</object)(?!/\>))*?\<object.*?(\</object\>\s*)+";

                #region IE10
                /// <summary>
                /// Encode_001 used to detect if the page include IE8's custom special characters.
                /// For IE8 will treat UTF-7 as a special charset and will take some custom control character to be used
                /// as delimiter instead of "%"  which is generally used to encode special charater.
                /// To find this kind of custom control character who participates in characters encoding ,
                /// the regex match the absolute url.So that the complicated control character can be filtered.
                /// </summary>
                public const string Encode_001_Regex1 = @"\+ADw-";

                /// <summary>
                /// Encode_001_Regex2 is the regex for UTF-7 which always be used as the delimiter for US when used.
                /// </summary>
                public const string Encode_001_Regex2 = @"\+AD4-";

                /// <summary>
                /// IE10_Comments_001 used to detect usage of comments
                /// </summary>
                public const string IE10_Comments_001 = @"\<\!--\s*\[if[\s\w]+IE[\s\d]*\].*\<s*\!\s*\[\s*endif\s*\]\s*--\s*\>";

                /// <summary>
                /// IE10_Xml_001 used to detect usage of xml. 
                /// </summary>
                public const string IE10_Xml_001 = @"\<xml.*?\>.*?\</xml\s*?\>";

                /// <summary>
                /// IE10_Namespace_001 used to detect usage of namespace
                /// </summary>
                public const string IE10_Namespace_001 = @"\<\?import.+?\>";
                #endregion

                /// <summary>
                /// IE9_PAGE_OBJECT_001_Regex1 and IE9_PAGE_OBJECT_001_Regex2 for detecting the first kind of usage of <object> name
                /// </summary>
                public const string IE9_PAGE_OBJECT_001_Regex1 = @"\<object[^>]+name=[""'](?<objName>.*?)[""'].*?name=[""']\k<objName>[""']";

                /// <summary>
                /// IE9_PAGE_OBJECT_001_Regex2 for detecting the first kind of usage of <object> name
                /// </summary>
                public const string IE9_PAGE_OBJECT_001_Regex2 = @"\b(?<var>\w+?)\s*=\s*window\[[""'](?<objName>\w+?)[""']\].*?(?<varAccess>\k<var>\.)";

                /// <summary>
                /// IE9_PAGE_FRAME_002 for detecting the usage of <iframe>. Capture only the js codes about iframe.
                /// Example：name="<iframe name='binding' src=\"javascript:var x='BINDING_x0TABLE'; document.open();parent.document.write('hello m9');document.close();\""  width="0" height="0"
                /// </summary>
                public const string IE9_PAGE_FRAME_002 = @"=""javascript\:[^""]+(?<jsProtocol>return\s)";
            }
        }

        /// <summary>
        /// CSS Regex class.
        /// </summary>
        public static class Render
        {
            /// <summary>
            /// Common regexes
            /// </summary>
            public static class Common
            {
                /// <summary>
                /// Css_001 used to capture the usage of CSS star-hack.
                /// </summary>
                public const string Css_001 = @"(?<capture>\*\s*html)\s+\w*?";

                /// <summary>
                /// Css_002 used to detect the usage of CSS underline-hack.
                /// </summary>
                public const string Css_002 = @"\b_\w+\s*:\s*?[""']?\w+[""']?";

                /// <summary>
                /// Css_004 for detecting the first kind of usage
                /// </summary>
                public const string Css_004 = @"\>\s*\w*\s*?\{";

                /// <summary>
                /// Css_005 for detecting the second kind of usage
                /// </summary>
                public const string Css_005 = @"\+\s*\w*\s*?\{";

                /// <summary>
                /// Css_006 for detecting the third kind of usage.
                /// </summary>
                public const string Css_006 = @":first-child\s*\+\s*\w*\s*?\{";

                /// <summary>
                /// IE10ToFF for detecting the usage of css expression
                /// </summary>
                public const string Css_IE8001_FF0011 = @"\b\w+\s*:\s*expression";

                /// <summary>
                /// IE10ToFF for detecting the usage of vml
                /// </summary>
                public const string Css_IE8002_FF0021 = @"(?<capture>\bv\\:)\s*?(?:\*\s*\{|\w*?\b)";

                /// <summary>
                /// IE10ToFF for detecting the usage of css expression
                /// </summary>
                public const string Css_IE10001_FF008 = @"\bfilter\s*\:\s*?((?!function)[^\<\>\)])*?\([^\<\>]*?\)";
            }

            /// <summary>
            /// FF related css regexes.
            /// </summary>
            public static class FF
            {
                /// <summary>
                /// Css_007 used to detect the usage of css behavior
                /// </summary>
                public const string Css_007 = @"\bbehavior\s*:\s*?url\(.*?\)";
                
                /// <summary>
                /// Css_009 used to capture the usage of css zoom
                /// </summary>
                public const string Css_009 = @"\b(?<capture>zoom\s*:\s*\d*\.?\d+?)\s*(?:[;\}]|(?:[%\s]|(?<=\d))$)";
                
                /// <summary>
                /// Css_010 used to detect the usage of ms- extension in css
                /// </summary>
                public const string Css_010 = @"(?<capture>-ms-[\w-]+)\s*:.*?(?:[;\}]|[""'\)\s\w]$)";
            }

            /// <summary>
            /// IE related css regexes.
            /// </summary>
            public static class IE
            {
                 /// <summary>
                /// Css_003 used to detect the usage of css*/ hack technique in css file.
                /// </summary>
                public const string Css_003 = @"['|""|^|\s*][a-zA-Z-]*/\*\*/:.*?[;|$|}|""|']";

                /// <summary>
                /// Css_IE9001_1 and Css_IE9001_2 for detecting the first kind of usage.
                /// </summary>
                public const string Css_IE9001_1 = @"(?<varAccessor>document(\.styleSheets|\[[""']styleSheets[""']\])\[[\d]*\](\.title|\[[""']title[""']\]))\s*=[^=]";

                /// <summary>
                /// Css_IE9001_2 for detecting the first kind of usage.
                /// </summary>
                public const string Css_IE9001_2 = @"\b(?<var>\w+?)\s*=\s*document(\.styleSheets|\[""styleSheets""\])\[\d\](?<internal>.*?)(?<varAccess>\k<var>.title)\s*=[^=]";
            }
        }

        /// <summary>
        /// Script Regex class
        /// </summary>
        public static class Script
        {
            /// <summary>
            /// Common regexes
            /// </summary>
            public static class Common
            {
                /// <summary>
                /// Version_001 used to detect the usage of docment mode/compatibility view in page.
                /// </summary>
                public const string Version_001 = @"\[if.*(IE).*?\>";

                /// <summary>
                /// UrlHash_001 used to detect url hash usage
                /// </summary>
                public const string UrlHash_001 = @"window\.location\.hash";

                /// <summary>
                /// Dhtml_001 used to detect the usage of dhtml.
                /// </summary>
                public const string Dhtml_001 = "text/x-scriptlet";

                /// <summary>
                /// Json_001 used to detect the usage of json.
                /// </summary>
                public const string Json_001 = @"JSON\s*=|(!this\s*.\s*JSON)";

                /// <summary>
                /// StatusBar_001 used to capture the usage of statusbar.
                /// </summary>
                public const string StatusBar_001 = @"window\.status";

                /// <summary>
                /// Ua_001 used to detect the usage of user agent detection.
                /// </summary>
                public const string Ua_001 = @"(navigator\.(appVersion|userAgent|appName|product))";

                /// <summary>
                /// Attr_002 is the regex for detecting the second kind of usage
                /// </summary>
                public const string Attr_002 = @"(attributes\[.[a-zA-z]*.\])";

                /// <summary>
                /// Class_001 is the regex for detecting the second kind of usage
                /// </summary>
                public const string Class_001 = @"[g|s]etattribute\(\s*['""]\s*?classname\s*?['""].*?\s";

                /// <summary>
                /// Dom_IE8001_FF008 is the regex for matching the insertion of <tbody> to a <table>
                /// This API behave differently in IE8 and IE9.
                /// </summary>
                public const string Dom_IE8001_FF008 = @"(?<tableCreate>document\.createElement\(['""]table['""]\)|\$\(['""]<table.*?['""]\)|\.innerHTML\s*?=\s*?[""'][^""']*?\<table.*?[""']|\.append\([""']<table.*?[""']\))(?<internal>.+?)(?<tbodyAccess>\.(?:getElementsByTagName\([""']tbody[""']\)|\$\([""']tbody[""'],?.*?\)|find\([""']tbody[""']\)|tBodies\[\d+\]))";

                /// <summary>
                /// Dom_IE9001_FF001 is the regex for matching API "createElement"
                /// </summary>
                public const string Dom_IE9001_FF001 = @"(\.createElement\s*?\(\s*?""\s*?\<)";

                /// <summary>
                /// Dom_IE9003_FF009 is the regex for the first kind of innerhtml.
                /// e.g. document.getElementsByTagName('pre')[0].innerHTML = ""; (see innerhtml.html)
                /// </summary>
                public const string Dom_IE9003_FF009 = @"(?:document\.getElementsByTagName\([""'](?<elem>pre|textarea)[""']\)|document\.getElementById\([""'](?<elem>.+?)[""']\))(?<internal>.+?)(?<innerHtml>(?:\b\w*)?\.(?:innerHTML\s*=|text\s*\())";

                /// <summary>
                /// Case_001_MemberAccess is the regex for getting elment by id which appeard.
                /// e.g.:document.getElementById("aliasId").A = ""A"";
                /// </summary>
                public const string Case_001_MemberAccess = @"getElementById\([""'](?<idName>.+?)[""']\)";

                /// <summary>
                /// Case_001_GettingId is the regex for getting the Id
                /// </summary>
                public const string Case_001_GettingId = @"<\w+\b[^>]*?\bid\s*=\s*[""'](?<id>.+?)[""'].*?/?>";

                /// <summary>
                /// Case_001_GettingId is the regex for getting the name
                /// </summary>
                public const string Case_001_GettingName = @"<\w+\b[^>]*?\bname\s*=\s*[""'](?<name>.+?)[""'].*?/?>";

                /// <summary>
                /// Dom_IE8003_Url_FF001 is the regex for matching the api which behaves differently in IE8 and IE9 mode.
                /// We only get the property matched
                /// In IE8 mode we return the exact url.In IE9 mode we return absolute url. 
                /// e.g. document.location.href
                /// </summary>
                public const string Dom_IE8003_Url_FF001 = @"\b\w*?\.(?:href|getAttribute\([""']href[""']\))";

                /// <summary>
                /// Src_001 used to detect the usage of linked script which is irrelevant to the sub element <code>script</code>.
                /// </summary>
                public const string Src_001 = @"<script[^>]*?src\s*=\s*(?<url>[""'][a-z://._]*://[a-z://._]*[""'])";

                /// <summary>
                ///  Mime_001 used to detect MIME type in link element.
                /// </summary>
                public const string Mime_001 = @"<link.*?(rel=[""']stylesheet[""']).*?(type=[""'][\w/:]+[""'])?.*?/?>";

                /// <summary>
                /// regex for pure Scripting.FileSystemObject object
                /// </summary>
                public const string Fso_001_Pure = @"(?<pure>Scripting\.FileSystemObject)";

                /// <summary>
                /// regex for Scripting.FileSystemObject in <serverSide> block
                /// </summary>
                public const string Fso_001_ServerSide = @"(?<=\<%).*(?<serverSide>Scripting\.FileSystemObject).*(?=\%>)";
            }

            /// <summary>
            /// FF related js regexes.
            /// </summary>
            public static class FF
            {
                /// <summary>
                /// Dom_003 used to capture the first kind of html dom method not supported on FF3.
                /// </summary>
                public const string Dom_003 = @"(?<elem>\b\w+?)\s*=\s*\w+\.createElement\([\""\']{1}select[\""\']{1}\)(?:.|\n)*(?<child>\b\w+?)(?=\s*=\s*\k<elem>\.appendChild\(\s*(?<param>\w+)\)\s*)(?:.|\n)*(?<sel>\b(?:\k<child>|\k<param>)\.selected)";

                /// <summary>
                /// Dom_004 used to detect the second kind of firefox dom incompatibility. 
                /// </summary>
                /// <remarks>
                /// RegEx not strict enough to distuinguish repeated set to same value
                /// Example
                /// 			    document.naughty.setAttribute("type", "radio");
                /// 			    document.naughty.type = "radio";
                /// 			    document.naughty.setAttribute("type", "button");
                /// #FP2, this should not be reported twice
                /// </remarks>
                public const string Dom_004 = @"\b(?<var>\w+?)\s*=\s*document\.createElement\([""']input[""']\)(?<internal1>.*?)(?<varAccess>\k<var>.value)(?<internal2>.*?)(?:\k<var>\.(?:type\s*=\s*[""']radio[""']|setAttribute\([""']type[""'],\s*[""']radio[""']\)))";

                /// <summary>
                /// Event_001 used to detect the third kind of usage of eventless selectors.
                /// </summary>
                public const string Event_001 = @"(?<element>\b\w+).attachEvent.*(?<clone>\k<element>\.(?:clone|cloneNode))";

                /// <summary>
                /// Event_004 is used to detect the usage of IE2 exclusive event model.
                /// </summary>
                public const string Event_004 = @"if\s*\(\s*document(?:.all|\s*\[\s*(?:'|"")all(?:'|"")\s*\]\s*)\)";
            }

            /// <summary>
            /// IE related js regexes.
            /// </summary>
            public static class IE
            {
                #region IE10
                /// <summary>
                /// Opner_001 used to detect the usage of opner.
                /// </summary>
                public const string Opener_001 = "window.opener([\\s]*)=([\\s]*)self";

                /// <summary>
                /// Attr_001 is the regex for detecting the first kind of usage
                /// </summary>
                public const string Attr_001 = @"(attributes\[[0-9]*\])";

                /// <summary>
                /// IE9_DOM_004_Regex1 is the regex for matching the API "createDocumentFragment"
                /// For that getElementById do not exiit in document fragment's scope.
                /// </summary>
                public const string Script_IE9_DOM_004 = @"(?<var>[a-zA-Z_$][0-9a-zA-Z_$]*)?\s*=\s*document\.createDocumentFragment\(\).*?(?<apiAccess>\k<var>\.getElementById)";

                /// <summary>
                /// IE9_DOM_005_Regex1 is the regex for matching the API getElementsByTagName
                /// We check the value of argument.
                /// </summary>
                public const string Script_IE9_DOM_005 = @"document\.getElementsByTagName\(['""](?<tagName>[A-Za-z]+)['""]\)";

                /// <summary>
                /// IE9_DOM_006_Regex1 is the regex for matching the API "appendChild" and "insertBefore"
                /// If "appendChild" or "insertBefore" is applied to the descendant of document,it may be considered to impact the layout.
                /// </summary>
                public const string Script_IE9_DOM_006 = @"document\.(appendChild|insertBefore)";

                /// <summary>
                /// IE10_DOM_001 is for doPostBack
                /// </summary>
                public const string Script_IE10_DOM_001 = @"(?<!function\s*)(?<decl>__doPostBack)\s*\(";

                /// <summary>
                /// IE9_ResponseXML is the regex for matching the property "reponseXml"
                /// </summary>
                public const string IE9_ResponseXML = @"\.responseXml";

                /// <summary>
                /// Some addEventListener is issued with event type as variable,Typical case is below .
                ///  Example: 
                /// 	var dragDetectEvent = isSafari ? "startdrag" : "dragdetect" ;
                ///	element.addEventListener(dragDetectEvent , function(e)...;
                /// We use the templates to varify  whether event type is provided as string parameter or variable. 
                /// </summary>
                public const string IE10_Script_Events_Template_001 = @"addEventListener\s*\(\s*[""']{0}[""']\s*\,";

                /// <summary>
                /// Template to create specific regex for specific event name with dot  as modifiers.
                /// </summary>
                public const string IE10_Script_Events_Template_002 = @"\.\s*({0})\s*=";

                /// <summary>
                /// Template to create specific regex for specific event name without dot  as modifiers,but with whitespaces around.
                /// </summary>
                public const string IE10_Script_Events_Template_003 = @"\s+({0})\s*=";

                /// <summary>
                /// Matches a .button read on e or args, with whitespace allowed around the dot. The
                /// names are not anchored with \b, so any identifier ending in e or args also
                /// matches, such as node.button.
                /// </summary>
                public const string IE10_Script_Mouse_001 = @"(e|args)\s*\.\s*button";
                #endregion

                #region IE9
                /// <summary>
                /// IE9_Lang_001 is the regex for detecting the being assigned to the window.event.
                /// Because window.event will return null object. 
                /// </summary>
                public const string IE9_Lang_001 = @"\bvar\s+(?<var>\b[a-zA-Z_$][\w$]*?)\s*=\s*[a-zA-Z_$][\w$]*[\.\[][\w$\.\[\]\""\']+";

                /// <summary>
                /// IE9_Lang_002 is the regex for detecting the.
                /// eval is unsafe,at least will throw eval details to the page. 
                /// </summary>
                public const string IE9_Lang_002 = @"\bvar\s+(?<var>\b[a-zA-Z_$][\w$]*?)\s*=\s*(?:window.)?eval(?!\s*\()";

                /// <summary>
                /// IE9_Math_001 is the regex for detecting the usage of Math even when it is in multiple lines.
                /// </summary>
                public const string IE9_Math_001 = @"\bMath\.(?:acos|asin|atan|atan2|exp|sqrt|log|sin|cos|tan|pow)\s*\(.*?\)";

                /// <summary>
                /// IE9_SCRIPT_DOM_008_Regex1 for detecting the first kind of usage
                /// </summary>
                public const string IE9_SCRIPT_DOM_008_Regex1 = @"document\.getElementById\(['""](?<elementId>.*?)['""]\)(?<capturedGroup>\.(innerHTML|innerText))";

                /// <summary>
                /// IE9_SCRIPT_DOM_008_Regex2 for detecting the second kind of usage.
                /// Identifier introduced as keys of a HashMap table are not considered. (e.g. bpm.completeAuthenticationList[0].displayInnerHTML = displayInnerHTML;)
                /// </summary>
                public const string IE9_SCRIPT_DOM_008_Regex2 = @"\b(?<var>\w+?)\s*=\s*document.getElementById\(['""](?<elementId>.*?)['""]\).*?\k<var>(?<capturedGroup>\.(innerText|innerHTML))";

                /// <summary>
                /// IE9_SCRIPT_DOM_009_Regex3 for detecting the third kind of usage with getElementById containing only one identity in the argument
                /// </summary>
                public const string IE9_SCRIPT_DOM_008_Regex3 = @"id=\""(?<elementId><elementIDs>)\""";

                /// <summary>
                /// IE9_SCRIPT_DOM_010_Regex1 for detecting the first kind of usage.
                /// </summary>
                public const string IE9_SCRIPT_DOM_010_Regex1 = @"\<iframe[^>]*?id=\""(?<captureGroup>[^\""]*?)\""";

                /// <summary>
                /// IE9_SCRIPT_DOM_010_Regex2 for detecting the second kind of usage
                /// </summary>
                public const string IE9_SCRIPT_DOM_010_Regex2 = @"\b(?<var>\w+?)\s*=\s*document.getElementById\(['""](?<capturedIframe><iframeIDs>)['""]\).*?(?<captureGroup>removeChild\(\k<var>\))";
                #endregion
            }
        }

        /// <summary>
        /// XSLT Regex class.
        /// </summary>
        public static class Xslt
        {
            /// <summary>
            /// Regexes used in IE.
            /// </summary>
            public static class IE
            {
                /// <summary>
                /// Xslt_001 is the regex for detecting the .xsl file's namespace captured by http://www.w3.org/TR/WD-xsl.
                /// </summary>
                public const string Xslt_001 = @"<xsl:stylesheet.*?(?<namespace>http://www.w3.org/TR/WD-xsl).*?>";

                /// <summary>
                /// Xslt_002 is the regex for detecting xslt codes.
                /// </summary>
                public const string Xslt_002 = @"<\?(?<name>xml-stylesheet).*?>";

                /// <summary>
                /// Xslt_003 is the regex for detecting output method xml.
                /// </summary>
                public const string Xslt_003 = @"<xsl:output.*?(?<method>method\s*=\s*""xml"").*?>";
            }
        }
    }
}
