namespace BriveTor.ASM.Gui.Licensing
{
    partial class LicensingForm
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
            this.splitLicensing = new System.Windows.Forms.SplitContainer();
            this.gridEntitlements = new System.Windows.Forms.DataGridView();
            this.lblEntitlements = new System.Windows.Forms.Label();
            this.gridDetails = new System.Windows.Forms.DataGridView();
            this.lblDetails = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitLicensing)).BeginInit();
            this.splitLicensing.Panel1.SuspendLayout();
            this.splitLicensing.Panel2.SuspendLayout();
            this.splitLicensing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridEntitlements)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDetails)).BeginInit();
            this.SuspendLayout();
            // 
            // splitLicensing
            // 
            this.splitLicensing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitLicensing.Location = new System.Drawing.Point(0, 0);
            this.splitLicensing.Name = "splitLicensing";
            this.splitLicensing.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitLicensing.Panel1
            // 
            this.splitLicensing.Panel1.Controls.Add(this.gridEntitlements);
            this.splitLicensing.Panel1.Controls.Add(this.lblEntitlements);
            // 
            // splitLicensing.Panel2
            // 
            this.splitLicensing.Panel2.Controls.Add(this.gridDetails);
            this.splitLicensing.Panel2.Controls.Add(this.lblDetails);
            this.splitLicensing.Size = new System.Drawing.Size(800, 500);
            this.splitLicensing.SplitterDistance = 200;
            this.splitLicensing.TabIndex = 0;
            // 
            // lblEntitlements
            // 
            this.lblEntitlements.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblEntitlements.Location = new System.Drawing.Point(0, 0);
            this.lblEntitlements.Name = "lblEntitlements";
            this.lblEntitlements.Size = new System.Drawing.Size(800, 20);
            this.lblEntitlements.TabIndex = 0;
            this.lblEntitlements.Text = "Entitled modules:";
            // 
            // gridEntitlements
            // 
            this.gridEntitlements.AllowUserToAddRows = false;
            this.gridEntitlements.AllowUserToDeleteRows = false;
            this.gridEntitlements.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridEntitlements.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridEntitlements.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridEntitlements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridEntitlements.Location = new System.Drawing.Point(0, 20);
            this.gridEntitlements.Name = "gridEntitlements";
            this.gridEntitlements.ReadOnly = true;
            this.gridEntitlements.RowHeadersVisible = false;
            this.gridEntitlements.Size = new System.Drawing.Size(800, 180);
            this.gridEntitlements.TabIndex = 1;
            // 
            // lblDetails
            // 
            this.lblDetails.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDetails.Location = new System.Drawing.Point(0, 0);
            this.lblDetails.Name = "lblDetails";
            this.lblDetails.Size = new System.Drawing.Size(800, 20);
            this.lblDetails.TabIndex = 0;
            this.lblDetails.Text = "Licences used:";
            // 
            // gridDetails
            // 
            this.gridDetails.AllowUserToAddRows = false;
            this.gridDetails.AllowUserToDeleteRows = false;
            this.gridDetails.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridDetails.BackgroundColor = System.Drawing.SystemColors.Window;
            this.gridDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDetails.Location = new System.Drawing.Point(0, 20);
            this.gridDetails.Name = "gridDetails";
            this.gridDetails.ReadOnly = true;
            this.gridDetails.RowHeadersVisible = false;
            this.gridDetails.Size = new System.Drawing.Size(800, 276);
            this.gridDetails.TabIndex = 1;
            // 
            // LicensingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitLicensing);
            this.Name = "LicensingForm";
            this.Size = new System.Drawing.Size(800, 500);
            this.splitLicensing.Panel1.ResumeLayout(false);
            this.splitLicensing.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitLicensing)).EndInit();
            this.splitLicensing.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridEntitlements)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridDetails)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitLicensing;
        private System.Windows.Forms.DataGridView gridEntitlements;
        private System.Windows.Forms.Label lblEntitlements;
        private System.Windows.Forms.DataGridView gridDetails;
        private System.Windows.Forms.Label lblDetails;
    }
}
