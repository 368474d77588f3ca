namespace TaskManager
{
	/// <summary>
	/// Called by a task to clean up after the whole batch (e.g. revert a virtual machine).
	/// </summary>
	public delegate void TaskCleanupFunction();

	/// <summary>
	/// What a task sees of the controller that runs it.
	/// </summary>
	public interface ITaskController
	{
		/// <summary>
		/// Has a setter so a task can give the controller a cleanup step to run after the batch.
		/// </summary>
		TaskCleanupFunction TaskCleanup { get; set; }
		GuiTaskBroker gui { get; }
	}
}
