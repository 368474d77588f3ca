namespace BriveTor.ASM.Administration
{
    partial class ClientSiteListForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.siteListEditor = new BriveTor.ASM.Common.Client.Controls.ClientSiteListEditor();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // siteListEditor
            // 
            this.siteListEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.siteListEditor.Location = new System.Drawing.Point(0, 0);
            this.siteListEditor.Name = "siteListEditor";
            this.siteListEditor.Size = new System.Drawing.Size(800, 465);
            this.siteListEditor.TabIndex = 0;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnSave);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 465);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(800, 35);
            this.panelButtons.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(715, 6);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // ClientSiteListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.siteListEditor);
            this.Controls.Add(this.panelButtons);
            this.Name = "ClientSiteListForm";
            this.Size = new System.Drawing.Size(800, 500);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private BriveTor.ASM.Common.Client.Controls.ClientSiteListEditor siteListEditor;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnSave;
    }
}
