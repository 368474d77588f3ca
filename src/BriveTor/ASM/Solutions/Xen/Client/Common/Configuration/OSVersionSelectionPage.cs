/*
 * Wizard page where the user names the active platform and picks its operating system, image,
 * 64-bit and App-V options. Activate collects the names of the other platforms for a uniqueness
 * check. It then builds a view model, filled from ConfigData.ActivePlatform for existing platforms
 * or edit flows and empty otherwise, and rebinds the controls to it. OnNext validates the name and
 * image and then writes the values back into ActivePlatform, the object the platforms page reads
 * and adds when it is activated again.
 */
using System.ComponentModel;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using BriveTor.ASM.Solutions.Xen.Client.Common.ViewModels;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using System.Drawing;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
	public class OSVersionSelectionPage : WizardPageBase
	{
		private ComboBox cbOsOs;
		private Label lblOsVersion;
		private CheckBox cbOsUseAppV;
		private CheckBox cbOsx64;
		private Label lblOsImage;
		private ComboBox cbOsImages;
		private Label lblDescription;
		private Label lblShortTitle;
		private Label lblName;
		private TextBox tbDescription;
		private TextBox tbName;
		private Label lblPlatformParameters;
		private Label lblOsNotification;

		/// <summary>
		/// A new view model replaces this field on each activation, so ConfigureBinding must run
		/// after it is assigned or the controls stay bound to the old object.
		/// </summary>
		XenVersionSelectionBase viewModel;
		/// <summary>
		/// Filled in Activate and left unchanged when SolutionConfig is null.
		/// </summary>
		List<SolutionPlatform> allPlatforms = new List<SolutionPlatform>();
		List<string> allPlatformNames = new List<string>();

		/// <summary>
		/// Designer-generated; sizes, positions and texts come from the resources.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSVersionSelectionPage));
            this.cbOsOs = new System.Windows.Forms.ComboBox();
            this.lblOsVersion = new System.Windows.Forms.Label();
            this.cbOsUseAppV = new System.Windows.Forms.CheckBox();
            this.cbOsx64 = new System.Windows.Forms.CheckBox();
            this.lblOsImage = new System.Windows.Forms.Label();
            this.cbOsImages = new System.Windows.Forms.ComboBox();
            this.lblOsNotification = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblShortTitle = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblPlatformParameters = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbOsOs
            // 
            this.cbOsOs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOsOs.FormattingEnabled = true;
            resources.ApplyResources(this.cbOsOs, "cbOsOs");
            this.cbOsOs.Name = "cbOsOs";
            // 
            // lblOsVersion
            // 
            resources.ApplyResources(this.lblOsVersion, "lblOsVersion");
            this.lblOsVersion.Name = "lblOsVersion";
            // 
            // cbOsUseAppV
            // 
            resources.ApplyResources(this.cbOsUseAppV, "cbOsUseAppV");
            this.cbOsUseAppV.Name = "cbOsUseAppV";
            this.cbOsUseAppV.UseVisualStyleBackColor = true;
            // 
            // cbOsx64
            // 
            resources.ApplyResources(this.cbOsx64, "cbOsx64");
            this.cbOsx64.Name = "cbOsx64";
            this.cbOsx64.UseVisualStyleBackColor = true;
            // 
            // lblOsImage
            // 
            resources.ApplyResources(this.lblOsImage, "lblOsImage");
            this.lblOsImage.Name = "lblOsImage";
            // 
            // cbOsImages
            // 
            this.cbOsImages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOsImages.FormattingEnabled = true;
            resources.ApplyResources(this.cbOsImages, "cbOsImages");
            this.cbOsImages.Name = "cbOsImages";
            // 
            // lblOsNotification
            // 
            resources.ApplyResources(this.lblOsNotification, "lblOsNotification");
            this.lblOsNotification.BackColor = System.Drawing.SystemColors.Info;
            this.lblOsNotification.Name = "lblOsNotification";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblShortTitle
            // 
            resources.ApplyResources(this.lblShortTitle, "lblShortTitle");
            this.lblShortTitle.Name = "lblShortTitle";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // tbDescription
            // 
            resources.ApplyResources(this.tbDescription, "tbDescription");
            this.tbDescription.Name = "tbDescription";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // lblPlatformParameters
            // 
            resources.ApplyResources(this.lblPlatformParameters, "lblPlatformParameters");
            this.lblPlatformParameters.Name = "lblPlatformParameters";
            // 
            // OSVersionSelectionPage
            // 
            this.Controls.Add(this.lblPlatformParameters);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblShortTitle);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.lblOsNotification);
            this.Controls.Add(this.lblOsImage);
            this.Controls.Add(this.cbOsImages);
            this.Controls.Add(this.cbOsx64);
            this.Controls.Add(this.cbOsUseAppV);
            this.Controls.Add(this.lblOsVersion);
            this.Controls.Add(this.cbOsOs);
            this.Name = "OSVersionSelectionPage";
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		public OSVersionSelectionPage()
			: base(Strings.Platform, Strings.EditPlatformNamepage_Title ,Strings.LearnMore, BriveTor.ASM.Common.UIHelper.HelpMapping.Solutions)
		{
			InitializeComponent();
		}

		private ConfigurationData ConfigData
		{
			get { return (ConfigurationData)Data; }
		}

		public override ButtonConfiguration InitialButtonConfiguration
		{
			get{ return ButtonConfiguration.BackNextCancel; }
		}

		/// <summary>
		/// AppV and X64 are always copied, while the OS family and image id are copied only when an
		/// image exists. UseAppVEnabled comes from the App-V license only for a target platform;
		/// for a current platform it keeps the view model's default.
		/// </summary>
		private void ConfigureViewModelForEdit()
		{
			viewModel = new XenVersionCurrentPlatformViewModel();
			viewModel.UseAppV = ConfigData.ActivePlatform.AppV;
			viewModel.X64 = ConfigData.ActivePlatform.X64;
			if (ConfigData.ActivePlatform.Image != null)
			{
				viewModel.OperatingSystem = ConfigData.ActivePlatform.Image.OsFamilyName;
				viewModel.ImageId = ConfigData.ActivePlatform.Image.ImageId;
			}
			if(ConfigData.ActivePlatform.IsTarget)
			{
				viewModel.UseAppVEnabled = ConfigData.IsModuleLicensed(RuleModule.AppV);

			}
		}

		private void ConfigureViewModelForCreate()
		{
			viewModel = new XenVersionCurrentPlatformViewModel();
		}

		private void ConfigureBinding()
		{
			tbName.Text = ConfigData.ActivePlatform.Name;
			tbDescription.Text = ConfigData.ActivePlatform.Description;

			// Activate can run many times, and Windows Forms throws when a second binding is added
			// to the same control property, so old bindings are removed first.
			UIHelper.ClearBinding(cbOsUseAppV, cbOsx64, cbOsOs, cbOsImages, lblOsNotification);

			// With OnPropertyChanged, control edits reach the view model at once, so
			// viewModel.Image and the options are current when OnNext reads them without focus
			// leaving the control.
			cbOsUseAppV.DataBindings.Add("Checked", viewModel, "UseAppV", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsUseAppV.DataBindings.Add("Enabled", viewModel, "UseAppVEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsx64.DataBindings.Add("Checked", viewModel, "X64", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsx64.DataBindings.Add("Enabled", viewModel, "X64Enabled", true, DataSourceUpdateMode.OnPropertyChanged);
			// Operating-system items are shown by their Data property and keyed by Id, and images
			// by ImageName and Imageid.
			cbOsOs.ValueMember = "Id";
			cbOsOs.DisplayMember = "Data";
			cbOsOs.DataBindings.Add("DataSource", viewModel, "OperatingSystems", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsOs.DataBindings.Add("SelectedItem", viewModel, "OperatingSystem", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsOs.DataBindings.Add("SelectedValue", viewModel, "OperatingSystemId", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsOs.DataBindings.Add("Enabled", viewModel, "OperatingSystemsEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsImages.ValueMember = "Imageid";
			cbOsImages.DisplayMember = "ImageName";
			cbOsImages.DataBindings.Add("DataSource", viewModel, "Images", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsImages.DataBindings.Add("SelectedItem", viewModel, "Image", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsImages.DataBindings.Add("SelectedValue", viewModel, "ImageId", true, DataSourceUpdateMode.OnPropertyChanged);
			cbOsImages.DataBindings.Add("Enabled", viewModel, "ImagesEnabled", true, DataSourceUpdateMode.OnPropertyChanged);
			lblOsNotification.DataBindings.Add("Text", viewModel, "UserNotification", true, DataSourceUpdateMode.OnPropertyChanged);

		}

		public override void Activate()
		{
			ConfigData.SetInitialPoint(false);
			base.Activate();
			if (ConfigData.SolutionConfig != null)
			{
				// Union also brings in a null TargetPlatform, which the Where filter drops. Except
				// removes the active platform's own name and duplicate names. For example, current
				// {A, B}, target T and active B give [A, T].
				allPlatforms = ConfigData.SolutionConfig.CurrentPlatforms.Union(new[] { ConfigData.SolutionConfig.TargetPlatform }).ToList();
				allPlatformNames = allPlatforms.Where(p => p != null).Select(p => p.Name).Except(new[] {ConfigData.ActivePlatform.Name}).ToList();
			}

			// A platform counts as meaningful when its image has a non-blank OS family, for
			// example one saved by this page earlier.
			var hasMeaningfullCurrentPlatform = ConfigData.ActivePlatform != null && ConfigData.ActivePlatform.Image != null && !string.IsNullOrWhiteSpace(ConfigData.ActivePlatform.Image.OsFamilyName);
			if (hasMeaningfullCurrentPlatform || ConfigData.WizardFlowType == WizardFlowType.EditCurrentPlatform || ConfigData.WizardFlowType == WizardFlowType.EditTargetPlatform 
				|| ConfigData.WizardFlowType == WizardFlowType.EditCurrentPlatformOnly || ConfigData.WizardFlowType == WizardFlowType.EditTargetPlatformOnly)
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

			ConfigureBinding();
		}

		private bool Validate()
		{
			// Checks run in order: blank name, then a case-insensitive clash ("Prod" against
			// "prod"), then a missing image. The image failure returns false without showing a
			// message.
			if (string.IsNullOrWhiteSpace(tbName.Text))
			{
				MessageBox.Show(Strings.EmptyPlatformName, Strings.Error, MessageBoxButtons.OK);
				return false;
			}

			if(allPlatformNames.Contains(tbName.Text, System.StringComparer.InvariantCultureIgnoreCase))
			{
				MessageBox.Show(string.Format(Strings.NameExists, tbName.Text), Strings.Error, MessageBoxButtons.OK);
				return false;
			}

			if (viewModel.Image == null)
			{
				return false;
			}

			return true;
		}

		private void SaveDataToConfig()
		{
			// Name and description come straight from the text boxes; the options and image come
			// from the view model.
			ConfigData.ActivePlatform.Name = tbName.Text;
			ConfigData.ActivePlatform.Description = tbDescription.Text;
			ConfigData.ActivePlatform.AppV = viewModel.UseAppV;
			ConfigData.ActivePlatform.X64 = viewModel.X64;
			// The image is replaced with a new object rather than changed in place, and
			// OperatingSystem is cast to string.
			ConfigData.ActivePlatform.Image = new SolutionPlatformImage
			{
				OsFamilyName = (string)viewModel.OperatingSystem,
				ImageId = viewModel.Image.Imageid
			};
		}

		public override bool OnNext()
		{
			// Saving happens only after validation, so invalid input never reaches ActivePlatform,
			// and base.OnNext runs after the save.
			if (Validate())
			{
				// save data to config
				SaveDataToConfig();
				return base.OnNext();
			}
			
			return false;
		}
	}
}
