using BriveTor.ASM.Administration;

namespace BriveTor.ASM.Export
{
    partial class BatchExportModulesSelectionPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchExportModulesSelectionPage));
            this.moduleGroupControl = new ModuleGroupControl();
            this.SuspendLayout();
            // 
            // moduleGroupControl
            // 
            resources.ApplyResources(this.moduleGroupControl, "moduleGroupControl");
            this.moduleGroupControl.Name = "moduleGroupControl";
            // 
            // BatchExportModulesSelectionPage
            // 
            this.Controls.Add(this.moduleGroupControl);
            this.Name = "BatchExportModulesSelectionPage";
            this.ResumeLayout(false);
        }

        #endregion

        private ModuleGroupControl moduleGroupControl;
    }
}
