namespace TaskManager
{
	/// <summary>
	/// The state of a task, as kept by its Logger.
	/// </summary>
	public enum TaskStatus
	{
		/// <summary>
		/// First member, so it is the enum's default (zero) value.
		/// </summary>
		NONE,
		RUNNING,
		COMPLETE,
		FAILED,
		CANCELLED,
		NEED_INPUT
	}
}
