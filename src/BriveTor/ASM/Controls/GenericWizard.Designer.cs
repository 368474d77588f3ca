using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Controls
{
    partial class GenericWizard
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericWizard));
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrev = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.wizDescriptionLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(705, 555);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(132, 37);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnPrev.Location = new System.Drawing.Point(567, 555);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(132, 37);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.Text = "Back";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new System.EventHandler(this.btnPrev_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblTitle.Location = new System.Drawing.Point(6, 72);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(76, 16);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "PageTitle";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Right))));
            this.panel1.Location = new System.Drawing.Point(9, 129);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(828, 420);
            this.panel1.TabIndex = 4;
            // 
            // wizDescriptionLabel
            // 
            this.wizDescriptionLabel.AutoSize = true;
            this.wizDescriptionLabel.Location = new System.Drawing.Point(6, 98);
            this.wizDescriptionLabel.Name = "wizDescriptionLabel";
            this.wizDescriptionLabel.Size = new System.Drawing.Size(88, 13);
            this.wizDescriptionLabel.TabIndex = 5;
            this.wizDescriptionLabel.Text = "PageDescription ";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(845, 598);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.wizDescriptionLabel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenericWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Generic Wizard";
            this.Load += new System.EventHandler(this.GenericWizard_Load);
            this.Controls.SetChildIndex(this.wizDescriptionLabel, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.btnNext, 0);
            this.Controls.SetChildIndex(this.btnPrev, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btnNext;
        private Button btnPrev;
        private Label lblTitle;
        private Panel panel1;
        private Label wizDescriptionLabel;
    }
}
