using System.Windows.Forms;

namespace TaskManager
{
	/// <summary>
	/// A task that shows a control of its own while it runs (e.g. a virtual machine console).
	/// </summary>
	public interface ISupportTaskGui
	{
		/// <summary>
		/// The control shown for this task while it runs.
		/// </summary>
		Control Control { get; }
	}
}
