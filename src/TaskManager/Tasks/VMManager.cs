/*
 * Holds a base VM, a cloned VM and the provider that links them, and makes the clone undoable on
 * construction so that it can be reverted later. RevertClonedVM asks the provider to restore the
 * clone from the base using the path mappings and keeps the VM it returns. Dispose drops both VM
 * references and disconnects the provider. For a VSWVirtualServer provider it also deletes the
 * clone's configuration folder, ignoring any error along the way.
 */
using System;
using BriveTor.ASM.Common.VMWrapper;
using System.Collections.Specialized;
using System.IO;

namespace TaskManager.Tasks
{
    /// <summary>
    /// Abstraction to hide the VM and concurrency details
    /// for individual tasks.
    /// </summary>
    class VMManager : IDisposable
    {
        private IVirtualMachineProvider _vm_provider;
        private IVirtualMachine _base_vm;
        private IVirtualMachine _cloned_vm;
        private StringDictionary _path_mappings;
        private TimeSpan _vm_action_timeout;

        internal VMManager(IVirtualMachineProvider vm_provider, IVirtualMachine base_vm, IVirtualMachine cloned_vm, StringDictionary path_mappings, TimeSpan vm_action_timeout)
        {
            _vm_provider = vm_provider;
            _base_vm = base_vm;
            _cloned_vm = cloned_vm;
            _path_mappings = path_mappings;
            _vm_action_timeout = vm_action_timeout;

            // Done in the constructor so any later RevertClonedVM call works on an undoable clone.
            ensure_cloned_vm_is_resettable();
        }

        public IVirtualMachineProvider VMProvider
        {
            get
            {
                return _vm_provider;
            }
            set
            {
                _vm_provider = value;
            }
        }
        public IVirtualMachine BaseVM
        {
            get
            {
                return _base_vm;
            }
            set
            {
                _base_vm = value;
            }
        }
        public IVirtualMachine ClonedVM
        {
            get
            {
                return _cloned_vm;
            }
            set
            {
                _cloned_vm = value;
            }
        }

        private void ensure_cloned_vm_is_resettable()
        {
            _cloned_vm.EnsureUndoable();
        }

        #region IDisposable Members

        public void RevertClonedVM()
        {
            // The field takes whatever the provider returns, so ClonedVM refers to the reverted VM
            // afterwards.
            _cloned_vm = _vm_provider.RevertVM(_base_vm, _cloned_vm, _path_mappings);
        }

        public void Dispose()
        {
            try
            {
                // The folder is read before ClonedVM is cleared, because the path is still needed
                // after the reference is gone.
                string path_to_cloned_vm_config = Path.GetDirectoryName(_cloned_vm.ConfigFilePath);

                BaseVM = null;
                ClonedVM = null;

                _vm_provider.Disconnect();

                // If the VM server was a VSW, delete the cloned vm's config directory
                if (_vm_provider is VSWVirtualServer)
                    Directory.Delete(path_to_cloned_vm_config, true);
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
