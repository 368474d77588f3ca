namespace BriveTor.ASM.Modules.Controls
{
    partial class NewAlgorithmPage2
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lblManifestation = new System.Windows.Forms.Label();
            this.txtManifestation = new System.Windows.Forms.TextBox();
            this.lblRemediation = new System.Windows.Forms.Label();
            this.txtRemediation = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblManifestation
            // 
            this.lblManifestation.AutoSize = true;
            this.lblManifestation.Location = new System.Drawing.Point(6, 12);
            this.lblManifestation.Name = "lblManifestation";
            this.lblManifestation.Size = new System.Drawing.Size(300, 13);
            this.lblManifestation.TabIndex = 0;
            this.lblManifestation.Text = "Manifestation (what the algorithm finds):";
            // 
            // txtManifestation
            // 
            this.txtManifestation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtManifestation.Location = new System.Drawing.Point(9, 30);
            this.txtManifestation.Multiline = true;
            this.txtManifestation.Name = "txtManifestation";
            this.txtManifestation.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtManifestation.Size = new System.Drawing.Size(499, 100);
            this.txtManifestation.TabIndex = 1;
            // 
            // lblRemediation
            // 
            this.lblRemediation.AutoSize = true;
            this.lblRemediation.Location = new System.Drawing.Point(6, 142);
            this.lblRemediation.Name = "lblRemediation";
            this.lblRemediation.Size = new System.Drawing.Size(300, 13);
            this.lblRemediation.TabIndex = 2;
            this.lblRemediation.Text = "Remediation (how the issues are resolved):";
            // 
            // txtRemediation
            // 
            this.txtRemediation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRemediation.Location = new System.Drawing.Point(9, 160);
            this.txtRemediation.Multiline = true;
            this.txtRemediation.Name = "txtRemediation";
            this.txtRemediation.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtRemediation.Size = new System.Drawing.Size(499, 100);
            this.txtRemediation.TabIndex = 3;
            // 
            // NewAlgorithmPage2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtRemediation);
            this.Controls.Add(this.lblRemediation);
            this.Controls.Add(this.txtManifestation);
            this.Controls.Add(this.lblManifestation);
            this.Name = "NewAlgorithmPage2";
            this.Size = new System.Drawing.Size(517, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblManifestation;
        private System.Windows.Forms.TextBox txtManifestation;
        private System.Windows.Forms.Label lblRemediation;
        private System.Windows.Forms.TextBox txtRemediation;
    }
}
