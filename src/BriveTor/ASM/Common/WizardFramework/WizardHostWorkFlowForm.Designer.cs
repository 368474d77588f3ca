namespace BriveTor.ASM.Common.WizardFramework
{
    partial class WizardHostWorkFlowForm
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
            this.components = new System.ComponentModel.Container();
            this.pnlPage = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlSidePanel = new BriveTor.ASM.Common.WizardFramework.Controls.WizardSidePanel();
            this.briveTorObrotroBar = new ZenraDex.Controls.BriveTorObrotroBar();
            this.buttonStrip = new BriveTor.ASM.Common.WizardFramework.Controls.ButtonStrip();
            this.SuspendLayout();
            // 
            // pnlPage
            // 
            this.pnlPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPage.Location = new System.Drawing.Point(140, 55);
            this.pnlPage.Margin = new System.Windows.Forms.Padding(0);
            this.pnlPage.Name = "pnlPage";
            this.pnlPage.Padding = new System.Windows.Forms.Padding(5);
            this.pnlPage.Size = new System.Drawing.Size(558, 355);
            this.pnlPage.TabIndex = 2;
            // 
            // pnlSidePanel
            // 
            this.pnlSidePanel.AutoSize = true;
            this.pnlSidePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlSidePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlSidePanel.Location = new System.Drawing.Point(0, 55);
            this.pnlSidePanel.MinimumSize = new System.Drawing.Size(140, 100);
            this.pnlSidePanel.Name = "pnlSidePanel";
            this.pnlSidePanel.Padding = new System.Windows.Forms.Padding(5, 10, 7, 0);
            this.pnlSidePanel.Size = new System.Drawing.Size(140, 355);
            this.pnlSidePanel.TabIndex = 1;
            this.pnlSidePanel.TabStop = false;
            this.pnlSidePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSidePanel_Paint);
            // 
            // briveTorObrotroBar
            // 
            this.briveTorObrotroBar.AutoSize = true;
            this.briveTorObrotroBar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.briveTorObrotroBar.BackColor = System.Drawing.Color.Transparent;
            this.briveTorObrotroBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.briveTorObrotroBar.Location = new System.Drawing.Point(0, 0);
            this.briveTorObrotroBar.MinimumSize = new System.Drawing.Size(300, 55);
            this.briveTorObrotroBar.Name = "briveTorObrotroBar";
            this.briveTorObrotroBar.Size = new System.Drawing.Size(698, 55);
            this.briveTorObrotroBar.TabIndex = 0;
            this.briveTorObrotroBar.TabStop = false;
            // 
            // buttonStrip
            // 
            this.buttonStrip.AutoSize = true;
            this.buttonStrip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonStrip.Location = new System.Drawing.Point(0, 410);
            this.buttonStrip.MinimumSize = new System.Drawing.Size(100, 33);
            this.buttonStrip.Name = "buttonStrip";
            this.buttonStrip.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.buttonStrip.Size = new System.Drawing.Size(698, 33);
            this.buttonStrip.TabIndex = 3;
            // 
            // WizardHostWorkFlowForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(698, 443);
            this.Controls.Add(this.pnlPage);
            this.Controls.Add(this.pnlSidePanel);
            this.Controls.Add(this.briveTorObrotroBar);
            this.Controls.Add(this.buttonStrip);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyPreview = true;
            this.Name = "WizardHostWorkFlowForm";
            this.Text = "Wizard Form";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WizardHostWorkFlowForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WizardHostWorkFlowForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Controls.ButtonStrip buttonStrip;
        private System.Windows.Forms.Panel pnlPage;
        private ZenraDex.Controls.BriveTorObrotroBar briveTorObrotroBar;
        private Controls.WizardSidePanel pnlSidePanel;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
