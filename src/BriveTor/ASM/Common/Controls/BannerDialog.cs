using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// A dialog with the client's banner (the dialog's title) above its content and OK / Cancel below it.
    /// Derived dialogs add their content panel docked to fill.
    /// </summary>
    public class BannerDialog : Form
    {
        private readonly Label _banner = new Label();
        private readonly Button _ok = new Button();
        private readonly Button _cancel = new Button();

        /// <summary>
        /// The banner docks to the top and the buttons to the bottom; a derived dialog fills the
        /// space between them.
        /// </summary>
        public BannerDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.White;

            _banner.Dock = DockStyle.Top;
            _banner.Height = 55;
            _banner.Padding = new Padding(12, 0, 0, 0);
            _banner.TextAlign = ContentAlignment.MiddleLeft;
            _banner.Font = BriveTorFonts.Title;
            _banner.ForeColor = BriveTorColours.TextDark;
            _banner.BackColor = BriveTorColours.ControlLight;

            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 54 };
            _ok.Text = "OK";
            _ok.DialogResult = DialogResult.OK;
            _ok.Size = new Size(75, 23);
            _ok.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _cancel.Text = "Cancel";
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.Size = new Size(75, 23);
            _cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttons.Controls.AddRange(new Control[] { _ok, _cancel });
            // Keeps the buttons right-aligned on resize. Cancel sits 87 px from the right edge, OK
            // 81 px left of it (75 px wide plus a 6 px gap).
            buttons.Layout += (s, e) =>
            {
                _cancel.Location = new Point(buttons.Width - 87, 16);
                _ok.Location = new Point(buttons.Width - 168, 16);
            };

            Controls.Add(_banner);
            Controls.Add(buttons);
            // Enter presses OK and Esc presses Cancel, closing with their DialogResult.
            AcceptButton = _ok;
            CancelButton = _cancel;
        }

        public override string Text
        {
            get { return base.Text; }
            // The title is mirrored into the banner.
            set { base.Text = value; _banner.Text = value; }
        }

        /// <summary>
        /// Names the OK button after what it does (e.g. "Delete").
        /// </summary>
        protected void SetOkText(string text)
        {
            _ok.Text = text;
        }
    }
}
