namespace TaskManager.Tasks
{
	/// <summary>
	/// The install states MsiLocateComponent returns (msi.h INSTALLSTATE_*) for a component found on this machine.
	/// </summary>
	public enum MsiLocateComponentRetVal
	{
		/// <summary>
		/// The numbers are msi.h's own; renumbering them breaks comparisons with the API result.
		/// </summary>
		INSTALLSTATE_LOCAL = 3,
		INSTALLSTATE_SOURCE = 4
	}
}
