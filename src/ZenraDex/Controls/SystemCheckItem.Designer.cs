namespace ZenraDex.Controls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class SystemCheckItem
    {
        private IContainer components;
        private Label lblCheckDescription;
        private PictureBox pbCheckStatus;
        private Button fixButton;
        private PictureBox pbFixStatus;
        private Button infoButton;
        private Label infoText;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SystemCheckItem));
            this.lblCheckDescription = new Label();
            this.pbCheckStatus = new PictureBox();
            this.fixButton = new Button();
            this.pbFixStatus = new PictureBox();
            this.infoButton = new Button();
            this.infoText = new Label();
            ((ISupportInitialize)this.pbCheckStatus).BeginInit();
            ((ISupportInitialize)this.pbFixStatus).BeginInit();
            this.SuspendLayout();
            // 
            // lblCheckDescription
            // 
            resources.ApplyResources(this.lblCheckDescription, "lblCheckDescription");
            this.lblCheckDescription.AutoEllipsis = true;
            this.lblCheckDescription.Name = "lblCheckDescription";
            // 
            // pbCheckStatus
            // 
            resources.ApplyResources(this.pbCheckStatus, "pbCheckStatus");
            this.pbCheckStatus.Name = "pbCheckStatus";
            this.pbCheckStatus.TabStop = false;
            // 
            // fixButton
            // 
            resources.ApplyResources(this.fixButton, "fixButton");
            this.fixButton.Name = "fixButton";
            this.fixButton.UseVisualStyleBackColor = true;
            this.fixButton.Click += new System.EventHandler(this.fixButton_Click);
            // 
            // pbFixStatus
            // 
            resources.ApplyResources(this.pbFixStatus, "pbFixStatus");
            this.pbFixStatus.Image = Images.loading16;
            this.pbFixStatus.Name = "pbFixStatus";
            this.pbFixStatus.TabStop = false;
            // 
            // infoButton
            // 
            resources.ApplyResources(this.infoButton, "infoButton");
            this.infoButton.Name = "infoButton";
            this.infoButton.UseVisualStyleBackColor = true;
            this.infoButton.Click += new System.EventHandler(this.infoButton_Click);
            // 
            // infoText
            // 
            resources.ApplyResources(this.infoText, "infoText");
            this.infoText.AutoEllipsis = true;
            this.infoText.Name = "infoText";
            // 
            // SystemCheckItem
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.infoText);
            this.Controls.Add(this.infoButton);
            this.Controls.Add(this.pbFixStatus);
            this.Controls.Add(this.fixButton);
            this.Controls.Add(this.pbCheckStatus);
            this.Controls.Add(this.lblCheckDescription);
            this.Name = "SystemCheckItem";
            ((ISupportInitialize)this.pbCheckStatus).EndInit();
            ((ISupportInitialize)this.pbFixStatus).EndInit();
            this.ResumeLayout(false);
        }
    }
}
