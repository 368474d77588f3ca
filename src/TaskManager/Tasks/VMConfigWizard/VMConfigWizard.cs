using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection.Emit;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common;

using BriveTor.ASM.Common.WMIWrapper;
using System.Security.AccessControl;
using System.Collections;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Xml.Schema;
using VMRCClientControlLib;


namespace TaskManager.Tasks.VMConfigWizard {
    /// <summary>
    /// Configuration object representing the changes made in the virtual machine configuration task wizard.
    /// </summary>
    public class Config: ICloneable {
        #region General Machine Options
        /// <summary>
        /// True if this configuration contains no defaults
        /// </summary>
        public bool new_vm = false;
        
        /// <summary>
        /// specifies whether it's a VMware or Microsoft Virtual Server VM configuration
        /// </summary>
        public VMProviders provider;

        /// <summary>
        /// the name of this VM configuration
        /// </summary>
        public string name;

        /// <summary>
        /// additional description for this particular VM
        /// </summary>
        public string description;
        #endregion
        #region VMProvider specific settings
        /// <summary>
        /// the host address of the url of the VMprovider web service
        /// </summary>
        public string vmprovider_host_address;
        #region VMware Work Station
        /// <summary>
        /// the port on the host that the vmprovider web service listens on
        /// </summary>
        public string vmware_host_port;

        /// <summary>
        /// the username to be used to connect to the VMprovider web service
        /// </summary>
        public string vmware_username;
        /// <summary>
        /// the password to be used to connect to the VMprovider web service
        /// </summary>
        public string vmware_password;
        /// <summary>
        /// the absolute path of the root snapshot chain directory i.e.
        /// "C:\VM\WindowsXP\SP2"
        /// </summary>
        public string vmware_wks_snap_path;
        #endregion

        #region Microsoft Vitual Server
        /// <summary>
        /// the username used to connect to the virtual server host ie. for WMI to configure
        /// and start and stop the vm
        /// </summary>
        public string virtual_server_hosting_username;
        /// <summary>
        /// the password used to connect to the virtual server host ie. for WMI to configure
        /// and start and stop the vm
        /// </summary>
        public string virtual_server_hosting_password;

        /// <summary>
        /// the absolute path of the root directory where the vm will run from on the virtual server
        /// i.e. "C:\VM_Temp\TestTask"
        /// </summary>
        public string virtual_server_temp_vm_path;

        /// <summary>
        /// The port that the provider can remote into.
        /// </summary>
        public string virtual_server_vmrc_port;
        #endregion

        /// <summary>
        /// for VMware this must be path of the VMX file for the VM i.e.,
        /// "C:\Virtual Machines\TestTask\testtask.vmx"
        /// for virtual server this is the port that the virtual machine exists on i.e., "960"
        /// </summary>
        public string vm_identifier;
        #endregion

        #region RemoteAdmin settings

        /// <summary>
        /// the IP address of the VM i.e., "10.1.1.25"
        /// </summary>
        public string vm_address;

        /// <summary>
        /// Which communications channel to use to connect to the remote admin. Currently it is either named pipe or TCP.
        /// </summary>
        public VMExecutionTask.Config.RemoteAdminCommsEnum remote_admin_comms;

        /// <summary>
        /// which TCP port the remote admin will be listening on. This is only used if we are using TCP to 
        /// talk to the remote admin
        /// </summary>
        public string remoteadmin_tcp_port;

        public string remoteadmin_named_pipe_username;
        public string remoteadmin_named_pipe_password;
        #endregion

        /// <summary>
        /// The directory to use for placing results and such
        /// </summary>
        public string output_directory;
        /// <summary>
        /// Should this configuration use the Output directory that the VM specifies to us
        /// </summary>
        public bool use_vm_output_directory;
        /// <summary>
        /// path where test results file or files will be placed when they are transferred off the virtual machine 
        /// </summary>
        public string vm_output_directory;

        public string plugin_path;

        public string plugin_type;
        public Dictionary<string, string> plugin_config;
        public bool plugin_use_remoting;
        public string plugin_remoting_address;
        public int plugin_remoting_port;

        /// <summary>
        /// The timeout for a controller initiated VM action.
        /// </summary>
        public int VMActionTimeout = 20 * 60; // 20 mins by default

