using System.Windows.Forms;
using BriveTor.ASM.Common.Reporting;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// A tab of the report viewer: the browser showing a report, the report and its display name.
    /// </summary>
    public class TabPageEx : TabPage
    {
        public WebBrowser WebBrowser { get; set; }

        public CoreReportData CurrentReport { get; set; }

        public string DisplayName { get; set; }
    }
}
