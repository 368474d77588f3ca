using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Runtime.InteropServices;

using WebCapture.Utility;
using WebCapture.Storage;
using DirectedSpider;
using DirectedSpider.Utility;
using mshtml;
using CaptureResult = DirectedSpider.Common.UrlResult.CaptureResult;

// PAGE ANALYZER IS RESPOSIBLE FOR ANALYZING THE CURRENT PAGE FOR ADDITIONAL
// CONTENT, SUCH AS SCRIPTS, STYLE SHEETS, OBJECTS (FLASH) , ETC.

// ALL CONTENT IS SAVED TO THE ContentStore ON THE LOCAL FILE SYSTEM, AT THE LOCATION
// INDICATED BY THE PROPERTY: WebCapture.Storage.ContentStore.StoreRoot

namespace WebCapture.BHO
{
    internal class PageAnalyzer
    {
        private mshtml.HTMLDocument _document;
        private PageManifest _pageManifest;
        private UrlNode _page;
        private ContentStore _contentStore = new ContentStore();

        private string _documentHtml;
        private string _url;

        public string ContentStoreRoot
        {
            get { return _contentStore.StoreRoot; }
        }

        /// <summary>
        /// Fetched once per analyzer and reused by the doctype, directive and XSLT lookups.
        /// </summary>
        private string PageHtml
        {
            get
            {
                if (_documentHtml == null)
                {
                    _documentHtml = DirectedSpider.BHO.RawHtml.FromDocument(_document);
                }

                return _documentHtml;
            }
        }


        public PageAnalyzer(object document, UrlNode page)
        {
            _url = page.Url;
            _document = document as mshtml.HTMLDocument;
            _page = page;
        }

        /// <summary>
        /// Overloading constructor to allow non-expected documents to be analyzed without processing objects
        /// </summary>
        public PageAnalyzer(object document, string url)
        {
            _url = url;
            _document = document as mshtml.HTMLDocument;
            _page = new UrlNode(url);
        }

        public void AnalyzeAndSave()
        {

            if (_url.Length <= 0)
            {
                return;
            }

            // A document object that is not an HTMLDocument becomes null in the constructor, and
            // nothing is stored for it.
            if (!IsHtmlDocument)
            {
                return;
            }

            // Saved before any content is written so a manifest exists for the page; the second
            // save below adds the frames, links and hash collected by the Store steps.
            _pageManifest = new PageManifest(ManifestType.Page, _url, _page.Hash);
            _pageManifest.Save();

            // The rendered document goes first, then style sheets, scripts, objects and XSLT, each
            // recording results on _page.
            StoreDocumentContent();
            StoreStyleSheets(_page);
            StoreScripts(_page);
            StoreObjectReferences(_page);
            StorePageLinkedXslt();


            // write the manfiest file again; all source files will now be analyzed
            _pageManifest.Save();
        }

