/*
 * Overrides the provider operations (disconnect, clone, revert, remove, list and look up VMs) so
 * that each one throws a plain System.Exception naming that member. The class holds no state and
 * makes no XenAPI calls, so every call fails the same way whatever its arguments.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.VMWrapper;
using System.Collections.Specialized;
using BriveTor.ASM.Common;
using System.Windows.Forms;
using XenAPI;

namespace XenServerVMPlugin
{
    /// <summary>
    /// The exceptions are of type System.Exception, not NotImplementedException, so only a catch on
    /// Exception will handle them.
    /// </summary>
    public class XenServerProvider : IVirtualMachineProviderBaseImpl
    {
        public override void Disconnect()
        {
            throw new Exception("Disconnect in XenServerProvider not implemented");
        }

        public override IVirtualMachine CloneVM(IVirtualMachine origIVM, string newname, string backupPath, TimeSpan stateChangeTimeout, string username, string password, StringDictionary path_mappings, bool clone_hard_drives)
        {
            throw new Exception("CloneVM in XenServerProvider not implemented");
        }

        public override IVirtualMachine RevertVM(IVirtualMachine baseVM, IVirtualMachine clonedVM, StringDictionary path_mappings)
        {
            throw new Exception("RevertVM in XenServerProvider not implemented");
        }

        public override void RemoveVM(IVirtualMachine vm)
        {
            throw new Exception("RemoveVM in XenServerProvider not implemented");
        }

        /// <summary>
        /// The getter throws, so even reading or enumerating the collection fails.
        /// </summary>
        public override Dictionary<string, IVirtualMachine> VMCollection
        {
            get
            {
                throw new Exception("VMCollection in XenServerProvider not implemented");
            }
        }

        public override IVirtualMachine GetVM(string name)
        {
            throw new Exception("GetVM in XenServerProvider not implemented");
        }
    }
}
