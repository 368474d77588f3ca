/*
 * A WinForms user control shows one solution configuration: its name and description are bound
 * through a view model, a flow panel holds tiles for the current platforms plus an add button, and
 * a second panel holds the target platform tile. Configure must run before the other members,
 * because it stores the config, rebinds the view model and rebuilds the tiles. The three-argument
 * overload also stores the host and template that the report, application-selection and wizard
 * paths need. Header button clicks raise OnDelete, OnUpdate or OnAnalyze with the current config,
 * while platform tile actions are handled here and end by rebuilding the tiles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Applications.Selection;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Solutions.Xen.Client.Common.Configuration;
using BriveTor.ASM.Solutions.Xen.Client.Common.Controls;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Common.Properties;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public class SolutionControl : UserControl
    {
        #region Fields

        /// <summary>
        /// Recreated on every Configure call and set as the binding source's data source, so the
        /// name label and description box follow the latest config.
        /// </summary>
        private SolutionViewModel _solutionViewModel;
        /// <summary>
        /// Set only by the three-argument Configure; the report button and the
        /// application-selection dialog read it.
        /// </summary>
        private IPluginHolder _form;
        /// <summary>
        /// Replaced by the wizard's returned config after a successful platform edit, so later
        /// events carry that object.
        /// </summary>
        private SolutionConfig _config;
        /// <summary>
        /// Supplies the configuration wizard used for adding and editing platforms.
        /// </summary>
        private XenClientCommon _template;

        #endregion

        #region Designer Fields

        private IContainer components;
        private BriveTorStyledButton btnAnalyse;
        private BriveTorStyledButton btnEdit;
        private BriveTorStyledButton btnDelete;
        private Label lblSolutionName;
        private BindingSource solutionViewModelBindingSource;
        private Panel pnlCaption;
        private Panel pnlButtons;
        private BriveTorStyledButton btnReport;
        private FlowLayoutPanel pPlatformsCurrent;
        private FlowLayoutPanel pPlatformsTarget;
        private TextBox tbDescription;
        private Panel pDescription;
        private TableLayoutPanel tableLayoutPanel1;

        #endregion

        #region Events

        /// <summary>
        /// Each event carries the control's current config, and the owner decides what delete,
        /// update or analyse means for it.
        /// </summary>
        public event EventHandler<DataEventArgs<SolutionConfig>> OnDelete;
        public event EventHandler<DataEventArgs<SolutionConfig>> OnUpdate;
        public event EventHandler<DataEventArgs<SolutionConfig>> OnAnalyze;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs a solution control.
        /// </summary>
        public SolutionControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties
        public SolutionConfig Config
        {
            get { return _config; }
        }
        #endregion

        #region Public Methods
        
        /// <summary>
        /// Configures the SolutionControl for a given solution plus template.
        /// </summary>
        /// <param name="config"></param>
        /// <param name="form"></param>
        /// <param name="template"></param>
        public void Configure(SolutionConfig config, IPluginHolder form, XenClientCommon template)
        {
            _form = form;
            _template = template;
            Configure(config);
        }

        /// <summary>
        /// Keeps whatever host and template were stored earlier, so it can re-show a changed config
        /// without them.
        /// </summary>
        public void Configure(SolutionConfig config)
        {
            _config = config;
            _solutionViewModel = new SolutionViewModel(config);
            solutionViewModelBindingSource.DataSource = _solutionViewModel;
            // The description panel is hidden for null, empty or whitespace-only text, for example
            // a description of "   ".
            pDescription.Visible = !string.IsNullOrWhiteSpace(config.Description);
            UpdatePlatforms();
        }

        /// <summary>
        /// With no current platforms, the user is asked whether to add one instead of analysing.
        /// Yes raises OnUpdate; either answer returns without raising OnAnalyze.
        /// </summary>
        public void Analyze()
        {
            if (!Config.CurrentPlatforms.Any())
            {
                var answer = MessageBox.Show(Strings.AddPlatform, Strings.NoPlatform, MessageBoxButtons.YesNo,
                                          MessageBoxIcon.Question);
                if (answer == DialogResult.Yes)
                    FireUpdate();
                return;
            }
            FireAnalyze();
            // Handlers run synchronously inside FireAnalyze, so the state read here reflects
            // anything they changed before the report icon is set.
            SetAnalyzed(_config.LatestAnalyzedState);
        }

        /// <summary>
        /// Refreshes only the report icon, from the config's stored analysis data rather than its
        /// latest analysed state.
        /// </summary>
        public void Activate()
        {
            var analysisData = _config.GetAnalysisData();
            SetAnalyzed(analysisData.Analyzed);
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Handles clicks on the launch or re-analyse button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAnalyse_Click(object sender, EventArgs e)
        {
            Analyze();
        }

        /// <summary>
        /// Handles clicks on the edit button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            FireUpdate();
        }

        /// <summary>
        /// Handles clicks on the delete button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            FireDelete();
        }

        /// <summary>
        /// Handles clicks on the view report button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReport_Click(object sender, EventArgs e)
        {
            // Relies on the host stored by the three-argument Configure.
            _form.ShowReport(_config);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The null check makes each Fire method a no-op when nobody has subscribed.
        /// </summary>
        private void FireDelete()
        {
            if (OnDelete != null)
            {
                DataEventArgs<SolutionConfig> e = new DataEventArgs<SolutionConfig>(_config);
                OnDelete(this, e);
            }
        }

        private void FireUpdate()
        {
            if (OnUpdate != null)
            {
                DataEventArgs<SolutionConfig> e = new DataEventArgs<SolutionConfig>(_config);
                OnUpdate(this, e);
            }
        }

        private void FireAnalyze()
        {
            if (OnAnalyze != null)
            {
                DataEventArgs<SolutionConfig> e = new DataEventArgs<SolutionConfig>(_config);
                OnAnalyze(this, e);
            }
        }

        /// <summary>
        /// Rebuilds both panels from scratch. Each current platform gets a tile wired for delete,
        /// edit and application editing, and the add button is appended after them so it stays last
        /// in the flow.
        /// </summary>
        private void UpdatePlatforms()
        {
            pPlatformsCurrent.Controls.Clear();
            pPlatformsTarget.Controls.Clear();
            foreach (PlatformSmall platformSmall in _config.CurrentPlatforms.Select(v => new PlatformSmall(v)))
            {
                platformSmall.PlatformDelete += form_OnPlatformDelete;
                platformSmall.PlatformEdit += form_OnPlatformEdit;
                platformSmall.PlatformApplicationsEdit += form_OnPlatformApplicationsEdit;
                pPlatformsCurrent.Controls.Add(platformSmall);
            }

            // The target tile gets delete and edit handlers but no application-editing handler.
            var target = new PlatformSmall(_config.TargetPlatform);
            target.PlatformDelete += form_OnPlatformDelete;
            target.PlatformEdit += form_OnPlatformEdit;
            pPlatformsTarget.Controls.Add(target);
            var add = new BriveTorStyledButton
                          {
                              Image = Images.add,
                              Text = Resources.SolutionControl_UpdatePlatforms_Add_platform___,
                              ImageAlign = ContentAlignment.MiddleLeft,
                              TextImageRelation = TextImageRelation.ImageBeforeText,
                              TextAlign = ContentAlignment.MiddleLeft,
                              Size = new Size(120,80)
                          };
            add.Click += btnAdd_Click;
            pPlatformsCurrent.Controls.Add(add);
        }

        /// <summary>
        /// Reuses the host's selection control: web apps are filtered out, the platform's
        /// applications are preselected, mode switching is disabled and the short form is turned
        /// off before the dialog opens.
        /// </summary>
        void form_OnPlatformApplicationsEdit(SolutionPlatform platform)
        {
            var selectableControl = _form.IApplicationSelection;
            var selectionDialog = new SelectionDialog(selectableControl);
            
            selectableControl.FilterOutWebApps = true;
            selectableControl.SelectedApps = platform.Applications;
            selectionDialog.ModeSwitchEnabled = false;
            var control = selectableControl.Control;
            if (selectableControl.IsShortForm)
            {
                selectableControl.IsShortForm = false;
            }

            if (selectionDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Only an OK result replaces the platform's application list.
                platform.Applications = selectionDialog.SelectedApplications;
            }
            // Saving and rebuilding run whatever the dialog result was, so a cancel writes back
            // the unchanged list.
            PlatformManager.SavePlatfromParameters(platform,_config);
            UpdatePlatforms();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // A new, empty platform goes through the wizard in add mode.
            EditPlatform(new SolutionPlatform(), true);
        }

        #endregion

        private void SetAnalyzed(bool analyzed)
        {
            // The stale icon marks a report that no longer matches the analysed state.
            btnReport.Image = analyzed ? Images.reports : Images.reports_stale;
        }

        private void SolutionControl_Paint(object sender, PaintEventArgs e)
        {
            // Only the bottom edge is drawn, as a one-pixel dotted line; the other three edges
            // have width 0 and style None.
            ControlPaint.DrawBorder(e.Graphics,ClientRectangle, SystemColors.ActiveBorder, 0, ButtonBorderStyle.None, SystemColors.ActiveBorder,0, ButtonBorderStyle.None, SystemColors.ActiveBorder,0, ButtonBorderStyle.None, SystemColors.ActiveBorder,1, ButtonBorderStyle.Dotted);
        }

        private void pPlatformsCurrent_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 24-pixel header bar starting at x = 4. A 400-pixel-wide panel gives a bar
            // 342 pixels wide here, against 392 in the target panel's version.
            e.Graphics.FillRectangle(new SolidBrush(SystemColors.ActiveBorder), 4, 0, pPlatformsCurrent.Width - 58, 24);
            var asmFonts = BriveTorFonts.SubTitle;
            // The caption uses the subtitle font two points larger and sits at (10, 4) inside the
            // bar.
            e.Graphics.DrawString("Current platforms", new Font(asmFonts.FontFamily, asmFonts.SizeInPoints + 2f, FontStyle.Regular), new SolidBrush(SystemColors.ControlLightLight), 10, 4);
        }

        private void pPlatformsTarget_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(SystemColors.ActiveBorder), 4, 0, pPlatformsTarget.Width - 8, 24);
            var asmFonts = BriveTorFonts.SubTitle;
            e.Graphics.DrawString("Target platform", new Font(asmFonts.FontFamily, asmFonts.SizeInPoints + 2f, FontStyle.Regular), new SolidBrush(SystemColors.ControlLightLight), 10, 4);
        }

        void form_OnPlatformEdit(SolutionPlatform obj)
        {
            EditPlatform(obj, false);
        }

        private void EditPlatform(SolutionPlatform platform, bool isNew)
        {
            // New platforms always use AddCurrentPlatform, even when IsTarget is set. An existing
            // target uses EditTargetPlatform, and any other existing platform uses
            // EditCurrentPlatform.
            var mode = isNew ? ConfigurationWizardMode.AddCurrentPlatform : platform.IsTarget ? ConfigurationWizardMode.EditTargetPlatform : ConfigurationWizardMode.EditCurrentPlatform;
            var configurationWizard = _template.GetConfigurationWizard(mode, _config, platform);
            // The wizard is modal and owned by the containing form; if it does not report success,
            // the config and tiles stay as they were.
            configurationWizard.ShowDialog(FindForm());
            if (!configurationWizard.Success)
                return;


            // The wizard's config replaces the stored one before the tiles are rebuilt. When the
            // wizard asks for analysis, Analyze may still prompt for a platform or raise
            // OnAnalyze.
            _config = configurationWizard.SolutionConfig;
            UpdatePlatforms();
            if (configurationWizard.RunAnalysis)
                Analyze();
            
        }




        /// <summary>
        /// Asks for confirmation first. A current platform is removed from the solution's list,
        /// while a target platform stays referenced by the config. The platform record is deleted
        /// by identifier in both cases, and then the solution is saved and the tiles are rebuilt.
        /// </summary>
        void form_OnPlatformDelete(SolutionPlatform platform)
        {
            if (MessageBox.Show(Resources.Are_you_sure_you_want_to_delete_this_platform,Resources.Delete_platform,MessageBoxButtons.YesNo)!=DialogResult.Yes)
                return;

            if (!platform.IsTarget)
                Config.CurrentPlatforms.Remove(platform);
            PlatformManager.DeletePlatform(platform.Identifier);
            SolutionManager.UpdateSolution(Config);
            UpdatePlatforms();
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which holds the binding source.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from resources. The caption label is bound to Name and the read-only
        /// description box to Description through the binding source, and layout stays suspended
        /// until every child is added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolutionControl));
            this.lblSolutionName = new System.Windows.Forms.Label();
            this.pPlatformsCurrent = new System.Windows.Forms.FlowLayoutPanel();
            this.pPlatformsTarget = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlCaption = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.pDescription = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.solutionViewModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnReport = new BriveTor.ASM.Common.Controls.BriveTorStyledButton();
            this.btnAnalyse = new BriveTor.ASM.Common.Controls.BriveTorStyledButton();
            this.btnEdit = new BriveTor.ASM.Common.Controls.BriveTorStyledButton();
            this.btnDelete = new BriveTor.ASM.Common.Controls.BriveTorStyledButton();
            this.pnlCaption.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.pDescription.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.solutionViewModelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSolutionName
            // 
            this.lblSolutionName.AutoEllipsis = true;
            this.lblSolutionName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.solutionViewModelBindingSource, "Name", true));
            resources.ApplyResources(this.lblSolutionName, "lblSolutionName");
            this.lblSolutionName.ForeColor = System.Drawing.Color.FromArgb(43, 120, 173);
            this.lblSolutionName.Name = "lblSolutionName";
            this.lblSolutionName.UseMnemonic = false;
            // 
            // pPlatformsCurrent
            // 
            resources.ApplyResources(this.pPlatformsCurrent, "pPlatformsCurrent");
            this.pPlatformsCurrent.Name = "pPlatformsCurrent";
            this.pPlatformsCurrent.Paint += new System.Windows.Forms.PaintEventHandler(this.pPlatformsCurrent_Paint);
            // 
            // pPlatformsTarget
            // 
            resources.ApplyResources(this.pPlatformsTarget, "pPlatformsTarget");
            this.pPlatformsTarget.Name = "pPlatformsTarget";
            this.pPlatformsTarget.Paint += new System.Windows.Forms.PaintEventHandler(this.pPlatformsTarget_Paint);
            // 
            // pnlCaption
            // 
            resources.ApplyResources(this.pnlCaption, "pnlCaption");
            this.pnlCaption.Controls.Add(this.lblSolutionName);
            this.pnlCaption.Controls.Add(this.pnlButtons);
            this.pnlCaption.Name = "pnlCaption";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnReport);
            this.pnlButtons.Controls.Add(this.btnAnalyse);
            this.pnlButtons.Controls.Add(this.btnEdit);
            this.pnlButtons.Controls.Add(this.btnDelete);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // tbDescription
            // 
            this.tbDescription.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbDescription.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.solutionViewModelBindingSource, "Description", true));
            resources.ApplyResources(this.tbDescription, "tbDescription");
            this.tbDescription.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ReadOnly = true;
            // 
            // pDescription
            // 
            resources.ApplyResources(this.pDescription, "pDescription");
            this.pDescription.Controls.Add(this.tbDescription);
            this.pDescription.Name = "pDescription";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.pPlatformsCurrent, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pPlatformsTarget, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // solutionViewModelBindingSource
            // 
            this.solutionViewModelBindingSource.DataSource = typeof(SolutionViewModel);
            // 
            // btnReport
            // 
            resources.ApplyResources(this.btnReport, "btnReport");
            this.btnReport.BorderSize = 1;
            this.btnReport.ImageSize = new System.Drawing.Size(16, 16);
            this.btnReport.Name = "btnReport";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnAnalyse
            // 
            resources.ApplyResources(this.btnAnalyse, "btnAnalyse");
            this.btnAnalyse.BorderSize = 1;
            this.btnAnalyse.ImageSize = new System.Drawing.Size(16, 16);
            this.btnAnalyse.Name = "btnAnalyse";
            this.btnAnalyse.UseVisualStyleBackColor = true;
            this.btnAnalyse.Click += new System.EventHandler(this.btnAnalyse_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.BorderSize = 1;
            this.btnEdit.ImageSize = new System.Drawing.Size(16, 16);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.BorderSize = 1;
            this.btnDelete.ImageSize = new System.Drawing.Size(16, 16);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // SolutionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.pDescription);
            this.Controls.Add(this.pnlCaption);
            this.DoubleBuffered = true;
            this.Name = "SolutionControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SolutionControl_Paint);
            this.pnlCaption.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.pDescription.ResumeLayout(false);
            this.pDescription.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.solutionViewModelBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

    /// <summary>
    /// Exposes a SolutionConfig for data binding. Setters write through to the wrapped config and
    /// raise a change notification only when the value actually differs, while the platform
    /// properties are read-only pass-throughs.
    /// </summary>
    public class SolutionViewModel : ViewModelBase<SolutionConfig>
    {
        public SolutionViewModel(SolutionConfig stackConfig)
            : base(stackConfig)
        {
        }

        public string Name
        {
            get { return _model.Name; }
            set
            {
                // Assigning the same name twice raises no notification, so bound controls do not
                // refresh needlessly.
                if (_model.Name != value)
                {
                    _model.Name = value;
                    OnPropertyChanged(x => x.Name);
                }
            }
        }

        public string Identifier
        {
            get { return _model.Identifier; }
            set
            {
                if (_model.Identifier != value)
                {
                    _model.Identifier = value;
                    OnPropertyChanged(x => x.Identifier);
                }
            }
        }


        public string Description
        {
            get { return _model.Description; }
            set
            {
                if (_model.Description != value)
                {
                    _model.Description = value;
                    OnPropertyChanged(x => x.Description);
                }
            }
        }

        /// <summary>
        /// There is no setter, so bindings cannot swap the list; changes go through the config
        /// itself.
        /// </summary>
        public List<SolutionPlatform> CurrentPlatforms
        {
            get { return _model.CurrentPlatforms; }
        }

        public SolutionPlatform TargetPlatform
        {
            get { return _model.TargetPlatform; }
        }
    }

}
