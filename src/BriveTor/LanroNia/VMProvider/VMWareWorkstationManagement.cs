/*
 * Exposes VMware Workstation virtual machines through the VM-management plugin interface, in one
 * of two modes fixed by Init. With a transport, each call becomes a request message carrying the
 * Guid identifier that PrepareVM got from the remote side. Without a transport, PrepareVM builds a
 * TokenType holding the configuration, a local VMWareWorkstation provider and the VM found from
 * the configured .vmx path, and later calls drive that VM directly. The token from PrepareVM must
 * be passed back unchanged and the mode must not change in between, because each method casts the
 * token to Guid or TokenType depending on whether a transport is set.
 */
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common.VMWrapper.VMWareVM;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using BriveTor.ASM.Common.VMWrapper;
using static BriveTor.LanroNia.VMProvider.VMWareWorkstationManagementRemote;

namespace BriveTor.LanroNia.VMProvider
{
    public class VMWareWorkstationManagement : IVMManagement
    {
        #region Plugin implementation

        /// <summary>
        /// Null until Init is called; whether it is set decides the mode for every method below.
        /// </summary>
        private ITCPMessageTransport _transport = null;

        public void Init(ITCPMessageTransport transport)
        {
            _transport = transport;
        }

        public string Name
        {
            get { return "VMware Workstation"; }
        }

        public string Description
        {
            get { return "Supports virtual machines hosted by VMware Workstation"; }
        }

        /// <summary>
        /// Always false, so local detection is not offered.
        /// </summary>
        public bool DetectLocal()
        {
            return false;
        }

        public IEnumerable<IWizardPage> GetWizardConfigPages(IWizard host)
        {
            return new IWizardPage[] { };
        }

        public IEnumerable<IWizardPage> GetWizardFinalisePages(IWizard host)
        {
            return new IWizardPage[] { };
        }

        /// <summary>
        /// Single funnel for remote requests, where each caller names the reply type it expects,
        /// such as NullResult_Msg for actions that return no data.
        /// </summary>
        private T TransactMessage<T>(object msg)
        {
            return _transport.TransactMessage<T, Error_Msg>(msg);
        }

        #endregion
        #region Private type

        /// <summary>
        /// Local-mode handle returned by PrepareVM. Config is the caller's dictionary reference,
        /// and BaseVMName and SnapshotPath read required keys from it, so a missing key throws
        /// KeyNotFoundException when read.
        /// </summary>
        private class TokenType
        {
            private Dictionary<string, string> _cfg = null;
            private ProcessMonitor _vm_console = null;

            public IVirtualMachine VM { get; set; }
            public VMWareWorkstation Provider { get; set; }
            public ProcessMonitor VmConsole 
            { 
                get { return _vm_console; }
                set { _vm_console = value; }
            }
            public Dictionary<string, string> Config
            {
                get { return _cfg; }
                set { _cfg = value; }
            }
            public string BaseVMName
            {
                get { return _cfg["Path to VMX file"]; }
            }
            public string SnapshotPath
            {
                get { return _cfg["Snapshot path from root snapshot"];  }
            }
            /// <summary>
            /// Defaults to 1200 seconds (20 minutes), and a value such as "300" gives five minutes.
            /// A non-numeric value makes TryParse leave 0, which gives a zero timeout. A null
            /// Config makes the lookup throw, and the catch then keeps the default.
            /// </summary>
            public TimeSpan VMActionTimeout
            {
                get
                {
                    int vm_action_timeout_in_seconds = 1200;
                    try
                    {
                        if (_cfg.ContainsKey("VMActionTimeout")
                            && !string.IsNullOrEmpty(_cfg["VMActionTimeout"]))
                        {
                            int.TryParse(_cfg["VMActionTimeout"], out vm_action_timeout_in_seconds);    
                        }
                    }
                    catch { }

                    return new TimeSpan(0, 0, vm_action_timeout_in_seconds);   
                }
            }
        }

        #endregion
        #region IVM implementation

