using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// One task on the import wizard's summary page: its name, what it will do and how long it is expected to take
    /// </summary>
    public class TaskSummaryItem : UserControl
    {
        private readonly Label _title = new Label { AutoSize = false, Dock = DockStyle.Top, Height = 18, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly Label _summary = new Label { AutoSize = false, Dock = DockStyle.Fill };
        private readonly Label _estimatedTime = new Label { AutoSize = false, Dock = DockStyle.Bottom, Height = 18 };
        private TimeSpan _estimated;

        public TaskSummaryItem()
        {
            // 400 by 72 leaves 36 pixels for the summary between the 18-pixel title and estimate
            // rows.
            Size = new Size(400, 72);
            // WinForms docks the last-added control first. The Fill label must be added first so
            // it gets only the space left by the Top and Bottom labels.
            Controls.Add(_summary);
            Controls.Add(_estimatedTime);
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

        public TimeSpan EstimatedTime
        {
            get { return _estimated; }
            set
            {
                _estimated = value;
                // Uses the TimeSpan default format, so 90 seconds shows as "Estimated time:
                // 00:01:30".
                _estimatedTime.Text = string.Format("Estimated time: {0}", value);
            }
        }
    }
}
