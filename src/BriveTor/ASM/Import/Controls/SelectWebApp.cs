using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Import.Controls
{
    /// <summary>
    /// Asks for the web application to capture: its name, its URL and, optionally, the folder holding its source.
    /// </summary>
    internal class SelectWebApp : Form
    {
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtUrl = new TextBox();
        private readonly TextBox txtSourceFolder = new TextBox();
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        /// <summary>
        /// Builds the dialog in code. The three rows sit at tops 15, 45 and 75, 30 px apart, and OK
        /// and Cancel sit below them at 122.
        /// </summary>
        public SelectWebApp()
        {
            Text = "Web application";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 160);

            AddRow("Name", txtName, 15);
            AddRow("URL", txtUrl, 45);
            AddRow("Source folder", txtSourceFolder, 75);
            // The folder box is narrowed from 315 to 270 px so the browse button fits. 135 + 270 =
            // 405, which leaves a 10 px gap before the button at 415, and the button ends at 450
            // like the other boxes.
            txtSourceFolder.Width = 270;
            Button btnBrowse = new Button { Text = "...", Location = new Point(415, 73), Size = new Size(35, 23) };
            btnBrowse.Click += (s, e) =>
            {
                // The browser opens at whatever path is typed. Only OK replaces the box's text.
                var dialog = new FolderBrowserDialog { SelectedPath = txtSourceFolder.Text };
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtSourceFolder.Text = dialog.SelectedPath;
                }
            };
            Button btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(294, 122), Size = new Size(75, 23) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(375, 122), Size = new Size(75, 23) };
            Controls.AddRange(new Control[] { btnBrowse, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The web application entered
        /// </summary>
        public ProcessingFile.WebApplicationData WebApplication
        {
            get
            {
                // Each read builds a new object from the trimmed text, so an empty source folder
                // comes back as an empty string.
                return new ProcessingFile.WebApplicationData { name = txtName.Text.Trim(), url = txtUrl.Text.Trim(), sourceData = txtSourceFolder.Text.Trim() };
            }
        }

        /// <summary>
        /// Shows a web application for editing
        /// </summary>
        public void Initialize(ProcessingFile.WebApplicationData webApplication)
        {
            txtName.Text = webApplication.name;
            txtUrl.Text = webApplication.url;
            txtSourceFolder.Text = webApplication.sourceData;
        }

        private void AddRow(string label, TextBox textBox, int top)
        {
            // The label sits 3 px lower than its text box, and every box starts at x = 135 and is
            // 315 px wide, ending at 450.
            Controls.Add(new Label { Text = label, Location = new Point(12, top + 3), Size = new Size(110, 20) });
            textBox.Location = new Point(135, top);
            textBox.Size = new Size(315, 20);
            Controls.Add(textBox);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Checks run only when closing with OK; Cancel or the close box skip them. Each check
            // clears or sets its own error, so both fields are re-judged on every attempt, and the
            // form stays open while either has an error.
            if (DialogResult == DialogResult.OK)
            {
                errorProvider.SetError(txtName, txtName.Text.Trim().Length == 0 ? "Please enter the name of the web application." : "");
                errorProvider.SetError(txtUrl, UrlHelper.IsValidURL(txtUrl.Text.Trim()) ? "" : "Please enter a valid URL.");
                e.Cancel = errorProvider.GetError(txtName).Length > 0 || errorProvider.GetError(txtUrl).Length > 0;
            }
            base.OnFormClosing(e);
        }
    }
}
