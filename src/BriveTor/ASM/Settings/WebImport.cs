/*
 * Settings page that moves spider and import options between its controls and the UserProfile
 * singleton. LoadSettings copies profile values into the controls, and SaveSettings reads the same
 * controls back into the profile and then persists it. Each URL inclusion entry is a ListView item
 * whose Name equals its Text, so removal can find items by key. Checkbox handlers enable or
 * disable the controls that depend on them. LoadSettings sets those enabled states itself, because
 * assigning a Checked value that has not changed raises no event.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Settings.Controls;

namespace BriveTor.ASM.Settings
{
    /// <summary>
    /// Adds a spider tab to the tabControl1 inherited from the base, next to the inherited general
    /// tab, which gets the thread count and log options.
    /// </summary>
    public class WebImport : BaseSettingsControl, ISettingsControl
    {
        private Button addInclusionDomainButton;
        private CheckBox autoCloseDialogsCheckBox;
        private Button browseForCaptureResultsDirButton;
        private NumericUpDown browserTimeoutSpin;
        private TextBox captureResultsLocationEditBox;
        private CheckBox chkSavePackageLogs;
        private System.ComponentModel.IContainer components;
        private NumericUpDown depth;
        private CheckBox detectForms;
        private TextBox includeDomainTextBox;
        private CheckBox includeSubdomainsCheckBox;
        private Label label13;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label2;
        private Label label5;
        private NumericUpDown numTMPackageThreadCount;
        private Button removeInclusionButton;
        private CheckBox restrictWebAppVDirCheckBox;
        private CheckBox showProxyCheckBox;
        private ToolTip toolTip1;
        /// <summary>
        /// Each item carries the entry as both Text and Name. SaveSettings reads Text, and
        /// Button3Click removes items by Name.
        /// </summary>
        private ListView urlInclusionList;
        private TabPage tabSpider;
        private Label label1;
        private NumericUpDown udCaptureDelay;
        private CheckBox cbCaptureDelay;
        private Label label12;
        private Label label10;
        private NumericUpDown udDiffRatio;
        private NumericUpDown udDuplicatesCount;
        private CheckBox cbAllowDuplicates;

        public WebImport()
            : base(Properties.Resources.strBaseSettingsControlWebImport, SettingsContext.WebImport, (UIHelper.HelpMapping)16065)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Copies every control into the profile, converting each spinner's decimal value to int,
        /// then persists it. It returns true whenever it completes.
        /// </summary>
        public bool SaveSettings()
        {
            UserProfile.Instance.DirectedSpider_SavePackageLogs = this.chkSavePackageLogs.Checked;
            UserProfile.Instance.DirectedSpider_Timeout = (int)this.browserTimeoutSpin.Value;
            UserProfile.Instance.DirectedSpider_Depth = (int)this.depth.Value;
            UserProfile.Instance.DirectedSpider_AutoCloseDialogs = this.autoCloseDialogsCheckBox.Checked;
            UserProfile.Instance.WebSpider_ResultsLocation = this.captureResultsLocationEditBox.Text;
            UserProfile.Instance.DirectedSpider_ThreadCount = (int)this.numTMPackageThreadCount.Value;
            UserProfile.Instance.DirectedSpider_VirtualDirectoryRestriction = this.restrictWebAppVDirCheckBox.Checked;
            UserProfile.Instance.DirectedSpider_DetectForms = this.detectForms.Checked;
            UserProfile.Instance.DirectedSpider_IncludeSubdomains = this.includeSubdomainsCheckBox.Checked;
            // Saves the item texts in display order, so an empty list saves an empty array.
            UserProfile.Instance.DirectedSpider_InclusionList = this.urlInclusionList.Items.OfType<ListViewItem>().Select(i => i.Text).ToArray();
            UserProfile.Instance.DirectedSpider_AllowProxyAuthentication = this.showProxyCheckBox.Checked;
            UserProfile.Instance.DirectedSpider_CaptureDelay = this.cbCaptureDelay.Checked;
            UserProfile.Instance.DirectedSpider_CaptureDelayValue = (int)this.udCaptureDelay.Value;
            UserProfile.Instance.DirectedSpider_AllowDuplicates = this.cbAllowDuplicates.Checked;
            UserProfile.Instance.DirectedSpider_CaptureDuplicatesDiffRatio = (int)this.udDiffRatio.Value;
            UserProfile.Instance.DirectedSpider_AllowedDuplicatesCount = (int)this.udDuplicatesCount.Value;
            // Runs only after every property above is assigned, so a single call persists the
            // whole page.
            UserProfile.Instance.PersistentData.SavePreferences();
            return true;
        }

        /// <summary>
        /// The results box is read-only, so apart from LoadSettings this is the only way its text
        /// changes. The box is updated only when SelectedPath names an existing directory.
        /// </summary>
        private void Button1Click(Object sender, EventArgs e)
        {
            var fbd = new FolderBrowserDialog();
            fbd.ShowDialog();

            if (Directory.Exists(fbd.SelectedPath))
            {
                this.captureResultsLocationEditBox.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Walking from the last selected index down keeps the remaining indices valid, because
        /// each removal also drops the item from SelectedItems. For example, with three items
        /// selected, indices 2, 1 and 0 are read in turn.
        /// </summary>
        private void Button3Click(Object sender, EventArgs e)
        {
            for (int i = urlInclusionList.SelectedItems.Count - 1; i >= 0; i--)
            {
                urlInclusionList.Items.RemoveByKey(urlInclusionList.SelectedItems[i].Name);
            }
        }

        private void AddInclusionDomainButtonClick(Object sender, EventArgs e)
        {
            var domain = this.includeDomainTextBox.Text;
            // Null or empty text is ignored, and the text box keeps its contents after an add.
            if (!String.IsNullOrEmpty(domain))
            {
                // Use domain as Text and Name property of item.
                urlInclusionList.Items.Add(new ListViewItem(domain) { Name = domain });
            }
        }

        private void IncludeDomainTextBoxKeyUp(Object sender, KeyEventArgs e)
        {
            // Only the Return key acts. The text is then added with the same Text and Name
            // pairing, and the box is cleared for the next entry.
            if (e.KeyCode != Keys.Return)
                return;

            this.urlInclusionList.Items.Add(new ListViewItem(this.includeDomainTextBox.Text) { Name = this.includeDomainTextBox.Text });
            this.includeDomainTextBox.Clear();
        }

        private void AutoCloseDialogsCheckBoxCheckStateChanged(Object sender, EventArgs e)
        {
            // The proxy option can be changed only while auto-close is checked, but its Checked
            // value is saved either way.
            this.showProxyCheckBox.Enabled = this.autoCloseDialogsCheckBox.Checked;
        }
        
        /// <summary>
        /// Reads the same profile properties that SaveSettings writes, into the same controls.
        /// </summary>
        public void LoadSettings()
        {
            this.numTMPackageThreadCount.Value = UserProfile.Instance.DirectedSpider_ThreadCount;
            this.chkSavePackageLogs.Checked = UserProfile.Instance.DirectedSpider_SavePackageLogs;

            // Assigning a NumericUpDown Value above its Maximum throws, so an oversized timeout is
            // clamped. For example, a stored 900 with a Maximum of 600 shows 600, and the next
            // SaveSettings writes 600 back.
            if ((decimal)UserProfile.Instance.DirectedSpider_Timeout > this.browserTimeoutSpin.Maximum)
            {
                this.browserTimeoutSpin.Value = this.browserTimeoutSpin.Maximum;
            }
            else
            {
                this.browserTimeoutSpin.Value = UserProfile.Instance.DirectedSpider_Timeout;
            }

            this.depth.Value = UserProfile.Instance.DirectedSpider_Depth;

            // Null or empty stored entries are skipped, and each remaining entry is appended with
            // Name equal to Text.
            foreach (var item in UserProfile.Instance.DirectedSpider_InclusionList.Where(i => !String.IsNullOrEmpty(i)))
            {
                urlInclusionList.Items.Add(new ListViewItem(item) { Name = item });
            }

            this.autoCloseDialogsCheckBox.Checked = UserProfile.Instance.DirectedSpider_AutoCloseDialogs;
            this.captureResultsLocationEditBox.Text = UserProfile.Instance.WebSpider_ResultsLocation;
            this.restrictWebAppVDirCheckBox.Checked = UserProfile.Instance.DirectedSpider_VirtualDirectoryRestriction;
            this.detectForms.Checked = UserProfile.Instance.DirectedSpider_DetectForms;
            this.includeSubdomainsCheckBox.Checked = UserProfile.Instance.DirectedSpider_IncludeSubdomains;

            this.showProxyCheckBox.Checked = UserProfile.Instance.DirectedSpider_AllowProxyAuthentication;

            this.cbCaptureDelay.Checked = UserProfile.Instance.DirectedSpider_CaptureDelay;
            // Set directly because the CheckedChanged handler does not run when the stored value
            // equals the current Checked state.
            this.udCaptureDelay.Enabled = UserProfile.Instance.DirectedSpider_CaptureDelay;
            this.udCaptureDelay.Value = UserProfile.Instance.DirectedSpider_CaptureDelayValue;

            this.cbAllowDuplicates.Checked = UserProfile.Instance.DirectedSpider_AllowDuplicates;
            // Both duplicate spinners follow the AllowDuplicates flag, as
            // cbAllowDuplicates_CheckedChanged does.
            this.udDiffRatio.Enabled = UserProfile.Instance.DirectedSpider_AllowDuplicates;
            this.udDiffRatio.Value = UserProfile.Instance.DirectedSpider_CaptureDuplicatesDiffRatio;

            this.udDuplicatesCount.Enabled = UserProfile.Instance.DirectedSpider_AllowDuplicates;
            this.udDuplicatesCount.Value = UserProfile.Instance.DirectedSpider_AllowedDuplicatesCount;
        }
        
        /// <summary>
        /// Requires the control to be hosted in a SettingsForm. Otherwise the as-cast yields null
        /// and reading pnlHolder throws a NullReferenceException.
        /// </summary>
        private Panel ParentPanel
        {
            get
            {
                SettingsForm parentForm = this.FindForm() as SettingsForm;
                return parentForm.pnlHolder;
            }
        }

        private void tabSpider_Click(object sender, EventArgs e)
        {

        }

        private void cbCaptureDelay_CheckedChanged(object sender, EventArgs e)
        {
            // The delay spinner is editable only while capture delay is checked.
            this.udCaptureDelay.Enabled = this.cbCaptureDelay.Checked;
        }

        private void cbAllowDuplicates_CheckedChanged(object sender, EventArgs e)
        {
            // The duplicate count and the diff ratio are enabled together, only while duplicates
            // are allowed.
            this.udDuplicatesCount.Enabled = this.cbAllowDuplicates.Checked;
            this.udDiffRatio.Enabled = this.cbAllowDuplicates.Checked;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposal of managed components happens only when disposing is true and the container
            // exists, and the base is cleaned up in either case.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebImport));
            this.detectForms = new System.Windows.Forms.CheckBox();
            this.showProxyCheckBox = new System.Windows.Forms.CheckBox();
            this.autoCloseDialogsCheckBox = new System.Windows.Forms.CheckBox();
            this.restrictWebAppVDirCheckBox = new System.Windows.Forms.CheckBox();
            this.includeSubdomainsCheckBox = new System.Windows.Forms.CheckBox();
            this.browserTimeoutSpin = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.depth = new System.Windows.Forms.NumericUpDown();
            this.captureResultsLocationEditBox = new System.Windows.Forms.TextBox();
            this.browseForCaptureResultsDirButton = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.includeDomainTextBox = new System.Windows.Forms.TextBox();
            this.urlInclusionList = new System.Windows.Forms.ListView();
            this.removeInclusionButton = new System.Windows.Forms.Button();
            this.addInclusionDomainButton = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.numTMPackageThreadCount = new System.Windows.Forms.NumericUpDown();
            this.chkSavePackageLogs = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabSpider = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.udDiffRatio = new System.Windows.Forms.NumericUpDown();
            this.udDuplicatesCount = new System.Windows.Forms.NumericUpDown();
            this.cbAllowDuplicates = new System.Windows.Forms.CheckBox();
            this.udCaptureDelay = new System.Windows.Forms.NumericUpDown();
            this.cbCaptureDelay = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.browserTimeoutSpin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.depth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTMPackageThreadCount)).BeginInit();
            this.tabSpider.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udDiffRatio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDuplicatesCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCaptureDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabSpider);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.SetChildIndex(this.tabSpider, 0);
            this.tabControl1.Controls.SetChildIndex(this.tabGeneral, 0);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.label14);
            this.tabGeneral.Controls.Add(this.numTMPackageThreadCount);
            this.tabGeneral.Controls.Add(this.chkSavePackageLogs);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Text = Properties.Resources.WebImport_InitializeComponent_Direct_Import;
            // 
            // detectForms
            // 
            resources.ApplyResources(this.detectForms, "detectForms");
            this.detectForms.Checked = true;
            this.detectForms.CheckState = System.Windows.Forms.CheckState.Checked;
            this.detectForms.Name = "detectForms";
            this.toolTip1.SetToolTip(this.detectForms, resources.GetString("detectForms.ToolTip"));
            this.detectForms.UseVisualStyleBackColor = true;
            // 
            // showProxyCheckBox
            // 
            resources.ApplyResources(this.showProxyCheckBox, "showProxyCheckBox");
            this.showProxyCheckBox.Name = "showProxyCheckBox";
            this.toolTip1.SetToolTip(this.showProxyCheckBox, resources.GetString("showProxyCheckBox.ToolTip"));
            this.showProxyCheckBox.UseVisualStyleBackColor = true;
            // 
            // autoCloseDialogsCheckBox
            // 
            resources.ApplyResources(this.autoCloseDialogsCheckBox, "autoCloseDialogsCheckBox");
            this.autoCloseDialogsCheckBox.Name = "autoCloseDialogsCheckBox";
            this.toolTip1.SetToolTip(this.autoCloseDialogsCheckBox, resources.GetString("autoCloseDialogsCheckBox.ToolTip"));
            this.autoCloseDialogsCheckBox.UseVisualStyleBackColor = true;
            this.autoCloseDialogsCheckBox.CheckStateChanged += new System.EventHandler(this.AutoCloseDialogsCheckBoxCheckStateChanged);
            // 
            // restrictWebAppVDirCheckBox
            // 
            resources.ApplyResources(this.restrictWebAppVDirCheckBox, "restrictWebAppVDirCheckBox");
            this.restrictWebAppVDirCheckBox.Name = "restrictWebAppVDirCheckBox";
            this.toolTip1.SetToolTip(this.restrictWebAppVDirCheckBox, resources.GetString("restrictWebAppVDirCheckBox.ToolTip"));
            this.restrictWebAppVDirCheckBox.UseVisualStyleBackColor = true;
            // 
            // includeSubdomainsCheckBox
            // 
            resources.ApplyResources(this.includeSubdomainsCheckBox, "includeSubdomainsCheckBox");
            this.includeSubdomainsCheckBox.Name = "includeSubdomainsCheckBox";
            this.includeSubdomainsCheckBox.Text = Properties.Resources.WebImport_InitializeComponent_Include_sub_domains;
            this.toolTip1.SetToolTip(this.includeSubdomainsCheckBox, resources.GetString("includeSubdomainsCheckBox.ToolTip"));
            this.includeSubdomainsCheckBox.UseVisualStyleBackColor = true;
            // 
            // browserTimeoutSpin
            // 
            resources.ApplyResources(this.browserTimeoutSpin, "browserTimeoutSpin");
            this.browserTimeoutSpin.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.browserTimeoutSpin.Name = "browserTimeoutSpin";
            this.browserTimeoutSpin.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.toolTip1.SetToolTip(this.label5, resources.GetString("label5.ToolTip"));
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.toolTip1.SetToolTip(this.label2, resources.GetString("label2.ToolTip"));
            // 
            // depth
            // 
            resources.ApplyResources(this.depth, "depth");
            this.depth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.depth.Name = "depth";
            this.depth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // captureResultsLocationEditBox
            // 
            resources.ApplyResources(this.captureResultsLocationEditBox, "captureResultsLocationEditBox");
            this.captureResultsLocationEditBox.Name = "captureResultsLocationEditBox";
            this.captureResultsLocationEditBox.ReadOnly = true;
            // 
            // browseForCaptureResultsDirButton
            // 
            resources.ApplyResources(this.browseForCaptureResultsDirButton, "browseForCaptureResultsDirButton");
            this.browseForCaptureResultsDirButton.Name = "browseForCaptureResultsDirButton";
            this.browseForCaptureResultsDirButton.UseVisualStyleBackColor = true;
            this.browseForCaptureResultsDirButton.Click += new System.EventHandler(this.Button1Click);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.toolTip1.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // includeDomainTextBox
            // 
            resources.ApplyResources(this.includeDomainTextBox, "includeDomainTextBox");
            this.includeDomainTextBox.Name = "includeDomainTextBox";
            this.includeDomainTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.IncludeDomainTextBoxKeyUp);
            // 
            // urlInclusionList
            // 
            resources.ApplyResources(this.urlInclusionList, "urlInclusionList");
            this.urlInclusionList.Name = "urlInclusionList";
            this.urlInclusionList.UseCompatibleStateImageBehavior = false;
            this.urlInclusionList.View = System.Windows.Forms.View.List;
            // 
            // removeInclusionButton
            // 
            resources.ApplyResources(this.removeInclusionButton, "removeInclusionButton");
            this.removeInclusionButton.Name = "removeInclusionButton";
            this.removeInclusionButton.UseVisualStyleBackColor = true;
            this.removeInclusionButton.Click += new System.EventHandler(this.Button3Click);
            // 
            // addInclusionDomainButton
            // 
            resources.ApplyResources(this.addInclusionDomainButton, "addInclusionDomainButton");
            this.addInclusionDomainButton.Name = "addInclusionDomainButton";
            this.addInclusionDomainButton.UseVisualStyleBackColor = true;
            this.addInclusionDomainButton.Click += new System.EventHandler(this.AddInclusionDomainButtonClick);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // numTMPackageThreadCount
            // 
            resources.ApplyResources(this.numTMPackageThreadCount, "numTMPackageThreadCount");
            this.numTMPackageThreadCount.Name = "numTMPackageThreadCount";
            // 
            // chkSavePackageLogs
            // 
            resources.ApplyResources(this.chkSavePackageLogs, "chkSavePackageLogs");
            this.chkSavePackageLogs.Name = "chkSavePackageLogs";
            this.chkSavePackageLogs.UseVisualStyleBackColor = true;
            // 
            // tabSpider
            // 
            this.tabSpider.Controls.Add(this.includeSubdomainsCheckBox);
            this.tabSpider.Controls.Add(this.label1);
            this.tabSpider.Controls.Add(this.label16);
            this.tabSpider.Controls.Add(this.includeDomainTextBox);
            this.tabSpider.Controls.Add(this.urlInclusionList);
            this.tabSpider.Controls.Add(this.removeInclusionButton);
            this.tabSpider.Controls.Add(this.addInclusionDomainButton);
            this.tabSpider.Controls.Add(this.label15);
            this.tabSpider.Controls.Add(this.label13);
            this.tabSpider.Controls.Add(this.detectForms);
            this.tabSpider.Controls.Add(this.browserTimeoutSpin);
            this.tabSpider.Controls.Add(this.captureResultsLocationEditBox);
            this.tabSpider.Controls.Add(this.label5);
            this.tabSpider.Controls.Add(this.restrictWebAppVDirCheckBox);
            this.tabSpider.Controls.Add(this.browseForCaptureResultsDirButton);
            this.tabSpider.Controls.Add(this.label12);
            this.tabSpider.Controls.Add(this.label10);
            this.tabSpider.Controls.Add(this.label2);
            this.tabSpider.Controls.Add(this.autoCloseDialogsCheckBox);
            this.tabSpider.Controls.Add(this.udDiffRatio);
            this.tabSpider.Controls.Add(this.udDuplicatesCount);
            this.tabSpider.Controls.Add(this.cbAllowDuplicates);
            this.tabSpider.Controls.Add(this.udCaptureDelay);
            this.tabSpider.Controls.Add(this.cbCaptureDelay);
            this.tabSpider.Controls.Add(this.depth);
            this.tabSpider.Controls.Add(this.showProxyCheckBox);
            resources.ApplyResources(this.tabSpider, "tabSpider");
            this.tabSpider.Name = "tabSpider";
            this.tabSpider.UseVisualStyleBackColor = true;
            this.tabSpider.Click += new System.EventHandler(this.tabSpider_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // udDiffRatio
            // 
            resources.ApplyResources(this.udDiffRatio, "udDiffRatio");
            this.udDiffRatio.Name = "udDiffRatio";
            // 
            // udDuplicatesCount
            // 
            resources.ApplyResources(this.udDuplicatesCount, "udDuplicatesCount");
            this.udDuplicatesCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udDuplicatesCount.Name = "udDuplicatesCount";
            this.udDuplicatesCount.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // cbAllowDuplicates
            // 
            resources.ApplyResources(this.cbAllowDuplicates, "cbAllowDuplicates");
            this.cbAllowDuplicates.Name = "cbAllowDuplicates";
            this.cbAllowDuplicates.UseVisualStyleBackColor = true;
            this.cbAllowDuplicates.CheckedChanged += new System.EventHandler(this.cbAllowDuplicates_CheckedChanged);
            // 
            // udCaptureDelay
            // 
            resources.ApplyResources(this.udCaptureDelay, "udCaptureDelay");
            this.udCaptureDelay.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.udCaptureDelay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udCaptureDelay.Name = "udCaptureDelay";
            this.udCaptureDelay.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            // 
            // cbCaptureDelay
            // 
            resources.ApplyResources(this.cbCaptureDelay, "cbCaptureDelay");
            this.cbCaptureDelay.Name = "cbCaptureDelay";
            this.cbCaptureDelay.UseVisualStyleBackColor = true;
            this.cbCaptureDelay.CheckedChanged += new System.EventHandler(this.cbCaptureDelay_CheckedChanged);
            // 
            // WebImport
            // 
            this.Name = "WebImport";
            resources.ApplyResources(this, "$this");
            this.tabControl1.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.browserTimeoutSpin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.depth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTMPackageThreadCount)).EndInit();
            this.tabSpider.ResumeLayout(false);
            this.tabSpider.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udDiffRatio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udDuplicatesCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCaptureDelay)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
