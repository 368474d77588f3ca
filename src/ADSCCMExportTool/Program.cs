using System;
using System.Windows.Forms;

namespace ADSCCMExportTool
{
    static class Program
    {
        /// <summary>
        /// The export tool: collects AD/ConfigMgr data to a file for an indirect import.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must run before any form is created, or it throws.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmADSCCMExportTool());
        }
    }
}
