namespace BriveTor.ASM.Controls
{
    partial class FirstRunInformation
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.roundedPanel1 = new BriveTor.ASM.Common.Controls.RoundedPanel(this.components);
            this.helpPanel = new System.Windows.Forms.Panel();
            this.actionPanel = new System.Windows.Forms.Panel();
            this.lblSubHeading = new System.Windows.Forms.Label();
            this.lblHeader = new System.Windows.Forms.Label();
            this.picInfoIcon = new System.Windows.Forms.PictureBox();
            this.lnkClose = new System.Windows.Forms.LinkLabel();
            this.roundedPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInfoIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // roundedPanel1
            // 
            this.roundedPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.roundedPanel1.BorderColor = System.Drawing.Color.DarkGray;
            this.roundedPanel1.Controls.Add(this.lnkClose);
            this.roundedPanel1.Controls.Add(this.helpPanel);
            this.roundedPanel1.Controls.Add(this.actionPanel);
            this.roundedPanel1.Controls.Add(this.lblSubHeading);
            this.roundedPanel1.Controls.Add(this.lblHeader);
            this.roundedPanel1.Controls.Add(this.picInfoIcon);
            this.roundedPanel1.Location = new System.Drawing.Point(3, 3);
            this.roundedPanel1.Name = "roundedPanel1";
            this.roundedPanel1.RoundedRadius = 10;
            this.roundedPanel1.Size = new System.Drawing.Size(485, 127);
            this.roundedPanel1.TabIndex = 3;
            // 
            // helpPanel
            // 
            this.helpPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.helpPanel.Location = new System.Drawing.Point(89, 90);
            this.helpPanel.Name = "helpPanel";
            this.helpPanel.Size = new System.Drawing.Size(393, 20);
            this.helpPanel.TabIndex = 9;
            // 
            // actionPanel
            // 
            this.actionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.actionPanel.Location = new System.Drawing.Point(89, 70);
            this.actionPanel.Name = "actionPanel";
            this.actionPanel.Size = new System.Drawing.Size(393, 20);
            this.actionPanel.TabIndex = 8;
            // 
            // lblSubHeading
            // 
            this.lblSubHeading.AutoSize = true;
            this.lblSubHeading.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblSubHeading.Location = new System.Drawing.Point(86, 46);
            this.lblSubHeading.Name = "lblSubHeading";
            this.lblSubHeading.Size = new System.Drawing.Size(209, 13);
            this.lblSubHeading.TabIndex = 4;
            this.lblSubHeading.Text = "So far no applications have been imported.";
            // 
            // lblHeader
            // 
            this.lblHeader.AutoSize = true;
            this.lblHeader.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblHeader.Location = new System.Drawing.Point(86, 26);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(342, 13);
            this.lblHeader.TabIndex = 3;
            this.lblHeader.Text = "This screen lists the applications that have been imported into BriveTor";
            // 
            // picInfoIcon
            // 
            this.picInfoIcon.Image = Images.InfoIcon64;
            this.picInfoIcon.Location = new System.Drawing.Point(24, 21);
            this.picInfoIcon.Name = "picInfoIcon";
            this.picInfoIcon.Size = new System.Drawing.Size(48, 48);
            this.picInfoIcon.TabIndex = 0;
            this.picInfoIcon.TabStop = false;
            // 
            // lnkClose
            // 
            this.lnkClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkClose.AutoSize = true;
            this.lnkClose.LinkColor = System.Drawing.Color.DimGray;
            this.lnkClose.Location = new System.Drawing.Point(447, 110);
            this.lnkClose.Name = "lnkClose";
            this.lnkClose.Size = new System.Drawing.Size(29, 13);
            this.lnkClose.TabIndex = 10;
            this.lnkClose.TabStop = true;
            this.lnkClose.Text = "Hide";
            this.lnkClose.Visible = false;
            this.lnkClose.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkClose_LinkClicked);
            // 
            // FirstRunInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.roundedPanel1);
            this.Name = "FirstRunInformation";
            this.Size = new System.Drawing.Size(494, 144);
            this.roundedPanel1.ResumeLayout(false);
            this.roundedPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picInfoIcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox picInfoIcon;
        private BriveTor.ASM.Common.Controls.RoundedPanel roundedPanel1;
        private System.Windows.Forms.Label lblSubHeading;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Panel actionPanel;
        private System.Windows.Forms.Panel helpPanel;
        private System.Windows.Forms.LinkLabel lnkClose;
    }
}
