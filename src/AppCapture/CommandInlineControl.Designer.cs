namespace AppCapture
{
    partial class CommandInlineControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (CommandInlineControl));
            this.label1 = new System.Windows.Forms.Label ();
            this.rtbCommand = new System.Windows.Forms.RichTextBox ();
            this.SuspendLayout ();
            // 
            // label1
            // 
            resources.ApplyResources (this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // rtbCommand
            // 
            resources.ApplyResources (this.rtbCommand, "rtbCommand");
            this.rtbCommand.DetectUrls = false;
            this.rtbCommand.Name = "rtbCommand";
            // 
            // CommandInlineControl
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add (this.rtbCommand);
            this.Controls.Add (this.label1);
            this.Name = "CommandInlineControl";
            this.ResumeLayout (false);
            this.PerformLayout ();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.RichTextBox rtbCommand;
    }
}
