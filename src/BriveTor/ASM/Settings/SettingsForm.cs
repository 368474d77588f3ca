using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Settings.Controls;

namespace BriveTor.ASM.Settings
{
    /// <summary>
    /// The settings dialog (ASMParent.ShowSettings): lists the settings pages, opens on the page of the
    /// context it is shown for, and on OK saves every page; a page that can't save keeps the dialog open.
    /// </summary>
    public class SettingsForm : Form
    {
        /// <summary>
        /// Pages appear in the list in the order they are added.
        /// </summary>
        private readonly List<BaseSettingsControl> _pages = new List<BaseSettingsControl>();

        public SettingsForm(SettingsContext context)
        {
            InitializeComponent();

            AddPage(new ImportAnalysis());
            AddPage(new WebImport());
            AddPage(new DefaultImageConfiguration());
            AddPage(new ApplicationAttributes());
            AddPage(new VirtualMachines());

            // Opens on the first page whose Context matches. If none matches, it opens on the
            // first page.
            lstPages.SelectedItem = _pages.FirstOrDefault(page => page.Context == context) ?? _pages.First();
        }

        /// <summary>
        /// Each page loads its settings once, here, and stays hidden until it is selected in the
        /// list.
        /// </summary>
        private void AddPage(BaseSettingsControl page)
        {
            page.Dock = DockStyle.Fill;
            page.Visible = false;
            ((ISettingsControl)page).LoadSettings();
            _pages.Add(page);
            pnlHolder.Controls.Add(page);
            lstPages.Items.Add(page);
        }

        /// <summary>
        /// The page shown
        /// </summary>
        public BaseSettingsControl CurrentPage
        {
            get { return lstPages.SelectedItem as BaseSettingsControl; }
        }

        private void lstPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Exactly one page is visible: the one selected. If nothing is selected, none is
            // shown.
            foreach (BaseSettingsControl page in _pages)
                page.Visible = ReferenceEquals(page, CurrentPage);
        }

        /// <summary>
        /// Saves the pages in list order. The first page that returns false or throws is selected,
        /// and the dialog stays open. Pages before it have already saved. btnOK has no DialogResult
        /// of its own, so the form closes only through the assignment below.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            foreach (BaseSettingsControl page in _pages)
            {
                try
                {
                    if (((ISettingsControl)page).SaveSettings())
                        continue;
                }
                catch (Exception ex)
                {
                    Logger.Exception("SettingsForm.btnOK_Click", ex);
                    new ThemedMessageBox(Text, "Unable to save the settings of " + page.Title, ex.Message).ShowDialog(this);
                }
                lstPages.SelectedItem = page;
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Help is requested only when the dialog's Owner is an ASMParent and a page is
            // selected.
            ASMParent parent = Owner as ASMParent;
            if (parent != null && CurrentPage != null)
                parent.RequestHelp(CurrentPage.HelpMapping);
        }

        #region Windows Form Designer generated code

        private ListBox lstPages;
        internal Panel pnlHolder;
        private Panel pButtons;
        private Button btnOK;
        private Button btnCancel;
        private Button btnHelp;

        private void InitializeComponent()
        {
            this.lstPages = new ListBox();
            this.pnlHolder = new Panel();
            this.pButtons = new Panel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.btnHelp = new Button();
            this.pButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstPages
            // 
            this.lstPages.DisplayMember = "Title";
            this.lstPages.Dock = DockStyle.Left;
            this.lstPages.IntegralHeight = false;
            this.lstPages.Name = "lstPages";
            this.lstPages.Size = new System.Drawing.Size(160, 520);
            this.lstPages.SelectedIndexChanged += new EventHandler(this.lstPages_SelectedIndexChanged);
            // 
            // pnlHolder
            // 
            this.pnlHolder.Dock = DockStyle.Fill;
            this.pnlHolder.Name = "pnlHolder";
            this.pnlHolder.Padding = new Padding(6, 6, 6, 0);
            // 
            // pButtons
            // 
            this.pButtons.Controls.Add(this.btnHelp);
            this.pButtons.Controls.Add(this.btnOK);
            this.pButtons.Controls.Add(this.btnCancel);
            this.pButtons.Dock = DockStyle.Bottom;
            this.pButtons.Name = "pButtons";
            this.pButtons.Size = new System.Drawing.Size(680, 40);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(8, 8);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.Text = "Help";
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.Location = new System.Drawing.Point(512, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(595, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(680, 560);
            this.Controls.Add(this.pnlHolder);
            this.Controls.Add(this.lstPages);
            this.Controls.Add(this.pButtons);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "SettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.pButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
