namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor {
	partial class WebsiteUrlPage {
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
			this.txtErrors = new System.Windows.Forms.TextBox();
			this.lblClickingNext = new System.Windows.Forms.Label();
			this.lblServerUrlDesc = new System.Windows.Forms.Label();
			this.txtUrl = new System.Windows.Forms.TextBox();
			this.lblServerUrl = new System.Windows.Forms.Label();
			this.lblServerType = new System.Windows.Forms.Label();
			this.txtWebsitePath = new System.Windows.Forms.TextBox();
			this.lblWebsitePath = new System.Windows.Forms.Label();
			this.rbIIS = new System.Windows.Forms.RadioButton();
			this.rbAWS = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// txtErrors
			// 
			this.txtErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtErrors.Location = new System.Drawing.Point(14, 252);
			this.txtErrors.Multiline = true;
			this.txtErrors.Name = "txtErrors";
			this.txtErrors.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtErrors.Size = new System.Drawing.Size(545, 118);
			this.txtErrors.TabIndex = 8;
			this.txtErrors.WordWrap = false;
			// 
			// lblClickingNext
			// 
			this.lblClickingNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.lblClickingNext.AutoSize = true;
			this.lblClickingNext.Location = new System.Drawing.Point(11, 383);
			this.lblClickingNext.Name = "lblClickingNext";
			this.lblClickingNext.Size = new System.Drawing.Size(214, 13);
			this.lblClickingNext.TabIndex = 9;
			this.lblClickingNext.Text = "Clicking Next will just move to the next page";
			this.lblClickingNext.Visible = false;
			// 
			// lblServerUrlDesc
			// 
			this.lblServerUrlDesc.Location = new System.Drawing.Point(49, 31);
			this.lblServerUrlDesc.Name = "lblServerUrlDesc";
			this.lblServerUrlDesc.Size = new System.Drawing.Size(513, 44);
			this.lblServerUrlDesc.TabIndex = 1;
			this.lblServerUrlDesc.Text = "Please specify the url of the BriveTor Server website.";
			// 
			// txtUrl
			// 
			this.txtUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtUrl.Location = new System.Drawing.Point(52, 63);
			this.txtUrl.Name = "txtUrl";
			this.txtUrl.Size = new System.Drawing.Size(510, 20);
			this.txtUrl.TabIndex = 2;
			// 
			// lblServerUrl
			// 
			this.lblServerUrl.AutoSize = true;
			this.lblServerUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.401869F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblServerUrl.Location = new System.Drawing.Point(28, 14);
			this.lblServerUrl.Name = "lblServerUrl";
			this.lblServerUrl.Size = new System.Drawing.Size(63, 13);
			this.lblServerUrl.TabIndex = 0;
			this.lblServerUrl.Text = "Server Url";
			// 
			// lblServerType
			// 
			this.lblServerType.AutoSize = true;
			this.lblServerType.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.401869F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblServerType.Location = new System.Drawing.Point(28, 118);
			this.lblServerType.Name = "lblServerType";
			this.lblServerType.Size = new System.Drawing.Size(74, 13);
			this.lblServerType.TabIndex = 3;
			this.lblServerType.Text = "Server Type";
			// 
			// txtWebsitePath
			// 
			this.txtWebsitePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtWebsitePath.Location = new System.Drawing.Point(111, 207);
			this.txtWebsitePath.Name = "txtWebsitePath";
			this.txtWebsitePath.Size = new System.Drawing.Size(451, 20);
			this.txtWebsitePath.TabIndex = 7;
			// 
			// lblWebsitePath
			// 
			this.lblWebsitePath.Location = new System.Drawing.Point(108, 180);
			this.lblWebsitePath.Name = "lblWebsitePath";
			this.lblWebsitePath.Size = new System.Drawing.Size(451, 24);
			this.lblWebsitePath.TabIndex = 6;
			this.lblWebsitePath.Text = "Please specify the path of the website folder.";
			// 
			// rbIIS
			// 
			this.rbIIS.AutoSize = true;
			this.rbIIS.Location = new System.Drawing.Point(52, 135);
			this.rbIIS.Name = "rbIIS";
			this.rbIIS.Size = new System.Drawing.Size(365, 17);
			this.rbIIS.TabIndex = 4;
			this.rbIIS.TabStop = true;
			this.rbIIS.Text = "IIS - The server is on another machine, or served by IIS on this machine.";
			this.rbIIS.UseVisualStyleBackColor = true;
			// 
			// rbAWS
			// 
			this.rbAWS.AutoSize = true;
			this.rbAWS.Location = new System.Drawing.Point(52, 158);
			this.rbAWS.Name = "rbAWS";
			this.rbAWS.Size = new System.Drawing.Size(438, 17);
			this.rbAWS.TabIndex = 5;
			this.rbAWS.TabStop = true;
			this.rbAWS.Text = "BriveTor Web Server - The server is local, and IIS is not configured to host the web" +
				"site.";
			this.rbAWS.UseVisualStyleBackColor = true;
			this.rbAWS.CheckedChanged += new System.EventHandler(this.rbAWS_CheckedChanged);
			// 
			// WebsiteUrlPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.rbAWS);
			this.Controls.Add(this.rbIIS);
			this.Controls.Add(this.lblServerType);
			this.Controls.Add(this.txtWebsitePath);
			this.Controls.Add(this.lblWebsitePath);
			this.Controls.Add(this.lblServerUrl);
			this.Controls.Add(this.txtUrl);
			this.Controls.Add(this.lblServerUrlDesc);
			this.Controls.Add(this.lblClickingNext);
			this.Controls.Add(this.txtErrors);
			this.Name = "WebsiteUrlPage";
			this.Size = new System.Drawing.Size(606, 410);
			this.ParentChanged += new System.EventHandler(this.RemoteAdminPage_ParentChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.TextBox txtErrors;
		private System.Windows.Forms.Label lblClickingNext;
		private System.Windows.Forms.Label lblServerUrlDesc;
		private System.Windows.Forms.TextBox txtUrl;
		private System.Windows.Forms.Label lblServerUrl;
		private System.Windows.Forms.Label lblServerType;
		private System.Windows.Forms.TextBox txtWebsitePath;
		private System.Windows.Forms.Label lblWebsitePath;
		private System.Windows.Forms.RadioButton rbIIS;
		private System.Windows.Forms.RadioButton rbAWS;
	}
}
