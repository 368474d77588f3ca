/*
 * Shows a confirmation dialog for deleting an OS image. The constructor first builds the designer
 * layout, then fills in the image name and loads the image's dependencies into the embedded
 * control. Two warning labels start hidden and are shown only when dependencies exist or when the
 * caller marks the image as the last one. The OK button is relabelled "Delete".
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Import.OS
{
    public class DeleteImageDialog : BannerDialog
    {
        private System.ComponentModel.IContainer components;
        private ImageDependenciesControl imageDependenciesControl;
        private Label label3;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel pnlContent;
        private Label lblOnlyImageWarning;
        private Label lblImageRelationships;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label label1;
        private Label lblImageName;
        private Label label4;

        public DeleteImageDialog(OSImageItem deleteImage, bool isLastImage)
        {
            InitializeComponent();
            // Initialize runs after InitializeComponent because it writes to the labels and the
            // control that InitializeComponent creates.
            Initialize(deleteImage, isLastImage);
        }

        private void Initialize(OSImageItem image, bool isLastImage)
        {
            lblImageName.Text = image.ImageName;
            // ImageId is set before the load call, and HasDependencies is read only after that
            // call.
            imageDependenciesControl.ImageId = image.Imageid;
            imageDependenciesControl.LoadImageDependencies();

            if (imageDependenciesControl.HasDependencies)
            {
                lblImageRelationships.Visible = true;
            }

            if (isLastImage)
            {
                lblOnlyImageWarning.Visible = true;
            }

            SetOkText("Delete");
        }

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
            this.pnlContent = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.lblImageName = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblOnlyImageWarning = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblImageRelationships = new System.Windows.Forms.Label();
            this.imageDependenciesControl = new ImageDependenciesControl();
            this.pnlContent.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.flowLayoutPanel2);
            this.pnlContent.Controls.Add(this.flowLayoutPanel1);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(0, 55);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(543, 224);
            this.pnlContent.TabIndex = 1;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.label1);
            this.flowLayoutPanel2.Controls.Add(this.lblImageName);
            this.flowLayoutPanel2.Controls.Add(this.label4);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(13, 195);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(517, 23);
            this.flowLayoutPanel2.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(156, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Are you sure you want to delete";
            // 
            // lblImageName
            // 
            this.lblImageName.AutoSize = true;
            this.lblImageName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImageName.Location = new System.Drawing.Point(159, 0);
            this.lblImageName.Margin = new System.Windows.Forms.Padding(0);
            this.lblImageName.Name = "lblImageName";
            this.lblImageName.Size = new System.Drawing.Size(73, 13);
            this.lblImageName.TabIndex = 5;
            this.lblImageName.Text = "ImageName";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.flowLayoutPanel2.SetFlowBreak(this.label4, true);
            this.label4.Location = new System.Drawing.Point(232, 0);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(13, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "?";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.lblOnlyImageWarning);
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.lblImageRelationships);
            this.flowLayoutPanel1.Controls.Add(this.imageDependenciesControl);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 7);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(518, 189);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // lblOnlyImageWarning
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.lblOnlyImageWarning, true);
            this.lblOnlyImageWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOnlyImageWarning.ForeColor = System.Drawing.Color.Red;
            this.lblOnlyImageWarning.Location = new System.Drawing.Point(3, 0);
            this.lblOnlyImageWarning.Name = "lblOnlyImageWarning";
            this.lblOnlyImageWarning.Size = new System.Drawing.Size(499, 26);
            this.lblOnlyImageWarning.TabIndex = 4;
            this.lblOnlyImageWarning.Text = "This is the only remaining image. Deleting this image will prevent some algorithms" +
    " from running during analysis.";
            this.lblOnlyImageWarning.Visible = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 36);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 10, 0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(506, 26);
            this.label3.TabIndex = 1;
            this.label3.Text = "Deleting this OS image will affect the associated reports and there will be a del" +
    "ay while BriveTor refreshes  the report data.";
            // 
            // lblImageRelationships
            // 
            this.flowLayoutPanel1.SetFlowBreak(this.lblImageRelationships, true);
            this.lblImageRelationships.Location = new System.Drawing.Point(3, 72);
            this.lblImageRelationships.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.lblImageRelationships.Name = "lblImageRelationships";
            this.lblImageRelationships.Size = new System.Drawing.Size(291, 13);
            this.lblImageRelationships.TabIndex = 5;
            this.lblImageRelationships.Text = "Deleting this OS image will impact the following relationships:";
            this.lblImageRelationships.Visible = false;
            // 
            // imageDependenciesControl
            // 
            this.imageDependenciesControl.ImageId = 0;
            this.imageDependenciesControl.Location = new System.Drawing.Point(30, 95);
            this.imageDependenciesControl.Margin = new System.Windows.Forms.Padding(30, 10, 3, 3);
            this.imageDependenciesControl.Name = "imageDependenciesControl";
            this.imageDependenciesControl.Size = new System.Drawing.Size(488, 94);
            this.imageDependenciesControl.TabIndex = 0;
            // 
            // DeleteImageDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 333);
            this.Controls.Add(this.pnlContent);
            this.Name = "DeleteImageDialog";
            this.Text = "Confirm delete of OS image";
            this.Controls.SetChildIndex(this.pnlContent, 0);
            this.pnlContent.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
