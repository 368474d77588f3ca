using System.Collections.Generic;
using System.Windows.Forms;

namespace BriveTor.LanroNia.VMManagement {
    /// <summary>
    /// One VM infrastructure provider. The object PrepareVM returns is the token handed back to
    /// every later per-VM call.
    /// </summary>
    public interface IVMManagement {
        string Name { get; }
        string Description { get; }

        /// <summary>
        /// Auto-detect support for this VM infrastructure.
        /// This is run from the localhost.. it needs to detect whether the local machine provides support.
        /// </summary>
        bool DetectLocal();

        //called by the GUI management plugin on all instances
        void Init(ITCPMessageTransport transport);

        /// <summary>
        /// Retrieve the wizard configuration pages, that should be displayed before preparing the VM.
        /// </summary>
        IEnumerable<IWizardPage> GetWizardConfigPages(IWizard host);

        /// <summary>
        /// Retrieve the wizard configuration pages, displayed after the VM preparation and before finishing.
        /// </summary>
        IEnumerable<IWizardPage> GetWizardFinalisePages(IWizard host);

        /// <summary>
        /// Prepare the VM by using the values from the configuration.
        /// This code runs on the GUI side..
        /// 
        /// Returns an object for the driver to uniquely identify this VM during
        /// later calls.
        /// </summary>
        /// <param name="config">The VM configuration values.</param>
        object PrepareVM(Dictionary<string, string> config);

        /// <summary>
        /// Start the VM
        /// This is running in the GUI Instance
        /// </summary>
        void StartVM(object token);

        /// <summary>
        /// Save the current state of the VM.
        /// </summary>
        void SaveVM(object token);

        /// <summary>
        /// Power off the VM
        /// </summary>
        void PowerOffVM(object token);

        /// <summary>
        /// Revert the VM to it's previous point in a time...
        /// </summary>
        void RevertVM(object token);

        //disconnect and cleanup resources
        void Disconnect(object token);
        /// <summary>
        /// Overload without a token, so it has no single VM to act on.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Show the console of the VM...
        /// </summary>
        Control ShowVMConsole(object token, ConsoleDisconnectedFn call_when_console_closes);

        /// <summary>
        /// console_control is the control ShowVMConsole returned for the same token.
        /// </summary>
        void CloseVMConsole(object token,Control console_control);

        bool IsPluginImplementation { get; }

    }
}
