using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Settings.ImageConfiguration
{
    /// <summary>Custom User Control which lays out the module image settings of an image configuration profile.</summary>
    class ImageConfigurationProfileView
    : UserControl
    , ILayoutConfiguration
    {
        private BriveTor.ASM.Common.WebServices.ImageConfigurationProfile _imageProfile;
        private FlowLayoutPanel _layout = new FlowLayoutPanel();
        private List<RuleModule> _modules = new List<RuleModule>();
        private List<OSImageItem> _loadedImages = new List<OSImageItem>();
        private List<DeprecatedMappingItem> _depMappings = new List<DeprecatedMappingItem>();

        /// <summary>Constructor.</summary>
        public ImageConfigurationProfileView(BriveTor.ASM.Common.WebServices.ImageConfigurationProfile profile,
                                             List<RuleModule> modules,
                                             List<OSImageItem> loadedImages, List<DeprecatedMappingItem> depMappings)
            : base()
        {
            InitializeComponent();
            _imageProfile = profile;
            _depMappings = depMappings;
            InitializeLayout();
            _modules = modules;
            _loadedImages = loadedImages;
            // CreateUI reads _imageProfile, _modules, _loadedImages and _depMappings, so all must
            // be set first, and InitializeLayout must already have put the panel in Controls.
            CreateUI();
        }

        public void AddControl(Control control)
        {
            _layout.Controls.Add(control);
        }

        public void CreateUI()
        {
            Label title = new Label();
            title.Text = Resources.strImageConfigurationProfileViewSelectImageDesc;
            AddControl(title);
            title.Width = 450;

            ModuleImageConfigurationView modView;
            foreach (BriveTor.ASM.Common.WebServices.ModuleImageConfiguration module in _imageProfile.ModuleImageConfigurations)
            {
                // Only modules that need a post image and are active get a view; inactive or
                // unknown module IDs are skipped.
                if (module.DoesRequirePostImage && IsActive(module.RuleModuleID))
                {
                    // IsActive already found a match, so the module passed is not null; duplicate
                    // IDs in _modules make SingleOrDefault throw.
                    modView = new ModuleImageConfigurationView(
                        module,
                        _modules.SingleOrDefault(
                            m => m.Id == module.RuleModuleID),
                        _loadedImages, _depMappings);
                    AddControl(modView);
                }
            }
        }

        /// <summary>
        /// True when any module in _modules has this ID and is active; an empty list gives false.
        /// </summary>
        private bool IsActive(int? id)
        {
            bool active = false;
            foreach (RuleModule m in _modules)
            {
                if (m.Id == id && m.Active)
                {
                    active = true;
                }
            }
            return active;
        }

        public List<OSImageItem> LoadedImages
        {
            get
            {
                // An empty list counts as unset: images are fetched from the facade on every read
                // and not stored.
                if (_loadedImages.Count > 0)
                {
                    return _loadedImages;
                }
                else
                {
                    OSImageItem[] images = PlatformFacade.GetLoadedImages();
                    return images.ToList<OSImageItem>();
                }
            }
            set { _loadedImages = value; }
        }

        public List<RuleModule> ActiveRuleModules
        {
            get
            {
                // As with LoadedImages, an empty list means licensed active modules are fetched on
                // each read.
                if (_modules.Count > 0)
                {
                    return _modules;
                }
                else
                {
                    return ModuleFacade.GetLicensedActiveModules(true);
                }
            }
            set
            {
                _modules = value;
            }
        }

        public void InitializeLayout()
        {
            _layout.Dock = DockStyle.Fill;
            _layout.AutoScroll = true;
            this.Controls.Add(_layout);
        }

        public BriveTor.ASM.Common.WebServices.ImageConfigurationProfile ImageConfigurationProfile
        {
            get { return _imageProfile; }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Name = "ImageConfigurationProfileView";
            this.Size = new System.Drawing.Size(278, 150);
            this.ResumeLayout(false);
        }
    }
}
