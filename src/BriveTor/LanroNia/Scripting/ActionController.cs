using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace BriveTor.LanroNia.Scripting {
	/// <summary>
	/// ExecutionProfileBuilder turns these into ShowWindowFlags. Any other value throws there.
	/// </summary>
	public enum ShowWindowOptions {
		Normal,
		Hidden,
		Maximized,
	}

	/// <summary>
	/// The main interface for the action control facilities provided by LanroNia Scripting
	/// </summary>
	public interface IActionController {
		IGUI GUI { get; }
		ApplicationDetails Application { get; }
		ILogger Log { get; }
		TaskStatusEnum Status { get; set; }
		bool CancelRequested { get; }
		/// <summary>
		/// CaptureImpl calls this after the task reports that it was cancelled.
		/// </summary>
		void AbortOnCancel();
		/// <summary>
		/// CaptureImpl subscribes here to cancel the task it is running.
		/// </summary>
		event CancelRequestedDelegate OnCancelRequested;
	}

	/// <summary>
	/// ProductionManager and Reporting cast the public controller to this interface and throw
	/// ApplicationException when the cast fails.
	/// </summary>
	internal interface IAdvancedController : IActionController {
		string WebServicesToken { get; }
		string WebServicesBaseUrl { get; }
		ILanroNiaFunctions LanroNiaFunctions { get; }
		/// <summary>
		/// Handed to capture tasks as their gui_invoker.
		/// </summary>
		void Invoke(Action<object> fn, object state);
	}

	public interface IAcceptScriptStatus {
		void StatusChanged(TaskStatus status);
	}

	public interface ILanroNiaFunctions {
		void SaveApplicationReport(int app_sid, string outputfilename, string resolution, string module);
		List<TaskManager.Tasks.VMExecutionProfile> GetExecutionProfiles();
		bool IsProductionManagerEnabled();
	}

	public interface IGUI {
		string HeaderText { get; set; }
		int ProgressPercent { get; set; }
		string StatusText { get; set; }
		Control CustomControl { get; set; }
	}

	public interface ILogger {
		void WriteLine(string text);
		void WriteTimestamp(bool localTime);
		void WriteTimestamp();
		void Write(string text);
		void WriteError(string text);
		void WriteWarning(string text);
		Stream BaseStream { get; }
	}

	public delegate void CancelRequestedDelegate();

	/// <summary>
	/// specifies the possible status' that can be returned from a task 
	/// (or returned by an application processing script when it completes)
	/// </summary>
	public enum TaskStatusEnum {
		/// <summary>
		/// the task has not been run
		/// </summary>
		NotRun,
		/// <summary>
		/// the task is running
		/// </summary>
		Running,
		/// <summary>
		/// the task was cancelled
		/// </summary>
		Cancelled,
		/// <summary>
		/// the task failed
		/// </summary>
		Failed,
		/// <summary>
		/// the task completed successfully
		/// </summary>
		Complete,
	}

	/// <summary>
	/// Mapped to WaitTypeEnum by ExecutionProfileBuilder. Any other value throws there.
	/// </summary>
	public enum WaitOptions {
		NoWait,
		WaitOnJob,
		WaitOnProcess,
	}

	public enum ExpandReplaceablesOptions {
		Literal,
		Expand,
	}

	public enum CaptureOutputOptions {
		Capture,
		Ignore,
		/// <summary>
		/// None is the same value as Ignore. Only Capture turns output capture on.
		/// </summary>
		None = Ignore,
	}
}
