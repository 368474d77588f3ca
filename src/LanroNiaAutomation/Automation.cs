/*
 * Drives an unattended run: it reads an XML job file, queues MSI packages for import, waits for
 * the processing queue to drain, then downloads and saves MHT reports for each licensed module and
 * each application. Automate starts the file-driven path. Initialise prepares a host-driven path
 * instead, where the caller queues reports with AddExportReport and starts them with
 * StartReportExport. After import, a 5-second WinForms timer polls the processing queue and calls
 * RunReports once the queue has stayed empty long enough. Exports run one at a time through shared
 * index and current-item fields, and each one hands on to NextReportExport. Progress goes to a
 * temp log file, an optional logging window and, as small XML messages, a named pipe.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using BriveTor.ASM;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WebServices;
using System.Xml;
using System.IO;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Automation;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Profiles;


namespace LanroNiaAutomation
{
    /// <summary>
    /// Exposed to COM, and callers must hold full trust. One instance holds all run state, so one
    /// instance should drive one run at a time.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class Automation
    {
        public delegate void EventLogged(string EventDescription, LogType logtype);
        public delegate void ExportsFinished(object arg);
        /// <summary>
        /// The flag is true when the server returned its error page instead of the report, whether
        /// or not that page could be written.
        /// </summary>
        public delegate void ReportSaved(object arg,bool errorreported);

        #region Public Fields
        /// <summary>
        /// Raised after each report save attempt, with the ExportInfo being processed.
        /// </summary>
        public event ReportSaved OnReportSaved;
        /// <summary>
        /// Raised when a normal (non-error-page) report fails to save. It carries the exception and
        /// the target output file, and the export run continues afterwards.
        /// </summary>
        public event EventHandler<DataEventArgs<Exception, FileInfo>> OnError;
        /// <summary>
        /// Raised with a null argument when the export list is exhausted, but only when the
        /// instance is not set to quit the application.
        /// </summary>
        public event ExportsFinished OnExportsFinished;
        #endregion
        #region Local fields
        private Importer importer = new Importer();
        private Analyser analyser = new Analyser();
        private Reporter reporter = new Reporter();


        private ASMParent _parent;
        /// <summary>
        /// Filled from the persisted application list in RunReports. Entries are appended and the
        /// list is never cleared, so a second report run on the same instance would see every
        /// application twice.
        /// </summary>
        private List<BriveTor.ASM.Common.WebServices.Application> _applications = new List<BriveTor.ASM.Common.WebServices.Application>();
        private Timer _report_timer3;
        private BaseForm _frm;
        private NamedPipeServer _namedPipeServer;
        /// <summary>
        /// Counts consecutive polls that found the queue empty. Any non-empty poll resets it to
        /// zero.
        /// </summary>
        int _emptyqueuecount = 0;
        /// <summary>
        /// Stays true on the Automate path, so finishing ends the process. Initialise sets it to
        /// false so the host keeps running and gets OnExportsFinished instead.
        /// </summary>
        private bool _quitlanroniawhendone = true;
        /// <summary>
        /// Set from the job file's GenerateReport attribute. When false, the Automate path exits
        /// after the queue drains without exporting.
        /// </summary>
        private bool _runReports = true;
        private string _outputpath;
        private string _modulepath;
        private LoggingWindow _logwindow = null;

        /// <summary>
        /// The ExportInfo being downloaded and saved. ReportLoaded reads it to name the output file
        /// and to fill the event arguments.
        /// </summary>
        private ExportInfo _currentexportinfo;
        private int _currentexportindex = 0;
        /// <summary>
        /// Stays null on the Automate path until RunReports fills it, and AddExportReport silently
        /// drops entries while it is null.
        /// </summary>
        private List<ExportInfo> _reportstoexport = null;
        /// <summary>
        /// Lets the first empty poll after an import be ignored. ParseXML resets it to zero after
        /// starting the importer.
        /// </summary>
        int _checkCount = 0;
        #endregion

        /// <summary>
        /// Appends a timestamped line to LanroNiaClientLog.log in the TEMP folder. Every exception,
        /// including a missing TEMP variable, is swallowed so that logging can never interrupt the
        /// caller.
        /// </summary>
        public static void AppendToClientLogFile(string strText)
        {
            try
            {
                string LogPath = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "LanroNiaClientLog.log");

                using (StreamWriter writer = File.AppendText(LogPath))
                {
                    writer.WriteLine(DateTime.Now.ToString() + ": " + strText);
                    writer.Close();
                }
            }
            catch (Exception) { }
        }

        private void AddToLoggingWindow(string strText)
        {
            if (_logwindow != null)
            {
                _logwindow.AppendToOutput(strText);
            }
        }

        /// <summary>
        /// Writes the message to the log file and the window, then sends an XML envelope over the
        /// named pipe. This needs the pipe server to have been created by Automate or Initialise
        /// first.
        /// </summary>
        public void LogEvent(string updatetype, string message)
        {
            AppendToClientLogFile(updatetype + " - " + message);
            AddToLoggingWindow(updatetype + " - " + message);
            
            XmlDocument doc = new XmlDocument();
            XmlNode rootNode = doc.AppendChild(doc.CreateElement("lanronia"));
            XmlNode msgnode = doc.CreateElement("message");
            rootNode.AppendChild(msgnode);
            // Both path attributes are always present on the message element but are left without
            // content here.
            msgnode.Attributes.Append(doc.CreateAttribute("applicationpath")).InnerText = string.Empty;
            msgnode.Attributes.Append(doc.CreateAttribute("applicationmsipath")).InnerText = string.Empty;
            // Error messages carry an error element and also the update element added below. A
            // "report" message carries neither, so only the envelope is sent. Every other type,
            // including an empty one, carries just the update element.
            if (updatetype == "error")
            {
                XmlNode errornode = doc.CreateElement("error");
                msgnode.AppendChild(errornode);
                errornode.InnerText = message;
            }

            if (updatetype != "report")
            {
                XmlNode updatenode = doc.CreateElement("update");
                msgnode.AppendChild(updatenode);
                updatenode.Attributes.Append(doc.CreateAttribute("updatetype")).InnerText = updatetype;
                updatenode.InnerText = message;
            }
         
            _namedPipeServer.SendMessage(doc.InnerXml);
        }

        #region automation processing

        /// <summary>
        /// Entry point for the file-driven run. It opens the pipe, shows a logging window,
        /// subscribes to import completion and parses the job file. Everything after that is driven
        /// by the import-complete callback and the timer. Failures are reported in a message box
        /// rather than thrown back to the COM caller.
        /// </summary>
        [ComVisible(true)]    
        public void Automate(string automationFile, ASMParent parent, ReportViewer frm)
        {
            try
            {
                // A fresh server is created on every call, and it is only started under the fixed
                // pipe name when it reports that it is not already running.
                _namedPipeServer = new NamedPipeServer();
                if (!_namedPipeServer.Running)
                {
                    _namedPipeServer.PipeName = @"\\.\pipe\LanroNiaAutomationPipe";
                    _namedPipeServer.Start();
                }
                _parent = parent;
                _frm = frm;
                _logwindow = new LoggingWindow();

                // This subscription links import to the rest of the run. Without it the polling
                // timer never starts and no reports are produced. Calling Automate twice on one
                // instance adds a second handler.
                importer.OnClientSideImportComplete += new Importer.ClientSideImportComplete(importer_OnClientSideImportComplete);

                _logwindow.Show();
                AddToLoggingWindow("BriveTor Automation has started.");
                ParseXML(automationFile);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Prepares the host-driven mode. The export list starts empty so AddExportReport accepts
        /// entries, and finishing raises OnExportsFinished instead of exiting. No logging window is
        /// created, so log lines go only to the file and the pipe.
        /// </summary>
        public void Initialise(ASMParent parent, ReportViewer frm)
        {
            _parent = parent;
            _frm = frm;
            this._reportstoexport = new List<ExportInfo>();
            this._quitlanroniawhendone = false;
           

            _namedPipeServer = new NamedPipeServer();
            if (!_namedPipeServer.Running)
            {
                _namedPipeServer.PipeName = @"\\.\pipe\LanroNiaAutomationPipe";
                _namedPipeServer.Start();
            }
        }

        /// <summary>
        /// Reads the job file. The root element is lanroniaautomation, with an optional
        /// reportoutputpath child and any number of import elements holding applicationpath
        /// children. Only a file with at least one import element starts the importer.
        /// </summary>
        private void ParseXML(string xmlFile)
        {
            // Read the XML file...
            LogEvent("", "Reading XML file: " + xmlFile);

            // The processing queue is switched on only when a parent was supplied.
            if (this._parent != null) 
            {
                ProcessingQueueFacade.SetQueueEnabled(true);
            }

            try
            {               
                XmlDocument xml = new XmlDocument();          
                // A null resolver stops the loader from fetching external DTDs or entities
                // referenced by the job file.
                xml.XmlResolver = null;
                xml.Load(xmlFile);

                if (xml.SelectNodes("lanroniaautomation/reportoutputpath").Count > 0)
                {
                    // Only the first reportoutputpath element is used. RunReports later combines
                    // module and application folder names onto this path.
                    _outputpath = xml.SelectNodes("lanroniaautomation/reportoutputpath")[0].InnerText;
                    LogEvent("Reporting output path is: ", _outputpath);
                }

                if (xml.SelectNodes("lanroniaautomation/import").Count > 0)
                {
                    GetImportParameters(xml);
                    LogEvent("Importing", "Starting the MSI imports...");
                    // The import itself runs elsewhere. Completion comes back through
                    // importer_OnClientSideImportComplete, which starts the polling timer.
                    importer.Run(_parent, _logwindow);
                    _checkCount = 0;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// The client-side import is finished, but the server may still be processing. That is why
        /// a timer polls the queue instead of starting reports immediately.
        /// </summary>
        private void importer_OnClientSideImportComplete()
        {
            LogEvent("", "Import has been completed. Analysis has been started.");
            Timer3Start();
        }

        /// <summary>
        /// Starts the serial export chain at index 0. Each SaveApplicationReport call downloads
        /// synchronously and ends in ReportLoaded, which calls NextReportExport, so the whole list
        /// runs within this one call. With an empty list it goes straight to the finish branch of
        /// NextReportExport.
        /// </summary>
        public void StartReportExport()
        {
            _currentexportindex = 0;
            if (_reportstoexport.Count == 0)
            {
                NextReportExport();
                return;
            }
            _currentexportinfo = _reportstoexport[_currentexportindex];
            LogEvent("StartReportExport: ", "Saving Application Report: AppID: " + _currentexportinfo.ApplicationID.ToString() + " Output Filename: " + _currentexportinfo.OutpuFileName + " Resolution: " + _currentexportinfo.ReportType.ToString() + " Module: " + _currentexportinfo.Module);
            SaveApplicationReport(_currentexportinfo.ApplicationID, _currentexportinfo.ReportType, _currentexportinfo.Module);
            
        }

        /// <summary>
        /// Moves to the next queued report, or finishes when the index is already at the last
        /// entry. With 3 entries, the index goes from 0 to 1, then to 2, then 2 &lt; 2 fails and
        /// the run finishes. An empty list gives 0 &lt; -1, which finishes at once.
        /// </summary>
        private void NextReportExport()
        {
            if (_currentexportindex < _reportstoexport.Count - 1)
            {
                _currentexportindex++;
                _currentexportinfo = _reportstoexport[_currentexportindex];
                LogEvent("NextReportExport: ", "Saving Application Report: AppID: " + _currentexportinfo.ApplicationID.ToString() + " Output Filename: " + _currentexportinfo.OutpuFileName + " Resolution: " + _currentexportinfo.ReportType.ToString() + " Module: " + _currentexportinfo.Module);
                SaveApplicationReport(_currentexportinfo.ApplicationID, _currentexportinfo.ReportType, _currentexportinfo.Module);

            }
            else
            {
                // On the Automate path the whole WinForms application exits here, and
                // OnExportsFinished is not raised.
                if (this._quitlanroniawhendone)
                {
                    System.Windows.Forms.Application.Exit();
                    return;
                }
                if(this.OnExportsFinished != null)
                {
                    OnExportsFinished(null);
                  
                }
               
            }
        }

        /// <summary>
        /// Runs a report and saves in the default folder
        /// </summary>
        /// <param name="appSID">appSID</param>
        /// <param name="reportType">Type of report</param>
        /// <param name="module">Module identifier</param>
        private void SaveApplicationReport(int? appSID, ReportType reportType, string module)
        {
            // Sets the session's current report module before building the request, and
            // CoreReportData is built from the same module identifier.
            UserProfile.Instance.SessionData.CurrentReportIdentifier = module;

            // Build Image(s) Request
            CoreReportData reportData = new CoreReportData(reportType, module);

            // Looks up the image dependencies for the module under the "default" profile. A
            // missing configuration, or a missing image or pre-image, leaves that id null in the
            // request.
            ModuleImageConfiguration config = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", reportData.RuleModuleIdentifier);
            int? imageId = null; int? preimageId = null;
            if (config != null)
            {
                if (config.Image != null) imageId = config.Image.Imageid;
                if (config.PreImage != null) preimageId = config.PreImage.Imageid;
            }
            string requestPathAndQuery = ReportHelper.BuildReportRequest(reportData, imageId, preimageId, UserProfile.Instance.Session, "",null,null);


            UriExt reportUrl = new UriExt(WebServiceFactory.WebServicesBaseUrl + requestPathAndQuery);

            // Only application-level reports (non-null appSID) get the customisation key, and only
            // when the built request does not already contain one.
            if (appSID != null && !requestPathAndQuery.Contains("FRMKEY_CUSTOMISATION"))
                reportUrl.AddQueryPair("FRMKEY_CUSTOMISATION", "-2147483648"); //Int32.MinValue
       
            // The page size is set to the largest int, and the export type to MHT, on every
            // report.
            reportUrl.AddQueryPair("FRMKEY_PAGE_SIZE", Int32.MaxValue)
                .AddQueryPair("FRMKEY_EXPORT_TYPE", ExportType.Mht);

            if (appSID != null)
            {
                reportUrl.AddQueryPair("FRMKEY_APP_SID", (int)appSID);
            }

            // The download is synchronous, so the UI thread is blocked until the server responds.
            // ReportLoaded then saves the result and continues the chain.
            ReportLoaded(HtmlHelper.DownloadString(reportUrl.Url), reportUrl.Url);
        }

        /// <summary>
        /// Saves the downloaded page through ExportHelper. It uses the current export entry's file
        /// name with every "/" replaced by "_", so "Mod/App.mht" becomes "Mod_App.mht". A temp copy
        /// gets a friendly-id name in the profile's temp folder.
        /// </summary>
        private void ReportLoaded( string doc, Uri uri )
        {
            string outputfilename = _currentexportinfo.OutpuFileName.Replace("/", "_");
            // Get the desired file name to save the file as
            if (uri.AbsolutePath.IndexOf("Error.aspx", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // An error-page response is still written to the output file, and OnReportSaved is
                // raised with the error flag set.
                try
                {
                    string destinationFileName = String.Format("BriveTor MHT Export Report [{0}].htm", ExportHelper.GetFriendlyFileId());
                    string fileToSave = Path.Combine(UserProfile.Instance.FilesTempLocation, destinationFileName);
                    string filename = outputfilename;
                    ExportHelper.ExportToMHT(doc, uri, filename, fileToSave);
                    if (OnReportSaved != null) OnReportSaved(_currentexportinfo,true);
                }
                catch
                {
                    // If even the error page cannot be saved, listeners are told, the failure is
                    // logged, and the exception propagates. NextReportExport is not called, so the
                    // rest of the queue is not exported.
                    if(OnReportSaved != null) OnReportSaved(_currentexportinfo,true);
                    LogEvent("Report ERROR: ", "Retrieving the report returned an error page. The error page could not be saved to the output file: " + _currentexportinfo.OutpuFileName);
                    throw new ApplicationException("Retrieving the report returned an error page. The error page could not be saved to the output file: " + _currentexportinfo.OutpuFileName);
                }
                LogEvent("Report ERROR: ", "Retrieving the report returned an error page. The error page was saved to the output file: " + _currentexportinfo.OutpuFileName);
                NextReportExport();
                return;
            }

            // Write the file to the temp folder
            string destinationFileName2 = String.Format("BriveTor MHT Export Report [{0}].htm", ExportHelper.GetFriendlyFileId());
            string fileToSave2 = Path.Combine(UserProfile.Instance.FilesTempLocation, destinationFileName2);
            string filename2 = outputfilename;
            
            // A failed save of a normal report is passed to OnError rather than thrown, and the
            // chain carries on to the next report either way.
            try
            {
                ExportHelper.ExportToMHT(doc, uri, filename2, fileToSave2);
                if (OnReportSaved != null) OnReportSaved(_currentexportinfo,false);
            }
            catch (Exception ex)
            {
                if(OnError != null) OnError(this,new DataEventArgs<Exception,FileInfo>(ex, new FileInfo(filename2)));
            }
            NextReportExport();
        }

        
        /// <summary>
        /// Builds the full export list, then starts it. Each queue entry is one MHT download.
        /// Executive summary PDFs are exported at once during the build rather than queued. For
        /// example, 2 licensed modules and 3 applications queue 1 + 2 × (3 + 3 × 2) = 19 reports
        /// and write 2 PDFs.
        /// </summary>
        private void RunReports()
        {
       

            if (_parent == null)
            {
                //We are NOT in headless mode
                LogEvent("WARNING!", "Unable to switch to the report viewer. This could have adverse consequences with the export report formatting.");
            }

  
            // Replaces any list left from Initialise or an earlier run, so AddExportReport calls
            // made before this point are discarded.
            _reportstoexport = new List<ExportInfo>();
            LogEvent("report","Starting the report run");

            foreach(int appsid in UserProfile.Instance.PersistentData.RetrieveAppList())
            {
                _applications.Add(ApplicationFacade.GetApplication(appsid)); 
            }

            // When no applications are stored, nothing is queued, and StartReportExport goes
            // straight to finishing.
            if (_applications.Count > 0)
            {
                // With an empty module path, Path.Combine returns the output path itself, so the
                // overview report is placed at the output root.
                _modulepath = "";
                string ModuleOverviewPath = Path.Combine(this._outputpath, _modulepath);
        
                AddExportReport(null, ModuleOverviewPath, Path.Combine(ModuleOverviewPath, "Overview Report.mht"), ReportType.MhtOverview, "overview_summary");
                
                // Get the Licensed Modules
                foreach (RuleModule mod in ModuleFacade.GetLicensedActiveModules(true)) 
                {
                    _modulepath = mod.Identifier;
                    // Switches the session's report module before the module-level PDF is exported
                    // below.
                    UserProfile.Instance.SessionData.CurrentReportIdentifier = mod.Identifier;
                    ModuleOverviewPath = Path.Combine(this._outputpath, _modulepath);
                    AddExportReport(null, ModuleOverviewPath, Path.Combine(ModuleOverviewPath, "Assessment Report.mht"), ReportType.MhtAssessment, mod.Identifier);
                    AddExportReport(null, ModuleOverviewPath, Path.Combine(ModuleOverviewPath, "Estate View Report.mht"), ReportType.MhtEV, mod.Identifier); 
                    AddExportReport(null, ModuleOverviewPath, Path.Combine(ModuleOverviewPath, "Action Report.mht"), ReportType.MhtAction, mod.Identifier);

                    // Generate detailed reports...
                    ((ReportViewer)_frm).ExportSummaryPdf(Path.Combine(ModuleOverviewPath, "Executive Summary Report.pdf"), mod.Identifier, false, true);

                    foreach(BriveTor.ASM.Common.WebServices.Application app in _applications) 
                    {
                        // Application folders sit under the module folder and are named after the
                        // application.
                        string path = Path.Combine(Path.Combine(this._outputpath, _modulepath), app.Name);
                        AddExportReport(app.Id, path, Path.Combine(path, "Application Detail.mht"), ReportType.MhtRecommendations, mod.Identifier);
                        // The directory passed for creation is the module folder, while the file
                        // goes into the application folder. This relies on the Application Detail
                        // call just above having already created that folder.
                        AddExportReport(app.Id, ModuleOverviewPath, Path.Combine(path, "Action Detail.mht"), ReportType.MhtCompatibility, mod.Identifier);
                        LogEvent(app.Name, app.Id.ToString());
                    }
                }
            }

            this.StartReportExport();
        }
      

        /// <summary>
        /// Creates the target folder if it is missing. A failure to create it is logged as an
        /// error, but the report is still queued. The entry is added only when the export list
        /// exists, that is, after Initialise or once RunReports has started building. Any other
        /// exception is logged and swallowed.
        /// </summary>
        public void AddExportReport(int? app_id, string path, string outputfilename, ReportType reportType, string module)
        {
            // Queue a report for the specified application and module.
            try
            {

                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch (Exception e)
                    {
                        LogEvent("error", "Failed to create directory:" + e.Message);
                    }
                }
                if (this._reportstoexport != null)
                {
                    ExportInfo exportinfo = new ExportInfo();
                    exportinfo.ApplicationID = app_id;
                    exportinfo.Path = path;
                    exportinfo.OutpuFileName = outputfilename;
                    exportinfo.ReportType = reportType;
                    exportinfo.Module = module;
                    this._reportstoexport.Add(exportinfo);
                }

            }
            catch (Exception e) { LogEvent("event", e.ToString()); }

        }

       
        /// <summary>
        /// This method is called to see the number of possible Reports for the export method for
        /// </summary>
        /// <returns></returns>
        public int GetReportExportCount()
        {
            // Zero is returned both before any list exists and when the list is empty.
            if (this._reportstoexport != null)
            {
                return this._reportstoexport.Count;
            }
            return 0;
        }

        #endregion

        #region timers
        /// <summary>
        /// We start this timer so we can check the status of the import analysis to we can start for reports generation
        /// </summary>
        private void Timer3Start()
        {
            // Each call creates a new timer polling every 5 seconds on the UI thread, so the tick
            // handler never runs at the same time as the export chain.
            _report_timer3 = new Timer();
            _report_timer3.Interval = 5000;
            _report_timer3.Tick += new EventHandler(_report_timer3_Tick);
            _report_timer3.Enabled = true;
        }

       
        /// <summary>
        /// Timer 3 - Ticks to check state of queue processor.
        /// Once the processing queue has stayed empty for several ticks, the report export is started.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _report_timer3_Tick(object sender, EventArgs e)
        {
            try
            {

                // A failure here, including a null result, is caught below, and the timer is
                // stopped without running reports.
                ProcessingQueueTask[] tasks = null;
                tasks = ProcessingQueueFacade.RetrieveAllQueuedItems();
              
            

                        if (tasks.Length > 0)
                        {
                            _emptyqueuecount = 0;
                            LogEvent("Processing Queue: ", "There are still " + tasks.Length.ToString() + " items to be processed.");
                        }

                        // This skip happens only while _checkCount is zero, so it applies once per
                        // import regardless of later polls.
                        if (tasks.Length == 0 && _checkCount == 0)
                        {
                            _checkCount++;
                            return;
                        }

                        if (tasks.Length == 0)
                        {
                            if (_emptyqueuecount < 10)
                            {
                                LogEvent("Processing Queue: ", "Checking the Queue Processor has finished....");
                                _emptyqueuecount ++;
                            }
                            else  //we are sure that the queue has no more output to process
                            {
                                   // Reset the empty queue count before we stop the timer
                                    _emptyqueuecount = 0;

                                    Timer3End();
                                    // Report generation is skipped only when the run would also
                                    // quit. In host-driven mode, RunReports still runs even if
                                    // GenerateReport was false.
                                    if (this._quitlanroniawhendone && _runReports == false)
                                    {
                                        LogEvent("Processing Queue: ", "There are no more items in the queue to be processed. Report generation disabled, exiting.");
                                        System.Windows.Forms.Application.Exit();
                                        return;
                                    }
                                    LogEvent("Processing Queue: ", "There are no more items in the queue to be processed. Beginning the Report Export...");
                                    RunReports();
                            }
                        }
            }
            catch (Exception ex) 
            {
                LogEvent("Processing Queue: ", "_report_timer3_Tick faield with error: " + ex.Message);
                Timer3End();
            }

            
     }

        private void Timer3End()
        {
            _report_timer3.Stop();
          
           
        }

        #endregion
        #region XML
        /// <summary>
        /// Clears any previous import list, reads the report flag from the root element, then
        /// verifies every applicationpath child of every import element, in document order.
        /// </summary>
        private void GetImportParameters(XmlDocument xml)
        {
            importer.Clear();
            XmlNodeList imports = xml.SelectNodes("lanroniaautomation/import");
            LogEvent("", "The following applications will be imported:");

            if (imports != null)
            {
                try
                {
                    // Only the exact text "true" enables reports. A missing attribute throws, the
                    // empty catch swallows it, and the previous value (true by default) is kept.
                    this._runReports = xml.SelectSingleNode ("lanroniaautomation").Attributes["GenerateReport"].Value == "true";
                }
                catch { }
            }

            foreach (XmlNode import in imports)
            {                
                foreach (XmlNode node in import.ChildNodes)
                {
                    if (node.Name == "applicationpath")
                    {
                        string s = node.InnerText;  
                        VerifyAndAddToImport(s);
                    }
                }               
            }
        }

        /// <summary>
        /// Logs each rejected entry as an error and keeps going, so one bad path does not stop the
        /// other imports from being queued.
        /// </summary>
        private void VerifyAndAddToImport(string filepath)
        {
            try
            {
              
                addApplicationToImport(filepath);
            }
            catch (FileNotFoundException ex)
            {
                String message = ex.Message;
                LogEvent("error", message);
            }
            catch (UnsupportedImportFile ex)
            {
                String message = ex.Message;
                LogEvent("error", message);
            }
            catch (ArgumentException ex)
            {
                String message = ex.Message;
                LogEvent("error", message + " Ignoring import entry.");
            }
            catch (Exception ex)
            {
                String message = ex.Message;
                LogEvent("error", "Unhandled exception adding " + filepath + " to import list :" + message);
            }
        }

        /// <summary>
        /// Add the specified file to the import list if its not null or empty (in which case say so)
        /// and if it exists and its an msi file.
        /// If its an msi file, we can add it safely.
        /// Else throw an exception.
        /// </summary>
        /// 
        /// <param name="filepath">The file (length &gt; 0) which possibly exists on disk.</param>
        private void addApplicationToImport(string filepath)
        {

            // Existence is checked first, so a missing or unreadable path is reported as not found
            // before its extension is looked at.
            if (!File.Exists(filepath))
            {
                throw new FileNotFoundException(filepath + " does not exist or is not accessible.");
            }

            // The extension check ignores case, so "Setup.Msi" is accepted.
            if (!filepath.ToUpper().EndsWith(".MSI"))
            {
                throw new UnsupportedImportFile("You cannot import a non .msi file", filepath);
            }
            
            if (filepath == String.Empty)
            {
                throw new ArgumentException("Import file entry is empty.");
            }
            importer.Applications.Add(filepath);

            LogEvent("", filepath);
        }

        /// <summary>
        /// Collects analysis settings from Analysis elements. A later Output element overwrites an
        /// earlier one. Application entries and each Modules child are appended, and children with
        /// any other name are ignored.
        /// </summary>
        private void GetAnalysisParameters(XmlDocument xml)
        {
            analyser.Clear();
            XmlNodeList analysis = xml.SelectNodes("LanroNiaAutomation/Analysis");
            foreach (XmlNode an in analysis)
            {
                foreach (XmlNode node in an.ChildNodes)
                {
                    if (node.Name == "Output")
                    {
                        analyser.Output = node.InnerText;
                        continue;
                    }
                    if (node.Name == "Application")
                    {
                        analyser.Applications.Add(node.InnerText);
                        continue;
                    }
                    if (node.Name == "Modules")
                    {
                        foreach (XmlNode mod in node.ChildNodes)
                        {
                            analyser.Modules.Add(mod.InnerText);
                        }
                        continue;
                    }
                }
            }
        }

        private void GetReportParameters(XmlDocument xml)
        {
            reporter.Clear();
            // Works the same way as the analysis parsing. It also appends each ReportModules child
            // to a separate list on the reporter.
            XmlNodeList report = xml.SelectNodes("LanroNiaAutomation/Report");
           
            foreach (XmlNode rep in report)
            {
                foreach (XmlNode node in rep.ChildNodes)
                {
                    if (node.Name == "Output")
                    {
                        reporter.Output = node.InnerText;
                        continue;
                    }
                    if (node.Name == "Application")
                    {
                        reporter.Applications.Add(node.InnerText);
                        continue;
                    }
                    if (node.Name == "Modules")
                    {
                        foreach (XmlNode mod in node.ChildNodes)
                        {
                            reporter.Modules.Add(mod.InnerText);
                        }
                        continue;
                    }
                    if (node.Name == "ReportModules")
                    {
                        foreach (XmlNode mod in node.ChildNodes)
                        {
                            reporter.ReportModules.Add(mod.InnerText);
                        }
                        continue;
                    }

                }
            }
        }



        #endregion
        public Automation()
        {
        }
    }

    /// <summary>
    /// Import rejection for files that exist but are not .msi. It keeps the offending path
    /// alongside the message.
    /// </summary>
    public class UnsupportedImportFile : Exception
    {
        public string Filename { get; set; } //The name of the file which caused the problem.
        
        public UnsupportedImportFile(string message, string filename) : base(message)
        {
            this.Filename = filename;
        }

    }

    /// <summary>
    /// One queued report. ApplicationID is null for overview and module-level reports and set for
    /// application detail reports. Path is the folder created when the entry is queued, and
    /// OutpuFileName is the full target file path, which gets its "/" replaced only when saving.
    /// </summary>
    public class ExportInfo
    {
        public int? ApplicationID;
        public string Path;
        public string OutpuFileName;
        public ReportType ReportType;
        public string Module;
    }
}
