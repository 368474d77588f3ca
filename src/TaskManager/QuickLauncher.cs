using System.Resources;
using System.Windows.Forms;
using System.Security.Permissions;

namespace TaskManager
{
	/// <summary>
	/// Summary description for DummyTask.
	/// </summary>
	internal class DummyTask : TaskBase
	{
		#region T A S K   I N T E R F A C E   F U N C T I O N S

		/// <summary>
		/// Task named "No valid task": it suits no file and performing it does nothing.
		/// </summary>
		internal DummyTask(TaskController task_controller) : base(task_controller)
		{}

		public override string name
		{
			get
			{
				return "No valid task";
			}
		}

		public override string purpose
		{
			get
			{
				return "";
			}
		}

		public override string description
		{
			get
			{
				return "";
			}
		}

		public override bool suits_file(string filename)
		{
			return false;
		}

		/// <summary>
		/// perform the task
		/// show a user interface if necessary, to allow the user to input parameters
		/// </summary>
		/// <params>
		///		none
		/// </params>
		public override void perform()
		{
			// No-op: no user interface is shown and no work is done.
			return;
		}

		#endregion
	}
}
