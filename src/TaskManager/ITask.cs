using System;

namespace TaskManager
{
	/// <summary>
	/// A task plug-in that the TaskController creates by name and runs on a file (see TaskBase).
	/// </summary>
	public interface ITask
	{
		string name { get; }
		string description { get; }
		/// <summary>
		/// True if this task can be run on the named file.
		/// </summary>
		bool suits_file(string filename);
		void perform();
		void init_perform();
		void perform_post();
		void cancel();
		bool cancelled { get; }
		void signal_successful_cancel();
		TaskParams details { get; set; }
		ITaskController task_controller { get; set; }
		DateTime start_time { get; set; }
		DateTime end_time { get; set; }
	}
}
