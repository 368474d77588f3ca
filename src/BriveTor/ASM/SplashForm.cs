/*
 * A borderless startup window that shows a background image, two logos and a growing list of
 * status lines. Callers assign SplashText or call SetTextLabel, and each call adds one label to
 * panel1. Calls from other threads are queued onto the UI thread. Stop and DisplayMessage have
 * event-handler signatures so they can be attached to events, and DisplayMessage shows whatever
 * Message holds at that moment.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM
{
    /// <summary>
    /// form displayed when LanroNia is starting up
    /// </summary>
    internal class SplashForm : Form
    {
        #region Constructors

        /// <summary>
        /// Constructor for Splash form
        /// </summary>
        public SplashForm()
        {
            // This must run first, because it creates panel1, which SetTextLabel writes into.
            InitializeComponent();

            Icon = Images.brivetor;

            this.BringToFront();
            CenterToScreen();

            // Handles pending window messages so the form can paint before the caller's startup
            // work continues.
            System.Windows.Forms.Application.DoEvents();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The message to be shown in the splash max
        /// </summary>
        public string Message { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Close the splash form
        /// </summary>
        public void Stop(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Display a message box with the set message
        /// </summary>
        public void DisplayMessage(object sender, EventArgs e)
        {
            MessageBox.Show(Message);
        }

        /// <summary>
        /// Set the text in the Splash
        /// </summary>
        public string SplashText
        {
            // This property is write-only, and each assignment adds another line rather than
            // replacing the text.
            set
            {
                SetTextLabel(value);
            }
        }

        #endregion

        public delegate void DeletegateSetText(string text);
        public void SetTextLabel(string text)
        {
            // On a non-UI thread, BeginInvoke queues this same method on panel1's thread and
            // returns without waiting, so the label appears later.
            if (panel1.InvokeRequired)
            {
                panel1.BeginInvoke(new DeletegateSetText(SetTextLabel), new object[] { text });
                return;
            }

            System.Drawing.Color brivetorGrey = System.Drawing.ColorTranslator.FromHtml("#a4a5a5");
            // Each label is docked to the top and is 16 pixels tall, so about nine fit in the
            // panel's 147-pixel height.
            panel1.Controls.Add(new Label
            {
                Text = text,
                Dock = DockStyle.Top,
                Font = BriveTorFonts.MenuText,
                ForeColor = brivetorGrey,
                Size = new Size(10, 16)
            }
            );
            // Lets the new label paint right away even while the UI thread is busy with startup
            // work.
            System.Windows.Forms.Application.DoEvents();
        }

        #region Private methods

        /// <summary>
        /// Initialise the form
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.picBriveTor = new System.Windows.Forms.PictureBox();
            this.picObrotro = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picBriveTor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picObrotro)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Location = new System.Drawing.Point(40, 176);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(443, 147);
            this.panel1.TabIndex = 1;
            // 
            // picBriveTor
            // 
            this.picBriveTor.BackColor = System.Drawing.Color.Transparent;
            this.picBriveTor.Image = Images.logon_brivetor;
            this.picBriveTor.Location = new System.Drawing.Point(40, 90);
            this.picBriveTor.Name = "picBriveTor";
            this.picBriveTor.Size = new System.Drawing.Size(163, 42);
            this.picBriveTor.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picBriveTor.TabIndex = 15;
            this.picBriveTor.TabStop = false;
            // 
            // picObrotro
            // 
            this.picObrotro.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.picObrotro.BackColor = System.Drawing.Color.Transparent;
            this.picObrotro.Image = Images.logon_obrotro;
            this.picObrotro.Location = new System.Drawing.Point(40, 341);
            this.picObrotro.Margin = new System.Windows.Forms.Padding(0);
            this.picObrotro.Name = "picObrotro";
            this.picObrotro.Size = new System.Drawing.Size(62, 28);
            this.picObrotro.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picObrotro.TabIndex = 16;
            this.picObrotro.TabStop = false;
            // 
            // SplashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.BackgroundImage = Images.splas_ui_bg;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(530, 401);            
            this.ControlBox = false;
            this.Controls.Add(this.picObrotro);
            this.Controls.Add(this.picBriveTor);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LanroNia";
            ((System.ComponentModel.ISupportInitialize)(this.picBriveTor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picObrotro)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Private variables
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// This panel holds the status labels added by SetTextLabel.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox picBriveTor;
        private System.Windows.Forms.PictureBox picObrotro;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