        /// <summary>
        /// Shallow clones this config object
        /// </summary>
        public object Clone() {
            // MemberwiseClone is shallow, so plugin_config stays the same dictionary as in the
            // source and edits to its entries reach the original config.
            return this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The sharable context object passed between pages on the wizard
    /// </summary>
    public class Context {
    }

    /// <summary>
    /// The Wizard form controlling the various pages and taking the user through
    /// configuring a VM.
    /// </summary>
    public partial class VMConfigWizard: Form, IWizard {
        #region Fields
        private Config _config;
        private Dictionary<string, VMProviderInfo> _providers = new Dictionary<string, VMProviderInfo>();
        private List<IWizardPage> _pages = new List<IWizardPage>();
        private IEnumerable<string> _existing_names;

        private VMProviders _original_provider;
        private string _original_vm_identifier;

        private string _plugin_dir;

        private int _page_index;
        /// <summary>
        /// Number of provider config pages currently inserted after the general page, so
        /// btnNext_Click can remove them again.
        /// </summary>
        private int _provider_config_pages;
        /// <summary>
        /// Number of provider finalise pages currently inserted before the last page.
        /// </summary>
        private int _provider_finalise_pages;

        private VMProviderExecutionTaskGui _vmrc;

        private VMConfigWizard.ShowHelpCallback dh;
        #endregion

        #region Constructor
        /// <param name="initial_cfg">
        /// The initial configuration that the wizard will be started with. The form will clone 
        /// this to work on so no fear of nasty interactions.
        /// </param>
        public VMConfigWizard(Config initial_cfg, IEnumerable<string> existing_names, string plugin_dir) {
            // The pages edit this clone, not the caller's object; see Config.Clone for what is
            // still shared.
            _config = (Config)initial_cfg.Clone();
            // Read after cloning, so these hold the values the wizard started with, for pages to
            // compare against.
            _original_vm_identifier = Config.vm_identifier;
            _original_provider = Config.provider;
            _existing_names = existing_names;
            _plugin_dir = plugin_dir;
            InitializeComponent();
        }
        #endregion

        #region Properties        
        public Dictionary<string, VMProviderInfo> Providers {
            get {
                return _providers;
            }
        }

        /// <summary>
        /// Infromation about the currently live config
        /// </summary>
        public Config Config {
            get {
                return _config;
            }
        }

        /// <summary>
        /// The names of existing configurations on the system to be validated against
        /// (or used to check there are no duplicates).
        /// </summary>
        public IEnumerable<string> ExistingNames {
            get { 
                return _existing_names; 
            }
        }

        public IRemoteAdminTransport RemoteAdminTransport { get; set; }
        public IRemoteAdmin2 RemoteAdmin { get; set; }

        public bool UseRemoting {
            // These properties write straight into the working config, so page changes become part
            // of what Config returns.
            get { return _config.plugin_use_remoting; }
            set { _config.plugin_use_remoting = value; }
        }

        public string RemotingAddress {
            get { return _config.plugin_remoting_address; }
            set { _config.plugin_remoting_address = value; }
        }

        public string VMIdentifier {
            get { return _config.vm_identifier; }
            set { _config.vm_identifier = value; }
        }

        public int RemotingPort {
            get { return _config.plugin_remoting_port; }
            set { _config.plugin_remoting_port = value; }
        }

        public Dictionary<string, string> VMConfig {
            get {
                return _config.plugin_config;
            }
        }

        /// <summary>
        /// the VM provider configured when the wizard was started
        /// </summary>
        public VMProviders OriginalProvider {
            get {
                return _original_provider;
            }
        }

        /// <summary>
        /// the address of the VM configured when the wizard was started
        /// </summary>
        public string OriginalVMIdentifier {
            get {
                return _original_vm_identifier;
            }
        }

        /// <summary>
        /// the install path of active VM provider or "" if it is a built-in VM provider
        /// </summary>
        public string PluginDir {
            get {
                return _plugin_dir;
            }
        }

        public object ProviderContext { get; set; }

