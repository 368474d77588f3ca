using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Import
{
    public class ImportRestore : Form
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportRestore));
            this.rBRestoreDefault = new System.Windows.Forms.RadioButton();
            this.rBRestoreFile = new System.Windows.Forms.RadioButton();
            this.textRestoreFilename = new System.Windows.Forms.TextBox();
            this.btnLookupFile = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rBRestoreDefault
            // 
            resources.ApplyResources(this.rBRestoreDefault, "rBRestoreDefault");
            this.rBRestoreDefault.Checked = true;
            this.rBRestoreDefault.Name = "rBRestoreDefault";
            this.rBRestoreDefault.TabStop = true;
            this.rBRestoreDefault.UseVisualStyleBackColor = true;
            // 
            // rBRestoreFile
            // 
            resources.ApplyResources(this.rBRestoreFile, "rBRestoreFile");
            this.rBRestoreFile.Name = "rBRestoreFile";
            this.rBRestoreFile.UseVisualStyleBackColor = true;
            this.rBRestoreFile.CheckedChanged += new System.EventHandler(this.rBRestoreFile_CheckedChanged);
            // 
            // textRestoreFilename
            // 
            resources.ApplyResources(this.textRestoreFilename, "textRestoreFilename");
            this.textRestoreFilename.Name = "textRestoreFilename";
            // 
            // btnLookupFile
            // 
            resources.ApplyResources(this.btnLookupFile, "btnLookupFile");
            this.btnLookupFile.Name = "btnLookupFile";
            this.btnLookupFile.UseVisualStyleBackColor = true;
            this.btnLookupFile.Click += new System.EventHandler(this.btnLookupFile_Click);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.BackColor = System.Drawing.Color.Transparent;
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.rBRestoreDefault);
            this.groupBox1.Controls.Add(this.rBRestoreFile);
            this.groupBox1.Controls.Add(this.btnLookupFile);
            this.groupBox1.Controls.Add(this.textRestoreFilename);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // ImportRestore
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.btnImport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportRestore";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ImportRestore_KeyUp);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private RadioButton rBRestoreDefault;
        private RadioButton rBRestoreFile;
        private TextBox textRestoreFilename;
        private Button btnLookupFile;
        private Button btnImport;
        private Button bCancel;
        private GroupBox groupBox1;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public string Filepath
        {
            get
            {
                return rBRestoreDefault.Checked ? Restart.RestartFileName : textRestoreFilename.Text;
            }
        }

        private RestartData Restart = new RestartData();

        public ImportRestore()
        {
            InitializeComponent();
            if (File.Exists(UserProfile.Instance.ImportBackupLocation))
                textRestoreFilename.Text = UserProfile.Instance.ImportBackupLocation;
        }

        private void rBRestoreFile_CheckedChanged(object sender, EventArgs e)
        {
            textRestoreFilename.Enabled = btnLookupFile.Enabled = rBRestoreFile.Checked;
        }

        private void btnLookupFile_Click(object sender, EventArgs e)
        {
            var ofd = new OpenFileDialog() { Filter = "xml files|*.xml", CheckFileExists = true };
            if (File.Exists(Filepath))
                ofd.InitialDirectory = Path.GetDirectoryName(Filepath);

            if (ofd.ShowDialog() == DialogResult.OK)
                textRestoreFilename.Text = ofd.FileName;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            //validate
            if (string.IsNullOrEmpty(Filepath))
            {
                var tmb = new ThemedMessageBox("Error", "No Filename", "Please provide a filename to import.");
                tmb.ShowDialog();
                return;
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void bCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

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

        private void ImportRestore_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
        }
    }
}
