using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// Asks for the custom reports export file to import, and hands its path on once it exists
    /// </summary>
    public class OpenQueryImportFilename : Form
    {
        public delegate void FilePathOk(string filepath);

        public event FilePathOk OnFilePathOk;

        private readonly TextBox txtFilePath = new TextBox();

        public OpenQueryImportFilename()
        {
            Text = "Import Custom Reports";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 96);

            var lblFilePath = new Label { Text = "Custom reports export file:", Location = new Point(8, 10), Size = new Size(444, 16) };
            txtFilePath.Location = new Point(8, 30);
            txtFilePath.Size = new Size(360, 20);
            var btnBrowse = new Button { Text = "Browse...", Location = new Point(377, 29), Size = new Size(75, 23) };
            btnBrowse.Click += btnBrowse_Click;
            var btnOk = new Button { Text = "OK", Location = new Point(296, 64), Size = new Size(75, 23) };
            btnOk.Click += btnOk_Click;
            var btnCancel = new Button { Text = "Cancel", Location = new Point(377, 64), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { lblFilePath, txtFilePath, btnBrowse, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Opens at whatever the box holds; cancelling leaves the box unchanged.
            using (var dialog = new OpenFileDialog { Filter = "Custom Report exports (*.xml)|*.xml|All files (*.*)|*.*", FileName = txtFilePath.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtFilePath.Text = dialog.FileName;
                }
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The path is trimmed, so spaces around a pasted path don't stop it being found.
            string filepath = txtFilePath.Text.Trim();
            // File.Exists is false for an empty path or a folder, so those get this message too.
            // Only existence is checked here, not what the file holds.
            if (!File.Exists(filepath))
            {
                MessageBox.Show(this, "The file '" + filepath + "' can't be found.", "Import Custom Reports", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // Closed before the path is handed on, matching the other dialogs.
            DialogResult = DialogResult.OK;
            Close();
            if (OnFilePathOk != null)
            {
                OnFilePathOk(filepath);
            }
        }
    }
}
