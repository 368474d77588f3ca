using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Common.WizardFramework.Controls
{
    /// <summary>
    /// The wizard buttons as a tool strip, for a wizard embedded in another window (WizardHostEmbeddable).
    /// </summary>
    public class ButtonToolStrip : ButtonStripBase
    {
        /// <summary>
        /// This class leaves BackButton, NextButton and CancelButton at the base value of null.
        /// </summary>
        private readonly ToolStrip _strip = new ToolStrip();
        private readonly ToolStripButton _back = new ToolStripButton("< Back");
        private readonly ToolStripButton _next = new ToolStripButton("Next >");
        private readonly ToolStripButton _cancel = new ToolStripButton("Cancel");
        private readonly ToolStripLabel _help = new ToolStripLabel();
        private readonly ToolStripProgressBar _wait = new ToolStripProgressBar();

        public ButtonToolStrip()
        {
            _strip.GripStyle = ToolStripGripStyle.Hidden;
            _strip.Dock = DockStyle.Fill;
            // IsLink only changes how the label is drawn. The Click handler below fires for a
            // click anywhere on the label.
            _help.IsLink = true;
            _wait.Style = ProgressBarStyle.Marquee;
            _wait.Visible = false;
            // Right-aligned items are placed from the right edge in Items order. With the AddRange
            // below, the strip reads Help on the left, then the wait bar, Back, Next and Cancel on
            // the right.
            foreach (ToolStripItem item in new ToolStripItem[] { _cancel, _next, _back, _wait })
            {
                item.Alignment = ToolStripItemAlignment.Right;
            }
            _back.Click += delegate { OnBackClick(_back); };
            _next.Click += delegate { OnNextClick(_next); };
            _cancel.Click += delegate { OnCancelClick(_cancel); };
            _help.Click += delegate { OnHelpClick(_help); };
            _strip.Items.AddRange(new ToolStripItem[] { _help, _cancel, _next, _back, _wait });
            Controls.Add(_strip);
        }

        protected override void SetButtonEnabled(Buttons buttons, bool value)
        {
            foreach (ToolStripButton b in Select(buttons))
            {
                b.Enabled = value;
            }
        }

        protected override void SetButtonVisible(Buttons buttons, bool value)
        {
            foreach (ToolStripButton b in Select(buttons))
            {
                b.Visible = value;
            }
        }

        protected override void SetButtonText(Buttons buttons, string value)
        {
            foreach (ToolStripButton b in Select(buttons))
            {
                b.Text = value;
            }
        }

        protected override void SetHelpText(string value)
        {
            _help.Text = value;
        }

        /// <summary>
        /// No centring is needed here; the ToolStrip lays the bar out with the other right-aligned
        /// items.
        /// </summary>
        protected override void SetWaitVisible(bool value)
        {
            _wait.Visible = value;
        }

        /// <summary>
        /// Same flag mapping as ButtonStrip: one entry per set flag, and an empty list when none is
        /// set.
        /// </summary>
        private List<ToolStripButton> Select(Buttons buttons)
        {
            List<ToolStripButton> selected = new List<ToolStripButton>();
            if ((buttons & Buttons.Back) == Buttons.Back) selected.Add(_back);
            if ((buttons & Buttons.Next) == Buttons.Next) selected.Add(_next);
            if ((buttons & Buttons.Cancel) == Buttons.Cancel) selected.Add(_cancel);
            return selected;
        }
    }
}
