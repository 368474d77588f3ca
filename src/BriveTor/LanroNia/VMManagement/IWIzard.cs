/*
 * Host services that wizard pages call: the config dictionary that IVMManagement.PrepareVM takes,
 * the state of the navigation buttons, console display and help, and programmatic Next/Back.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace BriveTor.LanroNia.VMManagement {
    public interface IWizard {
        //configuration info to pass to the Driver
        Dictionary<string,string> VMConfig { get; }

        //UI stuff
        bool NextEnabled { get; set; }
        bool BackEnabled { get; set; }
        bool CancelEnabled { get; set; }
        

        void ShowVMConsole(IVMManagement provider,object vm_token);
        void CloseVMConsole();
        void ShowHelp();

        /// <summary>
        /// Remote connection settings (address, port, identifier) and an opaque provider context,
        /// kept on the host so that pages can share them.
        /// </summary>
        bool UseRemoting { get; set; }
        string VMIdentifier { get; set; }
        string RemotingAddress { get; set; }
        int RemotingPort { get; set; }
        object ProviderContext { get; set; }

        void PerformNext();
        void PerformBack();
    }
}
