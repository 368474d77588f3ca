using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;

namespace BriveTor.ASM.Common.VMWrapper
{
    /// <summary>
    /// The first page a VM provider plug-in gives the VM configuration wizard: the host and the user name and password
    /// (kept encrypted, as TokenStore does) that its later pages connect with. Test, and Next until a test has passed,
    /// log on to the host through the provider (TestLogon); the page stays while the logon fails.
    /// </summary>
    public abstract class HostDetailsPageBase : UserControl, IWizardPage
    {
        protected readonly IWizard _host;
        private readonly TextBox txtHostname;
        private readonly TextBox txtUsername;
        private readonly TextBox txtPassword;
        private readonly Label lblResult;
        private readonly string _successText;
        /// <summary>
        /// True only while the last test passed and no field has changed since; Next skips testing
        /// while it holds.
        /// </summary>
        private bool _tested;

        protected HostDetailsPageBase(IWizard host, string hostnameLabel, string usernameLabel, string passwordLabel, string testLabel, string successLabel)
        {
            _host = host;
            _successText = successLabel;

            txtHostname = new TextBox { Location = new Point(260, 20), Size = new Size(250, 20) };
            txtUsername = new TextBox { Location = new Point(260, 50), Size = new Size(250, 20) };
            txtPassword = new TextBox { Location = new Point(260, 80), Size = new Size(250, 20), UseSystemPasswordChar = true };
            Button btnTest = new Button { Text = testLabel, Location = new Point(260, 115), Size = new Size(75, 23) };
            // Hidden until a test has run.
            lblResult = new Label { Text = successLabel, ForeColor = Color.Green, Location = new Point(350, 120), Size = new Size(300, 60), Visible = false };
            btnTest.Click += delegate { RunTest(); };
            foreach (TextBox box in new[] { txtHostname, txtUsername, txtPassword })
            {
                // Any edit voids a passed test and hides its result, so Next tests again.
                box.TextChanged += delegate { _tested = false; lblResult.Visible = false; };
            }

            Controls.AddRange(new Control[]
            {
                new Label { Text = hostnameLabel, Location = new Point(20, 23), Size = new Size(235, 20) }, txtHostname,
                new Label { Text = usernameLabel, Location = new Point(20, 53), Size = new Size(235, 20) }, txtUsername,
                new Label { Text = passwordLabel, Location = new Point(20, 83), Size = new Size(235, 20) }, txtPassword,
                btnTest, lblResult
            });
            Size = new Size(600, 300);
        }

        /// <summary>
        /// Logs on to the host named in the configuration (hostname, username, password); the error, or an empty string.
        /// </summary>
        protected abstract string TestLogon(Dictionary<string, string> config);

        /// <summary>
        /// Writes the fields to the configuration first, because TestLogon reads them from there.
        /// Returns true only when the logon passed.
        /// </summary>
        private bool RunTest()
        {
            SaveConfig();
            string error;
            Cursor = Cursors.WaitCursor;
            try
            {
                error = TestLogon(_host.VMConfig);
            }
            catch (Exception ex)
            {
                // An exception from the provider counts as a failed test, with its message shown.
                error = ex.Message;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // A null or empty error means the logon passed.
            _tested = string.IsNullOrEmpty(error);
            lblResult.ForeColor = _tested ? Color.Green : Color.Red;
            lblResult.Text = _tested ? _successText : error;
            lblResult.Visible = true;
            if (!_tested)
            {
                MessageBox.Show(this, error, Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return _tested;
        }

        private void SaveConfig()
        {
            // Only the host name is trimmed; the user name and password are encrypted exactly as
            // typed.
            _host.VMConfig["hostname"] = txtHostname.Text.Trim();
            _host.VMConfig["username"] = TokenStore.Encrypt(txtUsername.Text);
            _host.VMConfig["password"] = TokenStore.Encrypt(txtPassword.Text);
        }

        /// <summary>
        /// Refills the fields from the configuration, decrypting the credentials; a missing key
        /// leaves its field as it is. A changed value clears a passed test through the TextChanged
        /// handler.
        /// </summary>
        public bool Activate(bool forward)
        {
            string value;
            if (_host.VMConfig.TryGetValue("hostname", out value))
            {
                txtHostname.Text = value;
            }
            if (_host.VMConfig.TryGetValue("username", out value))
            {
                txtUsername.Text = TokenStore.Decrypt(value);
            }
            if (_host.VMConfig.TryGetValue("password", out value))
            {
                txtPassword.Text = TokenStore.Decrypt(value);
            }
            return true;
        }

        public bool Previous()
        {
            return true;
        }

        public bool Next()
        {
            // Tests only when no test has passed since the last edit; a failed test keeps the
            // wizard on this page.
            return _tested || RunTest();
        }

        public void Cleanup()
        {
        }

        public abstract int HelpContext { get; }
        public abstract string Title { get; }
        public abstract string SubTitle { get; }
    }
}
