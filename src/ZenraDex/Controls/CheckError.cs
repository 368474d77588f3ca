/*
 * Shows a fixed-size modal dialog with an error icon and the given text lines, centred on its
 * owner, until the close button is pressed.
 */
namespace ZenraDex.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using BriveTor.ASM.Common.Extensions;

    public partial class CheckError : Form
    {

        /// <summary>
        /// The constructor is private, so the static Show method is the only way to open this
        /// dialog.
        /// </summary>
        private CheckError(IEnumerable<string> lines)
        {
            InitializeComponent();
            // Each string is combined into the one label using the platform newline as the
            // separator.
            this.infoLabel.Text = lines.IEnumerableToString(Environment.NewLine);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        public static void Show(IWin32Window owner, IEnumerable<string> lines)
        {

            // ShowDialog blocks the caller until the dialog closes.
            new CheckError(lines)
            {
                StartPosition = FormStartPosition.CenterParent
            }.ShowDialog(owner);

        }
    }
}
