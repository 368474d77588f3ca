namespace TaskManager.Tasks
{
	/// <summary>
	/// A virtual machine console shown by the import window while a VMExecutionTask runs.
	/// </summary>
	public interface IVMExecutionTaskGui
	{
		/// <summary>
		/// The only member the import window needs from the console.
		/// </summary>
		void Connect();
	}
}
