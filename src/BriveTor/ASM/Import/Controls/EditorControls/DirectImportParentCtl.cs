/*
 * Shows one file of a direct import as a single row of child controls and keeps that row in step
 * with a DirectImportParent model. Assigning the DirectImportParent property moves the
 * PropertyChanged subscription to the new model and redraws the row. After that, each model
 * change, and every paint while the model is importing, runs UpdateUI, which copies file name,
 * path, selection, group text and progress into the controls. User actions flow outward: ticking
 * the check box writes Selected back to the model and raises DirectImportUpdateProfileEvent,
 * clicking the log icon raises DirectImportLogEvent, and the group control's event is forwarded as
 * DirectImportGroupEvent. SetColumnWidths lets a host line the row up with its column headers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.Misc;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using System.Windows.Forms;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    partial class DirectImportParentCtl : UserControl
    {
        #region declarations
        /// <summary>
        /// Handler lists behind the three public events; each stays null until a subscriber is
        /// added.
        /// </summary>
        LogFileEventHandler logFileDelegate = null;
        GroupEventHandler groupDelegate = null;
        UpdateProfileEventHandler updateProfileDelegate = null;
        /// <summary>
        /// Gradient colours for the progress fill, filled in by GetProgressColours on every
        /// UpdateUI and kept between calls.
        /// </summary>
        private Color completedColor_g1 = Color.White;
        private Color completedColor_g2 = Color.White;
        #endregion

        #region public events

        /// <summary>
        /// Raised when the log icon is clicked, carrying the whole model. Delegate.Combine and
        /// Delegate.Remove give the usual event behaviour: removing a handler that was never added
        /// leaves the list unchanged.
        /// </summary>
        public event LogFileEventHandler DirectImportLogEvent
        {
            add
            {
                logFileDelegate = (LogFileEventHandler)Delegate.Combine(logFileDelegate, value);
            }
            remove
            {
                logFileDelegate = (LogFileEventHandler)Delegate.Remove(logFileDelegate, value);
            }
        }

        /// <summary>
        /// Forwarded from the embedded group control, carrying the model's file and its ID minus
        /// one.
        /// </summary>
        public event GroupEventHandler DirectImportGroupEvent
        {
            add
            {
                groupDelegate = (GroupEventHandler)Delegate.Combine(groupDelegate, value);
            }
            remove
            {
                groupDelegate = (GroupEventHandler)Delegate.Remove(groupDelegate, value);
            }
        }

        /// <summary>
        /// Raised after the user's check box change has been written into the model's Selected
        /// value.
        /// </summary>
        public event UpdateProfileEventHandler DirectImportUpdateProfileEvent
        {
            add
            {
                updateProfileDelegate = (UpdateProfileEventHandler)Delegate.Combine(updateProfileDelegate, value);
            }
            remove
            {
                updateProfileDelegate = (UpdateProfileEventHandler)Delegate.Remove(updateProfileDelegate, value);
            }
        }

        #endregion

        #region internal class

        /// <summary>
        /// Default model with an empty file and ID 0. The field initializer does not hook its
        /// PropertyChanged; only the DirectImportParent setter subscribes this control, so changes
        /// to this default model do not redraw the row by themselves.
        /// </summary>
        private DirectImportParent directImportParent = new DirectImportParent(new ProcessingFile(0, ""), 0);

        #endregion

        #region public interface
        public DirectImportParentCtl()
        {
            InitializeComponent();
            // Wired after InitializeComponent, because that is where groupCtl is created.
            this.groupCtl.DirectImportGroupEvent += new EventHandler(groupCtl_DirectImportGroupEvent);
        }

        void groupCtl_DirectImportGroupEvent(object sender, EventArgs e)
        {
            if (groupDelegate != null)
            {
                // Example: a model with ID 3 reports index 2 to subscribers.
                groupDelegate(sender, new GroupEventArgs(directImportParent.ProcessingFile, directImportParent.ID - 1));
            }
        }

        public DirectImportParent DirectImportParent
        {
            get
            {
                return this.directImportParent;
            }
            set
            {
                // Unhook from the previous model first so it no longer redraws this row; removal
                // works because delegates to the same method on the same instance compare equal.
                if (this.directImportParent != null)
                {
                    this.directImportParent.PropertyChanged -= new PropertyChangedEventHandler(directImportParent_PropertyChanged);
                }
                this.directImportParent = value;
                if (this.directImportParent != null)
                {
                    this.directImportParent.PropertyChanged += new PropertyChangedEventHandler(directImportParent_PropertyChanged);
                }
                // Runs even when the value is null, which clears the labels and check box through
                // ResetDirectImportParent.
                UpdateUI();
            }
        }

        /// <summary>
        /// Centres each child control within its column. colWidths must hold exactly eight entries
        /// or nothing happens; entries 1 to 7 map to check box, status icon, file name, path,
        /// progress bar, group and log icon, and tempLeft accumulates the running left offset. A
        /// control moves only when its centring margin, computed by integer division, exceeds
        /// delta, so narrow columns keep the designer position. Example: a 24-pixel check box in a
        /// 40-pixel column gets margin 8, so Left is 8 and tempLeft becomes 40; a 16-pixel status
        /// icon in a 30-pixel column then gets margin 7 and Left 47.
        /// </summary>
        public void SetColumnWidths(int[] colWidths)
        {
            int delta = 2;

            if (colWidths == null || colWidths.GetLength(0) != 8)
            {
                return;
            }

            int tempLeft = 0;

            if ((colWidths[1] - chkSelection.Width) / 2 > delta)
            {
                chkSelection.Left = (colWidths[1] - chkSelection.Width) / 2 + tempLeft;
            }
            tempLeft += colWidths[1];

            if ((colWidths[2] - picStatus.Width) / 2 > delta)
            {
                picStatus.Left = (colWidths[2] - picStatus.Width) / 2 + tempLeft;
            }
            tempLeft += colWidths[2];

            if ((colWidths[3] - txtFilename.Width) / 2 > delta)
            {
                txtFilename.Left = (colWidths[3] - txtFilename.Width) / 2 + tempLeft;
            }
            tempLeft += colWidths[3];

            if ((colWidths[4] - txtPath.Width) / 2 > delta)
            {
                txtPath.Left = (colWidths[4] - txtPath.Width) / 2 + tempLeft;
            }
            tempLeft += colWidths[4];

            if ((colWidths[5] - pbDirectImport1.Width) / 2 > delta)
            {
                pbDirectImport1.Left = (colWidths[5] - pbDirectImport1.Width) / 2 + tempLeft;
            }
            tempLeft += colWidths[5];

            if ((colWidths[6] - this.groupCtl.Width) / 2 > delta)
            {
                this.groupCtl.Left = (colWidths[6] - this.groupCtl.Width) / 2 + tempLeft;
            }
            tempLeft += colWidths[6];

            if ((colWidths[7] - picLog.Width) / 2 > delta)
            {
                picLog.Left = (colWidths[7] - picLog.Width) / 2 + tempLeft;
            }
            tempLeft += colWidths[7];

            return;
        }

        #endregion

        #region private functions

        /// <summary>
        /// Pushes the model's state into the controls; called from the DirectImportParent setter,
        /// on every model PropertyChanged, and from Paint while importing.
        /// </summary>
        private void UpdateUI()
        {
            if (this.directImportParent == null)
            {
                ResetDirectImportParent();
                return;
            }

            txtFilename.Text = this.directImportParent.ProcessingFile.FileName;
            txtPath.Text = this.directImportParent.ProcessingFile.FileFullName;

            bool tempSelected = false;
            // Selected is a nullable bool; null is shown as unchecked.
            if (this.directImportParent.Selected == true) { tempSelected = true; }
            //checkbox
            if (this.chkSelection.Checked != tempSelected)
            {
                // Assigning Checked fires chk_CheckedChanged, which then finds model and check box
                // in agreement and raises no update-profile event.
                this.chkSelection.Checked = tempSelected;
            }

            // The group text is copied and the row repainted only when it differs, so plain
            // progress updates do not force a refresh.
            if (this.groupCtl.Group != this.directImportParent.ProcessingFile.SelectedGroupText)
            {
                this.groupCtl.Group = this.directImportParent.ProcessingFile.SelectedGroupText;
                this.Refresh();
            }

            this.directImportParent.ProcessingFile.ProgressInfo.GetProgressColours(ref completedColor_g1, ref completedColor_g2);

            //progress bar
            this.pbDirectImport1.FillAppearance.BackColor = completedColor_g1;
            this.pbDirectImport1.FillAppearance.BackColor2 = completedColor_g2;
            this.pbDirectImport1.FillAppearance.ForeColor = Color.Black;

            
            int progressWidth = this.directImportParent.ProcessingFile.ProgressInfo.GetProgressWidth(this.pbDirectImport1.Width);
            // Integer multiply, then double divide: with a 205-pixel bar and a filled width of 41,
            // 4100 / 205.0 gives 20. A zero-width bar gives NaN for 0/0, which is reset to 0, or
            // infinity for a positive filled width, which is clamped to 100 below.
            double percentComplete = 100 * progressWidth / (double)this.pbDirectImport1.Width;

            if (double.IsNaN(percentComplete)) percentComplete = 0;
            if (percentComplete >= 100)
            {
                percentComplete = 100;
                // Reaching 100 percent clears Importing, so later paints stop calling UpdateUI
                // until the model's file reports Increment or Complete again.
                this.directImportParent.Importing = false;
            }

            // Fits the 0 to 100 range set in the Load handler.
            this.pbDirectImport1.Value = Convert.ToInt32(percentComplete);
            this.pbDirectImport1.Text = this.directImportParent.ProcessingFile.ProgressInfo.PartStatus;
        }

        /// <summary>
        /// Used when the model is null; setting Checked to false fires chk_CheckedChanged, which
        /// does nothing without a model.
        /// </summary>
        private void ResetDirectImportParent()
        {
            txtFilename.Text = null;
            txtPath.Text = null;
            chkSelection.Checked = false;
        }

        #endregion

        #region event handler for DirectImportParent

        private void directImportParent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateUI();
        }

        #endregion

        #region event handler

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            // Comparing against the model's value filters out the Checked assignment made by
            // UpdateUI, so only a real user change writes Selected and notifies profile
            // subscribers.
            if (sender == this.chkSelection && this.directImportParent != null)
            {
                if (this.directImportParent.Selected != this.chkSelection.Checked)
                {
                    this.directImportParent.Selected = this.chkSelection.Checked;
                    if (updateProfileDelegate != null)
                    {
                        updateProfileDelegate(sender, new UpdateProfileEventArgs(directImportParent.ProcessingFile));
                    }
                }
            }
        }

        private void picLog_Click(object sender, EventArgs e)
        {
            if (logFileDelegate != null)
            {
                logFileDelegate(sender, new LogFileEventArgs(this.directImportParent));
            }
        }

        /// <summary>
        /// While the model is importing, each repaint refreshes the row from the model, which keeps
        /// the progress bar moving even without model events.
        /// </summary>
        private void DirectImportParentCtl_Paint(object sender, PaintEventArgs e)
        {
            if (directImportParent != null && directImportParent.Importing)
            {
                UpdateUI();
            }
        }

        /// <summary>
        /// Fixes the bar to a 0 to 100 scale and fetches the tooltip infos that the hover handlers
        /// below write into; those handlers need Load to have run and a model with a file.
        /// </summary>
        private void DirectImportParentCtl_Load(object sender, EventArgs e)
        {
            pbDirectImport1.Minimum = 0;
            pbDirectImport1.Maximum = 100;
            pbDirectImport1.Step = 1;

            txtFilenameToolTip = ultraToolTipManager1.GetUltraToolTip(this.txtFilename);
            txtPathToolTip = ultraToolTipManager1.GetUltraToolTip(this.txtPath);
            picStatusToolTip = ultraToolTipManager1.GetUltraToolTip(this.picStatus);
        }
        private void chkSelection_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the file name beside the status icon, placing the tooltip at the icon's location
        /// converted to screen coordinates.
        /// </summary>
        private void picStatus_MouseHover(object sender, EventArgs e)
        {
            picStatusToolTip.ToolTipText = this.directImportParent.ProcessingFile.FileName;
            Infragistics.Win.UltraWinEditors.UltraPictureBox tempPicStatus = picStatus;
            Point ptLocation = this.PointToScreen(tempPicStatus.Location);
            ultraToolTipManager1.ShowToolTip(tempPicStatus, true, ptLocation);
        }
        /// <summary>
        /// Same pattern as the status icon: refresh the text from the model, then show the tooltip
        /// at the label's screen position.
        /// </summary>
        private void txtFilename_MouseHover(object sender, EventArgs e)
        {
            txtFilenameToolTip.ToolTipText = this.directImportParent.ProcessingFile.FileName;
            Infragistics.Win.Misc.UltraLabel tempTxtFilename = txtFilename;
            Point ptLocation = this.PointToScreen(tempTxtFilename.Location);
            ultraToolTipManager1.ShowToolTip(tempTxtFilename, true, ptLocation);
        }


        private void txtPath_MouseHover(object sender, EventArgs e)
        {
            // The path tooltip shows the full name, since the fixed-width label trims its text at
            // word boundaries.
            txtPathToolTip.ToolTipText = this.directImportParent.ProcessingFile.FileFullName;

            Infragistics.Win.Misc.UltraLabel tempTxtPath = txtPath;
            Point ptLocation = this.PointToScreen(tempTxtPath.Location);
            ultraToolTipManager1.ShowToolTip(tempTxtPath, true, ptLocation);
        }

        private void pbDirectImport1_MouseHover(object sender, EventArgs e)
        {
        }

        private void groupCtl_MouseHover(object sender, EventArgs e)
        {            
        }

        private void picLog_MouseHover(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
