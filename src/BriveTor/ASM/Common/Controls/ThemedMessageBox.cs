using System;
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
        /// <summary>
        /// Public, so callers may change the message text and formatting after construction.
        /// </summary>
        public readonly RichTextBox txtMessage = new RichTextBox { ReadOnly = true, BorderStyle = BorderStyle.None, TabStop = false };
        private readonly Button _ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Size = new Size(75, 23) };
        public readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Size = new Size(75, 23), Visible = false };
        /// <summary>
        /// Always answers Yes, whatever text it is given.
        /// </summary>
        private readonly Button _extra = new Button { DialogResult = DialogResult.Yes, Size = new Size(75, 23), Visible = false };
        private bool _extraShown;
        private bool _cancelShown;
        private readonly CheckBox _dontShowAgain = new CheckBox { Text = "Don't show this again", AutoSize = true, Visible = false };

        public ThemedMessageBox(string caption, string heading, string message) : this(caption, heading, message, false)
        {
        }

        /// <param name="caption">title of the window</param>
        /// <param name="heading">what happened, in short</param>
        /// <param name="message">the message</param>
        /// <param name="boolShowCancel">whether to offer Cancel beside OK</param>
        public ThemedMessageBox(string caption, string heading, string message, bool boolShowCancel)
            : this(caption, heading, message, boolShowCancel ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK)
        {
        }

        /// <summary>
        /// With Yes/No buttons the extra button answers Yes and the OK button No (texts Yes and No
        /// until set); the extra button always answers Yes.
        /// </summary>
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
            _heading.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            txtMessage.Text = message;
            txtMessage.Font = BriveTorFonts.Text;
            txtMessage.ForeColor = BriveTorColours.TextDark;
            txtMessage.BackColor = BackColor;
            txtMessage.Location = new Point(12, 40);
            txtMessage.Size = new Size(396, 88);
            txtMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            // With Yes/No, OK turns into No and the extra button supplies Yes.
            if (buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel)
            {
                _extra.Text = "Yes";
                _extraShown = true;
                _ok.Text = "No";
                _ok.DialogResult = DialogResult.No;
            }
            // A flag is kept rather than reading Visible, because Visible reads false until the
            // form itself is shown.
            _cancelShown = buttons == MessageBoxButtons.OKCancel || buttons == MessageBoxButtons.YesNoCancel;
            _extra.Visible = _extraShown;
            btnCancel.Visible = _cancelShown;

            _dontShowAgain.Location = new Point(12, 140);
            _dontShowAgain.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            foreach (Button button in new[] { _extra, _ok, btnCancel })
                button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.AddRange(new Control[] { _heading, txtMessage, _dontShowAgain, _extra, _ok, btnCancel });
            // Enter answers Yes when the extra button shows, otherwise OK (or No).
            AcceptButton = _extraShown ? _extra : _ok;
            // Escape answers Cancel if that button shows, otherwise the OK button. With Yes/No
            // buttons, that means No.
            CancelButton = _cancelShown ? btnCancel : _ok;
            LayoutButtons();
        }

        /// <summary>
        /// Hides the message below the heading
        /// </summary>
        public bool HideMessageContent
        {
            get { return !txtMessage.Visible; }
            set
            {
                txtMessage.Visible = !value;
                // 170 - 82 = 88, the message box's height. The bottom-anchored buttons and check
                // box move up by that much.
                ClientSize = new Size(ClientSize.Width, value ? 82 : 170);
            }
        }

        /// <summary>
        /// Shows the extra button (which answers Yes)
        /// </summary>
        public bool ExtraButtonVisible
        {
            get { return _extraShown; }
            set
            {
                // Changes only visibility and layout. OK keeps the text and result the constructor
                // gave it, and AcceptButton stays as set there.
                _extraShown = value;
                _extra.Visible = value;
                LayoutButtons();
            }
        }

        /// <summary>
        /// Shows the "Don't show this again" box
        /// </summary>
        public bool DontShowAgainVisible
        {
            get { return _dontShowAgain.Visible; }
            set { _dontShowAgain.Visible = value; }
        }

        /// <summary>
        /// Whether the user ticked "Don't show this again"
        /// </summary>
        public bool DontShowAgain
        {
            get { return _dontShowAgain.Checked; }
        }

        public void SetOkButtonText(string text)
        {
            SetButtonText(_ok, text);
        }

        public void SetCancelButtonText(string text)
        {
            SetButtonText(btnCancel, text);
        }

        public void SetExtraButtonText(string text)
        {
            SetButtonText(_extra, text);
        }

        private void SetButtonText(Button button, string text)
        {
            button.Text = text;
            // At least 75 wide, otherwise the text width plus 16: text measuring 90 gives 106.
            button.Width = Math.Max(75, TextRenderer.MeasureText(text, button.Font).Width + 16);
            LayoutButtons();
        }

        /// <summary>
        /// Lines the shown buttons up at the bottom right: extra, OK, Cancel
        /// </summary>
        private void LayoutButtons()
        {
            // Right to left, with a 12-pixel margin and a 6-pixel gap. In a 420-wide client with
            // 75-wide buttons, Cancel is at x=333, OK at 252 and the extra button at 171, all at
            // y=height-34.
            int right = ClientSize.Width - 12;
            foreach (Button button in new[] { btnCancel, _ok, _extra })
            {
                // Hidden buttons are skipped, so the shown ones close up without a gap.
                if ((button == _extra && !_extraShown) || (button == btnCancel && !_cancelShown))
                    continue;
                button.Location = new Point(right - button.Width, ClientSize.Height - 34);
                right -= button.Width + 6;
            }
        }
    }
}
