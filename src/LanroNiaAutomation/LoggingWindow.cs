using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanroNiaAutomation
{
    /// <summary>
    /// The automation's progress: each event it logs, a line each.
    /// </summary>
    internal class LoggingWindow : Form
    {
        private TextBox txtOutput;

        public LoggingWindow()
        {
            InitializeComponent();
        }

        public void AppendToOutput(string text)
        {
            // Status lines can arrive off the UI thread; BeginInvoke queues the append there and
            // returns without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(AppendToOutput), text);
                return;
            }
            txtOutput.AppendText(text + Environment.NewLine);
        }

        private void InitializeComponent()
        {
            this.txtOutput = new TextBox();
            this.SuspendLayout();
            // 
            // txtOutput
            // 
            this.txtOutput.Dock = DockStyle.Fill;
            this.txtOutput.Multiline = true;
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.ReadOnly = true;
            this.txtOutput.ScrollBars = ScrollBars.Both;
            this.txtOutput.WordWrap = false;
            // 
            // LoggingWindow
            // 
            this.ClientSize = new Size(640, 360);
            this.Controls.Add(this.txtOutput);
            this.Name = "LoggingWindow";
            this.Text = "BriveTor Automation";
            this.ResumeLayout(false);
        }
    }
}
