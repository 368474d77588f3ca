namespace BriveTor.ASM.ProcessingTasks
{
    partial class TasksForm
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
            this.panelButtons = new System.Windows.Forms.Panel();
            this.chkQueueEnabled = new System.Windows.Forms.CheckBox();
            this.queueTaskDisplay = new BriveTor.ASM.Controls.QueueTaskDisplay();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.chkQueueEnabled);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(800, 35);
            this.panelButtons.TabIndex = 0;
            // 
            // chkQueueEnabled
            // 
            this.chkQueueEnabled.AutoSize = true;
            this.chkQueueEnabled.Location = new System.Drawing.Point(6, 10);
            this.chkQueueEnabled.Name = "chkQueueEnabled";
            this.chkQueueEnabled.Size = new System.Drawing.Size(100, 17);
            this.chkQueueEnabled.TabIndex = 0;
            this.chkQueueEnabled.Text = "Queue enabled";
            this.chkQueueEnabled.UseVisualStyleBackColor = true;
            this.chkQueueEnabled.CheckedChanged += new System.EventHandler(this.chkQueueEnabled_CheckedChanged);
            // 
            // queueTaskDisplay
            // 
            this.queueTaskDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.queueTaskDisplay.Location = new System.Drawing.Point(0, 35);
            this.queueTaskDisplay.Name = "queueTaskDisplay";
            this.queueTaskDisplay.Size = new System.Drawing.Size(800, 465);
            this.queueTaskDisplay.TabIndex = 1;
            // 
            // TasksForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.queueTaskDisplay);
            this.Controls.Add(this.panelButtons);
            this.Name = "TasksForm";
            this.Size = new System.Drawing.Size(800, 500);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.CheckBox chkQueueEnabled;
        private BriveTor.ASM.Controls.QueueTaskDisplay queueTaskDisplay;
    }
}
