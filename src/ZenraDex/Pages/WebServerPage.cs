/*
 * Wizard page for choosing between two web server radio options, where what can be chosen depends
 * on whether IIS was detected when the page was constructed. Activate sets the server type from
 * that detection, restores a saved option for this page when IIS exists, and enables only the
 * matching radio button. Changing either radio button recomputes the server type and refreshes the
 * side panel. OnNext writes the account flags, application pool and port into the shared
 * configuration data and logs them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.SystemCheck;
using ZenraDex.DataClasses;
using ZenraDex.Interfaces;

namespace ZenraDex.Pages
{
    public class WebServerPage : WizardPageBase<ConfigurationData>, IOption, IContext
    {
        private const string PAGE_NAME = "Web server";

        /// <summary>
        /// Detected once in the constructor; the version numbers returned with it are not kept.
        /// </summary>
        private bool _isIISInstalled;

        /// <summary>
        /// Page to select IIS or Non IIS web server
        /// </summary>
        public WebServerPage()
            : base(PAGE_NAME, "What type of web server are you using?", "Need help?", UIHelper.HelpMapping.WebServerPage)
        {
            InitializeComponent();

            int nOutIISMajorVersion = 0;
            int nOutIISMinorVersion = 0;

            _isIISInstalled = IIS.IsIISInstalled(out nOutIISMajorVersion, out nOutIISMinorVersion);
        }

        /// <summary>
        /// Validate and save data
        /// </summary>
        /// <returns></returns>
        public override bool OnNext()
        {
            // Both flags mirror the state of rdoEnterprise.
            Data.Database.CreatingLocalServiceAccount = this.rdoEnterprise.Checked;
            Data.Database.localAccountCreationPossible = this.rdoEnterprise.Checked;

            // Without IIS there is no pool to look up, so the pool name is stored as empty.
            if (_isIISInstalled)
            {
                Data.Website.WebApplicationPool = IIS.GetApplicationPool(Data.Website.WebsiteName);
            }
            else
            {
                Data.Website.WebApplicationPool = String.Empty;
            }
            
            
            // Port follows the server type set by Activate or UpdateServerType: IIS gets
            // IIS_PORT_NUMBER, and AWS gets AWS_PORT_NUMBER.
            Data.Website.WebsitePort = (Data.Website.ServerType == WebsiteConfig.WebServerType.IIS) ?
                                            IIS.IIS_PORT_NUMBER : IIS.AWS_PORT_NUMBER;

            Logger.AppendToLogFile("Web site name: " + Data.Website.WebsiteName + " application: " + Data.Website.WebApplicationName + 
                " port: " + Data.Website.WebsitePort + " application pool: " + Data.Website.WebApplicationPool, TraceLevel.Info);

            return true;
        }
       
        #region IContextNOption Members

        /// <summary>
        /// A checked rdoEnterprise maps to E_SERVICES, otherwise P_INTEGRATION; setting any value
        /// other than E_SERVICES unchecks rdoEnterprise.
        /// </summary>
        public CONFIG_WIZARD_OPTION Option
        {
            get
            {
                return this.rdoEnterprise.Checked ? CONFIG_WIZARD_OPTION.E_SERVICES : CONFIG_WIZARD_OPTION.P_INTEGRATION;
            }

            set
            {    
                this.rdoEnterprise.Checked = (value == CONFIG_WIZARD_OPTION.E_SERVICES);
            }
        }

        /// <summary>
        /// Read-only counterpart of Option with a different pair of values: E_INTEGRATION when
        /// rdoEnterprise is checked, otherwise P_SERVICES.
        /// </summary>
        public CONFIG_WIZARD_OPTION Context
        {
            get
            {
                return rdoEnterprise.Checked ? CONFIG_WIZARD_OPTION.E_INTEGRATION : CONFIG_WIZARD_OPTION.P_SERVICES;
            }
        }

        #endregion

        private void rdoEnterprise_CheckedChanged(object sender, EventArgs e)
        {
            UpdateServerType();
        }

        private void rdoPersonal_CheckedChanged(object sender, EventArgs e)
        {
            UpdateServerType();
        }

        private void UpdateServerType()
        {
            // A checked rdoEnterprise gives IIS, otherwise AWS, but a checked rdoPersonal with IIS
            // installed still gives IIS. Both radio handlers call this, so one switch can run it
            // twice.
            Data.Website.ServerType = rdoEnterprise.Checked ? 
                                            WebsiteConfig.WebServerType.IIS: WebsiteConfig.WebServerType.AWS;
            if (rdoPersonal.Checked && _isIISInstalled == true)
            {
                Data.Website.ServerType = WebsiteConfig.WebServerType.IIS;
            }

            Host.WizardController.RaiseSidePanelUpdateEvent();
        }

        public override void Activate()
        {
            base.Activate();

            if (_isIISInstalled)
            {
                Data.Website.ServerType = WebsiteConfig.WebServerType.IIS;
                // Reapplies a saved option for this page if one exists, otherwise defaults to
                // E_SERVICES; setting Option can raise CheckedChanged and so run UpdateServerType.
                PageOption pageOption = (this.DataDoer as ConfigurationDataDoer).GetPageOption(PAGE_NAME);

                if (pageOption != null)
                {
                    this.Option = pageOption.Option;
                }
                else
                {
                    this.Option = CONFIG_WIZARD_OPTION.E_SERVICES;
                }
            }
            else
            {
                Data.Website.ServerType = WebsiteConfig.WebServerType.AWS;
            }

            // Only one radio button is enabled with its label: rdoEnterprise when IIS is present,
            // rdoPersonal otherwise.
            rdoEnterprise.Enabled = _isIISInstalled;
            lblEnterprise.Enabled = _isIISInstalled;
            rdoPersonal.Enabled = !_isIISInstalled;
            lblPersonal.Enabled = !_isIISInstalled;
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton rdoEnterprise;
        private System.Windows.Forms.RadioButton rdoPersonal;
        private System.Windows.Forms.Label lblEnterprise;
        private System.Windows.Forms.Label lblPersonal;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebServerPage));
            this.rdoEnterprise = new System.Windows.Forms.RadioButton();
            this.rdoPersonal = new System.Windows.Forms.RadioButton();
            this.lblEnterprise = new System.Windows.Forms.Label();
            this.lblPersonal = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // rdoEnterprise
            // 
            resources.ApplyResources(this.rdoEnterprise, "rdoEnterprise");
            this.rdoEnterprise.Checked = true;
            this.rdoEnterprise.Name = "rdoEnterprise";
            this.rdoEnterprise.TabStop = true;
            this.rdoEnterprise.UseVisualStyleBackColor = true;
            this.rdoEnterprise.CheckedChanged += new System.EventHandler(this.rdoEnterprise_CheckedChanged);
            // 
            // rdoPersonal
            // 
            resources.ApplyResources(this.rdoPersonal, "rdoPersonal");
            this.rdoPersonal.Name = "rdoPersonal";
            this.rdoPersonal.TabStop = true;
            this.rdoPersonal.UseVisualStyleBackColor = true;
            this.rdoPersonal.CheckedChanged += new System.EventHandler(this.rdoPersonal_CheckedChanged);
            // 
            // lblEnterprise
            // 
            resources.ApplyResources(this.lblEnterprise, "lblEnterprise");
            this.lblEnterprise.Name = "lblEnterprise";
            // 
            // lblPersonal
            // 
            resources.ApplyResources(this.lblPersonal, "lblPersonal");
            this.lblPersonal.Name = "lblPersonal";
            // 
            // WebServerPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblPersonal);
            this.Controls.Add(this.lblEnterprise);
            this.Controls.Add(this.rdoPersonal);
            this.Controls.Add(this.rdoEnterprise);
            this.Name = "WebServerPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
