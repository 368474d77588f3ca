using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BriveTor.ASM.Common.VMWrapper
{
    /// <summary>
    /// Base of the VM providers (VMware, Virtual Server): each provider does the VM work, and they share how
    /// a VM task is waited for.
    /// </summary>
    public abstract class IVirtualMachineProviderBaseImpl : IVirtualMachineProvider
    {
        public abstract void Disconnect();

        public abstract IVirtualMachine CloneVM(IVirtualMachine origIVM, string newname, string backupPath, TimeSpan stateChangeTimeout,
            string username, string password, StringDictionary path_mappings, bool clone_hard_drives);

        public abstract IVirtualMachine RevertVM(IVirtualMachine baseVM, IVirtualMachine clonedVM, StringDictionary path_mappings);

        public abstract void RemoveVM(IVirtualMachine vm);

        public abstract Dictionary<string, IVirtualMachine> VMCollection { get; }

        public abstract IVirtualMachine GetVM(string vm_identifier);

        /// <summary>
        /// Waits for a VM task to finish, a second at a time.
        /// </summary>
        /// <returns>false when cancelled (the task is cancelled too, where it can be)</returns>
        /// <exception cref="ApplicationException">The task failed, or did not finish within the timeout</exception>
        public bool WaitForVMTaskCompletion(IVMTask task, string task_failed_error_string, TimeSpan timeout, check_for_cancelled cancelled = null)
        {
            // The deadline is only checked between waits. A slow WaitForCompletion can therefore
            // run past it by up to one wait.
            DateTime give_up = DateTime.Now + timeout;
            while (!task.IsComplete)
            {
                // Cancellation is checked before the deadline, so a cancel at the deadline returns
                // false rather than throwing.
                if (cancelled != null && cancelled())
                {
                    if (task.IsCancelable)
                    {
                        task.Cancel();
                    }
                    return false;
                }
                if (DateTime.Now > give_up)
                {
                    throw new ApplicationException(string.Format("{0}: the task '{1}' did not finish within {2}", task_failed_error_string, task.Description, timeout));
                }
                // Waiting a second at a time means cancel and timeout are noticed within about a
                // second.
                task.WaitForCompletion(1000);
            }
            // Any result but Success throws, including Cancelled.
            if (task.Result != VMTaskResult.Success)
            {
                throw new ApplicationException(task_failed_error_string, task.BuildExceptionIfNotSuccess());
            }
            return true;
        }
    }
}
