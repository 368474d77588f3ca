using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZenraDex.Pages.Controls
{
    /// <summary>
    /// The machine and port of a BriveTor License Server, edited into an Address.
    /// </summary>
    public class LicenseServerAddress : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Where a license server listens
        /// </summary>
        public class Address
        {
            public string Machine { get; set; }
            public int Port { get; set; }
        }

        /// <summary>
        /// Sync writes into this object; the caller's address is changed in place.
        /// </summary>
        private readonly Address _address;
        private readonly TextBox txtMachine = new TextBox();
        private readonly TextBox txtPort = new TextBox();

        public event PropertyChangedEventHandler PropertyChanged;

        public LicenseServerAddress(Address address)
        {
            _address = address;

            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.Controls.Add(new Label { Text = "Machine:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(txtMachine, 1, 0);
            layout.Controls.Add(new Label { Text = "Port:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(txtPort, 1, 1);
            txtMachine.Dock = DockStyle.Fill;
            txtPort.Width = 80;
            txtMachine.Text = address.Machine;
            // A port of 0 shows as an empty box, and Sync rejects an empty box until a port is
            // typed.
            txtPort.Text = address.Port == 0 ? string.Empty : address.Port.ToString();
            // The handlers are attached after the initial text is set, so filling the fields
            // raises no PropertyChanged.
            txtMachine.TextChanged += OnFieldChanged;
            txtPort.TextChanged += OnFieldChanged;

            Controls.Add(layout);
            Size = new System.Drawing.Size(320, 64);
        }

        /// <summary>
        /// Copies the fields into the address; throws when the machine is empty or the port no port number
        /// </summary>
        public void SyncWithAddress_ThrowsOnInvalidFields()
        {
            // The machine is checked first, so with both fields wrong the message is about the
            // machine. Nothing is copied unless both are valid.
            int port;
            if (string.IsNullOrEmpty(txtMachine.Text.Trim()))
            {
                throw new ArgumentException("Please enter the machine of the license server.");
            }
            // A value outside int range or with non-digits fails TryParse; "70000" parses but is
            // above 65535 and is rejected.
            if (!int.TryParse(txtPort.Text.Trim(), out port) || port < 1 || port > 65535)
            {
                throw new ArgumentException("Please enter the port of the license server (1 to 65535).");
            }
            _address.Machine = txtMachine.Text.Trim();
            _address.Port = port;
        }

        /// <summary>
        /// Fires on every keystroke, before any validation; the address itself only changes in
        /// Sync.
        /// </summary>
        private void OnFieldChanged(object sender, EventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(sender == txtMachine ? "Machine" : "Port"));
            }
        }
    }
}