        private void StoreDocumentContent()
        {
            // The rendered file is named by the page hash.
            using (ContentStoreFileWriter writer = _contentStore.CreateRenderedFile(_page.Hash))
            {
                // write doc type if available
                string docTypeDirective = GetDocumentProcessingDirective();
                if (!string.IsNullOrEmpty(docTypeDirective))
                {
                    writer.Write(docTypeDirective + Environment.NewLine);
                }

                mshtml.IHTMLElement root = ((mshtml.DispHTMLDocument)_document).documentElement;
                mshtml.IHTMLDOMNode currentNode = (mshtml.IHTMLDOMNode)root;

                if (currentNode != null)
                {
                    mshtml.IHTMLDOMNode previousNode = currentNode.previousSibling;

                    // Walks the siblings before the root element, nearest first. Node type 8 is a
                    // DOM comment and 10 a document type.
                    while (currentNode != null && previousNode != null)
                    {
                        if (previousNode.nodeType == 8)
                        {
                            // parse out CTYPE if present; normally would expect: <!DOCTYPE ...>
                            // in this case it can also be: <!CTYPE TYPE ...>...which is invalid
                            string comment = previousNode.nodeValue.ToString();
                            // For example a node value of "CTYPE html" becomes "DOCTYPE html" and
                            // is written as "<!DOCTYPE html>".
                            if (comment.StartsWith(NameCType, StringComparison.OrdinalIgnoreCase))
                            {
                                // remove CTYPE and add DOCTYPE to make valid XML
                                comment = comment.Remove(0, NameCType.Length);
                                comment = comment.Insert(0, NameDocType);
                            }

                            string line = string.Format("<!{0}>\r\n", comment);

                            writer.Write(line);
                        }
                        else if (string.IsNullOrEmpty((previousNode.nodeValue).ToString()) && previousNode.nodeType == 10)
                        {
                            string docTypeString = GetDocumentDocType();

                            if (!string.IsNullOrEmpty(docTypeString))
                            {
                                writer.Write(docTypeString + Environment.NewLine);
                            }
                        }
                        else
                        {
                            writer.Write(previousNode.nodeType.ToString());
                        }

                        currentNode = previousNode;
                        previousNode = currentNode.previousSibling;
                    }

                    // After the root's markup, the siblings after it are written in document
                    // order: comments wrapped as "<!...>", other nodes as their raw value.
                    currentNode = root as mshtml.IHTMLDOMNode;

                    string html = root.outerHTML;
                    writer.Write(html);

                    // all other child nodes
                    previousNode = currentNode.nextSibling;

                    while (currentNode != null && previousNode != null)
                    {
                        if (previousNode.nodeType == 8)
                        {
                            string line = string.Format("<!{0}>\r\n", previousNode.nodeValue);
                            writer.Write(line);
                        }
                        else
                        {
                            writer.Write((previousNode.nodeValue).ToString());
                        }

                        currentNode = previousNode;
                        previousNode = currentNode.nextSibling;
                    }

                }

                writer.Close();

                // need to store each IFrame source
                // get all 'IFRAME' elements in the document
                IHTMLElementCollection iFrameElColl = ((DispHTMLDocument)_document).getElementsByTagName("iframe");

                // Each iframe source is added to the manifest as a frame page to be captured
                // separately.
                foreach (IHTMLFrameBase iframe in iFrameElColl)
                {
                    // an additional page will need to be processed for this iframe
                    _pageManifest.AddFrame(iframe.src);
                }

                // Runs after writer.Close so the hash covers the completed rendered file.
                _pageManifest.AddMD5Hash(writer.FilePath);
            }
        }

        /// <summary>
        /// Retrieves the doctype from the document.
        /// </summary>
        private string GetDocumentDocType()
        {
            if (string.IsNullOrEmpty(this.PageHtml)) return null;

            int docTypePosition = this.PageHtml.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase);
            if (docTypePosition == -1) return null;
            int closePosition = this.PageHtml.IndexOf(">", docTypePosition);

            // A declaration longer than 256 characters up to its closing '>' is treated as absent.
            // For "<!DOCTYPE html>" at index 0, '>' is at 14 and 15 characters are returned.
            if (docTypePosition != -1 && closePosition != -1 && (closePosition - docTypePosition) < 256)
            {
                return this.PageHtml.Substring(docTypePosition, closePosition - docTypePosition + 1);
            }

            return null;
        }

        private string GetDocumentProcessingDirective()
        {
            if (string.IsNullOrEmpty(this.PageHtml)) return null;

            const string directiveNodeName = "<HTML";
            int directiveNode = this.PageHtml.IndexOf(directiveNodeName, StringComparison.OrdinalIgnoreCase);

            string processingDirective = null;

            // Greater than zero, not -1: when "<HTML" is the very first text there is nothing
            // before it to hold a directive.
            if (directiveNode > 0)
            {
                string substring = this.PageHtml.Substring(0, directiveNode + 1);

                int openPosition = substring.IndexOf("<?");
                int closePosition = substring.IndexOf("?>");

                if (openPosition != -1 && closePosition != -1)
                {
                    // Positions found in the prefix are valid in PageHtml because the prefix
                    // starts at index 0. For "<?xml version=\"1.0\"?><html>", "<HTML" is at 21,
                    // "?>" at 19, giving Substring(0, 21) = the whole declaration.
                    processingDirective = this.PageHtml.Substring(openPosition, closePosition + 2 - openPosition);
                }
            }

            return processingDirective;
        }