        /// <summary>
        /// Should the back button on the interface be enabled?
        /// </summary>
        public bool BackEnabled {
            get {
                return btnBack.Enabled;
            }
            set {
                btnBack.Enabled = value;
            }
        }

        /// <summary>
        /// Should the next button on the interface be enabled?
        /// </summary>
        public bool NextEnabled {
            get {
                return btnNext.Enabled;                   
            }
            set {
                btnNext.Enabled = value;
            }
        }

        /// <summary>
        /// Should the cancel button on the interface be enabled?
        /// </summary>
        public bool CancelEnabled {
            get {
                return btnCancel.Enabled;                   
            }
            set {
                btnCancel.Enabled = value;
            }
        }

        /// <summary>
        /// Sets the text to use on the bottom-left link to get help
        /// </summary>
        public string HelpText {
            get {
                return btnHelp.Text;
            }
            set {
                btnHelp.Text = value;
            }
        }

        /// <summary>
        /// Activate the help function of the page, typically through a delegate callback.
        /// </summary>
        public void ShowHelp() {
            // Help does nothing with no OnShowHelp subscriber or when the index is outside the
            // page list.
            if (dh == null || _page_index < 0 || _page_index >= _pages.Count) {
                return;
            }
            IWizardPage page = _pages[_page_index];
            if (page == null) {
                return;
            }
            // HelpContext numbers are cast straight to HelpMapping values.
            dh((UIHelper.HelpMapping)page.HelpContext);
        }

        /// <summary>
        /// Emulate the user clicking the next button.
        /// </summary>
        public void PerformNext() {
            btnNext.PerformClick();
        }

        /// <summary>
        /// Emulate the user clicking the back button.
        /// </summary>
        public void PerformBack() {
            btnBack.PerformClick();
        }


        public void ShowVMConsole(IVMManagement provider, object vm_token)
        {
            // Only one console is kept; opening another closes the previous one first.
            if (_vmrc != null) CloseVMConsole();
            _vmrc = new VMProviderExecutionTaskGui();
            _vmrc.Configure(null, provider, vm_token);
            Form f = new Form();
            f.Text = "Virtual Machine Control";
            f.Icon = this.Icon;
            f.Controls.Add(_vmrc);
            _vmrc.Dock = DockStyle.Fill;
            f.Height = 700;
            f.Width = 900;
            f.Show();
            _vmrc.EnableVMRC();
        }

        public void CloseVMConsole()
        {
            if (_vmrc == null) return;
            // Teardown failures are ignored, and finally always clears _vmrc so a later
            // ShowVMConsole starts fresh.
            try {
                _vmrc.Disconnect();
                _vmrc.ParentForm.Close();
                _vmrc.Dispose();
            }
            catch (Exception) { }
            finally {
                _vmrc = null; // don't hold onto it
            }
        }
        #endregion

        public delegate void ShowHelpCallback(UIHelper.HelpMapping context);
        /// <summary>
        /// Handlers are kept in dh, which ShowHelp calls and ActivatePage checks to decide whether
        /// the help link is enabled.
        /// </summary>
        public event VMConfigWizard.ShowHelpCallback OnShowHelp {
            add { dh += value; }
            remove { dh -= value; }
        }

        #region Form Event Handlers
        private void VMConfigWizard_Load(object sender, EventArgs e) {
            
            //create the pages for this wizard
            _pages.Add(new WelcomePage(this));
            _pages.Add(new GeneralConfigPage(this));
            _pages.Add(new VMConnectionPage(this));
            _pages.Add(new ResultsFilesPage(this));
            _pages.Add(new SystemCheckPage(this));

            // initialise the page counting variables
            _page_index = 0;
            // The return value is ignored here, so the first page is shown even if its Activate
            // returns false.
            ActivatePage(true);
        }

