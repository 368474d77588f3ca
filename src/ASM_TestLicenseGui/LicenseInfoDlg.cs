using System;
using System.Windows.Forms;
using BriveTor.ASM.Licensing.Server;

namespace ASM_TestLicenseGui
{
    /// <summary>
    /// Shows the details of one license (InspectLicenseImpl) in a dialog.
    /// </summary>
    public class LicenseInfoDlg : BriveTor.ASM.Common.Controls.DialogForm
    {
        public LicenseInfoDlg(ILicenseInfo license)
        {
            InspectLicenseImpl i = new InspectLicenseImpl(license);
            i.Dock = DockStyle.Fill;
            this.Text = "Inspect License";
            this.btnCancel.Visible = false;
            // Grows the client area by exactly what the inspector needs beyond panel1, so the
            // margins and buttons around panel1 keep their size.
            this.ClientSize = new System.Drawing.Size(i.Width + this.ClientSize.Width - this.panel1.Width, i.Height + this.ClientSize.Height - this.panel1.Height);
            this.panel1.Controls.Add(i);
            // With Cancel hidden, OK takes its place.
            this.btnOK.Left = this.btnCancel.Left;
        }
    }
}
