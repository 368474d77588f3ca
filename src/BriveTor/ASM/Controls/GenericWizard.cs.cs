/*
 * Runs a step-by-step form that shows one added page at a time in a panel, with Back and Next
 * moving an index through the page list. Pages must be added before the form loads, because the
 * load handler shows the first page; with no pages it only shows a hint in the description label.
 * Moving forward calls Save on the page being left. On the last page Next reads Save, and clicking
 * it saves that page and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Controls
{
    public partial class GenericWizard : BannerForm
    {
        public GenericWizard(string wizard_description)
        {
            InitializeComponent();
            CenterToScreen();
            // Field initializers run before this body, so this sets the caption to the default
            // title. The description passed in is shown only until the first page's description
            // replaces it.
            SetWizardTitle(wizardTitle);
            SetWizardDescription(wizard_description);
        }

        private List<GenericWizardPage> _wizardPages = new List<GenericWizardPage>();

        private GenericWizardPage _currentpage;
        private int _currentpageindex = 0;

        private bool _editmode;

        private string wizardDescription = "Set your wizard description";
        private string wizardTitle = "Generic Wizard";

        public void SetWizardTitle(string title)
	    {
            wizardTitle = title;
            Text = wizardTitle;
	     }

        public void AddWizardStep(GenericWizardPage page)
        {
            // Null and already-added pages are ignored, so each page appears once, at the position
            // of its first addition.
            if (page != null && !_wizardPages.Contains(page))
            {
                _wizardPages.Add(page);
            }
        }

        public bool EditMode
        {
            get { return _editmode; }
            set { _editmode = value; }
        }

        public void SetWizardDescription(string description)
        {
            wizardDescription = description;
            wizDescriptionLabel.Text = description;
        }

        private void SetCurrentWizardPage(int pageindex)
        {
            // With a single page, index 0 is also the last, so the form opens with Back hidden and
            // Next already reading Save.
            btnPrev.Visible = pageindex != 0;

            if (pageindex == _wizardPages.Count - 1)
            {
                btnNext.Text = "Save";
                should_close_now = true;
            }
            else
            {
                btnNext.Text = "Next";
                should_close_now = false;
            }

            _currentpage = _wizardPages[pageindex];
            panel1.Controls.Clear();
            panel1.Controls.Add(_currentpage);
            _currentpage.Dock = DockStyle.Fill;
            // The step numbers are built into the format string and only the page title fills {0};
            // at index 1 of three pages, a page titled Options shows "Options (Step 2 of 3)".
            lblTitle.Text = string.Format("{0} (Step " + (pageindex + 1).ToString() + " of " + _wizardPages.Count + ")", _currentpage.Title);

            SetWizardDescription(_currentpage.Description);

        }

        private bool should_close_now = false;

        private void btnNext_Click(object sender, EventArgs e)
        {
            if(should_close_now)
            {
                _currentpage.Save();
                Close();
                return;
            }

            _currentpage.Save();

            if (_currentpageindex < _wizardPages.Count - 1)
            {
                _currentpageindex++;
                SetCurrentWizardPage(_currentpageindex);
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            // Going back does not call Save on the page being left.
            if(_currentpageindex > 0)
            {
                _currentpageindex--;
                SetCurrentWizardPage(_currentpageindex);
            }
        }

        private void GenericWizard_Load(object sender, EventArgs e)
        {
            if (_wizardPages.Count > 0)
            {
                SetCurrentWizardPage(0);
                return;
            }
            SetWizardDescription("You need to add Wizard Steps to this wizard");
        }

    }
}