        #region Page Selection
        private bool ActivatePage(bool forward) {
            // Every page must derive from Control, and only the current one is kept in the panel.
            pnlPage.Controls.Clear();
            IWizardPage page = _pages[_page_index];
            Control ctrl_page = page as Control;
            ctrl_page.Dock = DockStyle.Fill;
            pnlPage.Controls.Add(ctrl_page);

            // The button becomes Finish by page type, not by position.
            if (page is SystemCheckPage) {
                btnNext.Text = "&Finish";
                toolTip.SetToolTip(btnNext, "Click to complete the wizard");
            } else {
                btnNext.Text = "&Next";
                toolTip.SetToolTip(btnNext, "Click to proceed to the next page");
            }

            HelpText = "Need help?";
            banner.Heading = page.Title;
            banner.SubHeading = page.SubTitle;
            btnBack.Enabled = (_page_index != 0);
            // Help is enabled only for pages with a positive HelpContext and when something
            // listens to OnShowHelp.
            btnHelp.Enabled = (page.HelpContext > 0 && dh != null);
            // Returning false tells the caller to skip this page and keep moving in the same
            // direction.
            return page.Activate(forward);
        }

        private void btnNext_Click(object sender, EventArgs e) {
            // Finish cleans up from the current page back to the first, then sets DialogResult,
            // which closes the modal form.
            if (_pages[_page_index] is SystemCheckPage) {
                int i;
                for (i = _page_index; i >= 0; i--) {
                    try {
                        // A failing Cleanup is swallowed so the remaining pages still clean up and
                        // the wizard still closes.
                        _pages[i].Cleanup();
                    } catch {
                    }
                }
                this.DialogResult = DialogResult.OK;
            } else {
                // Captured before Next(), which may change the provider, so a change can be
                // detected afterwards.
                VMProviders provider = Config.provider;
                string plugin_type = Config.plugin_type;

                // active the current page
                if (_pages[_page_index].Next()) {

                    GeneralConfigPage gcp = _pages[_page_index] as GeneralConfigPage;
                    if (gcp != null) {
                        // Rebuild the provider pages when the provider or plugin type changed, or
                        // when none are in place. That is always true the first time, and every
                        // time if the provider supplies no config pages.
                        if (Config.provider != provider || 
                            (Config.provider == VMProviders.plugin && Config.plugin_type != plugin_type) || 
                            _provider_config_pages == 0)
                        {
                            // Config pages sit directly after the general page, so removing at the
                            // same index drops them one by one and disposes each.
                            for (int i = 0; i < _provider_config_pages; i++) {
                                (_pages[_page_index + 1] as Control).Dispose();
                                _pages.RemoveAt(_page_index + 1);
                            }
                            int pos = _pages.Count;
                            _pages.InsertRange(_page_index + 1, gcp.GetWizardConfigPages());
                            // Counts what was inserted: 5 pages before and 7 after gives 2, which
                            // the next rebuild removes.
                            _provider_config_pages = _pages.Count - pos;

                            // Finalise pages sit just before the last page, so Count - 2 is always
                            // the newest one left. For example, with W, G, C1, C2, Conn, R, F1, S,
                            // index 6 removes F1.
                            for (int i = 0; i < _provider_finalise_pages; i++) {
                                (_pages[_pages.Count - 2] as Control).Dispose();
                                _pages.RemoveAt(_pages.Count - 2);
                            }
                            pos = _pages.Count;
                            // Inserting at Count - 1 keeps SystemCheckPage last.
                            _pages.InsertRange(_pages.Count - 1, gcp.GetWizardFinalisePages());
                            _provider_finalise_pages = _pages.Count - pos;
                        }
                    }
                    // Skips forward past pages whose Activate returns false. SystemCheckPage
                    // always accepts, so the loop stops there at the latest.
                    do {
                        _page_index++;
                    } while (_page_index < _pages.Count && !ActivatePage(true));
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            int i;
            // Cancel cleans up the same way as Finish, ignoring failures, before closing with
            // Cancel.
            for (i = _page_index; i >= 0; i--) {
                try {
                    _pages[i].Cleanup();
                } catch {
                }
            }
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnBack_Click(object sender, EventArgs e) {
            IWizardPage page = _pages[_page_index];
            // activate the current page
            if (page.Previous()) {
                // Moves back past pages that decline activation.
                do {
                    _page_index--;
                } while (_page_index >= 0 && !ActivatePage(false));
            }
        }

        private void btnHelp_Click(object sender, EventArgs e) {
            ShowHelp();
        }

        #endregion

        #region Painting routines
        /// <summary>
        /// Draws an etched line along the top edge to separate the buttons from the page.
        /// </summary>
        private void pnlButtons_Paint(object sender, PaintEventArgs e) {
            ControlPaint.DrawBorder3D(e.Graphics, this.pnlButtons.ClientRectangle, Border3DStyle.Etched, Border3DSide.Top);
        }
        #endregion
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        private IContainer components;
        private System.Windows.Forms.LinkLabel btnHelp;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlPage;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.ToolTip toolTip;
        private Banner banner;
        private System.Windows.Forms.Panel pnlButtons;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.btnBack = new System.Windows.Forms.Button();
            this.pnlPage = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnHelp = new System.Windows.Forms.LinkLabel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.banner = new Banner();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.AutoSize = true;
            this.btnBack.BackColor = System.Drawing.Color.Transparent;
            this.btnBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnBack.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnBack.ForeColor = System.Drawing.Color.Black;
            this.btnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBack.Location = new System.Drawing.Point(390, 5);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(81, 24);
            this.btnBack.TabIndex = 1;
            this.btnBack.Text = "&Back";
            this.toolTip.SetToolTip(this.btnBack, "Move to the previous page");
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // pnlPage
            // 
            this.pnlPage.BackColor = System.Drawing.Color.Transparent;
            this.pnlPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPage.Location = new System.Drawing.Point(0, 55);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.Padding = new System.Windows.Forms.Padding(20, 20, 20, 0);
            this.pnlPage.Size = new System.Drawing.Size(659, 386);
            this.pnlPage.TabIndex = 1;
            // 
            // btnHelp
            // 
            this.btnHelp.BackColor = System.Drawing.Color.Transparent;
            this.btnHelp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHelp.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHelp.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.btnHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHelp.Location = new System.Drawing.Point(10, 0);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Padding = new System.Windows.Forms.Padding(37, 0, 0, 0);
            this.btnHelp.Size = new System.Drawing.Size(370, 33);
            this.btnHelp.TabIndex = 0;
            this.btnHelp.TabStop = true;
            this.btnHelp.Text = "&Need help?";
            this.btnHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.btnHelp, "Show help for this page");
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.AutoSize = true;
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnCancel.ForeColor = System.Drawing.Color.Black;
            this.btnCancel.Location = new System.Drawing.Point(570, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 24);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            this.toolTip.SetToolTip(this.btnCancel, "Cancel the wizard. Any changes will be lost.");
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.AutoSize = true;
            this.btnNext.BackColor = System.Drawing.Color.Transparent;
            this.btnNext.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnNext.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btnNext.ForeColor = System.Drawing.Color.Black;
            this.btnNext.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNext.Location = new System.Drawing.Point(470, 5);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(81, 24);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "&Next";
            this.toolTip.SetToolTip(this.btnNext, "Move to the next page");
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlButtons.Controls.Add(this.btnHelp);
            this.pnlButtons.Controls.Add(this.btnNext);
            this.pnlButtons.Controls.Add(this.btnBack);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 441);
            this.pnlButtons.MinimumSize = new System.Drawing.Size(382, 0);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.pnlButtons.Size = new System.Drawing.Size(659, 33);
            this.pnlButtons.TabIndex = 2;
            this.pnlButtons.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlButtons_Paint);
            // 
            // banner
            // 
            this.banner.AutoSize = true;
            this.banner.Dock = System.Windows.Forms.DockStyle.Top;
            this.banner.Heading = "Title";
            this.banner.Location = new System.Drawing.Point(0, 0);
            this.banner.Name = "banner";
            this.banner.Size = new System.Drawing.Size(659, 55);
            this.banner.SubHeading = "SubTitle";
            this.banner.TabIndex = 0;
            // 
            // VMConfigWizard
            // 
            this.AcceptButton = this.btnNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(659, 474);
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.banner);
            this.Controls.Add(this.pnlButtons);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = Images.brivetor;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(382, 170);
            this.Name = "VMConfigWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Virtual Machine Configuration";
            this.Load += new System.EventHandler(this.VMConfigWizard_Load);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Entry type of the Providers dictionary.
    /// </summary>
    public class VMProviderInfo {
        public VMProviders provider;
        public IVMManagement vmm;
        public string name;
        public string description;
        public string path;
        public string type;
        public bool local;
    }
}
