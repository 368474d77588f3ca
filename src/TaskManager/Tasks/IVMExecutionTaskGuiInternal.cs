using System.Collections.Generic;
using System.Threading;
using BriveTor.ASM.Common.VMWrapper;

namespace TaskManager.Tasks
{
	/// <summary>
	/// What VMExecutionTask asks of its VM console control: showing the VM, and the actions of the execution
	/// profile that the user triggers by hand (manual control) or that the task triggers itself.
	/// </summary>
	public interface IVMExecutionTaskGuiInternal
	{
		void Configure( VMExecutionTask.Config cfg, string vm_name, IVirtualMachine vm, IVirtualMachineProvider provider );
		void EnableVMRC();
		void DisableVMRC();
		void EnableDebuggingGui();
		void EnableActions( List<VMExecutionProfile.Command> actions );
		void TriggerAction( VMExecutionProfile.Command action );
		VMExecutionProfile.Command NotifyActionComplete( VMExecutionProfile.Command action );
		void SetManualControl( bool value );
		/// <summary>
		/// Auto-reset: each Set releases one waiter and then clears itself, so one signal satisfies
		/// only one wait.
		/// </summary>
		AutoResetEvent ActionTriggeredEvent { get; }
		/// <summary>
		/// Same auto-reset rule: one manual/automatic switch wakes one waiter.
		/// </summary>
		AutoResetEvent ManualAutoChangeEvent { get; }
		VMExecutionProfile.Command LastTriggeredAction { get; }
		bool ManualControl { get; }
	}
}
