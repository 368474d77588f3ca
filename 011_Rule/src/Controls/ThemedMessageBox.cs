using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// The client's message box: a heading over the message, in the client's fonts and colours, with OK
    /// (and Cancel, when the user may decline).
    /// </summary>
    public class ThemedMessageBox : Form
    {
        private readonly Label _heading = new Label();
        private readonly Label _message = new Label();

        public ThemedMessageBox(string caption, string heading, string message) : this(caption, heading, message, false)
        {
        }

        /// <param name="caption">title of the window</param>
        /// <param name="heading">what happened, in short</param>
        /// <param name="message">the message</param>
        /// <param name="cancellable">whether to offer Cancel beside OK</param>
        public ThemedMessageBox(string caption, string heading, string message, bool cancellable)
            : this(caption, heading, message, cancellable ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK)
        {
        }

        /// <param name="caption">title of the window</param>
        /// <param name="heading">what happened, in short</param>
        /// <param name="message">the message</param>
        /// <param name="buttons">the buttons offered, as in a MessageBox</param>
        public ThemedMessageBox(string caption, string heading, string message, MessageBoxButtons buttons)
        {
            Text = caption;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            BackColor = BriveTorColours.ControlLight;
            ClientSize = new Size(420, 170);

            _heading.Text = heading;
            _heading.Font = BriveTorFonts.Title;
            _heading.ForeColor = BriveTorColours.TextDark;
            _heading.Location = new Point(12, 12);
            _heading.Size = new Size(396, 22);

            _message.Text = message;
            _message.Font = BriveTorFonts.Text;
            _message.ForeColor = BriveTorColours.TextDark;
            _message.Location = new Point(12, 40);
            _message.Size = new Size(396, 88);

            Controls.AddRange(new Control[] { _heading, _message });
            DialogResult[] results = Results(buttons);
            for (int i = 0; i < results.Length; i++)
            {
                Button button = new Button { Text = results[i].ToString(), DialogResult = results[i], Size = new Size(75, 23) };
                button.Location = new Point(333 - 81 * (results.Length - 1 - i), 136);
                Controls.Add(button);
                if (i == 0)
                    AcceptButton = button;
                CancelButton = button;
            }
        }

        private static DialogResult[] Results(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                default: return new[] { DialogResult.OK };
            }
        }
    }
}
