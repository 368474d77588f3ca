// Stand-in for ClientWrapperUI (the self-provisioning client wrapper's UI library, not served by any
// registry): the export dialog of SelfProvEditorCtl. It asks where the exported package goes and,
// for the client, the input path and the results folder; OK hands the three values back.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ClientWrapperUI
{
    public class SelfProvExportForm : Form
    {
        private readonly TextBox txtPackagePath = new TextBox();
        private readonly TextBox txtClientInputPath = new TextBox();
        private readonly TextBox txtResultsFolder = new TextBox();

        public SelfProvExportForm(string packagePath)
        {
            Text = "Export";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(480, 150);
            AddRow(0, "Package:", txtPackagePath);
            AddRow(1, "Client input path:", txtClientInputPath);
            AddRow(2, "Results folder:", txtResultsFolder);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(310, 115) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(395, 115) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            txtPackagePath.Text = packagePath;
        }

        private void AddRow(int row, string caption, TextBox box)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(10, 15 + row * 30), AutoSize = true });
            box.Location = new Point(130, 12 + row * 30);
            box.Width = 340;
            Controls.Add(box);
        }

        public string PackagePath
        {
            get { return txtPackagePath.Text; }
        }

        public string ClientInputPath
        {
            get { return txtClientInputPath.Text; }
            set { txtClientInputPath.Text = value; }
        }

        public string ResultsFolder
        {
            get { return txtResultsFolder.Text; }
            set { txtResultsFolder.Text = value; }
        }
    }
}
