/*
 * Builds a Remote Desktop connection file from an embedded template and checks whether a host
 * accepts TCP connections on port 3389. BuildRDPFile adds the address and desktop size to the
 * template, writes the result to one fixed temp path and returns that path, so each call
 * overwrites the previous file. TestRDPConnectivity reports whether a socket connect succeeds, and
 * the nested event-args class and enum carry an attempt's outcome.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using BriveTor.ASM.Common.VMWrapper.Properties;
using System.Net.Sockets;

namespace BriveTor.ASM.Common.VMWrapper.RDP
{
    public class Connection
    {
        public static string BuildRDPFile(string address, string width, string height)
        {
            StringBuilder rdpcontents = new StringBuilder();
            // The CRLF after the template makes the address setting start on its own line.
            rdpcontents.AppendFormat("{0}{1}", Resources.RDPTemplate, "\r\n");
            rdpcontents.AppendLine(string.Format("full address:s:{0}", address));
            // Both values must be non-empty to be used; width "1280" with height "" falls back to
            // 1024x768. Values are inserted as text without checking.
            if (!string.IsNullOrEmpty(width) && !string.IsNullOrEmpty(height))
            {
                rdpcontents.AppendLine(string.Format("desktopwidth:i:{0}", width));
                rdpcontents.AppendLine(string.Format("desktopheight:i:{0}", height));
            }
            else
            {
                rdpcontents.AppendLine(string.Format("desktopwidth:i:{0}", "1024"));
                rdpcontents.AppendLine(string.Format("desktopheight:i:{0}", "768"));
            }
            //write it to a temp file
            string rdpfilepath = Path.Combine(Path.GetTempPath(), "BriveTor-Install-Capture.rdp");
            // Encoding.Unicode writes UTF-16 little-endian with a byte order mark.
            File.WriteAllText(rdpfilepath, rdpcontents.ToString(), Encoding.Unicode);
            return rdpfilepath;
        }

        public class RDPConnectionEventArgs
        {
            public RDPConnectionAttemptResult Result;
            public string HostNameorIPAddress;
            public Exception Exception;
            public RDPConnectionEventArgs(RDPConnectionAttemptResult result, string hostNameOrIPAddress, Exception exception)
            {
                this.Result = result;
                this.HostNameorIPAddress = hostNameOrIPAddress;
                this.Exception = exception;
            }
        }

        public enum RDPConnectionAttemptResult
        {
            Successful, Failed, Cancelled
        }

        /// <summary>
        /// This method tests that worker RDP connection is successful or not
        /// </summary>
        /// <param name="hostnameoripaddress">hostname or ip address of the target RDP server</param>
        /// <returns>true or false</returns>
        public static bool TestRDPConnectivity(string hostnameoripaddress)
        {
            bool isConnected = false;
            // The socket is IPv4 only.
            using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                try
                {
                    // Connect blocks until it connects or fails; any exception, including a name
                    // that does not resolve, gives false.
                    socket.Connect(hostnameoripaddress, 3389);
                    isConnected = socket.Connected;
                }
                catch
                {
                    //socket failed to connect, report it.
                    isConnected = false;
                }
            }
            return isConnected;
        }


    }
}
