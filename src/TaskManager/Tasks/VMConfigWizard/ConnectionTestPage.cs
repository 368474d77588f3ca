using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.LanroNia.VMManagement;

namespace TaskManager.Tasks.VMConfigWizard
{
    /// <summary>
    /// What the wizard's connection pages share (VMwareServerHostPage, VMConnectionPage): an address and a port, each
    /// a label above its text box, and a Test button with its result below them; Next (or Test) runs the page's test in
    /// a TaskForm and goes on only when it succeeded. The page says what it loads, saves, tests and drops.
    /// </summary>
    internal abstract class ConnectionTestPage : System.Windows.Forms.UserControl, IWizardPage
    {
        protected VMConfigWizard _host;
        /// <summary>
        /// _validated means the current fields passed the test, and any edit clears it. _activated
        /// means LoadConfig has run, so later visits keep the user's edits.
        /// </summary>
        private bool _validated;
        private bool _activated;

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.TextBox txtAddress;
        protected System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblTestResult;
        private System.Windows.Forms.ToolTip tooltip;

        protected Config Config
        {
            get { return _host.Config; }
        }

        protected ConnectionTestPage(VMConfigWizard host)
        {
            _host = host;
            this.components = new System.ComponentModel.Container();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.btnTest = new System.Windows.Forms.Button();
            this.lblTestResult = new System.Windows.Forms.Label();
        }

        #region IWizardPage Members
        public bool Activate(bool forward)
        {
            // Every entry into the page needs a fresh test, even when the fields still hold tested
            // values.
            _validated = false;
            lblTestResult.Text = null;

            if (forward)
            {
                // Only entering forward makes a new context; coming back from a later page keeps
                // this one.
                NewContext();
            }

            if (!_activated)
            {
                LoadConfig();
            }
            _activated = true;

            // Sets Test and Next from the fields as loaded.
            ConfigChanged(null, null);

            return true;
        }

        public bool Next()
        {
            // Next runs the test itself when none has passed since the last edit. A failed or
            // cancelled test keeps the wizard on this page.
            if (!_validated) RunTest();
            if (!_validated) return false;

            // Only tested values reach the configuration.
            SaveConfig();

            return true;
        }

        public bool Previous()
        {
            // Going back drops the connection and the result; the next forward entry makes a new
            // context.
            Cleanup();

            return true;
        }

        public void Cleanup()
        {
            _validated = false;
            lblTestResult.Text = null;

            Disconnect();
        }

        public abstract int HelpContext { get; }

        public abstract string Title { get; }

        public abstract string SubTitle { get; }
        #endregion

        // the provider context the page fills, made anew when the page is entered forward
        protected virtual void NewContext()
        {
        }

        // the fields from the configuration, the first time the page shows
        protected abstract void LoadConfig();

        // the fields into the configuration, once the test succeeded
        protected abstract void SaveConfig();

        // drops what the test connected to
        protected abstract void Disconnect();

        // the TaskForm's title, its task labels and the argument its Test gets
        protected abstract string TestTitle { get; }
        protected abstract string[] TestLabels();
        protected abstract object TestArgument(int port);

        // the test itself, in the TaskForm: its steps and labels must be kept in sync
        protected abstract void Test(TaskForm.IFunctionArgs e);

        private void RunTest()
        {
            _validated = false;
            lblTestResult.Text = null;

            int port;
            // A non-numeric port shows an error and leaves _validated false.
            if (!Int32.TryParse(txtPort.Text, out port))
            {
                MessageBox.Show(this, "Please specify the port as a number.", "BriveTor VM Configuration",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Only an OK result from the TaskForm counts as a pass; anything else leaves the
            // result label empty.
            using (TaskForm tf = new TaskForm(TestTitle, TestLabels(), Test, TestArgument(port)))
            {
                tf.OnShowHelp += new TaskForm.ShowHelp(_host.ShowHelp);
                if (tf.ShowDialog(this) == DialogResult.OK)
                {
                    lblTestResult.Text = "Success";
                    lblTestResult.ForeColor = Color.DarkGreen;
                    _validated = true;
                }
            }
        }

        private void ConfigChanged(object sender, EventArgs e)
        {
            _validated = false;

            // Test and the wizard's Next need both fields non-empty. The port is checked as a
            // number only when testing.
            btnTest.Enabled = _host.NextEnabled = !String.IsNullOrEmpty(txtAddress.Text) && !String.IsNullOrEmpty(txtPort.Text);
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            RunTest();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // a label above its text box, at the given height
        protected TextBox AddField(string label, string tip, int top)
        {
            Label caption = new Label();
            caption.AutoSize = true;
            caption.Location = new Point(0, top);
            caption.Text = label;
            TextBox box = new TextBox();
            box.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The box sits 16 below its label, e.g. label at 40, box at 56.
            box.Location = new Point(2, top + 16);
            box.Size = new Size(447, 20);
            // Every edit invalidates the last test.
            box.TextChanged += new System.EventHandler(this.ConfigChanged);
            this.tooltip.SetToolTip(box, tip);
            this.Controls.Add(caption);
            this.Controls.Add(box);
            return box;
        }

        // the Test button and its result below the fields, at the given height; then the page's name and size
        protected void AddTest(string tip, int top, string name)
        {
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.Location = new System.Drawing.Point(375, top);
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.Text = "&Test";
            this.tooltip.SetToolTip(this.btnTest, tip);
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblTestResult
            // 
            this.lblTestResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTestResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // This is 3 lower than the button, so the 16-high text centres near the 23-high button
            // (3+8=11 against 11.5). It ends at 347, left of the button at 375.
            this.lblTestResult.Location = new System.Drawing.Point(0, top + 3);
            this.lblTestResult.Size = new System.Drawing.Size(347, 16);
            this.lblTestResult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // the page
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblTestResult);
            this.Controls.Add(this.btnTest);
            this.Name = name;
            this.Size = new System.Drawing.Size(450, 400);
        }
    }
}
