/*
 * Shows one rule group as a header panel (name, description, a checkbox, a View button and a fix
 * icon) above a flow panel holding one RuleContol per rule. Construction fills the header from the
 * group, builds the child rule controls and sizes the panel to their combined height, hidden until
 * the user toggles it. The group checkbox and the child rules keep each other in step: checking or
 * unchecking the group pushes that state to every rule, while a rule turning active checks the
 * group without re-running that push. Each change is raised through OnRuleGroupChanged, and
 * SaveEnabled writes the group only when its Active flag differs from the value recorded at
 * construction.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using System.Drawing;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Security;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// Represents a control that encapsulates a rule group in UI elements. This includes Rule Group's check box, the Rule Group's
    /// tooltip and the container for the individual group rules.
    /// </summary>
    class RuleGroupControl : UserControl, ISaveEnabled
    {
        /// <summary>
        /// Raised with either this control or one of its child rule controls as the sender.
        /// </summary>
        public event AlgorithmGroups.ChangedEnabledHandler OnRuleGroupChanged;

        public RuleGroup RuleGroup { get; set; }

        public Rule[] Rules { get; set; }

        public RuleModule Module { get; set; }

        public FlowLayoutPanel RulesContainer { get { return pnlRulesInfo; } }

        /// <summary>
        /// Maps to the checkbox's Enabled, so it governs whether the user can toggle the group, not
        /// whether the group is active.
        /// </summary>
        public bool RuleGroupEnabled { get { return checkboxProcess.Enabled; } set { checkboxProcess.Enabled = value; } }

        /// <summary>
        /// InitRules only ever sets this to true, once any rule it receives is Fixable; nothing
        /// resets it.
        /// </summary>
        private bool _fixable = false;
        /// <summary>
        /// Holds the group's Active value at load time; SaveEnabled compares against it.
        /// </summary>
        private bool original_state = false;

        private System.ComponentModel.IContainer components = null;
        private Panel pnlRuleCategory;
        private CheckBox checkboxProcess;
        private FlowLayoutPanel pnlRulesInfo;
        private Button btnCategoryView;
        private PictureBox picture_fix;
        private ToolTip toolTip1;
        private BriveTorTitleLabel lblCategoryName;
        private Label tbCategoryDescription;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="module"></param>
        /// <param name="group"></param>
        /// <param name="rules"></param>
        public RuleGroupControl(RuleModule module, RuleGroup group, Rule[] rules, ReportCustomisation cust)
        {
            // Must run first, since InitRuleGroup and InitRules write to the designer-created
            // controls.
            InitializeComponent();
            this.Module = module;
            this.InitRuleGroup(group);
            this.InitRules(rules, cust);

            // Names are rebuilt by PermissionHelper from this control's type, the child's type and
            // the designer name, replacing the designer-set names.
            this.btnCategoryView.Name = PermissionHelper.Instance.GetName(this.GetType(), this.btnCategoryView.GetType(), "btnCategoryView");
            this.checkboxProcess.Name = PermissionHelper.Instance.GetName(this.GetType(), this.checkboxProcess.GetType(), "checkboxProcess");

            //Permissions
            this.btnCategoryView.Paint += new PaintEventHandler(PermissionHelper.Instance.ControlShowPermission);
            this.checkboxProcess.Paint += new PaintEventHandler(PermissionHelper.Instance.ControlShowPermission);

            this.checkboxProcess.UseVisualStyleBackColor = true;
        }

        private void RuleGroupControl_Load(object sender, EventArgs e)
        {
            // Wired here rather than in InitializeComponent, so setting Checked in InitRuleGroup
            // during construction does not push state to the rules or raise OnRuleGroupChanged.
            this.checkboxProcess.CheckedChanged += new EventHandler(this.checkboxProcess_CheckedChanged);
        }

        /// <summary>
        /// Init of rule group
        /// </summary>
        /// <param name="group"></param>
        private void InitRuleGroup(RuleGroup group)
        {
            RuleGroup = group;
            // With a null group the labels and checkbox keep their designer values and
            // OriginalState stays false.
            if (group != null)
            {
                this.lblCategoryName.Text = group.Name;
                this.tbCategoryDescription.Text = group.Description;
                this.checkboxProcess.Checked = group.Active;
                this.OriginalState = group.Active;
            }
        }

        /// <summary>
        /// Generate sub controls for every rule
        /// </summary>
        /// <param name="rules"></param>
        /// <param name="cust"></param>
        public void InitRules(Rule[] rules, ReportCustomisation cust)
        {
            Rules = rules;
            // Layout is suspended so adding many child controls does not relayout after each one.
            this.pnlRulesInfo.SuspendLayout();
            this.SuspendLayout();

            // Removes rule controls from any earlier call before the new ones are added.
            this.pnlRulesInfo.Controls.Clear();

            if (rules != null && rules.Length > 0)
            {
                RuleContol ctrl = null;
                foreach (Rule rule in rules)
                {
                    ctrl = new RuleContol(rule, Module, cust);
                    ctrl.OnRuleChanged += new AlgorithmGroups.ChangedEnabledHandler(ruleCtrl_OnRuleChanged);
                    pnlRulesInfo.Controls.Add(ctrl);
                    // Once any rule is fixable the flag stays true, so the icon reflects the whole
                    // group.
                    _fixable = _fixable || rule.Fixable;
                }

                // The panel starts collapsed, matching the View button's initial "View" text.
                pnlRulesInfo.Hide();

                // Height is the sum of each child's height plus top and bottom margins; two
                // children 40 high with margins of 3 give 46 + 46 = 92.
                pnlRulesInfo.Height = pnlRulesInfo.Controls.Cast<Control>().Select(c => c.Height + c.Margin.Top + c.Margin.Bottom).Sum();
                pnlRulesInfo.SizeChanged += new EventHandler(pnlRulesInfo_SizeChanged);
            }

            this.picture_fix.Image = _fixable ? Images.fix_available_32x32 : Images.fix_available_32x32_grey;

            this.pnlRulesInfo.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Handler for the Rules' panel size change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void pnlRulesInfo_SizeChanged(object sender, EventArgs e)
        {
            // Stretches every child to the panel width minus its own side margins; a 500-wide
            // panel with margins of 3 gives children 494 wide.
            pnlRulesInfo.Controls.Cast<Control>().ToList().ForEach(c => c.Width = pnlRulesInfo.Width - c.Margin.Left - c.Margin.Right);
        }

        #region Event Handlers

        /// <summary>
        /// Handler for the mouse double click on the title panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlRuleCategory_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking toggles the panel but leaves the View button's text unchanged.
            SwitchRulesDetailsVisibility();
        }

        /// <summary>
        /// Handler for the View button click. Always switches the Rules' container visibility and title from View to Hide or vice-versa.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCategoryView_Click(object sender, EventArgs e)
        {
            SwitchRulesDetailsVisibility();
            // Any text other than "View" becomes "View".
            btnCategoryView.Text = btnCategoryView.Text == "View" ? "Hide" : "View";
        }

        /// <summary>
        /// Pass the event up the control chain
        /// </summary>
        /// <param name="sender"></param>
        void ruleCtrl_OnRuleChanged(ISaveEnabled sender)
        {
            // The child's change is forwarded first, with the child as sender.
            this.RaiseEnabledChanged(sender);

            //If any rule changes to active then set the Rule group to active and inform all other controls
            bool rule_active = ((RuleContol)sender).RuleEnabled;

            if (rule_active == true)
            {
                // The handler is detached so checking the box does not push true to every other
                // rule and raise a second cascade.
                this.checkboxProcess.CheckedChanged -= this.checkboxProcess_CheckedChanged;
                this.checkboxProcess.Checked = rule_active;
                this.checkboxProcess.CheckedChanged += this.checkboxProcess_CheckedChanged;

                this.checkboxProcess.Refresh();

                // With the handler detached, the group's Active flag must be updated here by hand.
                this.RuleGroup.Active = checkboxProcess.Checked;

                // Raised again with this control as sender so listeners see the group change as
                // well as the rule change.
                this.RaiseEnabledChanged(this);

            }
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Toggles the visibility of the Rules container.
        /// </summary>
        private void SwitchRulesDetailsVisibility()
        {
            pnlRulesInfo.Visible = !(pnlRulesInfo.Visible);
        }
        #endregion

        public void SaveEnabled()
        {
            // Saves only when the flag differs from the loaded value; OriginalState is not updated
            // afterwards, so a later call compares against the same loaded value.
            if (this.RuleGroup.Active != OriginalState)
            {
                RuleGroupFacade.SaveGroup(this.RuleGroup, this.Module.Id, true);
            }
        }

        public bool OriginalState
        {
            get
            {
                return original_state;
            }
            set
            {
                original_state = value;
            }
        }

        private void checkboxProcess_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the group flag, then cascades the checkbox state to every RuleContol child;
            // other control types in the container are skipped.
            RuleGroup.Active = checkboxProcess.Checked;

            foreach (Control control in this.RulesContainer.Controls)
            {
                if (control is RuleContol)
                {
                    ((RuleContol)control).RuleEnabled = checkboxProcess.Checked;
                }
            }

            this.RaiseEnabledChanged(this);
        }

        public void RaiseEnabledChanged(ISaveEnabled sender)
        {
            // Copied to a local so a handler removed between the null check and the call cannot
            // leave a null delegate to invoke.
            AlgorithmGroups.ChangedEnabledHandler handler = this.OnRuleGroupChanged;
            if (handler != null)
                handler(sender);
        }

        private void picture_fix_MouseHover(object sender, EventArgs e)
        {
            // Text is chosen at hover time from _fixable, so it follows the latest InitRules call.
            this.toolTip1.SetToolTip(this.picture_fix, _fixable ? "Automated fixes are available for this Category" : "No automated fixes");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleGroupControl));
            this.pnlRuleCategory = new System.Windows.Forms.Panel();
            this.tbCategoryDescription = new System.Windows.Forms.Label();
            this.btnCategoryView = new System.Windows.Forms.Button();
            this.picture_fix = new System.Windows.Forms.PictureBox();
            this.checkboxProcess = new System.Windows.Forms.CheckBox();
            this.lblCategoryName = new BriveTor.ASM.Common.Controls.BriveTorTitleLabel();
            this.pnlRulesInfo = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlRuleCategory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_fix)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlRuleCategory
            // 
            resources.ApplyResources(this.pnlRuleCategory, "pnlRuleCategory");
            this.pnlRuleCategory.BackColor = System.Drawing.Color.White;
            this.pnlRuleCategory.Controls.Add(this.tbCategoryDescription);
            this.pnlRuleCategory.Controls.Add(this.btnCategoryView);
            this.pnlRuleCategory.Controls.Add(this.picture_fix);
            this.pnlRuleCategory.Controls.Add(this.checkboxProcess);
            this.pnlRuleCategory.Controls.Add(this.lblCategoryName);
            this.pnlRuleCategory.Name = "pnlRuleCategory";
            this.pnlRuleCategory.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pnlRuleCategory_MouseDoubleClick);
            // 
            // tbCategoryDescription
            // 
            resources.ApplyResources(this.tbCategoryDescription, "tbCategoryDescription");
            this.tbCategoryDescription.Name = "tbCategoryDescription";
            // 
            // btnCategoryView
            // 
            resources.ApplyResources(this.btnCategoryView, "btnCategoryView");
            this.btnCategoryView.BackColor = System.Drawing.Color.Transparent;
            this.btnCategoryView.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.btnCategoryView.FlatAppearance.BorderSize = 0;
            this.btnCategoryView.Name = "btnCategoryView";
            this.btnCategoryView.UseVisualStyleBackColor = false;
            this.btnCategoryView.Click += new System.EventHandler(this.btnCategoryView_Click);
            // 
            // picture_fix
            // 
            resources.ApplyResources(this.picture_fix, "picture_fix");
            this.picture_fix.Name = "picture_fix";
            this.picture_fix.TabStop = false;
            this.picture_fix.MouseHover += new System.EventHandler(this.picture_fix_MouseHover);
            // 
            // checkboxProcess
            // 
            resources.ApplyResources(this.checkboxProcess, "checkboxProcess");
            this.checkboxProcess.Name = "checkboxProcess";
            this.checkboxProcess.UseVisualStyleBackColor = true;
            // 
            // lblCategoryName
            // 
            resources.ApplyResources(this.lblCategoryName, "lblCategoryName");
            this.lblCategoryName.Name = "lblCategoryName";
            // 
            // pnlRulesInfo
            // 
            resources.ApplyResources(this.pnlRulesInfo, "pnlRulesInfo");
            this.pnlRulesInfo.Name = "pnlRulesInfo";
            // 
            // RuleGroupControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pnlRuleCategory);
            this.Controls.Add(this.pnlRulesInfo);
            this.DoubleBuffered = true;
            this.Name = "RuleGroupControl";
            this.Load += new System.EventHandler(this.RuleGroupControl_Load);
            this.pnlRuleCategory.ResumeLayout(false);
            this.pnlRuleCategory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_fix)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
