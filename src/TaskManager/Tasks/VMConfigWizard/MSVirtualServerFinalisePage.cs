/*
 * Last page for a Virtual Server configuration: offers power off, save state or leave running, and
 * records the choice in the shared MSVirtualServerContext. Save state is enabled only when the
 * context's VM supports it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.ASM.Common.WMIWrapper;
using BriveTor.LanroNia.VMManagement;

namespace TaskManager.Tasks.VMConfigWizard
{
	internal class MSVirtualServerFinalisePage : System.Windows.Forms.UserControl, IWizardPage
	{
		private VMConfigWizard _host;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip tooltip;
        private System.Windows.Forms.RadioButton radPowerOff;
        private System.Windows.Forms.RadioButton radLeaveRunning;
        private System.Windows.Forms.RadioButton radSaveState;

        private Config Config
        {
            get { return _host.Config; }
        }
        /// <summary>
        /// Null if the wizard's ProviderContext is not an MSVirtualServerContext.
        /// </summary>
        private MSVirtualServerContext Context
        {
            get { return _host.ProviderContext as MSVirtualServerContext; }
        }

        public MSVirtualServerFinalisePage(VMConfigWizard host)
		{
			_host = host;
			InitializeComponent();
		}
        #region IWizardPage Members
        /// <summary>
        /// Enables save state only when a VM is set and its COM object reports Undoable; any
        /// exception, including one from a null context, is swallowed and leaves the button as it
        /// was.
        /// </summary>
        public bool Activate(bool forward)
        {
            try
            {
                VSWVirtualMachine vm = Context.vm;

                radSaveState.Enabled = vm != null && vm.COMVirtualMachine.Undoable;
            }
            catch { }
            return true;
        }

        /// <summary>
        /// Maps the checked button to the stop action; leave running is also the result when
        /// neither of the other two is checked.
        /// </summary>
        public bool Next()
        {
            if (radPowerOff.Checked)
                Context.stop_action = MSVirtualServerContext.StopAction.PowerOff;
            else if (radSaveState.Checked)
                Context.stop_action = MSVirtualServerContext.StopAction.SaveState;
            else
                Context.stop_action = MSVirtualServerContext.StopAction.LeaveRunning;
            return true;
        }

        public bool Previous()
        {
            return true;
        }

        public void Cleanup()
        {
        }

        public int HelpContext
        {
            get { return 16272; }
        }
        public string Title
        {
            get { return "Virtual machine state"; }
        }
        public string SubTitle
        {
            get { return "Specify how the wizard should leave the virtual machine"; }
        }
        #endregion

		private void MSVirtualServerFinalisePage_Load(object sender, System.EventArgs e)
		{
		
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Power off starts checked, so Next without a change records PowerOff.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.radPowerOff = new System.Windows.Forms.RadioButton();
            this.radLeaveRunning = new System.Windows.Forms.RadioButton();
            this.radSaveState = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radPowerOff
            // 
            this.radPowerOff.AutoSize = true;
            this.radPowerOff.Checked = true;
            this.radPowerOff.Location = new System.Drawing.Point(20, 10);
            this.radPowerOff.Name = "radPowerOff";
            this.radPowerOff.Size = new System.Drawing.Size(146, 17);
            this.radPowerOff.TabIndex = 1;
            this.radPowerOff.TabStop = true;
            this.radPowerOff.Text = "Power off (recommended)";
            this.tooltip.SetToolTip(this.radPowerOff, "Powered off is the most reliable state since the VM will perform a clean boot before each task");
            this.radPowerOff.UseVisualStyleBackColor = true;
            // 
            // radLeaveRunning
            // 
            this.radLeaveRunning.AutoSize = true;
            this.radLeaveRunning.Location = new System.Drawing.Point(20, 60);
            this.radLeaveRunning.Name = "radLeaveRunning";
            this.radLeaveRunning.Size = new System.Drawing.Size(182, 17);
            this.radLeaveRunning.TabIndex = 3;
            this.radLeaveRunning.Text = "Leave running, I will stop it myself";
            this.tooltip.SetToolTip(this.radLeaveRunning, "Please stop the VM manually either by powering off or saving the running state before attempting Install Capture tasks");
            this.radLeaveRunning.UseVisualStyleBackColor = true;
            // 
            // radSaveState
            // 
            this.radSaveState.AutoSize = true;
            this.radSaveState.Location = new System.Drawing.Point(20, 35);
            this.radSaveState.Name = "radSaveState";
            this.radSaveState.Size = new System.Drawing.Size(163, 17);
            this.radSaveState.TabIndex = 4;
            this.radSaveState.Text = "Save running state (suspend)";
            this.tooltip.SetToolTip(this.radSaveState, "Saving the VM running state allows it to start up faster, but may not be as reliable as powering it off since the VM will not perform a clean boot prior to each task");
            this.radSaveState.UseVisualStyleBackColor = true;
            // 
            // MSVirtualServerFinalisePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.radSaveState);
            this.Controls.Add(this.radLeaveRunning);
            this.Controls.Add(this.radPowerOff);
            this.Name = "MSVirtualServerFinalisePage";
            this.Size = new System.Drawing.Size(450, 400);
            this.Load += new System.EventHandler(this.MSVirtualServerFinalisePage_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
