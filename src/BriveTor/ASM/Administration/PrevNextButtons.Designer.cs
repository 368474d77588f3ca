namespace BriveTor.ASM.Administration
{
    partial class PrevNextButtons
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnBack;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnSaveSettings;
        private System.Windows.Forms.ToolStripButton btnNext;
        private System.Windows.Forms.ToolStripButton btnWordExport;
        private System.Windows.Forms.ToolStripButton btnChangeSelection;
        private System.Windows.Forms.ToolStripButton btnChangeThresholds;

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnBack = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.btnNext = new System.Windows.Forms.ToolStripButton();
            this.btnWordExport = new System.Windows.Forms.ToolStripButton();
            this.btnChangeSelection = new System.Windows.Forms.ToolStripButton();
            this.btnChangeThresholds = new System.Windows.Forms.ToolStripButton();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // galnorioToolStrip1
            // 
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnBack,
            this.toolStripSeparator1,
            this.btnSaveSettings,
            this.btnNext,
            this.btnWordExport,
            this.btnChangeSelection,
            this.btnChangeThresholds});
            this.galnorioToolStrip1.Location = new System.Drawing.Point(0, 0);
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            this.galnorioToolStrip1.Size = new System.Drawing.Size(631, 29);
            this.galnorioToolStrip1.TabIndex = 20;
            this.galnorioToolStrip1.Text = "galnorioToolStrip1";
            // 
            // btnBack
            // 
            this.btnBack.Image = global::BriveTor.ASM.Images.back;
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(72, 20);
            this.btnBack.Text = "Previous";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // btnSaveSettings
            // 
            this.btnSaveSettings.Image = global::BriveTor.ASM.Images.Save;
            this.btnSaveSettings.Name = "btnSaveSettings";
            this.btnSaveSettings.Size = new System.Drawing.Size(51, 20);
            this.btnSaveSettings.Text = "Save";
            this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
            // 
            // btnNext
            // 
            this.btnNext.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnNext.Image = global::BriveTor.ASM.Images.next;
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(51, 20);
            this.btnNext.Text = "Next";
            this.btnNext.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnWordExport
            // 
            this.btnWordExport.Image = global::BriveTor.ASM.Images.export;
            this.btnWordExport.Name = "btnWordExport";
            this.btnWordExport.Size = new System.Drawing.Size(60, 20);
            this.btnWordExport.Text = "Export";
            this.btnWordExport.Click += new System.EventHandler(this.btnWordExport_Click);
            // 
            // btnChangeSelection
            // 
            this.btnChangeSelection.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnChangeSelection.Image = global::BriveTor.ASM.Images.check2;
            this.btnChangeSelection.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnChangeSelection.Name = "btnChangeSelection";
            this.btnChangeSelection.Size = new System.Drawing.Size(119, 20);
            this.btnChangeSelection.Text = "Change Selection";
            this.btnChangeSelection.Visible = true;
            this.btnChangeSelection.Click += new System.EventHandler(this.btnChangeSelection_Click);
            // 
            // btnChangeThresholds
            // 
            this.btnChangeThresholds.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnChangeThresholds.Image = global::BriveTor.ASM.Images.check2;
            this.btnChangeThresholds.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnChangeThresholds.Name = "btnChangeThresholds";
            this.btnChangeThresholds.Size = new System.Drawing.Size(129, 20);
            this.btnChangeThresholds.Text = "Change Thresholds";
            this.btnChangeThresholds.Visible = false;
            this.btnChangeThresholds.Click += new System.EventHandler(this.btnChangeThresholds_Click);
            // 
            // PrevNextButtons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.galnorioToolStrip1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PrevNextButtons";
            this.Size = new System.Drawing.Size(631, 29);
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
}
