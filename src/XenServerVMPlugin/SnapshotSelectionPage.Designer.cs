namespace XenServerVMPlugin
{
    partial class SnapshotSelectionPage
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.cmbSnapshots = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlExistingsnapshots = new System.Windows.Forms.Panel();
            this.lblResult = new System.Windows.Forms.Label();
            this.chkNoConsole = new System.Windows.Forms.CheckBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.lblhelp1 = new System.Windows.Forms.Label();
            this.btnAddSnapshot = new System.Windows.Forms.Button();
            this.pnlNewsnapshot = new System.Windows.Forms.Panel();
            this.btnTakesnapshot = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlWait = new System.Windows.Forms.Panel();
            this.lblStatus = new System.Windows.Forms.Label();
            this.picWaiticon = new System.Windows.Forms.PictureBox();
            this.bwSnapshotWorker = new System.ComponentModel.BackgroundWorker();
            this.bwSnapshotListWorker = new System.ComponentModel.BackgroundWorker();
            this.bwRevertWorker = new System.ComponentModel.BackgroundWorker();
            this.bwStartVMWorker = new System.ComponentModel.BackgroundWorker();
            this.pnlExistingsnapshots.SuspendLayout();
            this.pnlNewsnapshot.SuspendLayout();
            this.pnlWait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbSnapshots
            // 
            this.cmbSnapshots.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSnapshots.FormattingEnabled = true;
            this.cmbSnapshots.Location = new System.Drawing.Point(8, 31);
            this.cmbSnapshots.Name = "cmbSnapshots";
            this.cmbSnapshots.Size = new System.Drawing.Size(516, 21);
            this.cmbSnapshots.Sorted = true;
            this.cmbSnapshots.TabIndex = 5;
            this.cmbSnapshots.SelectedIndexChanged += new System.EventHandler(this.cmbSnapshots_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Snapshot";
            // 
            // pnlExistingsnapshots
            // 
            this.pnlExistingsnapshots.Controls.Add(this.lblResult);
            this.pnlExistingsnapshots.Controls.Add(this.chkNoConsole);
            this.pnlExistingsnapshots.Controls.Add(this.btnTest);
            this.pnlExistingsnapshots.Controls.Add(this.lblhelp1);
            this.pnlExistingsnapshots.Controls.Add(this.btnAddSnapshot);
            this.pnlExistingsnapshots.Controls.Add(this.cmbSnapshots);
            this.pnlExistingsnapshots.Controls.Add(this.label2);
            this.pnlExistingsnapshots.Location = new System.Drawing.Point(-1, 138);
            this.pnlExistingsnapshots.Name = "pnlExistingsnapshots";
            this.pnlExistingsnapshots.Size = new System.Drawing.Size(648, 198);
            this.pnlExistingsnapshots.TabIndex = 6;
            // 
            // lblResult
            // 
            this.lblResult.AutoSize = true;
            this.lblResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblResult.ForeColor = System.Drawing.Color.Green;
            this.lblResult.Location = new System.Drawing.Point(465, 143);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new System.Drawing.Size(55, 13);
            this.lblResult.TabIndex = 14;
            this.lblResult.Text = "Success";
            this.lblResult.Visible = false;
            // 
            // chkNoConsole
            // 
            this.chkNoConsole.AutoSize = true;
            this.chkNoConsole.Location = new System.Drawing.Point(8, 100);
            this.chkNoConsole.Name = "chkNoConsole";
            this.chkNoConsole.Size = new System.Drawing.Size(163, 17);
            this.chkNoConsole.TabIndex = 13;
            this.chkNoConsole.Text = "Do not show the VM console";
            this.chkNoConsole.UseVisualStyleBackColor = true;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(530, 137);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 22);
            this.btnTest.TabIndex = 12;
            this.btnTest.Text = "Test";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblhelp1
            // 
            this.lblhelp1.Location = new System.Drawing.Point(5, 70);
            this.lblhelp1.Name = "lblhelp1";
            this.lblhelp1.Size = new System.Drawing.Size(600, 34);
            this.lblhelp1.TabIndex = 11;
            this.lblhelp1.Text = "The wizard can display the virtual machine console so that you can do any additional set up while you are using this wizard.";
            this.lblhelp1.Click += new System.EventHandler(this.lblhelp1_Click);
            // 
            // btnAddSnapshot
            // 
            this.btnAddSnapshot.Location = new System.Drawing.Point(530, 31);
            this.btnAddSnapshot.Name = "btnAddSnapshot";
            this.btnAddSnapshot.Size = new System.Drawing.Size(75, 21);
            this.btnAddSnapshot.TabIndex = 6;
            this.btnAddSnapshot.Text = "Create";
            this.btnAddSnapshot.UseVisualStyleBackColor = true;
            this.btnAddSnapshot.Click += new System.EventHandler(this.btnAddSnapshot_Click);
            // 
            // pnlNewsnapshot
            // 
            this.pnlNewsnapshot.Controls.Add(this.btnTakesnapshot);
            this.pnlNewsnapshot.Controls.Add(this.label3);
            this.pnlNewsnapshot.Location = new System.Drawing.Point(0, 6);
            this.pnlNewsnapshot.Name = "pnlNewsnapshot";
            this.pnlNewsnapshot.Size = new System.Drawing.Size(648, 110);
            this.pnlNewsnapshot.TabIndex = 7;
            // 
            // btnTakesnapshot
            // 
            this.btnTakesnapshot.Location = new System.Drawing.Point(481, 31);
            this.btnTakesnapshot.Name = "btnTakesnapshot";
            this.btnTakesnapshot.Size = new System.Drawing.Size(123, 24);
            this.btnTakesnapshot.TabIndex = 5;
            this.btnTakesnapshot.Text = "Take Snapshot";
            this.btnTakesnapshot.UseVisualStyleBackColor = true;
            this.btnTakesnapshot.Click += new System.EventHandler(this.btnTakesnapshot_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 7);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(611, 33);
            this.label3.TabIndex = 4;
            this.label3.Text = "There are currently no snapshots of this virtual machine. To create a snapshot, click Take Snapshot.";
            // 
            // pnlWait
            // 
            this.pnlWait.Controls.Add(this.lblStatus);
            this.pnlWait.Controls.Add(this.picWaiticon);
            this.pnlWait.Location = new System.Drawing.Point(246, 253);
            this.pnlWait.Name = "pnlWait";
            this.pnlWait.Size = new System.Drawing.Size(366, 39);
            this.pnlWait.TabIndex = 9;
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
            // bwSnapshotWorker
            // 
            this.bwSnapshotWorker.WorkerReportsProgress = true;
            this.bwSnapshotWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSnapshotWorker_DoWork);
            this.bwSnapshotWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwSnapshotWorker_ProgressChanged);
            this.bwSnapshotWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSnapshotWorker_RunWorkerCompleted);
            // 
            // bwSnapshotListWorker
            // 
            this.bwSnapshotListWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSnapshotListWorker_DoWork);
            this.bwSnapshotListWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSnapshotListWorker_RunWorkerCompleted);
            // 
            // bwRevertWorker
            // 
            this.bwRevertWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwRevertWorker_DoWork);
            this.bwRevertWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwRevertWorker_RunWorkerCompleted);
            // 
            // bwStartVMWorker
            // 
            this.bwStartVMWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwStartVMWorker_DoWork);
            this.bwStartVMWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwStartVMWorker_RunWorkerCompleted);
            // 
            // SnapshotSelectionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlWait);
            this.Controls.Add(this.pnlNewsnapshot);
            this.Controls.Add(this.pnlExistingsnapshots);
            this.Name = "SnapshotSelectionPage";
            this.Size = new System.Drawing.Size(657, 384);
            this.pnlExistingsnapshots.ResumeLayout(false);
            this.pnlExistingsnapshots.PerformLayout();
            this.pnlNewsnapshot.ResumeLayout(false);
            this.pnlWait.ResumeLayout(false);
            this.pnlWait.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWaiticon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbSnapshots;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel pnlExistingsnapshots;
        private System.Windows.Forms.Button btnAddSnapshot;
        private System.Windows.Forms.Panel pnlNewsnapshot;
        private System.Windows.Forms.Button btnTakesnapshot;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox picWaiticon;
        private System.Windows.Forms.Panel pnlWait;
        private System.Windows.Forms.Label lblStatus;
        private System.ComponentModel.BackgroundWorker bwSnapshotWorker;
        private System.ComponentModel.BackgroundWorker bwSnapshotListWorker;
        private System.Windows.Forms.CheckBox chkNoConsole;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblhelp1;
        private System.ComponentModel.BackgroundWorker bwRevertWorker;
        private System.ComponentModel.BackgroundWorker bwStartVMWorker;
        private System.Windows.Forms.Label lblResult;
    }
}