        private void StoreStyleSheets(UrlNode page)
        {
            mshtml.IHTMLStyleSheetsCollection sheets = ((DispHTMLDocument)_document).styleSheets;

            foreach (mshtml.IHTMLStyleSheet styleSheet in sheets)
            {
                PageResult results = new PageResult();
                string hrefComplete = styleSheet.href;

                if (!string.IsNullOrEmpty(hrefComplete))
                {
                    int lastSlash = hrefComplete.LastIndexOf('/');

                    string cssFile;

                    if (lastSlash > 0)
                    {
                        cssFile = hrefComplete.Substring(lastSlash + 1);
                    }
                    else
                    {
                        cssFile = hrefComplete;
                    }

                    int questionMark = cssFile.IndexOf('?');

                    if (questionMark > 0)
                    {
                        cssFile = cssFile.Substring(0, questionMark);
                    }

                    if (cssFile.StartsWith("/"))
                    {
                        cssFile = cssFile.Substring(1);
                    }

                    // Style sheets are keyed by bare file name, so sheets with the same name from
                    // different folders share one stored file and one result entry.
                    if (!_contentStore.ExistsStyleSheetFile(cssFile))
                    {
                        try
                        {
                            string cssContents = styleSheet.cssText;

                            if (cssContents != null && cssContents.Length > 0)
                            {
                                using (ContentStoreFileWriter writer = _contentStore.CreateStyleSheetFile(cssFile))
                                {
                                    writer.Write(cssContents);
                                    writer.Close();
                                }

                                // The first result recorded for a name is kept; the ContainsKey
                                // checks keep Add from throwing on a repeated name.
                                if (!page.Stylesheets.ContainsKey(cssFile))
                                {
                                    results.Reason = "Sucessfully retrived";
                                    results.UrlResult = CaptureResult.Successful;
                                    page.Stylesheets.Add(cssFile, results);
                                }
                            }
                            else
                            {
                                string msg = "Page Analyser: CSS Contents are Empty...investigate this page :" + styleSheet.href;
                                if (!page.Stylesheets.ContainsKey(cssFile))
                                {
                                    results.Reason = msg;
                                    results.UrlResult = CaptureResult.Error;
                                    page.Stylesheets.Add(cssFile, results);
                                }
                            }

                            // Reached for both non-empty and empty CSS, so an empty sheet still
                            // gets a manifest link while being recorded as an Error.
                            _pageManifest.AddStylesheetLink(styleSheet.href, _contentStore.GetRelativeStyleSheetPath(cssFile));
                        }
                        catch (UnauthorizedAccessException)
                        {
                            string msg = "Page Analyser: Cannot Access stylesheet from remote domain : " + styleSheet.href;
                            LogWriter.Instance.WriteToLog(msg, Severity.Warn);

                            if (!page.Stylesheets.ContainsKey(cssFile))
                            {
                                results.UrlResult = CaptureResult.Error;
                                results.Reason = msg;
                                page.Stylesheets.Add(cssFile, results);
                            }
                        }
                    }
                    else
                    {
                        if (!page.Stylesheets.ContainsKey(cssFile))
                        {
                            results.Reason = "Sucessfully retrived";
                            results.UrlResult = CaptureResult.Successful;
                            page.Stylesheets.Add(cssFile, results);
                        }

                        _pageManifest.AddStylesheetLink(styleSheet.href, _contentStore.GetRelativeStyleSheetPath(cssFile));
                    }
                }
            }
        }


        private void StoreScripts(UrlNode page)
        {
            foreach (mshtml.HTMLScriptElement script in ((DispHTMLDocument)_document).scripts)
            {
                string scriptName = script.src;

                if (!string.IsNullOrEmpty(scriptName))
                {
                    String path = GetPathForCachedFile(scriptName);

                    if (!string.IsNullOrEmpty(path))
                    {
                        if (!_contentStore.ExistsScriptFile(scriptName))
                        {
                            _contentStore.CopyScriptFile(scriptName, path);
                        }

                        if (!page.Scripts.ContainsKey(scriptName))
                        {
                            PageResult results = new PageResult();
                            results.Reason = "Successfully retrieved script";
                            results.UrlResult = CaptureResult.Successful;
                            page.Scripts.Add(scriptName, results);

                        }

                    }
                    else
                    {
                        string msg = "Page Analyser: Failed to find script in cache...investigate this page: " + script.src;
                        LogWriter.Instance.WriteToLog(msg, Severity.Warn);

                        if (!page.Scripts.ContainsKey(scriptName))
                        {
                            PageResult results = new PageResult();
                            results.Reason = msg;
                            results.UrlResult = CaptureResult.Error;
                            page.Scripts.Add(scriptName, results);

                        }

                    }

                    // Added even when the script was not found in the cache, so the manifest lists
                    // every script src on the page.
                    _pageManifest.AddScriptLink(scriptName, _contentStore.GetRelativeScriptPath(scriptName));

                }
            }
        }



