namespace ADSCCMExportTool
{
    partial class frmADSCCMExportTool
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmADSCCMExportTool));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.FixedSizedWizard = false;
            this.Name = "frmADSCCMExportTool";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmADSCCMExportTool_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
