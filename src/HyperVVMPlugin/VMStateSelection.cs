/*
 * Wizard page where the user chooses how the virtual machine is left, stored as a VMState in the
 * HyperVContext reached through the host's ProviderContext. Activate checks the radio button that
 * matches the stored state. Next writes the checked button back as a VMState, and Previous resets
 * the state to Unspecified.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using HyperVVMPlugin.Properties;

namespace HyperVVMPlugin
{
    public class VMStateSelection : UserControl, IWizardPage
    {
        IWizard _host;

        private IContainer components;
        private RadioButton optPoweroffsnap;
        private RadioButton optSuspendsnap;
        private RadioButton optRevertsnap;
        private RadioButton optLeaverunning;
        private Panel pnlWait;
        private Label lblStatus;
        private PictureBox picWaiticon;
        private Label lblSuccess;
        private RadioButton optTakeSnapshot;

        /// <summary>
        /// The cast throws if ProviderContext holds a different type.
        /// </summary>
        private HyperVContext Context
        {
            get { return (HyperVContext)_host.ProviderContext; }
        }

        public VMStateSelection(IWizard host)
        {
            InitializeComponent();
            _host = host;
        }

        #region IWizardPage Members

        public bool Activate(bool forward)
        {
            pnlWait.Visible = false;
            // PowerOffSnapshot and Unspecified both fall to the default branch, so a fresh or
            // reset context shows the power-off-and-snapshot option.
            switch (Context.CleanupState)
            {
                case VMState.LeaveAlone:
                    optLeaverunning.Checked = true;
                    break;
                case VMState.Revert:
                    optRevertsnap.Checked = true;
                    break;
                case VMState.SuspendSnapshot:
                    optSuspendsnap.Checked = true;
                    break;
                case VMState.TakeSnapshot:
                    optTakeSnapshot.Checked = true;
                    break;
                default:
                    optPoweroffsnap.Checked = true;
                    break;
            }
            return true;
        }

        public bool Previous()
        {
            // Clearing the choice means that coming forward again shows the default option, not
            // the last pick.
            Context.CleanupState = VMState.Unspecified;
            return true;
        }

        public bool Next()
        {
            // The radio buttons share one parent, so at most one is checked. The final else is
            // reached only when none is.
            if (optLeaverunning.Checked == true)
            {
                Context.CleanupState = VMState.LeaveAlone;
            }
            else if (optPoweroffsnap.Checked == true)
            {
                Context.CleanupState = VMState.PowerOffSnapshot;
            }
            else if (optRevertsnap.Checked == true)
            {
                Context.CleanupState = VMState.Revert;
            }
            else if (optSuspendsnap.Checked == true)
            {
                Context.CleanupState = VMState.SuspendSnapshot;
            }
            else if (optTakeSnapshot.Checked == true)
            {
                Context.CleanupState = VMState.TakeSnapshot;
            }
            else
            {
                Context.CleanupState = VMState.Unspecified;
            }
            return true;
        }

        public void Cleanup()
        {
        }

        public int HelpContext
        {
            get { return 16316; }
        }

        public string Title
        {
            get { return Resources.Hyper_V_Management_Virtual_machine_state; }
        }

        public string SubTitle
        {
            get { return Resources.Hyper_V_Management_Specify_how_the_wizard_should_leave_the_virtual_machine; }
        }
        #endregion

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
            this.optPoweroffsnap = new RadioButton();
            this.optSuspendsnap = new RadioButton();
            this.optRevertsnap = new RadioButton();
            this.optLeaverunning = new RadioButton();
            this.pnlWait = new Panel();
            this.lblStatus = new Label();
            this.picWaiticon = new PictureBox();
            this.lblSuccess = new Label();
            this.optTakeSnapshot = new RadioButton();
            this.pnlWait.SuspendLayout();
            ((ISupportInitialize)this.picWaiticon).BeginInit();
            this.SuspendLayout();
            // 
            // optPoweroffsnap
            // 
            this.optPoweroffsnap.AutoSize = true;
            this.optPoweroffsnap.Location = new Point(46, 35);
            this.optPoweroffsnap.Name = "optPoweroffsnap";
            this.optPoweroffsnap.Size = new Size(288, 17);
            this.optPoweroffsnap.TabIndex = 0;
            this.optPoweroffsnap.TabStop = true;
            this.optPoweroffsnap.Text = Resources.VMStateSelection_InitializeComponent_Power_off_the_VM_and_take_a_snapshot__Recommended_;
            this.optPoweroffsnap.UseVisualStyleBackColor = true;
            // 
            // optSuspendsnap
            // 
            this.optSuspendsnap.AutoSize = true;
            this.optSuspendsnap.Location = new Point(46, 104);
            this.optSuspendsnap.Name = "optSuspendsnap";
            this.optSuspendsnap.Size = new Size(204, 17);
            this.optSuspendsnap.TabIndex = 3;
            this.optSuspendsnap.TabStop = true;
            this.optSuspendsnap.Text = Resources.VMStateSelection_InitializeComponent_Suspend_the_VM_and_take_a_snapshot;
            this.optSuspendsnap.UseVisualStyleBackColor = true;
            // 
            // optRevertsnap
            // 
            this.optRevertsnap.AutoSize = true;
            this.optRevertsnap.Location = new Point(46, 58);
            this.optRevertsnap.Name = "optRevertsnap";
            this.optRevertsnap.Size = new Size(115, 17);
            this.optRevertsnap.TabIndex = 1;
            this.optRevertsnap.TabStop = true;
            this.optRevertsnap.Text = Resources.VMStateSelection_InitializeComponent_Revert_to_snapshot;
            this.optRevertsnap.UseVisualStyleBackColor = true;
            // 
            // optLeaverunning
            // 
            this.optLeaverunning.AutoSize = true;
            this.optLeaverunning.Location = new Point(46, 81);
            this.optLeaverunning.Name = "optLeaverunning";
            this.optLeaverunning.Size = new Size(182, 17);
            this.optLeaverunning.TabIndex = 2;
            this.optLeaverunning.TabStop = true;
            this.optLeaverunning.Text = Resources.VMStateSelection_InitializeComponent_Leave_running__I_will_stop_it_myself;
            this.optLeaverunning.UseVisualStyleBackColor = true;
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.lblStatus);
            this.pnlWait.Controls.Add(this.picWaiticon);
            this.pnlWait.Location = new Point(214, 166);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new Size(366, 39);
            this.pnlWait.TabIndex = 11;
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
            this.lblStatus.Text = Resources.VMStateSelection_InitializeComponent_Current_status;
            // 
            // picWaiticon
            // 
            this.picWaiticon.Location = new Point(3, 3);
            this.picWaiticon.Name = "picWaiticon";
            this.picWaiticon.Size = new Size(28, 27);
            this.picWaiticon.TabIndex = 8;
            this.picWaiticon.TabStop = false;
            // 
            // lblSuccess
            // 
            this.lblSuccess.AutoSize = true;
            this.lblSuccess.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblSuccess.ForeColor = Color.Green;
            this.lblSuccess.Location = new Point(254, 208);
            this.lblSuccess.Name = "lblSuccess";
            this.lblSuccess.Size = new Size(95, 13);
            this.lblSuccess.TabIndex = 12;
            this.lblSuccess.Text = Resources.VMStateSelection_InitializeComponent_Action_Success;
            this.lblSuccess.Visible = false;
            // 
            // optTakeSnapshot
            // 
            this.optTakeSnapshot.AutoSize = true;
            this.optTakeSnapshot.Location = new Point(46, 127);
            this.optTakeSnapshot.Name = "optTakeSnapshot";
            this.optTakeSnapshot.Size = new Size(250, 17);
            this.optTakeSnapshot.TabIndex = 4;
            this.optTakeSnapshot.TabStop = true;
            this.optTakeSnapshot.Text = Resources.VMStateSelection_InitializeComponent_Take_a_snapshot_of_the_VM_and_leave_it_running;
            this.optTakeSnapshot.UseVisualStyleBackColor = true;
            // 
            // VMStateSelection
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblSuccess);
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.optLeaverunning);
            this.Controls.Add(this.optRevertsnap);
            this.Controls.Add(this.optSuspendsnap);
            this.Controls.Add(this.optPoweroffsnap);
            this.Controls.Add(this.optTakeSnapshot);
            this.Name = "VMStateSelection";
            this.Size = new Size(657, 384);
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            ((ISupportInitialize)this.picWaiticon).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
