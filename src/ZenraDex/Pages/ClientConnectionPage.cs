/*
 * A wizard page that asks for the client web site address, keeps the shared SiteInstance.Website
 * value in sync with the text box, and enables Next only while the client site data passes
 * validation. When the page is first activated for an existing configuration, the address comes
 * from the saved site list. Pressing Next first runs the client site PreRun on a background worker
 * while the page is locked. Only after that succeeds does the completion handler move the wizard
 * forward.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.DataClasses;
using BriveTor.ASM.SystemCheck;
using SiteInstance = BriveTor.ASM.SystemCheck.SiteInstance;

namespace ZenraDex.Pages
{
    public class ClientConnectionPage : WizardPageBase<ConfigurationData>
    {
        /// <summary>
        /// Makes the one-time prefill happen only on the first activation; later activations just
        /// recheck the buttons.
        /// </summary>
        private bool _initialised;
        /// <summary>
        /// tested lets OnNext through once a background check has passed; success carries the
        /// worker's result to the completion handler.
        /// </summary>
        private bool tested;
        private bool success;
        private BackgroundWorker tester;
        private ConfigurationDataDoer _configdatadoer;

        private IContainer components = null;
        private TextBox txtWebsitePath;
        private Label label1;
        private Label lblWebsitePath;
        private Label label2;
        private TableLayoutPanel tableLayoutPanel1;

        public ClientConnectionPage()
            : base("Configure client", "Provide the location of your BriveTor Web site", "Need help?", UIHelper.HelpMapping.WizardPage_Website)
        {
            InitializeComponent();
        }

        public override ButtonConfiguration InitialButtonConfiguration
        {
            get
            {
                return ButtonConfiguration.CANCEL;
            }
        }

        public override void Activate()
        {
            base.Activate();
            if (!_initialised)
            {
                if (IsExistingConfiguration())
                {
                    InitialiseWebSitePath();
                }

                _initialised = true;
            }
            else
            {
                Host.SetButtonStates(ConfigDataDoer.ClientsiteDataDoer.ValidateData() ? ButtonConfiguration.NEXT : ButtonConfiguration.CANCEL);
            }
            // Cleared on every activation, so coming back to the page always forces a new check
            // before Next can pass.
            tested = success = false;
        }
        
        /// <summary>
        /// Returns false to keep the wizard on this page while checking; when the check passes, the
        /// completion handler calls the controller's OnNext again, and this time tested is true, so
        /// it returns true.
        /// </summary>
        public override bool OnNext()
        {
            if (!tested)
            {
                tester = new BackgroundWorker();
                tester.DoWork += tester_DoWork;
                tester.RunWorkerCompleted += tester_RunWorkerCompleted;
                txtWebsitePath.Enabled = false;
                Host.SetButtonStates(ButtonConfiguration.NONE);
                tester.RunWorkerAsync();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs after DoWork finishes; the box and Next are enabled again in both cases, so a
        /// failed check can be retried.
        /// </summary>
        void tester_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            txtWebsitePath.Enabled = true;
            Host.SetButtonStates(ButtonConfiguration.NEXT);
            if (!success)
            {
                Host.ShowMessage("No BriveTor site could be found");
            }
            else
            {
                tested = true;
                Host.WizardController.OnNext();
            }
        }
        
        /// <summary>
        /// Runs on the worker thread; only the success flag is written here, and the controls are
        /// changed in the completion handler.
        /// </summary>
        void tester_DoWork(object sender, DoWorkEventArgs e)
        {
            success = ConfigDataDoer.ClientsiteDataDoer.PreRun();
        }

        /// <summary>
        /// Cast lazily and cached; the result is null when the page's DataDoer is not a
        /// ConfigurationDataDoer.
        /// </summary>
        public ConfigurationDataDoer ConfigDataDoer
        {
            get
            {
                if (_configdatadoer == null)
                {
                    _configdatadoer = DataDoer as ConfigurationDataDoer;
                }
                return _configdatadoer;
            }
        }

        /// <summary>
        /// Any key press invalidates an earlier check and revalidates straight away.
        /// </summary>
        private void txtWebsitePath_KeyUp(object sender, KeyEventArgs e)
        {
            tested = false;
            Data.SiteInstance.Website = txtWebsitePath.Text;
            Host.SetButtonStates(ConfigDataDoer.ClientsiteDataDoer.ValidateData() ? ButtonConfiguration.NEXT : ButtonConfiguration.CANCEL);
        }

        private bool IsExistingConfiguration()
        {
            string IsExistingConfiguration = Registry.LoadSetting(Registry.RegistrySetting.IsExisting);
            // Only the exact lowercase string "true" counts; any other value or a missing setting
            // means a new configuration.
            if (!string.IsNullOrEmpty(IsExistingConfiguration) && IsExistingConfiguration == "true")
            {
                return true;
            }
            
            return false;
        }

        private void InitialiseWebSitePath()
        {
            // Setting the text here also raises TextChanged, which repeats the same update and
            // validation.
            string cboValue = SiteInstance.GetURLFromSiteList(false);
            txtWebsitePath.Text = cboValue;
            Data.SiteInstance.Website = cboValue;
            Host.SetButtonStates(ConfigDataDoer.ClientsiteDataDoer.ValidateData() ? ButtonConfiguration.NEXT : ButtonConfiguration.CANCEL);
        }

        /// <summary>
        /// Also fires for text set by code, such as the prefill, not only for typing.
        /// </summary>
        private void txtWebsitePath_TextChanged(object sender, EventArgs e)
        {
            tested = false;

            Data.SiteInstance.Website = txtWebsitePath.Text;
            Host.SetButtonStates(ConfigDataDoer.ClientsiteDataDoer.ValidateData() ? ButtonConfiguration.NEXT : ButtonConfiguration.CANCEL);
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ClientConnectionPage));
            this.txtWebsitePath = new TextBox();
            this.label1 = new Label();
            this.lblWebsitePath = new Label();
            this.label2 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtWebsitePath
            // 
            resources.ApplyResources(this.txtWebsitePath, "txtWebsitePath");
            this.tableLayoutPanel1.SetColumnSpan(this.txtWebsitePath, 2);
            this.txtWebsitePath.Name = "txtWebsitePath";
            this.txtWebsitePath.TextChanged += new EventHandler(this.txtWebsitePath_TextChanged);
            this.txtWebsitePath.KeyUp += new KeyEventHandler(this.txtWebsitePath_KeyUp);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 3);
            this.label1.Name = "label1";
            // 
            // lblWebsitePath
            // 
            resources.ApplyResources(this.lblWebsitePath, "lblWebsitePath");
            this.lblWebsitePath.Name = "lblWebsitePath";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblWebsitePath, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtWebsitePath, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ClientConnectionPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ClientConnectionPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
