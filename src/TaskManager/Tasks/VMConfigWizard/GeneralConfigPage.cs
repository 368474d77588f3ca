/*
 * Collects a configuration name, description and VM provider into the wizard's shared Config and
 * tells the wizard which provider-specific pages follow. Activate rebuilds one radio button per
 * entry in _host.Providers on every visit and picks a default: on a new config's first visit the
 * first local provider, else the first listed; otherwise the button matching the provider and
 * plugin type from Config or from the user's earlier pick. Name edits and radio checks go through
 * ConfigChanged, which gates the wizard's Next button. Next validates and saves the choice into
 * Config, and the two page-list methods switch on Config.provider, so they expect Next to have
 * run.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.LanroNia.VMManagement;

namespace TaskManager.Tasks.VMConfigWizard
{
	public class GeneralConfigPage : UserControl, IWizardPage
	{
        private VMConfigWizard _host;
        /// <summary>
        /// The checked provider button, whose Tag holds its VMProviderInfo; null until a button is
        /// checked, and reset at the start of each Activate.
        /// </summary>
        private RadioButton _selected_provider;
        /// <summary>
        /// False until Activate first completes; while false, a new config gets the default-pick
        /// rules and an existing config can report its provider as missing.
        /// </summary>
        private bool _activated;

        private System.ComponentModel.IContainer components;
        private TextBox txtName;
        private TextBox txtDescription;
        private Label label1;
        private Label label2;
        private Label label3;
        private FlowLayoutPanel pnlProviders;
        private ToolTip toolTip;

        private Config Config
        {
            get { return _host.Config; }
        }

		public GeneralConfigPage(VMConfigWizard host)
		{
			_host = host;
			InitializeComponent();
		}
        #region IWizardPage Members
        public bool Activate(bool forward)
        {
            txtName.Text = this.Config.name;
            txtDescription.Text = this.Config.description;

            VMProviders provider = Config.provider;
            string plugin_type = Config.plugin_type;

            VMProviderInfo info;
            // On a return to the page, the button chosen last time overrides the Config values, so
            // the earlier pick is restored even though Next has not saved it.
            if (_selected_provider != null)
            {
                info = (VMProviderInfo)_selected_provider.Tag;

                provider = info.provider;
                plugin_type = info.type;
            }

            // The old buttons are about to be thrown away, so the selection is cleared and found
            // again among the new ones.
            _selected_provider = null;

            pnlProviders.Controls.Clear();

            foreach (VMProviderInfo provider_info in _host.Providers.Values)
            {
                RadioButton radProvider = new RadioButton();
                radProvider.AutoSize = true;
                radProvider.Text = provider_info.name;
                radProvider.Tag = provider_info;
                radProvider.CheckedChanged += new EventHandler(provider_CheckedChanged);

                if (provider_info.local)
                {
                    radProvider.Font = new Font(radProvider.Font, FontStyle.Bold);
                    radProvider.Text += " (detected local installation)";
                }

                // Example: providers [A, B local, C local] give A, then B as the first local one,
                // and C never replaces B because B is already local; in the other branch each
                // matching button overwrites the selection, so the last match in Providers order
                // wins.
                if (Config.new_vm && !_activated)
                {
                    // provider selection logic when activated while wizard is creating a new VM config
                    if (_selected_provider == null)
                    {
                        // nothing selected, select the current provider
                        _selected_provider = radProvider;
                    }
                    else if (provider_info.local && !((VMProviderInfo)_selected_provider.Tag).local)
                    {
                        // this is a local provider but the one selected is not, select this instead
                        _selected_provider = radProvider;
                    }
                }
                else
                {
                    // provider selection logic when activated while wizard is not creating a new VM config
                    if (provider == VMProviders.plugin)
                    {
                        // current provider is a plugin, select it if the plugin type matches
                        if (provider_info.provider == VMProviders.plugin && plugin_type == provider_info.type)
                            _selected_provider = radProvider;
                    }
                    else if (provider == provider_info.provider)
                    {
                        // current provider matches, select it
                        _selected_provider = radProvider;
                    }
                }

                pnlProviders.Controls.Add(radProvider);

                toolTip.SetToolTip(radProvider, provider_info.description);
            }

            // Setting Checked raises provider_CheckedChanged, which stores the same button and
            // refreshes Next; when nothing matched an existing config on its first visit, the user
            // is told the old provider is gone and must choose another.
            if (_selected_provider != null)
            {
                // provider selected
                _selected_provider.Checked = true;
            }
            else if (!Config.new_vm && !_activated)
            {
                // current provider not found and wizard is not creating a new VM config
                MessageBox.Show(this, String.Format("The original VM provider '{0}' is no longer available.\r\n\r\n",
                    Config.provider == VMProviders.plugin ?
                    Config.plugin_path :
                    Config.provider.ToString()
                    ) +
                    "Please select an alternative provider or cancel the wizard to preserve the current provider.",
                    "VM Provider Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            // Set after the selection logic so later visits keep the user's pick instead of
            // reapplying the new-config defaults or repeating the missing-provider message.
            _activated = true;

            // Refreshes Next with the restored name and selection; the radio handler does not run
            // when no button was checked.
            ConfigChanged(null, null);

            return true;
        }

        public bool Previous()
        {
            Cleanup();
            return true;
        }
        public bool Next()
        {
            string error = null;

            // Checks run in order and only the first failure is shown; the name clash test ignores
            // case, so "Test" is rejected when "test" exists.
            if (String.IsNullOrEmpty(txtName.Text))
            {
                error = "Please specify a Configuration Name.";
            }
            else if (_host.ExistingNames.Any(name => String.Compare(name, txtName.Text, true) == 0))
            {
                error = "The Configuration Name is already in use. Please specify a unique configuration name.";
            }
            else if (_selected_provider == null)
            {
                error = "Please select a VM provider.";
            }

            if (!String.IsNullOrEmpty(error))
            {
                MessageBox.Show(this, error, "BriveTor VM Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // save the config
            VMProviderInfo provider_info = (VMProviderInfo)_selected_provider.Tag;

            // The plugin type and path are copied for every provider, not only plugins, so they
            // always reflect the chosen VMProviderInfo.
            Config.name = txtName.Text;
            Config.description = txtDescription.Text;
            Config.provider = provider_info.provider;
            Config.plugin_type = provider_info.type;
            Config.plugin_path = provider_info.path;

            return true;
        }

        public void Cleanup()
        {
        }

        public int HelpContext
        {
            get { return 16259; }
        }
        public string Title
        {
            get { return "Virtual machine configuration details"; }
        }
        public string SubTitle
        {
            get { return "Choose provider and enter name and description"; }
        }

        /// <summary>
        /// Maps Config.provider, as saved by Next, to the pages that set the provider up; the
        /// plugin case asks the checked button's vmm for its pages, and any unlisted provider value
        /// yields null.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IWizardPage> GetWizardConfigPages()
        {
            VMProviders provider = Config.provider;

            switch (provider)
            {
                case VMProviders.virtual_server:
                    return new IWizardPage[]
                    {
                        new MSVirtualServerHostPage(_host),
                        new MSVirtualServerVMPage(_host),
                        new MSVirtualServerVMConsolePage(_host)
                    };

                case VMProviders.vmware_server:
                    return new IWizardPage[]
                    {
                        new VMwareServerHostPage(_host),
                        new VMwareServerVMPage(_host)
                    };

                case VMProviders.vmware_workstation:
                    return new IWizardPage[]
                    {
                        new VMwareWorkstationVMPage(_host),
                        new VMwareWorkstationSnapshotPage(_host)
                    };

                case VMProviders.plugin:
                    return ((VMProviderInfo)_selected_provider.Tag).vmm.GetWizardConfigPages(_host);
            }

            return null;
        }

        /// <summary>
        /// Same mapping for the closing pages: one finalise page per built-in provider, plugin
        /// pages from its vmm, null otherwise.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IWizardPage> GetWizardFinalisePages()
        {
            VMProviders provider = Config.provider;

            switch (provider)
            {
                case VMProviders.virtual_server:
                    return new IWizardPage[]
                    {
                        new MSVirtualServerFinalisePage(_host)
                    };

                case VMProviders.vmware_server:
                    return new IWizardPage[]
                    {
                        new VMwareServerFinalisePage(_host)
                    };

                case VMProviders.vmware_workstation:
                    return new IWizardPage[]
                    {
                        new VMwareWorkstationFinalisePage(_host)
                    };

                case VMProviders.plugin:
                    return ((VMProviderInfo)_selected_provider.Tag).vmm.GetWizardFinalisePages(_host);
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Runs for both the button being cleared and the one being checked; only the checked one
        /// is stored, so unchecking never resets the selection to null.
        /// </summary>
        private void provider_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radProvider = sender as RadioButton;

            if (radProvider == null)
                return;

            if (radProvider.Checked)
                _selected_provider = radProvider;

            ConfigChanged(sender, e);
        }
        /// <summary>
        /// Wired to txtName.TextChanged and called from Activate and the radio handler; the
        /// description is optional and plays no part.
        /// </summary>
        private void ConfigChanged(object sender, EventArgs e)
        {
            _host.NextEnabled = !String.IsNullOrEmpty(txtName.Text) && _selected_provider != null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the provider panel starts empty and grows top-down as Activate adds
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlProviders = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(2, 16);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(447, 20);
            this.txtName.TabIndex = 1;
            this.toolTip.SetToolTip(this.txtName, "Specify a unique name to identify this VM configuration");
            this.txtName.TextChanged += new System.EventHandler(this.ConfigChanged);
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.Location = new System.Drawing.Point(2, 66);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(447, 20);
            this.txtDescription.TabIndex = 3;
            this.toolTip.SetToolTip(this.txtDescription, "Specify an optional description of this VM configuration");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "C&onfiguration name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label2.Location = new System.Drawing.Point(0, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "&Description";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label3.Location = new System.Drawing.Point(0, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Virtual machine provider";
            // 
            // pnlProviders
            // 
            this.pnlProviders.AutoSize = true;
            this.pnlProviders.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlProviders.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.pnlProviders.Location = new System.Drawing.Point(0, 116);
            this.pnlProviders.Name = "pnlProviders";
            this.pnlProviders.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.pnlProviders.Size = new System.Drawing.Size(10, 0);
            this.pnlProviders.TabIndex = 5;
            // 
            // GeneralConfigPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pnlProviders);
            this.Name = "GeneralConfigPage";
            this.Size = new System.Drawing.Size(450, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
