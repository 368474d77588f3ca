using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.SystemCheck;
using ZenraDex.DataClasses;

namespace ZenraDex.Pages
{
    /// <summary>
    /// The name and port of the IIS web site to create for BriveTor.
    /// </summary>
    public class WebsiteNewPage : WizardPageBase<ConfigurationData>
    {
        private const string PAGE_NAME = "New web site";

        public WebsiteNewPage()
            : base(PAGE_NAME, "Name the web site that BriveTor will create in IIS", "Need help?", UIHelper.HelpMapping.WebsiteNewPage)
        {
            InitializeComponent();
        }

        public override void Activate()
        {
            base.Activate();

            txtName.Text = Data.Website.WebsiteName;
            txtPort.Text = Data.Website.WebsitePort.ToString();
        }

        public override bool OnNext()
        {
            int port;
            string name = txtName.Text.Trim();
            if (!IIS.IsValidWebsiteName(name))
            {
                Host.ShowMessage("Please enter a web site name of letters and digits only.");
                return false;
            }
            // Refuses text that is not a whole number, anything outside 1 to 65535, and ports that
            // IIS counts as well-known or reserved. The checks short-circuit, so the reserved
            // check only ever sees an in-range number.
            if (!int.TryParse(txtPort.Text.Trim(), out port) || port < 1 || port > 65535 || IIS.IsWellknownOrReservedPortNumber(port))
            {
                Host.ShowMessage("Please enter a port number from 1 to 65535 that is not reserved for another service.");
                return false;
            }

            // Nothing is written until both checks pass, so a refused page leaves the earlier
            // website data untouched.
            Data.Website.ServerType = WebsiteConfig.WebServerType.IIS;
            Data.Website.WebsiteName = name;
            Data.Website.WebApplicationName = name;
            Data.Website.WebsitePort = port;
            Data.Website.ServerURL = string.Format("http://{0}:{1}/{2}/", Machine.GetComputerName(), port, name);
            return true;
        }

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtPort;

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(10, 14);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(110, 20);
            this.lblName.Text = "Web site name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(125, 10);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(250, 20);
            this.txtName.TabIndex = 0;
            // 
            // lblPort
            // 
            this.lblPort.Location = new System.Drawing.Point(10, 46);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(110, 20);
            this.lblPort.Text = "Port:";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(125, 42);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(80, 20);
            this.txtPort.TabIndex = 1;
            // 
            // WebsiteNewPage
            // 
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.txtPort);
            this.Name = "WebsiteNewPage";
            this.ResumeLayout(false);
        }
    }
}
