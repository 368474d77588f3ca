/*
 * Wizard page that loads the host's virtual machines on a BackgroundWorker and lets the user pick
 * one. Activate starts a load unless one is already running. DoWork calls
 * TryPopulateVirtualMachineList, which fills _vmlist and turns any exception into a message
 * carried back in a VMListArgs. RunWorkerCompleted runs on the UI thread: it records success or
 * failure in _error, sorts _vmlist by name, binds it to the combo box and reselects the machine
 * whose guid is already in VMConfig. Next refuses to advance while loading, after a failed load or
 * with nothing selected; otherwise it writes the chosen guid and name back to the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using HyperVVMPlugin.Properties;

namespace HyperVVMPlugin
{
    public class VMSelectionPage : UserControl, IWizardPage
    {
        /// <summary>
        /// Written by the worker thread in DoWork and read on the UI thread only in
        /// RunWorkerCompleted, after the worker has finished.
        /// </summary>
        List<HyperVVMReference> _vmlist = new List<HyperVVMReference>();
        private IWizard _host;
        /// <summary>
        /// True after the most recent load failed; Next blocks on it until a later successful load
        /// clears it.
        /// </summary>
        private bool _error;

        private IContainer components;
        private Label lblVM;
        private ComboBox cmbVirtualMachines;
        private Panel pnlWait;
        private Label lblStatus;
        private PictureBox picWaiticon;
        private BackgroundWorker bwVMWorker;

        public VMSelectionPage(IWizard host)
        {
            InitializeComponent();
            _host = host;
        }

        #region IWizardPage Members

        /// <summary>
        /// Runs on every entry to the page, in either direction, so the list is reloaded each time
        /// unless a load is still running.
        /// </summary>
        public bool Activate(bool forward)
        {
            //We only want to launch the worker once.
            if (!bwVMWorker.IsBusy)
            {
                BeginPopulateVMSelection();
            }
            return true;
        }

        /// <summary>
        /// Returns an empty string on success or the exception's message on failure;
        /// RunWorkerCompleted treats a non-empty result as an error. On failure _vmlist keeps
        /// whatever it held before.
        /// </summary>
        private string TryPopulateVirtualMachineList()
        {
            try
            {
                _vmlist = HyperVCommon
                              .Get(_host.VMConfig)
                              .GetVirtualMachines();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return string.Empty;
        }

        /// <summary>
        /// Going back mid-load is blocked so the page is not left with a worker still running.
        /// </summary>
        public bool Previous()
        {
            if (bwVMWorker.IsBusy)
            {
                MessageBox.Show(Resources.Hyper_V_Management_The_wizard_is_currently_retrieving_a_list_of_Virtual_Machines__Please_wait_for_this_to_complete_, Resources.Hyper_V_Management_Please_wait, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        public bool Next()
        {
            if (bwVMWorker.IsBusy)
            {
                MessageBox.Show(Resources.Hyper_V_Management_The_wizard_is_currently_retrieving_a_list_of_Virtual_Machines__Please_wait_for_this_to_complete_, Resources.Hyper_V_Management_Please_wait, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (_error)
            {
                MessageBox.Show(Resources.Hyper_V_Management_Unable_to_continue_due_to_a_previous_error__Please_go_back_and_try_again_, Resources.Hyper_V_Management_Cannot_continue, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The as-cast yields null when nothing is selected, which covers an empty list.
            HyperVVMReference selectedVM = cmbVirtualMachines.SelectedItem as HyperVVMReference;
            if (selectedVM == null)
            {
                MessageBox.Show(@"Please select a Virtual Machine.", Resources.Hyper_V_Management_Cannot_continue, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // The guid is stored as a string; RunWorkerCompleted compares against this same key to
            // preselect the machine when the page is shown again.
            _host.VMConfig["virtualmachine"] = selectedVM.guid.ToString();
            _host.VMIdentifier = selectedVM.Name;
            return true;
        }

        public void Cleanup()
        {
        }

        public int HelpContext
        {
            get { return 16315; }
        }

        public string Title
        {
            get { return Resources.Hyper_V_Management_Hyper_V_Virtual_Machine; }
        }

        public string SubTitle
        {
            get { return Resources.Hyper_V_Management_Select_the_Virtual_Machine_to_use_for_this_configuration; }
        }

        #endregion

        /// <summary>
        /// Disables the selector and shows the wait panel before starting the worker.
        /// RunWorkerAsync throws if the worker is already busy, which is why Activate checks IsBusy
        /// first.
        /// </summary>
        private void BeginPopulateVMSelection()
        {
            pnlWait.Visible = true;
            picWaiticon.Visible = true;
            lblStatus.Visible = true;
            lblStatus.Text = Resources.Hyper_V_Management_Retrieving_Virtual_Machines___;
            lblVM.Enabled = false;
            cmbVirtualMachines.Enabled = false;
            bwVMWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread, so it touches no controls and hands its outcome back only
        /// through e.Result.
        /// </summary>
        private void bwVMWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string error = string.Empty;
            error = TryPopulateVirtualMachineList();
            VMListArgs vmla = new VMListArgs();
            vmla.error = error;

            e.Result = vmla;
        }

        private void bwVMWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pnlWait.Visible = false;
            picWaiticon.Visible = false;
            lblStatus.Visible = false;
            VMListArgs vmla = (VMListArgs)e.Result;

            // On failure the label and combo box stay disabled and the previous binding is left as
            // it was.
            if (!string.IsNullOrEmpty(vmla.error))
            {
                _error = true;
                MessageBox.Show(string.Format(Resources.Hyper_V_Management_There_was_a_problem_retrieving_the_virtual_machines___0_, vmla.error), @"Error occurred", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            _error = false;
            lblVM.Enabled = true;
            cmbVirtualMachines.Enabled = true;
            // Sorts in place before binding. Because Sorted is false, the combo box shows items in
            // list order, so the index counted below matches the display position.
            _vmlist.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCulture));
            cmbVirtualMachines.DataSource = _vmlist;
            cmbVirtualMachines.DisplayMember = "Name";

            // Restores the earlier choice when VMConfig already names a machine, for example after
            // going back and returning to this page.
            if (_host.VMConfig.ContainsKey("virtualmachine") && cmbVirtualMachines.Items.Count > 0)
            {
                string vmGuid = _host.VMConfig["virtualmachine"];
                int index = 0;
                bool foundItem = false;

                // index counts the items passed before the match. A guid matching the third item
                // gives index 2; if nothing matches, SelectedIndex is not changed.
                foreach (HyperVVMReference item in cmbVirtualMachines.Items.OfType<HyperVVMReference>())
                {
                    // Compared without regard to case, so a stored guid string in a different case
                    // from Guid.ToString's lowercase output still matches.
                    if (item.guid.ToString().Equals(vmGuid, StringComparison.CurrentCultureIgnoreCase))
                    {
                        foundItem = true;
                        break;
                    }
                    index++;
                }
                if (foundItem)
                {
                    cmbVirtualMachines.SelectedIndex = index;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblVM = new Label();
            this.cmbVirtualMachines = new ComboBox();
            this.pnlWait = new Panel();
            this.lblStatus = new Label();
            this.picWaiticon = new PictureBox();
            this.bwVMWorker = new BackgroundWorker();
            this.pnlWait.SuspendLayout();
            ((ISupportInitialize)this.picWaiticon).BeginInit();
            this.SuspendLayout();
            // 
            // lblVM
            // 
            this.lblVM.AutoSize = true;
            this.lblVM.Location = new Point(6, 12);
            this.lblVM.Name = "lblVM";
            this.lblVM.Size = new Size(80, 13);
            this.lblVM.TabIndex = 1;
            this.lblVM.Text = Resources.VMSelectionPage_InitializeComponent_Virtual_Machine;
            // 
            // cmbVirtualMachines
            // 
            this.cmbVirtualMachines.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbVirtualMachines.FormattingEnabled = true;
            this.cmbVirtualMachines.Location = new Point(9, 28);
            this.cmbVirtualMachines.Name = "cmbVirtualMachines";
            this.cmbVirtualMachines.Size = new Size(606, 21);
            this.cmbVirtualMachines.Sorted = false;
            this.cmbVirtualMachines.TabIndex = 2;
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.lblStatus);
            this.pnlWait.Controls.Add(this.picWaiticon);
            this.pnlWait.Location = new Point(246, 253);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new Size(366, 39);
            this.pnlWait.TabIndex = 10;
            this.pnlWait.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = SystemColors.ControlDarkDark;
            this.lblStatus.Location = new Point(40, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(86, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = Resources.VMSelectionPage_InitializeComponent_Current_status;
            // 
            // picWaiticon
            // 
            this.picWaiticon.Location = new Point(3, 3);
            this.picWaiticon.Name = "picWaiticon";
            this.picWaiticon.Size = new Size(28, 27);
            this.picWaiticon.TabIndex = 8;
            this.picWaiticon.TabStop = false;
            // 
            // bwVMWorker
            // 
            this.bwVMWorker.DoWork += new DoWorkEventHandler(this.bwVMWorker_DoWork);
            this.bwVMWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bwVMWorker_RunWorkerCompleted);
            // 
            // VMSelectionPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.cmbVirtualMachines);
            this.Controls.Add(this.lblVM);
            this.Name = "VMSelectionPage";
            this.Size = new Size(657, 384);
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            ((ISupportInitialize)this.picWaiticon).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    /// <summary>
    /// Carries the worker's error message from DoWork to RunWorkerCompleted through e.Result.
    /// </summary>
    internal class VMListArgs
    {
        public string error;
    }
}
