using System.Resources;
namespace BriveTor.ASM.Applications.Controls
{
    partial class OverwriteGroupDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BriveTor.ASM.Applications.Controls.OverwriteGroupDialog));
            this.tbNewGroupDescription = new System.Windows.Forms.TextBox();
            this.lblNewGroupDescription = new System.Windows.Forms.Label();
            this.tbNewGroupName = new System.Windows.Forms.TextBox();
            this.lblNewGroupName = new System.Windows.Forms.Label();
            this.cbGroups = new System.Windows.Forms.ComboBox();
            this.btnOverwriteCancel = new System.Windows.Forms.Button();
            this.btnOverwrite = new System.Windows.Forms.Button();
            this.lblOverwriteGroup = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbNewGroupDescription
            // 
            resources.ApplyResources(this.tbNewGroupDescription, "tbNewGroupDescription");
            this.tbNewGroupDescription.Name = "tbNewGroupDescription";
            // 
            // lblNewGroupDescription
            // 
            resources.ApplyResources(this.lblNewGroupDescription, "lblNewGroupDescription");
            this.lblNewGroupDescription.Name = "lblNewGroupDescription";
            // 
            // tbNewGroupName
            // 
            resources.ApplyResources(this.tbNewGroupName, "tbNewGroupName");
            this.tbNewGroupName.Name = "tbNewGroupName";
            // 
            // lblNewGroupName
            // 
            resources.ApplyResources(this.lblNewGroupName, "lblNewGroupName");
            this.lblNewGroupName.Name = "lblNewGroupName";
            // 
            // cbGroups
            // 
            this.cbGroups.FormattingEnabled = true;
            resources.ApplyResources(this.cbGroups, "cbGroups");
            this.cbGroups.Name = "cbGroups";
            this.cbGroups.Sorted = true;
            // 
            // btnOverwriteCancel
            // 
            this.btnOverwriteCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnOverwriteCancel, "btnOverwriteCancel");
            this.btnOverwriteCancel.Name = "btnOverwriteCancel";
            this.btnOverwriteCancel.UseVisualStyleBackColor = true;
            // 
            // btnOverwrite
            // 
            this.btnOverwrite.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.btnOverwrite, "btnOverwrite");
            this.btnOverwrite.Name = "btnOverwrite";
            this.btnOverwrite.UseVisualStyleBackColor = true;
            // 
            // lblOverwriteGroup
            // 
            resources.ApplyResources(this.lblOverwriteGroup, "lblOverwriteGroup");
            this.lblOverwriteGroup.Name = "lblOverwriteGroup";
            // 
            // OverwriteGroupDialog
            // 
            this.AcceptButton = this.btnOverwrite;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnOverwriteCancel;
            this.ControlBox = false;
            this.Controls.Add(this.lblOverwriteGroup);
            this.Controls.Add(this.btnOverwrite);
            this.Controls.Add(this.btnOverwriteCancel);
            this.Controls.Add(this.cbGroups);
            this.Controls.Add(this.tbNewGroupDescription);
            this.Controls.Add(this.lblNewGroupDescription);
            this.Controls.Add(this.tbNewGroupName);
            this.Controls.Add(this.lblNewGroupName);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverwriteGroupDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tbNewGroupDescription;
        private System.Windows.Forms.Label lblNewGroupDescription;
        private System.Windows.Forms.TextBox tbNewGroupName;
        private System.Windows.Forms.Label lblNewGroupName;
        private System.Windows.Forms.ComboBox cbGroups;
        private System.Windows.Forms.Button btnOverwriteCancel;
        private System.Windows.Forms.Button btnOverwrite;
        private System.Windows.Forms.Label lblOverwriteGroup;
    }
}