        private void StoreObjectReferences(UrlNode page)
        {
            IHTMLElementCollection objects;
            objects = ((DispHTMLDocument)_document).getElementsByTagName("object");

            // One try around the whole loop: an exception stops the remaining object tags and is
            // logged with the document URL.
            try
            {
                foreach (mshtml.IHTMLObjectElement objectTag in objects)
                {
                    PageResult results = new PageResult();

                    string classIdentifier = objectTag.classid;
                    if (!string.IsNullOrEmpty(classIdentifier))
                    {
                        classIdentifier = classIdentifier.ToLower();
                        // Ids are lower-cased first, so "CLSID:" also matches; the 6 characters of
                        // "clsid:" are stripped before capture.
                        if (classIdentifier.StartsWith("clsid:"))
                        {
                            string strObjectGuid = _contentStore.CaptureObject(classIdentifier.Substring(6));
                            if (!page.Objects.ContainsKey(classIdentifier.Substring(6)))
                            {

                                results.Reason = "Successfully retrieved object";
                                results.UrlResult = CaptureResult.Successful;
                                // Keyed by the string CaptureObject returns when it is non-empty,
                                // otherwise by the id after "clsid:".
                                page.Objects.Add(((strObjectGuid.Length > 0) ? strObjectGuid : classIdentifier.Substring(6)), results);
                            }

                        }
                        else
                        {
                            string msg = "Page Analyser: CLSID formatting not expected";
                            if (!page.Objects.ContainsKey(classIdentifier.Substring(6)))
                            {
                                results.Reason = msg;
                                results.UrlResult = CaptureResult.Error;
                                page.Objects.Add(classIdentifier.Substring(6), results);
                            }

                            LogWriter.Instance.WriteToLog(msg, Severity.Warn);
                        }

                    }

                    string codeBase = objectTag.codeBase;
                    if (!string.IsNullOrEmpty(codeBase))
                    {
                        LogWriter.Instance.WriteToLog("Page Analyser: FOUND CODEBASE...NOT IMPLEMENTED YET", Severity.Warn);

                    }

                }
            }
            catch (Exception e)
            {
                string msg = e + " for " + ((DispHTMLDocument)_document).url;
                LogWriter.Instance.WriteToLog(msg, Severity.Error);
            }

        }


        private void StorePageLinkedXslt()
        {
            try
            {
                string xslFileName;
                string xslFilePath;

                GetXsltFileForPage(out xslFileName, out xslFilePath);

                if (String.IsNullOrEmpty(xslFileName) ||
                    String.IsNullOrEmpty(xslFilePath) ||
                    _contentStore.ExistsTransformFile(xslFileName))
                {
                    return;
                }

                using (ContentStoreFileWriter writer = _contentStore.CreateTransformFile(xslFileName))
                {
                    writer.Write(File.ReadAllText(xslFilePath));
                }
            }
            catch (Exception ex)
            {
                string msg = "Failed to capture Xslt file, exception message: " + ex.Message;
                LogWriter.Instance.WriteToLog(msg, Severity.Error);
            }
        }

