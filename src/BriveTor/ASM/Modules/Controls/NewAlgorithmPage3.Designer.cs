namespace BriveTor.ASM.Modules.Controls
{
    partial class NewAlgorithmPage3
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
            this.lblRAG = new System.Windows.Forms.Label();
            this.rbGreen = new System.Windows.Forms.RadioButton();
            this.rbAmber = new System.Windows.Forms.RadioButton();
            this.rbRed = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblRAG
            // 
            this.lblRAG.AutoSize = true;
            this.lblRAG.Location = new System.Drawing.Point(6, 12);
            this.lblRAG.Name = "lblRAG";
            this.lblRAG.Size = new System.Drawing.Size(300, 13);
            this.lblRAG.TabIndex = 0;
            this.lblRAG.Text = "Select the RAG status of applications that match this rule:";
            // 
            // rbGreen
            // 
            this.rbGreen.AutoSize = true;
            this.rbGreen.Checked = true;
            this.rbGreen.Location = new System.Drawing.Point(9, 40);
            this.rbGreen.Name = "rbGreen";
            this.rbGreen.Size = new System.Drawing.Size(54, 17);
            this.rbGreen.TabIndex = 1;
            this.rbGreen.TabStop = true;
            this.rbGreen.Text = "Green";
            // 
            // rbAmber
            // 
            this.rbAmber.AutoSize = true;
            this.rbAmber.Location = new System.Drawing.Point(9, 63);
            this.rbAmber.Name = "rbAmber";
            this.rbAmber.Size = new System.Drawing.Size(55, 17);
            this.rbAmber.TabIndex = 2;
            this.rbAmber.Text = "Amber";
            // 
            // rbRed
            // 
            this.rbRed.AutoSize = true;
            this.rbRed.Location = new System.Drawing.Point(9, 86);
            this.rbRed.Name = "rbRed";
            this.rbRed.Size = new System.Drawing.Size(45, 17);
            this.rbRed.TabIndex = 3;
            this.rbRed.Text = "Red";
            // 
            // NewAlgorithmPage3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbRed);
            this.Controls.Add(this.rbAmber);
            this.Controls.Add(this.rbGreen);
            this.Controls.Add(this.lblRAG);
            this.Name = "NewAlgorithmPage3";
            this.Size = new System.Drawing.Size(517, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblRAG;
        private System.Windows.Forms.RadioButton rbGreen;
        private System.Windows.Forms.RadioButton rbAmber;
        private System.Windows.Forms.RadioButton rbRed;
    }
}
