namespace BriveTor.ASM.Integration
{
    partial class PackageImportForm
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
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblLastImport = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.gridPackages = new System.Windows.Forms.DataGridView();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackages)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.lblLastImport);
            this.panelTop.Controls.Add(this.btnRefresh);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(760, 32);
            this.panelTop.TabIndex = 0;
            // 
            // lblLastImport
            // 
            this.lblLastImport.AutoSize = true;
            this.lblLastImport.Location = new System.Drawing.Point(100, 9);
            this.lblLastImport.Name = "lblLastImport";
            this.lblLastImport.TabIndex = 1;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(3, 4);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(90, 23);
            this.btnRefresh.TabIndex = 0;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // gridPackages
            // 
            this.gridPackages.AllowUserToAddRows = false;
            this.gridPackages.AllowUserToDeleteRows = false;
            this.gridPackages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPackages.Location = new System.Drawing.Point(0, 32);
            this.gridPackages.Name = "gridPackages";
            this.gridPackages.ReadOnly = true;
            this.gridPackages.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridPackages.Size = new System.Drawing.Size(760, 468);
            this.gridPackages.TabIndex = 1;
            // 
            // PackageImportForm
            // 
            this.Controls.Add(this.gridPackages);
            this.Controls.Add(this.panelTop);
            this.Name = "PackageImportForm";
            this.Size = new System.Drawing.Size(760, 500);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackages)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label lblLastImport;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.DataGridView gridPackages;
    }
}
