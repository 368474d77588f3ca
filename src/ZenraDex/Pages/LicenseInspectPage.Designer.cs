namespace ZenraDex.Pages
{
    partial class LicenseInspectPage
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
            this.SuspendLayout();
            this.Name = "LicenseInspectPage";
            this.ResumeLayout(false);
        }
    }
}
