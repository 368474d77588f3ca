using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;

namespace ASM_TestLicenseGui
{
    /// <summary>
    /// The license wizard: LicenseConfigControl on a form, starting at the license server page.
    /// Arguments: [database server instance] [database name] (default: localhost ASM).
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment for things like dialogs
        /// and the clipboard.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            DBConfig cfg = new DBConfig();
            // Arguments are positional, so a database name can only be given after a server
            // instance.
            cfg.ServerInstance = args.Length > 0 ? args[0] : "localhost";
            cfg.ASMDatabase = args.Length > 1 ? args[1] : "ASM";

            LicenseConfigControl host = new LicenseConfigControl();
            host.DBConfiguration = new DBConfiguration(cfg);
            host.Dock = DockStyle.Fill;
            // The host's DBConfiguration is set before the first page is built and given the host.
            host.SetCurrentWizardControl(new ManageLicenseServer(host, null));

            Form form = new Form();
            form.Text = "BriveTor License Management";
            form.ClientSize = new System.Drawing.Size(720, 600);
            form.Controls.Add(host);
            Application.Run(form);
        }
    }
}
