namespace BriveTor.ASM.EmbeddedWizard
{
    partial class WizardBase<T>
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.IContainer components = null;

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
        void InitializeComponent()
        {
            this.buttonToolStrip = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnPrevious = new System.Windows.Forms.ToolStripButton();
            this.btnFinish = new System.Windows.Forms.ToolStripButton();
            this.btnNext = new System.Windows.Forms.ToolStripButton();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.buttonToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPrevious
            // 
            this.btnPrevious.Image = global::BriveTor.ASM.EmbeddedWizard.Images.back;
            this.btnPrevious.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(72, 20);
            this.btnPrevious.Text = "Previous";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // btnFinish
            // 
            this.btnFinish.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnFinish.Image = global::BriveTor.ASM.EmbeddedWizard.Images.next;
            this.btnFinish.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(58, 20);
            this.btnFinish.Text = "Finish";
            this.btnFinish.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnFinish.Visible = false;
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            // 
            // btnNext
            // 
            this.btnNext.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnNext.Image = global::BriveTor.ASM.EmbeddedWizard.Images.next;
            this.btnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(51, 20);
            this.btnNext.Text = "Next";
            this.btnNext.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // pnlContent
            // 
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 29);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(700, 371);
            this.pnlContent.TabIndex = 6;
            // 
            // buttonToolStrip
            // 
            this.buttonToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnPrevious,
            this.btnFinish,
            this.btnNext});
            this.buttonToolStrip.Location = new System.Drawing.Point(0, 0);
            this.buttonToolStrip.Name = "buttonToolStrip";
            this.buttonToolStrip.Size = new System.Drawing.Size(700, 29);
            this.buttonToolStrip.TabIndex = 5;
            this.buttonToolStrip.Text = "galnorioToolStrip1";
            // 
            // WizardBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.buttonToolStrip);
            this.Name = "WizardBase";
            this.Size = new System.Drawing.Size(700, 400);
            this.Load += new System.EventHandler(this.WizardBase_Load);
            this.buttonToolStrip.ResumeLayout(false);
            this.buttonToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        BriveTor.ASM.Common.Controls.GALNORIOToolStrip buttonToolStrip;
        System.Windows.Forms.Panel pnlContent;
        protected System.Windows.Forms.ToolStripButton btnPrevious;
        protected System.Windows.Forms.ToolStripButton btnNext;
        protected System.Windows.Forms.ToolStripButton btnFinish;
    }
}
