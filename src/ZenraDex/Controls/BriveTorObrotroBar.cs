/*
 * Draws the wizard's header: a dark vertical gradient, two thin lines along the bottom, the
 * current page's title and description in white, and an image docked at the right. UpdateHeader
 * stores the page and repaints at once. With no page yet, only the background, lines and image
 * appear.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace ZenraDex.Controls
{
    using Images = BriveTor.ASM.Common.Images;

    /// <summary>
    /// The <b>BriveTorObrotroBar</b> control shows the title and description of the current page. It is designed to be dropped on to one of
    /// the <see cref="WizardHost"/> controls.
    /// </summary>
    public class BriveTorObrotroBar : UserControl
    {
        public delegate void DashboardClickHandler();

        public delegate void HelpClickHandler();

        WizardPageBase _currentpage;
        private IContainer components;

        public BriveTorObrotroBar()
        {
            // Custom painting with double buffering; ResizeRedraw repaints the whole bar on resize
            // so the gradient stretches to the new height.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            BriveTorGradient gr = BriveTorGradients.Dark;

            // The gradient runs top to bottom over all but the two bottom rows, which OnPaint then
            // covers with its lines.
            Rectangle rect = new Rectangle(ClientRectangle.Left,
                ClientRectangle.Top,
                ClientRectangle.Width,
                ClientRectangle.Height - 2);

            using (LinearGradientBrush brush = new LinearGradientBrush(rect, gr.From, gr.To, 90))
                e.Graphics.FillRectangle(brush, ClientRectangle);    
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint raises Paint, so subscribers such as the host's etched border draw
            // before the lines below.
            base.OnPaint(e);

            e.Graphics.DrawLine(new Pen(new SolidBrush(ColorTranslator.FromHtml("#606265"))), ClientRectangle.Left, ClientRectangle.Bottom - 2, ClientRectangle.Right, ClientRectangle.Bottom - 2);
            e.Graphics.DrawLine(new Pen(new SolidBrush(ColorTranslator.FromHtml("#323336"))), ClientRectangle.Left, ClientRectangle.Bottom - 1, ClientRectangle.Right, ClientRectangle.Bottom - 1);

            if (_currentpage != null)
            {
                // Fixed pixel offsets put the title at 20,11 and the description, indented, below
                // it at 35,29.
                e.Graphics.DrawString(_currentpage.PageTitle, BriveTorFonts.Title, new SolidBrush(Color.White), 20, 11);
                e.Graphics.DrawString(_currentpage.PageDescription, BriveTorFonts.SubTitle, new SolidBrush(Color.White), 35, 29);
            }
        }

        public void UpdateHeader(WizardPageBase switchingToPage, List<WizardPageBase> pages)
        {
            // The pages list is not used; only the target page is kept, and Refresh repaints
            // synchronously rather than waiting for the next paint message.
            _currentpage = switchingToPage;
            this.Refresh();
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
            PictureBox pObrotro = new PictureBox();
            ((ISupportInitialize)pObrotro).BeginInit();
            this.SuspendLayout();
            // 
            // pObrotro
            // 
            pObrotro.Dock = DockStyle.Right;
            pObrotro.Image = Images.obrotro_header;
            pObrotro.Location = new Point(189, 0);
            pObrotro.Name = "pObrotro";
            pObrotro.Size = new Size(111, 55);
            pObrotro.SizeMode = PictureBoxSizeMode.CenterImage;
            pObrotro.TabIndex = 1;
            pObrotro.TabStop = false;
            // 
            // BriveTorObrotroBar
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.Transparent;
            this.Controls.Add(pObrotro);
            this.MinimumSize = new Size(300, 55);
            this.Name = "BriveTorObrotroBar";
            this.Size = new Size(300, 55);
            ((ISupportInitialize)pObrotro).EndInit();
            this.ResumeLayout(false);
        }
    }
}
