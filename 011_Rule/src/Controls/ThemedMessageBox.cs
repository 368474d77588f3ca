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

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(75, 23) };
            ok.Location = new Point(cancellable ? 252 : 333, 136);
            Controls.AddRange(new Control[] { _heading, _message, ok });
            AcceptButton = ok;
            CancelButton = ok;
            if (cancellable)
            {
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(75, 23), Location = new Point(333, 136) };
                Controls.Add(cancel);
                CancelButton = cancel;
            }
        }
    }
}
