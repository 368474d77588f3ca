using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Settings.Controls;

namespace BriveTor.ASM.Settings
{
    /// <summary>
    /// The Virtual Machines settings page (Install Capture): the user's VM configurations, kept on the server. Add walks
    /// through a new one in VirtualMachineForm's configuration wizard, Wizard through the selected one, and Edit opens
    /// it in VirtualMachineForm; each saves it back. Delete removes it.
    /// </summary>
    public class VirtualMachines : BaseSettingsControl, ISettingsControl
    {
        private ListBox lstConfigurations;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnWizard;
        private Button btnDelete;

        public VirtualMachines()
            : base("Virtual Machines", SettingsContext.InstallCapture, UIHelper.HelpMapping.Settings_Virtual_Machines)
        {
            InitializeComponent();
        }

        public void LoadSettings()
        {
            lstConfigurations.Items.Clear();
            lstConfigurations.Items.AddRange(VMConfigurationFacade.RetrieveUserVMConfigurations());
        }

        /// <summary>
        /// There is nothing to save on OK, because each add, edit or delete goes to the server as
        /// it happens.
        /// </summary>
        public bool SaveSettings()
        {
            return true;
        }

        private IEnumerable<VMConfiguration> Configurations
        {
            // Every list item must be a VMConfiguration, or the cast throws while enumerating.
            get { return lstConfigurations.Items.Cast<VMConfiguration>(); }
        }

        // the configuration in VirtualMachineForm, shown (edit) or walked through by its wizard (new or not)
        private void Open(VMConfiguration configuration, bool wizard, bool new_vm)
        {
            // These are the names of the other configurations, so the form can tell a name is
            // taken. The match is by reference, so a new configuration is compared against every
            // listed name. ToList takes the names now, before a save reloads the list.
            IEnumerable<string> existing_names = Configurations.Where(c => c != configuration).Select(c => c.Name).ToList();
            using (VirtualMachineForm form = new VirtualMachineForm(configuration.Name, existing_names, configuration.ConfigXml))
            {
                // The name and XML are written into the configuration object before the server
                // call. If that call fails, the object keeps the new values until the list is
                // reloaded.
                form.SaveConfig += (name, configxml) =>
                {
                    configuration.Name = name;
                    configuration.ConfigXml = configxml;
                    try
                    {
                        VMConfigurationFacade.SaveUserVMConfigurations(new VMConfiguration[] { configuration });
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.Message, "Unable to save the virtual machine configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Reloads from the server after every attempt, successful or not. The list
                    // items are replaced, so the configuration passed to Open is no longer one of
                    // them.
                    LoadSettings();
                };
                if (wizard)
                    form.RunWizard(new_vm);
                else
                    form.ShowDialog(this);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A new configuration starts with empty XML and goes straight into the wizard in new
            // mode.
            Open(new VMConfiguration { Name = "New VM configuration", ConfigXml = string.Empty }, true, true);
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Double-clicking the list also routes here. With nothing selected, nothing happens.
            if (lstConfigurations.SelectedItem != null)
                Open((VMConfiguration)lstConfigurations.SelectedItem, false, false);
        }

        private void btnWizard_Click(object sender, EventArgs e)
        {
            if (lstConfigurations.SelectedItem != null)
                Open((VMConfiguration)lstConfigurations.SelectedItem, true, false);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lstConfigurations.SelectedItem == null)
                return;
            VMConfigurationFacade.DeleteUserVMConfigurations(new VMConfiguration[] { (VMConfiguration)lstConfigurations.SelectedItem });
            // Reloads from the server so the list shows what remains after the delete.
            LoadSettings();
        }

        private void InitializeComponent()
        {
            this.lstConfigurations = new ListBox();
            this.btnAdd = new Button();
            this.btnEdit = new Button();
            this.btnWizard = new Button();
            this.btnDelete = new Button();
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            this.tabGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstConfigurations
            // 
            this.lstConfigurations.Dock = DockStyle.Fill;
            this.lstConfigurations.DoubleClick += new EventHandler(this.btnEdit_Click);
            // 
            // buttons: btnAdd, btnEdit, btnWizard, btnDelete
            // 
            buttons.Dock = DockStyle.Right;
            buttons.FlowDirection = FlowDirection.TopDown;
            buttons.Width = 90;
            this.btnAdd.Text = "&Add...";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnEdit.Text = "&Edit...";
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            this.btnWizard.Text = "&Wizard...";
            this.btnWizard.Click += new EventHandler(this.btnWizard_Click);
            this.btnDelete.Text = "&Delete";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            buttons.Controls.AddRange(new Control[] { this.btnAdd, this.btnEdit, this.btnWizard, this.btnDelete });
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.lstConfigurations);
            this.tabGeneral.Controls.Add(buttons);
            this.tabGeneral.Text = "Virtual Machines";
            this.tabGeneral.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
