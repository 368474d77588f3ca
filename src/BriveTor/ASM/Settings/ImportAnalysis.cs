/*
 * Settings page for import and analysis options that copies values between its WinForms controls,
 * the user profile and two facades. LoadSettings must run first: it caps the thread-count spinner
 * by the saved queueing state, subscribes to profile change events so changes made elsewhere
 * update the controls, and then fills each control. SaveSettings writes the controls back,
 * creating the intermediate folder when a path is given, and then persists preferences. The three
 * browse buttons share SelectFolder, which writes the chosen folder into its text box and returns
 * that box's text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Settings.Controls;
using System.ComponentModel;

namespace BriveTor.ASM.Settings
{
    public class ImportAnalysis : BaseSettingsControl, ISettingsControl
    {   
        #region Vars.
        /// <summary>
        /// Owns toolTip1 and is disposed together with this control in Dispose.
        /// </summary>
        private IContainer components;
        private CheckBox cbAutoAnalyze;
        private CheckBox cbFingerprintOverride;
        private CheckBox cbQueuing;
        private CheckBox chkExpandAllMSTs;
        private CheckBox chkSelectAllMSTs;
        private Button btnBrowseSFTIntermediateFolder;
        private Label lblSFTIntermediateFolder;
        private TextBox txtOptionsSFTIntermediateFolder;
        private Label label4;
        private NumericUpDown numTMThreadCount;
        private Button btnCub;
        private TextBox txParams;
        private TextBox txEngine;
        private TextBox txCub;
        private Label label13;
        private Label label12;
        private Label label11;
        private CheckBox chkICEONOFF;
        private CheckBox chkSaveLogs;
        private ToolTip toolTip1;
        private Button btnValidation;
        private Label label2;
        #endregion

        #region Constructor, Destructor and setup.
        /// <summary>
        /// The base class receives the page title resource, the settings context and the help
        /// mapping; the child controls exist only after InitializeComponent.
        /// </summary>
        public ImportAnalysis()
            : base(Properties.Resources.strBaseSettingsControlImportAnalyze, SettingsContext.ImportAnalyse, UIHelper.HelpMapping.HelpOptionsImport)
        {
            InitializeComponent();
        }
        /// <summary>
        /// The cap comes from the queue state held by the facade, not from the cbQueuing checkbox.
        /// An unsaved tick therefore changes nothing until the next load. LoadSettings calls this
        /// before it sets the spinner value, so the clamp there uses the new maximum.
        /// </summary>
        private void SetThreadCountMaximum()
        {
            if (ProcessingQueueFacade.GetQueueEnabled())
            {
                this.numTMThreadCount.Maximum = 20;
                this.label4.Text = Properties.Resources.ImportAnalysis_SetThreadCountMaximum_Simultaneous_Imports_1_20_;
            }
            else
            {
                this.numTMThreadCount.Maximum = 3;
                this.label4.Text = Properties.Resources.ImportAnalysis_SetThreadCountMaximum_Simultaneous_Imports_1_3_;
            }
        }
        #endregion

        #region - Interface Implementations -
        /// <summary>
        /// The facades are updated first, then the folder and the profile fields. The ImportIce
        /// values are flushed through PersistentData before AutoAnalyze is set and the profile is
        /// saved. The method returns true in every case: a failed folder creation only shows a
        /// message, and the path is stored anyway.
        /// </summary>
        public bool SaveSettings()
        {
            FingerprintFacade.SetFingerprintoverrideEnabled(this.cbFingerprintOverride.Checked);
            ProcessingQueueFacade.SetQueueEnabled(this.cbQueuing.Checked);

            // An empty path skips creation, but the empty string is still stored in the profile.
            if (!string.IsNullOrEmpty(this.txtOptionsSFTIntermediateFolder.Text))
            {
                CreateFolder(this.txtOptionsSFTIntermediateFolder.Text);
            }
            UserProfile.Instance.SFTIntermediateFolder = txtOptionsSFTIntermediateFolder.Text;
            UserProfile.Instance.SaveMsiDetailExtractorTaskLogs = chkSaveLogs.Checked;
            // The spinner is limited to 1 through its maximum, so the decimal always fits in an
            // int.
            UserProfile.Instance.TMThreadCount = (int)numTMThreadCount.Value;
            UserProfile.Instance.SelectAllMSTsOnLoadingMSIs = chkSelectAllMSTs.Checked;
            UserProfile.Instance.ExpandAllMSTsOnLoadingMSIs = chkExpandAllMSTs.Checked;

            UserProfile.Instance.ImportIceCub = txCub.Text;
            UserProfile.Instance.ImportIceEnabled = chkICEONOFF.Checked;
            UserProfile.Instance.ImportIceEngine = txEngine.Text;
            UserProfile.Instance.ImportIceParameters = txParams.Text;
            UserProfile.Instance.PersistentData.SavePreferences();

            UserProfile.Instance.AutoAnalyze = cbAutoAnalyze.Checked;
            UserProfile.Instance.SavePreferences();
            return true;
        }

        /// <summary>
        /// Directory.CreateDirectory does nothing when the folder already exists.
        /// DirectoryNotFoundException derives from IOException, so the specific catches must come
        /// before the IOException catch. Every branch logs the error and shows a modal box without
        /// rethrowing, so SaveSettings carries on.
        /// </summary>
        private static void CreateFolder(string folderPath)
        {
            //Make sure that directory folder exists
            try
            {
                Directory.CreateDirectory(folderPath);
            }
            catch (UnauthorizedAccessException exc)
            {
                Logger.Exception(@"ImportFormRevamp.CreateFolder()", exc);
                new ThemedMessageBox("Error", "Failed to create the directory", @"Failed to create the directory. Access denied: "
                                                             + folderPath).ShowDialog();
            }
            catch (DirectoryNotFoundException exc)
            {
                Logger.Exception(@"ImportFormRevamp.CreateFolder()", exc);
                new ThemedMessageBox("Error", "The directory to be created could not be found.",
                                             "The directory to be created could not be found.").ShowDialog();
            }
            catch (IOException exc)
            {
                Logger.Exception(@"ImportFormRevamp.CreateFolder()", exc);
                new ThemedMessageBox("Error", "Directory error", exc.Message + " Please see the Event Viewer for more details.").ShowDialog();
            }
            catch (Exception exc)
            {
                Logger.Exception("ImportFormRevamp.CreateFolder()", exc);
                new ThemedMessageBox("Error", "Directory error", exc.Message + " Please see the Event Viewer for more details.").ShowDialog();
            }
        }
        #endregion

        #region - Event Handlers -

        /// <summary>
        /// SelectFolder has already written into the box; its return value is the chosen path, or
        /// the old text if the dialog was cancelled.
        /// </summary>
        private void BtnCubClick(object sender, EventArgs e)
        {
            txCub.Text = SelectFolder(txCub);
        }

        private void BtnValidationClick(object sender, EventArgs e)
        {
            txEngine.Text = SelectFolder(txEngine);
        }
        
        private void BtnBrowseSftIntermediateFolderClick(object sender, EventArgs e)
        {
            txtOptionsSFTIntermediateFolder.Text = SelectFolder(txtOptionsSFTIntermediateFolder);
        }

        #endregion

        #region - Event Handlers for user profile changes -

        /// <summary>
        /// These handlers are subscribed in LoadSettings and keep the controls in step with profile
        /// changes made outside this page.
        /// </summary>
        private void InstanceSftIntermdiateFolderChanged(object obj, PathEventArgs e)
        {
            txtOptionsSFTIntermediateFolder.Text = e.Path;
        }

        private void InstanceTmThreadCountChanged(object obj, object e)
        {
            // The event argument is unboxed as an int and must lie between 1 and the spinner's
            // current Maximum for the setter to accept it.
            numTMThreadCount.Value = (int)e;
        }

        private void InstanceSaveMsiDetailsExtractorTaskLogsLocationChanged(object obj, object e)
        {
            chkSaveLogs.Checked = (bool)e;
        }

        #endregion

        #region - Helpers -

        /// <summary>
        /// The dialog opens at the box's current text and lets the user create folders. For
        /// example, if the box holds C:\Temp and the user cancels, the box is left unchanged and
        /// C:\Temp is returned.
        /// </summary>
        private static string SelectFolder(Control txtFile)
        {
            var folderBrowserDialog = new FolderBrowserDialog
            {
                SelectedPath = txtFile.Text,
                ShowNewFolderButton = true
            };

            var res = folderBrowserDialog.ShowDialog();
            if (res == DialogResult.OK)
            {
                txtFile.Text = folderBrowserDialog.SelectedPath;
            }

            return txtFile.Text;
        }
        #endregion

        #region - Public Methods -
        /// <summary>
        /// Called with the page shown, before SaveSettings, so the controls reflect the stored
        /// profile and facade values.
        /// </summary>
        public void LoadSettings()
        {
            SetThreadCountMaximum();
            UserProfile.Instance.SFTFolderLocationChanged += InstanceSftIntermdiateFolderChanged;
            UserProfile.Instance.SaveMsiDetailExtractorTaskLogsLocationChanged +=
                InstanceSaveMsiDetailsExtractorTaskLogsLocationChanged;
            UserProfile.Instance.TMThreadCountChanged += InstanceTmThreadCountChanged;

            cbFingerprintOverride.Checked = FingerprintFacade.FingerprintOverrideEnabled();
            cbAutoAnalyze.Checked = UserProfile.Instance.AutoAnalyze;
            txtOptionsSFTIntermediateFolder.Text = UserProfile.Instance.SFTIntermediateFolder;
            bool parAirEnabled = UserProfile.Instance.ImportIceEnabled;
            txCub.Text = UserProfile.Instance.ImportIceCub;
            txEngine.Text = UserProfile.Instance.ImportIceEngine;
            txParams.Text = UserProfile.Instance.ImportIceParameters;
            chkICEONOFF.Checked = parAirEnabled;
            chkSaveLogs.Checked = UserProfile.Instance.SaveMsiDetailExtractorTaskLogs;
            // If the profile holds 8 and queueing is off, the maximum is 3, so the spinner shows
            // 3. Saving then stores 3.
            numTMThreadCount.Value = Math.Min(UserProfile.Instance.TMThreadCount, numTMThreadCount.Maximum);
            chkSelectAllMSTs.Checked = UserProfile.Instance.SelectAllMSTsOnLoadingMSIs;
            chkExpandAllMSTs.Checked = UserProfile.Instance.ExpandAllMSTsOnLoadingMSIs;
            cbQueuing.Checked = ProcessingQueueFacade.GetQueueEnabled();
            // The first open form is cast to ASMParent. Queueing can only be toggled when that
            // form is not using AWS.
            cbQueuing.Enabled = !((ASMParent)Application.OpenForms[0]).UsingAWS;
        }
        #endregion

        #region Clean up any resources being used.
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The base class gets its own Dispose call whether or not the components were created.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }
        #endregion

        #region Archived designer generated Code.
        /// <summary>
        /// tabControl1 and tabGeneral come from the base class, and most layout and text are
        /// applied from the resource file. The spinner starts at 1 through 20 with a value of 3
        /// until SetThreadCountMaximum and LoadSettings adjust it. Only the three browse buttons
        /// have event handlers wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportAnalysis));
            this.cbAutoAnalyze = new System.Windows.Forms.CheckBox();
            this.cbFingerprintOverride = new System.Windows.Forms.CheckBox();
            this.cbQueuing = new System.Windows.Forms.CheckBox();
            this.chkExpandAllMSTs = new System.Windows.Forms.CheckBox();
            this.chkSelectAllMSTs = new System.Windows.Forms.CheckBox();
            this.btnBrowseSFTIntermediateFolder = new System.Windows.Forms.Button();
            this.lblSFTIntermediateFolder = new System.Windows.Forms.Label();
            this.txtOptionsSFTIntermediateFolder = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numTMThreadCount = new System.Windows.Forms.NumericUpDown();
            this.btnCub = new System.Windows.Forms.Button();
            this.txParams = new System.Windows.Forms.TextBox();
            this.txEngine = new System.Windows.Forms.TextBox();
            this.txCub = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.chkICEONOFF = new System.Windows.Forms.CheckBox();
            this.chkSaveLogs = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnValidation = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTMThreadCount)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.label2);
            this.tabGeneral.Controls.Add(this.chkExpandAllMSTs);
            this.tabGeneral.Controls.Add(this.chkSelectAllMSTs);
            this.tabGeneral.Controls.Add(this.btnBrowseSFTIntermediateFolder);
            this.tabGeneral.Controls.Add(this.lblSFTIntermediateFolder);
            this.tabGeneral.Controls.Add(this.txtOptionsSFTIntermediateFolder);
            this.tabGeneral.Controls.Add(this.label4);
            this.tabGeneral.Controls.Add(this.numTMThreadCount);
            this.tabGeneral.Controls.Add(this.chkSaveLogs);
            this.tabGeneral.Controls.Add(this.btnValidation);
            this.tabGeneral.Controls.Add(this.btnCub);
            this.tabGeneral.Controls.Add(this.txParams);
            this.tabGeneral.Controls.Add(this.txEngine);
            this.tabGeneral.Controls.Add(this.txCub);
            this.tabGeneral.Controls.Add(this.label13);
            this.tabGeneral.Controls.Add(this.label12);
            this.tabGeneral.Controls.Add(this.label11);
            this.tabGeneral.Controls.Add(this.chkICEONOFF);
            this.tabGeneral.Controls.Add(this.cbQueuing);
            this.tabGeneral.Controls.Add(this.cbFingerprintOverride);
            this.tabGeneral.Controls.Add(this.cbAutoAnalyze);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            // 
            // cbAutoAnalyze
            // 
            resources.ApplyResources(this.cbAutoAnalyze, "cbAutoAnalyze");
            this.cbAutoAnalyze.Name = "cbAutoAnalyze";
            this.cbAutoAnalyze.UseVisualStyleBackColor = true;
            // 
            // cbFingerprintOverride
            // 
            resources.ApplyResources(this.cbFingerprintOverride, "cbFingerprintOverride");
            this.cbFingerprintOverride.Name = "cbFingerprintOverride";
            this.cbFingerprintOverride.UseVisualStyleBackColor = true;
            // 
            // cbQueuing
            // 
            resources.ApplyResources(this.cbQueuing, "cbQueuing");
            this.cbQueuing.Name = "cbQueuing";
            this.cbQueuing.UseVisualStyleBackColor = true;
            // 
            // chkExpandAllMSTs
            // 
            resources.ApplyResources(this.chkExpandAllMSTs, "chkExpandAllMSTs");
            this.chkExpandAllMSTs.Name = "chkExpandAllMSTs";
            this.toolTip1.SetToolTip(this.chkExpandAllMSTs, resources.GetString("chkExpandAllMSTs.ToolTip"));
            this.chkExpandAllMSTs.UseVisualStyleBackColor = true;
            // 
            // chkSelectAllMSTs
            // 
            resources.ApplyResources(this.chkSelectAllMSTs, "chkSelectAllMSTs");
            this.chkSelectAllMSTs.Name = "chkSelectAllMSTs";
            this.toolTip1.SetToolTip(this.chkSelectAllMSTs, resources.GetString("chkSelectAllMSTs.ToolTip"));
            this.chkSelectAllMSTs.UseVisualStyleBackColor = true;
            // 
            // btnBrowseSFTIntermediateFolder
            // 
            this.btnBrowseSFTIntermediateFolder.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowseSFTIntermediateFolder.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnBrowseSFTIntermediateFolder, "btnBrowseSFTIntermediateFolder");
            this.btnBrowseSFTIntermediateFolder.Name = "btnBrowseSFTIntermediateFolder";
            this.btnBrowseSFTIntermediateFolder.UseVisualStyleBackColor = false;
            this.btnBrowseSFTIntermediateFolder.Click += new System.EventHandler(this.BtnBrowseSftIntermediateFolderClick);
            // 
            // lblSFTIntermediateFolder
            // 
            resources.ApplyResources(this.lblSFTIntermediateFolder, "lblSFTIntermediateFolder");
            this.lblSFTIntermediateFolder.Name = "lblSFTIntermediateFolder";
            this.toolTip1.SetToolTip(this.lblSFTIntermediateFolder, resources.GetString("lblSFTIntermediateFolder.ToolTip"));
            // 
            // txtOptionsSFTIntermediateFolder
            // 
            resources.ApplyResources(this.txtOptionsSFTIntermediateFolder, "txtOptionsSFTIntermediateFolder");
            this.txtOptionsSFTIntermediateFolder.Name = "txtOptionsSFTIntermediateFolder";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.toolTip1.SetToolTip(this.label4, resources.GetString("label4.ToolTip"));
            // 
            // numTMThreadCount
            // 
            resources.ApplyResources(this.numTMThreadCount, "numTMThreadCount");
            this.numTMThreadCount.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numTMThreadCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numTMThreadCount.Name = "numTMThreadCount";
            this.numTMThreadCount.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // btnCub
            // 
            this.btnCub.BackColor = System.Drawing.Color.Transparent;
            this.btnCub.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnCub, "btnCub");
            this.btnCub.Name = "btnCub";
            this.btnCub.UseVisualStyleBackColor = false;
            this.btnCub.Click += new System.EventHandler(this.BtnCubClick);
            // 
            // txParams
            // 
            resources.ApplyResources(this.txParams, "txParams");
            this.txParams.Name = "txParams";
            // 
            // txEngine
            // 
            resources.ApplyResources(this.txEngine, "txEngine");
            this.txEngine.Name = "txEngine";
            // 
            // txCub
            // 
            resources.ApplyResources(this.txCub, "txCub");
            this.txCub.Name = "txCub";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            this.toolTip1.SetToolTip(this.label13, resources.GetString("label13.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.toolTip1.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            this.toolTip1.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // chkICEONOFF
            // 
            resources.ApplyResources(this.chkICEONOFF, "chkICEONOFF");
            this.chkICEONOFF.Name = "chkICEONOFF";
            this.chkICEONOFF.UseVisualStyleBackColor = true;
            // 
            // chkSaveLogs
            // 
            resources.ApplyResources(this.chkSaveLogs, "chkSaveLogs");
            this.chkSaveLogs.Name = "chkSaveLogs";
            this.toolTip1.SetToolTip(this.chkSaveLogs, resources.GetString("chkSaveLogs.ToolTip"));
            this.chkSaveLogs.UseVisualStyleBackColor = true;
            // 
            // btnValidation
            // 
            this.btnValidation.BackColor = System.Drawing.Color.Transparent;
            this.btnValidation.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.btnValidation, "btnValidation");
            this.btnValidation.Name = "btnValidation";
            this.btnValidation.UseVisualStyleBackColor = false;
            this.btnValidation.Click += new System.EventHandler(this.BtnValidationClick);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ImportAnalysis
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ImportAnalysis";
            this.tabControl1.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTMThreadCount)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