        /// <summary>
        /// Windows Installer lookup of an installed component's path; pathLength gives the buffer
        /// size in characters on input.
        /// </summary>
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        private static extern uint MsiLocateComponent(string component, StringBuilder path, ref int pathLength);

        /// <summary>
        /// Remote mode returns the Guid assigned by the remote side. Local mode creates a new
        /// provider and resolves the VM at once, so a missing "Path to VMX file" key fails here
        /// rather than at StartVM.
        /// </summary>
        public object PrepareVM(Dictionary<string, string> config)
        {
            if (_transport != null)
            {
                // The configuration dictionary is flattened into NamedValue pairs for the message.
                var prepare_msg = 
                    new PrepareVM_Msg()
                    {
                        Config = config.Select(v => new NamedValue(v.Key, v.Value)).ToArray()
                    };

                return TransactMessage<PrepareVM_Msg.Result>(prepare_msg).VMIdentifier;
            }
            else
            {
                var provider = new VMWareWorkstation(null);

                var token = 
                    new TokenType()
                    {
                        Config = config,
                        Provider = provider
                    };

                token.VM = provider.GetVM(token.BaseVMName);

                return token;
            }
        }

        public void StartVM(object token)
        {
            if (_transport != null)
            {
                var start_msg =
                    new StartVM_Msg()
                    {
                        VMIdentifier = (Guid)token
                    };

                TransactMessage<NullResult_Msg>(start_msg);
            }
            else
            {
                var vm_info = (TokenType)token;
                string vm_name = vm_info.VM.Name;
                {
                    var start_vm_task = vm_info.VM.Startup();
                    // Blocks through the provider until the power-on task ends or VMActionTimeout
                    // elapses, passing a failure message that names the VM.
                    vm_info.Provider.WaitForVMTaskCompletion(start_vm_task, string.Format("Failed to start the virtual machine {0}", vm_name), timeout: vm_info.VMActionTimeout);
                }
            }
        }

        public void RevertVM(object token)
        {
            if (_transport != null)
            {
                var revert_msg =
                    new RevertVM_Msg()
                    {
                        VMIdentifier = (Guid)token
                    };

                TransactMessage<NullResult_Msg>(revert_msg);
            }
            else
            {
                var vm_info = (TokenType)token;
                // The provider does the revert using the configured root-first snapshot path.
                vm_info.Provider.RevertVM(vm_info.VM, vm_info.SnapshotPath);
            }
        }

        public void SaveVM(object token)
        {
            if (_transport != null)
            {
                var save_msg =
                    new SaveVM_Msg()
                    {
                        VMIdentifier = (Guid)token
                    };

                TransactMessage<NullResult_Msg>(save_msg);
            }
            else
            {
                var vm_info = (TokenType)token;
                string vm_name = vm_info.VM.Name;
                {
                    // Suspends the VM rather than powering it off, and waits with the same
                    // configured timeout.
                    var suspend_vm_task = vm_info.VM.SaveState(false);
                    vm_info.Provider.WaitForVMTaskCompletion(suspend_vm_task, string.Format("Failed to suspend the virtual machine {0}", vm_name), timeout: vm_info.VMActionTimeout);
                }
            }
        }

        public void PowerOffVM(object token)
        {
            if (_transport != null)
            {
                var power_off_msg =
                    new PowerOffVM_Msg()
                    {
                        VMIdentifier = (Guid)token
                    };

                TransactMessage<NullResult_Msg>(power_off_msg);
            }
            else
            {
                var vm_info = (TokenType)token;
                string vm_name = vm_info.VM.Name;
                {
                    var turn_off_vm_task = vm_info.VM.TurnOff();
                    vm_info.Provider.WaitForVMTaskCompletion(turn_off_vm_task, string.Format("Failed to turn off the virtual machine {0}", vm_name), timeout: vm_info.VMActionTimeout);
                }
            }
        }

