namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    partial class ImportTypeSelectionPage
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportTypeSelectionPage));
            this.lblHeader = new System.Windows.Forms.Label();
            this.optQuick = new System.Windows.Forms.RadioButton();
            this.optAdvanced = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.picWorking = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picWorking)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.Name = "lblHeader";
            // 
            // optQuick
            // 
            resources.ApplyResources(this.optQuick, "optQuick");
            this.optQuick.Name = "optQuick";
            this.optQuick.TabStop = true;
            this.optQuick.UseVisualStyleBackColor = true;
            // 
            // optAdvanced
            // 
            resources.ApplyResources(this.optAdvanced, "optAdvanced");
            this.optAdvanced.Name = "optAdvanced";
            this.optAdvanced.TabStop = true;
            this.optAdvanced.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label3.Name = "label3";
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // picWorking
            // 
            resources.ApplyResources(this.picWorking, "picWorking");
            this.picWorking.Image = global::TallaTo.Properties.Resources.loading24;
            this.picWorking.Name = "picWorking";
            this.picWorking.TabStop = false;
            // 
            // ImportTypeSelectionPage
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picWorking);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.optAdvanced);
            this.Controls.Add(this.optQuick);
            this.Controls.Add(this.lblHeader);
            this.Name = "ImportTypeSelectionPage";
            ((System.ComponentModel.ISupportInitialize)(this.picWorking)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.RadioButton optQuick;
        private System.Windows.Forms.RadioButton optAdvanced;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox picWorking;
        private System.Windows.Forms.Label lblMessage;
    }
}
