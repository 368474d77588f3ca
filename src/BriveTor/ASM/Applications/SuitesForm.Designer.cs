namespace BriveTor.ASM.Applications {
    partial class SuitesForm {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._suiteGroupView = new BriveTor.ASM.Applications.SuiteGroupView();
            this.ultraApplicationList1 = new BriveTor.ASM.Applications.Controls.UltraApplicationList();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 30);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this._suiteGroupView.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.ultraApplicationList1);
            this.splitContainer1.Panel1.Controls.Add(this._suiteGroupView);
            this.splitContainer1.Size = new System.Drawing.Size(1299, 636);
            this.splitContainer1.SplitterDistance = 568;
            this.splitContainer1.TabIndex = 1;
            // 
            // ultraApplicationList1
            // 
            this.ultraApplicationList1.AllowDrag = false;
            this.ultraApplicationList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraApplicationList1.Dragging = false;
            this.ultraApplicationList1.Location = new System.Drawing.Point(0, 0);
            this.ultraApplicationList1.Name = "ultraApplicationList1";
            this.ultraApplicationList1.Size = new System.Drawing.Size(727, 636);
            this.ultraApplicationList1.TabIndex = 0;
            // 
            // SuitesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "SuitesForm";
            this.Size = new System.Drawing.Size(1305, 669);
            this.Load += new System.EventHandler(this.SuitesForm_Load);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private BriveTor.ASM.Applications.Controls.UltraApplicationList ultraApplicationList1;
        private SuiteGroupView _suiteGroupView;
    }
}
