namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    partial class XenVersionSelectionPage
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(XenVersionSelectionPage));
            this.rbXenDesktop = new System.Windows.Forms.RadioButton();
            this.rbXenApp = new System.Windows.Forms.RadioButton();
            this.cbOs = new System.Windows.Forms.ComboBox();
            this.cbXenVersion = new System.Windows.Forms.ComboBox();
            this.lblXenVersion = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.cbUseAppV = new System.Windows.Forms.CheckBox();
            this.cbx64 = new System.Windows.Forms.CheckBox();
            this.lblImage = new System.Windows.Forms.Label();
            this.cbImages = new System.Windows.Forms.ComboBox();
            this.lblNotification = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblShortTitle = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblPlatformParameters = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // rbXenDesktop
            // 
            resources.ApplyResources(this.rbXenDesktop, "rbXenDesktop");
            this.rbXenDesktop.Name = "rbXenDesktop";
            this.rbXenDesktop.UseVisualStyleBackColor = true;
            // 
            // rbXenApp
            // 
            resources.ApplyResources(this.rbXenApp, "rbXenApp");
            this.rbXenApp.Name = "rbXenApp";
            this.rbXenApp.UseVisualStyleBackColor = true;
            // 
            // cbOs
            // 
            this.cbOs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOs.FormattingEnabled = true;
            resources.ApplyResources(this.cbOs, "cbOs");
            this.cbOs.Name = "cbOs";
            // 
            // cbXenVersion
            // 
            this.cbXenVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbXenVersion.FormattingEnabled = true;
            resources.ApplyResources(this.cbXenVersion, "cbXenVersion");
            this.cbXenVersion.Name = "cbXenVersion";
            // 
            // lblXenVersion
            // 
            resources.ApplyResources(this.lblXenVersion, "lblXenVersion");
            this.lblXenVersion.Name = "lblXenVersion";
            // 
            // lblVersion
            // 
            resources.ApplyResources(this.lblVersion, "lblVersion");
            this.lblVersion.Name = "lblVersion";
            // 
            // cbUseAppV
            // 
            resources.ApplyResources(this.cbUseAppV, "cbUseAppV");
            this.cbUseAppV.Name = "cbUseAppV";
            this.cbUseAppV.UseVisualStyleBackColor = true;
            // 
            // cbx64
            // 
            resources.ApplyResources(this.cbx64, "cbx64");
            this.cbx64.Name = "cbx64";
            this.cbx64.UseVisualStyleBackColor = true;
            // 
            // lblImage
            // 
            resources.ApplyResources(this.lblImage, "lblImage");
            this.lblImage.Name = "lblImage";
            // 
            // cbImages
            // 
            this.cbImages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImages.FormattingEnabled = true;
            resources.ApplyResources(this.cbImages, "cbImages");
            this.cbImages.Name = "cbImages";
            // 
            // lblNotification
            // 
            resources.ApplyResources(this.lblNotification, "lblNotification");
            this.lblNotification.BackColor = System.Drawing.SystemColors.Info;
            this.lblNotification.Name = "lblNotification";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblShortTitle
            // 
            resources.ApplyResources(this.lblShortTitle, "lblShortTitle");
            this.lblShortTitle.Name = "lblShortTitle";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // tbDescription
            // 
            resources.ApplyResources(this.tbDescription, "tbDescription");
            this.tbDescription.Name = "tbDescription";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // lblPlatformParameters
            // 
            resources.ApplyResources(this.lblPlatformParameters, "lblPlatformParameters");
            this.lblPlatformParameters.Name = "lblPlatformParameters";
            // 
            // XenVersionSelectionPage
            // 
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblPlatformParameters);
            this.Controls.Add(this.lblShortTitle);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblNotification);
            this.Controls.Add(this.lblImage);
            this.Controls.Add(this.cbImages);
            this.Controls.Add(this.cbx64);
            this.Controls.Add(this.cbUseAppV);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblXenVersion);
            this.Controls.Add(this.rbXenDesktop);
            this.Controls.Add(this.rbXenApp);
            this.Controls.Add(this.cbOs);
            this.Controls.Add(this.cbXenVersion);
            this.Name = "XenVersionSelectionPage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbXenDesktop;
        private System.Windows.Forms.RadioButton rbXenApp;
        private System.Windows.Forms.ComboBox cbOs;
        private System.Windows.Forms.Label lblXenVersion;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.CheckBox cbUseAppV;
        private System.Windows.Forms.CheckBox cbx64;
        private System.Windows.Forms.Label lblImage;
        private System.Windows.Forms.ComboBox cbImages;
        private System.Windows.Forms.Label lblNotification;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbXenVersion;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblShortTitle;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblPlatformParameters;
    }
}
