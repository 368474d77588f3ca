/*
 * Connects to a VMware Server host through its https SDK address with the server service type 10
 * and looks up VMs by the name keys of the provider's VM collection.
 */
using System;
using Interop.VixCOM;

namespace BriveTor.ASM.Common.VMWrapper.VMWareVM
{
    public class VMWareServer : VMWareProvider
    {
        public VMWareServer(string server, int port,
                            string username, string password, check_for_cancelled cancelled):
            base(string.Format("https://{0}:{1}/sdk", server, port), 
            port, 10, username, password, cancelled)
        {
        }

        public static bool DetectLocal()
        {
            // True only when the registry's core product is "VMware Server".
            return (VMWareProvider.DetectLocal() == 10);
        }

        public override IVirtualMachine GetVM(string vm_identifier)
        {
            IVirtualMachine ret;
            // Enumerates every registered VM on each call; keys are file names without extension,
            // with a number added for duplicates.
            if (!VMCollection.TryGetValue(vm_identifier, out ret))
            {
                throw new ApplicationException("Failed to find the base virtual machine: " + vm_identifier);
            }
            return ret;
        }
    }
}