        private void GetXsltFileForPage(out string xslFileName, out string xslFilePath)
        {
            xslFileName = null;
            xslFilePath = null;

            //bail quickly if there's no HTML content or not an XML document
            if (string.IsNullOrEmpty(this.PageHtml) ||
                !this.PageHtml.TrimStart(' ', '\r', '\n').StartsWith("<?xml", StringComparison.OrdinalIgnoreCase))
            {
                    return;
            }

            Uri pageUri = new Uri(_page.Url);
            //get the page from the url instead of the document so we can get the raw
            //document http data (for some reason xsl:stylesheet element does not appear
            //in the document object when internet explorer hits a page that is an xml
            //response with no content type)
            string pageHtml = DirectedSpider.BHO.RawHtml.FromUrl(pageUri.AbsoluteUri, Encoding.UTF8.BodyName);

            if (string.IsNullOrEmpty(pageHtml))
            {
                return;
            }

            Match match = xsltLinkRegex.Match(pageHtml);

            if (!match.Success)
                return;

            string xslFileUrl = match.Groups["href"].Value;

            try
            {
                // The href is resolved against the page URL; a malformed URL leaves the path null
                // so nothing is stored.
                xslFilePath = GetPathForCachedFile(new Uri(new Uri(_page.Url), xslFileUrl).AbsoluteUri);
            }
            catch
            {
                xslFilePath = null;
            }

            if (!string.IsNullOrEmpty(xslFilePath))
            {
                //file name without path
                int pathIndex = xslFileUrl.LastIndexOf('/');

                // "styles/page.xsl" gives "page.xsl"; an href ending in '/' gives null, which
                // makes StorePageLinkedXslt skip it.
                xslFileName = pathIndex < 0 ? xslFileUrl : (pathIndex + 1 < xslFileUrl.Length ? xslFileUrl.Substring(pathIndex + 1) : null);
            }
        }

        /// <summary>
        /// The leading "&lt;?" in this pattern makes '&lt;' optional, so matching starts at
        /// "xml-stylesheet". Only a double-quoted href is captured, and without Singleline '.'
        /// stops at line breaks, so the whole instruction must sit on one line.
        /// </summary>
        private static readonly Regex xsltLinkRegex =
            new Regex("<?xml-stylesheet.*?href\\s*=\\s*\"(?<href>.*?)\".*?\\?>",
                      RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnoreCase);

        private string GetPathForCachedFile(string fileUrl)
        {

            const string excerptAnchor_ = "#";

            if (fileUrl.EndsWith("//:"))
            {
                return null;
            }

            Uri dummy = new Uri(fileUrl, UriKind.RelativeOrAbsolute);

            // Only relative URLs are resolved against the page URL and cut at the first '#';
            // absolute URLs are looked up exactly as given, fragment included.
            if (!dummy.IsAbsoluteUri)
            {
                Uri test = new Uri(new Uri(_url), new Uri(fileUrl, UriKind.RelativeOrAbsolute));
                fileUrl = test.ToString();
                int excerptAnchor = fileUrl.IndexOf(excerptAnchor_);
                if (excerptAnchor > 0)
                {
                    fileUrl = fileUrl.Substring(0, excerptAnchor);
                }
            }
            int bufferSize = 0;
            IntPtr ptr_ = IntPtr.Zero;

            try
            {
                // The first call passes no buffer so the cache API reports the size it needs in
                // bufferSize; ERROR_FILE_NOT_FOUND there means the URL has no entry in the local
                // Internet cache. Any other first-call failure still goes on to the second call
                // with the reported size.
                bool ok = NativeMethods.GetUrlCacheEntryInfo(fileUrl, IntPtr.Zero, ref bufferSize);
                int lastError = Marshal.GetLastWin32Error();
                if (!ok && lastError == NativeMethods.ERROR_FILE_NOT_FOUND)
                {
                    return null;
                }

                ptr_ = Marshal.AllocHGlobal(bufferSize);
                ok = NativeMethods.GetUrlCacheEntryInfo(fileUrl, ptr_, ref bufferSize);
                lastError = Marshal.GetLastWin32Error();

                if (ok)
                {
                    Object oInfo = Marshal.PtrToStructure(ptr_, typeof(NativeMethods.LPINTERNET_CACHE_ENTRY_INFO));
                    NativeMethods.LPINTERNET_CACHE_ENTRY_INFO retval = (NativeMethods.LPINTERNET_CACHE_ENTRY_INFO)oInfo;
                    // The returned path is the cached copy on local disk, so scripts and XSLT
                    // files are taken from the browser cache rather than fetched again.
                    String fileName = Marshal.PtrToStringAuto(retval.lpszLocalFileName);

                    return fileName;
                }

                return null;
            }
            finally
            {
                if (!ptr_.Equals(IntPtr.Zero))
                {
                    Marshal.FreeHGlobal(ptr_);
                }
            }
        }

        
        public bool IsHtmlDocument
        {
            get
            {
                // True whenever the object passed to the constructor was an HTMLDocument.
                return !(null == _document);
            }

        }

        private const string NameCType = "CTYPE";
        private const string NameDocType = "DOCTYPE";

    }
}
