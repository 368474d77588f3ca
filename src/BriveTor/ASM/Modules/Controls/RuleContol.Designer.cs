namespace BriveTor.ASM.Modules.Controls
{
    internal partial class RuleContol
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleContol));
            this.pnlRulesInfo = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.lblSeverity = new System.Windows.Forms.Label();
            this.lnkModuleInfoSummaryGreen = new System.Windows.Forms.LinkLabel();
            this.lnkModuleInfoSummaryAmber = new System.Windows.Forms.LinkLabel();
            this.tbSeverityValue = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lnkModuleInfoSummaryRed = new System.Windows.Forms.LinkLabel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tbManifestationValue = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbRemediationValue = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textbox_fixable = new System.Windows.Forms.TextBox();
            this.picture_fix = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.lblRemediation = new System.Windows.Forms.Label();
            this.pnlHeader = new System.Windows.Forms.TableLayoutPanel();
            this.cbRuleEnabled = new System.Windows.Forms.CheckBox();
            this.lblRuleName = new System.Windows.Forms.Label();
            this.cbCustomisation = new BriveTor.ASM.Controls.ImageCombo();
            this.pnlRulesInfo.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_fix)).BeginInit();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlRulesInfo
            // 
            resources.ApplyResources(this.pnlRulesInfo, "pnlRulesInfo");
            this.pnlRulesInfo.BackColor = System.Drawing.Color.White;
            this.pnlRulesInfo.Controls.Add(this.panel5);
            this.pnlRulesInfo.Controls.Add(this.panel3);
            this.pnlRulesInfo.Controls.Add(this.panel1);
            this.pnlRulesInfo.Controls.Add(this.pnlHeader);
            this.pnlRulesInfo.Name = "pnlRulesInfo";
            this.pnlRulesInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlRulesInfo_Paint);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.lblSeverity);
            this.panel5.Controls.Add(this.lnkModuleInfoSummaryGreen);
            this.panel5.Controls.Add(this.lnkModuleInfoSummaryAmber);
            this.panel5.Controls.Add(this.cbCustomisation);
            this.panel5.Controls.Add(this.tbSeverityValue);
            this.panel5.Controls.Add(this.label1);
            this.panel5.Controls.Add(this.lnkModuleInfoSummaryRed);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // lblSeverity
            // 
            resources.ApplyResources(this.lblSeverity, "lblSeverity");
            this.lblSeverity.Name = "lblSeverity";
            // 
            // lnkModuleInfoSummaryGreen
            // 
            resources.ApplyResources(this.lnkModuleInfoSummaryGreen, "lnkModuleInfoSummaryGreen");
            this.lnkModuleInfoSummaryGreen.Image = Images.rag_0;
            this.lnkModuleInfoSummaryGreen.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryGreen.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryGreen.Name = "lnkModuleInfoSummaryGreen";
            this.lnkModuleInfoSummaryGreen.TabStop = true;
            this.lnkModuleInfoSummaryGreen.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkModuleInfoSummaryGreen_LinkClicked);
            // 
            // lnkModuleInfoSummaryAmber
            // 
            resources.ApplyResources(this.lnkModuleInfoSummaryAmber, "lnkModuleInfoSummaryAmber");
            this.lnkModuleInfoSummaryAmber.Image = Images.rag_5;
            this.lnkModuleInfoSummaryAmber.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryAmber.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryAmber.Name = "lnkModuleInfoSummaryAmber";
            // 
            // tbSeverityValue
            // 
            this.tbSeverityValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbSeverityValue, "tbSeverityValue");
            this.tbSeverityValue.Name = "tbSeverityValue";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lnkModuleInfoSummaryRed
            // 
            resources.ApplyResources(this.lnkModuleInfoSummaryRed, "lnkModuleInfoSummaryRed");
            this.lnkModuleInfoSummaryRed.Image = Images.rag_10;
            this.lnkModuleInfoSummaryRed.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryRed.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryRed.Name = "lnkModuleInfoSummaryRed";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.tbManifestationValue);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.label4);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // tbManifestationValue
            // 
            this.tbManifestationValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbManifestationValue, "tbManifestationValue");
            this.tbManifestationValue.Name = "tbManifestationValue";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.label3);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tbRemediationValue);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.lblRemediation);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tbRemediationValue
            // 
            this.tbRemediationValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbRemediationValue, "tbRemediationValue");
            this.tbRemediationValue.Name = "tbRemediationValue";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textbox_fixable);
            this.panel2.Controls.Add(this.picture_fix);
            this.panel2.Controls.Add(this.label2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // textbox_fixable
            // 
            this.textbox_fixable.BackColor = System.Drawing.SystemColors.Window;
            this.textbox_fixable.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.textbox_fixable, "textbox_fixable");
            this.textbox_fixable.Name = "textbox_fixable";
            this.textbox_fixable.ReadOnly = true;
            // 
            // picture_fix
            // 
            resources.ApplyResources(this.picture_fix, "picture_fix");
            this.picture_fix.Name = "picture_fix";
            this.picture_fix.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // lblRemediation
            // 
            resources.ApplyResources(this.lblRemediation, "lblRemediation");
            this.lblRemediation.Name = "lblRemediation";
            // 
            // pnlHeader
            // 
            resources.ApplyResources(this.pnlHeader, "pnlHeader");
            this.pnlHeader.Controls.Add(this.cbRuleEnabled, 1, 0);
            this.pnlHeader.Controls.Add(this.lblRuleName, 0, 0);
            this.pnlHeader.Name = "pnlHeader";
            // 
            // cbRuleEnabled
            // 
            resources.ApplyResources(this.cbRuleEnabled, "cbRuleEnabled");
            this.cbRuleEnabled.Checked = true;
            this.cbRuleEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRuleEnabled.Name = "cbRuleEnabled";
            this.cbRuleEnabled.UseVisualStyleBackColor = true;
            // 
            // lblRuleName
            // 
            resources.ApplyResources(this.lblRuleName, "lblRuleName");
            this.lblRuleName.Name = "lblRuleName";
            // 
            // cbCustomisation
            // 
            resources.ApplyResources(this.cbCustomisation, "cbCustomisation");
            this.cbCustomisation.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbCustomisation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCustomisation.FormattingEnabled = true;
            this.cbCustomisation.Name = "cbCustomisation";
            // 
            // RuleContol
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlRulesInfo);
            this.DoubleBuffered = true;
            this.Name = "RuleContol";
            this.Load += new System.EventHandler(this.RuleContol_Load);
            this.pnlRulesInfo.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_fix)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlRulesInfo;
        private System.Windows.Forms.CheckBox cbRuleEnabled;
        private System.Windows.Forms.Label lblRuleName;
        private System.Windows.Forms.Label lblRemediation;
        private System.Windows.Forms.Label lblSeverity;
        private System.Windows.Forms.TextBox tbRemediationValue;
        private System.Windows.Forms.LinkLabel lnkModuleInfoSummaryRed;
        private System.Windows.Forms.LinkLabel lnkModuleInfoSummaryAmber;
        private System.Windows.Forms.LinkLabel lnkModuleInfoSummaryGreen;
        private System.Windows.Forms.TextBox tbSeverityValue;
        private System.Windows.Forms.TableLayoutPanel pnlHeader;
        private System.Windows.Forms.Label label1;
        private BriveTor.ASM.Controls.ImageCombo cbCustomisation;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox tbManifestationValue;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.PictureBox picture_fix;
        private System.Windows.Forms.TextBox textbox_fixable;
    }
}
