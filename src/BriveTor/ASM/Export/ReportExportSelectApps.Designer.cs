namespace BriveTor.ASM.Export
{
    partial class ReportExportSelectApps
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportExportSelectApps));
            this.lblWelcome = new System.Windows.Forms.Label();
            this.uDataSourceApplications = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.ultraApplicationList1 = new BriveTor.ASM.Applications.Controls.UltraApplicationList();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceApplications)).BeginInit();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            resources.ApplyResources(this.lblWelcome, "lblWelcome");
            this.lblWelcome.Name = "lblWelcome";
            // 
            // ultraApplicationList1
            // 
            this.ultraApplicationList1.AllowDrag = false;
            this.ultraApplicationList1.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.ultraApplicationList1, "ultraApplicationList1");
            this.ultraApplicationList1.Dragging = false;
            this.ultraApplicationList1.Name = "ultraApplicationList1";
            // 
            // ReportExportSelectApps
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ultraApplicationList1);
            this.Controls.Add(this.lblWelcome);
            this.Name = "ReportExportSelectApps";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceApplications)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private BriveTor.ASM.Applications.Controls.UltraApplicationList ultraApplicationList1;
        private System.Windows.Forms.Label lblWelcome;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourceApplications;
    }
}
