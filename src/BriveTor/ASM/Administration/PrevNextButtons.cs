/*
 * A toolbar user control that turns button clicks into events for its host. Next and Previous
 * raise events that carry the page stored in CurrentPage. Export, Save, Change Thresholds and
 * Change Selection pass only the clicked button. The properties pass visibility and enabled state
 * straight through to the buttons.
 */
using System;
using System.Windows.Forms;

namespace BriveTor.ASM.Administration
{
    public partial class PrevNextButtons : UserControl
    {
        /// <summary>
        /// Handlers receive the clicked button as sender and the value CurrentPage held at click
        /// time, which is null if it was never set.
        /// </summary>
        public delegate void PreviousNext(object sender, UserControl page);
        public delegate void WordExport(object sender);
        public delegate void SaveSettings(object sender);
        public delegate void ChangeThesholds(object sender);
        public delegate void ChangeSelection(object sender);

        public event PreviousNext OnNext;
        public event PreviousNext OnBack;
        public event WordExport OnWordExport;
        public event SaveSettings OnSave;
        public event ChangeThesholds OnChangeThesholds;
        public event ChangeSelection OnChangeSelection;


        public PrevNextButtons()
        {
            InitializeComponent();
        }

        public bool ExportButtonVisible
        {
            set
            {
                btnWordExport.Visible = value;
            }

            get
            {
                return btnWordExport.Visible;
            }
        }

        public bool SaveButtonVisible
        {
            set
            {
                btnSaveSettings.Visible = value;
            }

            get
            {
                return btnSaveSettings.Visible;
            }
        }

        public bool NextEnabled
        {
            set { btnNext.Enabled = value; }

            get { return btnNext.Enabled; }
        }

        public bool PrevEnabled
        {
            set { btnBack.Enabled = value; }

            get { return btnBack.Enabled; }
        }

        /// <summary>
        /// Nothing in this control changes _currentPage, so the host has to update it whenever the
        /// shown page changes for OnNext and OnBack to report the right page.
        /// </summary>
        UserControl _currentPage;

        public UserControl CurrentPage
        {
            get
            {
                return _currentPage;
            }

            set
            {
                _currentPage = value;
            }
        }


        private void btnNext_Click(object sender, EventArgs e)
        {
            // Each handler checks for subscribers first, so a click with none does nothing; the
            // sender passed on is the ToolStripButton, not this control.
            if (OnNext != null)
                OnNext(sender, _currentPage);
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            if (OnBack != null)
                OnBack(sender, _currentPage);
        }

        private void btnWordExport_Click(object sender, EventArgs e)
        {
            if (OnWordExport != null)
                OnWordExport(sender);
        }

        private void btnSaveSettings_Click(object sender, EventArgs e)
        {
            if (OnSave != null)
                OnSave(sender);
        }

        private void btnChangeThresholds_Click(object sender, EventArgs e)
        {
            if (OnChangeThesholds != null)
                OnChangeThesholds(sender);
        }

        private void btnChangeSelection_Click(object sender, EventArgs e)
        {
            if (OnChangeSelection != null)
                OnChangeSelection(sender);
        }
    }
}
