using System;
using System.Configuration;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using BriveTor.ASM.Licensing.Client;

namespace BriveTor.ASM.Licensing.Server
{
    /// <summary>
    /// The license server: serves LicenseServer_Implementation over .NET Remoting at tcp://(this machine):(port)/ASM_LicenseServer.soap,
    /// where port is the LicenseServerPort setting (default 8079).
    /// </summary>
    public static class Program
    {
        public const string ObjectUri = "ASM_LicenseServer.soap";

        /// <summary>
        /// Reads the port, starts remoting, then blocks the main thread forever; the process ends
        /// only when it is stopped from outside.
        /// </summary>
        static void Main()
        {
            int port;
            // A missing or non-integer LicenseServerPort falls back to the client's default port,
            // so both sides agree without configuration.
            if (!int.TryParse(ConfigurationManager.AppSettings["LicenseServerPort"], out port))
            {
                port = LicenseClient.DefaultPort;
            }

            Start(port);
            Console.WriteLine("BriveTor License Server: serving {0} on TCP port {1}.", ObjectUri, port);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(int port)
        {
            ChannelServices.RegisterChannel(new TcpChannel(port), false);
            // Singleton: one shared instance serves every client. The type lookup throws at
            // startup if the named type or assembly cannot be loaded.
            RemotingConfiguration.RegisterWellKnownServiceType(
                Type.GetType("BriveTor.ASM.Licensing.Server.LicenseServer_Implementation, LanroNia", true),
                ObjectUri,
                WellKnownObjectMode.Singleton);
        }
    }
}