        public void Disconnect(object token)
        {
            if (_transport != null)
            {
                var disconnect_msg =
                    new DisconnectVM_Msg()
                    {
                        VMIdentifier = (Guid)token
                    };

                TransactMessage<NullResult_Msg>(disconnect_msg);
            }
            else
            {
                var vm_info = (TokenType)token;
                // Clearing Provider makes a second Disconnect for the same token do nothing; later
                // StartVM, SaveVM or PowerOffVM calls on this token would reach the null provider.
                if (vm_info.Provider != null)
                {
                    vm_info.Provider.Disconnect();
                    vm_info.Provider = null;
                }
            }
        }

        /// <summary>
        /// Only acts in remote mode, where it asks the remote side to drop the whole connection; in
        /// local mode it does nothing.
        /// </summary>
        public void Disconnect()
        {
            if (_transport != null)
            {
                var disconnect_msg =
                    new Disconnect_Msg()
                    {
                    };

                TransactMessage<NullResult_Msg>(disconnect_msg);
            }
        }

        public Control ShowVMConsole(object token, ConsoleDisconnectedFn call_on_disconnect)
        {
            var command = new Process();

            // Remote mode starts no process; it returns a fixed 867 x 100 white panel with a
            // centred notice instead of a console.
            if (_transport != null)
            {
                try
                {
                    var control = new Control();
                    control.BackColor = Color.White;

                    var label = new Label();
                    label.BackColor = Color.White;
                    label.Text = "VMWare Workstation does not support remote VMRC. It is suggested that you use Remote Desktop Protocol or similar.";
                    label.TextAlign = ContentAlignment.MiddleCenter;
                    label.Dock = DockStyle.Fill;
                    control.Controls.Add(label);

                    control.Width = 867;
                    control.Height = 100;

                    return control;
                }
                catch (Exception x)
                {
                    throw new ApplicationException(string.Format("Failed to start the command: {0} {1}\r\ndue to error: {2}", command.StartInfo.FileName, command.StartInfo.Arguments, x.Message));
                }
            }
            else
            {
                var vm_info = (TokenType)token;

                // Find the full installation path of the vmware console
                int path_length = 1024;
                var path = new StringBuilder(path_length);
                var err_code = MsiLocateComponent("{C7FEDFD4-4A7B-4777-B28A-C7406A14A7B8}", path, ref path_length);
                // Only return values 3 and 4 are taken as found; any other value throws before the
                // path is used.
                if (err_code != 0x00000003 && err_code != 0x00000004)
                {
                    throw new ApplicationException("Cannot locate vmware.exe from it's Windows Installer component code.");
                }
                string install_path = path.ToString();

                try
                {
                    // Launches the executable with -X and the quoted .vmx path only when no
                    // console is tracked, so repeated calls reuse the running process.
                    if (vm_info.VmConsole == null)
                    {
                        command.StartInfo.FileName = install_path;
                        command.StartInfo.Arguments = string.Format(@"-X ""{0}""", vm_info.VM.ConfigFilePath);
                        command.Start();

                        vm_info.VmConsole = new ProcessMonitor(command);
                    }
                }
                catch (Exception x)
                {
                    throw new ApplicationException(string.Format("Failed to start the command: {0} {1}\r\ndue to error: {2}", command.StartInfo.FileName, command.StartInfo.Arguments, x.Message));
                }

                // Each call wraps the tracked process in a new control. The callback clears
                // VmConsole once the console disconnects, so the next call launches a fresh
                // process.
                return vm_info.VmConsole.CreateControl(() =>
                {
                    call_on_disconnect();
                    vm_info.VmConsole = null;
                });
            }
        }

        /// <summary>
        /// Remote mode has nothing to close. Locally the console process is given 10000 ms (ten
        /// seconds) to close and is then forgotten, so a later ShowVMConsole starts a new one.
        /// </summary>
        public void CloseVMConsole(object token, Control control)
        {
            if (_transport != null)
            {
                return;
            }

            var vm_info = (TokenType)token;
            if (vm_info.VmConsole != null)
            {
                vm_info.VmConsole.CloseProcess(new TimeSpan(0, 0, 0, 0, 10000));
                vm_info.VmConsole = null;
            }
        }

        public bool IsPluginImplementation
        {
            get { return true; }
        }

        #endregion
    }
}
