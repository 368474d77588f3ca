/*
 * Shows a virtual-machine launch icon and, when RequiresInput is true, paints a vertical gradient
 * over the control's whole client area on each Paint. The property setter only stores the flag and
 * does not invalidate, so a change appears at the next repaint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace BriveTor.ASM.Import.Controls.EditorControls
{
    internal class InstallCaptureVMStatusCtl : UserControl
    {
        private bool requiresInput = false;

        /// <summary>
        /// Each instance builds its own bitmap from the resource image, and the constructor hands
        /// it to the picture box.
        /// </summary>
        private Bitmap image = new Bitmap(Images.launch_VMRemote_16x16);

        public InstallCaptureVMStatusCtl()
        {
            InitializeComponent();
            picVMState.Image = image;
        }

        public bool RequiresInput
        {
            get { return requiresInput; }
            set
            {
                if (requiresInput != value)
                {
                    requiresInput = value;
                }
            }
        }

        private void UpdateStatusImage(PaintEventArgs e)
        {
            if (requiresInput)
            {
                // A 90-degree angle makes the gradient run top to bottom, from near-white to red,
                // across the full client rectangle.
                Brush b = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, Color.FromArgb(255, 252, 255), Color.FromArgb(211, 5, 22), 90f);
                e.Graphics.FillRectangle(b, this.ClientRectangle);
                // The brush is disposed right after the fill, because a new one is created on
                // every paint.
                b.Dispose();
            }
        }

        private void InstallCaptureVMStatusCtl_Paint(object sender, PaintEventArgs e)
        {
            UpdateStatusImage(e);
        }

        #region component designer generated code

        private System.ComponentModel.IContainer components = null;
        private UltraPictureBox picVMState;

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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.picVMState = new UltraPictureBox();
            this.SuspendLayout();
            // 
            // picVMState
            // 
            appearance1.BackColor = Color.Transparent;
            appearance1.ImageHAlign = HAlign.Center;
            appearance1.ImageVAlign = VAlign.Middle;
            this.picVMState.Appearance = appearance1;
            this.picVMState.BackColor = Color.Transparent;
            this.picVMState.BorderShadowColor = Color.Empty;
            this.picVMState.Location = new Point(7, 2);
            this.picVMState.Margin = new Padding(0);
            this.picVMState.Name = "picVMState";
            this.picVMState.Size = new Size(20, 17);
            this.picVMState.TabIndex = 1;
            this.picVMState.UseFlatMode = DefaultableBoolean.True;
            this.picVMState.UseOsThemes = DefaultableBoolean.False;
            // 
            // InstallCaptureVMStatusCtl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.Controls.Add(this.picVMState);
            this.Margin = new Padding(0);
            this.Name = "InstallCaptureVMStatusCtl";
            this.Size = new Size(35, 18);
            this.Paint += new PaintEventHandler(this.InstallCaptureVMStatusCtl_Paint);
            this.ResumeLayout(false);
        }

        #endregion component designer generated code

    }
}
