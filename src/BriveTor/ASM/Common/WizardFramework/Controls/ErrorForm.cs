using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.WizardFramework.Controls
{
    /// <summary>
    /// Shows an error to the user: the message, and the technical details below it.
    /// </summary>
    public class ErrorForm : Form
    {
        private readonly Label _message = new Label();
        private readonly TextBox _technical = new TextBox();

        public ErrorForm()
        {
            Text = "Error";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            // Fixed size with a fixed dialog border; the text box scrolls when the details are
            // longer than it can show.
            ClientSize = new Size(460, 260);

            _message.Dock = DockStyle.Top;
            _message.Height = 60;
            _message.Padding = new Padding(10);

            _technical.Dock = DockStyle.Fill;
            _technical.Multiline = true;
            _technical.ReadOnly = true;
            _technical.ScrollBars = ScrollBars.Vertical;

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Dock = DockStyle.Bottom;
            AcceptButton = ok;
            // Assigning OK to both AcceptButton and CancelButton makes Enter and Esc close the
            // dialog with DialogResult.OK.
            CancelButton = ok;

            // Docking runs in reverse of the order controls are added. OK docks bottom first, the
            // message docks top, and the text box, added first, fills only what is left.
            Controls.Add(_technical);
            Controls.Add(_message);
            Controls.Add(ok);
        }

        public string Message
        {
            get { return _message.Text; }
            set { _message.Text = value; }
        }

        public string Technical
        {
            get { return _technical.Text; }
            set { _technical.Text = value; }
        }

        /// <summary>
        /// Shows the dialog modally with no owner and disposes it when it closes.
        /// </summary>
        public static void Show(string message, string technical)
        {
            using (ErrorForm form = new ErrorForm { Message = message, Technical = technical })
            {
                form.ShowDialog();
            }
        }
    }
}
