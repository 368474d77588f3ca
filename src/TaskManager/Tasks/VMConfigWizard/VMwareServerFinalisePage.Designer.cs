namespace TaskManager.Tasks.VMConfigWizard {
	partial class VMwareServerFinalisePage {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.radPowerOff = new System.Windows.Forms.RadioButton();
			this.radLeaveRunning = new System.Windows.Forms.RadioButton();
			this.radSuspend = new System.Windows.Forms.RadioButton();
			this.radRevert = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// radPowerOff
			// 
			this.radPowerOff.AutoSize = true;
			this.radPowerOff.Checked = true;
			this.radPowerOff.Location = new System.Drawing.Point(20, 10);
			this.radPowerOff.Name = "radPowerOff";
			this.radPowerOff.Size = new System.Drawing.Size(237, 17);
			this.radPowerOff.TabIndex = 1;
			this.radPowerOff.TabStop = true;
			this.radPowerOff.Text = "Power off and take snapshot (recommended)";
			this.tooltip.SetToolTip(this.radPowerOff, "Powered off is the most reliable state since the VM will perform a clean boot befo" +
					"re each task");
			this.radPowerOff.UseVisualStyleBackColor = true;
			// 
			// radLeaveRunning
			// 
			this.radLeaveRunning.AutoSize = true;
			this.radLeaveRunning.Location = new System.Drawing.Point(20, 85);
			this.radLeaveRunning.Name = "radLeaveRunning";
			this.radLeaveRunning.Size = new System.Drawing.Size(182, 17);
			this.radLeaveRunning.TabIndex = 3;
			this.radLeaveRunning.Text = "Leave running, I will stop it myself";
			this.tooltip.SetToolTip(this.radLeaveRunning, "Please stop the VM manually either by powering off or suspending before attemptin" +
					"g Install Capture tasks");
			this.radLeaveRunning.UseVisualStyleBackColor = true;
			// 
			// radSuspend
			// 
			this.radSuspend.AutoSize = true;
			this.radSuspend.Location = new System.Drawing.Point(20, 35);
			this.radSuspend.Name = "radSuspend";
			this.radSuspend.Size = new System.Drawing.Size(158, 17);
			this.radSuspend.TabIndex = 4;
			this.radSuspend.Text = "Suspend and take snapshot";
			this.tooltip.SetToolTip(this.radSuspend, "Suspending the VM allows it to start up faster, but may not be as reliable as pow" +
					"ering it off since the VM will not perform a clean boot prior to each task");
			this.radSuspend.UseVisualStyleBackColor = true;
			// 
			// radRevert
			// 
			this.radRevert.AutoSize = true;
			this.radRevert.Location = new System.Drawing.Point(20, 60);
			this.radRevert.Name = "radRevert";
			this.radRevert.Size = new System.Drawing.Size(115, 17);
			this.radRevert.TabIndex = 5;
			this.radRevert.TabStop = true;
			this.radRevert.Text = "Revert to snapshot";
			this.tooltip.SetToolTip(this.radRevert, "Revert the VM to the snapshot state. Any changes made during the wizard will be l" +
					"ost.");
			this.radRevert.UseVisualStyleBackColor = true;
			// 
			// VMwareServerFinalisePage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.radRevert);
			this.Controls.Add(this.radSuspend);
			this.Controls.Add(this.radLeaveRunning);
			this.Controls.Add(this.radPowerOff);
			this.Name = "VMwareServerFinalisePage";
			this.Size = new System.Drawing.Size(450, 400);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ToolTip tooltip;
		private System.Windows.Forms.RadioButton radPowerOff;
		private System.Windows.Forms.RadioButton radLeaveRunning;
		private System.Windows.Forms.RadioButton radSuspend;
		private System.Windows.Forms.RadioButton radRevert;

		private Config Config {
			get { return _host.Config; }
		}

		private VMwareServerContext Context {
			get { return _host.ProviderContext as VMwareServerContext; }
		}

	}
}
