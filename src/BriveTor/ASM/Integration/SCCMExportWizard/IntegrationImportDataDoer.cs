/*
 * Runs one import chosen by the shared wizard data. SCCM and Active Directory data are streamed
 * through a Writer into a SegmentedGZipStream over a temporary file. That file is rewound and
 * handed, with the UploadProgress and ImportProgress callbacks, to the OnUploadExtractedData
 * delegate when one is set; for AD this happens only in Embedded mode. Indirect passes an existing
 * file instead. In External mode the temporary file survives and is moved to ExternalModeSaveFile;
 * otherwise it is opened DeleteOnClose. All progress leaves through ProgressCallback, prefixed
 * with text the progress page uses to choose a display row.
 */
using System;
using BriveTor.ASM.Common.WizardFramework.Interfaces;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common;
using System.Xml;
using BriveTor.ASM.Integration.ExportTool;
using System.IO;

using BriveTor.ASM.Integration.Ads;
using BriveTor.ASM.Common.GenericData;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// The progress page assigns ProgressCallback and then calls Run on a background thread, so
    /// every method here runs off the UI thread.
    /// </summary>
    public sealed class IntegrationImportDataDoer : IDataDoer
    {
        /// <summary>
        /// Shared wizard state, read for mode, source, credentials, paths and the upload delegate;
        /// no member of it is assigned in this class.
        /// </summary>
        private IntegrationImportGlobalData _globalconfig;
        /// <summary>
        /// Holds the AD temporary file stream only while ExportADData's using block runs, and it is
        /// disposed at the end of that block.
        /// </summary>
        private FileStream _adfilestream;

        /// <summary>
        /// Receives (percent, message) for each progress report; messages begin "Extracting AD
        /// data", "Transfer data" or "Load data", or come from the SCCM collector.
        /// ads_collector_Callback and ImportProgress invoke it directly, so it is expected to be
        /// assigned before Run.
        /// </summary>
        public Collector.ProgressCallback ProgressCallback { private get; set; }

        /// <summary>
        /// Replaced by a new unsignaled event on each RunAD and handed to the AD collector through
        /// CancelEvent.
        /// </summary>
        System.Threading.ManualResetEvent _cancel_event = null;
        private System.Threading.ManualResetEvent CancelEvent
        {
            get
            {
                return _cancel_event;
            }
        }
         
        /// <summary>
        /// Keeps the reference rather than copying values, so settings that wizard pages change on
        /// the same object later are seen when Run executes.
        /// </summary>
        public IntegrationImportDataDoer(IntegrationImportGlobalData globalconfig)
        {
            _globalconfig = globalconfig;  
        }

        public bool ValidateData()
        {
            throw new NotImplementedException();
        }

        public bool PreRun()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Extracts SCCM data with the configured Collector and uploads it under the key
        /// "SCCM/&lt;site&gt;". A CancelException still closes the writer, but it skips both the
        /// upload and the External-mode move. Other exceptions propagate to the caller.
        /// </summary>
        public void RunSCCM()
        {
            Collector col = _globalconfig.Collector;

            // The name comes from a new GUID, and FileMode.CreateNew below throws rather than
            // overwriting if that name already exists.
            string _tempFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            FileOptions fileoptions;
            bool cancelled = false;

            // External mode keeps the file after it is closed so it can be moved to the user's
            // chosen path; any other mode deletes it when the stream is disposed.
            if (_globalconfig.Wizardmode == WizardMode.External)
            {
                fileoptions = FileOptions.None;
            }
            else
            {
                fileoptions = FileOptions.DeleteOnClose;
            }

            using (FileStream _extractingfilestream = new FileStream(_tempFileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None, 4096, fileoptions))
            using (SegmentedGZipStream szip = new SegmentedGZipStream(_extractingfilestream, System.IO.Compression.CompressionMode.Compress))
            {
                try
                {
                    Writer writer = null;
                    try
                    {
                        // The Writer receives the compressing stream, the source label "SCCM", the
                        // site and the target version as text.
                        writer = new Writer(szip, "SCCM", col.Site, col.TargetVersion.ToString());
                        
                        // Subscribes the same delegate the page supplied, so the collector's own
                        // messages reach the SCCM progress rows.
                        if (ProgressCallback != null)
                        {
                            col.Callback += this.ProgressCallback;
                        }

                        col.DiscoverDependentMembers();
                        col.MarkSelectedItems();        // Mark any items in the Export Tool GUI that the user has selected.

                        // Collection writes records through writer and also returns collector
                        // state as an XmlDocument. In External mode that document is saved as
                        // ADConfigMgrState.xml in the current directory, replacing any earlier
                        // copy.
                        XmlDocument doc = col.CollectAndGetStateData(writer);
                       
                        if (_globalconfig.Wizardmode == WizardMode.External)
                        {
                            doc.Save(System.IO.Path.Combine(Environment.CurrentDirectory, "ADConfigMgrState.xml"));
                        }
                    }
                    catch (CancelException)
                    {
                        cancelled = true;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        // Closing the writer in finally means a cancelled or failed collection
                        // still releases it before the stream is rewound below.
                        if (writer != null)
                        {
                            writer.Close();
                        }
                    }

                }
                finally
                {
                    try
                    {
                        // Rewinds so the upload delegate reads from offset 0. This still runs
                        // inside the using blocks, so a DeleteOnClose file exists while it is
                        // being read.
                        _extractingfilestream.Seek(0, SeekOrigin.Begin);
                        if (!cancelled && _globalconfig.OnUploadExtractedData != null)
                        {
                            _globalconfig.OnUploadExtractedData("SCCM" + "/" + col.Site, _extractingfilestream, new IntegrationImportWizardEx.UploadProgressCallback(UploadProgress), new IntegrationImportWizardEx.ImportProgressCallback(ImportProgress));
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                
            }

            // By now the using blocks have closed the file, so File.Move can take it. An existing
            // target is deleted first because File.Move does not overwrite.
            if (!cancelled && _globalconfig.Wizardmode == WizardMode.External)
            {
                if (File.Exists(_globalconfig.ExternalModeSaveFile))
                {
                    File.Delete(_globalconfig.ExternalModeSaveFile);
                }

                File.Move(_tempFileName, _globalconfig.ExternalModeSaveFile);
            }
        }


        /// <summary>
        /// Each AD run starts with a fresh, unsignaled cancel event before collection begins.
        /// </summary>
        public void RunAD()
        {
            _cancel_event = new System.Threading.ManualResetEvent(false);

            ExportADData();    
        }

        /// <summary>
        /// Opens the user's chosen file read-only with FileShare.None and uploads it under
        /// "Indirect/". No temporary file is made, and FileMode.Open throws if the file is missing.
        /// </summary>
        public void RunIndirect()
        {
            using (FileStream fs = new FileStream(_globalconfig.IndirectImportFileName, FileMode.Open, FileAccess.Read, FileShare.None, 4096, FileOptions.None))
            {
                if (_globalconfig.OnUploadExtractedData != null)
                {
                    _globalconfig.OnUploadExtractedData("Indirect" + "/", fs, new IntegrationImportWizardEx.UploadProgressCallback(UploadProgress), new IntegrationImportWizardEx.ImportProgressCallback(ImportProgress));
                }
            }
        }


        /// <summary>
        /// The three checks are independent, but ImportSource holds a single value, so at most one
        /// path runs and None runs nothing.
        /// </summary>
        public void Run()
        {
            if (_globalconfig.ImportSource == ImportSources.SCCM)
            {
                RunSCCM();
            }

            if (_globalconfig.ImportSource == ImportSources.AD)
            {
                RunAD();
            }

            if (_globalconfig.ImportSource == ImportSources.Indirect)
            {
                RunIndirect();
            } 
        }

        /// <summary>
        /// Collects AD data with the stored credentials into a compressed temporary file. Returns
        /// false when the collector raises Ads.CancelException, after the writer is closed and the
        /// streams are disposed. Returns true when collection finishes; other exceptions propagate.
        /// </summary>
        public bool ExportADData()
        {
            string domainController = this._globalconfig.ADDomainController;
            string username = this._globalconfig.ADUsername;
            string password = this._globalconfig.ADPassword;

            FileOptions fileoptions;

            if (_globalconfig.Wizardmode == WizardMode.External)
            {
                fileoptions = FileOptions.None;
            }
            else
            {
                fileoptions = FileOptions.DeleteOnClose;
            }

            
            string _tempFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".sgz");

            using (_adfilestream = new FileStream(_tempFileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.None, 4096, fileoptions))
            using (SegmentedGZipStream szip = new SegmentedGZipStream(_adfilestream, System.IO.Compression.CompressionMode.Compress))
            {
                // The collector receives the credentials, the cancel event and a TimeSpan of 30
                // minutes.
                using (Ads.Collector collector = new Ads.Collector(domainController, username, password, CancelEvent, new TimeSpan(0, 30, 0)))
                {
                    collector.Callback += new Ads.Collector.ProgressCallback(ads_collector_Callback);

                    Writer writer = null;
                    try
                    {
                        // Labels the data "ActiveDirectory" and names it by joining the NetBIOS
                        // and DNS domain names with "/".
                        writer = new Writer(szip, "ActiveDirectory", collector.NetbiosDomainName + "/" + collector.DomainName);
                   
                        // Null means no OU filter and the plain Collect overload runs. The global
                        // data starts with an empty dictionary, so null occurs only if a page
                        // assigns it.
                        if (_globalconfig.SelectedADOUs != null)
                        {
                            collector.Collect(writer, _globalconfig.SelectedADOUs);
                        }
                        else
                        {
                            collector.Collect(writer);
                        }
                    }
                    catch (Ads.CancelException)
                    {
                        return false;
                    }
                    finally
                    {
                        if (writer != null)
                        {
                            writer.Close();
                        }
                    }


                    _adfilestream.Seek(0, SeekOrigin.Begin);

                    // Unlike RunSCCM, this uploads only in Embedded mode; in External mode the
                    // file is only moved afterwards.
                    if (_globalconfig.Wizardmode == WizardMode.Embedded)
                    {
                        if (_globalconfig.OnUploadExtractedData != null)
                        {
                            _globalconfig.OnUploadExtractedData("ActiveDirectory" + "/" + collector.DomainName, _adfilestream, new IntegrationImportWizardEx.UploadProgressCallback(UploadProgress), new IntegrationImportWizardEx.ImportProgressCallback(ImportProgress));
                        }
                    }
                    
                }
            }

            if (_globalconfig.Wizardmode == WizardMode.External)
            {
                if (File.Exists(_globalconfig.ExternalModeSaveFile))
                {
                    File.Delete(_globalconfig.ExternalModeSaveFile);
                }

                File.Move(_tempFileName, _globalconfig.ExternalModeSaveFile);
            }

            return true;
        }

        /// <summary>
        /// Prefixes each AD action with "Extracting AD data:" so the progress page routes it to the
        /// AD row. The percent is passed through unchanged.
        /// </summary>
        private void ads_collector_Callback(int percent, string action)
        {
            this.ProgressCallback(percent, string.Format("Extracting AD data: {0}", action));
        }

        public string Message
        {
            get;
            set;
        }

        public string MessageDetails
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }


        public STATE State
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public int NumberOfTasks
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Turns upload status into "Transfer data: &lt;status&gt;" messages. The percent is sent
        /// divided by length in float, times 100, truncated by the int cast: 300 of 1200 bytes
        /// gives 25. Complete, Cancelled and Failed report 100, which stops the row's working
        /// indicator, and the last two append reason. Statuses not listed report nothing.
        /// </summary>
        public void UploadProgress(object obj, UploadStatus status, long sent, long length, string reason )
        {
            string message = string.Format("Transfer data: {0}", status.ToString());

            switch (status)
            {
                case UploadStatus.CalculatingHash:
                   
                       if (this.ProgressCallback != null)
                        {
                            this.ProgressCallback((int)((float)sent / (float)length * 100), message);
                        }
                        return;

                case UploadStatus.BeginningUpload:
                   
                      if (this.ProgressCallback != null)
                        {
                            this.ProgressCallback((int)((float)sent / (float)length * 100), message);
                        }
                       break;

                case UploadStatus.Uploading:
                   
                      if (this.ProgressCallback != null)
                        {
                            this.ProgressCallback((int)((float)sent / (float)length * 100), message);
                        }
                       break;

                case UploadStatus.EndingUpload:
                 
                      if (this.ProgressCallback != null)
                        {
                            this.ProgressCallback((int)((float)sent / (float)length * 100), message);
                        }
                  
                      break;

                case UploadStatus.Complete:
                  
                      if (this.ProgressCallback != null)
                        {
                            this.ProgressCallback(100, message);
                        }
                      break;

                case UploadStatus.Cancelled:

                    if (this.ProgressCallback != null)
                    {
                        this.ProgressCallback(100, string.Format("{0}: {1}", message, reason));
                    }
                    break;
                case UploadStatus.Failed:

                    if (this.ProgressCallback != null)
                    {
                        this.ProgressCallback(100, string.Format("{0}: {1}", message, reason));
                    }
                    break;

            }
        }


        /// <summary>
        /// COMPLETED and any unlisted status read "Complete". QUEUED and RUNNING report 0, so the
        /// Load row keeps its working indicator; every other status reports 100, which stops it.
        /// </summary>
        public void ImportProgress(object obj, Common.WebServices.StatusEnum status)
        {
            string message = "" ;
            switch (status)
            {
                case Common.WebServices.StatusEnum.QUEUED:
                    message = "Queued";
                    break;

                case Common.WebServices.StatusEnum.PAUSED:
                    message = "Paused";
                    break;

                case Common.WebServices.StatusEnum.RUNNING:
                    message = "Running";
                    break;

                case Common.WebServices.StatusEnum.CANCELLED:
                    message = "Canceled";
                    break;

                case Common.WebServices.StatusEnum.FAILED:
                    message = "Failed";
                    break;

                case Common.WebServices.StatusEnum.COMPLETED:
                default:
                    message = "Complete";
                    break;
            }

            int percent = 100;

            if (status == Common.WebServices.StatusEnum.QUEUED || status == Common.WebServices.StatusEnum.RUNNING)
            {
                percent = 0;
            }
           
            this.ProgressCallback(percent, string.Format("Load data: {0}", message));
        }

    }
}
