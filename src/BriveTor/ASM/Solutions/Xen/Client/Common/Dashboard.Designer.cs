namespace BriveTor.ASM.Solutions.Xen.Client.Common {
	partial class Dashboard {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Dashboard));
			this.solutionPanel = new System.Windows.Forms.Panel();
			this.toolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
			this.btnConfig = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// solutionPanel
			// 
			resources.ApplyResources(this.solutionPanel, "solutionPanel");
			this.solutionPanel.Name = "solutionPanel";
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnConfig});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// btnConfig
			// 
			this.btnConfig.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.btnConfig.Image = global::BriveTor.ASM.Solutions.Xen.Client.Common.Images.config;
			resources.ApplyResources(this.btnConfig, "btnConfig");
			this.btnConfig.Name = "btnConfig";
			this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
			// 
			// Dashboard
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.solutionPanel);
			this.DoubleBuffered = true;
			this.Name = "Dashboard";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Panel solutionPanel;
		private BriveTor.ASM.Common.Controls.GALNORIOToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton btnConfig;


	}
}
