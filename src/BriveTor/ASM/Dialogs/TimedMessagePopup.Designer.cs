namespace BriveTor.ASM.Dialogs
{
    partial class TimedMessagePopup
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAction = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblAction
            // 
            this.lblAction.BackColor = System.Drawing.Color.Transparent;
            this.lblAction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAction.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblAction.Location = new System.Drawing.Point(0, 0);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(415, 82);
            this.lblAction.TabIndex = 1;
            this.lblAction.Text = "Action Successful";
            this.lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // TimedMessagePopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(415, 82);
            this.Controls.Add(this.lblAction);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "TimedMessagePopup";
            this.ShowInTaskbar = false;
            this.Text = "Successful";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TimedMessagePopup_FormClosing);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TimedMessagePopup_MouseDown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblAction;


    }
}
