using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Common.WizardFramework.Controls
{
    /// <summary>
    /// The list of a wizard's pages down its left side, the current page in bold.
    /// </summary>
    public class WizardSidePanel : UserControl
    {
        private readonly FlowLayoutPanel _list = new FlowLayoutPanel();

        public WizardSidePanel()
        {
            _list.Dock = DockStyle.Fill;
            _list.FlowDirection = FlowDirection.TopDown;
            _list.WrapContents = false;
            _list.AutoSize = true;
            _list.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_list);
        }

        /// <summary>
        /// Lists the pages, marking the one being switched to.
        /// </summary>
        public void UpdateList(WizardPageBase current, List<WizardPageBase> pages)
        {
            // Layout is suspended so replacing the labels does not re-run layout for each one.
            _list.SuspendLayout();
            _list.Controls.Clear();
            foreach (WizardPageBase page in pages)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Margin = new Padding(0, 3, 0, 3);
                label.Text = page.PageName;
                // The bold entry is chosen by reference equality, so current must be the same
                // instance held in pages. An empty pages list leaves the panel empty.
                label.Font = new Font(Font, page == current ? FontStyle.Bold : FontStyle.Regular);
                _list.Controls.Add(label);
            }
            _list.ResumeLayout();
        }
    }
}
