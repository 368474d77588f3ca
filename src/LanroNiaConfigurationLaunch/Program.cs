/*
 * Starts a configuration wizard that sits in the launcher's own folder and passes it the
 * launcher's command-line arguments. If ZenraDex.exe exists it is used in place of
 * LanroNiaConfigurationWizard.exe. From OS version 6.0 on, the wizard is started through the
 * shell's runas verb to request elevation.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

namespace LanroNiaConfigurationLaunch
{
    static class Program
    {
        static int GetOSVersion()  {             
            OperatingSystem os = Environment.OSVersion;                 
            // The major version is followed by the minor version padded to two digits, so version
            // 6.1 gives "601", which parses to 601, and version 10.0 gives 1000.
            string retval = os.Version.Major.ToString("0") +                             os.Version.Minor.ToString("00");              
            return Int32.Parse(retval);
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string executableDir = Path.GetDirectoryName(Application.ExecutablePath);

            //Check for configurator
            string configuratorExe = Path.Combine(executableDir, "LanroNiaConfigurationWizard.exe");
            //check rebrand
            string configuratorExeReBrand = Path.Combine(executableDir, "ZenraDex.exe");


            if (File.Exists(configuratorExeReBrand))
            {
                configuratorExe = configuratorExeReBrand;
            }

            if (!File.Exists(configuratorExe))
            {
                MessageBox.Show("The BriveTor configuration wizard executable was not found in " + Path.GetDirectoryName(Application.ExecutablePath) + ". Please make sure the BriveTor configuration launcher resides in the same directory as the configuration wizard.",
                    "Unable to locate application", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                
                return;
            }

            Process configurator = new Process();
            configurator.StartInfo.FileName = configuratorExe;
            // Arguments are joined with single spaces and no quoting, so an argument that contains
            // a space reaches the wizard as several arguments.
            configurator.StartInfo.Arguments = String.Join(" ",args);
            
            if (GetOSVersion() >= 600)
            {
                // The runas verb is honoured only when the process is started through the shell.
                configurator.StartInfo.UseShellExecute = true;
                configurator.StartInfo.Verb = "runas";
            }

            try
            {
                // Other start failures propagate out of Main, and the launcher never waits for the
                // wizard to exit.
                configurator.Start();
            }
            catch (System.ComponentModel.Win32Exception ex) when (ex.NativeErrorCode == 1223)
            {
                //Elevation was declined (ERROR_CANCELLED)
                return;
            }
        }
    }
}
