/*
 * Wizard page that lets the user turn a desktop-hosted model on or off and choose, for Windows XP,
 * 7 and 8, whether to use it and which image to host it on. Each Activate builds a fresh
 * DesktopHostedViewModel from the license flags, copies the active platform's settings into it,
 * then rebinds every control to that new instance. While the page is shown, two-way bindings keep
 * the controls and the view model in step. Leaving the page in either direction writes the view
 * model back into ConfigData.ActivePlatform, so Activate must have run before OnNext or
 * OnPrevious.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Solutions.Xen.Client.Common.ViewModels;

#endregion

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public class DesktopHostedModelPage : WizardPageBase
    {
        #region Private Members

        private System.Windows.Forms.CheckBox cbWinXp;
        private System.Windows.Forms.CheckBox cbWin7;
        private System.Windows.Forms.CheckBox cbWin8;
        private System.Windows.Forms.ComboBox winXpImages;
        private System.Windows.Forms.ComboBox win7Images;
        private System.Windows.Forms.ComboBox win8Images;
        private System.Windows.Forms.Panel imagesPanel;
        private System.Windows.Forms.Label lblNotification;
        private System.Windows.Forms.Label lblShortTitle;
        private System.Windows.Forms.CheckBox cbUseDesktopModel;

        /// <summary>
        /// The wizard's shared data object, cast to the configuration type this page reads and
        /// writes; the cast throws if the host supplies another type.
        /// </summary>
        private ConfigurationData ConfigData
        {
            get { return (ConfigurationData)Data; }
        }

        /// <summary>
        /// Replaced on every Activate, and the bindings made afterwards point at the current
        /// instance, so it is the only source the save step reads.
        /// </summary>
        DesktopHostedViewModel viewModel;

        #endregion

        #region ctors

        public DesktopHostedModelPage()
            : base(Strings.DesktopMigration, Strings.XenDesktopMigrationModel,
                   "What are the different ways I can host applications on desktops?",
                    UIHelper.HelpMapping.PostMigrationOptions)
        {
            InitializeComponent();
        }

        #endregion

        #region Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesktopHostedModelPage));
            this.cbUseDesktopModel = new System.Windows.Forms.CheckBox();
            this.cbWinXp = new System.Windows.Forms.CheckBox();
            this.cbWin7 = new System.Windows.Forms.CheckBox();
            this.cbWin8 = new System.Windows.Forms.CheckBox();
            this.winXpImages = new System.Windows.Forms.ComboBox();
            this.win7Images = new System.Windows.Forms.ComboBox();
            this.win8Images = new System.Windows.Forms.ComboBox();
            this.imagesPanel = new System.Windows.Forms.Panel();
            this.lblNotification = new System.Windows.Forms.Label();
            this.lblShortTitle = new System.Windows.Forms.Label();
            this.imagesPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbUseDesktopModel
            // 
            resources.ApplyResources(this.cbUseDesktopModel, "cbUseDesktopModel");
            this.cbUseDesktopModel.Name = "cbUseDesktopModel";
            this.cbUseDesktopModel.UseVisualStyleBackColor = true;
            // 
            // cbWinXp
            // 
            resources.ApplyResources(this.cbWinXp, "cbWinXp");
            this.cbWinXp.Name = "cbWinXp";
            this.cbWinXp.UseVisualStyleBackColor = true;
            // 
            // cbWin7
            // 
            resources.ApplyResources(this.cbWin7, "cbWin7");
            this.cbWin7.Name = "cbWin7";
            this.cbWin7.UseVisualStyleBackColor = true;
            // 
            // cbWin8
            // 
            resources.ApplyResources(this.cbWin8, "cbWin8");
            this.cbWin8.Name = "cbWin8";
            this.cbWin8.UseVisualStyleBackColor = true;
            // 
            // winXpImages
            // 
            this.winXpImages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.winXpImages.FormattingEnabled = true;
            resources.ApplyResources(this.winXpImages, "winXpImages");
            this.winXpImages.Name = "winXpImages";
            // 
            // win7Images
            // 
            this.win7Images.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.win7Images.FormattingEnabled = true;
            resources.ApplyResources(this.win7Images, "win7Images");
            this.win7Images.Name = "win7Images";
            // 
            // win8Images
            // 
            this.win8Images.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.win8Images.FormattingEnabled = true;
            resources.ApplyResources(this.win8Images, "win8Images");
            this.win8Images.Name = "win8Images";
            // 
            // imagesPanel
            // 
            this.imagesPanel.Controls.Add(this.winXpImages);
            this.imagesPanel.Controls.Add(this.win8Images);
            this.imagesPanel.Controls.Add(this.cbWinXp);
            this.imagesPanel.Controls.Add(this.win7Images);
            this.imagesPanel.Controls.Add(this.cbWin7);
            this.imagesPanel.Controls.Add(this.cbWin8);
            resources.ApplyResources(this.imagesPanel, "imagesPanel");
            this.imagesPanel.Name = "imagesPanel";
            // 
            // lblNotification
            // 
            resources.ApplyResources(this.lblNotification, "lblNotification");
            this.lblNotification.BackColor = System.Drawing.SystemColors.Info;
            this.lblNotification.Name = "lblNotification";
            // 
            // lblShortTitle
            // 
            resources.ApplyResources(this.lblShortTitle, "lblShortTitle");
            this.lblShortTitle.Name = "lblShortTitle";
            // 
            // DesktopHostedModelPage
            // 
            this.Controls.Add(this.lblShortTitle);
            this.Controls.Add(this.lblNotification);
            this.Controls.Add(this.imagesPanel);
            this.Controls.Add(this.cbUseDesktopModel);
            this.Name = "DesktopHostedModelPage";
            this.imagesPanel.ResumeLayout(false);
            this.imagesPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Data Binding
        

        private void ConfigureBinding()
        {
            // Activate runs each time the page is shown, and Windows Forms rejects a second
            // binding to the same control property. The old bindings would also still point at the
            // previous view model, so everything is cleared before rebinding.
            UIHelper.ClearBinding(cbUseDesktopModel, imagesPanel, cbWinXp, winXpImages, cbWin7, win7Images, cbWin8, win8Images, lblNotification);

            // With formatting enabled and OnPropertyChanged, each change is pushed into the view
            // model at once, so the view model holds the latest state without waiting for focus to
            // leave the control.
            cbUseDesktopModel.DataBindings.Add("Checked", viewModel, "UseDesktopHostedModel", true, DataSourceUpdateMode.OnPropertyChanged);
            cbUseDesktopModel.DataBindings.Add("Enabled", viewModel, "DesktopHostedModelEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            cbWinXp.DataBindings.Add("Checked", viewModel, "UseWinXp", true, DataSourceUpdateMode.OnPropertyChanged);
            cbWinXp.DataBindings.Add("Enabled", viewModel, "WinXPEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            // DisplayMember and ValueMember are set before the DataSource binding, so the list
            // shows image names from the first load and SelectedValue yields the image id.
            winXpImages.DisplayMember = "ImageName";
            winXpImages.ValueMember = "Imageid";
            winXpImages.DataBindings.Add("Enabled", viewModel, "WinXpImagesEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            // The list is bound before SelectedItem and SelectedValue so the selection has items
            // to match; Windows 7 and 8 repeat the same order.
            winXpImages.DataBindings.Add("DataSource", viewModel, "WinXpImages", true, DataSourceUpdateMode.OnPropertyChanged);
            winXpImages.DataBindings.Add("SelectedItem", viewModel, "WinXPImage", true, DataSourceUpdateMode.OnPropertyChanged);
            // SelectedValue binds to the id that ConfigureViewModel loads from the platform, which
            // preselects the saved image; SelectedItem exposes the full image object that
            // SaveDataToConfig reads.
            winXpImages.DataBindings.Add("SelectedValue", viewModel, "WinXPImageId", true, DataSourceUpdateMode.OnPropertyChanged);

            cbWin7.DataBindings.Add("Checked", viewModel, "UseWin7", true, DataSourceUpdateMode.OnPropertyChanged);
            cbWin7.DataBindings.Add("Enabled", viewModel, "Win7Enabled", true, DataSourceUpdateMode.OnPropertyChanged);
            win7Images.DisplayMember = "ImageName";
            win7Images.ValueMember = "Imageid";
            win7Images.DataBindings.Add("Enabled", viewModel, "Win7ImagesEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            win7Images.DataBindings.Add("DataSource", viewModel, "Win7Images", true, DataSourceUpdateMode.OnPropertyChanged);
            win7Images.DataBindings.Add("SelectedItem", viewModel, "Win7Image", true, DataSourceUpdateMode.OnPropertyChanged);
            win7Images.DataBindings.Add("SelectedValue", viewModel, "Win7ImageId", true, DataSourceUpdateMode.OnPropertyChanged);

            cbWin8.DataBindings.Add("Checked", viewModel, "UseWin8", true, DataSourceUpdateMode.OnPropertyChanged);
            cbWin8.DataBindings.Add("Enabled", viewModel, "Win8Enabled", true, DataSourceUpdateMode.OnPropertyChanged);
            win8Images.DisplayMember = "ImageName";
            win8Images.ValueMember = "Imageid";
            win8Images.DataBindings.Add("Enabled", viewModel, "Win8ImagesEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
            win8Images.DataBindings.Add("DataSource", viewModel, "Win8Images", true, DataSourceUpdateMode.OnPropertyChanged);
            win8Images.DataBindings.Add("SelectedItem", viewModel, "Win8Image", true, DataSourceUpdateMode.OnPropertyChanged);
            win8Images.DataBindings.Add("SelectedValue", viewModel, "Win8ImageId", true, DataSourceUpdateMode.OnPropertyChanged);

            lblNotification.DataBindings.Add("Text", viewModel, "UserNotification", true, DataSourceUpdateMode.OnPropertyChanged);

        }
#endregion
        #region Private Methods

        private void ConfigureViewModel()
        {
            // Throws unless the active platform is a target, so Activate fails before any binding
            // is made when the page is reached for another platform.
            if (!ConfigData.ActivePlatform.IsTarget)
            {
                throw new Exception("Invalid platform type");
            }

            this.viewModel.UseDesktopHostedModel = ConfigData.ActivePlatform.UseDesktopHostedModel;


            DesktopMigrationOS os = ConfigData.ActivePlatform.DesktopHostedOperatingSystems;

            // Each OS is tested as one bit of the flags value; for example WinXP | Win8 gives
            // UseWinXp and UseWin8 true and UseWin7 false.
            this.viewModel.UseWinXp = (os & DesktopMigrationOS.WinXP) == DesktopMigrationOS.WinXP;
            // The enabled state comes only from the license check and does not depend on whether
            // the OS is currently selected.
            this.viewModel.WinXPEnabled = ConfigData.IsModuleLicensed(RuleModule.WinXP);
            this.viewModel.UseWin7 = (os & DesktopMigrationOS.Win7) == DesktopMigrationOS.Win7;
            this.viewModel.Win7Enabled = ConfigData.IsModuleLicensed(RuleModule.Win7);
            this.viewModel.UseWin8 = (os & DesktopMigrationOS.Win8) == DesktopMigrationOS.Win8;
            this.viewModel.Win8Enabled = ConfigData.IsModuleLicensed(RuleModule.Win8);

            // Image ids are copied only for selected OSes, so an unselected OS keeps whatever
            // value the view model already holds.
            if (this.viewModel.UseWinXp)
            {
                this.viewModel.WinXPImageId = ConfigData.ActivePlatform.AlternateXPImage.ImageId;
            }

            if (this.viewModel.UseWin7)
            {
                this.viewModel.Win7ImageId = ConfigData.ActivePlatform.AlternateWin7Image.ImageId;
            }

            if (this.viewModel.UseWin8)
            {
                this.viewModel.Win8ImageId = ConfigData.ActivePlatform.AlternateWin8Image.ImageId;
            }

            // The master checkbox is enabled when at least one of the three OS modules is
            // licensed.
            this.viewModel.DesktopHostedModelEnabled = ConfigData.IsModuleLicensed(RuleModule.WinXP) ||
                                                       ConfigData.IsModuleLicensed(RuleModule.Win7) ||
                                                       ConfigData.IsModuleLicensed(RuleModule.Win8);
        }

        #endregion

        #region WizardPage Members
        public override void Activate()
        {
            viewModel = new DesktopHostedViewModel(ConfigData.IsModuleLicensed(RuleModule.WinXP), ConfigData.IsModuleLicensed(RuleModule.Win7), ConfigData.IsModuleLicensed(RuleModule.Win8));

            ConfigureViewModel();

            ConfigureBinding();

            // Base activation runs last, after the view model and bindings are in place.
            base.Activate();

        }

        /// <summary>
        /// Rebuilds the OS flags from zero, so only the OSes checked now remain; for example, XP
        /// and 7 checked gives WinXP | Win7. Each checked OS stores the selected image's id and
        /// product name, and each unchecked one gets an empty image, which clears any earlier
        /// choice.
        /// </summary>
        private void SaveDataToConfig()
        {
            DesktopMigrationOS newOs = 0;

            ConfigData.ActivePlatform.UseDesktopHostedModel = this.viewModel.UseDesktopHostedModel;
            if (this.viewModel.UseWinXp)
            {
                newOs = newOs | DesktopMigrationOS.WinXP;

                // Reads the selected image object, so a checked OS needs an image selected in its
                // list by this point.
                ConfigData.ActivePlatform.AlternateXPImage = new SolutionPlatformImage
                {
                    ImageId = this.viewModel.WinXPImage.Imageid,
                    OsFamilyName = this.viewModel.WinXPImage.OSProductName,
                };
            }
            else
            {
                ConfigData.ActivePlatform.AlternateXPImage = new SolutionPlatformImage();
            }

            if (this.viewModel.UseWin7)
            {
                newOs = newOs | DesktopMigrationOS.Win7;

                ConfigData.ActivePlatform.AlternateWin7Image = new SolutionPlatformImage
                {
                    ImageId = this.viewModel.Win7Image.Imageid,
                    OsFamilyName = this.viewModel.Win7Image.OSProductName,
                };
            }
            else
            {
                ConfigData.ActivePlatform.AlternateWin7Image = new SolutionPlatformImage();
            }

            if (this.viewModel.UseWin8)
            {
                newOs = newOs | DesktopMigrationOS.Win8;

                ConfigData.ActivePlatform.AlternateWin8Image = new SolutionPlatformImage
                {
                    ImageId = this.viewModel.Win8Image.Imageid,
                    OsFamilyName = this.viewModel.Win8Image.OSProductName,
                };
            }
            else
            {
                ConfigData.ActivePlatform.AlternateWin8Image = new SolutionPlatformImage();
            }

            ConfigData.ActivePlatform.DesktopHostedOperatingSystems = newOs;
        }

        public override bool OnPrevious()
        {
            // Saving on Previous as well means the next Activate reloads the user's choices
            // instead of the older platform values.
            SaveDataToConfig();

            return base.OnPrevious();
        }

        public override bool OnNext()
        {
            SaveDataToConfig();

            return base.OnNext();
        }
        #endregion
    }
}
