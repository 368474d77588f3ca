namespace ZenraDex.Controls
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class CheckError
    {
        private IContainer components;
        private Panel buttonsPanel;
        private Button closeButton;
        private Panel dataPanel;
        private Label labelBottomBorder;
        private Label labelTopBorder;
        private BriveTor.ASM.Common.WebServices.ASMProcessingTask asmProcessingTask1;
        private PictureBox pictureBox1;
        private Label infoLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CheckError));
            this.buttonsPanel = new Panel();
            this.closeButton = new Button();
            this.dataPanel = new Panel();
            this.infoLabel = new Label();
            this.pictureBox1 = new PictureBox();
            this.labelBottomBorder = new Label();
            this.labelTopBorder = new Label();
            this.asmProcessingTask1 = new BriveTor.ASM.Common.WebServices.ASMProcessingTask();
            this.buttonsPanel.SuspendLayout();
            this.dataPanel.SuspendLayout();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.SuspendLayout();
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.BackColor = SystemColors.ButtonFace;
            this.buttonsPanel.Controls.Add(this.closeButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // dataPanel
            // 
            resources.ApplyResources(this.dataPanel, "dataPanel");
            this.dataPanel.Controls.Add(this.infoLabel);
            this.dataPanel.Controls.Add(this.pictureBox1);
            this.dataPanel.Controls.Add(this.labelBottomBorder);
            this.dataPanel.Controls.Add(this.labelTopBorder);
            this.dataPanel.Name = "dataPanel";
            // 
            // infoLabel
            // 
            resources.ApplyResources(this.infoLabel, "infoLabel");
            this.infoLabel.Name = "infoLabel";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Images.dialog_error;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // labelBottomBorder
            // 
            resources.ApplyResources(this.labelBottomBorder, "labelBottomBorder");
            this.labelBottomBorder.BackColor = SystemColors.ButtonShadow;
            this.labelBottomBorder.Name = "labelBottomBorder";
            // 
            // labelTopBorder
            // 
            resources.ApplyResources(this.labelTopBorder, "labelTopBorder");
            this.labelTopBorder.BackColor = SystemColors.ButtonShadow;
            this.labelTopBorder.Name = "labelTopBorder";
            // 
            // asmProcessingTask1
            // 
            this.asmProcessingTask1.Credentials = null;
            this.asmProcessingTask1.Url = "http://localhost/ASM/ASMProcessingTask.asmx";
            this.asmProcessingTask1.UseDefaultCredentials = false;
            // 
            // CheckError
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.dataPanel);
            this.Controls.Add(this.buttonsPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckError";
            this.buttonsPanel.ResumeLayout(false);
            this.dataPanel.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.ResumeLayout(false);
        }
    }
}
