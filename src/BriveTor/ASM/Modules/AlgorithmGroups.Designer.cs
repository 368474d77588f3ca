using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Modules
{
    internal partial class AlgorithmGroups
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlRuleCategories;
        private OverriddenListBox.ListViewEx lstRuleCategories;
        private System.Windows.Forms.ComboBox cbCustomisations;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnBack;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripButton brtnImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tbWordWrap;
        private System.Windows.Forms.ToolStripButton ButExpandCollapse;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButton1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlgorithmGroups));
            this.pnlRuleCategories = new System.Windows.Forms.Panel();
            this.lstRuleCategories = new OverriddenListBox.ListViewEx();
            this.cbCustomisations = new System.Windows.Forms.ComboBox();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnBack = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.brtnImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbWordWrap = new System.Windows.Forms.ToolStripButton();
            this.ButExpandCollapse = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlRuleCategories
            // 
            resources.ApplyResources(this.pnlRuleCategories, "pnlRuleCategories");
            this.pnlRuleCategories.Name = "pnlRuleCategories";
            // 
            // lstRuleCategories
            // 
            resources.ApplyResources(this.lstRuleCategories, "lstRuleCategories");
            this.lstRuleCategories.Name = "lstRuleCategories";
            this.lstRuleCategories.UseCompatibleStateImageBehavior = false;
            // 
            // cbCustomisations
            // 
            resources.ApplyResources(this.cbCustomisations, "cbCustomisations");
            this.cbCustomisations.FormattingEnabled = true;
            this.cbCustomisations.Name = "cbCustomisations";
            this.cbCustomisations.SelectedIndexChanged += new System.EventHandler(this.cbCustomisations_SelectedIndexChanged);
            this.cbCustomisations.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbCustomisations_KeyDown);
            // 
            // galnorioToolStrip1
            // 
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnBack,
            this.toolStripSeparator3,
            this.btnSave,
            this.toolStripSeparator1,
            this.btnExport,
            this.brtnImport,
            this.toolStripSeparator2,
            this.tbWordWrap,
            this.ButExpandCollapse,
            this.toolStripSeparator4,
            this.toolStripButton1});
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // btnBack
            // 
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Image = Images.back;
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Image = Images.Save;
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = Images.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // brtnImport
            // 
            resources.ApplyResources(this.brtnImport, "brtnImport");
            this.brtnImport.Image = Images.import;
            this.brtnImport.Name = "brtnImport";
            this.brtnImport.Click += new System.EventHandler(this.brtnImport_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // tbWordWrap
            // 
            resources.ApplyResources(this.tbWordWrap, "tbWordWrap");
            this.tbWordWrap.Image = Images.document_text;
            this.tbWordWrap.Name = "tbWordWrap";
            this.tbWordWrap.Click += new System.EventHandler(this.btnWordWrap_CheckedChanged);
            // 
            // ButExpandCollapse
            // 
            resources.ApplyResources(this.ButExpandCollapse, "ButExpandCollapse");
            this.ButExpandCollapse.Image = Images.zoom_out;
            this.ButExpandCollapse.Name = "ButExpandCollapse";
            this.ButExpandCollapse.Tag = "in";
            this.ButExpandCollapse.Click += new System.EventHandler(this.btnExpandCollapse_Click);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // AlgorithmGroups
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlRuleCategories);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "AlgorithmGroups";
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
