/*
 * Wizard page for choosing a platform's name, description, Xen edition and version, AppV and x64
 * flags, operating system and image. Activate collects the other platforms' names, builds an edit
 * or create view model and binds the controls to it, so the view model decides which controls are
 * enabled and what they list. OnNext validates the entries and, only when they pass, writes them
 * onto ConfigData.ActivePlatform before the base page advances. Activate must run before OnNext,
 * because it creates the view model that validation and saving read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Solutions.Xen.Client.Common;
using BriveTor.ASM.Solutions.Xen.Client.Common.ViewModels;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public partial class XenVersionSelectionPage : WizardPageBase
    {
        #region Fields

        /// <summary>
        /// Cast to UIHelper.HelpMapping in the constructor to pick the page's help link.
        /// </summary>
        private const int VersionSelectionHelpTopic = 16317;

        /// <summary>
        /// Holds the current platforms plus the target, rebuilt on each Activate when a solution
        /// config exists.
        /// </summary>
        private List<SolutionPlatform> allPlatforms = new List<SolutionPlatform>();
        /// <summary>
        /// Names of every other platform; the active one is left out so it can keep its own name.
        /// Validate rejects any name found here, ignoring case.
        /// </summary>
        private List<string> allPlatformNames = new List<string>();
        
        /// <summary>
        /// Recreated on each Activate as either a target or a current-platform model. The bindings,
        /// Validate and SaveDataToConfig all read it, so it is null until Activate has run.
        /// </summary>
        private ViewModels.XenVersionSelectionBase viewModel;

        #endregion Fields

        #region Constructors

        public XenVersionSelectionPage()
            : base(Strings.Platform, Strings.EditPlatformNamepage_Title, Strings.LearnMore, (UIHelper.HelpMapping)VersionSelectionHelpTopic)
        {
            InitializeComponent();
        }
        
        #endregion Constructors
        
        #region Properties

        /// <summary>
        /// Casts the base page's Data on every access, so Data of any other type throws here.
        /// </summary>
        private ConfigurationData ConfigData
        {
            get { return (ConfigurationData)this.Data; }
        }

        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.BackNextCancel; }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Loads the active platform's saved values into a new view model. A target platform gets a
        /// model told whether the x64 and AppV modules are licensed and which template applies; a
        /// current platform gets the simpler model.
        /// </summary>
        private void ConfigureViewModelForEdit()
        {
            if (ConfigData.ActivePlatform.IsTarget)
            {
                viewModel = new XenVersionTargetPlatformViewModel(ConfigData.IsModuleLicensed(RuleModule.x64), ConfigData.IsModuleLicensed(RuleModule.AppV),ConfigData.SolutionConfig.SolutionTemplate);
            }
            else
            {
                viewModel = new XenVersionCurrentPlatformViewModel();
            }

            // The edition is inferred from the stored version: XenApp when that version is listed
            // in Constants.XenAppVersions, otherwise XenDesktop.
            viewModel.IsXenApp = Constants.XenAppVersions.Any(x => ConfigData.ActivePlatform.XenVersion == x);
            viewModel.XenVersion = ConfigData.ActivePlatform.XenVersion;
            viewModel.UseAppV = ConfigData.ActivePlatform.AppV;
            viewModel.X64 = ConfigData.ActivePlatform.X64;
            // A platform without an image leaves the OS and image unset in the view model.
            if (ConfigData.ActivePlatform.Image != null)
            {
                viewModel.OperatingSystem = ConfigData.ActivePlatform.Image.OsFamilyName;
                viewModel.ImageId = ConfigData.ActivePlatform.Image.ImageId;
            }

            // Runs after UseAppV is copied, so an unlicensed AppV module disables the checkbox
            // even when the saved platform had AppV switched on.
            if (ConfigData.ActivePlatform.IsTarget)
            {
                viewModel.UseAppVEnabled = ConfigData.IsModuleLicensed(RuleModule.AppV);
            }
        }
        
        /// <summary>
        /// A new platform starts with XenApp preselected and nothing else filled in.
        /// </summary>
        private void ConfigureViewModelForCreate()
        {
            viewModel = new XenVersionCurrentPlatformViewModel()
            {
                IsXenApp = true,
            };
        }

        private void ConfigureBinding()
        {
            // Name and description are copied once rather than bound, so Validate and
            // SaveDataToConfig read them back from the text boxes.
            tbName.Text = ConfigData.ActivePlatform.Name;
            tbDescription.Text = ConfigData.ActivePlatform.Description;

            // Needed because Activate can run again with a new view model. Windows Forms throws
            // when a control property receives a second binding.
            UIHelper.ClearBinding(new Control[] { rbXenApp, rbXenDesktop, cbUseAppV,cbx64, cbXenVersion, cbOs,cbImages,lblNotification});

            // With formatting on and OnPropertyChanged mode, each control change reaches the view
            // model at once. Dependent lists and enabled flags therefore refresh while the user
            // edits.
            rbXenApp.DataBindings.Add("Checked", viewModel, "IsXenApp", true, DataSourceUpdateMode.OnPropertyChanged);
            rbXenApp.DataBindings.Add("Enabled", viewModel, "XenAppEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            
            rbXenDesktop.DataBindings.Add("Checked", viewModel, "IsXenDesktop", true, DataSourceUpdateMode.OnPropertyChanged);
            rbXenDesktop.DataBindings.Add("Enabled", viewModel, "IsXenDesktopEnabled", true, DataSourceUpdateMode.OnPropertyChanged);

            cbUseAppV.DataBindings.Add("Checked", viewModel, "UseAppV", true, DataSourceUpdateMode.OnPropertyChanged);
            cbUseAppV.DataBindings.Add("Enabled", viewModel, "UseAppVEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            
            cbx64.DataBindings.Add("Checked", viewModel, "X64", true, DataSourceUpdateMode.OnPropertyChanged);
            cbx64.DataBindings.Add("Enabled", viewModel, "X64Enabled", true, DataSourceUpdateMode.OnPropertyChanged);

            cbXenVersion.ValueMember = "Id";
            cbXenVersion.DisplayMember = "Data";
            
            // DataSource is bound before SelectedItem and SelectedValue so the selection binds
            // against a filled list; the OS and image boxes follow the same order.
            cbXenVersion.DataBindings.Add("DataSource", viewModel, "XenVersions", true, DataSourceUpdateMode.OnPropertyChanged);
            cbXenVersion.DataBindings.Add("SelectedItem", viewModel, "XenVersion", true, DataSourceUpdateMode.OnPropertyChanged);
            cbXenVersion.DataBindings.Add("SelectedValue", viewModel, "XenVersionId", true, DataSourceUpdateMode.OnPropertyChanged);
            cbXenVersion.DataBindings.Add("Enabled", viewModel, "XenVersionsEnabled", true, DataSourceUpdateMode.OnPropertyChanged);

            cbOs.ValueMember = "Id";
            cbOs.DisplayMember = "Data";
            
            cbOs.DataBindings.Add("DataSource", viewModel, "OperatingSystems", true, DataSourceUpdateMode.OnPropertyChanged);
            cbOs.DataBindings.Add("SelectedItem", viewModel, "OperatingSystem", true, DataSourceUpdateMode.OnPropertyChanged);
            cbOs.DataBindings.Add("SelectedValue", viewModel, "OperatingSystemId", true, DataSourceUpdateMode.OnPropertyChanged);
            cbOs.DataBindings.Add("Enabled", viewModel, "OperatingSystemsEnabled", true, DataSourceUpdateMode.OnPropertyChanged);

            // Image items expose Imageid and ImageName, matching the Imageid that SaveDataToConfig
            // reads.
            cbImages.ValueMember = "Imageid";
            cbImages.DisplayMember = "ImageName";
            
            cbImages.DataBindings.Add("DataSource", viewModel, "Images", true, DataSourceUpdateMode.OnPropertyChanged);
            cbImages.DataBindings.Add("SelectedItem", viewModel, "Image", true, DataSourceUpdateMode.OnPropertyChanged);
            cbImages.DataBindings.Add("SelectedValue", viewModel, "ImageId", true, DataSourceUpdateMode.OnPropertyChanged);
            cbImages.DataBindings.Add("Enabled", viewModel, "ImagesEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            
            lblNotification.DataBindings.Add("Text", viewModel, "UserNotification", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        public override void Activate()
        {
            // SetInitialPoint and base.Activate run before anything reads the platform data or
            // builds the view model.
            ConfigData.SetInitialPoint(false);

            base.Activate();

            if (this.ConfigData.SolutionConfig != null)
            {
                // Union removes duplicates, so a target already among the current platforms
                // appears once. Example: current A and B with target C, and A active, leaves the
                // names B and C.
                allPlatforms = this.ConfigData.SolutionConfig.CurrentPlatforms.Union(new[] { this.ConfigData.SolutionConfig.TargetPlatform }).ToList();
                allPlatformNames = allPlatforms.Select(p => p.Name).Except(new[] { ConfigData.ActivePlatform.Name }).ToList();
            }

            // A platform counts as recognised once it has an image with a non-blank OS family
            // name.
            bool recognisedPlatform = ConfigData.ActivePlatform != null && ConfigData.ActivePlatform.Image != null && !string.IsNullOrWhiteSpace(ConfigData.ActivePlatform.Image.OsFamilyName);

            // Recognised platforms and the four edit flows load saved values; every other case
            // gets the create defaults.
            if (recognisedPlatform || ConfigData.WizardFlowType == WizardFlowType.EditCurrentPlatform || ConfigData.WizardFlowType == WizardFlowType.EditTargetPlatform || ConfigData.WizardFlowType == WizardFlowType.EditCurrentPlatformOnly || ConfigData.WizardFlowType == WizardFlowType.EditTargetPlatformOnly)
            {
                ConfigureViewModelForEdit();
            }
            else
            {
                ConfigureViewModelForCreate();
            }

            if (ConfigData.ActivePlatform.IsTarget)
            {
                lblShortTitle.Text = Strings.NameTargetPlatform;
            }
            else
            {
                lblShortTitle.Text = Strings.NameSourcePlatform;
            }

            // Binds last, so the controls attach to the view model just built.
            ConfigureBinding();
        }

        /// <summary>
        /// Checks run in order and stop at the first failure: blank name, a name used by another
        /// platform, no Xen version, no image. The name test ignores case, so "Prod" clashes with
        /// "PROD". A missing image returns false without showing a message.
        /// </summary>
        private bool Validate()
        {
            if (string.IsNullOrWhiteSpace(tbName.Text))
            {
                MessageBox.Show(Strings.EmptyPlatformName, Strings.Error, MessageBoxButtons.OK);
                return false;
            }

            if (allPlatformNames.Contains(tbName.Text, StringComparer.InvariantCultureIgnoreCase))
            {
                MessageBox.Show(string.Format(Strings.NameExists, tbName.Text), Strings.Error, MessageBoxButtons.OK);
                return false;
            }

            if (cbXenVersion.SelectedItem == null)
            {
                MessageBox.Show(Strings.PleaseSelectXenVersion, Strings.Error, MessageBoxButtons.OK);
                return false;
            }

            if (viewModel.Image == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overwrites the active platform's fields and replaces its image with a new
        /// SolutionPlatformImage instead of editing it in place. Relies on Validate having passed,
        /// since it reads viewModel.Image.Imageid.
        /// </summary>
        private void SaveDataToConfig()
        {
            ConfigData.ActivePlatform.Name = tbName.Text;
            ConfigData.ActivePlatform.Description = tbDescription.Text;
            ConfigData.ActivePlatform.XenVersion = viewModel.XenVersion;
            ConfigData.ActivePlatform.AppV = viewModel.UseAppV;
            ConfigData.ActivePlatform.X64 = viewModel.X64;
            
            ConfigData.ActivePlatform.Image = new SolutionPlatformImage
                                                  {
                                                      OsFamilyName = viewModel.OperatingSystem,
                                                      ImageId = viewModel.Image.Imageid
                                                  };
        }

        #endregion Private Methods

        #region Override Methods

        /// <summary>
        /// A failed validation returns false and leaves ConfigData unchanged; base.OnNext runs only
        /// after the values are saved.
        /// </summary>
        public override bool OnNext()
        {
            if (Validate())
            {
                SaveDataToConfig();
                
                return base.OnNext();
            }
            return false;
        }

        #endregion Override Methods
    }
}
