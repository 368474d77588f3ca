/*
 * Concrete button bar behind ButtonStripBase. The base decides which buttons show, which are
 * enabled and what they say, then calls the protected Set overrides here, which apply that to
 * three Buttons, a help LinkLabel and a marquee progress bar. Clicks on these controls go back to
 * the base's click handlers, passing the clicked control as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Common.WizardFramework.Controls
{
    /// <summary>
    /// The button bar at the foot of a wizard: help link on the left; Back, Next and Cancel on the right,
    /// with a wait indicator while the wizard works.
    /// </summary>
    public class ButtonStrip : ButtonStripBase
    {
        private readonly Button _back = new Button();
        private readonly Button _next = new Button();
        private readonly Button _cancel = new Button();
        private readonly LinkLabel _help = new LinkLabel();
        private readonly ProgressBar _wait = new ProgressBar();

        public ButtonStrip()
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.AutoSize = true;
            buttons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            buttons.Dock = DockStyle.Right;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.WrapContents = false;

            // These captions hold only until the first SetButtonStates call, which resets Next to
            // Next and Cancel to Cancel.
            _back.Text = "< Back";
            _next.Text = "Next >";
            _cancel.Text = "Cancel";
            foreach (Button b in new Button[] { _back, _next, _cancel })
            {
                b.Size = new Size(75, 23);
            }
            _back.Click += delegate { OnBackClick(_back); };
            _next.Click += delegate { OnNextClick(_next); };
            _cancel.Click += delegate { OnCancelClick(_cancel); };
            // Right-to-left flow places the first added control rightmost, so the row reads Back,
            // Next, Cancel from left to right.
            buttons.Controls.AddRange(new Control[] { _cancel, _next, _back });

            _help.AutoSize = true;
            _help.Dock = DockStyle.Left;
            _help.TextAlign = ContentAlignment.MiddleLeft;
            _help.LinkClicked += delegate { OnHelpClick(_help); };

            _wait.Style = ProgressBarStyle.Marquee;
            _wait.Size = new Size(100, 15);
            _wait.Anchor = AnchorStyles.None;
            _wait.Visible = false;

            // The button panel, added last, is docked first and takes the right edge; the help
            // link then docks to the left of the remaining space, and the undocked wait bar is
            // placed by SetWaitVisible.
            Controls.Add(_wait);
            Controls.Add(_help);
            Controls.Add(buttons);
        }

        public override IButtonControl BackButton
        {
            get { return _back; }
        }

        public override IButtonControl NextButton
        {
            get { return _next; }
        }

        public override IButtonControl CancelButton
        {
            get { return _cancel; }
        }

        protected override void SetButtonEnabled(Buttons buttons, bool value)
        {
            foreach (Button b in Select(buttons))
            {
                b.Enabled = value;
            }
        }

        protected override void SetButtonVisible(Buttons buttons, bool value)
        {
            foreach (Button b in Select(buttons))
            {
                b.Visible = value;
            }
        }

        protected override void SetButtonText(Buttons buttons, string value)
        {
            foreach (Button b in Select(buttons))
            {
                b.Text = value;
            }
        }

        protected override void SetHelpText(string value)
        {
            _help.Text = value;
        }

        protected override void SetWaitVisible(bool value)
        {
            // Recentres the bar on every call. For example, a 400 by 33 strip and the 100 by 15
            // bar give Left 150 and Top 9.
            _wait.Left = (Width - _wait.Width) / 2;
            _wait.Top = (Height - _wait.Height) / 2;
            _wait.Visible = value;
        }

        /// <summary>
        /// Maps flag bits to buttons in Back, Next, Cancel order. Buttons.Back | Buttons.Cancel
        /// yields _back and _cancel, and a value with none of the three bits yields an empty array,
        /// so the setters then do nothing.
        /// </summary>
        private Button[] Select(Buttons buttons)
        {
            System.Collections.Generic.List<Button> selected = new System.Collections.Generic.List<Button>();
            if ((buttons & Buttons.Back) == Buttons.Back) selected.Add(_back);
            if ((buttons & Buttons.Next) == Buttons.Next) selected.Add(_next);
            if ((buttons & Buttons.Cancel) == Buttons.Cancel) selected.Add(_cancel);
            return selected.ToArray();
        }
    }
}
