namespace BriveTor.ASM.Common.Client.Controls
{
    partial class CompletedRulesWindow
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.themeButtonOkay = new System.Windows.Forms.Button();
            this.completedRulesDisplay1 = new BriveTor.ASM.Common.Client.Controls.CompletedRulesDisplay();
            this.SuspendLayout();
            // 
            // themeButtonOkay
            // 
            this.themeButtonOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.themeButtonOkay.BackColor = System.Drawing.Color.Transparent;
            this.themeButtonOkay.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.themeButtonOkay.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.themeButtonOkay.FlatAppearance.BorderSize = 0;
            this.themeButtonOkay.Location = new System.Drawing.Point(604, 529);
            this.themeButtonOkay.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
            this.themeButtonOkay.Name = "themeButtonOkay";
            this.themeButtonOkay.Size = new System.Drawing.Size(75, 23);
            this.themeButtonOkay.TabIndex = 3;
            this.themeButtonOkay.Text = "Close";
            this.themeButtonOkay.UseVisualStyleBackColor = false;
            this.themeButtonOkay.Click += new System.EventHandler(this.themeButtonOkay_Click);
            // 
            // completedRulesDisplay1
            // 
            this.completedRulesDisplay1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.completedRulesDisplay1.Location = new System.Drawing.Point(0, 0);
            this.completedRulesDisplay1.Name = "completedRulesDisplay1";
            this.completedRulesDisplay1.RulesGridVisible = true;
            this.completedRulesDisplay1.Size = new System.Drawing.Size(688, 520);
            this.completedRulesDisplay1.TabIndex = 5;
            // 
            // CompletedRulesWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(688, 563);
            this.Controls.Add(this.themeButtonOkay);
            this.Controls.Add(this.completedRulesDisplay1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 200);
            this.Name = "CompletedRulesWindow";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Processed Rules";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button themeButtonOkay;
        private CompletedRulesDisplay completedRulesDisplay1;


    }
}
