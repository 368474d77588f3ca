/*
 * Builds a grouped checklist: a header check control above a top-down panel holding one
 * ModuleControl per RuleModule, and keeps the header and the module checks in step. Ticking the
 * header checks or unchecks every module. Each module change recomputes the header as unchecked,
 * checked or indeterminate. The headerInternalCheck flag stops that recomputation from feeding
 * back into the header handler and overwriting the modules. Status mode and per-module detail text
 * are applied once during construction, after which callers read or bulk-change the selection
 * through the public methods.
 */
namespace BriveTor.ASM.Controls.InnerControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using BriveTor.ASM.Common.WebServices;

    public class ModuleGroupControl : UserControl
    {
        private const int ModuleMarginLeft = 27;

        /// <summary>
        /// True only while ModuleCheckedChanged is writing the header state, so
        /// ModuleHeaderCheckedChanged ignores that write.
        /// </summary>
        private bool headerInternalCheck;
        private bool statusMode;

        #region Constructors

        public ModuleGroupControl(
			string groupName,
			List<RuleModule> groupModules,
            bool statusMode,
            Dictionary<int, string> moduleDetails)
        {
            // Must be stored before InitializeModuleControls runs, because that method copies it
            // into the header and into every module control.
            this.statusMode = statusMode;
            this.InitializeComponent();
            this.InitializeModuleControls(groupName, groupModules, moduleDetails);
        }

        #endregion

        #region API

        public List<RuleModule> GetSelectedModules()
        {
            // The Cast requires every child of modulePanel to be a ModuleControl, which holds
            // because only ModuleControls are added to it. The result is in panel order.
            return modulePanel.Controls.Cast<ModuleControl>().Where(
                mc => mc.CheckState == CheckState.Checked).Select(mc => mc.Module).ToList();
        }

        public List<ModuleControl> GetModuleControls()
        {
            return modulePanel.Controls.Cast<ModuleControl>().ToList();
        }

        public void SelectAll()
        {
            this.CheckModules(true);
        }

        public void DeselectAll()
        {
            this.CheckModules(false);
        }

        public void InvertSelection()
        {
            this.InvertModuleSelection();
        }

        #endregion

        #region Utility

        private void InitializeModuleControls(
			string groupName,
			List<RuleModule> groupModules,
            Dictionary<int, string> moduleDetails)
        {
            this.moduleHeader.DisplayName = groupName;
            this.moduleHeader.CheckStateChanged += this.ModuleHeaderCheckedChanged;			
            this.moduleHeader.ShowStatus = this.statusMode;

            // With a null or empty list the group shows only the header and keeps its designer
            // height.
            if (groupModules == null || !groupModules.Any())
            {
                return;
            }

            foreach (RuleModule rm in groupModules)
            {
                var mc = new ModuleControl(rm)
                {
                    Margin = new Padding(ModuleMarginLeft, 0, 0, 0)
                };

                mc.CheckStateChanged += this.ModuleCheckedChanged;
                mc.ShowStatus = this.statusMode;

                // Details are shown only for modules whose Id is a key in moduleDetails, and a
                // null dictionary shows none.
                if (moduleDetails != null && moduleDetails.ContainsKey(rm.Id))
                {
                    mc.ShowDetails = true;
                    mc.DetailsText = moduleDetails[rm.Id];
                }

                this.modulePanel.Controls.Add(mc);
            }

            // This assumes every module control has the height of the first. For example, 4
            // modules of 30 px each add 120 to the starting height of 30.
            this.Height += groupModules.Count() * this.modulePanel.Controls[0].Height;
        }

        private void ModuleCheckedChanged(object sender, EventArgs e)
        {
            // For example, with 5 modules: 0 checked gives Unchecked, 5 checked gives Checked, and
            // 2 checked gives Indeterminate.
            int selCount = this.GetSelectedModules().Count;
            int checkCount = this.modulePanel.Controls.Count;

            // Without this flag, setting the header to Indeterminate would reach the else branch
            // of ModuleHeaderCheckedChanged and uncheck every module.
            this.headerInternalCheck = true;

            if (selCount == 0)
            {
                this.moduleHeader.CheckState = CheckState.Unchecked;    
            }
            else if (selCount == checkCount)
            {
                this.moduleHeader.CheckState = CheckState.Checked;
            }
            else
            {
                this.moduleHeader.CheckState = CheckState.Indeterminate;
            }

            this.headerInternalCheck = false;
        }

        private void ModuleHeaderCheckedChanged(object sender, EventArgs e)
        {
            if (this.headerInternalCheck)
            {
                return;
            }

            // Any header state other than Checked, Indeterminate included, unchecks all modules.
            if (this.moduleHeader.CheckState == CheckState.Checked)
            {
                this.CheckModules(true);
            }
            else
            {
                this.CheckModules(false);
            }
        }

        private void CheckModules(bool check)
        {
            foreach (ModuleControl mc in this.modulePanel.Controls.Cast<ModuleControl>())
            {
                var cs = check ? CheckState.Checked : CheckState.Unchecked;

                mc.CheckState = cs;
            }
        }

        private void InvertModuleSelection()
        {
            foreach (ModuleControl mc in this.modulePanel.Controls.Cast<ModuleControl>())
            {
                // Any state that is not Checked, including Indeterminate, becomes Checked.
                if (mc.CheckState == CheckState.Checked)
                {
                    mc.CheckState = CheckState.Unchecked;
                }
                else
                {
                    mc.CheckState = CheckState.Checked;
                }
            }
        }

        #endregion

        #region Framework Overrides & Event Processing

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.FlowLayoutPanel modulePanel;
        private System.Windows.Forms.Panel headerPanel;
        private ModuleControl moduleHeader;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.modulePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.moduleHeader = new BriveTor.ASM.Controls.InnerControls.ModuleControl();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // modulePanel
            // 
            this.modulePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modulePanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.modulePanel.Location = new System.Drawing.Point(0, 25);
            this.modulePanel.Name = "modulePanel";
            this.modulePanel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.modulePanel.Size = new System.Drawing.Size(360, 5);
            this.modulePanel.TabIndex = 0;
            // 
            // headerPanel
            // 
            this.headerPanel.Controls.Add(this.moduleHeader);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(360, 25);
            this.headerPanel.TabIndex = 1;
            // 
            // moduleHeader
            // 
            this.moduleHeader.AutoSize = true;
            this.moduleHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.moduleHeader.BackColor = System.Drawing.Color.White;
            this.moduleHeader.CheckState = System.Windows.Forms.CheckState.Unchecked;
            this.moduleHeader.DetailsText = "label1";
            this.moduleHeader.DisplayName = "";
            this.moduleHeader.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.moduleHeader.IsGroupHeader = true;
            this.moduleHeader.Location = new System.Drawing.Point(3, 2);
            this.moduleHeader.Name = "moduleHeader";
            this.moduleHeader.ShowDetails = false;
            this.moduleHeader.ShowStatus = false;
            this.moduleHeader.Size = new System.Drawing.Size(339, 30);
            this.moduleHeader.TabIndex = 0;
            // 
            // ModuleGroupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.modulePanel);
            this.Controls.Add(this.headerPanel);
            this.Name = "ModuleGroupControl";
            this.Size = new System.Drawing.Size(360, 30);
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
