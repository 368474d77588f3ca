using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.LanroNia.VMManagement;

namespace TaskManager.Tasks.VMConfigWizard
{
    /// <summary>
    /// The wizard's last page: the configuration the earlier pages checked (provider, VM, connection, results
    /// location), which Finish keeps.
    /// </summary>
    internal class SystemCheckPage : System.Windows.Forms.UserControl, IWizardPage
    {
        private VMConfigWizard _host;
        private System.Windows.Forms.Label lblSummary;

        public SystemCheckPage(VMConfigWizard host)
        {
            _host = host;
            InitializeComponent();
        }

        #region IWizardPage Members
        public bool Activate(bool forward)
        {
            // Reads the wizard's working copy, so the summary reflects edits from every earlier
            // page.
            Config config = _host.Config;
            // Plugin providers show their plugin_type name; built-in providers show the enum name.
            lblSummary.Text = String.Format(
                "The virtual machine configuration has passed its checks.\r\n\r\n" +
                "Name:\t\t{0}\r\nProvider:\t\t{1}\r\nVirtual machine:\t{2}\r\nVM address:\t{3}:{4}\r\nResults folder:\t{5}\r\n\r\n" +
                "Click Finish to save the configuration.",
                config.name, config.provider == VMProviders.plugin ? config.plugin_type : config.provider.ToString(),
                config.vm_identifier, config.vm_address, config.remoteadmin_tcp_port, config.output_directory);
            // Enables Finish whatever state the previous page left the button in.
            _host.NextEnabled = true;
            // Returning true means the wizard never skips this page.
            return true;
        }

        public bool Next()
        {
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
            // This value is positive, so the wizard enables the help link here.
            get { return 16264; }
        }

        public string Title
        {
            get { return "System check"; }
        }

        public string SubTitle
        {
            get { return "The configuration is ready to be used"; }
        }
        #endregion

        private void InitializeComponent()
        {
            this.lblSummary = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblSummary
            // 
            this.lblSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSummary.Location = new System.Drawing.Point(0, 0);
            this.lblSummary.Size = new System.Drawing.Size(450, 400);
            // 
            // SystemCheckPage
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblSummary);
            this.Name = "SystemCheckPage";
            this.Size = new System.Drawing.Size(450, 400);
            this.ResumeLayout(false);
        }
    }
}
