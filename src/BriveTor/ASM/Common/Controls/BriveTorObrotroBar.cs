/*
 * Draws a header bar with a vertical gradient background, two dark bottom lines and clickable
 * labels that raise DashboardClick and HelpClick. The host sets IsLicenseServerAvailable and
 * IsAllEntitlementsExpired and then calls RefreshLicenseInfo. That call picks the gradient and
 * decides whether the license warning panel shows.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing;

namespace BriveTor.ASM.Common.Controls
{
	public class BriveTorObrotroBar : UserControl
	{
		// Events
		public delegate void DashboardClickHandler();
        public event DashboardClickHandler DashboardClick = null;
		public delegate void HelpClickHandler();
        public event HelpClickHandler HelpClick = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label bDashboard;
        private System.Windows.Forms.Label bHelp;
        private System.Windows.Forms.PictureBox pEval;
        private System.Windows.Forms.Label lLicenseServer;
        private System.Windows.Forms.Panel pLicenseServer;
        private System.Windows.Forms.Label lDescription;

        public BriveTorObrotroBar()
        {
            // Background and foreground are painted in one double-buffered pass, which avoids
            // flicker. ResizeRedraw repaints the whole bar on resize because the gradient depends
            // on its height.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();

            this.bDashboard.Font = this.bHelp.Font = BriveTorFonts.MenuParentText;
            _barGradient = BriveTorGradients.DarkRed;
        }

        private BriveTorGradient _barGradient;

        /// <summary>
        /// Write-only: it just shows or hides the evaluation picture.
        /// </summary>
        public bool IsTrial
        {
            set
            {
                this.pEval.Visible = value;
            }
        }
    
        public bool IsLicenseServerAvailable { get; set; }

        public bool IsAllEntitlementsExpired { get; set; }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The gradient rectangle stops 2 pixels short of the bottom, where OnPaint draws its
            // two lines. The 90-degree angle runs the colours from top to bottom.
            Rectangle stickOut = new Rectangle(this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Width, this.ClientRectangle.Height - 2);
            using (LinearGradientBrush brush = new LinearGradientBrush(stickOut, _barGradient.From, _barGradient.To, 90))
            {
                e.Graphics.FillRectangle(brush, this.ClientRectangle);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Two 1-pixel lines fill the last two rows: the lighter colour at Bottom - 2 and the
            // darker one at Bottom - 1.
            e.Graphics.DrawLine(new Pen(new SolidBrush(ColorTranslator.FromHtml("#606265"))), this.ClientRectangle.Left, this.ClientRectangle.Bottom - 2, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 2);
            e.Graphics.DrawLine(new Pen(new SolidBrush(ColorTranslator.FromHtml("#323336"))), this.ClientRectangle.Left, this.ClientRectangle.Bottom - 1, this.ClientRectangle.Right, this.ClientRectangle.Bottom - 1);
        }

        /// <summary>
        /// Starts from the warning state (red gradient, panel visible) and clears it only when a
        /// server is reachable and not all entitlements have expired. No Invalidate is called, so
        /// the new gradient appears at the next repaint.
        /// </summary>
        public void RefreshLicenseInfo()
        {
            this._barGradient = BriveTorGradients.DarkRed;
            this.pLicenseServer.Visible = true;

            // A missing server takes priority: when there is no server, the expiry flag is not
            // checked.
            if (!this.IsLicenseServerAvailable)
            {

                this.lDescription.Text = "You will experience limited functionality";
            }
            else if (this.IsAllEntitlementsExpired)
            {

                this.lDescription.Text = "All licenses have expired";
               
            }
            else
            {
                _barGradient = BriveTorGradients.Dark;
                this.pLicenseServer.Visible = false;
            }
            
        }

        /// <summary>
        /// Wired to both bDashboard and lLicenseServer, so clicking the license text also raises
        /// DashboardClick.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            DashboardClick();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            HelpClick();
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
            System.Windows.Forms.PictureBox pBriveTor;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BriveTorObrotroBar));
            this.lLicenseServer = new System.Windows.Forms.Label();
            this.pEval = new System.Windows.Forms.PictureBox();
            this.bDashboard = new System.Windows.Forms.Label();
            this.bHelp = new System.Windows.Forms.Label();
            this.pLicenseServer = new System.Windows.Forms.Panel();
            this.lDescription = new System.Windows.Forms.Label();
            pBriveTor = new System.Windows.Forms.PictureBox();
            System.Windows.Forms.PictureBox pObrotro = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(pBriveTor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pObrotro)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pEval)).BeginInit();
            this.pLicenseServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // pBriveTor
            // 
            resources.ApplyResources(pBriveTor, "pBriveTor");
            pBriveTor.Image = Images.brivetor_header;
            pBriveTor.Name = "pBriveTor";
            pBriveTor.TabStop = false;
            // 
            // pObrotro
            // 
            resources.ApplyResources(pObrotro, "pObrotro");
            pObrotro.Image = Images.obrotro_header;
            pObrotro.Name = "pObrotro";
            pObrotro.TabStop = false;
            // 
            // lLicenseServer
            // 
            resources.ApplyResources(this.lLicenseServer, "lLicenseServer");
            this.lLicenseServer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lLicenseServer.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lLicenseServer.Name = "lLicenseServer";
            this.lLicenseServer.Click += new System.EventHandler(this.button1_Click);
            // 
            // pEval
            // 
            resources.ApplyResources(this.pEval, "pEval");
            this.pEval.Image = Images.evaluation;
            this.pEval.Name = "pEval";
            this.pEval.TabStop = false;
            // 
            // bDashboard
            // 
            resources.ApplyResources(this.bDashboard, "bDashboard");
            this.bDashboard.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bDashboard.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.bDashboard.Image = Images.dashboard;
            this.bDashboard.Name = "bDashboard";
            this.bDashboard.Click += new System.EventHandler(this.button1_Click);
            // 
            // bHelp
            // 
            resources.ApplyResources(this.bHelp, "bHelp");
            this.bHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.bHelp.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.bHelp.Image = Images.header_down_arrow;
            this.bHelp.Name = "bHelp";
            this.bHelp.Click += new System.EventHandler(this.button2_Click);
            // 
            // pLicenseServer
            // 
            resources.ApplyResources(this.pLicenseServer, "pLicenseServer");
            this.pLicenseServer.Controls.Add(this.lDescription);
            this.pLicenseServer.Controls.Add(this.lLicenseServer);
            this.pLicenseServer.Name = "pLicenseServer";
            // 
            // lDescription
            // 
            resources.ApplyResources(this.lDescription, "lDescription");
            this.lDescription.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lDescription.Name = "lDescription";
            // 
            // BriveTorObrotroBar
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gray;
            this.Controls.Add(this.pEval);
            this.Controls.Add(this.bDashboard);
            this.Controls.Add(this.bHelp);
            this.Controls.Add(pBriveTor);
            this.Controls.Add(pObrotro);
            this.Controls.Add(this.pLicenseServer);
            this.Name = "BriveTorObrotroBar";
            ((System.ComponentModel.ISupportInitialize)(pBriveTor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pObrotro)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pEval)).EndInit();
            this.pLicenseServer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

	}
}
