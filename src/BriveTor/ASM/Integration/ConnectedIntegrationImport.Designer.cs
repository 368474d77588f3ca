namespace BriveTor.ASM.Integration
{
    partial class ConnectedIntegrationImport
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
            this.wizardHost = new BriveTor.ASM.Common.WizardFramework.Classes.WizardHost();
            this.SuspendLayout();
            // 
            // wizardHost
            // 
            this.wizardHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardHost.Name = "wizardHost";
            this.wizardHost.TabIndex = 0;
            // 
            // ConnectedIntegrationImport
            // 
            this.Controls.Add(this.wizardHost);
            this.Name = "ConnectedIntegrationImport";
            this.Size = new System.Drawing.Size(760, 500);
            this.ResumeLayout(false);
        }

        #endregion

        private BriveTor.ASM.Common.WizardFramework.Classes.WizardHost wizardHost;
    }
}
