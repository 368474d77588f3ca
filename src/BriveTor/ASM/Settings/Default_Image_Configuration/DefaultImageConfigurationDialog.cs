using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Settings.ImageConfiguration;
using ImageConfigurationProfile = BriveTor.ASM.Common.WebServices.ImageConfigurationProfile;
using ModuleImageConfiguration = BriveTor.ASM.Common.WebServices.ModuleImageConfiguration;

namespace BriveTor.ASM.Settings.Default_Image_Configuration
{
    /// <summary>
    /// Modal dialog showing the image settings of one rule module, taken from a single image
    /// configuration profile.
    /// </summary>
    public class ImageConfigurationDialog : Form
    {
        private ImageConfigurationProfile _imageProfile;
        private IEnumerable<OSImageItem> _loadedImages;
        private IEnumerable<DeprecatedMappingItem> _depMappings;
        private RuleModule _module;
        private IContainer components = null;
        private Button btnCancel;
        private Button btnSave;
        private Label lblNoConfig;

        public ImageConfigurationDialog()
        {
            InitializeComponent();
        }

        public ImageConfigurationDialog(RuleModule module, ImageConfigurationProfile imageProfile = null, IEnumerable<OSImageItem> loadedImages = null, IEnumerable<DeprecatedMappingItem> depMappings = null)
            : this()
        {
            // Without a profile argument the facade must return exactly one profile; Single throws
            // on none or several.
            _imageProfile = imageProfile ?? PlatformFacade.GetImageConfigurationProfiles(true).Single();
            _loadedImages = loadedImages ?? PlatformFacade.GetLoadedImages().AsEnumerable().Cast<OSImageItem>();
            _depMappings = depMappings ?? PlatformFacade.GetDeprecatedOSMappings().AsEnumerable().Cast<DeprecatedMappingItem>();
            _module = module;
            InitControl();
        }

        private void InitControl()
        {
            List<ModuleImageConfigurationView> views = new List<ModuleImageConfigurationView>();

            // Only this module's configurations that require a post image get a view.
            foreach (var modConfig in _imageProfile.ModuleImageConfigurations.Where(ip => ip.RuleModuleID == _module.Id))
            {
                if (modConfig.DoesRequirePostImage)
                {
                    // Each view gets its own list copy of images and mappings.
                    var modView = new ModuleImageConfigurationView(modConfig, _module, _loadedImages.ToList(), _depMappings.ToList());
                    views.Add(modView);
                }
            }

            // With no matching configuration the label stays visible and Save is disabled.
            if (views.Any() == false)
            {
                btnSave.Enabled = false;
                return;
            }

            lblNoConfig.Visible = false;

            foreach (var modView in views)
            {
                this.Controls.Add(modView);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The profile's configurations are replaced by only the changed entries, so
                // unchanged ones are not sent with the save.
                List<ModuleImageConfiguration> configurations = _imageProfile.ModuleImageConfigurations.ToList().FindAll(
                    module => module.HasChanged);
                _imageProfile.ModuleImageConfigurations = configurations.ToArray();
                bool result = PlatformFacade.SaveImageConfigurationProfile(_imageProfile);
                // Save carries DialogResult.OK, so the dialog closes after this handler returns
                // whether or not saving succeeded.
                if (!result)
                {
                    MessageBox.Show(
                        "Unable to save image configurations",
                        "Unable to save",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(
                    exception.Message,
                    "Unable to save image configurations",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblNoConfig = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(344, 97);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Location = new System.Drawing.Point(263, 97);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblNoConfig
            // 
            this.lblNoConfig.AutoSize = true;
            this.lblNoConfig.Location = new System.Drawing.Point(13, 13);
            this.lblNoConfig.Name = "lblNoConfig";
            this.lblNoConfig.Size = new System.Drawing.Size(155, 13);
            this.lblNoConfig.TabIndex = 1;
            this.lblNoConfig.Text = "Module is not image dependent";
            // 
            // ImageConfigurationDialog
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(431, 132);
            this.Controls.Add(this.lblNoConfig);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(447, 170);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(447, 170);
            this.Name = "ImageConfigurationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Image Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Group box whose children flow in the given direction inside a docked, scrolling panel.
    /// </summary>
    internal class FlowGroupBox : GroupBox
    {
        private FlowLayoutPanel _layout = new FlowLayoutPanel();

        public FlowGroupBox(FlowDirection direction)
        {
            _layout.FlowDirection = direction;
            _layout.Dock = DockStyle.Fill;
            _layout.AutoSize = true;
            _layout.AutoScroll = true;
            this.Controls.Add(_layout);
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        public void AddControl(Control control)
        {
            _layout.Controls.Add(control);
        }
    }
}
