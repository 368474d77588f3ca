using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using BriveTor.ASM.BusinessLogic.Service;
using BriveTor.ASM.Common.WebConfig;
using Xunit;

namespace LanroNia.Tests.Server
{
    // The web services as the client meets them: xsp4 serves the web services' web folder (xsp4.sh, on 127.0.0.1 and a
    // free port) and a SOAP call goes through the .asmx to its Admin class. The databases of web.config
    // name SQL Server on this machine, where none runs: a login ends in the server's own database error,
    // wrapped as XMLExceptionWrapper wraps it.
    [Collection("WebServicesBaseUrl")]
    public class WebServicesTests
    {
        [Fact]
        public void LoginReachesAuthoriserAdminAndComesBackAsSoapFaultOfTheDatabaseError()
        {
            // Sent as major, minor, build and revision in the Login body.
            Version version = typeof(Config).Assembly.GetName().Version;
            // a database the server's web.config lists
            var databases = new BriveTor.ASM.Common.DBConfigurations(false);
            databases.Init(LanroNiaDatabasesConfiguration.LoadFromWebConfig(
                WebConfig.LoadWebConfiguration(Path.Combine(FindRoot(), "src", "BriveTor", "ASM", "BusinessLogic", "Service", "web"))));
            // The first database web.config lists; an empty list throws here.
            string database = databases.ConvertToDBConfigs()[0].Identifier;
            string body =
                "<Login xmlns=\"http://asm-services.example/ASM/\"><username>admin</username><password>secret</password>" +
                "<db_identifier>" + database + "</db_identifier><ForceLogOff>true</ForceLogOff>" +
                "<major>" + version.Major + "</major><minor>" + version.Minor + "</minor>" +
                "<build>" + version.Build + "</build><revision>" + version.Revision + "</revision></Login>";

            XmlDocument response = CallService("ASMAuthoriser.asmx", "http://asm-services.example/ASM/Login", body);

            var ns = new XmlNamespaceManager(response.NameTable);
            ns.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlNode fault = response.SelectSingleNode("/soap:Envelope/soap:Body/soap:Fault", ns);
            // A fault, not a result: no SQL Server runs on this machine.
            Assert.NotNull(fault);
            string message = fault.SelectSingleNode("faultstring").InnerText;
            // the server wraps its error for the client's XMLExceptionWrapper.unwrap_and_throw
            Assert.Contains("<WrappedException", message);
            Assert.Contains("SQL Error", message);
        }

        // Starts xsp4.sh on a free port and waits until it listens; the caller kills it (StopServer).
        internal static Process StartServer(out int port)
        {
            string server = Path.Combine(FindRoot(), "src", "BriveTor", "ASM", "BusinessLogic", "Service");
            port = FreePort();
            // The port is only known to be free a moment ago, so xsp4 can lose it to another
            // process before it binds.
            var start = new ProcessStartInfo("bash", "xsp4.sh --port " + port)
            {
                WorkingDirectory = server,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            Process xsp = Process.Start(start);
            // Throws with xsp4's output if it exits, or after 60 s without listening.
            WaitForPort(xsp, port, TimeSpan.FromSeconds(60));
            return xsp;
        }

        internal static void StopServer(Process xsp)
        {
            // Kill throws on a process that has already exited.
            if (!xsp.HasExited)
            {
                xsp.Kill();
            }
            // Waits at most 10 s for the killed process.
            xsp.WaitForExit(10000);
            xsp.Dispose();
        }

        static XmlDocument CallService(string asmx, string action, string body)
        {
            int port;
            Process xsp = StartServer(out port);
            try
            {
                var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + "/" + asmx);
                request.Method = "POST";
                request.ContentType = "text/xml; charset=utf-8";
                // The SOAP 1.1 action goes in quotes.
                request.Headers.Add("SOAPAction", "\"" + action + "\"");
                request.Timeout = 120000;
                byte[] envelope = Encoding.UTF8.GetBytes(
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                    "<soap:Body>" + body + "</soap:Body></soap:Envelope>");
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(envelope, 0, envelope.Length);
                }
                HttpWebResponse response;
                try
                {
                    // A SOAP fault arrives with an error status, so GetResponse throws. The
                    // WebException still carries the response, whose body holds the fault.
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException e) when (e.Response != null)
                {
                    response = (HttpWebResponse)e.Response;
                }
                using (response)
                {
                    // With no resolver, no DTD or external entity is fetched while loading.
                    var document = new XmlDocument { XmlResolver = null };
                    document.Load(response.GetResponseStream());
                    return document;
                }
            }
            finally
            {
                // Each call starts and stops its own xsp4, even when the request fails.
                StopServer(xsp);
            }
        }

        static void WaitForPort(Process xsp, int port, TimeSpan timeout)
        {
            DateTime end = DateTime.UtcNow + timeout;
            while (DateTime.UtcNow < end)
            {
                if (xsp.HasExited)
                {
                    // Output is read only after exit, so a process that died early shows its own
                    // error.
                    throw new InvalidOperationException("xsp4 stopped: " + xsp.StandardError.ReadToEnd() + xsp.StandardOutput.ReadToEnd());
                }
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    // Retries every 250 ms until the port accepts or the deadline passes.
                    Thread.Sleep(250);
                }
            }
            throw new TimeoutException("xsp4 did not listen on port " + port);
        }

        static int FreePort()
        {
            // Port 0 lets the OS choose; the listener is stopped before the port is handed out.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "LanroNia.sln")))
            {
                // BaseDirectory ends with a separator, and GetDirectoryName("a/b/") returns "a/b",
                // so the separator is trimmed first. Without the .sln, the root gives null and the
                // next Path.Combine throws.
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }
    }
}
