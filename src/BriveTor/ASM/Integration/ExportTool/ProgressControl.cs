using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Integration.ExportTool
{
    /// <summary>
    /// One line of the import wizard's progress page: what is being done (title), how far it is (summary),
    /// and whether it is still working
    /// </summary>
    public class ProgressControl : UserControl
    {
        private readonly Label _title = new Label { AutoSize = false, Dock = DockStyle.Left, Width = 180, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label _summary = new Label { AutoSize = false, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ProgressBar _working = new ProgressBar { Dock = DockStyle.Right, Width = 80, Style = ProgressBarStyle.Marquee, Visible = false };

        public ProgressControl()
        {
            // At 500 wide, the 180 title and 80 bar leave 240 for the summary.
            Size = new Size(500, 24);
            // Add order matters: docking lays out the last added control first, so Fill is added
            // first to get only the leftover space.
            Controls.Add(_summary);
            Controls.Add(_working);
            Controls.Add(_title);
        }

        public string Title
        {
            get { return _title.Text; }
            set { _title.Text = value; }
        }

        public string Summary
        {
            get { return _summary.Text; }
            set { _summary.Text = value; }
        }

        /// <summary>
        /// When hidden, the bar takes no dock space and the summary widens.
        /// </summary>
        public bool Working
        {
            get { return _working.Visible; }
            set { _working.Visible = value; }
        }
    }
}
