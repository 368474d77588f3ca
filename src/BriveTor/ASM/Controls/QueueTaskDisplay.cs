/*
 * Shows the processing queue in a grid and keeps it current by polling on a background worker.
 * Initialise builds the grid columns once and starts the worker. Each pass of the worker fetches
 * all queued items through ProcessingQueueFacade into _taskitems, adjusts the sleep interval and
 * reports progress, so RefreshTasksGrid rebuilds the rows on the UI thread. _taskitems is written
 * on the worker thread and read on the UI thread by the click handlers, the refresh and
 * GetTopTaskID. Cell clicks and toolbar buttons cancel one or all tasks after role and ownership
 * checks, or open task and event windows; Deactivated stops the polling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using System.Threading;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using BriveTor.ASM.Common.WebServices.Security;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;

namespace BriveTor.ASM.Controls
{
    public partial class QueueTaskDisplay : UserControl
    {
        /// <summary>
        /// Decides whether RefreshTasksGrid hides an empty grid and whether InitialiseTasksGrid
        /// shows the cancel-all button.
        /// </summary>
        private bool _headervisible = true;
        private bool _taskGridinitialised;

        /// <summary>
        /// Longest sleep between polls, 30000 ms; AdjustPollRate never lets _pollRate go above it.
        /// </summary>
        private int _minPollRate = 30000;
        /// <summary>
        /// Shortest sleep between polls, 3000 ms, used at start and whenever the queue length
        /// changes.
        /// </summary>
        private int _maxPollRate = 3000;
        private int _pollRate;
        /// <summary>
        /// Result of the latest poll; null after a failed fetch. The grid rows and the ID lookups
        /// in the click handlers use it.
        /// </summary>
        private ProcessingQueueTask[] _taskitems;
        /// <summary>
        /// Counts polls in a row that returned null, and is set back to zero by the next successful
        /// one.
        /// </summary>
        private int _webservicefailurecount;
        /// <summary>
        /// Volatile because the UI thread sets it and the worker loop reads it.
        /// </summary>
        private volatile bool _stopRequested;


        public delegate void TaskCancelClicked(int taskid);

        /// <summary>
        /// Raised only by gridTasks_ClickCell, with the item's task ID, after a confirmed cancel of
        /// a task whose last polled queue status contained PROCESSING.
        /// </summary>
        public event TaskCancelClicked OnTaskCancelClicked;

        private Guid guid = Guid.NewGuid();

        /// <summary>
        /// True leaves a 30-pixel band at the top and shows the group-by box; false lets the grid
        /// fill the control and shows it even when no tasks are queued.
        /// </summary>
        public bool HeaderVisible
        {
            set 
            {
                _headervisible = value;
                if (value)
                {
                    themeButtonCancel.Visible = true;
                    gridTasks.Location = new System.Drawing.Point(0, 30);
                    gridTasks.Size = new System.Drawing.Size(Size.Width, Size.Height - 30);
                    gridTasks.DisplayLayout.GroupByBox.Hidden = false;
                }
                else
                {
                    gridTasks.Visible = true;
                    themeButtonCancel.Visible = false;
                    gridTasks.Location = new System.Drawing.Point(0, 0);
                    gridTasks.Size = new System.Drawing.Size(Size.Width, Size.Height);
                    gridTasks.DisplayLayout.GroupByBox.Hidden = true;
                }

            }
        }

        public QueueTaskDisplay()
        {
            InitializeComponent();
            _pollRate = _maxPollRate;
        }

        /// <summary>
        /// The worker checks the flag only at the top of its loop, so it may keep sleeping for up
        /// to one poll interval (at most 30 s) before it exits.
        /// </summary>
        public void Deactivated()
        {
            _stopRequested = true;
            backgroundWorker.CancelAsync();
        }

        /// <summary>
        /// If the worker is still running, clearing the flag lets that same loop carry on and no
        /// second worker is started.
        /// </summary>
        public void Initialise()
        {
             InitialiseTasksGrid();
             _stopRequested = false;
             if (!backgroundWorker.IsBusy)
             {
                 backgroundWorker.RunWorkerAsync();
             }
        }

        private void InitialiseTasksGrid()
        {
            // Columns and the click handlers are added only the first time, so repeated calls from
            // RefreshTasksGrid do not add them twice.
            if (!_taskGridinitialised)
            {
                tasksDataSource.Band.Columns.Add("ID");
                tasksDataSource.Band.Columns.Add("Cancel");
                tasksDataSource.Band.Columns.Add("Task Name");
                tasksDataSource.Band.Columns.Add("Queue Status");
                tasksDataSource.Band.Columns.Add("Task Status");
                tasksDataSource.Band.Columns.Add("User");
                tasksDataSource.Band.Columns.Add("Task Description");
                tasksDataSource.Band.Columns.Add("Task Purpose");
                tasksDataSource.Band.Columns.Add("Task Result");
                tasksDataSource.Band.Columns.Add("Time Queued");
                tasksDataSource.Band.Columns.Add("Time Processing");

                gridTasks.ClickCell += new ClickCellEventHandler(gridTasks_ClickCell);
                gridTasks.DoubleClickCell += new DoubleClickCellEventHandler(gridTasks_DoubleClickCell);

                _taskGridinitialised = true;
            }

            // This runs on every call and applies the same ID and Cancel column setup as
            // gridTasks_InitializeLayout to the bound band.
            if (gridTasks.Rows != null)
            {
                if (gridTasks.Rows.Band.Columns.Exists("ID"))
                {
                    gridTasks.Rows.Band.Columns["ID"].Hidden = true;
                }

                if (gridTasks.Rows.Band.Columns.Exists("Cancel"))
                {
                    gridTasks.Rows.Band.Columns["Cancel"].CellAppearance.Image = Images.stop;
                    gridTasks.Rows.Band.Columns["Cancel"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
                    gridTasks.EventManager.AllEventsEnabled = true;
                    gridTasks.EventManager.SetEnabled(GridEventIds.CellButtonClicked, true);
                }
            }

            // RefreshTasksGrid may show the button again when tasks exist; themeButtonOkay_Click
            // checks the permission again before it cancels anything.
            themeButtonCancel.Visible = RoleFacade.CheckRolePermission(UIPrivileges.Processing_Tasks_Administer) && _headervisible;
        }

        /// <summary>
        /// Maps the first row in the grid's Rows collection back to its ItemTaskID through the
        /// queue ID in the hidden ID column. Returns -1 when there are no rows, the ID is blank or
        /// no polled item matches; if several items match, the last one wins.
        /// </summary>
        public int GetTopTaskID()
        {
            int retval = -1;
            if ((gridTasks != null) && (gridTasks.Rows != null) && (gridTasks.Rows.Count > 0))
            {
                string strid = gridTasks.Rows[0].Cells["ID"].Text;
                if (strid.Trim() != "")
                {
                    foreach (ProcessingQueueTask taskitem in _taskitems)
                    {
                        if (taskitem.QueueItemID == Int32.Parse(strid))
                        {
                            retval = taskitem.ItemTaskID;
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Opens one ProcessTaskWindow for each polled item whose QueueItemID matches the row's
        /// hidden ID.
        /// </summary>
        private void gridTasks_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            string strid = e.Cell.Row.Cells["ID"].Text;
            if (strid.Trim() != "")
            {
                foreach (ProcessingQueueTask taskitem in _taskitems)
                {
                    if (taskitem.QueueItemID == Int32.Parse(strid))
                    {
                        ProcessTaskWindow ptw = new ProcessTaskWindow();
                        ptw.StartProcessingTask(taskitem.ItemTaskID);
                        ptw.Show();
                    }
                }
            }
        }

        private void gridTasks_ClickCell(object sender, ClickCellEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.Cell.Row.Cells["ID"].Text.Trim()))
            { 
                // Only cells whose column key contains CANCEL, in any case, act; clicks on any
                // other column do nothing here.
                if (e.Cell.Column.Key.ToUpper().Contains("CANCEL"))
                {
                    int queueid = Convert.ToInt32(e.Cell.Row.Cells["ID"].Text);
                    // Cancelling is allowed to holders of the administer privilege, or to a user
                    // whose name matches the row's User column, ignoring case.
                    if (!RoleFacade.CheckRolePermission(UIPrivileges.Processing_Tasks_Administer) &&
                        !(e.Cell.Row.Cells["User"].Text.Equals(UserProfile.Instance.Username, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        MessageBox.Show("You do not have permission to cancel this task. You must be the owner or an Administrator to cancel this task.",
                                        "Access is denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (MessageBox.Show("Are you sure you wish to Cancel the " + e.Cell.Row.Cells["Task Name"].Text + " task?", "Are you sure?",
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ProcessingQueueFacade.CancelQueuedTask(queueid);
                        
                        // RefreshTasksGrid only redraws from the last poll, so the status checked
                        // below is the one from before the cancel.
                        RefreshTasksGrid();
                        foreach (ProcessingQueueTask taskitem in _taskitems)
                        {
                            if (taskitem.QueueItemID == queueid)
                            {
                                int taskid = taskitem.ItemTaskID;
                                if ((taskitem.QueueStatus.ToUpper().Contains("PROCESSING")) && (OnTaskCancelClicked != null))
                                {
                                    OnTaskCancelClicked(taskid);
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every row from _taskitems without fetching; new data arrives only from the
        /// worker. Does nothing until InitialiseTasksGrid has run once.
        /// </summary>
        private void RefreshTasksGrid()
        {
            if (!_taskGridinitialised)
                return;

            // After Deactivated has let the worker exit, this call (for example from the Refresh
            // button) clears the stop flag and starts polling again.
            Initialise();

            if (!_headervisible)
            {
                gridTasks.Visible = true;
            }

            // Rows are cleared and added again in full, so the grid always mirrors the latest poll
            // rather than merging with older rows.
            tasksDataSource.Rows.Clear();

            if (_taskitems != null)
            {
                if (_taskitems.Length > 0)
                {
                    gridTasks.Visible = true;
                    themeButtonCancel.Visible = true;
                        foreach (ProcessingQueueTask taskitem in _taskitems)
                        {
                            UltraDataRow row = tasksDataSource.Rows.Add();
                            row["ID"] = taskitem.QueueItemID;
                            row["Cancel"] = "Cancel Task";
                            row["Task Name"] = taskitem.QueueOperation;
                            row["Queue Status"] = taskitem.QueueStatus;
                            row["Task Status"] = taskitem.TaskStatus;
                            row["User"] = taskitem.Username;
                            row["Task Description"] = taskitem.TaskName;
                            row["Task Purpose"] = taskitem.TaskPurpose;
                            row["Task Result"] = taskitem.TaskResult;
                            // Both times are turned into text here, so the grid sorts these
                            // columns as strings.
                            row["Time Queued"] = taskitem.TimeQueued.ToString();
                            row["Time Processing"] = taskitem.TimeProcessing.ToString();
                        }
                }
                else
                {
                    // With the header hidden, an empty grid stays visible instead of being hidden.
                    themeButtonCancel.Visible = false;
                    if (_headervisible)
                    {
                        gridTasks.Visible = false;
                    }
                }
            }
            else
            {
                // A failed poll (null) hides the grid only when the header is shown, and leaves
                // the cancel-all button as InitialiseTasksGrid set it.
                if (_headervisible)
                {
                    gridTasks.Visible = false;
                }
            }
        }

        /// <summary>
        /// reset returns to 3000 ms; otherwise the interval doubles up to 30000 ms, giving 3000,
        /// 6000, 12000, 24000 and then 30000.
        /// </summary>
        private void AdjustPollRate(bool reset)
        {
            if (reset)
            {
                _pollRate = _maxPollRate;
            }
            else
            {
                _pollRate = _pollRate * 2;
                if (_pollRate > _minPollRate)
                {
                    _pollRate = _minPollRate;
                }
            }
        }

        /// <summary>
        /// Wired to the Cancel all Tasks toolbar button, which also works for tasks owned by other
        /// users, so only the administer privilege is accepted.
        /// </summary>
        private void themeButtonOkay_Click(object sender, EventArgs e)
        {
            if (!RoleFacade.CheckRolePermission(UIPrivileges.Processing_Tasks_Administer))
            {
                MessageBox.Show("You do not have permission to cancel all tasks. You must be an Administrator to cancel all tasks.",
                                "Access is denied", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (MessageBox.Show("Are you sure you wish to Cancel all tasks?", "Are you sure?", 
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ProcessingQueueFacade.CancelAllQueuedTasks();
                RefreshTasksGrid();
            }
        }

        /// <summary>
        /// Each click opens a new events window and loads its events before showing it.
        /// </summary>
        private void themeButtonviewevents_Click(object sender, EventArgs e)
        {
            QueueProcessorEventsWindow qpew = new QueueProcessorEventsWindow();
            qpew.RefreshEvents();
            qpew.Show();
        }

        private void themeButtonRefresh_Click(object sender, EventArgs e)
        {
            RefreshTasksGrid();
        }

        /// <summary>
        /// Runs when the grid lays out its bound band. It replaces the designer's CellSelect with
        /// RowSelect and shows the Cancel column as a button with the stop image.
        /// </summary>
        private void gridTasks_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            gridTasks.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

            if (gridTasks.Rows.Band.Columns.Exists("ID"))
            {
                gridTasks.Rows.Band.Columns["ID"].Hidden = true;
            }

            if (gridTasks.Rows.Band.Columns.Exists("Cancel"))
            {
                gridTasks.Rows.Band.Columns["Cancel"].CellAppearance.Image = Images.stop;
                gridTasks.Rows.Band.Columns["Cancel"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
                gridTasks.EventManager.AllEventsEnabled = true;
                gridTasks.EventManager.SetEnabled(GridEventIds.CellButtonClicked, true);
            }
        }

        /// <summary>
        /// Loops until _stopRequested is set; CancelAsync alone does not end it, because
        /// CancellationPending is never read.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (true)
            {
                if (_stopRequested)
                    return;
                int initialcount = 0;
                if (_taskitems != null)
                {
                    initialcount = _taskitems.Length;
                }

                // A queue length that differs from the last poll resets the interval to 3000 ms.
                // The same length or a failed fetch makes it double, so a quiet queue is polled
                // less often.
                _taskitems = ProcessingQueueFacade.RetrieveAllQueuedItems();

                if (_taskitems == null)
                {
                    _webservicefailurecount++;
                    AdjustPollRate(false);
                }
                else
                {
                    _webservicefailurecount = 0;
                    AdjustPollRate(!(_taskitems.Length == initialcount));
                }

                ((BackgroundWorker)sender).ReportProgress(100);
                // Sleeping on the worker thread keeps the UI responsive, but it also delays
                // noticing the stop flag by up to this interval.
                Thread.Sleep(_pollRate);
            }
        }

        /// <summary>
        /// The BackgroundWorker raises this on the UI thread it was started from, so the grid can
        /// be changed here.
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Skipping the refresh matters because RefreshTasksGrid calls Initialise, which would
            // clear the flag Deactivated just set.
            if (!_stopRequested)
                RefreshTasksGrid();
        }



    }
}
