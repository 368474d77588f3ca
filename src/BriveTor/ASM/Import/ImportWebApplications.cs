/*
 * Windows Forms view for importing web applications in two ways: a capture tab, where the user
 * lists URLs that the external DirectedSpider.exe crawls into output folders, and a package tab,
 * where the user adds package files from disk, from a search or from CSV import lists. The field
 * currentGrid follows the selected tab and decides which grid every toolbar action, config builder
 * and task step works on. Pressing Import runs PrepareImportWebTaskManager on the UI thread to
 * build the TaskConfig XML and a new GuiTaskBroker. Work then moves to a pool thread, where
 * ImportWebApps runs the crawl if needed, fills the per-file sections of TaskConfig and starts the
 * broker. Broker status events drive SetButtonStates, and once the results carry an application id
 * the user can move on to analysis with the GUIDs of the selected items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Properties;
using BriveTor.ASM.Common.Tuples.Generic;
using BriveTor.ASM.Import.Controls;
using BriveTor.ASM.Modules;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Spider.Common;
using TaskManager;
using ProductInfo = TaskManager.Tasks.ASMFileSystemToMSITask.Config.ProductInfo;
using BriveTor.ASM.Security;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Dialogs;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Properties;
using GALNORIOToolStrip = BriveTor.ASM.Common.Controls.GALNORIOToolStrip;
using CommonResources = BriveTor.ASM.Common.Properties.Resources;
using Resources = BriveTor.ASM.Properties.Resources;
using Settings = BriveTor.ASM.Properties.Settings;
using Logger = BriveTor.ASM.Common.Logger;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// The ISelection members forward to whichever grid currentGrid holds, and GetAnalysisContext
    /// gives the analysis view the GUIDs that were assigned to the selected rows when they were
    /// imported.
    /// </summary>
    public class ImportWebApplications : BaseForm, ISelection, ICheckable, IAnalysisContext
    {
        /// <summary>
        /// Matched by substring against the selected tab's Text in tabMain_SelectedIndexChanged, so
        /// the capture tab's title from resources must keep containing this string, or selecting it
        /// would point currentGrid at the package grid.
        /// </summary>
        private const string WEB_CAPTURE_TAB_TITLE = "Web Capture Import";
        /// <summary>
        /// Key under HKEY_CURRENT_USER read by GetCaptureOputputFolder; each value name there is
        /// the MD5 hash of a normalized URL, and its data is the folder a capture was written to.
        /// </summary>
        private const string WEB_CAPTURE_SESSION_KEY = @"SOFTWARE\LowRegistry\BriveTor\lanroNiaWebCapture\Sessions";
        /// <summary>
        /// Grid of the selected tab; it starts as the capture grid to match tab index 0 and changes
        /// only in tabMain_SelectedIndexChanged.
        /// </summary>
        private WebImportGrid currentGrid;
        /// <summary>
        /// Broker for the current import run; CreateTaskManager disposes the previous one and
        /// replaces it on each Import click, so status events come from the newest run.
        /// </summary>
        TaskManager.GuiTaskBroker _tm = null;
        /// <summary>
        /// Set on the UI thread when Import starts and cleared by ImportCallBack after the
        /// pool-thread work ends; meanwhile it blocks re-entry into btnImport_Click and keeps
        /// SetButtonStates in its running branch.
        /// </summary>
        private bool IsWebImportRunning = false;

        /// <summary>
        /// The values are tab indexes in tabMain: the capture page is added first and the package
        /// page second in InitializeComponent, so reordering the pages would send the tab switches
        /// in the drop and import-list handlers to the wrong tab.
        /// </summary>
        private enum WEB_IMPORT_TABS { WEB_CAPTURE = 0, WEB_PACKAGE = 1 };

        //the configuration for the import task
        public XmlDocument TaskConfig { get; set; }

        /// <summary>
        /// Only the capture grid's SelectionChanged is relayed to subscribers; selection changes on
        /// the package grid do not reach the ISelection event. The analyse button gets its Name
        /// from the permission helper and starts disabled until HasAppsToAnalyze finds results.
        /// </summary>
        public ImportWebApplications()
            : base(UIHelper.HelpMapping.ImportWebApplications)
        {
            InitializeComponent();
            
            this.groupSelectionControl1.PopulateAllGroups(false, true);
            this.currentGrid = this.webImportGrid;
            this.webImportGrid.SelectionChanged += webImportGrid_SelectionChanged;

            btnWizardGoToAnalyse.Name = PermissionHelper.Instance.GetName(GetType(), btnWizardGoToAnalyse.GetType(), "btnWizardGoToAnalyse");
            btnWizardGoToAnalyse.Enabled = false;
            // Each row change recomputes Import from the capture grid's selection alone; a later
            // SetButtonStates call can override this.
            webImportGrid.RowChanged += (o, e) =>
                                                {
                                                    btnImport.Enabled = webImportGrid.SelectedItems.Any();
                                                };
        }

        /// <summary>
        /// When the view is activated again, the main toolbar is shown only if the tab control is
        /// visible.
        /// </summary>
        public override void Activated()
        {
            base.Activated();
            if (tabMain.Visible)
            {
                galnorioToolStrip3.Show();
            }
        }

        /// <summary>
        /// Relays the capture grid's selected ids to ISelection subscribers; with no subscriber the
        /// call is dropped.
        /// </summary>
        private void webImportGrid_SelectionChanged(int[] ids)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(ids);
            }
        }

        #region Button Events
        /// <summary>
        /// Adds a single web application from SelectWebApp to the capture grid; cancelling the
        /// dialog leaves the grid unchanged.
        /// </summary>
        private void btnAddSite_Click(object sender, EventArgs e)
        {
            SelectWebApp dialog = new SelectWebApp();

            if (DialogResult.OK == dialog.ShowDialog(this))
            {
                webImportGrid.AddRow(dialog.WebApplication);
            }
        }

        /// <summary>
        /// Deletes from the active grid only, then refreshes the buttons so Delete and Import turn
        /// off once the grid is empty.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            currentGrid.DeleteSelectedItems();
            SetButtonStates();
        }

        /// <summary>
        /// The flag check and disabling the button stop a second click while an import is being
        /// prepared or run. PrepareImportWebTaskManager returns true to mean stop (nothing
        /// selected), in which case the state is restored here; otherwise the long work is queued
        /// and ImportCallBack restores the state when it finishes.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            if (IsWebImportRunning) return;
            IsWebImportRunning = true;
            btnImport.Enabled = false;

            if (PrepareImportWebTaskManager())
            {
                IsWebImportRunning = false;
                btnImport.Enabled = true;
                return;
            }

            RunAsyncImport(ImportCallBack);
        }

        /// <summary>
        /// Queues ManageImportAction on the thread pool, passing the callback as the work item
        /// state; this returns at once, so the UI thread is free while the crawl and task setup
        /// run.
        /// </summary>
        private void RunAsyncImport(Action callBack)
        {
             ThreadPool.QueueUserWorkItem(ManageImportAction, callBack);
        }

        /// <summary>
        /// Runs on a pool thread. Any exception from ImportWebApps is shown in a ThemedMessageBox
        /// instead of escaping the thread, and the finally block always invokes the callback, so
        /// the running flag is cleared even after a failure.
        /// </summary>
        private void ManageImportAction(object callBack)
        {
            try
            {
                ImportWebApps();
            }
            catch (Win32Exception ex)
            {
                // Native error 1223 is reported to the user as a cancellation; every other Win32
                // failure shows its own message.
                if (ex.NativeErrorCode == 1223)
                {
                    var messageBox = new ThemedMessageBox("Import was cancelled by user", "Import was cancelled by user", "Import was cancelled by user");
                    messageBox.ShowDialog();
                }
                else
                {
                    var messageBox = new ThemedMessageBox("Import Exception", "Error during import", ex.Message);
                    messageBox.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                var messageBox = new ThemedMessageBox("Import Exception", "Error during import", ex.Message);
                messageBox.ShowDialog();
            }
            finally
            {
                ((Action)callBack).Invoke();
            }
        }

        /// <summary>
        /// Completion callback, first called on the pool thread; it clears the flag and asks
        /// EnableImportButtonSafely to turn the button back on.
        /// </summary>
        private void ImportCallBack()
        {
            IsWebImportRunning = false;
            EnableImportButtonSafely();
        }

        private delegate void enableImportButton();

        /// <summary>
        /// Off the UI thread, BeginInvoke posts ImportCallBack (not this method) to the UI thread,
        /// so the flag is cleared a second time there and this method runs again with
        /// InvokeRequired false, reaching the Enabled assignment. BeginInvoke does not wait, so the
        /// pool thread finishes without blocking on the UI.
        /// </summary>
        private void EnableImportButtonSafely()
        {
            if(InvokeRequired)
            {
                BeginInvoke(new enableImportButton(ImportCallBack));
                return;
            }
            btnImport.Enabled = true;
        }

        /// <summary>
        /// Pool-thread body of an import. On the capture tab the order matters: RunWebCapture
        /// blocks until the crawler exits and stores each capture folder in
        /// WebAppData.captureResults, which SetCaptureFileCommands then writes as WebCapturePath,
        /// before the loader section is filled. The package tab only fills the extractor and loader
        /// sections. Both paths end in BuildMsi, which pushes the edited TaskConfig to the broker.
        /// </summary>
        private void ImportWebApps()
        {
            if(currentGrid == webImportGrid)
            {
                // Most values come from the user profile and the manual flag from the toolbar
                // checkbox; GUI, auto start and auto close are fixed on, so those switches are
                // always passed. The uint casts are unchecked by default, so a negative profile
                // value such as -1 would reach the command line as 4294967295.
                ProgramSettings settings = new ProgramSettings
                                               {
                                                   ContentStorePageDirectory = "",
                                                   ContentStoreRoot = "",
                                                   useManual = cbUseManual.MyCheckBox.Checked,
                                                   detectForms = UserProfile.Instance.DirectedSpider_DetectForms,
                                                   includeSubdomains =
                                                       UserProfile.Instance.DirectedSpider_IncludeSubdomains,
                                                   urls = new List<string>(),
                                                   inclusionDomains =
                                                       UserProfile.Instance.DirectedSpider_InclusionList.ToList(),
                                                   depth = UserProfile.Instance.DirectedSpider_Depth,
                                                   restrictToLastVirtualDirectory =
                                                       UserProfile.Instance.DirectedSpider_VirtualDirectoryRestriction,
                                                   captureOutputDirectory = UserProfile.Instance.WebSpider_ResultsLocation,
                                                   autoCloseDialogsAndPopups =
                                                       UserProfile.Instance.DirectedSpider_AutoCloseDialogs,
                                                   browserTimout = UserProfile.Instance.DirectedSpider_Timeout,
                                                   useGui = true,
                                                   AutoStart = true,
                                                   AutoClose = true,
                                                   mustGenerateMSI = false,
                                                   acceptCertificateWhenWarned = true,
                                                   allowProxyPopup = UserProfile.Instance.DirectedSpider_AllowProxyAuthentication,
                                                   AllowDuplicates = UserProfile.Instance.DirectedSpider_AllowDuplicates,
                                                   DuplicatesCountForUrl =
                                                       (uint) UserProfile.Instance.DirectedSpider_AllowedDuplicatesCount,
                                                   DuplicatesDifference =
                                                       (uint) UserProfile.Instance.DirectedSpider_CaptureDuplicatesDiffRatio,
                                                   DelayCapturing = UserProfile.Instance.DirectedSpider_CaptureDelay,
                                                   CaptureDelaySize = (uint) UserProfile.Instance.DirectedSpider_CaptureDelayValue
                                               };

                // SelectedUrls supplies the crawl list; if RunWebCapture returns early (no files
                // or no crawler executable) the config and broker steps after it still run.
                RunWebCapture(webImportGrid.SelectedUrls, settings);
                SetCaptureFileCommands(TaskConfig);
                ConfigureASMMsiCaptureLoaderTask(TaskConfig);
            }
            else
            {
                ConfigureMsiDetailExtractorTask(TaskConfig);
                ConfigureASMMsiPackageLoaderTask(TaskConfig);
            }

            BuildMsi();            
        }

        /// <summary>
        /// Runs on the UI thread before the worker starts. It builds a new broker and TaskConfig,
        /// gives every selected row a new GUID (later written as guididentifier and used to find
        /// the imported applications for analysis), and replaces characters invalid in file names
        /// with '_', so 'My:App?' becomes 'My_App_'. The rows are then deleted and re-added through
        /// the add method of the current tab.
        /// </summary>
        private bool PrepareImportWebTaskManager()
        {
            // The broker is created before the selection check below, so it exists even when this
            // method then stops the import.
            CreateTaskManager();

            var oldFiles = new List<ProcessingFile>();

            foreach(ProcessingFile file in currentGrid.SelectedItems)
            {
                file.GuidIdentifier = Guid.NewGuid().ToString();
                // Only a present name is sanitized; a null name is left as it is.
                if (file.WebAppData.name != null)
                {
                    var invalidChars = Path.GetInvalidFileNameChars();
                   
                    foreach (var character in invalidChars)
                    {
                        if (file.WebAppData.name.Contains(character))
                        {
                            file.WebAppData.name = file.WebAppData.name.Replace(character, '_'); 
                        }
                    }
                }
                
                oldFiles.Add(file);
            }

            currentGrid.DeleteSelectedItems();

            foreach(ProcessingFile file in oldFiles)
            {
                if (currentGrid == webImportGrid)
                {
                    currentGrid.AddWebCaptureRow(file);
                }
                else
                {
                    currentGrid.AddWebPackageRow(file);
                }
            }

            // SelectedCount is read after the re-add; zero shows the select-a-file prompt and
            // returns true so btnImport_Click restores the button without starting any work.
            if(currentGrid.SelectedCount <= 0)
            {
                var messageBox = new ThemedMessageBox("", "", Resources.WebCaptureSelectFileForImport);
                messageBox.ShowDialog();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Disables itself at once so repeated clicks do nothing, and calls Cancel on a pool thread
        /// so the UI thread does not wait for it; with no broker yet the button just stays disabled
        /// until SetButtonStates runs again.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            btnCancel.Enabled = false;
            if (_tm == null) return;
            ThreadPool.QueueUserWorkItem(state =>
                {
                    _tm.Cancel();
                });

        }

        /// <summary>
        /// Adds bookmarks chosen in SelectWebBookmark to the capture grid. A URL that fails
        /// UrlHelper.IsValidURL is added only if the user answers Yes, and then its url is replaced
        /// by the string form of the Uri the validator returned; No skips that bookmark and the
        /// loop goes on.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            SelectWebBookmark dialog = new SelectWebBookmark();

            if (DialogResult.OK == dialog.ShowDialog())
            {
                foreach (ProcessingFile.WebApplicationData webData in dialog.Urls)
                {
                    ProcessingFile.WebApplicationData fileData = webData;

                    Uri dummy;
                    if (!UrlHelper.IsValidURL(fileData.url, out dummy)) //If url cannot be validated
                    {
                        if (MessageBox.Show(this, CommonResources.Invalid_URL__Are_you_sure_you_would_like_to_add_this_,
                            CommonResources.Invalid_URL_detected, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                            continue;
                        fileData.url = dummy.ToString(); //this is a quick fix to allow uris in capture folder names (which webImportGrid should have handled).
                    }
                    
                    webImportGrid.AddRow(fileData);
                }
            }
        }
        #endregion

        #region IAnalysisContext
        /// <summary>
        /// Calling this has a side effect: GetAppIdsToAnalyse appends the matching application SIDs
        /// to the profile's persisted ApplicationSIDs as it builds the GUID list.
        /// </summary>
        public AnalysisTargetInfo GetAnalysisContext()
        {
            return new AnalysisTargetInfo { Guids = GetAppIdsToAnalyse(), ModuleType = ModuleType.Web };
        }
        #endregion

        #region IAnalysisRequester
        /// <summary>
        /// Set true just before switching to the analysis view and reset to false if that switch
        /// throws.
        /// </summary>
        public bool AnalysisRequested { get; set; }
        #endregion

        /// <summary>
        /// Single place that derives the toolbar state. While a broker task or the worker is
        /// running, everything but Cancel is off. Otherwise add and bookmark apply to the capture
        /// tab and browse and search to the package tab, and an empty grid disables delete, import,
        /// grouping and check selection. Analyse is enabled only when HasAppsToAnalyze finds an
        /// application id in the broker results; the lock serializes concurrent calls.
        /// </summary>
        private void SetButtonStates()
        {
            lock (GetType())
            {
                if (IsTaskRunning() || IsWebImportRunning)
                {
                    btnAddSite.Enabled = false;
                    btnSelect.Enabled = false;
                    btnDelete.Enabled = false;
                    btnImport.Enabled = false;
                    btnWizardGoToAnalyse.Enabled = false;
                    groupSelectionControl1.Enabled = false;
                    tsbSelect.Enabled = false;
                    btnCancel.Enabled = true;
                }
                else
                {
                    btnCancel.Enabled = false;
                    btnAddSite.Enabled = currentGrid == webImportGrid;
                    btnSelect.Enabled = currentGrid == webImportGrid;
                    btnBrowse.Enabled = !(currentGrid == webImportGrid);
                    btnSearch.Enabled = !(currentGrid == webImportGrid);
                    
                    if (currentGrid.Count == 0)
                    {
                        btnDelete.Enabled = false;
                        btnImport.Enabled = false;
                        btnWizardGoToAnalyse.Enabled = false;
                        groupSelectionControl1.Enabled = false;
                        tsbSelect.Enabled = false;
                    }
                    else
                    {
                        btnDelete.Enabled = true;
                        btnImport.Enabled = true;
                        btnWizardGoToAnalyse.Enabled = HasAppsToAnalyze();
                        groupSelectionControl1.Enabled = true;
                        tsbSelect.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Package path only. Rebuilds the MSITransforms list under the first
        /// MsiDetailExtractorTask node, emptying an existing list or creating a missing one. Each
        /// selected package gets an MSITransformData with its full path holding one Transform per
        /// pair whose second value is true, so a package with no checked transforms gets an empty
        /// entry. Nothing happens if the extractor node is absent.
        /// </summary>
        private void ConfigureMsiDetailExtractorTask(XmlDocument task_config_xml)
        {
            XmlNode msi_detail_extractor_task = task_config_xml.SelectSingleNode("//MsiDetailExtractorTask");
            if (msi_detail_extractor_task != null)
            {
                XmlNode msi_transforms_group = msi_detail_extractor_task.SelectSingleNode("MSITransforms");
                if (msi_transforms_group == null)
                {
                    msi_transforms_group = task_config_xml.CreateElement("MSITransforms");
                    msi_detail_extractor_task.AppendChild(msi_transforms_group);
                }
                else msi_transforms_group.RemoveAll();

                foreach (ProcessingFile selItem in currentGrid.SelectedItems)
                {
                    XmlElement data = task_config_xml.CreateElement("MSITransformData");
                    data.SetAttribute("msi", selItem.FileFullName);
                    data = (XmlElement)msi_transforms_group.AppendChild(data);
                    foreach (Pair<String, Boolean> transform in selItem.Transforms)
                    {
                        if (transform.second)
                        {
                            XmlElement transformElem = task_config_xml.CreateElement("Transform");
                            transformElem.InnerText = transform.first;
                            data.AppendChild(transformElem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Configures the ASM MSI Package Loader Task.
        /// </summary>
        private void ConfigureASMMsiPackageLoaderTask(XmlDocument task_config_xml)
        {
            // RemoveAll drops earlier children and attributes, so each import writes exactly one
            // FileSpecificConfig per selected package, carrying the package path, the GUID set in
            // PrepareImportWebTaskManager, the web flag, an MSITransforms list of checked
            // transforms (present even when empty) and a Groups list only when groups are
            // selected.
            XmlNode asm_package_loader = task_config_xml.SelectSingleNode("//ASMMsiLoaderTask");

            if (asm_package_loader != null)
            {
                asm_package_loader.RemoveAll();
                foreach (ProcessingFile selItem in currentGrid.SelectedItems)
                {
                    XmlElement data = task_config_xml.CreateElement("FileSpecificConfig");
                    data.SetAttribute("msi", selItem.FileFullName);
                    data.SetAttribute("guididentifier", selItem.GuidIdentifier);
                    data.SetAttribute("WebApplication", "true");

                    var transforms = task_config_xml.CreateElement("MSITransforms");
                    foreach (Pair<String, Boolean> transform in selItem.Transforms)
                    {
                        if (transform.second)
                        {
                            XmlElement transformElem = task_config_xml.CreateElement("Transform");
                            transformElem.InnerText = transform.first;
                            transforms.AppendChild(transformElem);
                        }
                    }
                    data.AppendChild(transforms);

                    if (selItem.SelectedGroupIds.Count > 0)
                    {
                        XmlElement groups = task_config_xml.CreateElement("Groups");
                        // Every selected group id becomes one Group with usegroup True; ids 4 and
                        // 9, for example, give two Group children.
                        for (Int32 i = 0; i < selItem.SelectedGroupIds.Count; i++)
                        {
                            XmlElement group = task_config_xml.CreateElement("Group");
                            group.SetAttribute("id", selItem.SelectedGroupIds[i].ToString());
                            group.SetAttribute("usegroup", "True");
                            groups.AppendChild(group);
                            data.AppendChild(groups);
                        }
                    }
                    asm_package_loader.AppendChild(data);
                }
            }
        }

        /// <summary>
        /// Capture counterpart of ConfigureASMMsiPackageLoaderTask; it relies on buildMSIXmlCapture
        /// having added an ASMMsiLoaderTask element. Entries carry no transforms, and their msi
        /// attribute comes from GetFilename, which here is the web application name already cleaned
        /// of invalid file name characters rather than a file path.
        /// </summary>
        private void ConfigureASMMsiCaptureLoaderTask(XmlDocument task_config_xml)
        {
            var asm_capture_loader = task_config_xml.SelectSingleNode("//ASMMsiLoaderTask");
            asm_capture_loader.RemoveAll();

            foreach(var selItem in currentGrid.SelectedItems)
            {
                var data = task_config_xml.CreateElement("FileSpecificConfig");
                if (selItem.SelectedGroupIds.Count > 0)
                {
                    var groups = task_config_xml.CreateElement("Groups");

                    for (int i = 0; i < selItem.SelectedGroupIds.Count; i++)
                    {
                        var group = task_config_xml.CreateElement("Group");
                        group.SetAttribute("id", selItem.SelectedGroupIds[i].ToString());
                        group.SetAttribute("usegroup", "True");
                        groups.AppendChild(group);
                        data.AppendChild(groups);
                    }
                }
                data.SetAttribute("msi", GetFilename(selItem));
                data.SetAttribute("guididentifier", selItem.GuidIdentifier);
                data.SetAttribute("WebApplication", "true");

                asm_capture_loader.AppendChild(data);
            }
        }

        /// <summary>
        /// Adds one FileCommand per selected capture row under WebToMSITask/FileCommands, naming
        /// the file after the web application and giving its source data and capture folder. A row
        /// whose capture folder was not found after the crawl keeps whatever captureResults it held
        /// before.
        /// </summary>
        private void SetCaptureFileCommands(XmlDocument task_config_xml)
        {
            var asm_capture_loader = task_config_xml.SelectSingleNode("//WebToMSITask/FileCommands");

            foreach (var selItem in webImportGrid.SelectedItems)
            {
                var data = task_config_xml.CreateElement("FileCommand");
                data.SetAttribute("file", selItem.WebAppData.name);
                data.SetAttribute("WebSourcePath", selItem.WebAppData.sourceData);
                data.SetAttribute("WebCapturePath", selItem.WebAppData.captureResults);

                var productInfo = task_config_xml.CreateElement("ProductInfo");
                var productInfoData = new ProductInfo { ProductVersion = "1.0.0.0", ProductName = selItem.WebAppData.name, CompanyName = selItem.WebAppData.name };
                // Serializing with XmlSerializer and reloading into a scratch document keeps only
                // the root element's OuterXml, which drops the XML declaration the serializer
                // writes, so the element can be nested inside the ProductInfo element.
                var xmlSerializer = new XmlSerializer(typeof(ProductInfo));
                var textWriter = new StringWriter();
                xmlSerializer.Serialize(textWriter, productInfoData);
                var dummyDoc = new XmlDocument();
                dummyDoc.LoadXml(textWriter.ToString());
                productInfo.InnerXml = dummyDoc.DocumentElement.OuterXml;
                data.AppendChild(productInfo);

                asm_capture_loader.AppendChild(data);
            }
        }


        #region Web Capture specific implementation
        /// <summary>
        /// Runs on the pool thread and blocks it until the crawler exits. URLs are joined with ';'
        /// (for example 'a.com;b.com'), settings become switches, and DirectedSpider.exe is started
        /// from the folder of the executing assembly. Only after it exits does LoadCapturedSiteData
        /// look up each URL's output folder. With no files, or when the executable is missing (a
        /// message shows the expected path), it returns before any crawl or lookup.
        /// </summary>
        private void RunWebCapture(List<ProcessingFile> files, ProgramSettings settings)
        {
            if (files.Count <= 0)
            {
                return;
            }

            var assembly = Assembly.GetExecutingAssembly();
            var assemblyLocation = assembly.Location;
            var dspiderLocation = Path.Combine(Path.GetDirectoryName(assemblyLocation), "DirectedSpider.exe");

            if (!File.Exists(dspiderLocation))
            {
                var messageBox = new ThemedMessageBox("Missing Application File", "Missing Application File", dspiderLocation);
                messageBox.ShowDialog();
                return;
            }

            string commandArguments = "";
            string urls = "";

            foreach (ProcessingFile file in files)
            {
                if(urls.Length > 0)
                {
                    urls += ";";
                }
                urls += file.WebAppData.url;
            }

            if (settings.restrictToLastVirtualDirectory) commandArguments += " --vdir";
            if (settings.includeSubdomains) commandArguments += " --subdomains";
            if (settings.useManual) commandArguments += " --manual";
            if (settings.detectForms) commandArguments += " --detectForms";
            if (settings.AutoStart) commandArguments += " --start";
            if (settings.AutoClose) commandArguments += " --auto-close";
            if (settings.useGui) commandArguments += " --gui";
            if (settings.autoCloseDialogsAndPopups) commandArguments += " --auto-close-dialogs";
            if(settings.allowProxyPopup) commandArguments += " --enable-proxy-dialog";

            // The list starts with a space, so domains a.com and b.com become ' a.com;b.com' once
            // the trailing ';' is removed, and that string is escaped and quoted for
            // --domain-inclusion-list; with no domains the switch is left out.
            string inclusionList = " ";
            if (settings.inclusionDomains.Count > 0)
            {
                foreach (string domain in settings.inclusionDomains)
                {
                    inclusionList += domain + ";";
                }

                if (inclusionList.EndsWith(";")) inclusionList = inclusionList.Remove(inclusionList.LastIndexOf(";", StringComparison.Ordinal), 1);
                if (inclusionList.Length > 0) commandArguments += string.Format(" --domain-inclusion-list \"{0}\"", EscapeArgument(inclusionList));
            } 
            // Timeout, output folder, URL list and depth are always passed; the folder and the URL
            // list are escaped and wrapped in quotes.
            commandArguments += string.Format(" --timeout {0}", settings.browserTimout);
            commandArguments += string.Format(" --out \"{0}\"", EscapeArgument(settings.captureOutputDirectory));
            commandArguments += string.Format(" --url \"{0}\"", EscapeArgument(urls));
            commandArguments += string.Format(" --depth {0}", settings.depth);

            // The duplicate count and difference values are passed only together with the switch
            // that allows duplicates.
            if (settings.AllowDuplicates)
            {
                commandArguments += " --ed";
                commandArguments += string.Format(" --cd {0}", settings.DuplicatesCountForUrl);
                commandArguments += string.Format(" --ld {0}", settings.DuplicatesDifference);
            }

            // Likewise the delay size is passed only with the delay switch.
            if (settings.DelayCapturing)
            {
                commandArguments += string.Format(" --p");
                commandArguments += string.Format(" --ps {0}", settings.CaptureDelaySize);
            }

            // WaitForExit has no timeout, so the worker thread and the running flag stay busy for
            // as long as the crawler runs, including while its GUI is open.
            ProcessStartInfo startInfo = new ProcessStartInfo { FileName = dspiderLocation, Arguments = commandArguments };
            Process webSpiderProcess;

            webSpiderProcess = new Process { StartInfo = startInfo };
            webSpiderProcess.Start();
            webSpiderProcess.WaitForExit();

            LoadCapturedSiteData(files);
        }

        /// <summary>
        /// Prepares a value for use inside double quotes under Windows command-line parsing: each
        /// quote is backslash-escaped with any backslashes right before it doubled, and trailing
        /// backslashes are doubled so they cannot escape the closing quote. For example a\"b
        /// becomes a\\\"b, and C:\out\ becomes C:\out\\. Null becomes an empty string.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (value == null) return string.Empty;
            var escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            return Regex.Replace(escaped, @"(\\+)$", @"$1$1");
        }

        /// <summary>
        /// For each crawled URL, looks up the folder the crawler recorded and stores it in the
        /// row's captureResults only when that directory exists; WebAppData is read, changed and
        /// assigned back as a whole.
        /// </summary>
        private void LoadCapturedSiteData(IEnumerable<ProcessingFile> files)
        {
            foreach (var file in files)
            {
                string captureOutputFolder = GetCaptureOputputFolder(file.WebAppData.url);

                if (captureOutputFolder != null && Directory.Exists(captureOutputFolder))
                {
                    ProcessingFile.WebApplicationData webData = file.WebAppData;
                    webData.captureResults = captureOutputFolder;
                    file.WebAppData = webData;
                }
            }
        }

        private string GetCaptureOputputFolder(string url)
        {
            if (!Regex.Match(url, @"^htt[p|s].*", RegexOptions.IgnoreCase).Success)
            {
                url = @"http://" + url;
            }

            string captureFolder = null;

            if (url.EndsWith("/"))
            {
                url = url.Remove(url.LastIndexOf("/", StringComparison.Ordinal), 1);
            }

            string urlHash = MD5Utility.GetHashString(url);

            // The key is opened writable because a found value is deleted after reading, so each
            // recorded folder is returned once.
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(WEB_CAPTURE_SESSION_KEY, true))
            {
                if (key == null) return null;

                if (key.GetValue(urlHash) != null)
                {
                    captureFolder = key.GetValue(urlHash).ToString();
                    key.DeleteValue(urlHash);
                }
                key.Close();
            }
            return captureFolder;
        }
        #endregion

        /// <summary>
        /// Name used for the msi attribute and the broker's file tasks: the full path for packages,
        /// the web application name for captures.
        /// </summary>
        private string GetFilename(ProcessingFile file)
        {
            if(currentGrid != webImportGrid) //packages
            {
                return file.FileFullName;                
            }
            else //site capture
            {
                return file.WebAppData.name;
            }
        }

        /// <summary>
        /// Rebuilds TaskConfig for the selected tab and replaces the broker. The new broker
        /// receives the config's OuterXml at construction; later edits reach it only through
        /// BuildMsi. Output goes to the common temp folder and results to the log folder from the
        /// profile, and status events are routed to OnTaskStatusChanged.
        /// </summary>
        private void CreateTaskManager()
        {
            TaskConfig = getTaskConfigXML();
            
            if (_tm != null)
            {
                _tm.Dispose();
            }

            _tm = new TaskManager.GuiTaskBroker(this, 
                                                CommonResources.Web_Application_Import, 
                                                CommonResources.Web_Application_Import, 
                                                WebServiceFactory.WebServicesServer, 
                                                WebServiceFactory.WebServicesBaseUrl, 
                                                TaskConfig.OuterXml, 
                                                UserProfile.Instance.Session, 
                                                3) { Configuration = {OutputLocation = TaskManager.Config.OutputLocationEnum.COMMON_FOLDER, CommonFolder = UserProfile.Instance.FilesTempLocation},
                                                                               ResultsDir = UserProfile.Instance.FilesLogLocation};

            _tm.TaskStatusChanged += new TaskManager.GuiTaskBroker.TaskStatusChangedDelegate(OnTaskStatusChanged);
        }

        /// <summary>
        /// Creates a new document with a TaskConfig root whose task children depend on the active
        /// tab; the per-file sections are added later by the Configure and SetCaptureFileCommands
        /// methods.
        /// </summary>
        private XmlDocument getTaskConfigXML()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement root_elem = (XmlElement)doc.AppendChild(doc.CreateElement("TaskConfig"));

            if(currentGrid == webImportGrid)
            {
                buildMSIXmlCapture(root_elem);
            }
            else
            {
                buildMSIXmlPackage(root_elem);
            }

            return doc;
        }

        /// <summary>
        /// Copies TaskConfig.InnerXml (the root element without a declaration) into the broker and
        /// starts one FileTasks per selected row, named by GetFilename and carrying the row's URL
        /// as Data. It must run after the per-file config steps, or the broker would get the
        /// skeleton built by CreateTaskManager.
        /// </summary>
        private void BuildMsi()
        {
            _tm.TaskConfigParamsXML = TaskConfig.InnerXml;

            var taskData = new List<TaskManager.GuiTaskBroker.FileTasks>();

            foreach (ProcessingFile proc_file in currentGrid.SelectedItems)
            {
                var data = new TaskManager.GuiTaskBroker.FileTasks(GetFilename(proc_file)) {Data = proc_file.WebAppData.url};
                taskData.Add(data);
            }                       

            _tm.Start(taskData);
        }

        /// <summary>
        /// Package config skeleton, children in this order: ASMSFTToMSITask and
        /// ASMFileSystemToMSITask (each given SFTToMSIOutputFolder only when the profile sets an
        /// intermediate folder), MsiDetailExtractorTask with continue_after_error True, save_logs
        /// false and seven file signatures, and an empty ASMMsiLoaderTask filled per file later.
        /// </summary>
        private void buildMSIXmlPackage(XmlElement parent)
        {
            XmlDocument docParent = parent.OwnerDocument;
            XmlNode msiToMsiTask = docParent.CreateElement("ASMSFTToMSITask");
            parent.AppendChild(msiToMsiTask);

            if (!String.IsNullOrEmpty(UserProfile.Instance.SFTIntermediateFolder))
            {
                msiToMsiTask.Attributes.Append(docParent.CreateAttribute("SFTToMSIOutputFolder")).InnerText = UserProfile.Instance.SFTIntermediateFolder;
            }

            XmlNode asmFileToMsiTask = docParent.CreateElement("ASMFileSystemToMSITask");
            parent.AppendChild(asmFileToMsiTask);

            if (!String.IsNullOrEmpty(UserProfile.Instance.SFTIntermediateFolder))
            {
                asmFileToMsiTask.Attributes.Append(docParent.CreateAttribute("SFTToMSIOutputFolder")).InnerText 
                    = UserProfile.Instance.SFTIntermediateFolder;
            }

            XmlNode msiExtractorTask = docParent.CreateElement("MsiDetailExtractorTask");
            parent.AppendChild(msiExtractorTask);
            msiExtractorTask.Attributes.Append(docParent.CreateAttribute("continue_after_error")).InnerText = true.ToString();
            msiExtractorTask.Attributes.Append(docParent.CreateAttribute("save_logs")).InnerText = "false";
            msiExtractorTask.AppendChild(docParent.CreateElement("tool_download_site"));

            // The Config element under file_analysis_config holds Signature elements; each pairs a
            // file-name pattern FileRE with an Action, and the DUAL_RE ones add a content pattern
            // DataRE.
            XmlNode fileConfigTask = msiExtractorTask.AppendChild(docParent.CreateElement("file_analysis_config"));

            //Add Config signatures for AppCapture.Final static files
            XmlElement configSiganture = docParent.CreateElement("Config");
            fileConfigTask.AppendChild(configSiganture);

            //Load the .inf files - TextEncoded Files
            XmlElement infConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(infConfigFile);
            infConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Load .inf file";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.inf$";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "UNICODE_RE";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_FILE";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            infConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(infConfigFile);
            infConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Load .ini file";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.ini$";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "UNICODE_RE";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_FILE";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Capture html/htm content (load if object)
            XmlElement htmlConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(htmlConfigFile);
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture active content - object";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:html|htm)$";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"<\s*object(\s*.*?)/?>";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_MATCH";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Note html/htm content for script
            htmlConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(htmlConfigFile);
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture active content - script";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:html|htm)$";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"<\s*script(?:\s|/)";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "NOTE_MATCH";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Load html/htm content for embed
            htmlConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(htmlConfigFile);
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture active content - embed";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:html|htm)$";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"<\s*embed(\s*.*?)/?>";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_MATCH";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Load the exe manifest files - Text Encoded Files
            XmlElement manifestConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(manifestConfigFile);
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture exe manifest files";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:manifest)$";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"<\s*assembly";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_FILE";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Load the .html/.htm/.asp/.aspx/.js/.asmx/.inc/.shtml/.xhtml/.jspx/.dhtml/.jps/.mht/.mhtml/.shtm/.xht/.vbs/.vb - Text Encoded files
            XmlElement textConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(textConfigFile);
            textConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture dynamic files";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:htm|html|asp|aspx|js|asmx|inc|shtml|xhtml|jspx|dhtml|jps|mht|mhtml|shtm|xht|vbs|vb)$";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_FILE";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";


            parent.AppendChild(docParent.CreateElement("ASMMsiLoaderTask"));
        }

        /// <summary>
        /// Capture config skeleton: a WebToMSITask with the output folder from the profile's temp
        /// location, WIXPath set to this assembly's directory, heat options from application
        /// settings and an empty FileCommands list; then the same seven signatures as the package
        /// variant but with save_logs True; then an empty ASMMsiLoaderTask. SetCaptureFileCommands
        /// and ConfigureASMMsiCaptureLoaderTask find their targets by these element names.
        /// </summary>
        private void buildMSIXmlCapture(XmlElement parent)
        {
            XmlDocument docParent = parent.OwnerDocument;

            XmlNode msiToMsiTask = docParent.CreateElement("WebToMSITask");
            parent.AppendChild(msiToMsiTask);
            
            msiToMsiTask.Attributes.Append(docParent.CreateAttribute("SFTToMSIOutputFolder")).InnerText = UserProfile.Instance.FilesTempLocation;
            // CodeBase is a file URI, so LocalPath turns it into a file system path before its
            // directory is taken.
            var path = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
            msiToMsiTask.Attributes.Append(docParent.CreateAttribute("WIXPath")).InnerText = Path.GetDirectoryName(path);
            msiToMsiTask.Attributes.Append(docParent.CreateAttribute("HeatOptions")).InnerText = Properties.Settings.Default.HeatCommandSettings;

            // The task element was just created, so FileCommands is created here;
            // SetCaptureFileCommands finds it later through //WebToMSITask/FileCommands.
            XmlNode fileCommands = msiToMsiTask.SelectSingleNode("FileCommands");

            if(fileCommands == null)
            {
                fileCommands = docParent.CreateElement("FileCommands");
                msiToMsiTask.AppendChild(fileCommands);
            }

            fileCommands.RemoveAll();

            XmlNode msiExtractorTask = docParent.CreateElement("MsiDetailExtractorTask");
            parent.AppendChild(msiExtractorTask);
            msiExtractorTask.Attributes.Append(docParent.CreateAttribute("continue_after_error")).InnerText = true.ToString();
            msiExtractorTask.Attributes.Append(docParent.CreateAttribute("save_logs")).InnerText = true.ToString();
            msiExtractorTask.AppendChild(docParent.CreateElement("tool_download_site"));
            XmlNode fileConfigTask = msiExtractorTask.AppendChild(docParent.CreateElement("file_analysis_config"));

            //Add Config signatures for AppCapture.Final static files
            var configSiganture = docParent.CreateElement("Config");
            fileConfigTask.AppendChild(configSiganture);

            //Load the .inf files - TextEncoded Files
            var infConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(infConfigFile);
            infConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Load .inf file";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.inf$";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "UNICODE_RE";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_FILE";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            infConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(infConfigFile);
            infConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Load .ini file";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.ini$";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "UNICODE_RE";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_FILE";
            infConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Capture html/htm content (load if object)
            var htmlConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(htmlConfigFile);
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture active content - object";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:html|htm)$";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"<\s*object(\s*.*?)/?>";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_MATCH";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Note html/htm content for script
            htmlConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(htmlConfigFile);
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture active content - script";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:html|htm)$";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"<\s*script(?:\s|/)";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "NOTE_MATCH";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Load html/htm content for embed
            htmlConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(htmlConfigFile);
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture active content - embed";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:html|htm)$";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"<\s*embed(\s*.*?)/?>";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_MATCH";
            htmlConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Load the exe manifest files - Text Encoded Files
            var manifestConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(manifestConfigFile);
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture exe manifest files";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:manifest)$";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"<\s*assembly";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_FILE";
            manifestConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";

            //Load the .html/.htm/.asp/.aspx/.js/.asmx/.inc/.shtml/.xhtml/.jspx/.dhtml/.jps/.mht/.mhtml/.shtm/.xht/.vbs/.vb - Text Encoded files
            var textConfigFile = docParent.CreateElement("Signature");
            configSiganture.AppendChild(textConfigFile);
            textConfigFile.Attributes.Append(docParent.CreateAttribute("Name")).InnerText = "Capture dynamic files";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("FileRE")).InnerText = @".*\.(?:htm|html|asp|aspx|js|asmx|inc|shtml|xhtml|jspx|dhtml|jps|mht|mhtml|shtm|xht|vbs|vb)$";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("DataRE")).InnerText = @"";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("REType")).InnerText = "DUAL_RE";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("Action")).InnerText = "LOAD_FILE";
            textConfigFile.Attributes.Append(docParent.CreateAttribute("REOptions")).InnerText = "1048576";


            parent.AppendChild(docParent.CreateElement("ASMMsiLoaderTask"));
        }

        /// <summary>
        /// Broker status handler: the active grid updates its rows first, then the toolbar is
        /// recomputed, which also re-reads the broker results for the analyse button.
        /// </summary>
        private void OnTaskStatusChanged(TaskManager.GuiTaskBroker.TaskStatus status)
        {
            currentGrid.OnTaskStatusChanged(status);
            SetButtonStates();
        }

        /// <summary>
        /// True only while a broker exists and reports running tasks.
        /// </summary>
        private bool IsTaskRunning()
        {
            if (_tm != null && _tm.TasksRunning()) return true;
            return false;
        }

        /// <summary>
        /// Snapshots and clears the persisted application SIDs, then switches to the analysis view
        /// with AnalysisRequested set, so SIDs added during the switch start from an empty list. If
        /// the switch throws, the error is logged and shown, the flag is reset and the snapshot is
        /// appended back.
        /// </summary>
        private void btnWizardGoToAnalyse_Click(object sender, EventArgs e)
        {
            List<int> tmpApps = UserProfile.Instance.PersistentData.ApplicationSIDs.Select(x => x).ToList();
            UserProfile.Instance.PersistentData.ApplicationSIDs.Clear();
            AnalysisRequested = true;
            try
            {
                TopParent.SwitchView(typeof(Analysis.AnalysisForm), false);
            }
            catch (Exception ex)
            {
                Logger.AppendToLogFile(ex.Message, TraceLevel.Info);
                var messageBox = new ThemedMessageBox("Error", ex.Message, ex.Message);
                messageBox.ShowDialog();
                AnalysisRequested = false;
                UserProfile.Instance.PersistentData.ApplicationSIDs.AddRange(tmpApps);
            }
        }

        /// <summary>
        /// Parses the broker's XML results and returns true only when the first
        /// //File/ASMMsiLoaderTask node has an application_id attribute; later matching nodes are
        /// not examined. Without an available license server or without a broker it returns false
        /// before reading any results.
        /// </summary>
        private bool HasAppsToAnalyze()
        {
            if (!TopParent.IsLicenseServerAvailable) return false;
            if (_tm == null) return false;
            
            var resultDoc = new XmlDocument();
            resultDoc.LoadXml(_tm.GetTaskResults());
            var nav = resultDoc.CreateNavigator();
            var iter = nav.Select("//File/ASMMsiLoaderTask");
            if (iter.MoveNext() && iter.Current.MoveToAttribute("application_id", ""))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the tab reference, whereas tabMain_SelectedIndexChanged matches on the tab title
        /// text.
        /// </summary>
        public bool IsWebCaptureImport
        {
            get { return tabMain.SelectedTab == tabWebCaptureImport; }
        }

        /// <summary>
        /// Uses the capture grid when its tab is selected and it has a selection, otherwise the
        /// package grid, including on the capture tab with nothing selected. The GUIDs are
        /// converted to SIDs, which are appended to the persisted list on every call.
        /// </summary>
        private List<string> GetAppIdsToAnalyse()
        {
            List<string> guids;
            if (IsWebCaptureImport && webImportGrid.SelectedItems.Any())
            {
                guids = webImportGrid.SelectedItems.Select(si => si.GuidIdentifier).ToList();
            }
            else
            {
                guids = webPackageImportGrid.SelectedItems.Select(si => si.GuidIdentifier).ToList();
            }

            int[] sids = ApplicationFacade.ConvertGUIDListToApplicationSids(guids);
            Array.ForEach(sids, delegate(int sid) { UserProfile.Instance.PersistentData.ApplicationSIDs.Add(sid); });
            return guids;
        }

        #region ISelection

        /// <summary>
        /// These ISelection members act on whichever grid is active, so a selection command affects
        /// only the visible tab.
        /// </summary>
        public void SelectAll()
        {
            this.currentGrid.SelectAll();
        }

        public void DeselectAll()
        {
            this.currentGrid.DeselectAll();
        }

        public void InvertSelection()
        {
            this.currentGrid.InvertSelection();
        }

        public void MarkSelection()
        {
            this.currentGrid.MarkSelection();
        }

        public void UnmarkSelection()
        {
            this.currentGrid.UnmarkSelection();
        }

        public void InvertMarked(bool fullSwitch)
        {
            this.currentGrid.InvertMarked(fullSwitch);
        }

        /// <summary>
        /// Routed through the Delete button so marked deletion takes the same path as a click,
        /// including the button state refresh.
        /// </summary>
        public void DeleteMarked()
        {
            btnDelete.PerformClick();
        }

        public event SelectionChangedHandler SelectionChanged;

        #endregion

        /// <summary>
        /// Grid add and drop events are wired here, and the first SetButtonStates gives the toolbar
        /// its initial state once the view loads.
        /// </summary>
        private void ImportWebApplications_Load(object sender, EventArgs e)
        {
            webImportGrid.ItemAdded += webImportGrid_ItemAdded;
            webPackageImportGrid.ItemAdded += webPackageImportGrid_ItemAdded;
            webImportGrid.ItemDropped += webImportGrid_ItemDropped;
            webPackageImportGrid.ItemDropped += webPackageImportGrid_ItemDropped;
            SetButtonStates();
        }

        #region Drag and Drop
        /// <summary>
        /// Drop on the package grid. If any dropped path contains '.csv', the drop is treated as
        /// import lists: the first list that loads with SUCCESS fills the package grid and the loop
        /// stops, a list reported INCOMPATIBLE switches to the capture tab and fills that grid
        /// instead, and any other status ends the handler. Otherwise the paths are loaded as
        /// package files. Exceptions are swallowed without a message.
        /// </summary>
        void webPackageImportGrid_ItemDropped(object sender, DragEventArgs dea)
        {
            if (dea.Data.GetDataPresent(DataFormats.FileDrop))
            {
                try
                {
                    var filePaths = (string[])dea.Data.GetData(DataFormats.FileDrop);

                    if(IsImportList(filePaths))
                    {
                        foreach(var filePath in filePaths)
                        {
                            var ial = new ImportApplicationList(ImportApplicationList.IMPORT_TYPE.WEB_PACKAGE);
                            ial.Initialise(filePath);
                            
                            if(ial.Status == ImportApplicationList.IMPORT_LIST_STATUS.INCOMPATIBLE)
                            {
                                // The tab must change first: that fires
                                // tabMain_SelectedIndexChanged, which repoints currentGrid, and
                                // the loader adds rows to currentGrid.
                                tabMain.SelectedIndex = (int)WEB_IMPORT_TABS.WEB_CAPTURE;
                                LoadCaptureGridWithImportList(ial);
                                return;
                            }
                            if(ial.Status != ImportApplicationList.IMPORT_LIST_STATUS.SUCCESS)
                                return;

                            LoadPackageGridWithImportList(ial);
                            break;
                        }
                        return;
                    }
                    LoadPackageGridWithFiles(filePaths);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Same scheme for the capture grid, with INCOMPATIBLE lists going to the package tab;
        /// drops that are not lists go to the grid's own LoadData, and any exception is reported as
        /// a data file in the wrong format.
        /// </summary>
        void webImportGrid_ItemDropped(object sender, DragEventArgs dea)
        {
            if (dea.Data.GetDataPresent(DataFormats.FileDrop))
            {
                try
                {
                    var filePaths = (string[]) dea.Data.GetData(DataFormats.FileDrop);

                    if (IsImportList(filePaths))
                    {
                        foreach(string filePath in filePaths)
                        {
                            var ial = new ImportApplicationList(ImportApplicationList.IMPORT_TYPE.WEB_CAPTURE);
                            ial.Initialise(filePath);

                            if (ial.Status == ImportApplicationList.IMPORT_LIST_STATUS.INCOMPATIBLE)
                            {
                                // Set before loading for the same reason:
                                // LoadPackageGridWithImportList adds to currentGrid.
                                tabMain.SelectedIndex = (int) WEB_IMPORT_TABS.WEB_PACKAGE;
                                LoadPackageGridWithImportList(ial);
                                return;
                            }
                            if (ial.Status != ImportApplicationList.IMPORT_LIST_STATUS.SUCCESS)
                                return;
                            LoadCaptureGridWithImportList(ial);
                            break;
                        }
                        return;
                    }
                    webImportGrid.LoadData(filePaths);
                }
                catch (Exception)
                {
                    var messageBox = new ThemedMessageBox("Error", "Load Data", "The data file is in incorrect format.");
                    messageBox.ShowDialog();
                }
            }
        }
        #endregion

        /// <summary>
        /// Both grids refresh the toolbar after a row is added, so Delete and Import become
        /// available with the first row.
        /// </summary>
        void webImportGrid_ItemAdded()
        {
            SetButtonStates();
        }

        void webPackageImportGrid_ItemAdded()
        {
            SetButtonStates();
        }

        /// <summary>
        /// Treats any path without an extension as a folder, so an extensionless file such as
        /// README is skipped as well.
        /// </summary>
        private bool IsFolder(string path)
        {
            return String.IsNullOrEmpty(Path.GetExtension(path));
        }

        /// <summary>
        /// True as soon as any path contains '.csv' anywhere, case-insensitively, so 'List.CSV' and
        /// 'a.csv.bak' both count, and a single match makes the whole drop an import-list drop.
        /// </summary>
        private bool IsImportList(IEnumerable<string> filePaths)
        {
            bool isImportList = false;
            foreach(var filePath in filePaths)
            {
                if (filePath.ToLower().Contains(".csv"))
                {
                    isImportList = true;
                    break;
                }
            }
            return isImportList;
        }

        /// <summary>
        /// Duplicate URLs are always checked against the capture grid, even when rows are added to
        /// currentGrid.
        /// </summary>
        private bool IsURLAdded(string URL)
        {
            return webImportGrid.IsURLAdded(URL);
        }

        /// <summary>
        /// The active grid is chosen by whether the tab title contains WEB_CAPTURE_TAB_TITLE; any
        /// other tab maps to the package grid.
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            currentGrid = tabMain.SelectedTab.Text.Contains(WEB_CAPTURE_TAB_TITLE) ? webImportGrid : webPackageImportGrid;
            SetButtonStates();
        }
        
        /// <summary>
        /// Duplicate check by full path against the package grid.
        /// </summary>
        private bool IsFileAdded(string fullName)
        {
            return webPackageImportGrid.IsFileAdded(fullName);
        }


        /// <summary>
        /// Choose some applications from your File System on your local computer to load as packages.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Dialog fields are prefilled from the persisted profile and written back only on OK.
            // Files are added after the dialog closes; on cancel the list is empty and the loading
            // popup only opens and closes.
            var siaAI = new SearchForApplicationsDialog();
            siaAI.cbFilname.Text = UserProfile.Instance.PersistentData.ImportSearchFilters;
            siaAI.tbDirectory.Text = UserProfile.Instance.PersistentData.ImportSearchFolder;
            siaAI.chkNonMsi.Checked = UserProfile.Instance.PersistentData.ImportChkNonMsi;
            siaAI.chkMSI.Checked = UserProfile.Instance.PersistentData.ImportChkMsi;

            var foundFiles = new List<FileInfoEx>();
            if (siaAI.ShowDialog() == DialogResult.OK)
            {
                UserProfile.Instance.PersistentData.ImportSearchFilters = siaAI.cbFilname.Text;
                UserProfile.Instance.PersistentData.ImportSearchFolder = siaAI.tbDirectory.Text;

                UserProfile.Instance.PersistentData.ImportChkMsi = siaAI.chkMSI.Checked;
                UserProfile.Instance.PersistentData.ImportChkNonMsi = siaAI.chkNonMsi.Checked;
                foreach (var siInfo in siaAI.FoundFiles)
                {
                    foundFiles.Add(new FileInfoEx(siInfo));
                }
            }

            TimedMessagePopup tmpStatus = null;

            var DefaultCursor = Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            try
            {
                // MSIDisplay is switched on before rows are added; files already in the package
                // grid by full path are skipped, and any exception stops the loop silently while
                // the finally block still closes the popup and restores the cursor.
                currentGrid.MSIDisplay = true;
                tmpStatus = new TimedMessagePopup(CommonResources.Loading_files_, CommonResources.The_files_are_being_loaded_to_the_import_screen__Please_wait, 0);
                foreach (var siInfo in foundFiles)
                {
                    if (!IsFileAdded(siInfo.File.FullName))
                        currentGrid.AddRow(siInfo);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                tmpStatus.Closer();
                this.Cursor = DefaultCursor;
            }

        }

        /// <summary>
        /// Load more MSI Packages.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Multi-select file dialog; the chosen paths go through the same folder filter and
            // duplicate check as dropped files.
            var dlgOpenFile = new OpenFileDialog { Multiselect = true};
            if (dlgOpenFile.ShowDialog() == DialogResult.OK)
            {
                LoadPackageGridWithFiles(dlgOpenFile.FileNames);
            }            
        }

        /// <summary>
        /// Load list from an import list?
        /// </summary>
        private void btnImportList_Click(object sender, EventArgs e)
        {
            // The list type follows the active tab. An INCOMPATIBLE list is loaded into the other
            // tab, which is selected first so currentGrid points at it; a SUCCESS list fills the
            // active grid; any other status loads nothing. Errors are swallowed, and the popup and
            // cursor are restored in finally.
            var importType = currentGrid == webImportGrid ? ImportApplicationList.IMPORT_TYPE.WEB_CAPTURE : ImportApplicationList.IMPORT_TYPE.WEB_PACKAGE;
            var ial = new ImportApplicationList(importType);

            if (ial.ShowDialog() == DialogResult.OK)
            {
                var DefaultCursor = Cursor;
                Cursor = Cursors.WaitCursor;
                var tmpStatus = new TimedMessagePopup(CommonResources.Loading_files_, CommonResources.The_files_are_being_loaded_to_the_import_screen__Please_wait, 0);

                try
                {
                    if (ial.Status == ImportApplicationList.IMPORT_LIST_STATUS.INCOMPATIBLE)
                    {
                        if (currentGrid == webImportGrid)
                        {
                            tabMain.SelectedIndex = (int) WEB_IMPORT_TABS.WEB_PACKAGE;
                            LoadPackageGridWithImportList(ial);
                        }
                        else
                        {
                            tabMain.SelectedIndex = (int) WEB_IMPORT_TABS.WEB_CAPTURE;
                            LoadCaptureGridWithImportList(ial);
                        }

                    }
                    else if (ial.Status == ImportApplicationList.IMPORT_LIST_STATUS.SUCCESS)
                    {
                        if (currentGrid == webImportGrid)
                        {
                            LoadCaptureGridWithImportList(ial);
                        }
                        else
                        {
                            LoadPackageGridWithImportList(ial);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    tmpStatus.Closer();
                    Cursor = DefaultCursor;
                }
            }
        }

        private IEnumerable<ProcessingFile> GetWebImportListFiles(ImportApplicationList ial)
        {
            return ial.WebImportData;
        }

        /// <summary>
        /// Adds the list's web entries to currentGrid, skipping URLs already in the capture grid;
        /// on failure it writes an error entry to the Windows event log instead of showing a
        /// message.
        /// </summary>
        private void LoadCaptureGridWithImportList(ImportApplicationList ial)
        {
            try
            {
                var files = GetWebImportListFiles(ial);

                foreach (var file in files)
                {
                    if (!IsURLAdded(file.WebAppData.url))
                        currentGrid.AddRow(file);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.EventLog.WriteEntry("BriveTor",
                "Could not load Web Capture grid with Import List.  Error: " + ex.Message, EventLogEntryType.Error);
            }
        }

        /// <summary>
        /// The list resolves its files with the group selection control passed in; a null result
        /// adds nothing, and paths already in the package grid are skipped.
        /// </summary>
        private void LoadPackageGridWithImportList(ImportApplicationList ial)
        {
            var fileInfos = ial.GetImportListFiles(groupSelectionControl1);

            currentGrid.MSIDisplay = true;
            if (fileInfos != null)
            {
                foreach (var siInfo in fileInfos)
                {
                    if (!IsFileAdded(siInfo.File.FullName))
                        currentGrid.AddRow(siInfo);
                }
            }
        }

        /// <summary>
        /// Keeps only paths with an extension, wraps them as FileInfoEx, and adds those not already
        /// in the package grid while a wait cursor and loading popup are shown.
        /// </summary>
        private void LoadPackageGridWithFiles(IEnumerable<string> filePaths)
        {
            var fileInfoExs = new List<FileInfoEx>();
            foreach (var path in filePaths)
            {
                if (!IsFolder(path))
                {
                    fileInfoExs.Add(new FileInfoEx(new FileInfo(path)));
                }
            }

            var DefaultCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            currentGrid.MSIDisplay = true;
            var tmpStatus = new TimedMessagePopup(CommonResources.Loading_files_, CommonResources.The_files_are_being_loaded_to_the_import_screen__Please_wait, 0);
            foreach (var siInfo in fileInfoExs)
            {
                if (!IsFileAdded(siInfo.File.FullName))
                    currentGrid.AddRow(siInfo);
            }
            tmpStatus.Closer();
            Cursor = DefaultCursor;
        }

        #region Helpers
        /// <summary>
        /// Opens a folder browser starting at the text box's path and writes the choice back; the
        /// returned text is unchanged when the user cancels.
        /// </summary>
        public static string SelectFolder(TextBox txtFile)
        {
            var folderBrowserDialog = new FolderBrowserDialog { SelectedPath = txtFile.Text, ShowNewFolderButton = true};

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                txtFile.Text = folderBrowserDialog.SelectedPath;
            }
            return txtFile.Text;
        }
        #endregion

        /// <summary>
        /// Casts the parent form, so the settings buttons work only while this view is hosted in an
        /// ASMParent.
        /// </summary>
        private ASMParent ASMParent
        {
            get { return (ASMParent)ParentForm; }
        }

        #region Settings Click

        /// <summary>
        /// Both cog buttons, one on each tab's toolbar, open the same WebImport settings page.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            ASMParent.ShowSettings(SettingsContext.WebImport);
        }

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            ASMParent.ShowSettings(SettingsContext.WebImport);
        }
        #endregion

        /// <summary>
        /// Each option asks the active grid to check the rows whose progress colour is in the given
        /// list.
        /// </summary>
        private void tsbSucessfull_Click(object sender, EventArgs e)
        {
            var progressColors = new List<ProgressColourModes>{ProgressColourModes.Success};
            currentGrid.CheckSelected(progressColors);
        }

        private void tsbWarnings_Click(object sender, EventArgs e)
        {
            var progressColors = new List<ProgressColourModes> { ProgressColourModes.Warning };
            currentGrid.CheckSelected(progressColors);
        }

        private void tsbFailed_Click(object sender, EventArgs e)
        {
            // The failed option checks rows with warnings as well as errors.
            var progressColors = new List<ProgressColourModes> { ProgressColourModes.Error, ProgressColourModes.Warning };
            currentGrid.CheckSelected(progressColors);

        }

        #region Windows Form Designer generated code

        private IContainer components;
        private Panel panel8;
        private GroupSelectionControl groupSelectionControl1;
        private Label label7;
        private TabControl tabMain;
        private TabPage tabWebCaptureImport;
        private TabPage tabWebPackageImport;
        /// <summary>
        /// webPackageImportGrid is the package grid and webImportGrid the capture grid; both are
        /// the same control type, and currentGrid points at one of them.
        /// </summary>
        private WebImportGrid webPackageImportGrid;
        private WebImportGrid webImportGrid;
        private Label label3;
        private NumericUpDown numericUpDown1;
        private CheckBox checkBox1;
        private CheckBox checkBox2;
        private Label label4;
        private Panel pnlMain;
        private ToolTip toolTip1;
        private GALNORIOToolStrip galnorioToolStrip1;
        private ToolStripButton toolStripButton1;
        private GALNORIOToolStrip galnorioToolStrip2;
        /// <summary>
        /// Despite its name, this button opens the settings page; the manual-mode flag comes from
        /// cbUseManual.
        /// </summary>
        private ToolStripButton useManual;
        private GALNORIOToolStrip galnorioToolStrip3;
        private ToolStripButton btnAddSite;
        private ToolStripButton btnSelect;
        private ToolStripButton btnBrowse;
        private ToolStripButton btnSearch;
        private ToolStripButton btnImportList;
        private ToolStripButton btnDelete;
        private ToolStripButton btnWizardGoToAnalyse;
        private ToolStripButton btnImport;
        private ToolStripButton btnCancel;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripDropDownButton tsbSelect;
        private ToolStripMenuItem tsbFailed;
        private ToolStripMenuItem tsbWarnings;
        private ToolStripMenuItem tsbSucessfull;
        /// <summary>
        /// Its inner checkbox is read when an import starts and becomes the --manual switch for the
        /// crawler.
        /// </summary>
        private ToolStripCheckedBox cbUseManual;

        /// <summary>
        /// Standard designer dispose: components holds the tooltip created with it, and the base
        /// class disposes the rest of the control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The order in which the two tab pages are added fixes the indexes in
        /// WEB_IMPORT_TABS, the Click handlers wired here are the entry points for the button
        /// methods above, and both grids start with MSIDisplay off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ImportWebApplications));
            this.cbUseManual = new ToolStripCheckedBox();
            this.panel8 = new Panel();
            this.groupSelectionControl1 = new GroupSelectionControl();
            this.label7 = new Label();
            this.tabMain = new TabControl();
            this.tabWebCaptureImport = new TabPage();
            this.webImportGrid = new WebImportGrid();
            this.galnorioToolStrip2 = new GALNORIOToolStrip();
            this.useManual = new ToolStripButton();
            this.tabWebPackageImport = new TabPage();
            this.webPackageImportGrid = new WebImportGrid();
            this.galnorioToolStrip1 = new GALNORIOToolStrip();
            this.toolStripButton1 = new ToolStripButton();
            this.label3 = new Label();
            this.numericUpDown1 = new NumericUpDown();
            this.checkBox1 = new CheckBox();
            this.checkBox2 = new CheckBox();
            this.label4 = new Label();
            this.pnlMain = new Panel();
            this.toolTip1 = new ToolTip(this.components);
            this.galnorioToolStrip3 = new GALNORIOToolStrip();
            this.btnAddSite = new ToolStripButton();
            this.btnSelect = new ToolStripButton();
            this.btnBrowse = new ToolStripButton();
            this.btnSearch = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tsbSelect = new ToolStripDropDownButton();
            this.tsbFailed = new ToolStripMenuItem();
            this.tsbWarnings = new ToolStripMenuItem();
            this.tsbSucessfull = new ToolStripMenuItem();
            this.btnImportList = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.btnDelete = new ToolStripButton();
            this.btnWizardGoToAnalyse = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnImport = new ToolStripButton();
            this.btnCancel = new ToolStripButton();
            this.panel8.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabWebCaptureImport.SuspendLayout();
            this.galnorioToolStrip2.SuspendLayout();
            this.tabWebPackageImport.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            ((ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.galnorioToolStrip3.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbUseManual
            // 
            resources.ApplyResources(this.cbUseManual, "cbUseManual");
            resources.ApplyResources(this.cbUseManual.MyCheckBox, "cbUseManual");
            this.cbUseManual.MyCheckBox.Name = "cbUseManual";
            this.toolTip1.SetToolTip(this.cbUseManual.MyCheckBox, resources.GetString("cbUseManual.ToolTip"));
            this.cbUseManual.Name = "cbUseManual";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.BackColor = System.Drawing.Color.Transparent;
            this.panel8.Controls.Add(this.groupSelectionControl1);
            this.panel8.Controls.Add(this.label7);
            this.panel8.Name = "panel8";
            this.toolTip1.SetToolTip(this.panel8, resources.GetString("panel8.ToolTip"));
            // 
            // groupSelectionControl1
            // 
            resources.ApplyResources(this.groupSelectionControl1, "groupSelectionControl1");
            this.groupSelectionControl1.BackColor = System.Drawing.Color.Transparent;
            this.groupSelectionControl1.Name = "groupSelectionControl1";
            this.groupSelectionControl1.SelectedGroupIDs = (List<int>)resources.GetObject("groupSelectionControl1.SelectedGroupIDs");
            this.groupSelectionControl1.SelectedText = "All Apps Selected";
            this.toolTip1.SetToolTip(this.groupSelectionControl1, resources.GetString("groupSelectionControl1.ToolTip"));
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Name = "label7";
            this.toolTip1.SetToolTip(this.label7, resources.GetString("label7.ToolTip"));
            // 
            // tabMain
            // 
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Controls.Add(this.tabWebCaptureImport);
            this.tabMain.Controls.Add(this.tabWebPackageImport);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.toolTip1.SetToolTip(this.tabMain, resources.GetString("tabMain.ToolTip"));
            this.tabMain.SelectedIndexChanged += new EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // tabWebCaptureImport
            // 
            resources.ApplyResources(this.tabWebCaptureImport, "tabWebCaptureImport");
            this.tabWebCaptureImport.Controls.Add(this.webImportGrid);
            this.tabWebCaptureImport.Controls.Add(this.galnorioToolStrip2);
            this.tabWebCaptureImport.Name = "tabWebCaptureImport";
            this.toolTip1.SetToolTip(this.tabWebCaptureImport, resources.GetString("tabWebCaptureImport.ToolTip"));
            this.tabWebCaptureImport.UseVisualStyleBackColor = true;
            // 
            // webImportGrid
            // 
            resources.ApplyResources(this.webImportGrid, "webImportGrid");
            this.webImportGrid.MSIDisplay = false;
            this.webImportGrid.Name = "webImportGrid";
            this.toolTip1.SetToolTip(this.webImportGrid, resources.GetString("webImportGrid.ToolTip"));
            // 
            // galnorioToolStrip2
            // 
            resources.ApplyResources(this.galnorioToolStrip2, "galnorioToolStrip2");
            this.galnorioToolStrip2.Items.AddRange(new ToolStripItem[] {
            this.useManual,
            this.cbUseManual});
            this.galnorioToolStrip2.Name = "galnorioToolStrip2";
            this.toolTip1.SetToolTip(this.galnorioToolStrip2, resources.GetString("galnorioToolStrip2.ToolTip"));
            // 
            // useManual
            // 
            resources.ApplyResources(this.useManual, "useManual");
            this.useManual.Alignment = ToolStripItemAlignment.Right;
            this.useManual.Image = Images.cog;
            this.useManual.Name = "useManual";
            this.useManual.Click += new EventHandler(this.toolStripButton3_Click);
            // 
            // tabWebPackageImport
            // 
            resources.ApplyResources(this.tabWebPackageImport, "tabWebPackageImport");
            this.tabWebPackageImport.Controls.Add(this.webPackageImportGrid);
            this.tabWebPackageImport.Controls.Add(this.galnorioToolStrip1);
            this.tabWebPackageImport.Name = "tabWebPackageImport";
            this.toolTip1.SetToolTip(this.tabWebPackageImport, resources.GetString("tabWebPackageImport.ToolTip"));
            this.tabWebPackageImport.UseVisualStyleBackColor = true;
            // 
            // webPackageImportGrid
            // 
            resources.ApplyResources(this.webPackageImportGrid, "webPackageImportGrid");
            this.webPackageImportGrid.MSIDisplay = false;
            this.webPackageImportGrid.Name = "webPackageImportGrid";
            this.toolTip1.SetToolTip(this.webPackageImportGrid, resources.GetString("webPackageImportGrid.ToolTip"));
            // 
            // galnorioToolStrip1
            // 
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripButton1});
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            this.toolTip1.SetToolTip(this.galnorioToolStrip1, resources.GetString("galnorioToolStrip1.ToolTip"));
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripButton1.Image = Images.cog;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.toolTip1.SetToolTip(this.label3, resources.GetString("label3.ToolTip"));
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
            this.numericUpDown1.Name = "numericUpDown1";
            this.toolTip1.SetToolTip(this.numericUpDown1, resources.GetString("numericUpDown1.ToolTip"));
            this.numericUpDown1.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.toolTip1.SetToolTip(this.checkBox1, resources.GetString("checkBox1.ToolTip"));
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = CheckState.Checked;
            this.checkBox2.Name = "checkBox2";
            this.toolTip1.SetToolTip(this.checkBox2, resources.GetString("checkBox2.ToolTip"));
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.toolTip1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.BackColor = System.Drawing.Color.White;
            this.pnlMain.Controls.Add(this.tabMain);
            this.pnlMain.Name = "pnlMain";
            this.toolTip1.SetToolTip(this.pnlMain, resources.GetString("pnlMain.ToolTip"));
            // 
            // galnorioToolStrip3
            // 
            resources.ApplyResources(this.galnorioToolStrip3, "galnorioToolStrip3");
            this.galnorioToolStrip3.Items.AddRange(new ToolStripItem[] {
            this.btnAddSite,
            this.btnSelect,
            this.btnBrowse,
            this.btnSearch,
            this.toolStripSeparator2,
            this.tsbSelect,
            this.btnImportList,
            this.toolStripSeparator3,
            this.btnDelete,
            this.btnWizardGoToAnalyse,
            this.toolStripSeparator1,
            this.btnImport,
            this.btnCancel});
            this.galnorioToolStrip3.Name = "galnorioToolStrip3";
            this.toolTip1.SetToolTip(this.galnorioToolStrip3, resources.GetString("galnorioToolStrip3.ToolTip"));
            // 
            // btnAddSite
            // 
            resources.ApplyResources(this.btnAddSite, "btnAddSite");
            this.btnAddSite.Image = Images.add;
            this.btnAddSite.Name = "btnAddSite";
            this.btnAddSite.Click += new EventHandler(this.btnAddSite_Click);
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Image = Images.browse;
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Click += new EventHandler(this.btnSelect_Click);
            // 
            // btnBrowse
            // 
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.Image = Images.browse;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            // 
            // btnSearch
            // 
            resources.ApplyResources(this.btnSearch, "btnSearch");
            this.btnSearch.Image = Images.search;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // tsbSelect
            // 
            resources.ApplyResources(this.tsbSelect, "tsbSelect");
            this.tsbSelect.DropDownItems.AddRange(new ToolStripItem[] {
            this.tsbFailed,
            this.tsbWarnings,
            this.tsbSucessfull});
            this.tsbSelect.Name = "tsbSelect";
            // 
            // tsbFailed
            // 
            resources.ApplyResources(this.tsbFailed, "tsbFailed");
            this.tsbFailed.Name = "tsbFailed";
            this.tsbFailed.Click += new EventHandler(this.tsbFailed_Click);
            // 
            // tsbWarnings
            // 
            resources.ApplyResources(this.tsbWarnings, "tsbWarnings");
            this.tsbWarnings.Name = "tsbWarnings";
            this.tsbWarnings.Click += new EventHandler(this.tsbWarnings_Click);
            // 
            // tsbSucessfull
            // 
            resources.ApplyResources(this.tsbSucessfull, "tsbSucessfull");
            this.tsbSucessfull.Name = "tsbSucessfull";
            this.tsbSucessfull.Click += new EventHandler(this.tsbSucessfull_Click);
            // 
            // btnImportList
            // 
            resources.ApplyResources(this.btnImportList, "btnImportList");
            this.btnImportList.Image = Images.import;
            this.btnImportList.Name = "btnImportList";
            this.btnImportList.Click += new EventHandler(this.btnImportList_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Image = Images.delete;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnWizardGoToAnalyse
            // 
            resources.ApplyResources(this.btnWizardGoToAnalyse, "btnWizardGoToAnalyse");
            this.btnWizardGoToAnalyse.Alignment = ToolStripItemAlignment.Right;
            this.btnWizardGoToAnalyse.Image = Images.next;
            this.btnWizardGoToAnalyse.Name = "btnWizardGoToAnalyse";
            this.btnWizardGoToAnalyse.Click += new EventHandler(this.btnWizardGoToAnalyse_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Alignment = ToolStripItemAlignment.Right;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Alignment = ToolStripItemAlignment.Right;
            this.btnImport.Image = Images.import;
            this.btnImport.Name = "btnImport";
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Alignment = ToolStripItemAlignment.Right;
            this.btnCancel.Image = Images.stop;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ImportWebApplications
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.galnorioToolStrip3);
            this.Name = "ImportWebApplications";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new EventHandler(this.ImportWebApplications_Load);
            this.panel8.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabWebCaptureImport.ResumeLayout(false);
            this.tabWebCaptureImport.PerformLayout();
            this.galnorioToolStrip2.ResumeLayout(false);
            this.galnorioToolStrip2.PerformLayout();
            this.tabWebPackageImport.ResumeLayout(false);
            this.tabWebPackageImport.PerformLayout();
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            ((ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.galnorioToolStrip3.ResumeLayout(false);
            this.galnorioToolStrip3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
