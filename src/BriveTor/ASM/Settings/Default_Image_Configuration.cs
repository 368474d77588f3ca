using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Settings.ImageConfiguration;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Settings.Controls;
using BriveTor.ASM.Settings;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Settings.Default_Image_Configuration;
using ImageConfigurationProfile = BriveTor.ASM.Common.WebServices.ImageConfigurationProfile;
using ModuleImageConfiguration = BriveTor.ASM.Common.WebServices.ModuleImageConfiguration;

namespace BriveTor.ASM.Settings
{
    /// <summary>User Control which lays out the Image Configuration profiles and mapping settings.</summary>
    public class DefaultImageConfiguration : BaseSettingsControl, ISettingsControl
    {
        private ImageConfigurationProfile[] _imageProfiles;
        private List<ImageConfigurationProfileView> _profileViews = new List<ImageConfigurationProfileView>();
        private List<RuleModule> _modules = new List<RuleModule>();
        private List<OSImageItem> _loadedImages = new List<OSImageItem>();
        private List<DeprecatedMappingItem> _dep_mappings = new List<DeprecatedMappingItem>();
        private ImageConfigurationProfileViewSwitcher viewSwitcher;
        private bool snapShotsAreLoading = false;
        private System.ComponentModel.IContainer components = null;
        public List<DeprecatedMappingItem> NewMappings { get; private set; }
        public List<DeprecatedMappingItem> OldMappings { get; private set; }
        public List<DeprecatedMappingItem> Mappings { get { return _dep_mappings; } }
        public bool MappingsAffected { get; private set; }
        /// <summary>
        /// This is being used to keep track of where the layout is access by a control more than once e.g. supported OS
        /// </summary>
        private static bool _isDirty = false;

        /// <summary>Constructor.</summary>
        public DefaultImageConfiguration() : base(Resources.strBaseSettingsControlOSImageCfg, SettingsContext.MultiOS, HelpMapping.FilteringOptionsImageConfig)
        {
            InitializeComponent();
            InitializeLayout();
            GetRuleModulesForCache();
            GetLoadedImagesForCache();
        }

        /// <summary>
        /// This would fetch data and load it up in UI.
        /// </summary>
        private void FetchDataAndLoad()
        {
            bool error = false;

            // Try to get image configuration profiles from DB
            try
            {
                _imageProfiles = GetImagePersistedProfiles();
            }
            catch (Exception)
            {
                error = true;
            }

            if (_imageProfiles != null && !error)
            {
                ImageConfigurationProfileView view;

                if (_isDirty)
                    _profileViews.Clear();
                foreach (ImageConfigurationProfile profile in _imageProfiles)
                {
                    view = new ImageConfigurationProfileView(profile,
                        GetRuleModulesForCache(),
                        GetLoadedImagesForCache(), GetDeltaMappings());
                    _profileViews.Add(view);
                }

                viewSwitcher = new ImageConfigurationProfileViewSwitcher(_profileViews, "switcher1");
                addControlToScreen(viewSwitcher);
            }
            else
            {
                Label noImageConfiguration = new Label();
                noImageConfiguration.Text = "Unable to fetch image configuration profiles from the database.";
                if(snapShotsAreLoading)
                {
                    noImageConfiguration.Text +=" Snapshots are still loading. This option will be available upon snapshot loading completion.";
                }
                error = true;
                addControlToScreen(noImageConfiguration);
            }
        }

        List<DeprecatedMappingItem> GetDeltaMappings(){
            _dep_mappings = PlatformFacade.GetDeprecatedOSMappings().ToList();
            NewMappings = new List<DeprecatedMappingItem>();
            OldMappings = new List<DeprecatedMappingItem>();
            ValidateExistingMappings();
            return _dep_mappings;
        }

        void ValidateExistingMappings()
        {
            List<DeprecatedMappingItem> _dep_mappings_copy = new List<DeprecatedMappingItem>();
            _dep_mappings_copy = _dep_mappings.GetRange(0, _dep_mappings.Count);
            foreach (DeprecatedMappingItem mapping in _dep_mappings_copy)
            {
                if(!ValidatePrePostImageID(mapping.PreImageId, mapping.PostImageId))
                {
                    RemoveMapping(mapping.PreImageId, mapping.PostImageId);
                }
            }
        }

