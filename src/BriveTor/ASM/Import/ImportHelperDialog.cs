using System;
using System.Windows.Forms;
using BriveTor.ASM.Controls;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// The dialog the import window shows when an import can't start as chosen (no VM configuration for
    /// Install Capture): a FirstRunInformation with its title, sub heading and action links.
    /// </summary>
    public class ImportHelperDialog : Form
    {
        /// <summary>
        /// The one child control, filled to the whole client area; the three public members below
        /// read and write it.
        /// </summary>
        private FirstRunInformation information;

        /// <summary>
        /// The close link is hidden, so the window's own close box is the way out besides the
        /// action links. The size is fixed at 560x160 and does not grow with longer text.
        /// </summary>
        public ImportHelperDialog()
        {
            information = new FirstRunInformation();
            information.Dock = DockStyle.Fill;
            information.CloseLinkVisible = false;
            Controls.Add(information);
            ClientSize = new System.Drawing.Size(560, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Import";
        }

        public string TitleText
        {
            get { return information.TitleText; }
            set { information.TitleText = value; }
        }

        public string SubHeadingText
        {
            get { return information.SubHeadingText; }
            set { information.SubHeadingText = value; }
        }

        /// <summary>
        /// Hands the text and one Action per link to the information control, which decides how
        /// links map to actions.
        /// </summary>
        public void InitializeActionLinks(string text, params Action[] actions)
        {
            information.InitializeActionLinks(text, actions);
        }
    }
}
