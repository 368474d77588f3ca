using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using BriveTor.ASM.Common;
using BriveTor.LanroNia.VMManagement;
using Xunit;

namespace LanroNia.Tests.Common
{
    // TaskManager's VMExecutionTask loads a VM provider plug-in from its path and type name and, for a remote VM host,
    // hands it a TCPMessagePassing to the agent there, which answers each message with VMWareWorkstationManagementRemote.
    // There is no VMware here, so the agent's VIX connection fails and its error must come back to the caller; nor is
    // there a vSphere or Hyper-V host, whose providers (plug-ins of their own) must say so as they prepare the VM.
    public class VMProviderPluginTests
    {
        /// <summary>
        /// GetType with true throws if the type is missing, so a wrong type name fails here rather
        /// than as a null cast later.
        /// </summary>
        static object Load(string typeName, string dll = "BriveTor.LanroNia.VMProvider.dll")
        {
            return Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll)).GetType(typeName, true));
        }

        // The agent's side of the wire: a message's length, the message, then the answer the same way.
        static void Serve(TcpListener listener, IHandleMessages agent)
        {
            using (Socket s = listener.AcceptSocket())
            using (var stream = new NetworkStream(s))
            {
                var length = new byte[4];
                // The loop stops once fewer than four length bytes arrive, for example 0 when the
                // plug-in closes the connection.
                while (stream.Read(length, 0, 4) == 4)
                {
                    // Both ends run in this process, so BitConverter uses the same byte order to
                    // write the length and to read it.
                    var msg = new byte[BitConverter.ToInt32(length, 0)];
                    // Read may return fewer bytes than asked for, so it repeats until the whole
                    // message is in.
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
            // Port 0 lets the system pick a free port; the plug-in is given it from LocalEndpoint.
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

                    // No VMware is installed here, so the agent's connection fails; its message
                    // has to reach the provider through the transport.
                    var prepare = Assert.Throws<ApplicationException>(() => provider.PrepareVM(config));
                    Assert.Contains("Failed to connect to VMWare host instance", prepare.Message);

                    // A new token names no prepared VM, so StartVM refuses before it reaches the
                    // agent.
                    var start = Assert.Throws<ApplicationException>(() => provider.StartVM(Guid.NewGuid()));
                    Assert.Equal("No vm was found with the specified token", start.Message);
                }
            }
            finally
            {
                // Stopping the listener also ends an AcceptSocket that no plug-in connected to.
                listener.Stop();
            }
        }

        [Fact]
        public void HostProvidersLoadFromTheirDllsAndPassOnTheHostsRefusal()
        {
            // The user name and password are given through TokenStore.Encrypt; the .example host
            // name never resolves.
            var config = new Dictionary<string, string>
            {
                { "hostname", "vmhost.example" }, { "url", "https://vmhost.example/sdk" }, { "username", TokenStore.Encrypt("capture") }, { "password", TokenStore.Encrypt("secret") },
                { "virtualmachine", "Capture" }, { "snapshot", "Clean" }
            };

            // Each entry is the DLL, the type name and the Name that the provider must report.
            foreach (var plugin in new[] { new[] { "VSphereVMPlugin.dll", "VSphereVMPlugin.VSphereManagement", "vSphere" }, new[] { "HyperVVMPlugin.dll", "HyperVVMPlugin.HyperVManagment", "Hyper-V" } })
            {
                var provider = (IVMManagement)Load(plugin[1], plugin[0]);
                Assert.Equal(plugin[2], provider.Name);
                Assert.True(provider.IsPluginImplementation);

                // Assert.Throws needs exactly Exception, not a subclass; the host's own error is
                // expected as InnerException.
                var prepare = Assert.Throws<Exception>(() => provider.PrepareVM(config));
                Assert.StartsWith("Unable to prepare the virtual machine for use", prepare.Message);
                Assert.NotNull(prepare.InnerException);
            }
        }
    }
}
