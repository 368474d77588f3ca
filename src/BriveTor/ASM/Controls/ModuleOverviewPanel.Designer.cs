using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace BriveTor.ASM.Controls
{
    partial class ModuleOverviewPanel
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
            this.moduleGroupPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // moduleGroupPanel
            // 
            this.moduleGroupPanel.AutoScroll = true;
            this.moduleGroupPanel.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.moduleGroupPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleGroupPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.moduleGroupPanel.Location = new System.Drawing.Point(0, 0);
            this.moduleGroupPanel.Name = "moduleGroupPanel";
            this.moduleGroupPanel.Size = new System.Drawing.Size(150, 150);
            this.moduleGroupPanel.TabIndex = 0;
            // 
            // ModuleOverviewPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.moduleGroupPanel);
            this.Name = "ModuleOverviewPanel";
            this.ResumeLayout(false);

        }

        #endregion

        private FlowLayoutPanel moduleGroupPanel;
    }
}
