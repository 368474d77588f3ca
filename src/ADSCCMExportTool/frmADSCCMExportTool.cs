/*
 * Hosts an import wizard and answers the events its controller raises. It keeps connection
 * settings in an XML file beside the executable, and keeps a separate state XML file there that it
 * reads and updates. It also opens a help document and exits the application when the wizard is
 * quit or cancelled. Handlers are wired in the constructor before the controller is handed to the
 * host. The Load event then reads the saved settings and passes them back into the controller.
 * Usernames and passwords are passed through TokenStore.Encrypt when saved and through Decrypt
 * when loaded.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Integration.SCCMExportWizard;
using BriveTor.ASM.Common;
using static BriveTor.ASM.Common.UIHelper;
using System.Diagnostics;
using System.Xml.Serialization;


namespace ADSCCMExportTool
{
    public partial class frmADSCCMExportTool : WizardHostWorkFlowForm
    {
        /// <summary>
        /// Created in the constructor and also assigned to WizardController, so the host and this
        /// form share one controller instance.
        /// </summary>
        private IntegrationImportController _controller;
        private IContainer components;
        /// <summary>
        /// Holds empty values until LoadSettings replaces it, and keeps those values if there is no
        /// settings file or it fails to load.
        /// </summary>
        private SavedSettings _settings =new SavedSettings();
        /// <summary>
        /// A bare file name, always combined with the executable's directory before use.
        /// </summary>
        private string settingsfilename="Settings.xml";


        public frmADSCCMExportTool()
        {
            this.InitializeComponent();

            this._controller = new IntegrationImportController(this, WizardMode.Import);
            this._controller.OnLaunchHelp += new IntegrationImportController.LaunchHelp(this._controller_OnLaunchHelp);
            this._controller.OnWizardCancelled += new IntegrationImportController.WizardCancelled(this._controller_OnWizardCancelled);
            this._controller.OnSaveADSettings += new IntegrationImportController.SaveADSettings(_controller_OnSaveADSettings);
            this._controller.OnSaveSCCMSettings += new IntegrationImportController.SaveSCCMSettings(_controller_OnSaveSCCMSettings);
            this._controller.OnRequestSCCMStateData += new IntegrationImportController.RequestSCCMStateData(_controller_OnRequestSCCMStateData);
            this._controller.OnSaveStateDataSetting += new IntegrationImportController.SaveStateDataSetting(_controller_OnSaveStateDataSetting);
            this._controller.OnQuitWizard += new IntegrationImportController.QuitWizard(_controller_OnQuitWizard);
            // Handlers are attached before the controller is given to the host, so no event is
            // raised while it has no subscriber.
            this.WizardController = this._controller;

            this.HelpContextOverride = HelpMapping.ADConfigMgrSCCMExportTool;

        }
        void _controller_OnQuitWizard()
        {
            // Quit and cancel take the same path: set ForceClose, then end the whole application
            // rather than just this form.
            this.ForceClose = true;
            Application.Exit();
        }

        void _controller_OnSaveStateDataSetting(string setting,string value)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the loaded file from resolving external resources such as DTDs
            // or entities.
            doc.XmlResolver = null;
            FileInfo stateDataFile = new FileInfo(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ADConfigMgrState.xml"));
            if (stateDataFile.Exists)
            {
                doc.Load(stateDataFile.FullName);
            }
            else
            {
                // With no state file yet, the work starts from an empty sources root, and the Save
                // below creates the file.
                doc.LoadXml("<sources></sources>");
            }

            // Each setting is an attribute on the root element. SetAttributeNode replaces any
            // attribute of the same name, so saving x=1 and then x=2 leaves only x="2".
            XmlAttribute attrib = doc.CreateAttribute(setting);
            attrib.Value=value;
            doc.DocumentElement.SetAttributeNode(attrib);
            doc.Save(stateDataFile.FullName);
        }

        /// <summary>
        /// Fills the caller's document in place with the whole state file, or with an empty sources
        /// root if the file does not exist.
        /// </summary>
        void _controller_OnRequestSCCMStateData(string site, XmlDocument stateData)
        {
            FileInfo settingsfile = new FileInfo(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ADConfigMgrState.xml"));
            if (settingsfile.Exists)
            {
                stateData.XmlResolver = null;
                stateData.Load(settingsfile.FullName);
            }
            else
            {
                stateData.LoadXml("<sources></sources>");
            }
        }

        /// <summary>
        /// Server and site are stored as given, while the credentials are encrypted. SaveSettings
        /// then rewrites the whole file, including the AD fields held from earlier.
        /// </summary>
        void _controller_OnSaveSCCMSettings(string server, string site,string username, string password)
        {
            _settings.SCCMServer=server;
            _settings.SCCMSite=site;
            _settings.SCCMUsername=Encrypt(username);
            _settings.SCCMPassword=Encrypt(password);
            SaveSettings();
        }

        void _controller_OnSaveADSettings(string domaincontroller, string username, string password)
        {
            _settings.ADDomain=domaincontroller;
            _settings.ADUsername=Encrypt(username);
            _settings.ADPassword=Encrypt(password);
            SaveSettings();
        }

        private void SaveSettings()
        {
            try
            {
                // Serializes the entire settings object, replacing the previous file contents
                // rather than merging with them.
                XmlSerializer xser = new XmlSerializer(this._settings.GetType());
                StreamWriter sw = new StreamWriter(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), settingsfilename));
                xser.Serialize(sw, this._settings);
                sw.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save application settings because of the following error: " + ex.Message, "Save settings error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void LoadSettings()
        {
            // If the file is missing, _settings stays as the default object with empty values.
            if (File.Exists(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), settingsfilename)))
            {
                try
                {
                    XmlSerializer xser = new XmlSerializer(typeof(SavedSettings));
                    StreamReader sw = new StreamReader(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), settingsfilename));
                    // If deserializing throws, a message is shown and _settings keeps its earlier
                    // values.
                    this._settings = (SavedSettings)xser.Deserialize(sw);
                    sw.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable to load application settings because of the following error: " + ex.Message, "Load settings error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }
        
        void _controller_OnWizardCancelled()
        {
            this.ForceClose = true;
            Application.Exit();
        }

        void _controller_OnLaunchHelp()
        {
            string toolfolder = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
            string helpfile =  System.IO.Path.Combine(toolfolder ,@"dna-extraction-tool.pdf");
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = helpfile;
                // Shell execute opens the PDF with whatever program is associated with the file
                // type, instead of trying to run it.
                p.StartInfo.UseShellExecute = true;
                p.Start();

            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to open the pdf file " + helpfile + " because of the following error: " + ex.Message, "Error launching help", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void frmADSCCMExportTool_Load(object sender, EventArgs e)
        {
            // Settings must be loaded first; the two Set calls below read the fields that loading
            // fills in.
            this.LoadSettings();
            this._controller.SetSCCMConnectionDetails(this._settings.SCCMServer, this._settings.SCCMSite, this.Decrypt(this._settings.SCCMUsername), this.Decrypt(this._settings.SCCMPassword));
            this._controller.SetADConnectionDetails(this._settings.ADDomain, this.Decrypt(this._settings.ADUsername), this.Decrypt(this._settings.ADPassword));
        }

        /// <summary>
        /// Values that TokenStore does not report as encrypted are returned unchanged, so plain
        /// text already in the file still passes through to the controller.
        /// </summary>
        private string Decrypt(string enctext)
        {
            if (TokenStore.IsEncrypted(enctext))
            {
                return TokenStore.Decrypt(enctext);
            }
            else
            {
                return enctext;
            }
        }
        private string Encrypt(string plaintext)
        {
            return TokenStore.Encrypt(plaintext);
        }
    }

    /// <summary>
    /// Public get/set properties and a parameterless constructor let XmlSerializer write each
    /// property as an element and read it back.
    /// </summary>
    [Serializable]
    public class SavedSettings
    {
        public string SCCMServer
        {
            get;
            set;
        }
        public string SCCMSite
        {
            get;
            set;
        }
        public string SCCMUsername
        {
            get;
            set;
        }
        public string SCCMPassword
        {
            get;
            set;
        }
        public string ADDomain
        {
            get;
            set;
        }
        public string ADUsername
        {
            get;
            set;
        }
        public string ADPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Every property starts as an empty string rather than null, so a fresh object serializes
        /// all seven values.
        /// </summary>
        public SavedSettings()
        {
            this.SCCMServer = "";
            this.SCCMSite = "";
            this.SCCMUsername = "";
            this.SCCMPassword = "";
            this.ADDomain = "";
            this.ADUsername = "";
            this.ADPassword = "";
        }
    }

}
