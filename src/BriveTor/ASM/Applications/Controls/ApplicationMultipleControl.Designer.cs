namespace BriveTor.ASM.Applications.Controls
{
    partial class ApplicationMultipleControl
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lTitle = new System.Windows.Forms.Label();
            this.tbNames = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lTitle
            // 
            this.lTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lTitle.Location = new System.Drawing.Point(10, 10);
            this.lTitle.Name = "lTitle";
            this.lTitle.Size = new System.Drawing.Size(380, 20);
            this.lTitle.TabIndex = 0;
            // 
            // tbNames
            // 
            this.tbNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbNames.Location = new System.Drawing.Point(10, 30);
            this.tbNames.Multiline = true;
            this.tbNames.Name = "tbNames";
            this.tbNames.ReadOnly = true;
            this.tbNames.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbNames.Size = new System.Drawing.Size(380, 72);
            this.tbNames.TabIndex = 1;
            // 
            // ApplicationMultipleControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbNames);
            this.Controls.Add(this.lTitle);
            this.Name = "ApplicationMultipleControl";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(400, 112);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lTitle;
        private System.Windows.Forms.TextBox tbNames;
    }
}
