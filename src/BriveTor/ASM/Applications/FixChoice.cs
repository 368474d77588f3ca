using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// Asks whether to save the shim database of LanroNia fixes for the application of the report (OK) or not (Cancel).
    /// </summary>
    public class FixChoice : Form
    {
        /// <summary>
        /// The caller reads DialogResult: OK means save. Cancel, Esc and closing the window all
        /// mean do not save.
        /// </summary>
        public FixChoice()
        {
            Text = "Shim fix";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 110);

            var lblChoice = new Label
                {
                    Text = "Save the shim database of LanroNia fixes to apply to this application?",
                    Location = new Point(12, 12),
                    Size = new Size(336, 40)
                };
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 72), Size = new Size(75, 23) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 72), Size = new Size(75, 23) };

            Controls.Add(lblChoice);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            // Enter triggers OK and Esc triggers Cancel. The buttons' DialogResult closes the form
            // without click handlers.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }
    }
}
