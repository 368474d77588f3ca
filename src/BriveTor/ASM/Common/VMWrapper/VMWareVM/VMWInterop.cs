/*
 * Wraps one VIX COM virtual machine handle behind IVirtualMachine, covering power operations,
 * mapping of the power state, and listing, creating and reverting snapshots. Each VIX call either
 * returns a ulong status, which is checked with ErrorIndicatesFailure and turned into a
 * VixCOMError, or returns an IJob that VMTaskWrapper polls. Startup, TurnOff, Restart and
 * SaveState hand that wrapper back for the caller to wait on. Pause, Resume, CreateSnapshot,
 * RevertToSnapshot and DiscardSavedState wait up to ten minutes themselves and throw if the job
 * did not succeed. A snapshot path is the root-first list of names joined with backslashes:
 * EnumerateSnapshots produces such paths and FindSnapshot resolves them by walking the tree
 * depth-first.
 */
using Interop.VixCOM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace BriveTor.ASM.Common.VMWrapper.VMWareVM
{
    /// <summary>
    /// Every member works against the single VM handle given to the constructor, and the library
    /// object is used to test and decode the status values that VIX returns.
    /// </summary>
    public class VMWareVirtualMachine : IVirtualMachine
    {
        #region Handle VM state

        /// <summary>
        /// Plain n-ary tree node used to return the snapshot hierarchy; Children starts as an empty
        /// list, so a leaf has zero children rather than null unless a caller assigns null through
        /// the setter.
        /// </summary>
        public class Tree<T>
        {
            private List<Tree<T>> _children = new List<Tree<T>>();
            public List<Tree<T>> Children
            {
                get { return _children; }
                set { _children = value; }
            }
            private T _value;
            public T Value 
            { 
                get { return _value; }
                set { _value = value; }
            }
        }

        /// <summary>
        /// Returns a tree whose root is labelled "VM: " plus Name and whose descendants mirror the
        /// snapshot hierarchy, and reports the current snapshot's path through the out parameter.
        /// The path is built by climbing from the current snapshot to its topmost ancestor and
        /// prepending each name, so a current snapshot C under B under root A yields "A\B\C", the
        /// same form FindSnapshot accepts. It stays null if the current snapshot can't be fetched
        /// and is empty when the lookup succeeds but gives no snapshot.
        /// </summary>
        public VMWareVirtualMachine.Tree<string> EnumerateSnapshots(out string current_snap_path)
        {
            current_snap_path = null;

            ISnapshot current_snap = null;
            ISnapshot parent_snap = null;
            ulong result = _vm.GetCurrentSnapshot(out current_snap);
            if (!_vixcom.ErrorIndicatesFailure(result))
            {
                current_snap_path = string.Empty;
                while (current_snap != null)
                {
                    string snap_name = GetSnapshotName(current_snap);
                    // Prepending keeps the root first, and the backslash is only added when a
                    // later segment already exists, so the path never ends in a separator.
                    current_snap_path = snap_name + (string.IsNullOrEmpty(current_snap_path) ? ("") : ("\\")) + current_snap_path;
                    result = current_snap.GetParent(ref parent_snap);
                    // Each handle is released once its parent has been fetched, so only the
                    // ancestor currently being walked is held.
                    Marshal.ReleaseComObject(current_snap);
                    current_snap = parent_snap;
                }
            }

            VMWareVirtualMachine.Tree<string> snap_tree = new VMWareVirtualMachine.Tree<string>();
            snap_tree.Value = "VM: " + Name;

            ISnapshot snapshot = null;
            int num_root_snaps = 0;
            // Unlike the current-path lookup above, a failure from here on throws VixCOMError
            // instead of being skipped.
            result = _vm.GetNumRootSnapshots(ref num_root_snaps);
            if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get root snapshot count");
            for (int i = 0; i < num_root_snaps; i++)
            {
                result = _vm.GetRootSnapshot(i, out snapshot);
                if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get root snapshot");

                string name = GetSnapshotName(snapshot);
                Tree<string> child = new Tree<string>();
                child.Value = name;
                snap_tree.Children.Add(child);

                // The subtree is filled recursively before this root handle is released, because
                // the recursion reads the children through it.
                EnumerateSnapshots(snapshot, child);

                if (snapshot != null) Marshal.ReleaseComObject(snapshot);
            }

            return snap_tree;
        }

        /// <summary>
        /// GetProperties hands back an object array with one value per requested property; the
        /// first element is cast to string, so a value of another type would throw
        /// InvalidCastException.
        /// </summary>
        private string GetSnapshotName(ISnapshot snapshot)
        {
            // Get the name of the snapshot
            object name_obj = null;
            ulong result = ((IVixHandle)snapshot).GetProperties(new object[] { 4200 }, ref name_obj);
            if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get root snapshot name");
            object[] name_objs = (object[])name_obj;
            string name = (string)name_objs[0];
            return name;
        }

        /// <summary>
        /// Depth-first: each child is named, attached under snap and fully expanded before its next
        /// sibling, so Children keeps VIX's child index order. A snapshot with zero children ends
        /// the recursion.
        /// </summary>
        private void EnumerateSnapshots(ISnapshot snapshot, VMWareVirtualMachine.Tree<string> snap)
        {
            // Find out the number of children of this snapshot
            int num_children = 0;
            ulong result = snapshot.GetNumChildren(ref num_children);
            if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get child snapshot count");

            // For each child in turn, find its own children and recurse
            ISnapshot child_snapshot = null;
            for (int i = 0; i < num_children; i++)
            {
                // Get child
                result = snapshot.GetChild(i, ref child_snapshot);
                if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get child snapshot");

                string name = GetSnapshotName(child_snapshot);
                Tree<string> child = new Tree<string>();
                child.Value = name;
                snap.Children.Add(child);

                EnumerateSnapshots(child_snapshot, child);

                if (snapshot != null) Marshal.ReleaseComObject(child_snapshot);
            }
        }

        #endregion

        #region Core interface implementation

        /// <summary>
        /// Tests, decodes and reports the ulong status values that VIX calls return, and is passed
        /// on to every VMTaskWrapper.
        /// </summary>
        protected VixLibClass _vixcom = null;
        private IVM2 _vm = null;

        public VMWareVirtualMachine(VixLibClass vixcom, IVM2 vm)
        {
            _vixcom = vixcom;
            _vm = vm;
        }

        /// <summary>
        /// Only issues the power-on job; the caller must wait on the returned task, for example
        /// with WaitForCompletion followed by Result, before treating the VM as running.
        /// </summary>
        public IVMTask Startup()
        {
            IJob job = _vm.PowerOn((int)VixVMPowerOpOptions.VIX_VMPOWEROP_NORMAL, null, null);
            return new VMTaskWrapper(_vixcom, job, "Starting virtual machine");
        }

        public IVMTask Hibernate()
        {
            // Not available through this wrapper; callers get NotSupportedException.
            throw new System.NotSupportedException();
        }

        public IVMTask TurnOff()
        {
            IJob job = _vm.PowerOff((int)VixVMPowerOpOptions.VIX_VMPOWEROP_NORMAL, null);
            return new VMTaskWrapper(_vixcom, job, "Stopping virtual machine");
        }

        /// <summary>
        /// Blocks for up to 10 * 60 * 1000 = 600000 ms (ten minutes). If the job is still running
        /// after that, reading Result throws ApplicationException from VMTaskWrapper, and a job
        /// that finished with a failure throws the VixCOMError built from its error.
        /// </summary>
        public void Pause()
        {
            IJob job = _vm.Pause((int)VixVMPowerOpOptions.VIX_VMPOWEROP_NORMAL, null, null);
            var task = new VMTaskWrapper(_vixcom, job, "Pausing virtual machine");
            task.WaitForCompletion(10 * 60 * 1000);
            if (task.Result != VMTaskResult.Success)
            {
                throw task.BuildExceptionIfNotSuccess();
            }
        }

        public void Resume()
        {
            // Same synchronous wait-and-check pattern as Pause, applied to the unpause job.
            IJob job = _vm.Unpause((int)VixVMPowerOpOptions.VIX_VMPOWEROP_NORMAL, null, null);
            var task = new VMTaskWrapper(_vixcom, job, "Resuming virtual machine");
            task.WaitForCompletion(10 * 60 * 1000);
            if (task.Result != VMTaskResult.Success)
            {
                throw task.BuildExceptionIfNotSuccess();
            }
        }

        public IVMTask Restart()
        {
            IJob job = _vm.Reset((int)VixVMPowerOpOptions.VIX_VMPOWEROP_NORMAL, null);
            return new VMTaskWrapper(_vixcom, job, "Stopping virtual machine");
        }

        /// <summary>
        /// Suspends the VM, which State later reports as Saved; the returned task is not awaited
        /// here.
        /// </summary>
        public IVMTask SaveState(bool save_undo_disks)
        {
            IJob job = _vm.Suspend((int)VixVMPowerOpOptions.VIX_VMPOWEROP_NORMAL, null);
            return new VMTaskWrapper(_vixcom, job, "Stopping virtual machine");
        }

        /// <summary>
        /// Removes whichever snapshot VIX reports as current and then waits for the removal job
        /// with the same ten-minute limit.
        /// </summary>
        public void DiscardSavedState()
        {
            ISnapshot current_snapshot;
            ulong result = _vm.GetCurrentSnapshot(out current_snapshot);
            if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to retrieve the VM's current snapshot");
            IJob job = _vm.RemoveSnapshot(current_snapshot, 0, null);
            var task = new VMTaskWrapper(_vixcom, job, "Discarding the snapshot");
            task.WaitForCompletion(10 * 60 * 1000);
            if (task.Result != VMTaskResult.Success)
            {
                throw task.BuildExceptionIfNotSuccess();
            }
        }

        /// <summary>
        /// Reads the power-state bits afresh on every get. The tools-running bit is tested with a
        /// mask first, so any value carrying it maps to Running whatever other bits are set. After
        /// that the switch needs an exact single value, so any other combination of bits falls to
        /// default and yields Invalid.
        /// </summary>
        public VMState State
        {
            get 
            {
                object cfg_obj = null;
                ulong result = ((IVixHandle)_vm).GetProperties(new int[] { (int)VixPropertyID.VIX_PROPERTY_VM_POWER_STATE }, ref cfg_obj);
                if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to determine the power state of the VM");
                object[] cfg_objs = (object[])cfg_obj;
                int power_state = (int)cfg_objs[0];
                if ((power_state & (int)VixPowerState.VIX_POWERSTATE_TOOLS_RUNNING) != 0)
                {
                    // If the VMWare tools are running then the machine is definitely running
                    return VMState.Running;
                }

                switch (power_state)
                {
                    case (int)VixPowerState.VIX_POWERSTATE_POWERING_OFF:
                        return VMState.TurningOff;
                    case (int)VixPowerState.VIX_POWERSTATE_POWERED_OFF:
                        return VMState.TurnedOff;
                    case (int)VixPowerState.VIX_POWERSTATE_POWERING_ON:
                        return VMState.TurningOn;
                    case (int)VixPowerState.VIX_POWERSTATE_POWERED_ON:
                        return VMState.Running;
                    case (int)VixPowerState.VIX_POWERSTATE_SUSPENDED:
                        return VMState.Saved;
                    case (int)VixPowerState.VIX_POWERSTATE_TOOLS_RUNNING:
                        return VMState.Running;
                    case (int)VixPowerState.VIX_POWERSTATE_RESETTING:
                        return VMState.Running;
                    case (int)VixPowerState.VIX_POWERSTATE_BLOCKED_ON_MSG:
                        return VMState.Paused;
                    case (int)VixPowerState.VIX_POWERSTATE_PAUSED:
                        return VMState.Paused;
                    case (int)VixPowerState.VIX_POWERSTATE_SUSPENDING:
                        return VMState.Saving;
                    case (int)VixPowerState.VIX_POWERSTATE_RESUMING:
                        return VMState.Restoring;
                    default:
                        return VMState.Invalid;
                }
            }
        }

        /// <summary>
        /// Queried from VIX on each access rather than cached; Name and the console launch in
        /// ShowVMConsole both rely on it.
        /// </summary>
        public string ConfigFilePath
        {
            get 
            {
                object cfg_obj = null;
                ulong result = ((IVixHandle)_vm).GetProperties(new int[] { (int)VixPropertyID.VIX_PROPERTY_VM_VMX_PATHNAME }, ref cfg_obj);
                if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to retrieve the configuration file path of the VM");
                object[] cfg_objs = (object[])cfg_obj;
                string path = (string)cfg_objs[0];
                return path;
            }
        }

        /// <summary>
        /// Gives the file name of the .vmx path without its directory or extension, so a path
        /// ending in \Build\win10.vmx gives "win10".
        /// </summary>
        public string Name
        {
            get { return Path.GetFileNameWithoutExtension(ConfigFilePath); }
        }

        public int DisplayHeight
        {
            get { throw new System.NotSupportedException(); }
        }

        public int DisplayWidth
        {
            get { throw new System.NotSupportedException(); }
        }

        public void EnsureUndoable()
        {
        }

        /// <summary>
        /// Pass-through that returns the job untouched, leaving the choice of options and the
        /// waiting to the caller.
        /// </summary>
        internal Interop.VixCOM.IJob CreateSnapshot(string name, string description, int options, IVixHandle property_list, ICallback callback)
        {
            return _vm.CreateSnapshot(name, description, options, property_list, callback);
        }

        public void CreateSnapshot(string name, string description)
        {
            // Always asks VIX to include the VM's memory in the snapshot, then waits for the job
            // with the ten-minute limit.
            IJob job = _vm.CreateSnapshot(name, description, (int)VixSnapshotOpOptions.VIX_SNAPSHOT_INCLUDE_MEMORY, null, null);
            var task = new VMTaskWrapper(_vixcom, job, "Creating snapshot");
            task.WaitForCompletion(10 * 60 * 1000);
            if (task.Result != VMTaskResult.Success)
            {
                throw task.BuildExceptionIfNotSuccess();
            }
        }

        /// <summary>
        /// Takes a root-first path with backslash separators, such as "A\B\C", and throws
        /// ApplicationException when FindSnapshot finds no match. The found handle belongs to this
        /// method, so the finally block releases it whether the revert succeeds, fails or times
        /// out.
        /// </summary>
        public void RevertToSnapshot(string path)
        {
            ISnapshot snap = FindSnapshot(path);
            if (snap == null) throw new System.ApplicationException("No snapshot could be found with path: " + path);
            try
            {
                IJob job = RevertToSnapshot(snap, (int)VixVMPowerOpOptions.VIX_VMPOWEROP_NORMAL, null, null);
                var task = new VMTaskWrapper(_vixcom, job, "Reverting to snapshot");
                task.WaitForCompletion(10 * 60 * 1000);
                if (task.Result != VMTaskResult.Success)
                {
                    throw task.BuildExceptionIfNotSuccess();
                }
            }
            finally
            {
                Marshal.ReleaseComObject(snap);
            }
        }

        /// <summary>
        /// Checks each root in index order: a root matches on its bare name, and otherwise its
        /// subtree is searched with that name as the path prefix. The first match is returned still
        /// referenced, for the caller to release, and each root that did not match is released
        /// before the next is tried. Returns null when nothing matches, including when there are no
        /// roots.
        /// </summary>
        private ISnapshot FindSnapshot(string path)
        {
            // Get the root snapshot tree
            ISnapshot root = null;
            int num_roots = 0;
            ulong result = _vm.GetNumRootSnapshots(ref num_roots);
            if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get root snapshot count");
            for (int i = 0; i < num_roots; i++)
            {
                result = _vm.GetRootSnapshot(i, out root);
                if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get root snapshot");

                // Get the name of the snapshot
                object name_obj = null;
                result = ((IVixHandle)root).GetProperties(new object[] { (int)VixPropertyID.VIX_PROPERTY_SNAPSHOT_DISPLAYNAME }, ref name_obj);
                if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get root snapshot name");
                object[] name_objs = (object[])name_obj;
                string name = (string)name_objs[0];

                if (name == path) return root;

                ISnapshot child = FindSnapshot(path, root, name);
                if (root != null) Marshal.ReleaseComObject(root);
                if (child != null) return child;
            }
            return null;
        }

        /// <summary>
        /// Extends snaphot_path with "\" plus each child's name, so a child B of root A is compared
        /// as "A\B". On a match the child is returned unreleased; otherwise its subtree is searched
        /// and then the child handle is released.
        /// </summary>
        private ISnapshot FindSnapshot(string required_path, ISnapshot snapshot, string snaphot_path)
        {
            // Find out the number of children of this snapshot
            int num_children = 0;
            ulong result = snapshot.GetNumChildren(ref num_children);
            if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get child snapshot count");

            // For each child in turn, find its own children and recurse
            ISnapshot child_snapshot = null;
            for (int i = 0; i < num_children; i++)
            {
                // Get child
                result = snapshot.GetChild(i, ref child_snapshot);
                if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get child snapshot");

                // Get the name of the snapshot
                object name_obj = null;
                result = ((IVixHandle)child_snapshot).GetProperties(new object[] { (int)VixPropertyID.VIX_PROPERTY_SNAPSHOT_DISPLAYNAME }, ref name_obj);
                if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get child snapshot name");
                object[] name_objs = (object[])name_obj;
                string name = (string)name_objs[0];

                // When two siblings give the same path, the one with the lower child index wins,
                // because the search returns on the first equality.
                if ((snaphot_path + "\\" + name) == required_path) return child_snapshot;

                ISnapshot child = FindSnapshot(required_path, child_snapshot, snaphot_path + "\\" + name);
                if (child_snapshot != null) Marshal.ReleaseComObject(child_snapshot);
                if (child != null) return child;
            }
            return null;
        }

        /// <summary>
        /// Reverts to the root snapshot at the given zero-based index; a failing lookup throws
        /// VixCOMError before any job is started.
        /// </summary>
        internal Interop.VixCOM.IJob RevertToSnapshot(int index, int options, Interop.VixCOM.IVixHandle property_list, Interop.VixCOM.ICallback callback)
        {
            // Get the root snapshot
            ISnapshot snapshot;
            ulong result = _vm.GetRootSnapshot(index, out snapshot);
            if (_vixcom.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vixcom, result, "Failed to get root snapshot with index: " + index.ToString());

            // Revert to it
            return _vm.RevertToSnapshot(snapshot, options, property_list, callback);
        }

        internal Interop.VixCOM.IJob RevertToSnapshot(Interop.VixCOM.ISnapshot snapshot, int options, Interop.VixCOM.IVixHandle property_list, Interop.VixCOM.ICallback callback)
        {
            return _vm.RevertToSnapshot(snapshot, options, property_list, callback);
        }

        /// <summary>
        /// Passes the options and callback straight to VIX and returns the delete job without
        /// waiting.
        /// </summary>
        internal Interop.VixCOM.IJob Delete(int options, Interop.VixCOM.ICallback callback)
        {
            return _vm.Delete(options, callback);
        }

        #endregion
    }

    /// <summary>
    /// Adapts a VIX IJob to IVMTask by polling: completion and outcome are read from the job on
    /// every property access and nothing is cached. IDs come from a static counter shared by all
    /// instances, so the first wrapper gets 1.
    /// </summary>
    class VMTaskWrapper : IVMTask
    {
        private static int _base_id = 0;
        private int _id;
        private string _description;
        private IJob _job;

        private VixLibClass _vix_com_server = null;

        public VMTaskWrapper(VixLibClass vix_com_server, IJob job, string description)
        {
            _job = job;
            _id = ++_base_id;
            _description = description;
            _vix_com_server = vix_com_server;
        }

        public string Description
        {
            get { return _description; }
        }

        public int ID
        {
            get { return _id; }
        }

        public bool IsCancelable
        {
            // Always false, and Cancel does nothing, so callers cannot stop a VIX job through this
            // wrapper.
            get { return false; }
        }

        public bool IsComplete
        {
            get
            {
                bool is_complete;
                ulong result = _job.CheckCompletion(out is_complete);
                // A failure to query the job throws VixCOMError rather than reporting the job as
                // incomplete.
                if (_vix_com_server.ErrorIndicatesFailure(result)) throw new Common.VMWrapper.VixCOMError(_vix_com_server, result, "Failed to determine if a VMWare job is complete");
                return is_complete;
            }
        }

        public int PercentCompleted
        {
            // No progress is reported in between: the value is 0 until the job finishes, then 100.
            get { return IsComplete ? 100 : 0; }
        }

        /// <summary>
        /// May only be read after completion; reading it earlier throws ApplicationException. A
        /// failing job status whose decoded error code is 10 is reported as Cancelled, and every
        /// other failing code as Failed.
        /// </summary>
        public VMTaskResult Result
        {
            get 
            {
                if (!IsComplete) throw new System.ApplicationException("Tried to get a VMWare job result while it is still running");

                ulong result = _job.GetError();
                if (_vix_com_server.ErrorIndicatesFailure(result))
                {
                    short code = _vix_com_server.ErrorCode(result);
                    switch (code)
                    {
                        case 10:
                            return VMTaskResult.Cancelled;
                        default:
                            return VMTaskResult.Failed;
                    }
                }
                else
                {
                    return VMTaskResult.Success;
                }
            }
        }

        /// <summary>
        /// Always wraps the job's current error, with the description as a message prefix, even if
        /// the job succeeded; the callers in this document build it only after Result is not
        /// Success.
        /// </summary>
        public Exception BuildExceptionIfNotSuccess()
        {
            return new Common.VMWrapper.VixCOMError(_vix_com_server, _job.GetError(), Description + " Error:");
        }

        public void Cancel()
        {
        }

        /// <summary>
        /// Polls IsComplete every 500 ms until it is true or timeout milliseconds have passed since
        /// the call, then returns without throwing either way, so callers must still check Result.
        /// A timeout of zero or less returns at once without polling.
        /// </summary>
        public void WaitForCompletion(int timeout)
        {
            DateTime end = DateTime.Now;
            while (DateTime.Now < end.AddMilliseconds(timeout))
            {
                if (IsComplete) break;
                System.Threading.Thread.Sleep(500);
            }
        }
    }
}
