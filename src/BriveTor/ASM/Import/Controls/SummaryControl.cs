/*
 * A WinForms user control that shows running totals for an import split into MSI and non-MSI
 * files, with a progress bar, elapsed time and estimated remaining time. The caller calls
 * InitImportSummary with the two category counts, then StartTimer, then pushes counts through
 * UpdateImportSummary, and finally calls StopTimer. Counter labels are redrawn by RefreshItems,
 * which throttles repaints with a self-adjusting minimum interval and a WinForms timer that defers
 * skipped refreshes. Time labels are driven separately by a BackgroundWorker loop that posts
 * UpdateTimeControls to the UI thread about once per second. The end-time estimate is recomputed
 * only after the processed count has changed.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;

namespace BriveTor.ASM.Import.Controls
{

    //Class that implements the summary screen for the import processing console control
    //Shows the totals/numbers of different state from the packaging and analysis
    internal class SummaryControl : UserControl
    {

        #region Private members

        /// <summary>
        /// Milliseconds the background loop sleeps between posts of UpdateTimeControls.
        /// </summary>
        private const int TIMER_INTERVAL = 1000;
        /// <summary>
        /// These three feed the weighted average in RefreshItems: new interval = (old * 3 + last
        /// refresh duration * 5) / 4, in milliseconds, capped at 1000.
        /// </summary>
        private const int REFRESH_INTERVAL_MULTIPLIER = 5;
        private const int REFRESH_INTERVAL_MEMORY = 3;
        private const int REFRESH_INTERVAL_MAX = 1000;

        /// <summary>
        /// Reset values written by InitImportSummary; EstimatingTimeStr stays in the remaining-time
        /// label until a first end time has been estimated.
        /// </summary>
        private const string ZeroStr = "0";
        private const string ZeroTimeStr = "00:00:00";
        private const string EstimatingTimeStr = "Estimating...";

        /// <summary>
        /// DateTime.MinValue means "not set"; UpdateTimeControls leaves the remaining-time label
        /// alone while the estimated end still equals it.
        /// </summary>
        private DateTime _startTime = DateTime.MinValue;
        private DateTime _estimatedEnd = DateTime.MinValue;
        /// <summary>
        /// Raised by the TotalProcessedCount setter when the count changes, and cleared once
        /// UpdateTimeControls has computed a new estimate.
        /// </summary>
        private bool _endTimeRecalculationNeeded;

        private int _processedFiles;
        private int _msiProcessed;
        private int _nonMsiProcessed;
        private int _totalFiles;
        private int _msiCount;
        private int _nonMsiCount;
        private int _successFiles;
        private int _msiFailureFiles;
        private int _nonMsiFailureFiles;
        private int _msiSucessFiles;
        private int _nonMsiSucessFiles;
        private int _totalWarnings;
        private string _fileName;
        private string _importStatus;

        /// <summary>
        /// A worker thread that loops until cancelled, not a timer object; it posts time-label
        /// updates to the UI thread.
        /// </summary>
        private BackgroundWorker _timer;
        /// <summary>
        /// Time of the last full counter refresh; its default of DateTime.MinValue lets the first
        /// RefreshItems call pass the throttle.
        /// </summary>
        private DateTime _previousRefresh;

        /// <summary>
        /// Current minimum gap between counter refreshes in milliseconds; it starts at 20 and is
        /// recomputed after each refresh.
        /// </summary>
        private int _min_refresh_interval = 20;

        /// <summary>
        /// Schedules a deferred RefreshItems call when updates arrive faster than
        /// _min_refresh_interval.
        /// </summary>
        private System.Windows.Forms.Timer _refreshTimer = new System.Windows.Forms.Timer();

        private IContainer components;
        private Label lblTitle;
        private Panel pnlContainer;
        private Panel pnlTable;
        private TableLayoutPanel tblSummary;
        private Label totalTxt;
        private Label totalImportLbl;
        private Label totalDirectImportLbl;
        private Label directTxt;
        private Label importedDirectTxt;
        private Label directFailedLbl;
        private Label directImportFailedTxt;
        private Label directSuccessfullLbl;
        private Label importFailedLbl;
        private Label importFailedTxt;
        private Label importedCaptureTxt;
        private Label elapsedTimeLbl;
        private Label importedTxt;
        private Label importSuccessfullLbl;
        private Label captureTxt;
        private ProgressBar progressBar;
        private Label importedCaptureFailedTxt;
        private Label remainingTxt;
        private Label elapsedTimeTxt;
        private Label remainingTimeLbl;
        private Label generalTxt;
        private Label totalCaptureLbl;
        private Label captureSuccessfullLbl;
        private Label captureFailedLbl;

        private int MsiSucessFiles
        {
            get
            {
                return _msiSucessFiles;
            }
            set
            {
                _msiSucessFiles = value;
            }
        }
        private int NonMsiSuccessFiles
        {
            get
            {
                return _nonMsiSucessFiles;
            }
            set
            {
                _nonMsiSucessFiles = value;
            }
        }

        private bool EndTimeRecalculationNeeded
        {
            get
            {
                return _endTimeRecalculationNeeded;
            }
            set
            {
                _endTimeRecalculationNeeded = value;
            }
        }

        private DateTime EstimatedEndTime
        {
            get
            {
                return _estimatedEnd;
            }
            set
            {
                _estimatedEnd = value;
            }
        }      

        /// <summary>
        /// Only a changed value raises the flag, so repeated updates with the same count keep the
        /// existing estimate instead of recomputing it.
        /// </summary>
        private int TotalProcessedCount
        {
            get
            {
                return _processedFiles;
            }
            set
            {
                if (value != _processedFiles)
                {
                    EndTimeRecalculationNeeded = true;
                }
                _processedFiles = value;
            }
        }

        private int TotalFilesCount
        {
            get
            {
                return _totalFiles;
            }
            set
            {
                _totalFiles = value;
            }
        }

        private int MsiProcessedCount
        {
            get
            {
                return _msiProcessed;
            }
            set
            {
                _msiProcessed = value;
            }
        }

        private int NonMsiProcessedCount
        {
            get
            {
                return _nonMsiProcessed;
            }
            set
            {
                _nonMsiProcessed = value;
            }
        }

        private int MsiCount
        {
            get
            {
                return _msiCount;
            }
            set
            {
                _msiCount = value;
            }
        }

        private int NonMsiCount
        {
            get
            {
                return _nonMsiCount;
            }
            set
            {
                _nonMsiCount = value;
            }
        }

        private int SuccessFilesCount
        {
            get
            {
                return _successFiles;
            }
            set
            {
                _successFiles = value;
            }
        }

        private int MsiFailureFilesCount
        {
            get
            {
                return _msiFailureFiles;
            }
            set
            {
                _msiFailureFiles = value;
            }
        }

        private int NonMsiFailureFilesCount
        {
            get
            {
                return _nonMsiFailureFiles;
            }
            set
            {
                _nonMsiFailureFiles = value;
            }
        }

        private int TotalWarningsCount
        {
            get
            {
                return _totalWarnings;
            }
            set
            {
                _totalWarnings = value;
            }
        }

        private string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        private string ImportStatus
        {
            get
            {
                return _importStatus;
            }
            set
            {
                _importStatus = value;
            }
        }

        private DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                _startTime = value;
            }
        }

        private BackgroundWorker Timer
        {
            get
            {
                return _timer;
            }
            set
            {
                _timer = value;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The counts start at zero and InitializeComponent must run before tblSummary is touched.
        /// The worker is created and wired here but is not started until StartTimer.
        /// </summary>
        public SummaryControl()
        {
            MsiCount = 0;
            MsiProcessedCount = 0;
            NonMsiCount = 0;
            NonMsiProcessedCount = 0;
            TotalProcessedCount = 0;
            TotalFilesCount = 0;

            InitializeComponent();

            Timer = new System.ComponentModel.BackgroundWorker();

            tblSummary.Dock = DockStyle.Fill;

            Timer.WorkerSupportsCancellation = true;
            Timer.DoWork += new System.ComponentModel.DoWorkEventHandler(Timer_DoWork);
            Timer.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(Timer_RunWorkerCompleted);

        }

        /// <summary>
        /// After StopTimer ends the loop, one last UpdateTimeControls is posted so the time labels
        /// show their final values.
        /// </summary>
        private void Timer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BeginInvoke(new MethodInvoker(UpdateTimeControls));
        }

        /// <summary>
        /// Runs on a worker thread, so all label access goes through BeginInvoke; the Created check
        /// skips posts until the control exists, since BeginInvoke needs a window handle.
        /// </summary>
        private void Timer_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Timer = sender as BackgroundWorker;
            while (!Timer.CancellationPending)
            {
                if (Created)
                {
                    BeginInvoke(new MethodInvoker(UpdateTimeControls));
                }

                // Don't pound on UI.
                System.Threading.Thread.Sleep(TIMER_INTERVAL);
            }
        }

        //Start timer to count elapsed time for the packaging
        public void StartTimer()
        {
            // The start time is reset on every call, even if the worker is already running, so a
            // restart counts elapsed time from now.
            StartTime = System.DateTime.Now;

            //Start timer thread only if it is not already busy
            if (!Timer.IsBusy)
            {
                Timer.RunWorkerAsync();
            }
        }
        
        //Stop timer that counts elapsed time for the packaging
        public void StopTimer()
        {
            // This only requests cancellation; the loop notices it after its current sleep, so the
            // final update can come up to TIMER_INTERVAL later.
            Timer.CancelAsync();
        }
        
        //Tick event handler for the _refreshTimer
        private void RefreshTimer_Tick(object sender, System.EventArgs args)
        {
            RefreshItems();
        }
       
        //Implements the logic to refresh all visible items if necessary, taking into account performance 
        //(this method should be called each time a new file is packaged or analyzed)
        private void RefreshItems()
        {
            //Limit how often refreshing happens
            TimeSpan tsw = System.DateTime.Now - _previousRefresh;
            // Example: the interval is 20 ms and the last refresh was 8 ms ago, so a deferred
            // refresh is scheduled in 12 ms. If one is already pending, this call just returns,
            // and the pending tick later reads the latest stored counts.
            if (tsw.TotalMilliseconds < _min_refresh_interval)
            {
                //Though do not allow to hold the UI
                if (!_refreshTimer.Enabled)
                {
                    //Schedule a delayed refresh
                    _refreshTimer.Interval = _min_refresh_interval - (int)(tsw.TotalMilliseconds);
                    // The handler is attached only while the timer is not enabled, and detached
                    // below when a refresh runs, so at most one subscription is active.
                    _refreshTimer.Tick += new EventHandler(RefreshTimer_Tick);
                    _refreshTimer.Start();
                }
                return;
            }

            _refreshTimer.Stop();
            // Removing a handler that is not attached has no effect, so this also runs when the
            // refresh was not deferred.
            _refreshTimer.Tick -= new EventHandler(RefreshTimer_Tick);
            _previousRefresh = System.DateTime.Now;

            // Layout is suspended so the many label changes below are laid out once.
            SuspendLayout();

            totalImportLbl.Text = TotalFilesCount.ToString();
            totalDirectImportLbl.Text = MsiCount.ToString();
            totalCaptureLbl.Text = NonMsiCount.ToString();
            directSuccessfullLbl.Text = MsiSucessFiles.ToString();
            captureSuccessfullLbl.Text = NonMsiSuccessFiles.ToString();
            importSuccessfullLbl.Text = (MsiSucessFiles + NonMsiSuccessFiles).ToString();
            // The failure rows appear only when their count is above zero; InitImportSummary hides
            // them again.
            importFailedLbl.Visible = importFailedTxt.Visible = (MsiFailureFilesCount > 0) || (NonMsiFailureFilesCount > 0);
            directImportFailedTxt.Visible = directFailedLbl.Visible = (MsiFailureFilesCount > 0);
            importedCaptureFailedTxt.Visible = captureFailedLbl.Visible = (NonMsiFailureFilesCount > 0);
            directFailedLbl.Text = MsiFailureFilesCount.ToString();
            captureFailedLbl.Text = NonMsiFailureFilesCount.ToString();
            importFailedLbl.Text = (MsiFailureFilesCount + NonMsiFailureFilesCount).ToString();

            //Update progressBar value
            if (TotalProcessedCount > 0)
            {
                // Example: 30 of 120 files processed gives 25. While nothing has been processed,
                // the bar keeps the 0 set by InitImportSummary.
                progressBar.Value = (int)((double)TotalProcessedCount / TotalFilesCount * 100);
            }

            //Resume layout and force repainting of the window
            ResumeLayout();
            // Paints now rather than waiting for the message loop, since callers may keep the UI
            // thread busy between updates.
            Update();

            //Manage limitation for the time between refreshes
            tsw = DateTime.Now - _previousRefresh;
            // Example: the interval is 20 and this refresh took 10 ms, so (20 * 3 + 10 * 5) / 4 =
            // 110 / 4 = 27 with integer division. Slow repaints widen the gap between refreshes,
            // and fast ones let it shrink back over several calls.
            _min_refresh_interval *= REFRESH_INTERVAL_MEMORY;
            _min_refresh_interval += ((int)tsw.TotalMilliseconds) * REFRESH_INTERVAL_MULTIPLIER;
            _min_refresh_interval /= 4;

            if (_min_refresh_interval > REFRESH_INTERVAL_MAX)
                _min_refresh_interval = REFRESH_INTERVAL_MAX;
        }

        //Method to init controls on the summary screen, to be called at the start and restart of packaging process
        public void InitImportSummary(int msiCount, int nonMsiCount)
        {
            // Stores the category sizes whose sum is the denominator for progress and the
            // remaining-time estimate. The total labels are still set to "0" below and show these
            // counts only on the next RefreshItems.
            MsiCount = msiCount;
            NonMsiCount = nonMsiCount;
            TotalFilesCount = msiCount + nonMsiCount;

            // Setting this to 0 can raise the recalculation flag, which is cleared again at the
            // end of this method.
            TotalProcessedCount = 0;

            SuspendLayout();

            //hidden by default
            importFailedLbl.Visible = importFailedTxt.Visible = false;
            directImportFailedTxt.Visible = directFailedLbl.Visible = false;
            importedCaptureFailedTxt.Visible = captureFailedLbl.Visible = false;

            //init controls
            totalImportLbl.Text = ZeroStr;
            totalDirectImportLbl.Text = ZeroStr;
            totalCaptureLbl.Text = ZeroStr;
            importSuccessfullLbl.Text = ZeroStr;
            importFailedLbl.Text = ZeroStr;
            directSuccessfullLbl.Text = ZeroStr;
            directFailedLbl.Text = ZeroStr;
            captureSuccessfullLbl.Text = ZeroStr;
            captureFailedLbl.Text = ZeroStr;

            //make time estimation controls empty because there is no info at the start
            remainingTimeLbl.Text = EstimatingTimeStr;
            elapsedTimeLbl.Text = ZeroTimeStr;

            //init progressbar
            progressBar.Value = 0;

            //Make flags related to the time estimation to be turned off
            StartTime = DateTime.MinValue;
            // StartTime stays MinValue until StartTimer sets it, and no remaining time is shown
            // until a new estimate exists.
            EstimatedEndTime = DateTime.MinValue;
            // Must come after the TotalProcessedCount reset above, because that setter may have
            // raised the flag.
            EndTimeRecalculationNeeded = false;

            ResumeLayout();
        }

        //Method to update file counter controls on the summary screen
        public void UpdateImportSummary(int msiProcessedCount, int nonMsiProcessedCount, int successFiles,
                                        int msiSuccess, int nonMsiSuccess, int msiFailureFiles,
                                        int nonMsiFailureFiles, int totalWarnings, string fileName, string importStatus)
        {
            MsiProcessedCount = msiProcessedCount;
            NonMsiProcessedCount = nonMsiProcessedCount;
            // Going through the property means a changed sum flags a new end-time estimate for the
            // next timer tick.
            TotalProcessedCount = NonMsiProcessedCount + MsiProcessedCount;
            SuccessFilesCount = successFiles;
            MsiSucessFiles = msiSuccess;
            NonMsiSuccessFiles = nonMsiSuccess;
            MsiFailureFilesCount = msiFailureFiles;
            NonMsiFailureFilesCount = nonMsiFailureFiles;
            TotalWarningsCount = totalWarnings;
            FileName = fileName;
            ImportStatus = importStatus;

            // May be deferred by the throttle, in which case the pending refresh later shows these
            // stored values.
            RefreshItems();
        }

        //Method to update only import status controls 
        public void UpdateImportSummary(string fileName, string importStatus)
        {
            // The counters are left as they are; RefreshItems redraws them from the stored fields.
            FileName = fileName;
            ImportStatus = importStatus;

            RefreshItems();
        }

        #endregion

        #region Private methods

        //Method to format TimeSpan value for UI
        private static string FormatTimeSpan(TimeSpan timeSpan) 
        {
            // The "0#" format pads each part to two digits. Only the Hours component is used, so a
            // span of 25 h 3 min shows as "01:03:00".
            return string.Format("{0:0#}:{1:0#}:{2:0#}",
                                 timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }

        //Method to set the elapsed and remaining time in appropriate controls
        private void UpdateTimeControls()
        {
           //Update the values for the elapsed/remaining timers because they should be update independetly of the refresh rate
            TimeSpan elapsedPackTime = System.DateTime.Now - StartTime;
            // Runs on the UI thread, posted by the worker loop or its completion handler.
            elapsedTimeLbl.Text = FormatTimeSpan(elapsedPackTime);

            if (EstimatedEndTime != System.DateTime.MinValue)
            {
                TimeSpan remainingPackTime = EstimatedEndTime - System.DateTime.Now;

                // An estimate already in the past shows 00:00:00 instead of a negative time.
                if (EstimatedEndTime > System.DateTime.Now)
                {
                    remainingTimeLbl.Text = FormatTimeSpan(remainingPackTime);
                }
                else
                {
                    remainingTimeLbl.Text = FormatTimeSpan(TimeSpan.Zero);
                }
            }

            //update estimated end time if the number of processed file is changed
            if (TotalFilesCount > 0 && TotalProcessedCount > 0 && EndTimeRecalculationNeeded)
            {
                //'elapsedPackTime' represents time that was spent processing 'TotalProcessedCount' files
                double millisecondsInFile = elapsedPackTime.TotalMilliseconds / TotalProcessedCount;
                // Example: 40 s elapsed and 10 of 50 files done gives 4000 ms per file, so 40
                // remaining files make 160 s. The label above was already written this tick, so
                // the new estimate appears on the next one.
                int remainingFiles = TotalFilesCount - TotalProcessedCount;

                TimeSpan estimatedPackTime = TimeSpan.FromMilliseconds(millisecondsInFile * remainingFiles);
                EstimatedEndTime = System.DateTime.Now + estimatedPackTime;

                EndTimeRecalculationNeeded = false;
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: texts, sizes and positions come from the resource file through
        /// ApplyResources. In tblSummary, row 0 holds the totals, row 1 the success and failure
        /// counts, row 2 the times, and row 3 the progress bar spanning 11 columns.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SummaryControl));
            lblTitle = new Label();
            pnlContainer = new Panel();
            pnlTable = new Panel();
            tblSummary = new TableLayoutPanel();
            totalTxt = new Label();
            totalImportLbl = new Label();
            totalDirectImportLbl = new Label();
            directTxt = new Label();
            importedDirectTxt = new Label();
            directFailedLbl = new Label();
            directImportFailedTxt = new Label();
            directSuccessfullLbl = new Label();
            importFailedLbl = new Label();
            importFailedTxt = new Label();
            captureTxt = new Label();
            importedCaptureTxt = new Label();
            elapsedTimeLbl = new Label();
            importedTxt = new Label();
            importSuccessfullLbl = new Label();
            progressBar = new ProgressBar();
            importedCaptureFailedTxt = new Label();
            remainingTxt = new Label();
            elapsedTimeTxt = new Label();
            remainingTimeLbl = new Label();
            generalTxt = new Label();
            totalCaptureLbl = new Label();
            captureSuccessfullLbl = new Label();
            captureFailedLbl = new Label();
            pnlContainer.SuspendLayout();
            pnlTable.SuspendLayout();
            tblSummary.SuspendLayout();
            SuspendLayout();
            // 
            // lblTitle
            // 
            resources.ApplyResources(lblTitle, "lblTitle");
            lblTitle.Name = "lblTitle";
            // 
            // pnlContainer
            // 
            resources.ApplyResources(pnlContainer, "pnlContainer");
            pnlContainer.BackColor = System.Drawing.Color.White;
            pnlContainer.Controls.Add(pnlTable);
            pnlContainer.Name = "pnlContainer";
            // 
            // pnlTable
            // 
            resources.ApplyResources(pnlTable, "pnlTable");
            pnlTable.Controls.Add(tblSummary);
            pnlTable.Name = "pnlTable";
            // 
            // tblSummary
            // 
            resources.ApplyResources(tblSummary, "tblSummary");
            tblSummary.BackColor = System.Drawing.Color.Transparent;
            tblSummary.Controls.Add(totalTxt, 0, 0);
            tblSummary.Controls.Add(totalImportLbl, 1, 0);
            tblSummary.Controls.Add(totalDirectImportLbl, 5, 0);
            tblSummary.Controls.Add(directTxt, 4, 0);
            tblSummary.Controls.Add(importedDirectTxt, 4, 1);
            tblSummary.Controls.Add(directFailedLbl, 7, 1);
            tblSummary.Controls.Add(directImportFailedTxt, 6, 1);
            tblSummary.Controls.Add(directSuccessfullLbl, 5, 1);
            tblSummary.Controls.Add(importFailedLbl, 3, 1);
            tblSummary.Controls.Add(importFailedTxt, 2, 1);
            tblSummary.Controls.Add(captureTxt, 8, 0);
            tblSummary.Controls.Add(importedCaptureTxt, 8, 1);
            tblSummary.Controls.Add(elapsedTimeLbl, 5, 2);
            tblSummary.Controls.Add(importedTxt, 0, 1);
            tblSummary.Controls.Add(importSuccessfullLbl, 1, 1);
            tblSummary.Controls.Add(progressBar, 1, 3);
            tblSummary.Controls.Add(importedCaptureFailedTxt, 10, 1);
            tblSummary.Controls.Add(remainingTxt, 0, 2);
            tblSummary.Controls.Add(elapsedTimeTxt, 4, 2);
            tblSummary.Controls.Add(remainingTimeLbl, 1, 2);
            tblSummary.Controls.Add(generalTxt, 0, 3);
            tblSummary.Controls.Add(totalCaptureLbl, 9, 0);
            tblSummary.Controls.Add(captureSuccessfullLbl, 9, 1);
            tblSummary.Controls.Add(captureFailedLbl, 11, 1);
            tblSummary.Name = "tblSummary";
            // 
            // totalTxt
            // 
            resources.ApplyResources(totalTxt, "totalTxt");
            totalTxt.ForeColor = System.Drawing.SystemColors.ControlText;
            totalTxt.Name = "totalTxt";
            // 
            // totalImportLbl
            // 
            resources.ApplyResources(totalImportLbl, "totalImportLbl");
            totalImportLbl.Name = "totalImportLbl";
            // 
            // totalDirectImportLbl
            // 
            resources.ApplyResources(totalDirectImportLbl, "totalDirectImportLbl");
            totalDirectImportLbl.Name = "totalDirectImportLbl";
            // 
            // directTxt
            // 
            resources.ApplyResources(directTxt, "directTxt");
            directTxt.ForeColor = System.Drawing.SystemColors.ControlText;
            directTxt.Name = "directTxt";
            // 
            // importedDirectTxt
            // 
            resources.ApplyResources(importedDirectTxt, "importedDirectTxt");
            importedDirectTxt.ForeColor = System.Drawing.SystemColors.ControlText;
            importedDirectTxt.Name = "importedDirectTxt";
            // 
            // directFailedLbl
            // 
            resources.ApplyResources(directFailedLbl, "directFailedLbl");
            directFailedLbl.Name = "directFailedLbl";
            // 
            // directImportFailedTxt
            // 
            resources.ApplyResources(directImportFailedTxt, "directImportFailedTxt");
            directImportFailedTxt.Name = "directImportFailedTxt";
            // 
            // directSuccessfullLbl
            // 
            resources.ApplyResources(directSuccessfullLbl, "directSuccessfullLbl");
            directSuccessfullLbl.Name = "directSuccessfullLbl";
            // 
            // importFailedLbl
            // 
            resources.ApplyResources(importFailedLbl, "importFailedLbl");
            importFailedLbl.Name = "importFailedLbl";
            // 
            // importFailedTxt
            // 
            resources.ApplyResources(importFailedTxt, "importFailedTxt");
            importFailedTxt.Name = "importFailedTxt";
            // 
            // captureTxt
            // 
            resources.ApplyResources(captureTxt, "captureTxt");
            captureTxt.ForeColor = System.Drawing.SystemColors.ControlText;
            captureTxt.Name = "captureTxt";
            // 
            // importedCaptureTxt
            // 
            resources.ApplyResources(importedCaptureTxt, "importedCaptureTxt");
            importedCaptureTxt.ForeColor = System.Drawing.SystemColors.ControlText;
            importedCaptureTxt.Name = "importedCaptureTxt";
            // 
            // elapsedTimeLbl
            // 
            resources.ApplyResources(elapsedTimeLbl, "elapsedTimeLbl");
            tblSummary.SetColumnSpan(elapsedTimeLbl, 3);
            elapsedTimeLbl.Name = "elapsedTimeLbl";
            // 
            // importedTxt
            // 
            resources.ApplyResources(importedTxt, "importedTxt");
            importedTxt.ForeColor = System.Drawing.SystemColors.ControlText;
            importedTxt.Name = "importedTxt";
            // 
            // importSuccessfullLbl
            // 
            resources.ApplyResources(importSuccessfullLbl, "importSuccessfullLbl");
            importSuccessfullLbl.Name = "importSuccessfullLbl";
            // 
            // progressBar
            // 
            resources.ApplyResources(progressBar, "progressBar");
            tblSummary.SetColumnSpan(progressBar, 11);
            progressBar.Name = "progressBar";
            progressBar.Style = ProgressBarStyle.Continuous;
            // 
            // importedCaptureFailedTxt
            // 
            resources.ApplyResources(importedCaptureFailedTxt, "importedCaptureFailedTxt");
            importedCaptureFailedTxt.Name = "importedCaptureFailedTxt";
            // 
            // remainingTxt
            // 
            resources.ApplyResources(remainingTxt, "remainingTxt");
            remainingTxt.Name = "remainingTxt";
            // 
            // elapsedTimeTxt
            // 
            resources.ApplyResources(elapsedTimeTxt, "elapsedTimeTxt");
            elapsedTimeTxt.Name = "elapsedTimeTxt";
            // 
            // remainingTimeLbl
            // 
            resources.ApplyResources(remainingTimeLbl, "remainingTimeLbl");
            tblSummary.SetColumnSpan(remainingTimeLbl, 3);
            remainingTimeLbl.Name = "remainingTimeLbl";
            // 
            // generalTxt
            // 
            resources.ApplyResources(generalTxt, "generalTxt");
            generalTxt.Name = "generalTxt";
            // 
            // totalCaptureLbl
            // 
            resources.ApplyResources(totalCaptureLbl, "totalCaptureLbl");
            totalCaptureLbl.Name = "totalCaptureLbl";
            // 
            // captureSuccessfullLbl
            // 
            resources.ApplyResources(captureSuccessfullLbl, "captureSuccessfullLbl");
            captureSuccessfullLbl.Name = "captureSuccessfullLbl";
            // 
            // captureFailedLbl
            // 
            resources.ApplyResources(captureFailedLbl, "captureFailedLbl");
            captureFailedLbl.Name = "captureFailedLbl";
            // 
            // SummaryControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pnlContainer);
            DoubleBuffered = true;
            Name = "SummaryControl";
            pnlContainer.ResumeLayout(false);
            pnlTable.ResumeLayout(false);
            pnlTable.PerformLayout();
            tblSummary.ResumeLayout(false);
            tblSummary.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

    }
}
