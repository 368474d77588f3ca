/*
 * Edits one virtual machine execution configuration stored as an XML string, and returns an
 * updated XML string through the SaveConfig event. The constructor binds the incoming XML to the
 * controls, filling gaps with defaults. LayoutControls then shows only the controls that belong to
 * the chosen provider and stacks them on the main tab page. GetConfigurationXml reads the controls
 * back into a VMExecutionTask element, which the OK button and RunWizard both hand to SaveConfig.
 * RunWizard copies the screen into a wizard Config, shows the wizard, and writes its accepted
 * result back before saving.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Properties;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using static TaskManager.Tasks.VMExecutionTask.Config;
using TaskManager.Tasks.VMConfigWizard;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Import;
using System.Reflection;
using System.Linq;

namespace BriveTor.ASM.Settings.Controls
{
    public partial class VirtualMachineForm : Form
    {
        #region Handlers

        /// <summary>
        /// Receives the configuration name taken from tbName and the root element's outer XML as
        /// produced by GetConfigurationXml.
        /// </summary>
        public delegate void SaveConfigHandler(string name, string configxml);

        /// <summary>
        /// Raised by btnOK_Click only when a subscriber exists, and by RunWizard after the wizard
        /// returns OK.
        /// </summary>
        public event SaveConfigHandler SaveConfig;

        #endregion

        #region Variables

        /// <summary>
        /// XML handed to the constructor; BindConfiguration reads it once and nothing writes it
        /// back.
        /// </summary>
        private string _configxml;

        /// <summary>
        /// Shown in tbName only when _configxml is non-empty; a new configuration starts with the
        /// name box empty.
        /// </summary>
        private string _configname;

        /// <summary>
        /// Only passed on to the wizard in RunWizard; this form does not check names against it
        /// itself.
        /// </summary>
        private IEnumerable<string> _existing_names;

        /// <summary>
        /// Filled by BindConfiguration from the stored XML plus the required keys, then rebuilt
        /// from the replaceables control on every GetConfigurationXml call.
        /// </summary>
        private List<NamedValuePair<string, string>> _replaceables;

        /// <summary>
        /// Provider names added to cboProvider at run time from plugin assembly file names;
        /// GetVMProviderSelection maps any of these to the plugin provider.
        /// </summary>
        private List<string> _additionalprovidernames = new List<string>();

        #endregion

        #region Links to VM provider configuration panels

        /// <summary>
        /// Each of these four lists names the controls one provider needs. LayoutControls shows the
        /// chosen list, hides the union of the rest, and uses the order to stack controls.
        /// </summary>
        private List<Control> _virtual_server_config_controls = new List<Control>();

        private List<Control> _vmware_server_config_controls = new List<Control>();

        private List<Control> _vmware_wks_config_controls = new List<Control>();

        /// <summary>
        /// Plugin provider list, also used by LayoutControls as the fallback when the selected
        /// entry matches none of the three built-in names.
        /// </summary>
        private List<Control> _external_provider_controls = new List<Control>();

        #endregion

        #region Constructors

        /// <summary>
        /// Initialising Constructor
        /// </summary>
        public VirtualMachineForm(string configname, IEnumerable<string> existing_names, string configxml)
        {
            // Must run first because the control lists and Tag links below refer to the
            // designer-created controls.
            InitializeComponent();
            _configxml = configxml;
            _configname = configname;
            _existing_names = existing_names;
            // Has to come before BindConfiguration, which ends with LayoutControls and so needs
            // the lists and the Tag links to labels already in place.
            PopulateVMConfigurationControls();
            BindConfiguration();
        }

        /// <summary>
        /// Sets up the arraylists of VM configuration controls
        /// </summary>
        private void PopulateVMConfigurationControls()
        {
            // Virtual Server

            _virtual_server_config_controls.Add(tbName);
            // A control's Tag holds its caption label so LayoutControls can hide and move the
            // label together with the control; the link is set where a control is first registered
            // and reused by the later lists.
            tbName.Tag = lblOptionsVMConfigurationName;

            _virtual_server_config_controls.Add(tbDescription);
            tbDescription.Tag = lblOptionsVMConfigurationDescription;

            _virtual_server_config_controls.Add(cboProvider);
            cboProvider.Tag = lblOptionsVMProvider;

            _virtual_server_config_controls.Add(tbIP);
            tbIP.Tag = lblOptionsVSMachine;

            _virtual_server_config_controls.Add(txtOptionsVSPort);
            txtOptionsVSPort.Tag = lblOptionsVSPort;

            _virtual_server_config_controls.Add(tbWorkingFolder);
            tbWorkingFolder.Tag = lblOptionsWorkingVMFolder;

            _virtual_server_config_controls.Add(tbMSIOutputLocation);
            tbMSIOutputLocation.Tag = lblOptionsMSIOutputLocation;

            _virtual_server_config_controls.Add(chkUseVMOutputLocation);
            chkUseVMOutputLocation.Tag = lblOptionsUseVMOutputLocation;

            _virtual_server_config_controls.Add(tbVMOutputLocation);
            tbVMOutputLocation.Tag = lblOptionsVMOutputLocation;

            _virtual_server_config_controls.Add(tbIdentifier);
            tbIdentifier.Tag = lblOptionsBaseVMName;

            _virtual_server_config_controls.Add(tbActionTimeout);
            tbActionTimeout.Tag = lblOptionsVMActionTimeout;

            _virtual_server_config_controls.Add(tbNeedsInputTimeout);
            tbNeedsInputTimeout.Tag = lblOptionsNeedsInputTimeout;

            _virtual_server_config_controls.Add(tbAbortInstallationTimeout);
            tbAbortInstallationTimeout.Tag = lblOptionsAbortInstallationTimeout;

            _virtual_server_config_controls.Add(cboOptionsVMCleanupAction);
            cboOptionsVMCleanupAction.Tag = lblOptionsVMCleanupAction;

            _virtual_server_config_controls.Add(tbHostingUsername);
            tbHostingUsername.Tag = lblOptionsVMHostingUsername;

            _virtual_server_config_controls.Add(tbHostingPassword);
            tbHostingPassword.Tag = lblOptionsVMHostingPassword;

            // VMware Server

            _vmware_server_config_controls.Add(tbName);
            // Shared controls are added again without a Tag because the Tag set above still
            // applies.
            _vmware_server_config_controls.Add(tbDescription);
            _vmware_server_config_controls.Add(cboProvider);
            _vmware_server_config_controls.Add(tbIP);
            _vmware_server_config_controls.Add(txtOptionsVSPort);

            _vmware_server_config_controls.Add(txtOptionsVSAdminUsername);
            txtOptionsVSAdminUsername.Tag = lblOptionsVSAdminUsername;

            _vmware_server_config_controls.Add(txtOptionsVSAdminPassword);
            txtOptionsVSAdminPassword.Tag = lblOptionsVSAdminPassword;

            _vmware_server_config_controls.Add(tbMSIOutputLocation);
            _vmware_server_config_controls.Add(chkUseVMOutputLocation);
            _vmware_server_config_controls.Add(tbVMOutputLocation);
            _vmware_server_config_controls.Add(tbIdentifier);
            _vmware_server_config_controls.Add(tbActionTimeout);
            _vmware_server_config_controls.Add(tbNeedsInputTimeout);
            _vmware_server_config_controls.Add(tbAbortInstallationTimeout);
            _vmware_server_config_controls.Add(cboOptionsVMCleanupAction);
            _vmware_server_config_controls.Add(chkOptionsVmwareNoSnap);

            // VMware Workstation

            _vmware_wks_config_controls.Add(tbName);
            // The workstation list omits the host address, port and admin credentials, so those
            // rows are hidden and the rows below move up to close the gap.
            _vmware_wks_config_controls.Add(tbDescription);
            _vmware_wks_config_controls.Add(cboProvider);
            _vmware_wks_config_controls.Add(tbMSIOutputLocation);
            _vmware_wks_config_controls.Add(chkUseVMOutputLocation);
            _vmware_wks_config_controls.Add(tbVMOutputLocation);
            _vmware_wks_config_controls.Add(tbIdentifier);

            _vmware_wks_config_controls.Add(tbBaseSnapshotPath);
            tbBaseSnapshotPath.Tag = lblOptionsBaseVMSnap;

            _vmware_wks_config_controls.Add(tbActionTimeout);
            _vmware_wks_config_controls.Add(tbNeedsInputTimeout);
            _vmware_wks_config_controls.Add(tbAbortInstallationTimeout);
            _vmware_wks_config_controls.Add(cboOptionsVMCleanupAction);

            // External Plugin

            _external_provider_controls.Add(tbName);
            // The plugin list has no tbIdentifier or tbActionTimeout, so both rows and the action
            // timeout's seconds label are hidden for plugin providers.
            _external_provider_controls.Add(tbDescription);
            _external_provider_controls.Add(cboProvider);
            _external_provider_controls.Add(tbMSIOutputLocation);
            _external_provider_controls.Add(chkUseVMOutputLocation);
            _external_provider_controls.Add(tbVMOutputLocation);
            _external_provider_controls.Add(tbNeedsInputTimeout);
            _external_provider_controls.Add(tbAbortInstallationTimeout);
            _external_provider_controls.Add(cboOptionsVMCleanupAction);
            // Duplicates in a list are harmless for display, since Contains only tests membership
            // and the Union in LayoutControls visits each control once.
            _external_provider_controls.Add(tbAbortInstallationTimeout);

            _external_provider_controls.Add(tbProviderAssembly);
            tbProviderAssembly.Tag = lblOptionsVMProviderAssembly;

            _external_provider_controls.Add(tbProviderCodeType);
            tbProviderCodeType.Tag = lblOptionsVMProviderCodeType;

            // chkUseRemoting has no Tag because its caption is its own Text.
            _external_provider_controls.Add(chkUseRemoting);
            _external_provider_controls.Add(tbRemotingAddress);
            tbRemotingAddress.Tag = lblOptionsProviderRemotingAddress;

            _external_provider_controls.Add(tbRemotingPort);
            tbRemotingPort.Tag = lblOptionsProviderRemotingPort;

        }

        #endregion

        #region Control event handlers

        /// <summary>
        /// Index 0 enables the named pipe credentials and disables the TCP port, and index 1 does
        /// the opposite; with no selection (-1) all six controls are disabled.
        /// </summary>
        private void cbOptionsRemoteAdminWithNamedPipes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is sorted, so index 0 is the named pipe entry and index 1 the TCP entry,
            // matching how GetConfigurationXml and BindConfiguration read and write the index.
            int selection = cbOptionsRemoteAdminWithNamedPipes.SelectedIndex;
            bool state = (selection == 0);
            lblOptionsPipeUsername.Enabled = state;
            txtOptionsPipeUsername.Enabled = state;
            lblOptionsPipePassword.Enabled = state;
            txtOptionsPipePassword.Enabled = state;
            // Reuses the same flag for the TCP port row, which is only enabled for index 1.
            state = (selection == 1);
            lblOptionsRemoteAdminPort.Enabled = state;
            txtOptionsRemoteAdminPort.Enabled = state;
        }

        /// <summary>
        /// Raised only for user selections, not when code sets SelectedIndex, so code that changes
        /// the provider has to call LayoutControls itself as BindConfiguration does.
        /// </summary>
        private void cboVMProvider_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (cboProvider.SelectedIndex != -1)
            {
                // Switching between the two server providers swaps 8333 and 5900 only when the
                // port still holds the other provider's default; a custom port such as 6000 is
                // kept as typed.
                if (cboProvider.Text == "Virtual Server" && txtOptionsVSPort.Text == "8333")
                {
                    txtOptionsVSPort.Text = "5900";
                }
                if (cboProvider.Text == "VMware Server" && txtOptionsVSPort.Text == "5900")
                {
                    txtOptionsVSPort.Text = "8333";
                }
            }
            // Runs for every committed choice, including the plugin entries, so the visible rows
            // and the presence of the plugin tab follow the new provider.
            LayoutControls();
        }

        #endregion

        /// <summary>
        /// Builds the VM configuration xml from the values on screen
        /// </summary>
        public string GetConfigurationXml()
        {
            // Settings go into attributes or child elements of a VMExecutionTask root.
            // BindConfiguration reads the same names back, so a renamed attribute or element here
            // must also be renamed there.
            XmlDocument _configxmldoc = new XmlDocument();
            XmlElement _root = _configxmldoc.CreateElement("VMExecutionTask");
            _configxmldoc.AppendChild(_root);
            // Written as "1" or "0"; BindConfiguration also accepts "true" when reading.
            _root.Attributes.Append(_configxmldoc.CreateAttribute("Debug")).InnerText = chkDebug.Checked ? "1" : "0";
            // Index 0 writes "Pipe" and anything else writes the TCP resource text; on reading,
            // any value other than "Pipe" maps back to TCP, so the exact resource text does not
            // matter for a round trip.
            if (cbOptionsRemoteAdminWithNamedPipes.SelectedIndex == 0)
            {
                _root.Attributes.Append(_configxmldoc.CreateAttribute("RemoteAdminComms")).InnerText = "Pipe";
            }
            else
            {
                _root.Attributes.Append(_configxmldoc.CreateAttribute("RemoteAdminComms")).InnerText = Resources.TCP;
            }
            // The three timeouts are written only when their boxes are non-empty; on reading, a
            // missing attribute leaves the designer defaults (1200, 1200 and 2400 seconds) in
            // place.
            if (!string.IsNullOrEmpty(tbActionTimeout.Text))
            {
                _root.Attributes.Append(_configxmldoc.CreateAttribute("VMActionTimeout")).InnerText = tbActionTimeout.Text;
            }
            // Written only when checked. BindConfiguration clears the box and sets it only for "1"
            // or "true", so a missing attribute reads back as unchecked.
            if (chkOptionsVmwareNoSnap.Checked)
            {
                _root.Attributes.Append(_configxmldoc.CreateAttribute("VMWareNoSnap")).InnerText = "1";
            }
            if (!string.IsNullOrEmpty(tbNeedsInputTimeout.Text))
            {
                _root.Attributes.Append(_configxmldoc.CreateAttribute("NeedsInputTimeout")).InnerText = tbNeedsInputTimeout.Text;
            }
            if (!string.IsNullOrEmpty(tbAbortInstallationTimeout.Text))
            {
                _root.Attributes.Append(_configxmldoc.CreateAttribute("AbortInstallationTimeout")).InnerText = tbAbortInstallationTimeout.Text;
            }
            // Stored as the enum name, which BindConfiguration compares with the same enum's
            // ToString values.
            _root.Attributes.Append(_configxmldoc.CreateAttribute("VMCleanupAction")).InnerText = GetVMCleanupActionSelection().ToString();
            // Every element below is written for every provider, including fields the chosen
            // provider hides, so values typed for another provider still round-trip.
            VMProviders _provider = GetVMProviderSelection();
            _root.AppendChild(_configxmldoc.CreateElement("VMDescription")).InnerText = tbDescription.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VMProvider")).InnerText = _provider.ToString();
            _root.AppendChild(_configxmldoc.CreateElement("VMServer")).InnerText = tbIP.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VMHostingUsername")).InnerText = tbHostingUsername.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VMHostingPassword")).InnerText = tbHostingPassword.Text;
            _root.AppendChild(_configxmldoc.CreateElement("BaseVMName")).InnerText = tbIdentifier.Text;
            _root.AppendChild(_configxmldoc.CreateElement("BaseSnapshotIdentifier")).InnerText = tbBaseSnapshotPath.Text;
            _root.AppendChild(_configxmldoc.CreateElement("TempVMFolder")).InnerText = tbWorkingFolder.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VMMachineName")).InnerText = txtOptionsVMMachineName.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VMNetworkCaptureOutputFolder")).InnerText = tbMSIOutputLocation.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VMUseLocalCaptureOutputFolder")).InnerText = chkUseVMOutputLocation.Checked ? "true" : "false";
            _root.AppendChild(_configxmldoc.CreateElement("VMLocalCaptureOutputFolder")).InnerText = tbVMOutputLocation.Text;
            // Built by string concatenation, so the VMToolPath setting needs its trailing path
            // separator for the file name to join correctly.
            _root.AppendChild(_configxmldoc.CreateElement("VMRTAPath")).InnerText = Properties.Settings.Default.VMToolPath + "RuntimeAnalysis.exe";
            _root.AppendChild(_configxmldoc.CreateElement("PipeUsername")).InnerText = txtOptionsPipeUsername.Text;
            _root.AppendChild(_configxmldoc.CreateElement("PipePassword")).InnerText = txtOptionsPipePassword.Text;
            // Taken from the NumericUpDown's Text, which the designer limits to 1 through 65535.
            _root.Attributes.Append(_configxmldoc.CreateAttribute("RemoteAdminTcpPort")).InnerText = txtOptionsRemoteAdminPort.Text;
            try
            {
                // Reads RTAConfig.xml from the entry assembly's folder and copies its root element
                // into the result.
                string _rtaconfigpath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                _rtaconfigpath = Path.Combine(_rtaconfigpath, "RTAConfig.xml");
                XmlDocument _rtaconfigdoc = new XmlDocument();
                // With no resolver, the document loader does not fetch external resources such as
                // DTDs while parsing.
                _rtaconfigdoc.XmlResolver = null;
                _rtaconfigdoc.Load(_rtaconfigpath);
                // Setting InnerXml to the loaded root's OuterXml nests a copy of that element
                // under VMRTAConfig without a second XML declaration.
                _root.AppendChild(_configxmldoc.CreateElement("VMRTAConfig")).InnerXml = _rtaconfigdoc.DocumentElement.OuterXml;
            }
            catch (Exception ex)
            {
                // Failure to load the file is reported but not rethrown: the VMRTAConfig element
                // is left out and the rest of the XML is still built and returned.
                ThemedMessageBox _messagebox = new ThemedMessageBox("Error initialising", "Failed to load RTAConfig.xml", "Failed to retrieve the RTAConfig.xml due to error: " + ex.Message);
                _messagebox.ShowDialog();
            }
            _root.AppendChild(_configxmldoc.CreateElement("VSAdminUsername")).InnerText = txtOptionsVSAdminUsername.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VSAdminPassword")).InnerText = txtOptionsVSAdminPassword.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VSPort")).InnerText = txtOptionsVSPort.Text;

            // The replaceables are stored as a serialized List of NamedValuePair inside this
            // element, in the shape BindConfiguration deserializes from the element's InnerXml.
            XmlElement _replaceableselement = _configxmldoc.CreateElement("ExecutionProfileReplaceables");
            XmlSerializer _replaceablesserializer = new XmlSerializer(typeof(List<NamedValuePair<string, string>>));
            StringWriter _replaceableswriter = new StringWriter();
            // The field is rebuilt from the replaceables control each time, so edits made on the
            // Replaceables tab are what get saved.
            _replaceables = new List<NamedValuePair<string, string>>();
            foreach (KeyValuePair<string, string> _replaceable in galnorioReplaceables1.Replaceables)
            {
                _replaceables.Add(new NamedValuePair<string, string>(_replaceable.Key, _replaceable.Value));
            }
            _replaceablesserializer.Serialize(_replaceableswriter, _replaceables);
            XmlDocument _replaceablesdoc = new XmlDocument();
            // Serializing to a string and reloading it lets DocumentElement.OuterXml drop the XML
            // declaration that the serializer writes, since a declaration cannot sit inside
            // another element.
            _replaceablesdoc.LoadXml(_replaceableswriter.ToString());
            // AppendChild returns the appended element, so its InnerXml receives the serialized
            // list.
            _root.AppendChild(_replaceableselement).InnerXml = _replaceablesdoc.DocumentElement.OuterXml;

            _root.AppendChild(_configxmldoc.CreateElement("VMProviderType")).InnerText = tbProviderCodeType.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VMProviderAssemblyPath")).InnerText = tbProviderAssembly.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VMProviderUseRemoting")).InnerText = chkUseRemoting.Checked ? "1" : "0";
            _root.AppendChild(_configxmldoc.CreateElement("VMProviderRemotingAddress")).InnerText = tbRemotingAddress.Text;
            _root.AppendChild(_configxmldoc.CreateElement("VMProviderRemotingPort")).InnerText = tbRemotingPort.Text;

            // The plugin settings from the key/value editor are saved as a serialized List of
            // NamedValue under VMProviderConfig, using the same reload step to drop the
            // declaration.
            List<NamedValue> namedValues = new List<NamedValue>();
            foreach (KeyValuePair<string, string> _keyvalue in keyValuesEditor1.KeyValues)
            {
                namedValues.Add(new NamedValue(_keyvalue.Key, _keyvalue.Value));
            }
            XmlElement _providerconfigelement = _configxmldoc.CreateElement("VMProviderConfig");
            XmlSerializer _providerconfigserializer = new XmlSerializer(typeof(List<NamedValue>));
            StringWriter _providerconfigwriter = new StringWriter();
            _providerconfigserializer.Serialize(_providerconfigwriter, namedValues);
            XmlDocument _providerconfigdoc = new XmlDocument();
            _providerconfigdoc.LoadXml(_providerconfigwriter.ToString());
            _root.AppendChild(_providerconfigelement).InnerXml = _providerconfigdoc.DocumentElement.OuterXml;
            // Returns only the root element's markup, with no XML declaration, which is the form
            // BindConfiguration's LoadXml accepts on the next edit.
            return _root.OuterXml;
        }

        /// <summary>
        /// Adds the provider name to the provider list if it is not already there
        /// </summary>
        private void AddProviderSelection(string name)
        {

            // Compares names case-insensitively, so a plugin named "sample" is not added when
            // "Sample" is already listed.
            bool _found = false;
            foreach (string _cboitem in cboProvider.Items)
            {
                if (_cboitem.ToUpper() == name.ToUpper())
                {
                    _found = true;
                    break;
                }
            }
            // Only new names are recorded as additional providers; a name that matches a built-in
            // entry keeps that entry's own provider mapping in GetVMProviderSelection.
            if (!_found)
            {
                cboProvider.Items.Add(name);
                _additionalprovidernames.Add(name);
            }
        }

        /// <summary>
        /// Case-insensitive lookup in _additionalprovidernames, used by GetVMProviderSelection to
        /// tell run-time plugin names from the fallback built-in entry.
        /// </summary>
        private bool IsAdditionalProvider(string name)
        {
            foreach (string _additionalname in _additionalprovidernames)
            {
                if (_additionalname.ToUpper() == name.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Derives a display name from a plugin assembly path, adds it to the provider list if
        /// needed, and selects it.
        /// </summary>
        private void SelectAdditionalProvider(string assemblypath)
        {
            string _name = Path.GetFileNameWithoutExtension(assemblypath);
            // The replacements are case-sensitive and run in order, so
            // C:\Plugins\SampleVMPlugin.dll gives "Sample" and SampleProvider.dll also gives
            // "Sample".
            string _providername = _name.Replace("VMPlugin", "").Replace("Provider", "");
            AddProviderSelection(_providername);
            // FindStringExact is used because the list is sorted, so the new item's index depends
            // on its name; the selected entry then counts as a plugin provider.
            cboProvider.SelectedIndex = cboProvider.FindStringExact(_providername);
        }

        /// <summary>
        /// Resets the controls to defaults, then overwrites them from _configxml when one was
        /// supplied. Required replaceables are then added, and the replaceables, the comms
        /// enablement and the provider layout are refreshed.
        /// </summary>
        private void BindConfiguration()
        {
            try
            {
                // Defaults applied before parsing, so an empty or partial configuration still
                // leaves both combo boxes with a selection.
                cbOptionsRemoteAdminWithNamedPipes.SelectedIndex = 0;
                cboProvider.SelectedIndex = 0;
                chkOptionsVmwareNoSnap.Checked = false;
                _replaceables = new List<NamedValuePair<string, string>>();
                // With no XML only the defaults and the required replaceables below are applied,
                // and tbName stays empty.
                if (!string.IsNullOrEmpty(_configxml))
                {
                    tbName.Text = _configname;
                    XmlDocument _configxmldoc = new XmlDocument();
                    // No resolver, so external resources named in the stored XML are not fetched
                    // while parsing.
                    _configxmldoc.XmlResolver = null;
                    _configxmldoc.LoadXml(_configxml);
                    // A document whose root is not VMExecutionTask returns here, before the
                    // replaceables and layout steps at the end of this method.
                    XmlElement _root = (XmlElement)_configxmldoc.SelectSingleNode("/VMExecutionTask");
                    if (_root == null)
                        return;
                    XmlAttribute _vmactiontimeout = _root.Attributes["VMActionTimeout"];
                    if (_vmactiontimeout != null)
                    {
                        tbActionTimeout.Text = _vmactiontimeout.InnerText;
                    }
                    // One attribute variable is reused for every attribute lookup in this method,
                    // whatever its name.
                    _vmactiontimeout = _root.Attributes["Debug"];
                    chkDebug.Checked = (_vmactiontimeout != null) && (_vmactiontimeout.InnerText == "1" || _vmactiontimeout.InnerText == "true");
                    _vmactiontimeout = _root.Attributes["NeedsInputTimeout"];
                    if (_vmactiontimeout != null)
                    {
                        tbNeedsInputTimeout.Text = _vmactiontimeout.InnerText;
                    }
                    _vmactiontimeout = _root.Attributes["AbortInstallationTimeout"];
                    if (_vmactiontimeout != null)
                    {
                        tbAbortInstallationTimeout.Text = _vmactiontimeout.InnerText;
                    }
                    // Three attributes can set the comms choice and later ones win:
                    // RemoteAdminWithTcp="true" gives TCP, but RemoteAdminComms="Pipe" after it
                    // turns the choice back to named pipe.
                    int _vmcomms = 0;
                    _vmactiontimeout = _root.Attributes["RemoteAdminWithNamedPipe"];
                    if (_vmactiontimeout != null)
                    {
                        if ((_vmactiontimeout.InnerText == "1") || (_vmactiontimeout.InnerText == "true"))
                        {
                            _vmcomms = 0;
                        }
                    }
                    _vmactiontimeout = _root.Attributes["RemoteAdminWithTcp"];
                    if (_vmactiontimeout != null)
                    {
                        if (_vmactiontimeout.InnerText == "1" || _vmactiontimeout.InnerText == "true")
                        {
                            _vmcomms = 1;
                        }
                    }
                    // This is the attribute GetConfigurationXml writes; any value other than
                    // "Pipe" selects TCP.
                    _vmactiontimeout = _root.Attributes["RemoteAdminComms"];
                    if (_vmactiontimeout != null)
                    {
                        _vmcomms = _vmactiontimeout.InnerText == "Pipe" ? 0 : 1;
                    }
                    cbOptionsRemoteAdminWithNamedPipes.SelectedIndex = _vmcomms;
                    _vmactiontimeout = _root.Attributes["RemoteAdminTcpPort"];
                    // Falls back to 54593 when the attribute is missing, the same value the
                    // designer sets.
                    txtOptionsRemoteAdminPort.Text = ((_vmactiontimeout == null)) ? "54593" : _vmactiontimeout.Value;
                    _vmactiontimeout = _root.Attributes["VMWareNoSnap"];
                    if (_vmactiontimeout != null)
                    {
                        if (_vmactiontimeout.InnerText == "1" || _vmactiontimeout.InnerText == "true")
                        {
                            chkOptionsVmwareNoSnap.Checked = true;
                        }
                    }
                    XmlNode _descriptionnode = _root.SelectSingleNode("VMDescription");
                    tbDescription.Text = _descriptionnode == null ? "" : _descriptionnode.InnerText;

                    // Starts from the first built-in entry, so a missing or unrecognised
                    // VMProvider element leaves that provider selected.
                    cboProvider.SelectedIndex = cboProvider.FindStringExact("Virtual Server");
                    _descriptionnode = _root.SelectSingleNode("VMProvider");
                    if (_descriptionnode != null)
                    {
                        if (_descriptionnode.InnerText == VMProviders.VMWare_Server.ToString())
                        {
                            cboProvider.SelectedIndex = cboProvider.FindStringExact("VMware Server");
                        }
                        if (_descriptionnode.InnerText == VMProviders.VMWare_Workstation.ToString())
                        {
                            cboProvider.SelectedIndex = cboProvider.FindStringExact("VMware Workstation");
                        }
                        // For plugin providers the plugin entry is selected first and then
                        // replaced by the name derived from the assembly path, when that path
                        // element exists.
                        if (_descriptionnode.InnerText == VMProviders.ExternalProvider.ToString())
                        {
                            cboProvider.SelectedIndex = cboProvider.FindStringExact("VM Provider Plugin");
                            _descriptionnode = _root.SelectSingleNode("VMProviderAssemblyPath");
                            if (_descriptionnode != null)
                            {
                                SelectAdditionalProvider(_descriptionnode.InnerText);
                            }
                        }
                    }

                    _descriptionnode = _root.SelectSingleNode("PipeUsername");
                    txtOptionsPipeUsername.Text = (_descriptionnode == null) ? "" : _descriptionnode.InnerText;
                    _descriptionnode = _root.SelectSingleNode("PipePassword");
                    txtOptionsPipePassword.Text = (_descriptionnode == null) ? "" : _descriptionnode.InnerText;
                    // These elements are read without a null check, so a configuration missing any
                    // of them throws. The catch below then shows its message, and the controls
                    // bound before that point keep their values.
                    tbIP.Text = _root.SelectSingleNode("VMServer").InnerText;
                    tbHostingUsername.Text = _root.SelectSingleNode("VMHostingUsername").InnerText;
                    tbHostingPassword.Text = _root.SelectSingleNode("VMHostingPassword").InnerText;
                    tbIdentifier.Text = _root.SelectSingleNode("BaseVMName").InnerText;
                    _descriptionnode = _root.SelectSingleNode("BaseSnapshotIdentifier");
                    // Without the element the box shows the same example text the designer uses.
                    tbBaseSnapshotPath.Text = (_descriptionnode != null) ? _descriptionnode.InnerText : "e.g. Snapshot1\\Snapshot2";
                    tbWorkingFolder.Text = _root.SelectSingleNode("TempVMFolder").InnerText;
                    // An empty stored working folder is replaced by the user profile's temporary
                    // files location.
                    if (string.IsNullOrEmpty(tbWorkingFolder.Text))
                    {
                        tbWorkingFolder.Text = UserProfile.Instance.FilesTempLocation;
                    }
                    txtOptionsVMMachineName.Text = _root.SelectSingleNode("VMMachineName").InnerText;
                    tbMSIOutputLocation.Text = _root.SelectSingleNode("VMNetworkCaptureOutputFolder").InnerText;
                    _descriptionnode = _root.SelectSingleNode("VMUseLocalCaptureOutputFolder");
                    // XmlConvert.ToBoolean accepts "true", "false", "1" and "0" and throws on
                    // other text, which lands in the catch below.
                    chkUseVMOutputLocation.Checked = _descriptionnode != null && XmlConvert.ToBoolean(_descriptionnode.InnerText);
                    _descriptionnode = _root.SelectSingleNode("VMLocalCaptureOutputFolder");
                    tbVMOutputLocation.Text = _descriptionnode == null ? string.Empty : _descriptionnode.InnerText;
                    tbVMOutputLocation.Enabled = chkUseVMOutputLocation.Checked;
                    txtOptionsVSAdminUsername.Text = _root.SelectSingleNode("VSAdminUsername").InnerText;
                    txtOptionsVSAdminPassword.Text = _root.SelectSingleNode("VSAdminPassword").InnerText;
                    txtOptionsVSPort.Text = _root.SelectSingleNode("VSPort").InnerText;
                    // Suspend is the default; only the three enum names recognised below change
                    // it.
                    cboOptionsVMCleanupAction.SelectedIndex = cboOptionsVMCleanupAction.FindStringExact("Suspend");
                    _vmactiontimeout = _root.Attributes["VMCleanupAction"];
                    if (_vmactiontimeout != null)
                    {
                        if (_vmactiontimeout.Value == VMWorkCompleteActionEnum.Suspend.ToString())
                        {
                            cboOptionsVMCleanupAction.SelectedIndex = cboOptionsVMCleanupAction.FindStringExact("Suspend");
                        }
                        else if (_vmactiontimeout.Value == VMWorkCompleteActionEnum.LeaveRunning.ToString())
                        {
                            cboOptionsVMCleanupAction.SelectedIndex = cboOptionsVMCleanupAction.FindStringExact("Leave Running");
                        } else if (_vmactiontimeout.Value == VMWorkCompleteActionEnum.PowerOff.ToString())
                        {
                            cboOptionsVMCleanupAction.SelectedIndex = cboOptionsVMCleanupAction.FindStringExact("Power Off");
                        }
                    }
                    // Replaces the empty list from above with the stored one, read from the
                    // element's inner markup as written by GetConfigurationXml.
                    _descriptionnode = _root.SelectSingleNode("ExecutionProfileReplaceables");
                    if (_descriptionnode != null)
                    {
                        XmlSerializer _profilereplacementxml = new XmlSerializer(_replaceables.GetType());
                        using (XmlTextReader _reader = new XmlTextReader(new StringReader(_descriptionnode.InnerXml)))
                        {
                            _reader.XmlResolver = null;
                            // The reader has no resolver, so no external resources are fetched
                            // during deserialization.
                            _replaceables = (List<NamedValuePair<string, string>>)_profilereplacementxml.Deserialize(_reader);
                        }
                    }
                    _descriptionnode = _root.SelectSingleNode("VMProviderType");
                    if (_descriptionnode != null)
                    {
                        tbProviderCodeType.Text = _descriptionnode.InnerText;
                    }
                    _descriptionnode = _root.SelectSingleNode("VMProviderAssemblyPath");
                    if (_descriptionnode != null)
                    {
                        tbProviderAssembly.Text = _descriptionnode.InnerText;
                    }
                    _descriptionnode = _root.SelectSingleNode("VMProviderUseRemoting");
                    if (_descriptionnode != null)
                    {
                        chkUseRemoting.Checked = _descriptionnode.InnerText == "true" || _descriptionnode.InnerText == "1";
                    }
                    _descriptionnode = _root.SelectSingleNode("VMProviderRemotingAddress");
                    tbRemotingAddress.Text = _descriptionnode != null ? _descriptionnode.InnerText : string.Empty;
                    _descriptionnode = _root.SelectSingleNode("VMProviderRemotingPort");
                    // A missing remoting port reads as "0", the same fallback RunWizard uses when
                    // the text is not a number.
                    tbRemotingPort.Text = _descriptionnode != null ? _descriptionnode.InnerText : "0";
                    // Address and port are enabled only when remoting is ticked; nothing in this
                    // form updates them when the box is toggled later.
                    tbRemotingAddress.Enabled = chkUseRemoting.Checked;
                    tbRemotingPort.Enabled = chkUseRemoting.Checked;
                    // Cleared first, so values from the designer resource do not mix with the
                    // stored settings.
                    keyValuesEditor1.KeyValues.Clear();
                    _descriptionnode = _root.SelectSingleNode("VMProviderConfig");
                    if (_descriptionnode != null)
                    {
                        List<NamedValue> namedValues = new List<NamedValue>();
                        XmlSerializer _profilereplacementxml = new XmlSerializer(namedValues.GetType());
                        using (XmlTextReader _reader = new XmlTextReader(new StringReader(_descriptionnode.InnerXml)))
                        {
                            _reader.XmlResolver = null;
                            foreach (NamedValue namedValue in (List<NamedValue>)_profilereplacementxml.Deserialize(_reader))
                            {
                                // Indexer assignment, so a repeated name keeps its last value
                                // instead of throwing.
                                keyValuesEditor1.KeyValues[namedValue.Name] = namedValue.Value;
                            }
                        }
                    }
                    // Refreshes the editor from its KeyValues, since the loop above only changed
                    // the dictionary.
                    keyValuesEditor1.Bind();


                }

                #region Ensure that these replaceable parameters are stored
                // These keys are added or updated whether or not XML was supplied, so every saved
                // configuration carries them; Equals here is case-sensitive.
                if (!_replaceables.Any(el => el.Key.Equals("AppToolsFolder")))
                {
                    _replaceables.Add(new NamedValuePair<string, string>("AppToolsFolder", "%APPDNAVMCONFIG%"));
                }
                else
                {
                    // Map the legacy tool folder locations to the current ones
                    var _appfolder = _replaceables.FirstOrDefault(el => el.Key.Equals("AppToolsFolder"));
                    if (_appfolder != null)
                    {
                        // Exact known install paths, compared case-insensitively, are rewritten to
                        // paths based on environment variables; any other value is left as it is.
                        if (string.Compare(_appfolder.Value, @"c:\program files\BriveTor\lanronia vm configuration", true) == 0)
                        {
                            _appfolder.Value = @"%ProgramFiles%\Citrix\BriveTor\VM Configuration";
                        }
                        else if (string.Compare(_appfolder.Value, @"c:\program files (x86)\BriveTor\lanronia vm configuration", true) == 0)
                        {
                            _appfolder.Value = @"%ProgramFiles(x86)%\Citrix\BriveTor\VM Configuration";
                        }
                    }
                }
                // A missing install script entry is filled from the shared resources, so existing
                // scripts are kept.
                if (!_replaceables.Any(el => el.Key.Equals("InstallPackageScript")))
                {
                    _replaceables.Add(new NamedValuePair<string, string>("InstallPackageScript", BriveTor.ASM.Common.Properties.Resources.InstallPackageScript));
                }
                #endregion

                // ToDictionary throws if the stored list repeats a key, which lands in the catch
                // below.
                galnorioReplaceables1.Replaceables = _replaceables.ToDictionary(v => v.Key, v => v.Value);
                galnorioReplaceables1.BindReplaceables();
                // Called directly so enablement matches the final comms choice even when setting
                // SelectedIndex did not change the index and raised no event.
                cbOptionsRemoteAdminWithNamedPipes_SelectedIndexChanged(null, null);
                // Needed because setting cboProvider.SelectedIndex in code does not raise
                // SelectionChangeCommitted.
                LayoutControls();
            }
            catch
            {
                // Any failure while binding ends here with a single message, leaving the controls
                // partly bound.
                MessageBox.Show(Resources.VMConfigurationRevamp_LoadVMConfigToScreen_There_was_an_error_in_the_saved_configuration);
            }
        }

        /// <summary>
        /// Run the configuration wizard
        /// </summary>
        public void RunWizard(bool new_vm)
        {
            // Any exception, including a non-numeric action timeout in the int.Parse below, is
            // caught and reported in one message box.
            try
            {
                // Grab the current state from the UI to initialise the WIZARD
                TaskManager.Tasks.VMConfigWizard.Config vmwizardconfig = new TaskManager.Tasks.VMConfigWizard.Config();

                /// identifies if the wizard will support browsing the VMs available (new) 
                /// or configuring something already in machine (configure)
                vmwizardconfig.new_vm = new_vm;

                // Every field is copied whatever the provider, so the wizard starts from the full
                // current screen.
                vmwizardconfig.name = tbName.Text;
                vmwizardconfig.description = tbDescription.Text;
                vmwizardconfig.provider = GetVMProviderSelection();
                // Matches the displayed item text; with no selection the wizard config keeps its
                // own default comms value.
                switch (cbOptionsRemoteAdminWithNamedPipes.Text)
                {
                    case "Named Pipe":
                        vmwizardconfig.remote_admin_comms = RemoteAdminCommsEnum.Pipe;
                        break;
                    case "TCP":
                        vmwizardconfig.remote_admin_comms = RemoteAdminCommsEnum.TCP;
                        break;
                }
                vmwizardconfig.remoteadmin_named_pipe_password = txtOptionsPipePassword.Text;
                vmwizardconfig.remoteadmin_named_pipe_username = txtOptionsPipeUsername.Text;
                vmwizardconfig.remoteadmin_tcp_port = txtOptionsRemoteAdminPort.Value.ToString();
                vmwizardconfig.vm_identifier = tbIdentifier.Text;
                vmwizardconfig.vmware_wks_snap_path = tbBaseSnapshotPath.Text;
                vmwizardconfig.vm_address = txtOptionsVMMachineName.Text;
                vmwizardconfig.vmprovider_host_address = tbIP.Text;
                vmwizardconfig.vmware_host_port = txtOptionsVSPort.Text;
                vmwizardconfig.vmware_password = txtOptionsVSAdminPassword.Text;
                vmwizardconfig.vmware_username = txtOptionsVSAdminUsername.Text;
                vmwizardconfig.virtual_server_vmrc_port = txtOptionsVSPort.Text;
                vmwizardconfig.virtual_server_temp_vm_path = tbWorkingFolder.Text;
                vmwizardconfig.virtual_server_hosting_username = tbHostingUsername.Text;
                vmwizardconfig.virtual_server_hosting_password = tbHostingPassword.Text;
                vmwizardconfig.output_directory = tbMSIOutputLocation.Text;
                vmwizardconfig.use_vm_output_directory = chkUseVMOutputLocation.Checked;
                vmwizardconfig.vm_output_directory = tbVMOutputLocation.Text;

                // Throws FormatException if the box holds anything but an integer, for example
                // "20m".
                vmwizardconfig.VMActionTimeout = int.Parse(tbActionTimeout.Text);
                vmwizardconfig.plugin_path = tbProviderAssembly.Text;
                vmwizardconfig.plugin_config = keyValuesEditor1.KeyValues;
                vmwizardconfig.plugin_type = tbProviderCodeType.Text;
                vmwizardconfig.plugin_use_remoting = chkUseRemoting.Checked;
                vmwizardconfig.plugin_remoting_address = tbRemotingAddress.Text;
                // A blank or non-numeric remoting port is passed as 0.
                vmwizardconfig.plugin_remoting_port = int.TryParse(tbRemotingPort.Text, out int _remotingport) ? _remotingport : 0;

                // Disposed when the block ends, after the wizard's Config has been copied back.
                using (var wizard = new VMConfigWizard(vmwizardconfig, _existing_names, UserProfile.Instance.ImportVMPluginPath))
                {
                    // Hook up help on the wizard
                    ASMParent _parent = Application.OpenForms[0] as ASMParent;
                    // Help is wired only when the first open form is an ASMParent; otherwise the
                    // wizard shows without that handler.
                    if (_parent != null) wizard.OnShowHelp += context => _parent.RequestHelp(context);
                    
                    // Controls change only when the wizard returns OK; any other result leaves the
                    // form as it was.
                    if (wizard.ShowDialog(this.ParentForm) == DialogResult.OK)
                    {
                        // Set window fields to the results of the wizard (take these additional input if required
                        vmwizardconfig = wizard.Config;
                        tbName.Text = vmwizardconfig.name;
                        tbDescription.Text = vmwizardconfig.description;
                        // Only the two server providers bring back a port, each from its own
                        // config field, into the shared port box; other providers leave the box
                        // unchanged.
                        switch (vmwizardconfig.provider)
                        {
                            case VMProviders.VirtualServer:
                                cboProvider.SelectedIndex = cboProvider.FindStringExact("Virtual Server");
                                // Selecting by code here does not raise SelectionChangeCommitted,
                                // so the default port swap in
                                // cboVMProvider_SelectionChangeCommitted is not applied.
                                txtOptionsVSPort.Text = vmwizardconfig.virtual_server_vmrc_port;
                                break;
                            case VMProviders.VMWare_Server:
                                cboProvider.SelectedIndex = cboProvider.FindStringExact("VMware Server");
                                txtOptionsVSPort.Text = vmwizardconfig.vmware_host_port;
                                break;
                            case VMProviders.VMWare_Workstation:
                                cboProvider.SelectedIndex = cboProvider.FindStringExact("VMware Workstation");
                                break;
                            case VMProviders.ExternalProvider:
                                cboProvider.SelectedIndex = cboProvider.FindStringExact("VM Provider Plugin");
                                // Replaces the plugin entry selection with the name derived from
                                // the returned assembly path.
                                SelectAdditionalProvider(vmwizardconfig.plugin_path);
                                break;
                        }
                        // Setting Text on a drop-down list selects the item whose text matches the
                        // resource string.
                        switch (vmwizardconfig.remote_admin_comms)
                        {
                            case RemoteAdminCommsEnum.Pipe:
                                cbOptionsRemoteAdminWithNamedPipes.Text = Resources.Named_Pipe;
                                break;
                            case RemoteAdminCommsEnum.TCP:
                                cbOptionsRemoteAdminWithNamedPipes.Text = Resources.TCP;
                                break;
                        }
                        txtOptionsPipePassword.Text = vmwizardconfig.remoteadmin_named_pipe_password;
                        txtOptionsPipeUsername.Text = vmwizardconfig.remoteadmin_named_pipe_username;
                        // The wizard's port string is parsed again, and a value outside 1 to 65535
                        // makes the NumericUpDown throw, which lands in the catch above.
                        txtOptionsRemoteAdminPort.Value = int.Parse(vmwizardconfig.remoteadmin_tcp_port);
                        tbIdentifier.Text = vmwizardconfig.vm_identifier;
                        tbBaseSnapshotPath.Text = vmwizardconfig.vmware_wks_snap_path;
                        txtOptionsVMMachineName.Text = vmwizardconfig.vm_address;
                        tbIP.Text = vmwizardconfig.vmprovider_host_address;
                        txtOptionsVSAdminPassword.Text = vmwizardconfig.vmware_password;
                        txtOptionsVSAdminUsername.Text = vmwizardconfig.vmware_username;
                        tbWorkingFolder.Text = vmwizardconfig.virtual_server_temp_vm_path;
                        tbHostingUsername.Text = vmwizardconfig.virtual_server_hosting_username;
                        tbHostingPassword.Text = vmwizardconfig.virtual_server_hosting_password;

                        // Set MSI Output directory
                        tbMSIOutputLocation.Text = vmwizardconfig.output_directory;
                        chkUseVMOutputLocation.Checked = vmwizardconfig.use_vm_output_directory;
                        tbVMOutputLocation.Text = vmwizardconfig.vm_output_directory;

                        tbActionTimeout.Text = vmwizardconfig.VMActionTimeout.ToString();
                        tbProviderAssembly.Text = vmwizardconfig.plugin_path;
                        keyValuesEditor1.KeyValues = vmwizardconfig.plugin_config;
                        tbProviderCodeType.Text = vmwizardconfig.plugin_type;
                        chkUseRemoting.Checked = vmwizardconfig.plugin_use_remoting;
                        tbRemotingAddress.Text = vmwizardconfig.plugin_remoting_address;
                        // The values just written back are saved through SaveConfig below, using
                        // the XML rebuilt from the controls.
                        tbRemotingPort.Text = vmwizardconfig.plugin_remoting_port.ToString();

                        // save the configuration
                        SaveConfig(tbName.Text, GetConfigurationXml());
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the failure over this form using the shared message text and the
                // exception message.
                MessageBox.Show(this, Framework.VMConfigurationRevamp_RunWizard_Failed_to_show_the_wizard_due_to_error__ + ex.Message, Resources.VMConfigurationRevamp_RunWizard_Wizard_Failed);
            }
        }

        /// <summary>
        /// Keeps the staging location box usable only while streaming is ticked, the same rule
        /// BindConfiguration applies after loading.
        /// </summary>
        private void chkUseVMOutputLocation_CheckedChanged(object sender, EventArgs e)
        {
            tbVMOutputLocation.Enabled = chkUseVMOutputLocation.Checked;
        }

        /// <summary>
        /// Show the win form controls depending on the selected VM provider
        /// </summary>
        private void LayoutControls()
        {
            // Chooses the provider's control list and adds or removes the plugin tab, then walks
            // every registered control to show, hide and restack it.
            List<Control> _configcontrols = new List<Control>();

            // A null selection or any name outside the three built-in entries falls to the default
            // branch, so plugin entries and run-time plugin names all use the plugin layout.
            switch ((string)cboProvider.SelectedItem)
            {
                case "Virtual Server":
                    _configcontrols = _virtual_server_config_controls;
                    if (tcOptional.TabPages.Contains(tpExternalProvider))
                    {
                        tcOptional.TabPages.Remove(tpExternalProvider);
                    }
                    break;
                case "VMware Server":
                    _configcontrols = _vmware_server_config_controls;
                    if (tcOptional.TabPages.Contains(tpExternalProvider))
                    {
                        tcOptional.TabPages.Remove(tpExternalProvider);
                    }
                    break;
                case "VMware Workstation":
                    _configcontrols = _vmware_wks_config_controls;
                    if (tcOptional.TabPages.Contains(tpExternalProvider))
                    {
                        tcOptional.TabPages.Remove(tpExternalProvider);
                    }
                    break;
                // The plugin tab is added back only if missing, so repeated calls do not add it
                // twice.
                default:
                    _configcontrols = _external_provider_controls;
                    if (!tcOptional.TabPages.Contains(tpExternalProvider))
                    {
                        tcOptional.TabPages.Add(tpExternalProvider);
                    }
                    break;
            }

            // Union keeps first-seen order: the _virtual_server_config_controls entries first,
            // then the admin credentials and no-snap box, then the snapshot path, then the plugin
            // controls. That order is the top-to-bottom order of visible rows.
            IEnumerable<Control> allcontrols = (_virtual_server_config_controls.Union(_vmware_server_config_controls).Union(_vmware_wks_config_controls).Union(_external_provider_controls));
            // With the designer layout tbName spans 23 to 43 and tbDescription starts at 50,
            // giving a gap of 7 pixels.
            int gap = tbDescription.Top - tbName.Bottom;
            // Stacking starts below tbName, which never moves: tbDescription goes to 43 + 7 = 50,
            // its bottom is 70, so the provider box goes to 77.
            int layout_point = tbName.Bottom;
            foreach (Control c in allcontrols)
            {
                bool display = _configcontrols.Contains(c);
                c.Visible = display;
                if (c.Tag != null)
                    ((Control)c.Tag).Visible = display;
                // Only controls on the main tab page are restacked; controls on the optional and
                // plugin tabs are only shown or hidden.
                if (c.Parent == tpVirtualMachine)
                {
                    // Hidden controls keep their old position and do not advance layout_point, so
                    // no blank row is left.
                    if (display && c != tbName)
                    {
                        int new_layoutpoint = layout_point + gap;
                        c.Top = new_layoutpoint;
                        layout_point = c.Bottom;
                        if (c.Tag != null)
                            ((Control)c.Tag).Top = new_layoutpoint;
                    }
                }
                // The seconds labels are not Tag links, so each is aligned and shown or hidden
                // with its own timeout box here.
                if (c == tbAbortInstallationTimeout)
                {
                    label3.Top = c.Top; label3.Visible = display;
                }
                if (c == tbActionTimeout)
                {
                    label1.Top = c.Top; label1.Visible = display;
                }
                if (c == tbNeedsInputTimeout)
                {
                    label2.Top = c.Top; label2.Visible = display;
                }
            }
        }

        #region Win Form events

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // DialogResult on the button is Cancel, and SaveConfig is not raised on this path.
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // SaveConfig is raised after Close, and only when it has subscribers.
            this.Close();
            if (SaveConfig != null)
                SaveConfig(tbName.Text, GetConfigurationXml());
        }

        #endregion

        /// <summary>
        /// Maps the provider combo text to VMProviders; the text of the three named items is what
        /// counts here, not their index.
        /// </summary>
        public VMProviders GetVMProviderSelection()
        {
            switch ((string)cboProvider.SelectedItem)
            {
                case "VMware Server":
                    return VMProviders.VMWare_Server;
                case "VMware Workstation":
                    return VMProviders.VMWare_Workstation;
                case "VM Provider Plugin":
                    return VMProviders.ExternalProvider;
                // The default branch covers the first built-in entry and any name added at run
                // time; only names in _additionalprovidernames become the plugin provider.
                default:
                    if (IsAdditionalProvider((string)cboProvider.SelectedItem))
                    {
                        return VMProviders.ExternalProvider;
                    }
                    else
                        return VMProviders.VirtualServer;
            }
        }

        private VMWorkCompleteActionEnum GetVMCleanupActionSelection()
        {
            // Any selection other than the two named below, including no selection, gives Suspend,
            // the same default BindConfiguration selects.
            switch ((string)cboOptionsVMCleanupAction.SelectedItem)
            {
                case "Leave Running":
                    return VMWorkCompleteActionEnum.LeaveRunning;
                case "Power Off":
                    return VMWorkCompleteActionEnum.PowerOff;
                default:
                    return VMWorkCompleteActionEnum.Suspend;
            }
        }
        private void pbHelp_Click(object sender, EventArgs e)
        {
            // Asks the first open form, cast to ASMParent, to show the help topic for virtual
            // machine settings.
            ASMParent _parent = Application.OpenForms[0] as ASMParent;
            _parent.RequestHelp(Common.UIHelper.HelpMapping.VirtualMachine);
        }

        private void tpVirtualMachine_Click(object sender, EventArgs e)
        {

        }
    }
}
