using System;
using System.Runtime.InteropServices;
using Microsoft.VirtualServer.Interop;

namespace BriveTor.ASM.Common.VMWrapper
{
    /// <summary>
    /// A virtual machine of Microsoft Virtual Server, through its COM object.
    /// </summary>
    public class VSWVirtualMachine : IVirtualMachine
    {
        private VMVirtualMachine _vm;

        public VSWVirtualMachine(VMVirtualMachine vm)
        {
            _vm = vm;
        }

        public VMVirtualMachine COMVirtualMachine
        {
            get { return _vm; }
            set { _vm = value; }
        }

        public string Name
        {
            get { return _vm.Name; }
        }

        public string ConfigFilePath
        {
            get { return _vm.File; }
        }

        public string ConfigID
        {
            get { return _vm.ConfigID; }
        }

        public VMState State
        {
            // The cast relies on VMState using the same numbers as the COM state. A number with no
            // VMState member still casts without error.
            get { return (VMState)(int)_vm.State; }
        }

        public int DisplayHeight
        {
            get { return _vm.Display.Height; }
        }

        public int DisplayWidth
        {
            get { return _vm.Display.Width; }
        }

        public IVMTask Startup()
        {
            return new VSWVMTask(_vm.Startup(), "Starting virtual machine");
        }

        public IVMTask Hibernate()
        {
            return new VSWVMTask(_vm.Save(), "Saving the state of the virtual machine");
        }

        public IVMTask TurnOff()
        {
            return new VSWVMTask(_vm.TurnOff(), "Turning off virtual machine");
        }

        public void Pause()
        {
            _vm.Pause();
        }

        public void Resume()
        {
            _vm.Resume();
        }

        public IVMTask Restart()
        {
            return new VSWVMTask(_vm.Reset(), "Restarting virtual machine");
        }

        /// <summary>
        /// Saves the state; the undo disks are kept with it, or discarded.
        /// </summary>
        public IVMTask SaveState(bool save_undo_disks)
        {
            // UndoAction is set before Save so that this save applies the choice. Hibernate saves
            // with whatever UndoAction the VM already has.
            _vm.UndoAction = save_undo_disks ? VMUndoAction.vmUndoAction_Keep : VMUndoAction.vmUndoAction_Discard;
            return new VSWVMTask(_vm.Save(), "Saving the state of the virtual machine");
        }

        public void DiscardSavedState()
        {
            _vm.DiscardSavedState();
        }

        public IVMTask MergeUndoDisks()
        {
            return new VSWVMTask(_vm.MergeUndoDisks(), "Merging the undo disks");
        }

        public void EnsureUndoable()
        {
            // Undoable is only written when it is false, so a VM that is already undoable is left
            // untouched.
            if (!_vm.Undoable)
            {
                _vm.Undoable = true;
            }
        }

        /// <summary>
        /// A Virtual Server task (its Result is the HRESULT of the work).
        /// </summary>
        private class VSWVMTask : IVMTask
        {
            /// <summary>
            /// IDs count up from 1 and are shared by every task of this kind in the process. They
            /// are not kept across runs.
            /// </summary>
            private static int _base_id = 0;
            private readonly VMTask _task;
            private readonly int _id;
            private readonly string _description;

            public VSWVMTask(VMTask task, string description)
            {
                _task = task;
                _id = ++_base_id;
                _description = description;
            }

            public int ID
            {
                get { return _id; }
            }

            public string Description
            {
                get { return _description; }
            }

            public bool IsComplete
            {
                get { return _task.IsComplete; }
            }

            public int PercentCompleted
            {
                get { return _task.PercentCompleted; }
            }

            public bool IsCancelable
            {
                get { return _task.IsCancelable; }
            }

            public VMTaskResult Result
            {
                // Result is an HRESULT. Any negative value is a failure, while zero and positive
                // values (such as 1) count as success.
                get { return _task.Result >= 0 ? VMTaskResult.Success : VMTaskResult.Failed; }
            }

            public void WaitForCompletion(int timeout)
            {
                _task.WaitForCompletion(timeout);
            }

            public void Cancel()
            {
                _task.Cancel();
            }

            /// <summary>
            /// Returns null on success. The caller decides whether to throw.
            /// </summary>
            public Exception BuildExceptionIfNotSuccess()
            {
                if (Result == VMTaskResult.Success)
                {
                    return null;
                }
                // GetExceptionForHR is only used to turn the failing HRESULT into readable text.
                // The exception it builds is never thrown.
                return new VirtualMachineException(string.Format("{0} failed: {1}", _description, Marshal.GetExceptionForHR(_task.Result).Message));
            }
        }
    }
}
