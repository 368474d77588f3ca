/*
 * Shows four images in sequence in a single picture box. Releasing the left button moves forward,
 * and closes the form after the last image. Releasing any other button moves back, stopping at the
 * first image.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM
{
    public class ShimMaker : Form
    {
        /// <summary>
        /// Index into images of the picture now shown. It starts at 0, which matches the image that
        /// InitializeComponent assigns.
        /// </summary>
        private int pos = 0;
        private System.ComponentModel.IContainer components;
        private PictureBox pictureBox1;

        private Image[] images = {Images.ShimScreen1_,
                                  Images.ShimScreen2,
                                  Images.ShimScreen3,
                                  Images.ShimScreen4};
        public ShimMaker()
        {
            this.InitializeComponent();
        }

        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.pos++;

                // 4 is one past the last index, so a left click on the fourth image closes the
                // form instead of indexing out of range.
                if (this.pos == 4)
                {
                    this.Close();
                }
                else
                {
                    this.pictureBox1.Image = this.images[this.pos];
                }
            }
            else
            {
                // For example, a right click at pos 0 gives -1, which is clamped back to 0, so the
                // first image is shown again.
                this.pos--;
                if (this.pos < 0)
                {
                    this.pos = 0;
                }
                this.pictureBox1.Image = this.images[this.pos];
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Wires MouseUp on the picture box to the paging handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(Images.ShimScreen1_));
            this.pictureBox1.Location = new System.Drawing.Point(-1, -2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(484, 355);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseUp);
            // 
            // ShimMaker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 352);
            this.Controls.Add(this.pictureBox1);
            this.Name = "ShimMaker";
            this.ShowIcon = false;
            this.Text = "Advanced Fix Creation...";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
