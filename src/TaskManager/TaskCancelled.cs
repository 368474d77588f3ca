using System;
using System.Windows.Forms;

namespace TaskManager
{
	/// <summary>
	/// Thrown by the progress dialog
	/// </summary>
	public class TaskCancelled : System.ApplicationException
	{
		/// <summary>
		/// The message is fixed, so only the exception type tells callers the task was cancelled.
		/// </summary>
		public TaskCancelled() : base("The task was cancelled")
		{}
	}
}
