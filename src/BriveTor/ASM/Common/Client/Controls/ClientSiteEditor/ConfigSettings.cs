using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Client.Controls.ClientSiteEditor
{
    /// <summary>
    /// What the wizard hosting the site pages sets up, and the site's web server: IIS, or LanroNia's own web server
    /// (LanroNiaWebServer.exe beside the program), which the url page starts to ask it for its databases.
    /// </summary>
    public class ConfigSettings
    {
        public enum SetupType
        {
            Client_And_Server,
            Client_Only
        }

        public enum ConfigType
        {
            Standard,
            Integration
        }

        private Process _webServer;

        public SetupType SelectedSetupType { get; set; }

        public ConfigType SelectedConfigType { get; set; }

        public bool UsingAWS { get; set; }

        /// <summary>
        /// Runs LanroNiaWebServer.exe from the program's folder for the site at websitePath; throws
        /// FileNotFoundException if it is missing.
        /// </summary>
        public void StartLanroNiaWebServer(string websitePath, string port)
        {
            string exe = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "LanroNiaWebServer.exe");
            if (!File.Exists(exe))
                throw new FileNotFoundException("The BriveTor Web Server (LanroNiaWebServer.exe) was not found in " + Path.GetDirectoryName(exe), exe);

            // The site path is quoted so spaces survive, and this process's id is passed. The
            // process is kept so StopLanroNiaWebServer can end it.
            _webServer = Process.Start(exe, string.Concat("\"", websitePath, "\" ", port, " / autostart ", Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture), " hidden"));
        }

        public void StopLanroNiaWebServer()
        {
            // Calling this with nothing started, or a second time, does nothing.
            if (_webServer == null)
                return;
            // Kill is skipped if the server already ended.
            if (!_webServer.HasExited)
                _webServer.Kill();
            _webServer.Dispose();
            _webServer = null;
        }
    }
}
