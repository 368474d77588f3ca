namespace TaskManager.Tasks.VMConfigWizard {
	partial class MSVirtualServerVMConsolePage {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MSVirtualServerVMConsolePage));
			this.label2 = new System.Windows.Forms.Label();
			this.chkSkip = new System.Windows.Forms.CheckBox();
			this.lblTestResult = new System.Windows.Forms.Label();
			this.imgTestResult = new System.Windows.Forms.PictureBox();
			this.btnTest = new System.Windows.Forms.Button();
			this.numVmrcPort = new System.Windows.Forms.NumericUpDown();
			this.tooltip = new System.Windows.Forms.ToolTip(this.components);
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numVmrcPort)).BeginInit();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(0, 59);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "&VMRC port";
			// 
			// chkSkip
			// 
			this.chkSkip.AutoSize = true;
			this.chkSkip.Location = new System.Drawing.Point(2, 109);
			this.chkSkip.Name = "chkSkip";
			this.chkSkip.Size = new System.Drawing.Size(170, 17);
			this.chkSkip.TabIndex = 4;
			this.chkSkip.Text = "&Do not display the VM console";
			this.tooltip.SetToolTip(this.chkSkip, "If this is checked then the the wizard will not attempt to display the VM remote " +
					"console. You will need to manually launch the console.");
			this.chkSkip.UseVisualStyleBackColor = true;
			this.chkSkip.CheckedChanged += new System.EventHandler(this.ConfigChanged);
			// 
			// lblTestResult
			// 
			this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right));
			this.lblTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTestResult.Location = new System.Drawing.Point(0, 146);
			this.lblTestResult.Name = "lblTestResult";
			this.lblTestResult.Size = new System.Drawing.Size(345, 16);
			this.lblTestResult.TabIndex = 2;
			this.lblTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// imgTestResult
			// 
			this.imgTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.imgTestResult.Location = new System.Drawing.Point(353, 146);
			this.imgTestResult.Name = "imgTestResult";
			this.imgTestResult.Size = new System.Drawing.Size(16, 16);
			this.imgTestResult.TabIndex = 27;
			this.imgTestResult.TabStop = false;
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTest.AutoSize = true;
			this.btnTest.Location = new System.Drawing.Point(375, 143);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(75, 23);
			this.btnTest.TabIndex = 3;
			this.btnTest.Text = "&Test";
			this.tooltip.SetToolTip(this.btnTest, "Confirm the VM remote console can be launched");
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// numVmrcPort
			// 
			this.numVmrcPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right));
			this.numVmrcPort.Location = new System.Drawing.Point(2, 75);
			this.numVmrcPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numVmrcPort.Name = "numVmrcPort";
			this.numVmrcPort.Size = new System.Drawing.Size(447, 20);
			this.numVmrcPort.TabIndex = 1;
			this.tooltip.SetToolTip(this.numVmrcPort, resources.GetString("numVmrcPort.ToolTip"));
			this.numVmrcPort.ValueChanged += new System.EventHandler(this.ConfigChanged);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(450, 52);
			this.label1.TabIndex = 28;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// MSVirtualServerVMConsolePage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.numVmrcPort);
			this.Controls.Add(this.lblTestResult);
			this.Controls.Add(this.imgTestResult);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.chkSkip);
			this.Controls.Add(this.label2);
			this.Name = "MSVirtualServerVMConsolePage";
			this.Size = new System.Drawing.Size(450, 400);
			((System.ComponentModel.ISupportInitialize)(this.imgTestResult)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numVmrcPort)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkSkip;
		private System.Windows.Forms.Label lblTestResult;
		private System.Windows.Forms.PictureBox imgTestResult;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.NumericUpDown numVmrcPort;
		private System.Windows.Forms.ToolTip tooltip;
		private System.Windows.Forms.Label label1;
		private Config Config {
			get { return _host.Config; }
		}

		private MSVirtualServerContext Context {
			get { return _host.ProviderContext as MSVirtualServerContext; }
		}
	}
}
