/*
 * Declares the form's controls and builds its layout. A panel holds a group box containing
 * pnlModules, and a toolbar holds Export and Import buttons wired to tsbExport_Click and
 * tsbImport_Click. Text, sizes and placement come from the form's resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using Infragistics.Win.Misc;
using Connection = BriveTor.ASM.Common.WebServices.RuleModule;

using BriveTor.ASM.Properties;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Administration
{
    partial class ActionAdministrationForm
    {
        /// <summary>
        /// Holds components to release in Dispose, which only disposes it when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox grpReport;
        /// <summary>
        /// Receives its radio buttons at run time from InitModules, not during layout.
        /// </summary>
        private ModuleGroupControl pnlModules;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        /// <summary>
        /// Its Click runs tsbExport_Click, which exports the module in SelectedModule.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbExport;
        /// <summary>
        /// Its Click runs tsbImport_Click, which imports into the module in SelectedModule.
        /// </summary>
        private System.Windows.Forms.ToolStripButton tsbImport;

        #region Dispose
        /// <summary>
        /// Releases components only on an explicit dispose, then lets the base form release its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionAdministrationForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.grpReport = new System.Windows.Forms.GroupBox();
            this.pnlModules = new BriveTor.ASM.Administration.ModuleGroupControl();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.tsbExport = new System.Windows.Forms.ToolStripButton();
            this.tsbImport = new System.Windows.Forms.ToolStripButton();
            this.panel1.SuspendLayout();
            this.grpReport.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.grpReport);
            this.panel1.Name = "panel1";
            // 
            // grpReport
            // 
            this.grpReport.Controls.Add(this.pnlModules);
            resources.ApplyResources(this.grpReport, "grpReport");
            this.grpReport.Name = "grpReport";
            this.grpReport.TabStop = false;
            // 
            // pnlModules
            // 
            this.pnlModules.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pnlModules, "pnlModules");
            this.pnlModules.Name = "pnlModules";
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbExport,
            this.tsbImport});
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // tsbExport
            // 
            this.tsbExport.Image = global::BriveTor.ASM.Images.export;
            resources.ApplyResources(this.tsbExport, "tsbExport");
            this.tsbExport.Name = "tsbExport";
            this.tsbExport.Click += new System.EventHandler(this.tsbExport_Click);
            // 
            // tsbImport
            // 
            this.tsbImport.Image = global::BriveTor.ASM.Images.import;
            resources.ApplyResources(this.tsbImport, "tsbImport");
            this.tsbImport.Name = "tsbImport";
            this.tsbImport.Click += new System.EventHandler(this.tsbImport_Click);
            // 
            // ActionAdministrationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "ActionAdministrationForm";
            this.panel1.ResumeLayout(false);
            this.grpReport.ResumeLayout(false);
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
