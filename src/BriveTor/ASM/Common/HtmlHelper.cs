/*
 * Turns captured report HTML into static pages for saving or printing, using HtmlAgilityPack. Each
 * string overload parses the markup with StringToHtmlDoc, runs the matching in-place transform on
 * the document, and writes it back through HtmlDocToString. The transforms strip interactive
 * elements, reveal hidden rows, inline or absolutize stylesheet and image references, and swap CSS
 * background images for img elements. SaveAsHtml chains interactivity removal, group expansion and
 * resource download in that order. The download step puts images and stylesheets in a folder
 * beside the output file and rewrites references to point there. Network reads use WebClient or
 * HttpWebRequest and retry only when a request times out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using System.Web;
using BriveTor.ASM.Common.Tuples.Generic;
using HtmlAgilityPack;
using BriveTor.ASM.Utilities;
using BriveTor.ASM.Common.Extensions;

using BriveTor.ASM.Common.Web.CSSParser;


namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Holds only static members; the private constructor stops instances from being created.
    /// </summary>
    public class HtmlHelper
    {
        /// <summary>
        /// Upper bound on timed-out attempts in DownloadString; other failures stop it after a
        /// single try. The field is static and mutable, so every caller shares it.
        /// </summary>
        private static int _maxReadResponseAttempts = 5;

        private HtmlHelper()
        {
            
            
        }


        /// <summary>
        /// Maps every colgroup to its enclosing table, so the list holds tables rather than
        /// colgroups. It then copies the style of the last table onto each earlier one. For
        /// example, with three tables whose last has style 'width:800px', the first two get that
        /// style too. A table holding two colgroups appears twice in the list.
        /// </summary>
        public static string AlignTablesWithColGroups(string html)
        {
            HtmlDocument doc = StringToHtmlDoc(html);
            //get all node that are colgroups
            List<HtmlNode> colGroupList = doc.DocumentNode.Descendants().Where(n => n.Name.Equals("colgroup", StringComparison.OrdinalIgnoreCase)).Select(colGroup => GetParentTableNodeForColGroup(colGroup)).Where(n => n != null).ToList();
            // With fewer than two tables there is nothing to align, so the original string comes
            // back unchanged and is not re-serialized.
            if (colGroupList.Count <= 1)
            {
                return html;
            }
            //get the last colgroup and is style
            string colGroupStyle = colGroupList[colGroupList.Count - 1].GetAttributeValue("style", null);
            // If the last table has no style, all tables are left as they are rather than having
            // their style cleared.
            if (colGroupStyle == null)
            {
                return html;
            }
            //loop throug all style and replace the col group with the last one
            for (int i = 0; i < colGroupList.Count - 1; i++)
            {
                // SetAttributeValue overwrites an existing style or adds one when the table has
                // none.
                colGroupList[i].SetAttributeValue("style", colGroupStyle);
            }
            // Serializing through HtmlDocToString drops anything outside the html element, unlike
            // the early returns above.
            return HtmlDocToString(doc);
        }

        /// <summary>
        /// Parses the string, runs only the interactivity removal done by the private CleanUp, and
        /// serializes the result.
        /// </summary>
        public static string CleanUp(string html)
        {
            HtmlDocument doc = StringToHtmlDoc(html);
            CleanUp(doc);
            return HtmlDocToString(doc);
        }

        public static string CleanUp(string html, Uri url, CleanOptions options)
        {
            // Passing null for css makes Substitute gather stylesheets from the page itself when
            // background inlining is requested.
            return CleanUp(html, url, options, null);
        }

        public static string CleanUp(string html, Uri url, CleanOptions options, List<StyleSheet> css)
        {
            HtmlDocument doc = StringToHtmlDoc(html);

            CleanUp(doc, url, options, css);
            return HtmlDocToString(doc);
        }

        /// <summary>
        /// Runs each transform only when options contains its flag, always in this fixed order.
        /// Every step mutates the same document, so a later step sees the changes made by earlier
        /// ones.
        /// </summary>
        public static void CleanUp(HtmlDocument doc, Uri url, CleanOptions options, List<StyleSheet> css)
        {
            if (options.Contains(CleanOptions.InlineBackgroundImages))
            {
                Substitute(doc, css, url);
            }
            if (options.Contains(CleanOptions.RemoveInteractivity))
            {
                RemoveInteractivityElements(doc);
            }
            if (options.Contains(CleanOptions.ShowHiddenElements))
            {
                ShowHidden(doc);
            }
            if (options.Contains(CleanOptions.InlineStyleSheets))
            {
                InlineStyleSheets(doc, url);
            }
            if (options.Contains(CleanOptions.ReplaceAllUrlsToAbsolute))
            {
                AllUrlsToAbsolute(doc, url);
            } 
            if (options.Contains(CleanOptions.ExpandCollapsed))
            {
                ExpandGroups(doc);
            }
        }

        /// <summary>
        /// Always removes interactivity, replaces backgrounds using stylesheets found from the
        /// page, and makes link and img URLs absolute. It returns the whole document's OuterHtml,
        /// so content outside the html element is kept, unlike HtmlDocToString.
        /// </summary>
        public static string CleanUpForPrint(string html, Uri url, mshtml.HTMLDocument document)
        {
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);

            CleanUp(doc);
            Substitute(doc, null, url);
            AllUrlsToAbsolute(doc, url);

            return doc.DocumentNode.OuterHtml;
        }

        /// <summary>
        /// Does nothing when the url is null or empty. A WebException whose message, or inner
        /// message, mentions a timeout triggers one more attempt, and a failure on that retry is
        /// swallowed. Other WebExceptions are swallowed without a retry, while exceptions of any
        /// other type propagate.
        /// </summary>
        public static void DownloadFile(string url, string destfilename)
        {
            using (WebClient wClient = new WebClient())
            {
                if(string.IsNullOrEmpty(url)){
                    return;
                }

                try
                {
                    wClient.DownloadFile(url, destfilename);
                }
                catch (WebException ex)
                {
                    // Timeouts are detected by matching message text, not by WebException.Status
                    // as DownloadString does.
                    if (ex.Message.ContainsCI("The operation has timed out") || (ex.InnerException != null && ex.InnerException.Message.ContainsCI("The operation has timed out")))
                    {
                        try
                        {
                            wClient.DownloadFile(url, destfilename);
                        }
                        catch (WebException ex2)
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the transfer and returns without waiting for it. A WebException raised while
        /// starting is swallowed. new Uri(url) throws for strings that are not absolute URIs, and
        /// that exception is not caught.
        /// </summary>
        public static void DownloadFileAsync(string url, string destfilename)
        {
            using (WebClient wClient = new WebClient())
            {
                if (string.IsNullOrEmpty(url))
                {
                    return;
                }

                try
                {
                    wClient.DownloadFileAsync(new Uri(url), destfilename);
                }
                catch (WebException ex)
                {
                   
                }
            }
        }

        /// <summary>
        /// Same retry-once-on-timeout behaviour as the string overload, taking a Uri that is
        /// already parsed; a null url returns early.
        /// </summary>
        public static void DownloadFile(Uri url, string destfilename)
        {
            using (WebClient wClient = new WebClient())
            {
                if (url == null)
                {
                    return;
                }

                try
                {
                    wClient.DownloadFile(url, destfilename);
                }
                catch (WebException ex)
                {
                    if (ex.Message.ContainsCI("The operation has timed out") || (ex.InnerException != null && ex.InnerException.Message.ContainsCI("The operation has timed out")))
                    {
                        try
                        {
                            wClient.DownloadFile(url, destfilename);
                        }
                        catch (WebException ex2)
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a folder beside the output file, named after it without its extension; for
        /// example C:\out\report.html gives C:\out\report. CreateDirectory does nothing if the
        /// folder already exists. Images are handled before stylesheets, and both steps rewrite
        /// references in doc to paths relative to the saved file.
        /// </summary>
        public static void DownloadRelatedFiles(Uri baseUrl, HtmlDocument doc, string filename)
        {
            DirectoryInfo dir = System.IO.Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename)));

            DownloadImages(baseUrl, doc, dir);
            DownloadStyleSheets(baseUrl, doc, dir);
        }

        /// <summary>
        /// String wrapper: the returned HTML has its img src and link href values rewritten to
        /// point into the local folder.
        /// </summary>
        public static string DownloadRelatedFiles(Uri baseUrl, string html, string filename)
        {
            HtmlDocument doc = StringToHtmlDoc(html);
            DownloadRelatedFiles(baseUrl, doc, filename);

            return HtmlDocToString(doc);
        }

        /// <summary>
        /// Issues an HTTP/1.0 GET with keep-alive off and returns the body, or an empty string if
        /// every attempt fails. A null url throws at the ToString call before any request is made.
        /// </summary>
        public static string DownloadString(Uri url)
        {
            string strResponse = string.Empty;

            if (!string.IsNullOrEmpty(url.ToString()))
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.ContentType = "application/x-www-form-urlencoded";
                req.ProtocolVersion = System.Net.HttpVersion.Version10;
                req.KeepAlive = false; // Don't reuse the TCP/IP connection

                // i advances only on timeouts, so at most _maxReadResponseAttempts timed-out tries
                // are made. Any other WebException breaks out with strResponse still empty.
                for (int i = 0; i < _maxReadResponseAttempts; )
                {
                    try
                    {
                        HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                        StreamReader readStream = new StreamReader(response.GetResponseStream());
                        strResponse = readStream.ReadToEnd();
                        response.Close();
                    }
                    catch (WebException webex)
                    {
                        if (webex.Status == WebExceptionStatus.Timeout)
                        {
                            i++;
                        }
                        else
                        {
                            break;
                        }
                        continue;
                    }

                    // Reached only after a successful read, which ends the loop.
                    break;
                }
            }

            return strResponse;
        }

        /// <summary>
        /// String wrapper around the in-place ExpandGroups.
        /// </summary>
        public static string ExpandGroups(string html)
        {
            HtmlDocument doc = StringToHtmlDoc(html);

            ExpandGroups(doc);

            return HtmlDocToString(doc);
        }

        /// <summary>
        /// Removes display-none styling so collapsed groups, legends and detail rows are visible in
        /// a static copy.
        /// </summary>
        public static void ExpandGroups(HtmlDocument doc)
        {
            //-------------------------------------------------
            // expandable class: expandable groups and selector
            // hiddendetails: RULE REPORT - DETAILS
            //-------------------------------------------------
            HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes("//tr[@class='expandable'] | //table[@id='legend'] | //div[@id='legend']");
            if (nodes != null)
            {
                nodes.ToList().ForEach(n =>
                {
                    if (n.Attributes["style"] != null)
                    {
                        // The whole style value is lower-cased first so that both spellings match
                        // case-insensitively; as a side effect, other declarations are lower-cased
                        // too. For example 'Display:None;color:Red' becomes ';color:red'.
                        n.Attributes["style"].Value = n.Attributes["style"].Value.ToLower().Replace("display: none", "").Replace("display:none", "");
                    }
                });
            }

            // RULE REPORT - DETAILS
            nodes = doc.DocumentNode.SelectNodes("//tr[@class='hiddendetails']");
            if (nodes != null)
            {
                // The XPath matched class exactly equal to 'hiddendetails', so this leaves an
                // empty class attribute.
                nodes.ToList().ForEach(n => n.Attributes["class"].Value = n.Attributes["class"].Value.Replace("hiddendetails", ""));
                nodes.ToList().ForEach(n =>
                {
                    if ((n.Attributes["style"] != null) && (n.Attributes["style"].Value != null))
                    {
                        // Unlike the first pass, this one is case-sensitive and only removes the
                        // declaration when it is followed by a semicolon.
                        n.Attributes["style"].Value = n.Attributes["style"].Value.Replace("display: none;", "").Replace("display:none;", "");
                    }
                });

            }

        }

        /// <summary>
        /// SelectSingleNode("html") looks for a top-level html element. A fragment such as
        /// '&lt;div&gt;x&lt;/div&gt;' therefore serializes to an empty string, and doctype or
        /// comments before the element are dropped.
        /// </summary>
        public static string HtmlDocToString(HtmlDocument document)
        {
            HtmlNode htmlNode = document.DocumentNode.SelectSingleNode("html");

            if (htmlNode != null)
            {
                return htmlNode.OuterHtml;
            }

            return string.Empty;
        }

        /// <summary>
        /// String wrapper around the in-place InlineStyleSheets.
        /// </summary>
        public static string InlineStyleSheets(string html, Uri url)
        {
            HtmlDocument doc = StringToHtmlDoc(html);

            InlineStyleSheets(doc, url);

            return HtmlDocToString(doc);
        }

        public static void InlineStyleSheets(HtmlDocument doc, Uri url)
        {
            HtmlNodeCollection nodes = doc.DocumentNode.SelectNodes(string.Format("//{0}[@{1}]", "link", "href"));
            if (nodes != null)
            {
                foreach (HtmlNode node in nodes)
                {
                    string href = node.Attributes["href"].Value;
                    // Relative hrefs are resolved against the page URL before downloading.
                    if (!href.StartsWith("http://") && !href.StartsWith("https://"))
                    {
                        href = new Uri(url, href).ToString();
                    }

                    HtmlNode styleNode = new HtmlNode(HtmlNodeType.Element, doc, node.StreamPosition);
                    styleNode.Name = "style";
                    styleNode.Attributes.Add("type", "text/css");
                    // A failed download yields an empty string, so the link is still replaced, by
                    // an empty style element.
                    string contents = DownloadString(new Uri(href));

                    //replace all url('') with proper uri
                    Regex rx = new Regex(@"url\((.*?)\)", RegexOptions.IgnoreCase);
                    if (rx.IsMatch(contents))
                    {
                        // Surrounding quotes are trimmed before combining. Values that are already
                        // absolute come out of the Uri constructor unchanged apart from
                        // normalization.
                        contents = rx.Replace(contents, m => "url(" + new Uri(new Uri(href), m.Groups[1].Value.Trim(new char[] { '"', '\'' })).ToString() + ")");
                    }

                    styleNode.InnerHtml = contents;
                    // Replacing nodes is safe inside this loop because SelectNodes returned a
                    // separate collection, not a live view of the tree.
                    node.ParentNode.ReplaceChild(styleNode, node);
                }
            }
        }

        public static string RemoveInteractivityElements(string html)
        {
            HtmlDocument doc = StringToHtmlDoc(html);

            RemoveInteractivityElements(doc);

            return HtmlDocToString(doc);
        }

        /// <summary>
        /// Works in passes whose order matters. Sections are emptied or deleted first, remaining
        /// inputs are disabled, and hidden inputs and noscript are then removed. Links lose their
        /// targets, and scripts and buttons go last.
        /// </summary>
        public static void RemoveInteractivityElements(HtmlDocument doc)
        {
            //-----------------------------------------
            // COMPLETE REMOVE REPORT SECTIONS
            //-----------------------------------------
            IEnumerable<HtmlNode> nodes = doc.DocumentNode.SelectNodes("//*[contains(@class, 'to_remove')]");
            // SelectNodes returns null rather than an empty collection when nothing matches, so
            // each pass swaps in an empty sequence.
            if (nodes == null)
            {
                nodes = Enumerable.Empty<HtmlNode>();
            }
            IEnumerable<HtmlNode> enumOfNodes = nodes;

            enumOfNodes = enumOfNodes.Where(n =>
            {
                // XPath contains() is a substring test, so this keeps only exact class tokens
                // split on single spaces; class 'to_removed' is matched by the query but dropped
                // here.
                return n.Attributes["class"].Value.Split(' ').Contains("to_remove");
            });

            enumOfNodes.ToList().ForEach(n =>
            {
                // to_remove keeps the element itself and clears only its children.
                n.RemoveAllChildren();
            });

            //-------------------------------------
            // REMOVE CONTENTS REPORT SECTIONS ROW
            //-------------------------------------
            nodes = doc.DocumentNode.SelectNodes("//*[contains(@class, 'to_delete')]");
            if (nodes == null)
            {
                nodes = Enumerable.Empty<HtmlNode>();
            }
            enumOfNodes = nodes;


            enumOfNodes = enumOfNodes.Where(n =>
            {
                return n.Attributes["class"].Value.Split(' ').Contains("to_delete");
            });

            enumOfNodes.ToList().ForEach(n =>
            {
                // to_delete removes the element together with its content.
                n.Remove();
            });

            //-------------------------------------
            // DISABLE ELEMENT - ELEMENT REMAINS
            //-------------------------------------
            nodes = doc.DocumentNode.SelectNodes("//*[contains(@class, 'to_disable')] | //input");
            if (nodes == null)
            {
                nodes = Enumerable.Empty<HtmlNode>();
            }
            enumOfNodes = nodes;

            enumOfNodes = enumOfNodes.Where(n =>
            {
                // Every input qualifies by name alone, and the || short-circuit means an input
                // without a class attribute is never asked for one.
                return n.Name.Equals("input", StringComparison.InvariantCultureIgnoreCase) || n.Attributes["class"].Value.Split(' ').Contains("to_disable");
            });

            enumOfNodes.ToList().ForEach(n =>
            {
                n.Attributes.Add("disabled", "disabled");
            });

            //-------------------------------------
            // ENSURE ALL HIDDEN INPUTS ARE REMOVED
            //-------------------------------------
            nodes = doc.DocumentNode.SelectNodes("//input[@type='hidden'] | //noscript");
            if (nodes == null)
            {
                nodes = Enumerable.Empty<HtmlNode>();
            }
            enumOfNodes = nodes;

            // Hidden inputs were also disabled by the pass above; here they and noscript blocks
            // are removed entirely.
            enumOfNodes.ToList().ForEach(n =>
            {
                n.Remove();
            });

            //-------------------------------------
            // REMOVE LINKS BUT LEAVE IN TEXT AS-IS
            //-------------------------------------
            nodes = doc.DocumentNode.SelectNodes("//a[@href]");
            if (nodes == null)
            {
                nodes = Enumerable.Empty<HtmlNode>();
            }

            // ToArray snapshots the matches before any attributes are changed.
            foreach (HtmlNode n in nodes.ToArray())
            {
                string href = n.Attributes["href"].Value;
                if (href.Contains("#"))
                {
                    // Only the fragment is kept, so in-page navigation still works; for example
                    // 'page.html?x=1#sec' becomes '#sec'.
                    n.Attributes["href"].Value = href.Substring(href.IndexOf("#"));
                }
                else
                {
                    // Without href the anchor keeps its text but no longer navigates.
                    n.Attributes.Remove("href");
                }

                //some links might have a title that is an encoded javascript getting ignored
                if (n.Attributes.Contains("title"))
                {
                    // Any existing title is overwritten with the anchor's visible text.
                    n.Attributes["title"].Value = n.InnerText;
                }
            }

            //----------------------------
            // REMOVE SCRIPTS AND BUTTONS
            //----------------------------
            nodes = doc.DocumentNode.SelectNodes("//script | //button | //input[@type='button']");
            // input type=button was already disabled above but is removed here regardless.
            if (nodes == null)
            {
                nodes = Enumerable.Empty<HtmlNode>();
            }
            enumOfNodes = nodes;

            enumOfNodes.ToList().ForEach(n =>
            {
                n.Remove();
            });
        }

        /// <summary>
        /// The result is written to filename, overwriting any existing file, while images and
        /// stylesheets go to the folder created by DownloadRelatedFiles.
        /// </summary>
        public static void SaveAsHtml(Uri baseUrl, string html, string filename)
        {
            HtmlDocument doc = StringToHtmlDoc(html);

            //order here matters as these calls will change the structure of the document
            RemoveInteractivityElements(doc);

            ExpandGroups(doc);

            // Downloading comes after cleanup, so images in sections deleted by
            // RemoveInteractivityElements are not fetched.
            DownloadRelatedFiles(baseUrl, doc, filename);
            html = HtmlDocToString(doc);

            File.WriteAllText(filename, html);
        }

        /// <summary>
        /// Expects parameters to be a Triple holding html, url and filename in that order; any
        /// other type throws InvalidCastException. The order differs from SaveAsHtml's own argument
        /// order.
        /// </summary>
        public static void ToHtml(object parameters)
        {
            Triple<string, Uri, string> paramters = (Triple<string, Uri, string>)parameters;

            string html = paramters.first;
            Uri url = paramters.second;
            string filename = paramters.third;

            SaveAsHtml(url, html, filename);
        }

        public static HtmlDocument StringToHtmlDoc(string html)
        {
            // Parsing never fails for malformed markup; HtmlAgilityPack builds a tree from
            // whatever it is given.
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(html);
            return doc;
        }

        /// <summary>
        /// When no stylesheets are passed, they are collected through CssParser from the page URL
        /// and document. Rules are then applied sheet by sheet, in list order.
        /// </summary>
        public static void Substitute(HtmlDocument doc, List<StyleSheet> styleSheets, Uri pageUrl)
        {
            if (styleSheets == null)
            {
                styleSheets = CssParser.GetStyleSheets(pageUrl, doc);
            }

            // Only these two property names are considered when looking for background images.
            HashSet<String> attrNames = new HashSet<string>() { "background", "background-image" };

            foreach (StyleSheet sheet in styleSheets)
            {
                foreach (StyleSheetRule rule in sheet.Rules)
                {
                    // Sheets without their own Url resolve relative image paths against the page
                    // URL.
                    ReplaceProperties(doc, sheet.Url ?? pageUrl, rule, attrNames);
                }
            }
        }

        /// <summary>
        /// Drops the query string from every img src; for example 'a.png?v=4000' becomes 'a.png'.
        /// </summary>
        public static void ImageUrlsClean(HtmlDocument doc)
        {
            HtmlNodeCollection imgNodes = doc.DocumentNode.SelectNodes("//img[@src]");
            if (imgNodes != null)
            {
                foreach (HtmlNode n in imgNodes)
                {
                    string src = n.Attributes["src"].Value;
                    if (src.Contains("?"))
                    {
                        n.Attributes["src"].Value = src.Split('?')[0];
                    }
                }
            }
        }

        /// <summary>
        /// Makes link href and img src absolute against the page URL; other attributes are left
        /// untouched.
        /// </summary>
        private static void AllUrlsToAbsolute(HtmlDocument doc, Uri url)
        {
            //<link id='file_0' href='Browse-Version-Supportability-Release_files/theme.json' data-theme-enabled='1' rel='stylesheet'/>
            AmmendElements(doc, url, "link", "href");

            //<img style='width: 16px;height: 16px;' src='images/nav-collapse.png'/>
            AmmendElements(doc, url, "img", "src");
        }

        private static void AmmendElements(HtmlDocument doc, Uri url, string tag, string attribute)
        {

            // Selects only elements that actually carry the attribute, so the Attributes lookup
            // below always finds it.
            HtmlNodeCollection elements = doc.DocumentNode.SelectNodes(string.Format("//{0}[@{1}]", tag, attribute));
            if (elements != null)
            {
                foreach (HtmlNode n in elements)
                {
                    string href = n.Attributes[attribute].Value;
                    if (!href.StartsWith("http://"))
                    {
                        n.Attributes[attribute].Value = new Uri(url, href).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the public string CleanUp and CleanUpForPrint; it performs interactivity
        /// removal only.
        /// </summary>
        private static void CleanUp(HtmlDocument doc)
        {
             RemoveInteractivityElements(doc);
        }

        /// <summary>
        /// Downloads images and returns the CSS wit the new images urls
        /// </summary>
        /// <param name="css"></param>
        /// <param name="baseUrl"></param>
        /// <param name="dir"></param>
        /// <param name="inlined"></param>
        /// <returns></returns>
        private static string DownloadFilesFromCSS(string css, Uri baseUrl, DirectoryInfo dir, bool inlined, HtmlDocument document)
        {
            // Rules are parsed once so that each url() found below can be traced back to the
            // selectors that use it.
            List<StyleSheetRule> rulez = CssParser.ParseCssSheet(css);

            // Captures the text between 'url(' and the first closing parenthesis, quotes included;
            // RemoveQuotes strips them afterwards.
            Regex rxURLBackground = new Regex(@"(?:url\()(?<url>.+?)(?:\))", RegexOptions.IgnoreCase);
            foreach (Match m in rxURLBackground.Matches(css))
            {
                string url = m.Groups["url"].Value;
                url = RemoveQuotes(url);
                string file = Path.GetFileName(url);
                if (!string.IsNullOrEmpty(file))
                {
                    string localFile = Path.Combine(dir.FullName, file);
                    // Anything without a .css extension is treated as an image.
                    if (!string.Equals(Path.GetExtension(file), ".css", StringComparison.OrdinalIgnoreCase)) //This is an image
                    {
                        var selectors = rulez.Where(s => s.Attributes.Any(sa => sa.Value.ContainsCI(url))).Select(s => s.Selector);

                        // An image is downloaded only if at least one rule using it has a selector
                        // that matches an element in the page, so images for unused selectors are
                        // skipped.
                        IEnumerable<HtmlNode> nodes = selectors.SelectMany(s => document.SelectElementsViaCss(s) ?? Enumerable.Empty<HtmlNode>());

                        bool found = nodes.Any();
                        if (found)
                        {
                            // baseUrl is the address of the stylesheet being processed, so
                            // relative images resolve against that sheet and not against the page.
                            DownloadFile(new Uri(baseUrl, url), localFile);
                        }
                    }
                    else // This is CSS
                    {
                        string css2 = DownloadString(new Uri(baseUrl, url));
                        // The nested sheet is fetched before this check, but it is processed and
                        // written only when its local file does not exist yet. It is processed
                        // with its own address as the new base.
                        if (!System.IO.File.Exists(localFile))
                        {
                            css2 = DownloadFilesFromCSS(css2, new Uri(baseUrl, url), dir, false, document);
                            File.WriteAllText(localFile, css2);
                        }
                    }

                }
            }

            // Stylesheet files sit in the same folder as the images, so a bare file name is
            // enough. Inline style blocks live in the page, so their references are prefixed with
            // the folder name.
            if (!inlined)
            {
                css = rxURLBackground.Replace(css, match => string.Format("url({0})", Path.GetFileName(RemoveQuotes(match.Groups["url"].Value))));
            }
            else
            {
                css = rxURLBackground.Replace(css, match => string.Format("url({0})", dir.Name + @"\\" + Path.GetFileName(RemoveQuotes(match.Groups["url"].Value))));
            }

            return css;
        }

        /// <summary>
        /// Downloads every img source into dir and points src at the local copy, then processes
        /// style blocks so that their background images are downloaded too.
        /// </summary>
        private static void DownloadImages(Uri baseUrl, HtmlDocument doc, DirectoryInfo dir)
        {
            HtmlNodeCollection imgNodes = doc.DocumentNode.SelectNodes("//img[@src]");
            if (imgNodes != null)
            {
                foreach (HtmlNode n in imgNodes)
                {
                    //a query string such as ?v=4000 would end up in the file extension
                    //and create a file that cannot be opened under windows
                    string src = n.Attributes["src"].Value.Replace(@"\", "/").Split('?').First();
                    // The name is URL-decoded, so 'images/nav%20icon.png?v=4000' is saved as 'nav
                    // icon.png'. A src ending in a slash gives an empty name and is skipped.
                    string file = Path.GetFileName(HttpUtility.UrlDecode(src));
                    if (!string.IsNullOrEmpty(file))
                    {
                        string localFile = Path.Combine(dir.FullName, file);
                        DownloadFile(new Uri(baseUrl, src), localFile);
                        // The new src is the folder name joined with the file name, relative to
                        // the saved page.
                        n.Attributes["src"].Value = Path.Combine(dir.Name, file);
                    }
                }
            }

            //<style>
            //    .reporagcell {
            //    background: url(webframe/repository/images/sp_rag.png?v=4000) no-repeat;
            //    }
            //</style>

            imgNodes = doc.DocumentNode.SelectNodes("//style");

            if (imgNodes != null)
            {

                foreach (HtmlNode n in imgNodes)
                {
                    // inlined is true here because the CSS stays inside the page, so its url()
                    // values need the folder prefix.
                    n.InnerHtml = DownloadFilesFromCSS(n.InnerHtml, baseUrl, dir, true, doc);
                }
            }

        }

        /// <summary>
        /// Downloads every link with an href, whatever its rel, as text. It saves each one into dir
        /// under its file name without the query string and repoints href at the folder.
        /// </summary>
        private static void DownloadStyleSheets(Uri baseUrl, HtmlDocument doc, DirectoryInfo dir)
        {
            //<link href='webframe/repository/dssthemes/931543bf-aa3c-344e-bbc1-1bf8e010550a/css/dssclassic.css?v=4000' rel='stylesheet'/>
            HtmlNodeCollection links = doc.DocumentNode.SelectNodes("//link[@href]");

            if (links != null)
            {
                foreach (HtmlNode n in links)
                {
                    string href = n.Attributes["href"].Value;
                    string file = Path.GetFileName(href);
                    if (!string.IsNullOrEmpty(file))
                    {
                        Uri url = new Uri(baseUrl, href);
                        // A failed download produces an empty string, which is still written out
                        // as an empty file.
                        string str = DownloadString(url);
                        str = DownloadFilesFromCSS(str, url, dir, false, doc);
                        System.IO.File.WriteAllText(Path.Combine(dir.FullName, file.Split('?')[0]), str);
                        n.Attributes["href"].Value = Path.Combine(dir.Name, file);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Null or empty input is returned as it is. Otherwise the text of all nodes is returned
        /// with the tags stripped.
        /// </summary>
        public static string GetInnerText(string html){
            if(string.IsNullOrEmpty(html)){
                return html;
            }
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(html);

            return doc.DocumentNode.InnerText;
        }

        /// <summary>
        /// Walks up from the colgroup until it reaches a table, and returns null when none encloses
        /// it. Reaching the document root ends the walk because the root's ParentNode is null.
        /// </summary>
        private static HtmlNode GetParentTableNodeForColGroup(HtmlNode colGroup)
        {
            HtmlNode parent = colGroup.ParentNode;
            while (parent.Name.ToLower() != "table")
            {
                parent = parent.ParentNode;
                if (parent == null)
                {
                    break;
                }
            }
            return parent;
        }

        private static string RemoveQuotes(string toRemove)
        {
            // Trims quotes only from the ends, so "'a.png'" becomes a.png while quotes in the
            // middle stay.
            return toRemove.Trim(new char[] { '\'', '"' });
        }

        /// <summary>
        /// Handles one CSS rule. It takes the rule's first background or background-image value
        /// and, if that value holds a url(), extracts the first address. Elements matched by the
        /// selector that look like image cells get their content replaced by an img element. Their
        /// classes are then stripped of tokens that would restyle them.
        /// </summary>
        private static void ReplaceProperties(HtmlDocument doc, Uri styleSheetUrl, StyleSheetRule rule, HashSet<String> attrNames)
        {
            // val stays empty when the rule has no background property, so the url( test below
            // fails and nothing changes.
            string val = String.Empty;
            foreach (StyleSheetAttribute attr in rule.Attributes.Where(attr => attrNames.Contains(attr.Name)))
            {
                val = attr.Value;
                break;
            }

            if (val != null && val.Contains("url("))
            {
                // Only the first url() counts; for example "url('img/rag_1.png') no-repeat" yields
                // img/rag_1.png.
                string weirdString = RemoveQuotes(new Regex(@"url\((?<url>.*?)\)", RegexOptions.IgnoreCase).Match(val).Groups["url"].Value);
                int temp = 0;
                foreach (HtmlNode n in doc.SelectElementsViaCss(rule.Selector) ?? Enumerable.Empty<HtmlNode>())
                {
                    //favor reporag images not nodes that have, with other elements, icons and/or links
                    if (n.ChildNodes.All(n2 => n2 is HtmlCommentNode) || 
                        (n.Attributes["class"] != null && (n.Attributes["class"].Value.Contains("reporagcell") || n.Attributes["class"].Value.Contains("image-cell"))) ||
                        (n.ChildNodes.Count == 1 && n.ChildNodes.All(n2 => n2 is HtmlTextNode && int.TryParse(((HtmlTextNode)n2).Text, out temp))))
                    {
                        // Replaces all existing content, including any number text, with an img
                        // whose address is resolved against the stylesheet URL and whose alt is
                        // empty.
                        n.InnerHtml = String.Format("<img alt='{1}' src=\"{0}\"/>", new Uri(styleSheetUrl, weirdString), "");

                        //remove any white space indetation to avoid image being shifted
                        if (n.Attributes["style"] != null)
                        {
                            // The leading semicolon closes whatever declaration the existing style
                            // ends with.
                            n.Attributes["style"].Value += ";text-indent: 0 !important;";
                        }
                        else
                        {
                            n.Attributes.Add("style", "text-indent: 0 !important;");
                        }

                        //drop the custom reports' RAG and complexity classes
                        if (n.Attributes["class"] != null)
                        {
                            if (n.Attributes["class"].Value.IndexOf("custoRepoRAG_", StringComparison.InvariantCultureIgnoreCase) != -1)
                            {
                                // Regex removal leaves the surrounding spaces in place. RAG and
                                // complexity suffixes match digits only, while the other prefixes
                                // match any word characters.
                                n.Attributes["class"].Value = Regex.Replace(n.Attributes["class"].Value, @"custoRepoRAG_\d+", "", RegexOptions.IgnoreCase);
                            }
                            if (n.Attributes["class"].Value.IndexOf("custoRepoComplexity_", StringComparison.InvariantCultureIgnoreCase) != -1)
                            {
                                n.Attributes["class"].Value = Regex.Replace(n.Attributes["class"].Value, @"custoRepoComplexity_\d+", "", RegexOptions.IgnoreCase);
                            }
                            if (n.Attributes["class"].Value.IndexOf("custoRepoPackage_", StringComparison.InvariantCultureIgnoreCase) != -1)
                            {
                                n.Attributes["class"].Value = Regex.Replace(n.Attributes["class"].Value, @"custoRepoPackage_\w+", "", RegexOptions.IgnoreCase);
                            }
                            if (n.Attributes["class"].Value.IndexOf("custoRepoStatus_", StringComparison.InvariantCultureIgnoreCase) != -1)
                            {
                                n.Attributes["class"].Value = Regex.Replace(n.Attributes["class"].Value, @"custoRepoStatus_\w+", "", RegexOptions.IgnoreCase);
                            }
                            if (n.Attributes["class"].Value.IndexOf("custoRepoFix_", StringComparison.InvariantCultureIgnoreCase) != -1)
                            {
                                n.Attributes["class"].Value = Regex.Replace(n.Attributes["class"].Value, @"custoRepoFix_\w+", "", RegexOptions.IgnoreCase);
                            }
                            // selected, asc, desc and reporagcell are removed as whole tokens,
                            // ignoring case, by splitting and rejoining on single spaces.
                            if (n.Attributes["class"].Value.Split(' ').Contains("selected", StringComparer.InvariantCultureIgnoreCase))
                            {
                                List<string> classes = n.Attributes["class"].Value.Split(' ').ToList();
                                classes.RemoveAll(x => x.Equals("selected", StringComparison.InvariantCultureIgnoreCase));
                                n.Attributes["class"].Value = string.Join(" ", classes.ToArray());
                            }
                            if (n.Attributes["class"].Value.Split(' ').Contains("asc", StringComparer.InvariantCultureIgnoreCase))
                            {
                                List<string> classes = n.Attributes["class"].Value.Split(' ').ToList();
                                classes.RemoveAll(x => x.Equals("asc", StringComparison.InvariantCultureIgnoreCase));
                                n.Attributes["class"].Value = string.Join(" ", classes.ToArray());
                            }
                            if (n.Attributes["class"].Value.Split(' ').Contains("desc", StringComparer.InvariantCultureIgnoreCase))
                            {
                                List<string> classes = n.Attributes["class"].Value.Split(' ').ToList();
                                classes.RemoveAll(x => x.Equals("desc", StringComparison.InvariantCultureIgnoreCase));
                                n.Attributes["class"].Value = string.Join(" ", classes.ToArray());
                            }
                            if (n.Attributes["class"].Value.Split(' ').Contains("reporagcell", StringComparer.InvariantCultureIgnoreCase))
                            {
                                List<string> classes = n.Attributes["class"].Value.Split(' ').ToList();
                                classes.RemoveAll(x => x.Equals("reporagcell", StringComparison.InvariantCultureIgnoreCase));
                                n.Attributes["class"].Value = string.Join(" ", classes.ToArray());
                            }
                            //This gets overridden inline with hardcoded style=background-image:url(), so remove it
                            if (n.Attributes["class"].Value.IndexOf("image-cell-rag-", StringComparison.InvariantCultureIgnoreCase) != -1)
                            {
                                n.Attributes["class"].Value = Regex.Replace(n.Attributes["class"].Value, @"image-cell-rag-\w+", "", RegexOptions.IgnoreCase);
                            }
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Removes visibility-hidden declarations from styles. It then clears display-none from
        /// table cells whose id contains 'rule' or 'action'.
        /// </summary>
        private static void ShowHidden(HtmlDocument doc)
        {
            // XPath contains() is case-sensitive, so only these four spellings are found;
            // 'Visibility: Hidden' is not.
            IEnumerable<HtmlNode> nodes = doc.DocumentNode.SelectNodes("//*[contains(@style, 'visibility:hidden')] | //*[contains(@style, 'visibility: hidden')] | //*[contains(@style, 'VISIBILITY:hidden')] | //*[contains(@style, 'VISIBILITY: hidden')]");
            if (nodes == null)
            {
                nodes = Enumerable.Empty<HtmlNode>();
            }
            IEnumerable<HtmlNode> enumOfNodes = nodes;

            enumOfNodes.ToList().ForEach(n =>
            {
                n.Attributes["style"].Value = n.Attributes["style"].Value.Replace("visibility:hidden", "").Replace("visibility: hidden", "").Replace("VISIBILITY:hidden", "").Replace("VISIBILITY: hidden", "");
            });

            //Some hided by style display:none;
            nodes = doc.DocumentNode.SelectNodes("//td[contains(@id, 'rule')] | //td[contains(@id, 'action')]");
            if (nodes == null)
            {
                nodes = Enumerable.Empty<HtmlNode>();
            }
            enumOfNodes = nodes;

            enumOfNodes.ToList().ForEach(n =>
            {
                if (n.Attributes["style"] != null)
                {
                    // As in ExpandGroups, the whole style is lower-cased before the display-none
                    // text is removed.
                    n.Attributes["style"].Value = n.Attributes["style"].Value.ToLower().Replace("display: none", "").Replace("display:none", "");
                }
            });
        }
    }
}
