namespace BriveTor.ASM.Applications
{
    partial class JournalView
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lstApplications = new System.Windows.Forms.ListBox();
            this.journalModule = new BriveTor.ASM.Applications.Controls.JournalModule();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.lstApplications);
            this.splitContainer1.Panel2.Controls.Add(this.journalModule);
            this.splitContainer1.Panel2.Controls.Add(this.panelButtons);
            this.splitContainer1.Size = new System.Drawing.Size(760, 500);
            this.splitContainer1.SplitterDistance = 220;
            this.splitContainer1.TabIndex = 0;
            // 
            // lstApplications
            // 
            this.lstApplications.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstApplications.IntegralHeight = false;
            this.lstApplications.Name = "lstApplications";
            this.lstApplications.TabIndex = 0;
            this.lstApplications.SelectedIndexChanged += new System.EventHandler(this.lstApplications_SelectedIndexChanged);
            // 
            // journalModule
            // 
            this.journalModule.Dock = System.Windows.Forms.DockStyle.Fill;
            this.journalModule.Name = "journalModule";
            this.journalModule.TabIndex = 0;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnSave);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(536, 32);
            this.panelButtons.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(455, 4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // JournalView
            // 
            this.Controls.Add(this.splitContainer1);
            this.Name = "JournalView";
            this.Size = new System.Drawing.Size(760, 500);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListBox lstApplications;
        private BriveTor.ASM.Applications.Controls.JournalModule journalModule;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnSave;
    }
}
