using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Dialogs
{
    /// <summary>
    /// A small find window over a control: the text typed is handed with the control to the
    /// owner's find next / find previous methods, which move the control's selection
    /// </summary>
    public class SearchForText : Form
    {
        /// <summary>
        /// The owner supplies the search itself and moves the control's selection. This form keeps
        /// no search state.
        /// </summary>
        public delegate void SearchHandler(Control ctrl, string text);

        private readonly Control _control;
        private readonly SearchHandler _findNext;
        private readonly SearchHandler _findPrev;
        private readonly TextBox txtSearch = new TextBox();
        private readonly Button btnNext = new Button();
        private readonly Button btnPrev = new Button();

        public SearchForText(Control ctrl, SearchHandler findNext, SearchHandler findPrev)
        {
            _control = ctrl;
            _findNext = findNext;
            _findPrev = findPrev;

            Text = "Search";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(360, 64);

            txtSearch.Location = new Point(8, 8);
            txtSearch.Size = new Size(344, 20);

            btnPrev.Text = "Find &Previous";
            btnPrev.Location = new Point(146, 34);
            btnPrev.Size = new Size(100, 23);
            // Both buttons route through Find, so the empty-text rule applies to each.
            btnPrev.Click += (sender, e) => Find(_findPrev);

            btnNext.Text = "Find &Next";
            btnNext.Location = new Point(252, 34);
            btnNext.Size = new Size(100, 23);
            btnNext.Click += (sender, e) => Find(_findNext);

            Controls.AddRange(new Control[] { txtSearch, btnPrev, btnNext });
            // Enter runs Find Next.
            AcceptButton = btnNext;
        }

        private void Find(SearchHandler find)
        {
            // Empty text does nothing, so the handlers never receive an empty string. Whitespace
            // is still passed on.
            if (txtSearch.Text.Length > 0)
            {
                find(_control, txtSearch.Text);
            }
        }
    }
}
