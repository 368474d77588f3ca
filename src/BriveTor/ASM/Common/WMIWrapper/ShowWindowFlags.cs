namespace BriveTor.ASM.Common.WMIWrapper
{
	/// <summary>
	/// How the window of a process started on a machine is shown: the Win32 ShowWindow values (SW_*),
	/// also under the plain names some callers give them.
	/// </summary>
	public enum ShowWindowFlags
	{
		SW_HIDE = 0,
		SW_SHOWNORMAL = 1,
		/// <summary>
		/// Aliases share values, so ToString of 1 may give either name; a switch can hold only one
		/// case per value.
		/// </summary>
		SW_NORMAL = 1,
		SW_SHOWMINIMIZED = 2,
		SW_SHOWMAXIMIZED = 3,
		SW_MAXIMIZE = 3,
		SW_SHOWNOACTIVATE = 4,
		SW_SHOW = 5,
		SW_MINIMIZE = 6,
		SW_SHOWMINNOACTIVE = 7,
		SW_SHOWNA = 8,
		SW_RESTORE = 9,
		SW_SHOWDEFAULT = 10,
		SW_MAX = 11,
		/// <summary>
		/// These plain names are aliases of SW_ values, not new values.
		/// </summary>
		Hide = SW_HIDE,
		Hidden = SW_HIDE,
		ShowNormal = SW_SHOWNORMAL,
		Maximize = SW_MAXIMIZE,
		Minimize = SW_MINIMIZE
	}
}