        bool ValidatePrePostImageID(int preimageid, int postimageid)
        {
            bool foundpre = false, foundpost = false;
            List<OSImageItem> images = GetLoadedImagesForCache();
            foreach (OSImageItem item in images)
            {
                if (item.Imageid == preimageid)
                    foundpre = true;
                if (item.Imageid == postimageid)
                    foundpost = true;
            }
            if(foundpre)
                if(foundpost)
                    return true;

            return false;
        }

        void RemoveMapping(int preimageid, int postimageid)
        {
            int i;
            DeprecatedMappingItem mapping;

            for (i = 0; i < _dep_mappings.Count; i++)
            {
                mapping = _dep_mappings[i];
                if (mapping.PreImageId == preimageid && mapping.PostImageId == postimageid)
                {
                    _dep_mappings.RemoveAt(i);
                    if (!NewMappings.Contains(mapping))
                        OldMappings.Add(mapping);
                    MappingsAffected = true;
                }
            }

            DeprecatedMappingItem rem = NewMappings.FirstOrDefault(m => m.PreImageId == preimageid && m.PostImageId == postimageid);
            if(rem != null)
                NewMappings.Remove(rem);
        }

        List<OSImageItem> GetLoadedImagesForCache()
        {
            if (_loadedImages.Count > 0)
            {
                return _loadedImages;
            }
            OSImageItem[] images = PlatformFacade.GetLoadedImages();
            _loadedImages = images.ToList<OSImageItem>();
            return _loadedImages;
        }

        private void InitializeLayout()
        {
        }

        private void addControlToScreen(Control control)
        {
            control.Dock = DockStyle.Fill;
            if (_isDirty)
                tabGeneral.Controls.Clear();
            tabGeneral.Controls.Add(control);
        }

        /// <summary>
        /// Return the rule modules from the cache.
        /// The cache hasn't been cleared so it makes sense to us it once and reuse it.
        /// </summary>
        private List<RuleModule> GetRuleModulesForCache()
        {
            if (_modules.Count > 0)
            {
                return _modules;
            }
            else
            {
                _modules = ModuleFacade.GetLicensedActiveModules(true);
                return _modules;
            }
        }

        /// <summary>
        /// Returns an array of ImageConfigurationProfiles
        /// </summary>
        private ImageConfigurationProfile[] GetImagePersistedProfiles()
        {
            if (!ProcessingTasksFacade.IsOSSnapshotLoading())
            {
                ImageConfigurationProfile[] imageProfiles = PlatformFacade.GetImageConfigurationProfiles(true);
                snapShotsAreLoading = false;
                return imageProfiles;
            }
            else
            {
                snapShotsAreLoading = true;
                return null;
            }
        }

        /// <summary>Method to Save all the data in this user control.</summary>
        /// <returns>boolean indicating whether saving finished without an error</returns>
        public bool SaveSettings()
        {
            try
            {
                if( this.Visible)
                {
                    if (_imageProfiles != null && _imageProfiles.Any())
                    {
                        foreach (ImageConfigurationProfile profile in _imageProfiles)
                        {
                            List<ModuleImageConfiguration> configurations = profile.ModuleImageConfigurations.ToList().FindAll(
                                module => module.HasChanged);
                            profile.ModuleImageConfigurations = configurations.ToArray();
                            bool result = PlatformFacade.SaveImageConfigurationProfile(profile);
                            if (!result)
                            {
                                MessageBox.Show(
                                    "Unable to save image configurations",
                                    "Unable to save",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                            }
                        }
                    }
                    else
                    {
                        string snapshotsLoading = "No image data to save";
                        if (ProcessingTasksFacade.IsOSSnapshotLoading())
                        {
                            snapshotsLoading = "Snapshots are currently being loaded. This option will be available once the snapshots are finished loading.";
                        }
                        MessageBox.Show(
                            string.Format("Unable to save changes as no image configuration profiles were fetched from the database. {0}",snapshotsLoading),
                            "Unable to save",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(
                    exception.Message,
                    "Unable to save image configurations",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                return false;
            }

            return true;
        }

        public void LoadSettings()
        {

        }

        private void DefaultImageConfiguration_Load(object sender, EventArgs e)
        {
            FetchDataAndLoad();
        }

        /// <summary>
        /// This is being used to keep track of where the layout is access by a control more than once e.g. supported OS
        /// </summary>
        public static bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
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
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            this.tabControl1.Size = new System.Drawing.Size(486, 509);
            this.tabGeneral.Size = new System.Drawing.Size(478, 483);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DefaultImageConfiguration";
            this.Size = new System.Drawing.Size(486, 509);
            this.Load += new System.EventHandler(this.DefaultImageConfiguration_Load);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
