/*
 * Hosts the configuration wizard as a form, wires it to a ConfigWizardController built from the
 * command-line arguments, and closes the form when the wizard finishes or is cancelled. An
 * Unattended argument switches on automated mode, attaches the parent console and hides the form
 * whenever it is activated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common;
using System.ComponentModel;
using ZenraDex.Classes;
using System.Runtime.InteropServices;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace ZenraDex
{
    public class ConfigWizard :WizardHostWorkFlowForm
    {
        private Dictionary<string, string> _args;
        private IContainer components;

        public ConfigWizard(Dictionary<string, string> args)
        {
            _args = args;
            Init(args);             
        }

        [DllImport("Kernel32.dll")]
        private static extern bool AllocConsole();

        [DllImport("kernel32.dll")]
        static extern bool AttachConsole(int pid);

        [DllImport("kernel32.dll")]
        static extern bool FreeConsole();

        private void Init(Dictionary<string, string> args)
        {           
            this.InitializeComponent();
            // Automated mode is switched on by the presence of the Unattended key, whatever its
            // value.
            this.Automated= args.ContainsKey("Unattended");
            if(this.Automated && Environment.OSVersion.Platform == PlatformID.Win32NT){
                // AttachConsole(-1) attaches to the parent process's console, and its result is
                // ignored.
                AttachConsole(-1);
            }
            ConfigWizardController controller = new ConfigWizardController(this, args);
            this.WizardController = controller;
            this.OnCancelled += wizardCloseOnGUIThread;
            this.OnFinished += wizardCloseOnGUIThread;
        }

        /// <summary>
        /// When a finish or cancel event arrives on a thread other than the UI thread, Close is
        /// marshalled through Invoke.
        /// </summary>
        private void wizardCloseOnGUIThread() {
            if (this.InvokeRequired)
            {
                this.Invoke(new closeForm(this.Close));
                return;
            }
            this.Close();

        }

        private delegate void closeForm();

        private void ConfigWizard_Activated(object sender, EventArgs e)
        {
            // Hides the form on each activation in unattended mode.
            if (_args.ContainsKey("Unattended"))
            {
                this.Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ConfigWizard));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "ConfigWizard";
            this.Activated += new EventHandler(this.ConfigWizard_Activated);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
