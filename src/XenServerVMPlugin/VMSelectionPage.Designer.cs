namespace XenServerVMPlugin
{
    partial class VMSelectionPage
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
            this.lblVM = new System.Windows.Forms.Label();
            this.cmbVirtualMachines = new System.Windows.Forms.ComboBox();
            this.pnlWait = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picWaiticon = new System.Windows.Forms.PictureBox();
            this.bwVMWorker = new System.ComponentModel.BackgroundWorker();
            this.pnlWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblVM
            // 
            this.lblVM.AutoSize = true;
            this.lblVM.Location = new System.Drawing.Point(6, 12);
            this.lblVM.Name = "lblVM";
            this.lblVM.Size = new System.Drawing.Size(80, 13);
            this.lblVM.TabIndex = 1;
            this.lblVM.Text = "Virtual Machine";
            // 
            // cmbVirtualMachines
            // 
            this.cmbVirtualMachines.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVirtualMachines.FormattingEnabled = true;
            this.cmbVirtualMachines.Location = new System.Drawing.Point(9, 28);
            this.cmbVirtualMachines.Name = "cmbVirtualMachines";
            this.cmbVirtualMachines.Size = new System.Drawing.Size(606, 21);
            this.cmbVirtualMachines.Sorted = true;
            this.cmbVirtualMachines.TabIndex = 2;
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.lblStatus);
            this.pnlWait.Controls.Add(this.picWaiticon);
            this.pnlWait.Location = new System.Drawing.Point(246, 253);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new System.Drawing.Size(366, 39);
            this.pnlWait.TabIndex = 10;
            this.pnlWait.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblStatus.Location = new System.Drawing.Point(40, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(86, 13);
            this.lblStatus.TabIndex = 9;
            this.lblStatus.Text = "Current status";
            // 
            // picWaiticon
            // 
            this.picWaiticon.Image = global::XenServerVMPlugin.Properties.Resources.loading24;
            this.picWaiticon.Location = new System.Drawing.Point(3, 3);
            this.picWaiticon.Name = "picWaiticon";
            this.picWaiticon.Size = new System.Drawing.Size(28, 27);
            this.picWaiticon.TabIndex = 8;
            this.picWaiticon.TabStop = false;
            // 
            // bwVMWorker
            // 
            this.bwVMWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwVMWorker_DoWork);
            this.bwVMWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwVMWorker_RunWorkerCompleted);
            // 
            // VMSelectionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.cmbVirtualMachines);
            this.Controls.Add(this.lblVM);
            this.Name = "VMSelectionPage";
            this.Size = new System.Drawing.Size(657, 384);
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lblVM;
        private System.Windows.Forms.ComboBox cmbVirtualMachines;
        private System.Windows.Forms.Panel pnlWait;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.PictureBox picWaiticon;
        private System.ComponentModel.BackgroundWorker bwVMWorker;
    }
}
