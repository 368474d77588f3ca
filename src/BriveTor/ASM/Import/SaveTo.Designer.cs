namespace BriveTor.ASM.Import
{
    partial class SaveTo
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveTo));
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLookupFile = new System.Windows.Forms.Button();
            this.textRestoreFilename = new System.Windows.Forms.TextBox();
            this.bCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.Location = new System.Drawing.Point(350, 100);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(70, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnLookupFile
            // 
            this.btnLookupFile.Location = new System.Drawing.Point(410, 30);
            this.btnLookupFile.Name = "btnLookupFile";
            this.btnLookupFile.Size = new System.Drawing.Size(60, 23);
            this.btnLookupFile.TabIndex = 15;
            this.btnLookupFile.Text = "Browse";
            this.btnLookupFile.UseVisualStyleBackColor = true;
            this.btnLookupFile.Click += new System.EventHandler(this.btnLookupFile_Click);
            // 
            // textRestoreFilename
            // 
            this.textRestoreFilename.Location = new System.Drawing.Point(20, 31);
            this.textRestoreFilename.Name = "textRestoreFilename";
            this.textRestoreFilename.Size = new System.Drawing.Size(380, 20);
            this.textRestoreFilename.TabIndex = 14;
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(430, 100);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(70, 23);
            this.bCancel.TabIndex = 19;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textRestoreFilename);
            this.groupBox1.Controls.Add(this.btnLookupFile);
            this.groupBox1.Location = new System.Drawing.Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(490, 70);
            this.groupBox1.TabIndex = 20;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Backup to:";
            // 
            // SaveTo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(511, 131);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveTo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Backup current list of applications";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SaveTo_KeyUp);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnLookupFile;
        private System.Windows.Forms.TextBox textRestoreFilename;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
