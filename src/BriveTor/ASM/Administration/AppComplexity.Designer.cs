namespace BriveTor.ASM.Administration
{
    partial class AppComplexity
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

        private void InitializeComponent()
        {
            this.prevNextButtons = new PrevNextButtons();
            this.panel1 = new System.Windows.Forms.Panel();
            this.moduleSelection = new AppComplexityModuleSelection();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // prevNextButtons
            // 
            this.prevNextButtons.BackColor = System.Drawing.Color.Transparent;
            this.prevNextButtons.CurrentPage = this.moduleSelection;
            this.prevNextButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.prevNextButtons.ExportButtonVisible = false;
            this.prevNextButtons.Location = new System.Drawing.Point(0, 0);
            this.prevNextButtons.Margin = new System.Windows.Forms.Padding(0);
            this.prevNextButtons.Name = "prevNextButtons";
            this.prevNextButtons.NextEnabled = true;
            this.prevNextButtons.PrevEnabled = false;
            this.prevNextButtons.SaveButtonVisible = false;
            this.prevNextButtons.Size = new System.Drawing.Size(1587, 29);
            this.prevNextButtons.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.moduleSelection);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 29);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1587, 461);
            this.panel1.TabIndex = 22;
            // 
            // moduleSelection
            // 
            this.moduleSelection.AutoScroll = true;
            this.moduleSelection.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.moduleSelection.BackColor = System.Drawing.Color.White;
            this.moduleSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleSelection.Location = new System.Drawing.Point(3, 3);
            this.moduleSelection.MinimumSize = new System.Drawing.Size(100, 100);
            this.moduleSelection.ModuleStartPoint = new System.Drawing.Point(0, 0);
            this.moduleSelection.Name = "moduleSelection";
            this.moduleSelection.Size = new System.Drawing.Size(1443, 662);
            this.moduleSelection.TabIndex = 1;
            // 
            // AppComplexity
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.prevNextButtons);
            this.Name = "AppComplexity";
            this.Size = new System.Drawing.Size(1587, 490);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private PrevNextButtons prevNextButtons;
        private System.Windows.Forms.Panel panel1;
        private AppComplexityModuleSelection moduleSelection;
        private AppComplexityEffortCalculator effortCalculator;
    }
}
