/*
 * Displays one SolutionPlatform as a small card showing its name, Xen version, OS family,
 * application count and AppV and 64-bit badges, with edit and delete actions on buttons and a
 * context menu. The public constructor builds the layout and then restyles it for target or
 * non-target platforms, and the Load handler fills the labels and tooltips from the platform. User
 * actions never change the platform; they raise PlatformEdit, PlatformDelete or
 * PlatformApplicationsEdit with the same instance for the host to act on.
 */
using BriveTor.ASM.Common.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using System.Globalization;
using System.Linq;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Controls
{
    public class PlatformSmall : UserControl
    {
        #region Fields

        /// <summary>
        /// Set only by the public constructor; the parameterless one leaves it null, so SetStyle,
        /// Paint and Load need an instance built with a platform.
        /// </summary>
        private readonly SolutionPlatform _platform;

        private IContainer components;
        private Panel _panel1;
        private PictureBox pictureBox1;
        private PictureBox pbAppv;
        private PictureBox pb64;
        private ToolTip toolTip1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem bEdit;
        private ToolStripMenuItem bDelete;
        private Label lXenVersion;
        private Label lOS;
        private Label lApplications;
        private Label lName;
        private ToolStripMenuItem editApplicationsToolStripMenuItem;
        private Button bEditPlatform;
        private Button bEditApplications;

        #endregion

        #region Events

        public event Action<SolutionPlatform> PlatformEdit;
        public event Action<SolutionPlatform> PlatformDelete;
        public event Action<SolutionPlatform> PlatformApplicationsEdit;

        #endregion

        #region Ctor's

        private PlatformSmall()
        {
            InitializeComponent();
        }

        public PlatformSmall(SolutionPlatform platform)
        {
            InitializeComponent();
            _platform = platform;
            // Must follow InitializeComponent, because it overrides colours, images, visibility
            // and fonts on the controls created there.
            SetStyle();
        }

        #endregion

        #region Private

        private void SetStyle()
        {
            // A target platform keeps the blue background (the same colour the designer sets) and
            // loses the delete and application-editing entries, leaving only editing.
            if (_platform.IsTarget)
            {
                _panel1.BackColor = Color.FromArgb(0x2b, 0x78, 0xad);
                bDelete.Visible = false;
                editApplicationsToolStripMenuItem.Visible = false;
                bEditApplications.Visible = false;
                bEditPlatform.Image = Images.edit_gray;
            }
            else
            {
                _panel1.BackColor = SystemColors.ControlLight;
                // Replaces the designer's light server image, which suits only the blue target
                // background.
                pictureBox1.Image = Images.platform_server;
            }
            var subTitle = BriveTorFonts.SubTitle;

            // One point larger than the shared font, for example 9pt becomes 10pt; a new Font is
            // created on each call.
            var fontParent_ = new Font(subTitle.FontFamily, subTitle.SizeInPoints + 1, FontStyle.Regular);
            lXenVersion.Font = lApplications.Font = lOS.Font = fontParent_;

            lXenVersion.ForeColor = lApplications.ForeColor = lName.ForeColor = lOS.ForeColor = ForeColor2;

            var menuParentText_ = BriveTorFonts.MenuParentText;
            var fontParent = new Font(menuParentText_.FontFamily, menuParentText_.SizeInPoints + 1, FontStyle.Bold);

            lName.Font = fontParent;
        }

        /// <summary>
        /// Light text for the blue target panel and caption text on the light background.
        /// </summary>
        private Color ForeColor2
        {
            get
            {
                if (_platform.IsTarget)
                    return SystemColors.ControlLightLight;
                return SystemColors.ActiveCaptionText;

            }
        }

        private void _panel1_Paint(object sender, PaintEventArgs e)
        {
            // The two conditions exclude each other, so at most one border is drawn: red for any
            // invalid platform, grey for a valid non-target, and none for a valid target.
            if ((!_platform.IsTarget) && _platform.IsValid)
                ControlPaint.DrawBorder(e.Graphics, _panel1.ClientRectangle, SystemColors.ActiveBorder, ButtonBorderStyle.Solid);

            if (!_platform.IsValid)
                ControlPaint.DrawBorder(e.Graphics, _panel1.ClientRectangle, Color.FromArgb(173, 43, 55), ButtonBorderStyle.Solid);
        }

        #endregion

        #region Event Handlers

        private void bEdit_Click(object sender, EventArgs e)
        {
            FireEditPlatform();
        }

        private void FireEditPlatform()
        {
            // A raise with no subscribers does nothing.
            if (null != PlatformEdit)
                PlatformEdit(_platform);
        }

        private void bDelete_Click(object sender, EventArgs e)
        {
            if (null != PlatformDelete)
                PlatformDelete(_platform);
        }

        private void PlatformSmall_Load(object sender, EventArgs e)
        {
            // Runs after the constructor, so _platform is already set.
            lXenVersion.Text = _platform.XenVersion;
            lOS.Text = _platform.Image.OsFamilyName;
            // Hidden only for a target with no applications; a non-target shows "Applications: 0".
            lApplications.Visible = !_platform.IsTarget || _platform.Applications.Any();
            lApplications.Text =
                string.Format("Applications: {0}", _platform.Applications.Count.ToString(CultureInfo.InvariantCulture));
            lName.Text = _platform.Name;

            // The labels use AutoEllipsis and may be cut off, so each tooltip gives the full text;
            // the name's tooltip adds the description after a blank line when one exists.
            toolTip1.SetToolTip(lName,
                                      string.IsNullOrEmpty(_platform.Description)
                                          ? lName.Text
                                          : lName.Text + "\r\n\r\n" + _platform.Description);

            toolTip1.SetToolTip(lXenVersion, lXenVersion.Text);
            toolTip1.SetToolTip(lApplications, lApplications.Text);
            toolTip1.SetToolTip(lOS, lOS.Text);

            pbAppv.Visible = _platform.AppV;
            pb64.Visible = _platform.X64;
        }

        private void editApplicationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FireEditApplications();
        }

        private void bEditPlatform_Click(object sender, EventArgs e)
        {
            FireEditPlatform();
        }

        private void bEditApplications_Click(object sender, EventArgs e)
        {
            FireEditApplications();
        }

        private void FireEditApplications()
        {
            if (null != PlatformApplicationsEdit)
                PlatformApplicationsEdit(_platform);
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // components owns the context menu and tooltip, so they are released with the control.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources fills sizes, positions and texts from the resource file, and
        /// Suspend/ResumeLayout batch the layout work until every child has been added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(PlatformSmall));
            this._panel1 = new Panel();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.bEdit = new ToolStripMenuItem();
            this.editApplicationsToolStripMenuItem = new ToolStripMenuItem();
            this.bDelete = new ToolStripMenuItem();
            this.bEditApplications = new Button();
            this.bEditPlatform = new Button();
            this.pb64 = new PictureBox();
            this.pbAppv = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.lName = new Label();
            this.lXenVersion = new Label();
            this.lOS = new Label();
            this.lApplications = new Label();
            this.toolTip1 = new ToolTip(this.components);
            this._panel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize)(this.pb64)).BeginInit();
            ((ISupportInitialize)(this.pbAppv)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            //
            // _panel1
            //
            this._panel1.BackColor = Color.FromArgb(43, 120, 173);
            this._panel1.ContextMenuStrip = this.contextMenuStrip1;
            this._panel1.Controls.Add(this.bEditApplications);
            this._panel1.Controls.Add(this.bEditPlatform);
            this._panel1.Controls.Add(this.pb64);
            this._panel1.Controls.Add(this.pbAppv);
            this._panel1.Controls.Add(this.pictureBox1);
            this._panel1.Controls.Add(this.lName);
            this._panel1.Controls.Add(this.lXenVersion);
            this._panel1.Controls.Add(this.lOS);
            this._panel1.Controls.Add(this.lApplications);
            resources.ApplyResources(this._panel1, "_panel1");
            this._panel1.Name = "_panel1";
            this._panel1.Paint += this._panel1_Paint;
            //
            // contextMenuStrip1
            //
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.bEdit,
                this.editApplicationsToolStripMenuItem,
                this.bDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            //
            // bEdit
            //
            this.bEdit.Image = Images.edit;
            this.bEdit.Name = "bEdit";
            resources.ApplyResources(this.bEdit, "bEdit");
            this.bEdit.Click += this.bEdit_Click;
            //
            // editApplicationsToolStripMenuItem
            //
            this.editApplicationsToolStripMenuItem.Image = Images.reports;
            this.editApplicationsToolStripMenuItem.Name = "editApplicationsToolStripMenuItem";
            resources.ApplyResources(this.editApplicationsToolStripMenuItem, "editApplicationsToolStripMenuItem");
            this.editApplicationsToolStripMenuItem.Click += this.editApplicationsToolStripMenuItem_Click;
            //
            // bDelete
            //
            this.bDelete.Image = Images.delete;
            this.bDelete.Name = "bDelete";
            resources.ApplyResources(this.bDelete, "bDelete");
            this.bDelete.Click += this.bDelete_Click;
            //
            // bEditApplications
            //
            this.bEditApplications.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.bEditApplications, "bEditApplications");
            this.bEditApplications.Image = Images.reports;
            this.bEditApplications.Name = "bEditApplications";
            this.toolTip1.SetToolTip(this.bEditApplications, resources.GetString("bEditApplications.ToolTip"));
            this.bEditApplications.UseVisualStyleBackColor = true;
            this.bEditApplications.Click += this.bEditApplications_Click;
            //
            // bEditPlatform
            //
            this.bEditPlatform.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.bEditPlatform, "bEditPlatform");
            this.bEditPlatform.Image = Images.edit;
            this.bEditPlatform.Name = "bEditPlatform";
            this.toolTip1.SetToolTip(this.bEditPlatform, resources.GetString("bEditPlatform.ToolTip"));
            this.bEditPlatform.UseVisualStyleBackColor = true;
            this.bEditPlatform.Click += this.bEditPlatform_Click;
            //
            // pb64
            //
            this.pb64.Image = Images.module_x64bit;
            resources.ApplyResources(this.pb64, "pb64");
            this.pb64.Name = "pb64";
            this.pb64.TabStop = false;
            this.toolTip1.SetToolTip(this.pb64, resources.GetString("pb64.ToolTip"));
            //
            // pbAppv
            //
            this.pbAppv.Image = Images.package_appv;
            resources.ApplyResources(this.pbAppv, "pbAppv");
            this.pbAppv.Name = "pbAppv";
            this.pbAppv.TabStop = false;
            this.toolTip1.SetToolTip(this.pbAppv, resources.GetString("pbAppv.ToolTip"));
            //
            // pictureBox1
            //
            this.pictureBox1.Image = Images.platform_server_light;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            //
            // lName
            //
            this.lName.AutoEllipsis = true;
            this.lName.BackColor = Color.Transparent;
            resources.ApplyResources(this.lName, "lName");
            this.lName.Name = "lName";
            //
            // lXenVersion
            //
            this.lXenVersion.AutoEllipsis = true;
            resources.ApplyResources(this.lXenVersion, "lXenVersion");
            this.lXenVersion.Name = "lXenVersion";
            //
            // lOS
            //
            this.lOS.AutoEllipsis = true;
            resources.ApplyResources(this.lOS, "lOS");
            this.lOS.Name = "lOS";
            //
            // lApplications
            //
            this.lApplications.AutoEllipsis = true;
            resources.ApplyResources(this.lApplications, "lApplications");
            this.lApplications.Name = "lApplications";
            //
            // PlatformSmall
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this._panel1);
            this.DoubleBuffered = true;
            this.Name = "PlatformSmall";
            this.Load += this.PlatformSmall_Load;
            this._panel1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)(this.pb64)).EndInit();
            ((ISupportInitialize)(this.pbAppv)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
