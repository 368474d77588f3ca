using System.Windows.Forms;
using BriveTor.ASM.Common.Reporting;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// A tab of the report viewer: the browser showing a report, the report and its display name,
    /// and a loading notice shown in place of the browser while a report loads.
    /// </summary>
    public class TabPageEx : TabPage
    {
        private Label _progress;

        public WebBrowser WebBrowser { get; set; }

        public CoreReportData CurrentReport { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Shows the loading notice over the browser
        /// </summary>
        public void ShowProgress()
        {
            // The label is made on the first call only and reused after that.
            if (_progress == null)
            {
                _progress = new Label { Text = "Loading...", TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Dock = DockStyle.Fill, BackColor = System.Drawing.SystemColors.Window };
                Controls.Add(_progress);
            }
            _progress.Visible = true;
            // Raises the Fill-docked label above the browser in z-order, so it covers the browser.
            _progress.BringToFront();
        }

        /// <summary>
        /// Shows the browser again, once the report is loaded
        /// </summary>
        public void ShowBrowser()
        {
            // Does nothing if ShowProgress was never called; the label is kept, hidden, for the
            // next load.
            if (_progress != null)
                _progress.Visible = false;
        }
    }
}
