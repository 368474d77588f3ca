using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;

namespace ZenraDex.Pages.Controls
{
    /// <summary>
    /// The SQL Server instance, database and SQL login (empty for Windows authentication) of a database configuration.
    /// </summary>
    public class DbAddress : UserControl
    {
        /// <summary>
        /// Sync writes straight into this object, so the caller's configuration changes in place.
        /// </summary>
        private readonly DatabaseConfig _config;
        private readonly TextBox txtServer = new TextBox();
        private readonly TextBox txtDatabase = new TextBox();
        private readonly TextBox txtUser = new TextBox();
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };

        public DbAddress(DatabaseConfig config)
        {
            _config = config;

            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow(layout, 0, "Server instance:", txtServer, config.ServerInstance);
            AddRow(layout, 1, "Database:", txtDatabase, config.ASMDatabase);
            AddRow(layout, 2, "SQL user:", txtUser, config.SQLUser);
            AddRow(layout, 3, "SQL password:", txtPassword, config.SQLPassword);

            Controls.Add(layout);
            Size = new System.Drawing.Size(340, 120);
        }

        /// <summary>
        /// Puts the label in column 0 and the box, filled with the current value, in column 1 of
        /// the given row.
        /// </summary>
        private static void AddRow(TableLayoutPanel layout, int row, string label, TextBox box, string value)
        {
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            box.Dock = DockStyle.Fill;
            box.Text = value;
            layout.Controls.Add(box, 1, row);
        }

        /// <summary>
        /// Copies the fields into the configuration; throws when the server or the database is empty
        /// </summary>
        public void SyncWithConfig_ThrowsOnEmptyFields()
        {
            // Trimming makes a whitespace-only field count as empty. Both checks come before any
            // copy, so a failure leaves the configuration unchanged.
            if (string.IsNullOrEmpty(txtServer.Text.Trim()) || string.IsNullOrEmpty(txtDatabase.Text.Trim()))
            {
                throw new ArgumentException("Please enter the server instance and the database.");
            }
            _config.ServerInstance = txtServer.Text.Trim();
            _config.ASMDatabase = txtDatabase.Text.Trim();
            _config.SQLUser = txtUser.Text.Trim();
            // The password is copied as typed, spaces included; the other fields are trimmed.
            _config.SQLPassword = txtPassword.Text;
        }
    }
}
