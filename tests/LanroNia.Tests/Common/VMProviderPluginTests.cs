using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using BriveTor.LanroNia.VMManagement;
using Xunit;

namespace LanroNia.Tests.Common
{
    // TaskManager's VMExecutionTask loads a VM provider plug-in from its path and type name and, for a remote VM host,
    // hands it a TCPMessagePassing to the agent there, which answers each message with VMWareWorkstationManagementRemote.
    // There is no VMware here, so the agent's VIX connection fails and its error must come back to the caller.
    public class VMProviderPluginTests
    {
        static readonly string PluginPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BriveTor.LanroNia.VMProvider.dll");

        static object Load(string typeName)
        {
            return Activator.CreateInstance(Assembly.LoadFrom(PluginPath).GetType(typeName, true));
        }

        // The agent's side of the wire: a message's length, the message, then the answer the same way.
        static void Serve(TcpListener listener, IHandleMessages agent)
        {
            using (Socket s = listener.AcceptSocket())
            using (var stream = new NetworkStream(s))
            {
                var length = new byte[4];
                while (stream.Read(length, 0, 4) == 4)
                {
                    var msg = new byte[BitConverter.ToInt32(length, 0)];
                    for (int read = 0; read < msg.Length; )
                    {
                        read += stream.Read(msg, read, msg.Length - read);
                    }
                    byte[] answer = agent.HandleMessage(msg);
                    stream.Write(BitConverter.GetBytes(answer.Length), 0, 4);
                    stream.Write(answer, 0, answer.Length);
                }
            }
        }

        [Fact]
        public void RemoteVMwareWorkstationErrorsComeBackToTheTask()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var agent = (IHandleMessages)Load("BriveTor.LanroNia.VMProvider.VMWareWorkstationManagementRemote");
            // (a listener stopped before the plug-in connects ends the agent too)
            var server = new Thread(() => { try { Serve(listener, agent); } catch (SocketException) { } }) { IsBackground = true };
            server.Start();
            try
            {
                var provider = (IVMManagement)Load("BriveTor.LanroNia.VMProvider.VMWareWorkstationManagement");
                using (var transport = new TCPMessagePassing("localhost", ((IPEndPoint)listener.LocalEndpoint).Port, null))
                {
                    provider.Init(transport);
                    var config = new Dictionary<string, string>
                    {
                        { "Path to VMX file", @"C:\VMs\Capture\Capture.vmx" },
                        { "Snapshot path from root snapshot", "Clean" }
                    };

                    var prepare = Assert.Throws<ApplicationException>(() => provider.PrepareVM(config));
                    Assert.Contains("Failed to connect to VMWare host instance", prepare.Message);

                    var start = Assert.Throws<ApplicationException>(() => provider.StartVM(Guid.NewGuid()));
                    Assert.Equal("No vm was found with the specified token", start.Message);
                }
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
