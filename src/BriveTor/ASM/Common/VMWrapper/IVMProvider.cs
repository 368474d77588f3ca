/*
 * Declares the contracts for driving virtual machines. A provider clones, reverts, removes and
 * looks up machines, and waits on tasks. Each machine changes power state, returning an IVMTask
 * handle for the longer operations. A task reports its result, progress and completion and can be
 * waited on or cancelled, and events and waits use the delegate types declared here.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace BriveTor.ASM.Common.VMWrapper
{
    public delegate void VirtualMachineEventHandler( IVirtualMachine vm ) ;
    /// <summary>
    /// Passed to WaitForVMTaskCompletion as an optional argument that defaults to null, so callers
    /// may leave it out.
    /// </summary>
    public delegate bool check_for_cancelled() ;

    public enum VMTaskResult
    {
        Success, Cancelled, Failed
    }

    public interface IVMTask
    {
        VMTaskResult Result { get ; }
        int ID { get ; }
        Exception BuildExceptionIfNotSuccess() ;
        string Description { get ; }
        bool IsComplete { get ; }
        void WaitForCompletion( int timeout ) ;
        int PercentCompleted { get ; }
        bool IsCancelable { get ; }
        void Cancel();
    }

    /// <summary>
    /// Several names below are aliases that share a numeric value with an earlier member, so the
    /// enum has fewer distinct values than names.
    /// </summary>
    public enum VMState
    {
        Invalid,
        TurnedOff,
        Saved,
        TurningOn,
        Restoring,
        Running,
        Paused,
        Saving,
        TurningOff,
        MergingDrives,
        DeleteMachine,
        // VMware Server's passing states, which the providers built here don't report
        Locked,
        Reconfiguring,
        Restarting,
        /// <summary>
        /// Because On and Powerd_On equal Running, a switch may list only one of them, and ToString
        /// on such a value may give any of the aliased names.
        /// </summary>
        On = Running,
        // the VMware wizard pages' names of the states the providers report
        Powerd_On = Running,
        Powering_On = TurningOn,
        Starting = TurningOn,
        Stopping = TurningOff,
        Resuming = Restoring,
        Sleeping = Saving
    }

    public interface IVirtualMachine
    {
        IVMTask Startup() ;
        IVMTask Hibernate() ;
        IVMTask TurnOff() ;
        void Pause() ;
        void Resume() ;

        IVMTask Restart() ;
        IVMTask SaveState(bool save_undo_disks) ;
        void DiscardSavedState() ; 

        VMState State { get ; }

        string ConfigFilePath { get ; }
        string Name { get ; }

        int DisplayHeight { get ; }
        int DisplayWidth { get ; }

        void EnsureUndoable();
    }

    /// <summary>
    /// Internal, so this handler type stays out of the public interfaces, which use
    /// VirtualMachineEventHandler.
    /// </summary>
    internal delegate void VSWVirtualMachineEventHandler( VSWVirtualMachine vm) ;
  

    public interface IVirtualMachineProvider
    {
        void Disconnect() ;

        IVirtualMachine CloneVM( IVirtualMachine origIVM , string newname, string backupPath, TimeSpan stateChangeTimeout, 
            string username , string password , StringDictionary path_mappings , bool clone_hard_drives) ;

        IVirtualMachine RevertVM(IVirtualMachine baseVM, IVirtualMachine clonedVM, StringDictionary path_mappings);

        void RemoveVM( IVirtualMachine vm );
        Dictionary<string, IVirtualMachine> VMCollection { get; }
        IVirtualMachine  GetVM(string vm_identifier) ;
        /// <summary>
        /// The bool result carries the outcome of the wait, and task_failed_error_string is the
        /// text supplied for a failure.
        /// </summary>
        bool WaitForVMTaskCompletion(IVMTask task, string task_failed_error_string, TimeSpan timeout, check_for_cancelled cancelled = null);



    }
}
