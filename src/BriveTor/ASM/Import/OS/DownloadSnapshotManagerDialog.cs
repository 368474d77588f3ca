using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Import.OS
{
    /// <summary>
    /// Tells how an OS snapshot MSI is made, for import with "Import from MSI".
    /// </summary>
    public class DownloadSnapshotManagerDialog : BannerDialog
    {
        public DownloadSnapshotManagerDialog()
        {
            Text = "OS Snapshot Manager";
            ClientSize = new Size(460, 230);

            Label lblInfo = new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(12),
                Text = "An OS image is imported from an OS snapshot MSI. Run the OS Snapshot Manager on a clean installation of the " +
                       "operating system to create the snapshot MSI (with its .xml and _pedumper_output.xml files beside it), then " +
                       "import it here with \"Import from MSI\"."
            };
            Controls.Add(lblInfo);
            // Index 0 makes the label dock last, so Fill takes only the space other docked
            // controls leave instead of lying under them.
            Controls.SetChildIndex(lblInfo, 0);
        }
    }
}
