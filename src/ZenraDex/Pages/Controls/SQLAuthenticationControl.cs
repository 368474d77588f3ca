using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZenraDex.Classes;

namespace ZenraDex.Pages.Controls
{
    /// <summary>
    /// How to log on to SQL Server: Windows authentication, or a SQL Server login and its password.
    /// </summary>
    public class SQLAuthenticationControl : UserControl
    {
        /// <summary>
        /// Windows authentication starts checked, matching the DefaultValue of AuthenticationType.
        /// </summary>
        private readonly RadioButton rbWindows = new RadioButton { Text = "Windows authentication", AutoSize = true, Checked = true };
        private readonly RadioButton rbSql = new RadioButton { Text = "SQL Server authentication", AutoSize = true };
        private readonly TextBox txtUsername = new TextBox();
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };

        public SQLAuthenticationControl()
        {
            TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.Controls.Add(rbWindows, 0, 0);
            layout.SetColumnSpan(rbWindows, 2);
            layout.Controls.Add(rbSql, 0, 1);
            layout.SetColumnSpan(rbSql, 2);
            layout.Controls.Add(new Label { Text = "Username:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
            layout.Controls.Add(txtUsername, 1, 2);
            layout.Controls.Add(new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 3);
            layout.Controls.Add(txtPassword, 1, 3);
            txtUsername.Dock = DockStyle.Fill;
            txtPassword.Dock = DockStyle.Fill;
            // Only rbSql is watched: both radios share one parent, so checking either one changes
            // rbSql as well.
            rbSql.CheckedChanged += (sender, e) => UpdateState();
            txtUsername.TextChanged += (sender, e) => UpdateState();

            Controls.Add(layout);
            Size = new System.Drawing.Size(360, 110);
            // Run once so the login boxes start disabled and PassedBasicValidation matches the
            // initial choice.
            UpdateState();
        }

        [DefaultValue(SQLAuthenticationType.WindowsAuthentication)]
        public SQLAuthenticationType AuthenticationType
        {
            get { return rbSql.Checked ? SQLAuthenticationType.SQLServerAuthentication : SQLAuthenticationType.WindowsAuthentication; }
            set
            {
                rbSql.Checked = value == SQLAuthenticationType.SQLServerAuthentication;
                // Unchecking rbSql alone would leave neither radio checked, so rbWindows is set to
                // the opposite.
                rbWindows.Checked = !rbSql.Checked;
            }
        }

        public string Username
        {
            get { return txtUsername.Text; }
            set { txtUsername.Text = value; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
            set { txtPassword.Text = value; }
        }

        /// <summary>
        /// Whether the fields are filled in as the authentication type needs (a username for a SQL Server login)
        /// </summary>
        public bool PassedBasicValidation { get; set; }

        /// <summary>
        /// The login boxes are enabled only for a SQL Server login. Valid is Windows
        /// authentication, or a SQL login with a non-blank username; the password may be empty.
        /// This overwrites any value set from outside on the next radio or username change.
        /// </summary>
        private void UpdateState()
        {
            txtUsername.Enabled = txtPassword.Enabled = rbSql.Checked;
            PassedBasicValidation = !rbSql.Checked || !string.IsNullOrEmpty(txtUsername.Text.Trim());
        }
    }
}
