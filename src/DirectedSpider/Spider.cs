/*
 * Crawls a web site in Internet Explorer, driven through WatiN, capturing each page, building a
 * sitemap tree of UrlNode objects, and optionally packaging the output as an MSI through a task
 * broker. Start is the entry point. It resets per-run state in InitialiseStartup, creates the root
 * node, then runs either DoAutomaticCapture (a depth-limited walk of discovered links) or
 * DoManualCapture (a loop that waits on browser and user-command wait handles). It then closes
 * browsers in CleanUp and hands off to GenerateMSIAndData for the sitemap, output move and final
 * result. The methods share the _navigatedMap tree, the _pagedCaptured cache of captured URLs, the
 * counters, and the _isBrowserClosing flag. That flag decides throughout whether an exception is
 * rethrown or only logged. Progress reaches the GUI only through the public events.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using TaskManager;
using static TaskManager.Config;
using static TaskManager.Tasks.ASMFileSystemToMSITask.Config;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Web;
using BriveTor.ASM.Spider.Common;
using BriveTor.ASM.Common.Extensions;
using DirectedSpider.Common;
using DirectedSpider.SpiderForms;
using DirectedSpider.Utility;
using WatiN.Core;
using WatiN.Core.Exceptions;
using WatiN.Core.Interfaces;
using WatiN.Core.Native;
using WatiN.Core.DialogHandlers;

using CaptureResult = DirectedSpider.Common.UrlResult.CaptureResult;
using Document = WatiN.Core.Document;
using Form = System.Windows.Forms.Form;
using InternetExplorerClass = SHDocVw.InternetExplorerClass;
using Settings = WatiN.Core.Settings;
using TaskStatus = TaskManager.GuiTaskBroker.TaskStatus;
using TimeoutException = WatiN.Core.Exceptions.TimeoutException;
using Trace = System.Diagnostics.Trace;
using WebBrowser = System.Windows.Forms.WebBrowser;

namespace DirectedSpider
{
    public partial class Spider
    {
        #region Events

        public delegate void ExceptionEncountered(object sender, UrlNode url, string message);

        public delegate void FinishedSpiderEvent(object sender);

        public delegate void FinishedTraversingEvent(object sender, UrlNode url, IntPtr handler);

        public delegate void FormEncounteredEvent(object sender, UrlNode url, object message);

        /// <summary>
        /// Raised by ProcessSingleNode just before the browser is sent to a URL, carrying the
        /// window handle of the browser doing the navigation.
        /// </summary>
        public delegate void NavigatingToUrlEvent(string url, IntPtr handler);
        public delegate void RaiseCurrentSiteSessionEvent(string url, IntPtr handler);
        public delegate void NavigatingToUrlCompleteEvent(string url, UrlNode.CounterStats stats, IntPtr handler);

        public delegate void NewLogEvent(string message);

        public delegate void NewStatusEvent(object sender, string message, UrlNode url);

        public delegate void DuplicateUrlEvent(object sender, UrlNode url, object arg);

        public delegate void SkipUrlEvent(string url, IntPtr handler);

        /// <summary>
        /// The label argument is the window id from GetIdForIE: the 1-based position of the browser
        /// among the tracked instances, or 0 when that browser is not tracked.
        /// </summary>
        public delegate void UrlVisitedEvent(object sender, UrlNode url, UrlNode.CounterStats stats, IntPtr handler, int label);

        /// <summary>
        /// Raised from GenerateSuccessfulCaptureResult, only for pages whose result is Successful
        /// and only when a handler is attached.
        /// </summary>
        public event UrlVisitedEvent UrlVisited;

        public event FinishedTraversingEvent FinishedTraversing;

        public event FinishedSpiderEvent FinishedSpider;

        public event FormEncounteredEvent RaiseFormEncountered;

        public event ExceptionEncountered ExceptionRaised;

        public event NewStatusEvent RaiseNewStatus;

        public event DuplicateUrlEvent duplicateUrlVisited;

        public event NewLogEvent raiseNewLogEvent;

        public event NavigatingToUrlEvent navigatingToURL;
        public event SkipUrlEvent skipURL;
        public event NavigatingToUrlCompleteEvent navigatingToURLComplete;
        public event RaiseCurrentSiteSessionEvent raiseCurrentSite;

        #endregion

        /// <summary>
        /// Compared against COMException.ErrorCode in Start; on a match an extra message about the
        /// browser not being found is raised before the general COM failure handling.
        /// </summary>
        private const int ErrorCodeComComponentNotFound = -2147221164;

        /// <summary>
        /// Released by OnTaskStatusChanged when the MSI task reaches a terminal status; GenerateMsi
        /// blocks on it so the result is not returned before packaging ends.
        /// </summary>
        private readonly AutoResetEvent _isTasksRunningResetEvent = new AutoResetEvent(false);

        /// <summary>
        /// Set to true by BuildMsi when the task broker is started.
        /// </summary>
        public bool IsTasksStillRunning { get; private set; }
        public bool TakeScreenShots { get; set; }
        public bool DetectForms { get; set; }
        public int Depth { get; set; }

        private string _rootUrl = "";
        /// <summary>
        /// Filled by ieInstance_NavigateError together with _navigateErrorOccured; CheckPageResult
        /// reads it for the next page it checks and then clears the flag.
        /// </summary>
        private UrlNode.NavigateError _lastNavigateError;
        /// <summary>
        /// Created fresh in InitialiseStartup and mutated in place by the catch blocks,
        /// GenerateFailResult and GenerateMSIAndData before Start returns it.
        /// </summary>
        private SpiderResult _spiderResult;

        /// <summary>
        /// Fingerprints of forms the user chose to ignore; CheckForFormOnPage skips any form whose
        /// fingerprint is listed here.
        /// </summary>
        private List<string> _ignoreForms = new List<string>();
        /// <summary>
        /// Accumulates the sanitised link URLs found on pages and the original URLs of saved pages;
        /// replaced with an empty list at each run.
        /// </summary>
        private List<string> _collectedUrls = new List<string>();
        private object _synchronisationContext = new object();


        /// <summary>
        /// Several nodes can be stored under one URL key, and the UrlComparer decides which URLs
        /// count as equal. The number of nodes under a key is compared with DuplicatesCountForUrl
        /// to cap repeat captures. Entries are added only in GenerateSuccessfulCaptureResult.
        /// </summary>
        private MultiDictionary<string, UrlNode> _pagedCaptured =
            new MultiDictionary<string, UrlNode>(new UrlComparer()); // to cach urls already visited

        /// <summary>
        /// Reads the shared SpiderCommands.CancelFlag. Cancellation is cooperative: loops and
        /// per-page steps test this property and return early rather than being interrupted.
        /// </summary>
        private bool IsCancelled { get { return SpiderCommands.CancelFlag; } }

        /// <summary>
        /// Each of these wait handles carries a payload in Data. Event handlers store the browser
        /// first and then call Set, so the manual loop can tell which window woke it.
        /// </summary>
        private AutoResetEvent<IE> _browserClosing = new AutoResetEvent<IE>(false);
        private AutoResetEvent<IE> _navigateComplete = new AutoResetEvent<IE>(false);
        private AutoResetEvent<InternetExplorerClass> _newWindow = new AutoResetEvent<InternetExplorerClass>(false);

        /// <summary>
        /// Maps every open browser window to the node last captured in it. The value is null until
        /// that window captures a page. The key order supplies the window ids shown in titles.
        /// </summary>
        private Dictionary<IE, UrlNode> _ieInstances = new Dictionary<IE, UrlNode>();

        /// <summary>
        /// Root of the sitemap tree; replaced by InitialiseStartup and again by InitializeRootURL
        /// on each run.
        /// </summary>
        private UrlNode _navigatedMap = new UrlNode();
        /// <summary>
        /// Snapshot of the counters, refreshed by ReportCompleteAndStats just before
        /// navigatingToURLComplete is raised.
        /// </summary>
        private UrlNode.CounterStats _stats;
        private bool _useManual;
        /// <summary>
        /// Once true, exceptions during traversal are rethrown instead of being logged, the manual
        /// loop ends, and GenerateMSIAndData reports the run as Succeeded or Skipped rather than
        /// Failed.
        /// </summary>
        private bool _isBrowserClosing;
        private bool _wasIEForcefullyClosed;
        private string _contentStoreRoot;
        private bool _navigateErrorOccured;
        private string _contentStorePageDirectory;
        /// <summary>
        /// Static, so constructing another Spider replaces the settings that every instance reads.
        /// </summary>
        private static ProgramSettings _settings;
        private Form _gui;
        private GuiTaskBroker _tm;

        /// <summary>
        /// Run counters, reset to zero by InitialiseStartup and copied into the result stats at the
        /// end of a run.
        /// </summary>
        private int _numberOflinksToGo;
        private int _numberOfErrorsSoFar;
        private int _numberOfSkipped;
        private int _numberOfSuccessfulPages;
        private int _numberOfDepth;

        /// <summary>
        /// Only stores the settings and fixes the local content-store paths; all per-run state is
        /// reset later by Start through InitialiseStartup.
        /// </summary>
        public Spider(ProgramSettings programSettings)
        {

            IsTasksStillRunning = false;
            TakeScreenShots = false;
            DetectForms = false;
            Depth = 0;

            _settings = programSettings;
            // The content store lives in a folder under the user's local application data
            // directory.
            _contentStoreRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"AppData\LocalLow\BriveTor");
            // Keeps a trailing backslash because TakeScreenshotOfpage builds file paths by plain
            // string concatenation onto this value.
            _contentStorePageDirectory = _contentStoreRoot + @"\Rendered\Pages\";

        }
        /// <summary>
        /// Stores the closing browser before signalling, so DoManualCapture's WaitAny returns
        /// BROWSER_CLOSING and GetActiveInstance can pick that exact window out of Data.
        /// </summary>
        private void ieInstance_OnQuit(IE ie)
        {
            _browserClosing.Data = ie;
            _browserClosing.Set();

        }

        /// <summary>
        /// Passes the browser's status bar text straight through to RaiseNewStatus, with no node
        /// attached.
        /// </summary>
        private void ieInstance_DWebBrowserEvents_Event_StatusTextChange(string text)
        {

            OnRaiseNewStatus(text);
        }

        /// <summary>
        /// The null check lets status reporting run when no GUI has subscribed.
        /// </summary>
        private void OnRaiseNewStatus(string text, UrlNode node = null)
        {
            if (RaiseNewStatus != null) RaiseNewStatus(this, text, node);
        }
        /// <summary>
        /// Labels for the wait handle that woke the manual-capture loop; the loop looks up the
        /// label in a dictionary keyed by handle.
        /// </summary>
        public enum TriggeredEvent
        {
            DOCUMENT_COMPLETE,
            NAVIGATE_COMPLETE,
            BROWSER_CLOSING,
            GO_AUTOMATIC,
            GO_MANUAL,
            NEW_WINDOW,
            FORCED_CAPTURE,
            CANCEL
        }
        /// <summary>
        /// Only records the failing URL and status code for CheckPageResult. None of the ref
        /// arguments are changed, so the navigation itself goes ahead.
        /// </summary>
        private void ieInstance_NavigateError(object o, ref object url, ref object frame, ref object statusCode, ref bool b)
        {

            _lastNavigateError.ErrorCode = statusCode.ToString();
            _navigateErrorOccured = true;
            _lastNavigateError.Url = (string)url;
        }

        /// <summary>
        /// Supplies a new InternetExplorerClass through ppDisp, so the popup opens inside a browser
        /// object this code holds. It then signals _newWindow with that object so the manual loop
        /// can attach to it. Cancel is left unchanged.
        /// </summary>
        private void ieInstance_NewWindow3(ref object ppDisp, ref bool Cancel, uint dwFlags, string bstrUrlContext, string bstrUrl)
        {

            var ie = new InternetExplorerClass();
            ppDisp = ie;
            _newWindow.Data = ie;
            _newWindow.Set();
        }


        /// <summary>
        /// Routes ExceptionRaised notifications into the log file via Spider_ExceptionRaised; both
        /// capture modes call it right after creating their browser.
        /// </summary>
        private void SetupOwnSpiderEvents()
        {
            ExceptionRaised += Spider_ExceptionRaised;
        }

        private bool IsManual
        {
            get { return _settings.useManual; }
        }

        private void ieInstance_NavigateComplete(IE ie)
        {
            _navigateComplete.Data = ie;
            _navigateComplete.Set();


        }

        private void Spider_ExceptionRaised(object sender, UrlNode url, object arg)
        {

            if (url == null)
            {
                LogWriter.Instance.WriteToLog("(no Url provided) " + arg, Severity.Error);
            }
            else
            {
                LogWriter.Instance.WriteToLog(string.Format("({0}) {1} at {0}", url.Url, arg), Severity.Error);
            }
        }
        /// <summary>
        /// The skip flag is passed by reference through capture, traversal and per-page processing,
        /// so each check reads the caller's variable. Its value at the end decides between Skipped
        /// and Succeeded. The returned SpiderResult is the same object that the rest of the class
        /// fills in.
        /// </summary>
        public SpiderResult Start(Form gui, string url, int depth, bool enableFormDetection, bool useManual,
                                  ref bool should_skip_currrent_site)
        {
            LogWriter.Instance.WriteToLog("", Severity.Info);
            LogWriter.Instance.WriteToLog("Starting Spidering Session", Severity.Info);
            LogWriter.Instance.WriteToLog("DATE: " + DateTime.Now.ToString(), Severity.Info);
            LogWriter.Instance.WriteToLog("URL: " + url, Severity.Info);
            LogWriter.Instance.WriteToLog("DEPTH: " + depth, Severity.Info);
            LogWriter.Instance.WriteToLog("FORM INTERACTION: " + enableFormDetection, Severity.Info);
            LogWriter.Instance.WriteToLog("MANUAL NAVIGATION: " + useManual, Severity.Info);
            LogWriter.Instance.WriteToLog("USING GUI: " + (gui != null).ToString(), Severity.Info);
            Trace.Flush();

            // Checked before any per-run state is reset, so a cancelled call returns without
            // opening a browser.
            if (IsCancelled)
            {
                LogWriter.Instance.WriteToLog("Canceling flag is set", Severity.Warn);
                Trace.Flush();

                return GenerateFailResult();
            }
            raiseCurrentSite(url, IntPtr.Zero);

            var isProblemDuringSpiderSession = false;
            // Sanitised before validation, so the validity check and every later comparison
            // against the root URL use the same normalised form.
            url = WebUtility.SanitiseUrl(url);

            if (!Utility.Utility.IsValidUrl(url))
            {
                return ReportInvalidUrlFormat(url, ref isProblemDuringSpiderSession);
            }
            // Must run before InitializeRootURL, because it replaces _navigatedMap with an empty
            // node that InitializeRootURL then overwrites with the real root.
            InitialiseStartup(url, depth, enableFormDetection, useManual, gui);

            InitializeRootURL(url);

            RaiseNewStatus(this, "Preparing to visit new site " + _rootUrl, null);

            if (!_settings.useManual)
            {
                RaiseNewStatus(this, "Waiting for response from Internet Explorer...", null);
                OnRaiseNewStatus("Waiting for Internet Explorer...", new UrlNode(url));
            }
            else
            {
                RaiseNewStatus(this, "Waiting for user to navigate in Internet Explorer...", null);
                OnRaiseNewStatus("Waiting for user to navigate in Internet Explorer...", new UrlNode(url));
            }
            try
            {

                // The capture mode follows the useManual argument. DoManualCapture can still
                // switch to automatic traversal partway through when GoAutomatic is signalled.
                switch (useManual)
                {
                    case false:
                        DoAutomaticCapture(ref should_skip_currrent_site);
                        break;
                    case true:
                        DoManualCapture(ref should_skip_currrent_site);
                        break;
                }
            }

            catch (TimeoutException ex)
            {

                string message = ex.ToString();

                // While the browser is closing, a timeout is expected; the message is only
                // prefixed and the run is not marked as a problem.
                if (_isBrowserClosing)
                    message = "[Quitting] " + message;

                else
                {
                    ExceptionRaised(this, null, message);
                    _spiderResult.Message = message;
                    _spiderResult.Reason = "The Browser timed out.";
                    _spiderResult.Type = SpiderResultType.Failed;
                    isProblemDuringSpiderSession = true;
                }
            }
            catch (COMException ex)
            {
                string message = ex.ToString();
                if (_isBrowserClosing)
                    message = "[Quitting] " + message;
                else
                {
                    // Only this specific COM error code adds the extra user-facing message; every
                    // COM failure that is not caused by shutdown is still recorded as Failed.
                    if (ex.ErrorCode == ErrorCodeComComponentNotFound)
                    {
                        ExceptionRaised(this, null, "Internet Explorer not found. The BriveTor Directed Spider requires Internet Explorer 6 or later to be installed.");
                    }
                    LogWriter.Instance.WriteToLog(message, Severity.Warn);
                    _spiderResult.Message = message;
                    _spiderResult.Reason = "Error communicating with the browser";
                    _spiderResult.Type = SpiderResultType.Failed;
                    isProblemDuringSpiderSession = true;
                }
            }
            catch (Exception ex)
            {
                string message = ex.ToString();
                if (_isBrowserClosing)
                    message = "[Quitting] " + message;
                else
                {
                    LogWriter.Instance.WriteToLog(message, Severity.Error);
                    _spiderResult.Message = message;
                    _spiderResult.Reason = "Unhandled exception occured";
                    _spiderResult.Type = SpiderResultType.Failed;
                    isProblemDuringSpiderSession = true;
                }
            }
            finally
            {
                // Runs on every path, so FinishedSpider is always raised and tracked browsers are
                // closed even after a failure.
                CleanUp();
                Trace.Flush();
            }
            // A run with no recorded problem is marked as closing here, which is what lets
            // GenerateMSIAndData report Succeeded or Skipped; a problem run keeps its Failed
            // result.
            if (!isProblemDuringSpiderSession)
                _isBrowserClosing = true;
            // Sitemap generation and the output move run even when the session failed, so partial
            // captures are still saved.
            GenerateMSIAndData(should_skip_currrent_site);

            // Cancellation overrides whatever result type GenerateMSIAndData chose.
            if (IsCancelled)
            {
                _spiderResult.Type = SpiderResultType.Cancelled;

            }
            return _spiderResult;

        }

        /// <summary>
        /// The sitemap is written into the content store before that store is moved, and the MSI is
        /// built from the moved output location, so these three steps must keep this order. The
        /// result type is decided only afterwards.
        /// </summary>
        private void GenerateMSIAndData(bool should_skip_currrent_site)
        {
            GenerateSitemap();
            MoveCaptureToOuputDirectory();


            if (_settings.mustGenerateMSI)
            {
                GenerateMSI();
            }

            if (_isBrowserClosing)
            {
                if (should_skip_currrent_site)
                {
                    _spiderResult.Message = "Skipped";
                    _spiderResult.Reason = "User skipped site";
                    _spiderResult.Type = SpiderResultType.Skipped;
                }
                else
                {
                    _spiderResult.Message = "Completed.";
                    _spiderResult.Reason = "Spider Finished.";
                    _spiderResult.Type = SpiderResultType.Succeeded;
                }

            }
            else if (_spiderResult.Type != SpiderResultType.Failed)
            {
                // Reached when the browser was not closing and no failure was recorded; the result
                // becomes the generic "Aborted" failure.
                _spiderResult = GenerateFailResult();
            }

            // The stats object is built from the counters at the end, so it includes pages counted
            // during traversal of every window.
            _spiderResult.Stats = new UrlNode.CounterStats
            {
                numberOfErrorsSoFar = _numberOfErrorsSoFar,
                numberOflinksToGo = _numberOflinksToGo,
                numberOfSkipped = _numberOfSkipped,
                numberOfSuccessfulPages = _numberOfSuccessfulPages,
            };



            OnRaiseNewStatus("Finished");


        }

        /// <summary>
        /// FinishedSpider fires before any window is closed. Each browser's close and dispose is
        /// wrapped separately, so one failing window does not stop the others from being closed.
        /// </summary>
        private void CleanUp()
        {
            if (FinishedSpider != null)
            {
                FinishedSpider(this);
            }
            foreach (var browser in _ieInstances.Keys)
            {
                try
                {
                    browser.Close();
                    browser.Dispose();
                }
                catch (Exception e)
                {
                    LogWriter.Instance.WriteToLog(e.ToString(), Severity.Error);
                }
            }
            _ieInstances.Clear();
        }

        private void MoveCaptureToOuputDirectory()
        {
            LogWriter.Instance.WriteToLog(
                "Moving content store to output directory: " + _settings.ContentStoreRoot + " --> " +
                _settings.captureOutputDirectory, Severity.Info);
            // Moves captured content from the content store to the configured output folder; the
            // log line above names both locations.
            Utility.Utility.MoveContentStoreToOutputFolder(_settings, _spiderResult);
        }

        /// <summary>
        /// Exports the whole _navigatedMap tree to XML. The output directory is derived from the
        /// root URL and saved on the result for GenerateMSI to use.
        /// </summary>
        private void GenerateSitemap()
        {

            LogWriter.Instance.WriteToLog("Saving sitemap", Severity.Info);
            Trace.Flush();

            _spiderResult.SiteMap = Utility.Utility.ExportToXml(_navigatedMap, _settings);
            _spiderResult.OutputLocation = Utility.Utility.ConstructOutputDirectory(_navigatedMap.Url, _settings);
            SaveSitemap(_spiderResult.SiteMap);
        }

        private void GenerateMSI()
        {

            var sanitised = WebUtility.SanitiseUrl(_navigatedMap.Url);
            var siteName = new Uri(sanitised).Host;
            GenerateMsi(_spiderResult.OutputLocation, siteName);

        }

        /// <summary>
        /// One browser serves the whole automatic run. The root is processed first, which fills its
        /// children through GetAllLinksOnPage, and then Traverse walks those children.
        /// </summary>
        private void DoAutomaticCapture(ref bool should_skip_currrent_site)
        {

            using (var ie = new IE())
            {

                SetupSpiderEvents(ie);
                SetupOwnSpiderEvents();
                SetupDialogHandlers(ie);

                ProcessSingleNode(_navigatedMap, ref should_skip_currrent_site, ie);

                // The handle is read before Traverse, because Traverse force-closes the browser
                // when it finishes.
                IntPtr handle = ie.hWnd;
                LogWriter.Instance.WriteToLog("Automatic site traversal detected.", Severity.Info);
                Trace.Flush();

                Traverse(_navigatedMap, ref should_skip_currrent_site, ie);

                FinishedTraversing(this, _navigatedMap, handle);


            }
        }

        /// <summary>
        /// Opens the start URL and then loops on six wait handles until the main window closes, the
        /// user cancels, or GoAutomatic turns manual mode off. Each iteration resolves which
        /// browser fired, looks up or creates that page's node, and acts on the event.
        /// </summary>
        private void DoManualCapture(ref bool should_skip_currrent_site)
        {
            using (var currentInstance = new IE())
            {
                SetupSpiderEvents(currentInstance);
                SetupOwnSpiderEvents();
                SetupDialogHandlers(currentInstance);

                var url = WebUtility.SanitiseUrl(_navigatedMap.Url);
                // Navigation is started without waiting; the loop picks up the NAVIGATE_COMPLETE
                // signal when the page arrives.
                currentInstance.NativeBrowser.NavigateTo(new Uri(url));
                var node = new UrlNode(url);
                IE activeInstance = currentInstance;
                IntPtr mainWindowHandler = currentInstance.hWnd;
                // The main window is tracked with a null node until its first page is captured.
                _ieInstances.Add(activeInstance, null);
                // GoAutomatic clears _settings.useManual, so once the automatic traversal started
                // from this loop returns, the loop ends.
                while (_settings.useManual && !_isBrowserClosing)
                {
                    if (activeInstance != null)
                    {
                        LogWriter.Instance.WriteToLog("Manual site navigation detected.", Severity.Info);
                        LogWriter.Instance.WriteToLog("Waiting Url to complete:" + activeInstance.Url, Severity.Info);
                    }

                    // Maps each wait handle back to its event label; the handles are compared by
                    // reference, so the same objects must appear in the array below.
                    var events = new Dictionary<WaitHandle, TriggeredEvent>()
                                     {
                                         {_navigateComplete, TriggeredEvent.NAVIGATE_COMPLETE},
                                         {_browserClosing, TriggeredEvent.BROWSER_CLOSING},
                                         {SpiderCommands.GoAutomatic, TriggeredEvent.GO_AUTOMATIC},
                                         {SpiderCommands.CapturePage, TriggeredEvent.FORCED_CAPTURE},
                                         {_newWindow, TriggeredEvent.NEW_WINDOW},
                                         {SpiderCommands.Cancel, TriggeredEvent.CANCEL}
                                     };

                    // WaitAny returns the lowest index among signalled handles, so this order sets
                    // priority: a completed navigation is handled before a close, and a cancel is
                    // handled last.
                    WaitHandle[] waitHandles = new WaitHandle[]
                                                   {
                                                       _navigateComplete, _browserClosing, SpiderCommands.GoAutomatic,
                                                       SpiderCommands.CapturePage, _newWindow,
                                                       SpiderCommands.Cancel
                                                   };



                    WaitHandle triggeredEvent = waitHandles[WaitHandle.WaitAny(waitHandles)];
                    var triggeredEventType = events[triggeredEvent];

                    // Replaces activeInstance with the browser carried in the signalled handle's
                    // Data, when it has one, so later steps act on the window that raised the
                    // event.
                    activeInstance = GetActiveInstance(triggeredEventType, triggeredEvent, activeInstance);

                    // Cancel only marks closing; the rest of this iteration still runs, and the
                    // loop exits when it next tests its condition.
                    if (triggeredEventType == TriggeredEvent.CANCEL)
                    {
                        _isBrowserClosing = true;
                    }
                    // For close and new-window events the previous node is kept. Every other event
                    // looks up the active window's current URL on the sitemap, adding a node if
                    // needed, and sets its capture result.
                    node = GetCapuredPage(activeInstance, node, triggeredEventType);

                    switch (triggeredEventType)
                    {

                        // Captures the page and its frames. The master window is first prefixed
                        // "(Master)" and then, like the others, prefixed with its id, giving a
                        // title such as "1.(Being captured) (Master) Home".
                        case TriggeredEvent.NAVIGATE_COMPLETE:
                            ProccessPage(node, activeInstance, false, true);
                            if (activeInstance != null)
                            {
                                if (activeInstance == currentInstance) // MASTER/FIRST PAGE
                                {
                                    SetTitle(currentInstance, "(Master) " + currentInstance.Title);
                                }
                                else
                                    _ieInstances[activeInstance] = node;

                                SetTitle(activeInstance, GetIdForIE(activeInstance) + ".(Being captured) " + activeInstance.Title);
                            }
                            break;
                        // Closing a secondary window only stops tracking it. Closing the window
                        // whose handle matches the first window ends the session.
                        case TriggeredEvent.BROWSER_CLOSING:
                            _ieInstances.Remove(activeInstance);

                            // if main page is closed - done running
                            if (activeInstance.hWnd == mainWindowHandler)
                                _isBrowserClosing = true;
                            activeInstance = null;
                            break;

                        // Switching to automatic mode closes every secondary window and
                        // re-captures the current page in the master browser with forcedRevisit.
                        // It then traverses outward from that page. Errors are swallowed only if
                        // the browser is already closing.
                        case TriggeredEvent.GO_AUTOMATIC:
                            _settings.useManual = false;
                            try
                            {
                                foreach (var item in _ieInstances.Keys)
                                {
                                    if (item != null && item.hWnd != mainWindowHandler) item.Close();
                                }

                                ProcessSingleNode(node, ref should_skip_currrent_site, currentInstance, true);
                                LogWriter.Instance.WriteToLog("Automatic site traversal detected.", Severity.Info);
                                Trace.Flush();

                                Traverse(node, ref should_skip_currrent_site, currentInstance);
                            }
                            catch (Exception ex)
                            {
                                LogWriter.Instance.WriteToLog("Issue encountered after switch to auto mode : " + ex, Severity.Warn);
                                if (!_isBrowserClosing)
                                {
                                    throw;
                                }
                            }
                            break;

                        // The node here is the clone made by GetCapuredPage, and forced is true,
                        // so the page is saved even if its URL was captured before.
                        case TriggeredEvent.FORCED_CAPTURE:
                            SavePage(node, true, activeInstance, ref should_skip_currrent_site);
                            break;
                        // Polls the new browser object until it can be wrapped. Each attempt
                        // sleeps for the configured delay but at least 1000 ms: a delay of 250
                        // waits 1000 ms, and 3000 waits 3000 ms.
                        case TriggeredEvent.NEW_WINDOW:
                            var instance = (triggeredEvent as AutoResetEvent<InternetExplorerClass>).Data;

                            IE ie = null;
                            bool creationTimedOut = false;

                            while (true)
                            {
                                try
                                {
                                    Thread.Sleep(Math.Max((int)_settings.delayPageCompletionCheckBy, 1000));

                                    try
                                    {

                                        // Reading Document probes whether the popup's document is
                                        // reachable; an InvalidCastException ends the wait without
                                        // attaching, leaving ie null.
                                        var _ = instance.Document;
                                    }
                                    catch (InvalidCastException)
                                    {
                                        break;
                                    }
                                    ie = new IE(instance);
                                    ie.WaitForComplete();
                                    break;
                                }
                                catch (TimeoutException)
                                {
                                    // A timeout while waiting for the page still keeps the
                                    // wrapper, but creationTimedOut stops it from being captured
                                    // below.
                                    creationTimedOut = true;
                                    break;
                                }
                                catch (Exception)
                                {
                                    // ignore
                                }
                            }


                            // The new window is tracked and its events are hooked even after a
                            // timeout, so its later navigations and its closing still reach the
                            // loop.
                            if (ie != null)
                            {
                                SetupSpiderEvents(ie);
                                _ieInstances.Add(ie, null);
                                if (!creationTimedOut)
                                {
                                    try
                                    {
                                        
                                        // The title is set before capture, so the user can see
                                        // which numbered window is being recorded.
                                        SetTitle(ie, GetIdForIE(ie) + ".(Being captured) " + ie.Title);

                                        raiseNewLogEvent("Attached to new window: " + instance.LocationURL);
                                        activeInstance = ie;
                                        node = GetCurrentPageObject(activeInstance.Url, activeInstance.Title);
                                        CheckPageResult(node, activeInstance.Title);
                                        ProccessPage(node, activeInstance, false, true);
                                        _ieInstances[activeInstance] = node;
                                    }
                                    catch (Exception ex)
                                    {
                                        LogWriter.Instance.WriteToLog(ex.ToString(), Severity.Error);
                                    }
                                }
                            }
                            break;
                    }
                }

                FinishedTraversing(this, _navigatedMap, mainWindowHandler);
            }
        }

        /// <summary>
        /// Returns the 1-based position of the browser in the tracked key order, or 0 when it is
        /// not tracked; for example, the second of three tracked windows gets 2.
        /// </summary>
        private int GetIdForIE(IE instance)
        {
            if (_ieInstances.ContainsKey(instance))
                return _ieInstances.Keys.ToList().IndexOf(instance) + 1;
            else
                return 0;
        }

        /// <summary>
        /// Close and new-window events keep the node passed in. Every other event resolves the node
        /// from the active browser's URL and sets its result through CheckPageResult.
        /// </summary>
        private UrlNode GetCapuredPage(IE activeInstance, UrlNode capturedpage, TriggeredEvent triggeredEventType)
        {
            switch (triggeredEventType)
            {
                case TriggeredEvent.BROWSER_CLOSING:
                case TriggeredEvent.NEW_WINDOW:
                    break;
                default:
                    capturedpage = GetCurrentPageObject(activeInstance.Url, activeInstance.Title);
                    CheckPageResult(capturedpage, activeInstance.Title);
                    break;
            }
            // A forced capture works on a clone, so the page can be saved again without reusing
            // the node already on the sitemap.
            if (triggeredEventType == TriggeredEvent.FORCED_CAPTURE)
                capturedpage = capturedpage.Clone();


            return capturedpage;
        }

        /// <summary>
        /// A generic handle's Data is preferred over the current window but never replaces it with
        /// null. For GO_AUTOMATIC with no active window, the first tracked non-null browser is
        /// used.
        /// </summary>
        private IE GetActiveInstance(TriggeredEvent triggeredEventType, WaitHandle triggeredEvent, IE activeInstance)
        {
            if (triggeredEvent is AutoResetEvent<IE>)
            {
                activeInstance = (triggeredEvent as AutoResetEvent<IE>).Data ?? activeInstance;
            }

            if (triggeredEvent is AutoResetEvent<IntPtr>)
            {
                activeInstance =
                    _ieInstances.Keys.FirstOrDefault(i => i.hWnd == (triggeredEvent as AutoResetEvent<IntPtr>).Data) ??
                    activeInstance;
            }


            if (triggeredEventType == TriggeredEvent.GO_AUTOMATIC)
            {
                if (activeInstance == null)
                {
                    activeInstance = _ieInstances.Keys.FirstOrDefault(i => i != null);
                }
            }

            return activeInstance;
        }

        /// <summary>
        /// Writes straight to the HTML document's title through COM. It returns silently when the
        /// browser or document cannot be cast to the expected types.
        /// </summary>
        private static void SetTitle(IE ie, string title)
        {
            var browser = ie.InternetExplorer as InternetExplorerClass;
            if (browser == null) return;
            var document = browser.Document as mshtml.HTMLDocumentClass;
            if (document != null) document.title = title;
        }

        /// <summary>
        /// Saves the DOM with forced set, checks forms, saves frames, records success and reports
        /// stats, in that order, so the page is counted only after its frames are stored.
        /// </summary>
        private void SavePage(UrlNode capturedpage, bool forced, IE ie, ref bool shouldSkipThisSite)
        {
            var dom = ParseHtmlDocument(ie.NativeDocument);
            SaveLoadedPage(capturedpage, dom, forced);
            CheckForFormOnPage(ie, capturedpage);
            SaveFramesInLoadedPage(ie, capturedpage, ref shouldSkipThisSite);
            GenerateSuccessfulCaptureResult(capturedpage, ie);
            ReportCompleteAndStats(capturedpage, ie.hWnd);
            OnRaiseNewStatus("Waiting for user to navigate...", capturedpage);
        }

        /// <summary>
        /// Pages reached manually that were never discovered as links are attached directly under
        /// the root. They are marked Successful, with a reason recording that they were not on the
        /// sitemap.
        /// </summary>
        private UrlNode GetCurrentPageObject(string url, string title)
        {
            var currentPage = FindThisUrlOnNavigatedMap(url);
            if (currentPage == null)
            {
                LogWriter.Instance.WriteToLog("Cannot find parent of URL :" + url, Severity.Warn);
                currentPage = new UrlNode(url) { PageResult = { UrlResult = CaptureResult.Successful, Reason = "Manual visited URL not on sitemap" }, Title = title };
                _navigatedMap.AddChild(currentPage);
            }
            return currentPage;
        }

        /// <summary>
        /// Sets the caller's problem flag and returns a Failed result carrying the current
        /// counters, without opening a browser.
        /// </summary>
        private SpiderResult ReportInvalidUrlFormat(string url, ref bool isProblemDuringSpiderSession)
        {
            raiseNewLogEvent("Url invalid: " + url + " ...skipping");
            isProblemDuringSpiderSession = true;
            return new SpiderResult("Cannot process URL '" + url + "'",
                                    "The provided start URL was invalid and thus could not process it",
                                    SpiderResultType.Failed,
                                    new UrlNode.CounterStats
                                        {
                                            numberOfErrorsSoFar = _numberOfErrorsSoFar,
                                            numberOflinksToGo = _numberOflinksToGo,
                                            numberOfSkipped = _numberOfSkipped,
                                            numberOfSuccessfulPages = _numberOfSuccessfulPages
                                        });
        }

        /// <summary>
        /// Closes every tracked browser; each resulting quit event then reaches the manual loop as
        /// BROWSER_CLOSING.
        /// </summary>
        public void CloseIE()
        {
            foreach (var ie in _ieInstances.Keys.Where(ie => ie != null))
            {
                _wasIEForcefullyClosed = true;
                ie.Close();
            }
        }

        /// <summary>
        /// Signals the manual loop and turns manual mode off in both the instance field and the
        /// shared settings, so checks made elsewhere also see automatic mode.
        /// </summary>
        public void GoAutomatic()
        {
            SpiderCommands.GoAutomatic.Set();
            _useManual = false;
            _settings.useManual = false;
        }

        /// <summary>
        /// Only signals the handle; the manual loop performs the save as FORCED_CAPTURE on the
        /// active window.
        /// </summary>
        public void CaptureCurrentPage()
        {
            SpiderCommands.CapturePage.Set();
        }

        /// <summary>
        /// A failure while reading the frame count is logged and ends the method. Only frames on
        /// the same domain as the root, and not already captured, are saved, each as its own
        /// sitemap node.
        /// </summary>
        private void SaveFramesInLoadedPage(IE ie, UrlNode node, ref bool shouldSkipThisSite)
        {
            try
            {
                if (ie.NativeDocument.Frames.Count == 0)
                    return;

            }
            catch (Exception ex)
            {
                LogWriter.Instance.WriteToLog(ex.ToString(), Severity.Error);
                return;
            }
            foreach (var frame in ie.NativeDocument.Frames)
            {
                LogWriter.Instance.WriteToLog("Discovered frame: " + frame.Url, Severity.Info);
                if (WebUtility.IsSameDomain(frame.Url, _navigatedMap.Url) && !_pagedCaptured.ContainsKey(frame.Url))
                {
                    var frameNode = GetCurrentPageObject(frame.Url, frame.Title);
                    CheckPageResult(frameNode, frame.Title);
                    SaveLoadedPage(frameNode, ParseHtmlDocument(frame), false);
                    GenerateSuccessfulCaptureResult(frameNode, ie);
                    ReportCompleteAndStats(frameNode, ie.hWnd);
                    OnRaiseNewStatus("Waiting for user to navigate...", frameNode);
                }
            }
        }

        /// <summary>
        /// The root is given Level 1, so depth checks use Level - 1 and the root sits at depth 0.
        /// </summary>
        private void InitializeRootURL(string url)
        {
            //Create Root Node
            _navigatedMap = new UrlNode(url);
            _navigatedMap.Level = 1;
            _navigatedMap.LastNode = _navigatedMap;


        }

        /// <summary>
        /// The order matters: links are collected into the node's children before saving, and the
        /// outer HTML is stored so that IsAllowedDuplicate can compare later captures against it.
        /// </summary>
        private void AnalysePage(UrlNode page, mshtml.HTMLDocument dom, IE ie)
        {
            CheckForFormOnPage(ie, page);
            GetAllLinksOnPage(page, ie);
            page.Html = dom.documentElement.outerHTML;

            SaveLoadedPage(page, dom, false);
            if (TakeScreenShots) TakeScreenshotOfpage(ie, page);
        }

        /// <summary>
        /// Mutates the shared _spiderResult rather than building a new object, so later code that
        /// reads the field sees the failure.
        /// </summary>
        private SpiderResult GenerateFailResult()
        {
            LogWriter.Instance.WriteToLog("Generating failed result", Severity.Warn);
            Trace.Flush();

            _spiderResult.Type = SpiderResultType.Failed;
            _spiderResult.Message = "Aborted";
            _spiderResult.Reason = "Unusual behaviour";


            return _spiderResult;
        }

        /// <summary>
        /// Compares the sanitised URL with the root by exact string equality, then searches the
        /// tree depth-first.
        /// </summary>
        private UrlNode FindThisUrlOnNavigatedMap(string url)
        {
            if (_navigatedMap.Url.Equals(WebUtility.SanitiseUrl(url)))
                return _navigatedMap;
            return LookForNodeInChildren(_navigatedMap, WebUtility.SanitiseUrl(url));
        }

        /// <summary>
        /// Pre-order depth-first search: each child is tested before its own subtree, the first
        /// match wins, and null is returned when nothing matches.
        /// </summary>
        private static UrlNode LookForNodeInChildren(UrlNode urlNode, string url)
        {
            UrlNode recursion = null;

            foreach (var child in urlNode.Children)
            {
                if (child.Url.Equals(url))
                {
                    return child;
                }
                recursion = LookForNodeInChildren(child, url);
                if (recursion != null)
                {
                    return recursion;
                }
            }

            return recursion;
        }

        /// <summary>
        /// Nothing is written for a sitemap with no root element or an empty root. Otherwise the
        /// file is named from the MD5 hash of the root URL with a ".sitemap" extension and written
        /// as UTF-16.
        /// </summary>
        private void SaveSitemap(XmlDocument sitemap)
        {

            if (sitemap.DocumentElement == null)
            {
                return;
            }
            if (sitemap.DocumentElement != null && sitemap.DocumentElement.ChildNodes.Count < 1)
            {
                return;
            }

            var xmlSettings = new XmlWriterSettings { Encoding = Encoding.Unicode };

            var xw = XmlWriter.Create(Path.Combine(_settings.ContentStorePageDirectory, string.Format("{0}.sitemap", MD5Utility.GetHashString(_navigatedMap.Url))), xmlSettings);
            sitemap.WriteTo(xw);
            xw.Close();
        }



        /// <summary>
        /// Applies the XSLT stylesheet embedded in the assembly to turn the sitemap XML into
        /// sitemap.html in the page directory.
        /// </summary>
        private void CreateHTMLSitemap(XmlDocument doc)
        {
            var xslt = new System.Xml.Xsl.XslCompiledTransform();
            var res = GetType().Assembly.GetManifestResourceStream("DirectedSpider.Sitemap.xslt");
            var rdr = XmlReader.Create(res);
            xslt.Load(rdr);
            var tw =
                new XmlTextWriter(Path.Combine(_settings.ContentStorePageDirectory,
                                  "sitemap.html"), null);
            xslt.Transform(doc, null, tw);
            tw.Close();
        }

        /// <summary>
        /// Replaces the last path segment. For example, "C:\out\site" with "" splits into C:, out
        /// and site, drops site, appends an empty segment, and joins to "C:\out\".
        /// </summary>
        private static string ReplaceLastFolder(string outputDirectory, string folder)
        {
            var structure = outputDirectory.Split(Path.DirectorySeparatorChar);
            var path = new List<string>(structure);
            path.RemoveAt(path.Count - 1);
            path.Add(folder);
            outputDirectory = string.Join(Path.DirectorySeparatorChar.ToString(), path.ToArray());
            return outputDirectory;
        }

        /// <summary>
        /// Starts the packaging task and returns at once; completion is reported through
        /// OnTaskStatusChanged, and GenerateMsi waits for it.
        /// </summary>
        public void BuildMsi(String outputDirectory, String sitename)
        {
            LogWriter.Instance.WriteToLog("Preparing to configure MSI XML Task", Severity.Warn);
            string outputDir = outputDirectory;
            var rootConfigurationXML = GenerateTaskConfigXML(outputDir, sitename);

            _tm = new GuiTaskBroker(_gui, "Web Application Import",
                                                              "Web Application Import", "http://localhost",
                                                              "http://localhost", rootConfigurationXML.OuterXml, "test",
                                                              3);

            // Results are written to the parent folder of the capture output, as computed by
            // ReplaceLastFolder.
            _tm.Configuration.OutputLocation = OutputLocationEnum.COMMON_FOLDER;
            _tm.Configuration.CommonFolder = ReplaceLastFolder(outputDirectory, "");
            _tm.ResultsDir = ReplaceLastFolder(outputDirectory, "");
            // Subscribed before Start, so no status change from the broker is missed.
            _tm.TaskStatusChanged += OnTaskStatusChanged;

            List<GuiTaskBroker.FileTasks> ltask = new List<GuiTaskBroker.FileTasks>();
            ltask.Add(new GuiTaskBroker.FileTasks(sitename));

            IsTasksStillRunning = true;
            LogWriter.Instance.WriteToLog("Starting Task manager", Severity.Info);


            _tm.Start(ltask);
        }

        /// <summary>
        /// Each status is logged, and every status except NONE is forwarded to the GUI. NEED_INPUT,
        /// COMPLETE, CANCELLED and FAILED count as terminal: they release the waiting capture
        /// thread and dispose the broker.
        /// </summary>
        public void OnTaskStatusChanged(GuiTaskBroker.TaskStatus status)
        {


            string statusTitle = status.Status.ToString();
            LogWriter.Instance.WriteToLog("Current Status of MSI Generation task: " + statusTitle, Severity.Info);

            if (!statusTitle.Equals("NONE"))
            {
                OnRaiseNewStatus(status.StatusLineOne + ": " + status.Status.ToString());
                raiseNewLogEvent(status.StatusLineOne + ": " + status.Status.ToString());

            }

            try
            {
                switch (status.Status)
                {
                    case TaskManager.TaskStatus.NEED_INPUT:
                    case TaskManager.TaskStatus.COMPLETE:
                    case TaskManager.TaskStatus.CANCELLED:
                    case TaskManager.TaskStatus.FAILED:

                        LogWriter.Instance.WriteToLog("We can dispose task manager now", Severity.Debug);
                        _isTasksRunningResetEvent.Set();
                        _tm.Dispose();
                        break;
                }
            }
            catch (Exception ex)
            {

                // A failure while handling the status still disposes the broker, but it does not
                // set the reset event.
                LogWriter.Instance.WriteToLog("Task manager: " + ex.ToString(), Severity.Warn);
                _tm.Dispose();
            }

        }

        /// <summary>
        /// Builds TaskConfig/WebToMSITask, with the output folder, the WiX tool path and the heat
        /// options as attributes. Under it go FileCommands and one FileCommand for the site, which
        /// carries serialised ProductInfo.
        /// </summary>
        private static XmlDocument GenerateTaskConfigXML(string outputDir, string sitename)
        {

            var tmXML = new XmlDocument();
            var root = (XmlElement)tmXML.AppendChild(tmXML.CreateElement("TaskConfig"));
            var test = (XmlElement)root.AppendChild(tmXML.CreateElement("WebToMSITask"));

            test.Attributes.Append(tmXML.CreateAttribute("SFTToMSIOutputFolder")).InnerText = outputDir;
            // CodeBase is a URI, so it is turned into a local path; its directory is where the WiX
            // tools are expected.
            string test2 = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            test.Attributes.Append(tmXML.CreateAttribute("WIXPath")).InnerText = Path.GetDirectoryName(test2);
            test.Attributes.Append(tmXML.CreateAttribute("HeatOptions")).InnerText = "-template product -gg -nologo -svb6 -sfrag -ke -cg ProductComponents";

            var fileCommands = test.SelectSingleNode("FileCommands");
            if (fileCommands == null)
            {
                fileCommands = tmXML.CreateElement("FileCommands");
                test.AppendChild(fileCommands);
            }

            fileCommands.RemoveAll();

            var fileCommand = tmXML.CreateElement("FileCommand");
            fileCommand.SetAttribute("file", sitename);
            fileCommand.SetAttribute("WebSourcePath", outputDir);
            fileCommand.SetAttribute("WebCapturePath", outputDir);
            var productInformationElement = tmXML.CreateElement("ProductInfo");
            var productInformation = new ProductInfo();
            productInformation.ProductVersion = "1.0.0.0";
            productInformation.ProductName = sitename;
            productInformation.CompanyName = sitename;

            // ProductInfo is serialised to text and parsed again, so that only its root element,
            // without the XML declaration, is inserted as inner XML.
            var xs = new XmlSerializer(typeof(ProductInfo));
            var stpw = new StringWriter();
          
            xs.Serialize(stpw, productInformation);

            var pi = new XmlDocument();
            pi.LoadXml(stpw.ToString());

            productInformationElement.InnerXml = pi.DocumentElement.OuterXml;
            fileCommand.AppendChild(productInformationElement);
            fileCommands.AppendChild(fileCommand);
            return tmXML;
        }

        /// <summary>
        /// Clears the ASMMsiLoaderTask element and gives it a single FileSpecificConfig child.
        /// </summary>
        private XmlDocument ConfigureASMMsiLoaderTask(XmlDocument task_config_xml)
        {

            var loader = task_config_xml.SelectSingleNode("//ASMMsiLoaderTask");
            loader.RemoveAll();
            var fileSpecificConfig = task_config_xml.CreateElement("FileSpecificConfig");
            fileSpecificConfig.SetAttribute("msi", "name");
            fileSpecificConfig.SetAttribute("guididentifier", new Guid().ToString());
            fileSpecificConfig = (XmlElement)loader.AppendChild(fileSpecificConfig);

            return task_config_xml;
        }

        /// <summary>
        /// Blocks on the reset event with no timeout, so the capture thread stays here until the
        /// broker reports a terminal status. A failure to start is logged and the broker disposed.
        /// </summary>
        private void GenerateMsi(String outputDir, String sitename)
        {
            raiseNewLogEvent("");
            raiseNewLogEvent(">> Generating MSI for " + sitename + " ...Please wait");

            try
            {
                BuildMsi(outputDir, sitename);

                WaitHandle.WaitAny(new WaitHandle[] { _isTasksRunningResetEvent });


                raiseNewLogEvent("Completed generating MSI for " + sitename + " in " + outputDir);
            }
            catch (Exception ex)
            {
                LogWriter.Instance.WriteToLog(ex.ToString(), Severity.Warn);
                _tm.Dispose();
            }

        }


        /// <summary>
        /// In automatic mode, downloads and printing are cancelled, prompts are handled, and
        /// certificate warnings are answered No, so no dialog stalls the crawl. The proxy login
        /// handler is added only when the settings allow it. In manual mode, dialogs are left for
        /// the user.
        /// </summary>
        private void SetupDialogHandlers(IE ie)
        {
            if (!_settings.useManual)
            {
                ie.DialogWatcher.CloseUnhandledDialogs = _settings.autoCloseDialogsAndPopups;
                var fileDownloadHandler =
                    new FileDownloadHandler(FileDownloadOptionEnum.Cancel);
                ie.AddDialogHandler(fileDownloadHandler);

                var printHandler =
                    new PrintDialogHandler(PrintDialogHandler.ButtonsEnum.Cancel);
                ie.AddDialogHandler(printHandler);

                if (_settings.allowProxyPopup)
                {
                    var proxyHandler = new ProxyAuthDialogHandler();
                    ie.AddDialogHandler(proxyHandler);
                }

                var promptHandler = new PromptDialogHandler(true);
                ie.AddDialogHandler(promptHandler);

                var certWarningHandler = new CertificateWarningHandler(CertificateWarningHandler.ButtonsEnum.No);
                ie.AddDialogHandler(certWarningHandler);

                ie.DialogWatcher.CloseUnhandledDialogs = true;
            }
            else
            {
                ie.DialogWatcher.CloseUnhandledDialogs = false;

            }
        }

        /// <summary>
        /// Resets everything a previous run may have left behind, since one Spider can be started
        /// several times. WatiN's Settings are static, so the timeouts set here apply to every
        /// browser.
        /// </summary>
        private void InitialiseStartup(string url, int depth, bool enableFormDetection, bool useManual, Form gui)
        {
            LogWriter.Instance.WriteToLog("Initializing Spider Statup.", Severity.Info);

            _gui = gui;
            _navigatedMap = new UrlNode();
            Depth = depth;
            DetectForms = enableFormDetection;
            _useManual = useManual;
            _rootUrl = "";
            _spiderResult = new SpiderResult { OutputLocation = "", Url = url };
            _ignoreForms = new List<string>();
            _collectedUrls = new List<string>();
            _pagedCaptured = new MultiDictionary<string, UrlNode>(new UrlComparer());

            TakeScreenShots = false;

            _isBrowserClosing = false;

            // The configured delay is cast to int for WatiN's SleepTime.
            Settings.SleepTime = (int)_settings.delayPageCompletionCheckBy;
            LogWriter.Instance.WriteToLog("Delaying browser timeout by " + _settings.delayPageCompletionCheckBy + " milliseconds", Severity.Info);
            Settings.WaitForCompleteTimeOut = _settings.browserTimout;

            // The automatic mode auto-closes dialogs globally; the manual mode leaves them open.
            ConfigureAutoCloseDialogs(useManual);
            Settings.AutoMoveMousePointerToTopLeft = false;

            _numberOflinksToGo = 0;
            _numberOfErrorsSoFar = 0;
            _numberOfSkipped = 0;
            _numberOfSuccessfulPages = 0;

        }

        private static void ConfigureAutoCloseDialogs(bool useManual)
        {
            Settings.AutoCloseDialogs = !useManual;
        }

        //For Non-form pages only
        private void Traverse(UrlNode root, ref bool shouldSkipSite, IE ie)
        {
            // Each direct child of the root is processed in UrlComparer order. Then, while
            // node.Level - 1 < Depth, each of that child's own children is handed to
            // VisitChildNodes. With Depth 2, a node at Level 3 gives 2 < 2, which is false, so its
            // children are not visited. The browser is force-closed at the end.
            LogWriter.Instance.WriteToLog(
                string.Format("Automtic Url traversal for {0} beginning...", root.Url), Severity.Info);

            try
            {

                if (IsCancelled || shouldSkipSite)
                {
                    return;
                }

                UrlNode node = new UrlNode();
                if (root.Children.Count > 0)
                {


                    foreach (var n in root.Children.OrderBy(x => x.Url, new UrlComparer()))
                    {
                        node = n;
                        ProcessSingleNode(node, ref shouldSkipSite, ie);
                        if (IsCancelled)
                        {
                            return;
                        }
                        if (node.Level - 1 < Depth)
                        {

                            for (var x = 0; x < node.Children.Count; x++)
                            {
                                VisitChildNodes(node.Children[x], ref shouldSkipSite, ie);
                            }

                        }
                    }
                }
                else
                {
                    // Reported through ExceptionRaised, so a root page with no links is logged as
                    // an error.
                    var msg = "Spider could not find any links on page " + root.Url;
                    ExceptionRaised(this, root, msg);
                }

                try
                {
                    // Failures while closing are swallowed unless the browser is already shutting
                    // down.
                    if (ie.NativeBrowser != null)
                    {
                        ExceptionRaised(this, root, ">> Closing down IE");
                        ie.ForceClose();
                    }
                }
                catch (Exception ex)
                {
                    if (!_isBrowserClosing)
                    {
                        ExceptionRaised(this, null, "Couldnt close the browser during automatic spidering:" + ex);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
            catch (Exception)
            {
                // Outside shutdown, traversal errors are only logged, so Start still continues
                // with sitemap generation.
                if (!_isBrowserClosing)
                {
                    LogWriter.Instance.WriteToLog(
                     "Exception occured while traversing the site: " + _navigatedMap.Url, Severity.Error);
                }
                else
                {
                    throw;
                }

            }



        }

        /// <summary>
        /// Recursive depth-first visit. A valid node is captured and stops the descent once Level -
        /// 1 equals Depth. An invalid node is counted as skipped, but its children are still
        /// examined.
        /// </summary>
        private void VisitChildNodes(UrlNode parent, ref bool shouldSkipSite, IE ie)
        {
            if (IsCancelled || shouldSkipSite)
            {
                return;
            }
            try
            {
                if (Utility.Utility.IsValidUrl(parent.Url))
                {
                    if (_isBrowserClosing)
                    {
                        return;
                    }
                    ProcessSingleNode(parent, ref shouldSkipSite, ie);
                    // With Depth 2, a node at Level 3 gives 2 == 2, so it is captured but its
                    // children are not visited.
                    if (parent.Level - 1 == Depth)
                    {
                        return;
                    }
                }
                else
                {
                    IncrementSkippedPages();
                }

                var comparer = new UrlComparer();
                foreach (UrlNode n in parent.Children.OrderBy(x => x.Url, comparer))
                {
                    var candidateUrl = n.Url;

                    // Invalid child URLs are passed over without being counted as skipped.
                    if (!Utility.Utility.IsValidUrl(candidateUrl))
                    {
                        continue;
                    }

                    bool isWithinApp = WebUtility.IsWithinWebApp(candidateUrl, _navigatedMap.Url, _settings);
                    bool isWithinInclusionList = WebUtility.IsWithinInclusionList(candidateUrl, _settings);

                    bool isADuplicateTooMany = false;
                    List<UrlNode> testNodes;
                    if (_pagedCaptured.TryGetValue(WebUtility.SanitiseUrl(candidateUrl), out testNodes))
                    {
                        // A child whose sanitised URL already has DuplicatesCountForUrl captured
                        // nodes is treated as a duplicate and counted as skipped.
                        isADuplicateTooMany = (uint)testNodes.Count >= _settings.DuplicatesCountForUrl;
                    }
                    if ((isWithinApp || isWithinInclusionList) && !isADuplicateTooMany)
                    {
                        // Children deeper than Depth are skipped without counting; a child in
                        // range is recursed into.
                        if (n.Level - 1 > Depth)
                            continue;
                        VisitChildNodes(n, ref shouldSkipSite, ie);
                        continue;
                    }

                    // Reached for children that are outside the web app and the inclusion list, or
                    // that exceed the duplicate limit.
                    IncrementSkippedPages();
                }
            }
            catch (COMException)
            {

                // Any COM failure is treated as the browser going away: closing is set and the
                // exception propagates up to Start.
                _isBrowserClosing = true;
                throw;
            }
            catch (Exception ex)
            {
                if (!_isBrowserClosing)
                {
                    LogWriter.Instance.WriteToLog(ex.ToString(), Severity.Error);
                    // Outside shutdown, an error is rethrown only when CheckForClosedBrowser
                    // returns true; otherwise the crawl continues with the next sibling.
                    if (CheckForClosedBrowser(ie))
                    {
                        _isBrowserClosing = true;
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }

        }

        /// <summary>
        /// Returns true when the document title is non-empty, when the native browser's document
        /// title is non-null, or when reading either title throws. It returns false only when the
        /// first title is empty or null and the second is null.
        /// </summary>
        private bool CheckForClosedBrowser(IE ie)
        {
            try
            {
                return !String.IsNullOrEmpty(ie.NativeDocument.Title) ||
                       (ie.NativeBrowser.NativeDocument.Title != null);
            }
            catch (Exception)
            {

                return true;
            }
        }

        /// <summary>
        /// An element counts as displayed unless its style display value is "none"; when the style
        /// cannot be read, it is treated as displayed.
        /// </summary>
        private static bool IsDisplayed(Element element)
        {
            try
            {
                return !string.Equals(element.Style.Display, "none");
            }
            catch (Exception e)
            {
                LogWriter.Instance.WriteToLog(e.ToString(), Severity.Error);
                return true;
            }
        }

        /// <summary>
        /// HasForm is reset first and then set from each visible, non-ignored form in turn, so it
        /// reflects the last such form examined. A form counts as relevant only when it has a text
        /// field that is neither hidden nor __VIEWSTATE.
        /// </summary>
        private void CheckForFormOnPage(DomContainer doc, UrlNode treeNode)
        {
            treeNode.HasForm = false;
            try
            {
                if (doc.Forms.Count <= 0)
                {
                    return;
                }
                foreach (WatiN.Core.Form form in doc.Forms)
                {
                    if (IsCancelled)
                    {
                        return;
                    }
                    string thisformFingerPrint = "";

                    try
                    {
                        // If any form cannot be fingerprinted, the whole check stops, and the
                        // forms after it are not examined.
                        thisformFingerPrint = Utility.Utility.GetFormFingerPrint(form);
                    }
                    catch (Exception)
                    {
                        // most likely javascript driven masp net web forms - deal with it later
                        LogWriter.Instance.WriteToLog("Unable to access form on page - form interaction deferred", Severity.Warn);
                        return;
                    }
                    if (_ignoreForms.Contains(thisformFingerPrint))
                    {
                        continue;
                    }
                    if (!IsDisplayed(form))
                    {
                        continue;
                    }
                    
                    //See if this form even has any input boxes
                    treeNode.HasForm = form.TextFields.Count > 0;
                    bool hasRelevantChildren = false;
                    if (treeNode.HasForm)
                    {
                        
                        foreach (TextField t in form.TextFields)
                        {
                            if (IsCancelled)
                            {
                                return;
                            }
                            if (t.Id == "__VIEWSTATE") continue;
                            string textFieldType;
                            textFieldType = t.GetAttributeValue("type");

                            if (textFieldType == "hidden") continue;

                            if (DetectForms && IsDisplayed(t))
                                t.Highlight(true);

                            hasRelevantChildren = true;
                        }



                        //If this form is not "tickable" then this page does not have a business logic form
                    }
                    else
                        hasRelevantChildren = false;

                            // The user is asked about a form only when form detection is on, the
                            // form has relevant fields, and the crawl is automatic.
                            if (DetectForms)
                            {
                        //If the user checked that we should track "tickable" forms 
                                if (hasRelevantChildren)
                                {
                                    //If not interacting with them because they do so manually
                                    if (!_settings.useManual)
                                    {
                            var formHandler = new FormEncountered();
                                        
                            // Modal, so the traversal thread waits here until the user picks an
                            // action.
                            formHandler.ShowDialog();
                            switch (formHandler.formAction)
                                        {
                                            // Process waits for the document to settle and ends
                                            // the check. Ignore remembers this form's fingerprint.
                                            // IgnoreAlways turns detection off for the instance
                                            // and in the shared settings. Die takes no action.
                                            case SpiderForms.FormAction.Process:
                                                doc.WaitForComplete();
                                                return;
                                            case SpiderForms.FormAction.Ignore:
                                                _ignoreForms.Add(Utility.Utility.GetFormFingerPrint(form));
                                                break;
                                            case FormAction.IgnoreAlways:
                                                DetectForms = false;
                                                _settings.detectForms = false;
                                                break;
                                            case FormAction.Die:
                                                break;
                                        }
                            if (IsCancelled)
                            {
                                return;
                            }
                        }
                    }
                }
                }
            }
            catch (Exception)
            {
                LogWriter.Instance.WriteToLog("Unable to access forms on page - form interaction deferred", Severity.Warn);
            }
        }

      

        /// <summary>
        /// Captures one node. It checks cancellation, the duplicate limit and the domain, sanitises
        /// the URL, navigates, follows redirects that stay inside the app, and sets the page
        /// result. It then hands the page to ProccessPage, or records a skip, and finally reports
        /// stats. The early returns for an empty URL or a PDF leave the method before the stats
        /// report.
        /// </summary>
        private void ProcessSingleNode(UrlNode pageNode, ref bool shouldSkipSite, IE ie, bool forcedRevisit = false)
        {
            if (IsCancelled || shouldSkipSite)
            {
                return;
            }
            bool isDuplicate = IsDuplicateWithVisitingLimit(pageNode);


            if (IsAllowedDomain(pageNode) && !isDuplicate)
            {
                try
                {

                    if (String.IsNullOrEmpty(pageNode.Url))
                        return;

                    // URLs ending in lower-case ".pdf" are not captured; any Internet Explorer
                    // window showing that URL is closed instead.
                    if (pageNode.Url.EndsWith(".pdf"))
                    {
                        ClosePDFInIE(pageNode.Url);
                        return;
                    }

                    pageNode.Url = WebUtility.SanitiseUrl(pageNode.Url);

                    if (_settings.DelayCapturing)
                    {
                        Utility.Utility.PauseForMilliSeconds((int)_settings.CaptureDelaySize);
                    }

                    // The pre-navigation URL is kept as OriginalUrl, so the cache can later hold
                    // both it and any redirect target.
                    pageNode.OriginalUrl = pageNode.Url;
                    OnRaiseNewStatus("Browsing to: ", pageNode);
                    // A page is navigated when its URL has not yet been captured, when a revisit
                    // is forced, or when duplicates are allowed in manual mode.
                    bool decisionToBrowse = !_pagedCaptured.ContainsKey(pageNode.OriginalUrl) || forcedRevisit;

                    bool allowForDuplicate = _settings.useManual && _settings.AllowDuplicates;

                    if (decisionToBrowse || allowForDuplicate)
                    {
                        if (navigatingToURL != null)
                        {
                            navigatingToURL(pageNode.Url, ie.hWnd);
                        }
                        try
                        {

                            OnRaiseNewStatus("Waiting for ", pageNode);

                            ie.GoTo(pageNode.Url);

                            var actualURL = ie.Url.Trim('/');
                            if (actualURL != pageNode.Url.Trim('/'))
                            {
                                if (ie.Url == "about:blank")
                                {
                                    var inMessage = ">> 'about:blank' was unexpectedly navigated to instead of '" + pageNode.Url +
                                                    "'\n>> Please run the spider as administrator to avoid this.";
                                    ExceptionRaised(this, pageNode, inMessage);
                                    LogWriter.Instance.WriteToLog(inMessage, Severity.Warn);
                                }
                                /*
                                 * Situation arises where user enters google.com and it is navigated automatically
                                 * to www.google.com - this behaviour is unpredictable and thus need to ensure to normalise.
                                 */

                                if (new UrlComparer().Equals(ie.Uri.Host, "www." + new Uri(pageNode.Url).Host))
                                {
                                    pageNode.Url = WebUtility.SanitiseUrl(ie.Url);

                                }

                                // Any other redirect whose target is still inside the web app also
                                // replaces the node's URL, so the node records where the page
                                // really came from.
                                if (WebUtility.IsWithinWebApp(_navigatedMap.Url, ie.Url, _settings))
                                {
                                    OnRaiseNewStatus("Url " + pageNode.Url + " redirected to " + ie.Url);
                                    pageNode.Url = WebUtility.SanitiseUrl(ie.Url);
                                }
                            }

                            // Only automatic mode waits for the page to finish loading; in manual
                            // mode the user is driving the browser.
                            if (!_settings.useManual)
                                WaitForPageToFullyload(ie);

                            CheckPageResult(pageNode, ie.Title);

                        }
                        catch (COMException comEx)
                        {
                            pageNode.PageResult.UrlResult = CaptureResult.Error;
                            pageNode.PageResult.Reason = comEx.ToString();

                            // For this specific COM error code, the user is also told the resource
                            // is in use.
                            if (comEx.ErrorCode == -2147024726)
                            {
                                ExceptionRaised(this, pageNode, ">> The requested resource is in use. Please ensure that UAC is disabled to avoid this.");
                            }

                            if (!_isBrowserClosing)
                            {

                                LogWriter.Instance.WriteToLog(
                                   "COM exception trying to connect to " + pageNode.Url, Severity.Warn);
                                // Outside shutdown, the COM error is rethrown only if the browser
                                // appears closed; otherwise the node keeps its Error result and
                                // the crawl continues.
                                if (CheckForClosedBrowser(ie))
                                {
                                    _isBrowserClosing = true;
                                    throw;

                                }
                            }
                            else
                            {
                                throw;
                            }
                        }
                        catch (TimeoutException e)
                        {
                            // After a timeout, the page is marked Timeout and the crawl pauses by
                            // the capture delay. ProccessPage still runs below on whatever has
                            // loaded.
                            pageNode.PageResult.UrlResult = CaptureResult.Timeout;
                            pageNode.PageResult.Reason = e.ToString();
                            if (_isBrowserClosing)
                            {
                                LogWriter.Instance.WriteToLog("Browser timed out trying to connect to " + pageNode.Url + " (continuing...)",
                                                                Severity.Warn);
                            }
                            else
                            {
                                if (!_settings.useManual)
                                {
                                    ExceptionRaised(this, pageNode, e.ToString());
                                }
                            }
                            Utility.Utility.PauseForMilliSeconds((int)_settings.CaptureDelaySize);
                        }
                        ProccessPage(pageNode, ie, forcedRevisit);
                    }
                    else
                    {
                        if (skipURL != null)
                            skipURL(pageNode.Url, ie.hWnd);
                        GenerateSkippedResult(pageNode);
                    }

                    // The node title falls back to its URL when the document has no title.
                    pageNode.Title = ie.NativeDocument.Title;
                    if (pageNode.Title.Length < 1)
                        pageNode.Title = pageNode.Url;

                }
                catch (Exception ex)
                {
                    if (!_isBrowserClosing)
                    {
                        LogWriter.Instance.WriteToLog("Issue encountered while processing URL : " + ex, Severity.Warn);
                    }
                    else
                    {
                        throw;
                    }

                }

                ReportCompleteAndStats(pageNode, ie.hWnd);

            }
            else
            {
                // Pages outside the web app and the inclusion list are marked Skipped with a
                // reason naming the root, and are still reported to the GUI.
                LogWriter.Instance.WriteToLog("" + pageNode.Url + " (skipping) - Url not within the root Url:" + _navigatedMap.Url, Severity.Warn);
                pageNode.PageResult.UrlResult = CaptureResult.Skipped;
                pageNode.PageResult.Reason = "Not within web application domain: " + _navigatedMap.Url;
                IncrementSkippedPages();
                ReportCompleteAndStats(pageNode, ie.hWnd);
            }
        }

        /// <summary>
        /// Applies only when manual mode allows duplicates; in every other case it returns false.
        /// With a limit of 3 and three captured nodes under the URL, it returns true.
        /// </summary>
        private bool IsDuplicateWithVisitingLimit(UrlNode pageNode)
        {
            List<UrlNode> testNodes;
            bool isADuplicateTooMany = false;
            if (_settings.useManual && _settings.AllowDuplicates)
            {
                if (_pagedCaptured.TryGetValue(WebUtility.SanitiseUrl(pageNode.Url), out testNodes))
                {
                    isADuplicateTooMany = testNodes.Count >= _settings.DuplicatesCountForUrl;
                }
            }
            return isADuplicateTooMany;
        }

        /// <summary>
        /// A page is allowed when it lies within the web app or on the inclusion list; both checks
        /// are evaluated.
        /// </summary>
        private bool IsAllowedDomain(UrlNode pageNode)
        {
            bool isWithinApp = WebUtility.IsWithinWebApp(pageNode.Url, _navigatedMap.Url, _settings);
            bool isWithinInclusionList = WebUtility.IsWithinInclusionList(pageNode.Url, _settings);
            bool isAllowedDomain = isWithinApp ? true : isWithinInclusionList;
            return isAllowedDomain;
        }

        /// <summary>
        /// A page is analysed and counted as a success when its URL is new, when a revisit is
        /// forced, or when an allowed duplicate differs enough from earlier captures. Otherwise it
        /// is recorded as skipped "Already Visited".
        /// </summary>
        private void ProccessPage(UrlNode pageNode, IE ie, bool forceRevisit = false, bool captureFrames = false)
        {
            var dom = ParseHtmlDocument(ie.NativeDocument);
            bool decisionToBrowse = !_pagedCaptured.ContainsKey(pageNode.OriginalUrl ?? pageNode.Url) ? true : forceRevisit;
            bool allowForDuplicate = _settings.useManual && _settings.AllowDuplicates && !IsDuplicateWithVisitingLimit(pageNode)
                                        && IsAllowedDuplicate(dom.documentElement.outerHTML, pageNode);

            if (dom.documentElement != null)
            {

                if (decisionToBrowse || allowForDuplicate)
                {

                    AnalysePage(pageNode, dom, ie);

                    if (captureFrames)
                    {
                        // A local flag fills SaveFramesInLoadedPage's ref parameter, so frame
                        // saving here never touches the caller's skip flag.
                        bool t = false;
                        SaveFramesInLoadedPage(ie, pageNode, ref t);
                    }
                    GenerateSuccessfulCaptureResult(pageNode, ie);

                    return;
                }
            }

            GenerateSkippedResult(pageNode);
        }

        /// <summary>
        /// A duplicate is rejected when any earlier capture of the URL differs by less than
        /// DuplicatesDifference. With a threshold of 10 and stored differences of 4 and 25, the 4
        /// rejects it.
        /// </summary>
        private bool IsAllowedDuplicate(string html, UrlNode pageNode)
        {
            HtmlComparer comparer = new HtmlComparer();
            bool allowed = true;
            if (_pagedCaptured.ContainsKey(pageNode.Url))
            {
                List<UrlNode> d1 = _pagedCaptured[pageNode.Url];
                foreach (var item in d1)
                {

                    if (comparer.Difference(item.Html, html) < _settings.DuplicatesDifference)
                    {
                        allowed = false;
                    }
                }
            }

            return allowed;
        }

        /// <summary>
        /// Each skipped result also increments the skipped counter.
        /// </summary>
        private void GenerateSkippedResult(UrlNode pageNode)
        {
            pageNode.PageResult.UrlResult = CaptureResult.Skipped;
            pageNode.PageResult.Reason = "Already Visited";
            IncrementSkippedPages();
        }

        private void GenerateSuccessfulCaptureResult(UrlNode pageNode, IE ie)
        {
            if (pageNode.PageResult.UrlResult == CaptureResult.Successful)
            {
                bool hasBeenVisited = _pagedCaptured.ContainsKey(pageNode.OriginalUrl ?? pageNode.Url);

                pageNode.Url = WebUtility.SanitiseUrl(pageNode.Url);

                if (!hasBeenVisited)
                {
                    _pagedCaptured.Add(pageNode.OriginalUrl ?? pageNode.Url, pageNode);
                }
                if (pageNode.OriginalUrl != null)
                {
                    if (!new UrlComparer().Equals(pageNode.OriginalUrl, pageNode.Url)
                        && !_pagedCaptured.ContainsKey(pageNode.Url))
                    {
                        _pagedCaptured.Add(pageNode.Url, pageNode);
                    }
                }


                IncrementSuccessfullPages();
                ReportCompleteAndStats(pageNode, ie.hWnd);


                if (UrlVisited != null)
                {
                    UrlVisited(this, pageNode, _stats, ie.hWnd, GetIdForIE(ie));
                }

            }
        }

        /// <summary>
        /// Waits once more after a first timeout; a second timeout propagates to
        /// ProcessSingleNode's TimeoutException handler.
        /// </summary>
        private static void WaitForPageToFullyload(IE ie)
        {
            var timedout = false;
            try
            {
                ie.WaitForComplete();
            }
            catch (TimeoutException)
            {
                timedout = true;
            }
            if (timedout)
            {
                ie.WaitForComplete();
            }

        }

        /// <summary>
        /// Copies the current counters into _stats before raising the event, so handlers see the
        /// figures as of this page.
        /// </summary>
        private void ReportCompleteAndStats(UrlNode pageNode, IntPtr ie)
        {
            _stats.numberOfErrorsSoFar = _numberOfErrorsSoFar;
            _stats.numberOflinksToGo = _numberOflinksToGo;
            _stats.numberOfSkipped = _numberOfSkipped;
            _stats.numberOfSuccessfulPages = _numberOfSuccessfulPages;
            if (navigatingToURLComplete != null)
            {
                navigatingToURLComplete(pageNode.Url, _stats, ie);
            }
        }

        /// <summary>
        /// With no pending navigate error, the page is Successful. A pending error counts once and
        /// is then cleared. If the error's URL matches this page, only the reason and title are
        /// set; if it does not, the page is marked Error. The error therefore applies to the next
        /// page checked.
        /// </summary>
        private void CheckPageResult(UrlNode pageNode, string pageTitle)
        {
            if (!_navigateErrorOccured)
            {
                pageNode.PageResult.UrlResult = CaptureResult.Successful;
                pageNode.PageResult.Reason = "Page Succesfully Loaded";
            }
            else
            {
                if (pageNode.Url.Equals(WebUtility.SanitiseUrl(_lastNavigateError.Url)))
                {
                    pageNode.PageResult.Reason = " Error Code: " + _lastNavigateError.ErrorCode + " :" + UrlNode.IISErrors.GetError(_lastNavigateError.ErrorCode);
                    pageNode.Title = pageTitle;
                }
                else
                {
                    pageNode.PageResult.UrlResult = CaptureResult.Error;
                    pageNode.PageResult.Reason = " Error Code: " + _lastNavigateError.ErrorCode + " :" + UrlNode.IISErrors.GetError(_lastNavigateError.ErrorCode);
                }

                IncrementErrorsFound();
                _navigateErrorOccured = false;
            }
        }

        private void SaveLoadedPage(UrlNode page, mshtml.HTMLDocument dom, bool forced)
        {
            // Already-captured URLs are saved again only when forced. A save failure marks the
            // page Error instead of stopping the crawl.
            if (!_pagedCaptured.ContainsKey(page.OriginalUrl ?? page.Url) || forced)
            {
                try
                {
                    SavePagesUsingBHOEngine(dom, page);
                    _collectedUrls.Add(page.OriginalUrl);
                }
                catch (Exception ex)
                {
                    LogWriter.Instance.WriteToLog(ex.ToString(), Severity.Error);
                    page.PageResult.UrlResult = CaptureResult.Error;
                    page.PageResult.Reason = ex.ToString();
                }
            }
        }

        /// <summary>
        /// In automatic mode, links are taken only from Successful pages. Each non-empty anchor or
        /// area href, and each frame URL, becomes a child node; the same URL can be added more than
        /// once.
        /// </summary>
        private void GetAllLinksOnPage(UrlNode parent, IE ie)
        {
            if (!_useManual && parent.PageResult.UrlResult != CaptureResult.Successful)
            {
                return;
            }
            try
            {

                foreach (var link in ie.Links)
                {
                    string linkType = link.TagName.ToLower();
                    string href = "";
                    switch (linkType)
                    {
                        case "a":
                            href = GetUrlAttribute(link);
                            break;
                        case "area":
                            href = GetUrlAttribute(link);
                            break;
                        default:
                            LogWriter.Instance.WriteToLog("Unimplmented link type detected: " + linkType, Severity.Warn);
                            break;
                    }
                    if (!String.IsNullOrEmpty(href))
                    {
                        FingerPrintAndAddToNode(parent, href);
                    }
                }

                foreach (var frame in ie.NativeDocument.Frames)
                {
                    string frameUrl = frame.Url;
                    if (!String.IsNullOrEmpty(frameUrl))
                    {
                        FingerPrintAndAddToNode(parent, frameUrl);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Instance.WriteToLog("Unable extracting links from " + parent.Url + " : " + ex, Severity.Warn);
            }

        }

        /// <summary>
        /// Pulls a usable URL out of a link. For example,
        /// "JavaScript:document.location.href='page.htm'" yields "page.htm" once the text after the
        /// marker and its closing quote are trimmed. For "JavaScript:void(0)", a window.open call
        /// in onclick supplies the URL.
        /// </summary>
        private static string GetUrlAttribute(Link link)
        {
            string href = "";
            if (link.GetAttributeValue("href") != null)
            {
                href = link.GetAttributeValue("href").ToString();

                const string javaScriptString = "JavaScript:document.location.href='";

                if (href.ContainsCI(javaScriptString))
                {
                    href = href.Substring(href.IndexOf(javaScriptString, StringComparison.OrdinalIgnoreCase) + javaScriptString.Length);
                    href = href.Substring(0, href.Length - 1);
                }

                if (String.Compare(href, "JavaScript:void(0)", true) == 0)
                {
                    //href is weak attribute here, no point continuing
                    if (link.GetAttributeValue("onclick") != null)
                    {
                        //Format --> onclick="JavaScript:window.open('so/on/so/forth')"
                        if (link.OuterHtml.ContainsCI("onclick=\"JavaScript:window.open"))
                        {
                            // Captures the first quoted argument, so
                            // onclick="JavaScript:window.open('so/on')" yields "so/on"; any other
                            // onclick form leaves an empty href.
                            href = Regex.Match(link.OuterHtml, @"onclick=""JavaScript:window.open\('(.*?)'\)", RegexOptions.IgnoreCase).Groups[1].Value;
                        }
                        else
                        {
                            href = "";
                        }
                    }


                }


            }
            else
            {
                LogWriter.Instance.WriteToLog("No href found in link type", Severity.Warn);
            }
            return href;
        }


        /// <summary>
        /// Finds Internet Explorer windows whose location contains the given URL and quits each
        /// one. A busy window is polled once a second for up to 25 tries, so it is closed after
        /// about 25 seconds at most even if still busy.
        /// </summary>
        public static void ClosePDFInIE(string partialPDFUrl)
        {
            var shellWindows = new SHDocVw.ShellWindowsClass();

            foreach (SHDocVw.InternetExplorer ie in shellWindows)
            {
                string executableName = Path.GetFileNameWithoutExtension(ie.FullName).ToLower();
                if (executableName.Equals(("iexplore")))
                {
                    if (ie.LocationURL.Contains(partialPDFUrl))
                    {
                        int retryWait = 0;
                        bool isReady = false;
                        do
                        {
                            if (!ie.Busy)
                                isReady = true;
                            else
                            {
                                retryWait++;
                                Thread.Sleep(1000);
                            }
                        } while (!isReady && retryWait != 25);

                        ie.Quit();
                    }
                }
            }
        }

        /// <summary>
        /// The screenshot file is named by the content store from the page URL with a ".jpg"
        /// extension; an ArgumentException during capture is ignored.
        /// </summary>
        private void TakeScreenshotOfpage(IE ie, UrlNode parent)
        {


            WebCapture.Storage.ContentStore.GetName(parent.Url, ".jpg");
            string file = _contentStorePageDirectory + WebCapture.Storage.ContentStore.GetName(parent.Url, ".jpg");
            try
            {
                ie.CaptureWebPageToFile(file);
                SaveThumbnail(file);
            }
            catch (ArgumentException)
            {
                // ignore
            }
        }

        /// <summary>
        /// Loads the screenshot, shrinks it to fit 40 pixels on its longer side using
        /// GetThumbnailSize, and writes it as PNG to "test.png" relative to the current directory.
        /// </summary>
        public void SaveThumbnail(string path)
        {
            var image = System.Drawing.Image.FromFile(path);
            var newSize = GetThumbnailSize(image);
            var thumb = image.GetThumbnailImage(newSize.Width,
                                                newSize.Height,
                                                null,
                                                IntPtr.Zero);
            var fs = new FileStream("test.png", FileMode.OpenOrCreate);
            thumb.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
            fs.Close();
        }

        /// <summary>
        /// Scales by the longer side. For 800 by 600, the factor is 40/800 = 0.05, giving 40 by 30.
        /// A square 100 by 100 takes the else branch with factor 0.4 and gives 40 by 40.
        /// </summary>
        private static System.Drawing.Size GetThumbnailSize(System.Drawing.Image original)
        {
            // Maximum size of any dimension.
            const int maxPixels = 40;

            // Width and height.
            int originalWidth = original.Width;
            int originalHeight = original.Height;

            // Compute best factor to scale entire image based on the
            // larger dimension.
            double factor;
            if (originalWidth > originalHeight)
            {
                factor = (double)maxPixels / originalWidth;
            }
            else
            {
                factor = (double)maxPixels / originalHeight;
            }
            // Return thumbnail size.
            return new System.Drawing.Size((int)(originalWidth * factor), (int)(originalHeight * factor));
        }

        /// <summary>
        /// Each discovered link becomes a new child, counts toward links to go, and becomes the
        /// root's LastNode, so LastNode always holds the most recently found link.
        /// </summary>
        private void FingerPrintAndAddToNode(UrlNode node, string url)
        {
            url = WebUtility.SanitiseUrl(url);
            var child = new UrlNode(url);
            node.AddChild(child);
            IncrementLinksToGo();
            _navigatedMap.LastNode = child;
            _collectedUrls.Add(url);
        }



        /// <summary>
        /// Assumes WatiN's Internet Explorer document wrapper; any other native document type
        /// throws InvalidCastException at the cast.
        /// </summary>
        private static mshtml.HTMLDocument ParseHtmlDocument(INativeDocument nativedocument)
        {

            var documentClass = (WatiN.Core.Native.InternetExplorer.IEDocument)nativedocument;
            return (mshtml.HTMLDocument)documentClass.HtmlDocument;

        }

        /// <summary>
        /// Documents that are not HTML are removed from the page manifest instead of being saved.
        /// </summary>
        private static void SavePagesUsingBHOEngine(mshtml.HTMLDocument document, UrlNode page)
        {

            var analyzer = new WebCapture.BHO.PageAnalyzer(document, page);
            if (!analyzer.IsHtmlDocument)
            {
                WebCapture.BHO.PageManifest.Remove(WebCapture.Storage.ManifestType.Page, page.Url);
                return;
            }
            analyzer.AnalyzeAndSave();

        }

        /// <summary>
        /// The counters use plain increments without locking; ReportCompleteAndStats and
        /// GenerateMSIAndData read them.
        /// </summary>
        private void IncrementLinksToGo()
        {

            _numberOflinksToGo++;
        }

        private void IncrementErrorsFound()
        {

            _numberOfErrorsSoFar++;
        }

        private void IncrementSkippedPages()
        {
            _numberOfSkipped++;
        }

        private void IncrementSuccessfullPages()
        {
            _numberOfSuccessfulPages++;
        }
    }


}
