using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WebServices;
using Size = System.Drawing.Size;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Integration
{
    /// <summary>
    /// Chooses the rule module an impact report (of the given report type) is shown for, and shows that report in the report viewer.
    /// </summary>
    public class SelectionDialog : Form
    {
        private readonly ReportType _reportType;
        private readonly ComboBox cbModule;

        public SelectionDialog(ReportType reportType)
        {
            _reportType = reportType;

            Text = "Select a module";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 90);

            cbModule = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Location = new Point(12, 12), Size = new Size(336, 21) };
            // Lists the licensed active modules. DisplayMember shows each module's Name.
            cbModule.Items.AddRange(ModuleFacade.GetLicensedActiveModules(true).Cast<object>().ToArray());
            // The first module is preselected. With none, the list stays empty and ShowReport does
            // nothing.
            if (cbModule.Items.Count > 0)
                cbModule.SelectedIndex = 0;

            // DialogResult on the buttons closes the dialog without click handlers. Enter and Esc
            // map to them through AcceptButton and CancelButton.
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 55), Size = new Size(75, 23) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 55), Size = new Size(75, 23) };

            Controls.Add(cbModule);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Shows the report for the chosen module in the report viewer of the main window
        /// </summary>
        public void ShowReport(ASMParent parent)
        {
            var module = cbModule.SelectedItem as RuleModule;
            if (module == null)
                return;

            // Switches to the viewer first, then requests the report for the chosen module's
            // identifier.
            var viewer = (ReportViewer)parent.GetView(typeof(ReportViewer));
            parent.SwitchView(viewer);
            viewer.GetReport(new CoreReportData(_reportType, module.Identifier), OpenOperation.OPEN);
        }
    }
}
