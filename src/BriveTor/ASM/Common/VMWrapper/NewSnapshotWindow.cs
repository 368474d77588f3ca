using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.VMWrapper
{
    /// <summary>
    /// Asks for the name of a new snapshot of a VM; Take Snapshot hands the name on to the VM provider's snapshot page.
    /// </summary>
    public class NewSnapshotWindow : Form
    {
        public delegate void SnapshotNameProvided(string snapshotname);
        public event SnapshotNameProvided OnSnapshotNameProvided;

        private readonly TextBox txtName;

        public NewSnapshotWindow()
        {
            Text = "Take a new snapshot";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 90);

            Label lblName = new Label { Text = "Name", Location = new Point(12, 15), Size = new Size(60, 20) };
            txtName = new TextBox { Location = new Point(80, 12), Size = new Size(268, 20) };
            Button btnTake = new Button { Text = "Take Snapshot", Location = new Point(162, 55), Size = new Size(100, 23) };
            // With a DialogResult set, Cancel closes a modal dialog without raising the event.
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 55), Size = new Size(75, 23) };
            btnTake.Click += btnTake_Click;

            Controls.AddRange(new Control[] { lblName, txtName, btnTake, btnCancel });
            // Enter runs Take Snapshot and Esc cancels.
            AcceptButton = btnTake;
            CancelButton = btnCancel;
        }

        private void btnTake_Click(object sender, EventArgs e)
        {
            // A name of only spaces counts as empty, and the dialog stays open.
            if (txtName.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Please enter a name for the snapshot.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Set before the event, so a ShowDialog caller sees OK. Close covers a window shown
            // without ShowDialog.
            DialogResult = DialogResult.OK;
            if (OnSnapshotNameProvided != null)
            {
                // Handlers get the trimmed name and run before the window closes.
                OnSnapshotNameProvided(txtName.Text.Trim());
            }
            Close();
        }
    }
}
