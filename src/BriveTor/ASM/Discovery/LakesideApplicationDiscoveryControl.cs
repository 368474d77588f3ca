using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Import;
using BriveTor.ASM.Profiles;
using BriveTor.LanroNia.Discovery;
using BriveTor.LanroNia.Discovery.Models;
using ProductInfo = TaskManager.Tasks.ASMFileSystemToMSITask.Config.ProductInfo;

namespace BriveTor.ASM.Discovery
{
    /// <summary>
    /// Hosts the Lakeside SysTrack discovery (DiscoveredApplicationsControl): keeps the SysTrack database
    /// connection, tests it, and hands the packages chosen for import to the Import view.
    /// </summary>
    internal partial class LakesideApplicationDiscoveryControl : BaseForm, IHostLakesideDiscovery, ISelection, ICheckable
    {
        /// <summary>
        /// Settings live per user under the roaming application-data folder, so each Windows user
        /// keeps their own SysTrack connection.
        /// </summary>
        private static readonly string SettingsFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"BriveTor\LanroNia\LakesideSettings.xml");

        public LakesideApplicationDiscoveryControl()
            : base(UIHelper.HelpMapping.LakesideApplicationDiscoveryControl)
        {
            InitializeComponent();
            configurationNotValidControl.Host = this;
            // A reconfigured connection switches straight to the discovery view; it is not tested
            // again here.
            configurationNotValidControl.ConnectionReconfigured += (sender, e) => ShowDiscovery();
            configurationNotValidControl.OnRequestHelp += context => TopParent.RequestHelp(context);
            // The started and finished events come in pairs; the wait cursor stays on until the
            // finished event arrives.
            discoveredApplicationsControl.OnOperationStarted += message => { lblStatus.Text = message; UseWaitCursor = true; };
            discoveredApplicationsControl.OnOperationFinished += () => { lblStatus.Text = string.Empty; UseWaitCursor = false; };
        }

        public override void Activated()
        {
            base.Activated();
            // A failure while testing or initialising the discovery view leaves the configuration
            // view up, showing that exception's message.
            try
            {
                TestConfig();
                ShowDiscovery();
            }
            catch (Exception ex)
            {
                configurationNotValidControl.ExceptionMessage = ex.Message;
                configurationNotValidControl.Visible = true;
                discoveredApplicationsControl.Visible = false;
            }
        }

        private void ShowDiscovery()
        {
            configurationNotValidControl.Visible = false;
            discoveredApplicationsControl.Visible = true;
            discoveredApplicationsControl.Init(WebServiceFactory.WebServicesBaseUrl, UserProfile.Instance.Session, this);
        }

        #region IHostLakesideDiscovery

        public LakesideSettings GetConfig()
        {
            // A missing file returns null, which callers treat as "not configured".
            if (!File.Exists(SettingsFile))
                return null;
            using (var reader = new StreamReader(SettingsFile))
                return (LakesideSettings)new XmlSerializer(typeof(LakesideSettings)).Deserialize(reader);
        }

        public void TestConfig()
        {
            LakesideSettings settings = GetConfig();
            // Settings with an empty server name also count as not configured.
            if (settings == null || string.IsNullOrEmpty(settings.ServerName))
                throw new Exception("The database connection has not been configured.");
            // Opening the connection is the whole test; an open failure goes up to Activated,
            // which shows its message.
            using (SqlConnection connection = settings.GetConnection())
                connection.Open();
        }

        public bool ShowConfig()
        {
            // The property grid edits this object in place, but it is written to disk only when
            // the dialog ends with OK.
            LakesideSettings settings = GetConfig() ?? new LakesideSettings();
            using (var form = new Form { Text = "SysTrack database connection", Width = 420, Height = 360, StartPosition = FormStartPosition.CenterParent })
            {
                var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = settings, ToolbarVisible = false };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(grid);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog(this) != DialogResult.OK)
                    return false;
            }
            // On the first save the folder may not exist yet; CreateDirectory does nothing if it
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            using (var writer = new StreamWriter(SettingsFile))
                new XmlSerializer(typeof(LakesideSettings)).Serialize(writer, settings);
            return true;
        }

        public List<String> GetExecutionProfileNames()
        {
            return UserProfile.Instance.PersistentData.ExecutionProfiles.Select(profile => profile.Name).ToList();
        }

        public void AddToImport(IEnumerable<DeployedPackage> packages, String execution_profile, bool direct_import)
        {
            // Each selected package becomes one import task, carrying its installation name,
            // version and manufacturer as product info.
            var tasks = packages.Select(package => new ImportForm.PackageImportTask(package.InstallationId, package.Command, package.Path, package.DriveLetter,
                new ProductInfo { ProductName = package.Installation, ProductVersion = package.Version, CompanyName = package.Manufacturer })).ToList();
            // The view must be switched first, because the cast below needs CurrentView to already
            // be the ImportForm.
            TopParent.SwitchView(typeof(ImportForm), false);
            ((ImportForm)TopParent.CurrentView).AddImportTasks(tasks, execution_profile, direct_import);
        }

        #endregion

        #region ISelection, ICheckable

        public void SelectAll() { discoveredApplicationsControl.SelectAll(); }

        public void DeselectAll() { discoveredApplicationsControl.DeselectAll(); }

        public void InvertSelection() { discoveredApplicationsControl.InvertSelection(); }

        public void MarkSelection() { discoveredApplicationsControl.MarkSelection(); }

        public void UnmarkSelection() { discoveredApplicationsControl.UnmarkSelection(); }

        public void InvertMarked(bool fullSwitch) { discoveredApplicationsControl.InvertMarked(fullSwitch); }

        public void DeleteMarked() { discoveredApplicationsControl.DeleteMarked(); }

        #endregion
    }
}
