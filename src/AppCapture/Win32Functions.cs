using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace AppCapture
{
	/// <summary>
	/// The Windows functions the capture uses to start the profile's commands, wait on them (on the process, or on
	/// every process of a job object) and restart the computer.
	/// </summary>
	internal static class Win32Functions
	{
		public const uint HANDLE_FLAG_INHERIT = 0x00000001;
		public const uint STARTF_USESTDHANDLES = 0x00000100;
		/// <summary>
		/// This lets a process be put in a job object before it runs or starts children;
		/// ResumeThread then lets it go.
		/// </summary>
		public const uint CREATE_SUSPENDED = 0x00000004;
		public const uint CREATE_NO_WINDOW = 0x08000000;
		public const uint INFINITE = 0xFFFFFFFF;
		public const uint WAIT_OBJECT_0 = 0x00000000;
		/// <summary>
		/// This is what GetExitCodeProcess reports while the process runs, so a process that exits
		/// with 259 looks still running.
		/// </summary>
		public const int STILL_ACTIVE = 259;

		public enum HandleFlags : uint
		{
			HANDLE_FLAG_INHERIT = 0x00000001
		}

		/// <summary>
		/// Unicode matches CreateProcessW. cb must hold the struct's marshalled size before the
		/// call.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		public struct STARTUPINFO
		{
			public uint cb;
			public string lpReserved;
			public string lpDesktop;
			public string lpTitle;
			public uint dwX;
			public uint dwY;
			public uint dwXSize;
			public uint dwYSize;
			public uint dwXCountChars;
			public uint dwYCountChars;
			public uint dwFillAttribute;
			public uint dwFlags;
			public short wShowWindow;
			public short cbReserved2;
			public IntPtr lpReserved2;
			public IntPtr hStdInput;
			public IntPtr hStdOutput;
			public IntPtr hStdError;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct PROCESS_INFORMATION
		{
			public IntPtr hProcess;
			public IntPtr hThread;
			public uint dwProcessId;
			public uint dwThreadId;
		}

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern bool CreateProcess(string lpApplicationName, StringBuilder lpCommandLine, IntPtr lpProcessAttributes, IntPtr lpThreadAttributes,
			int bInheritHandles, uint dwCreationFlags, IntPtr lpEnvironment, string lpCurrentDirectory, ref STARTUPINFO lpStartupInfo, out PROCESS_INFORMATION lpProcessInformation);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool SetHandleInformation(IntPtr hObject, uint dwMask, uint dwFlags);

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern IntPtr CreateJobObject(IntPtr lpJobAttributes, string lpName);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool AssignProcessToJobObject(IntPtr hJob, IntPtr hProcess);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool QueryInformationJobObject(IntPtr hJob, int JobObjectInfoClass, IntPtr lpJobObjectInfo, uint cbJobObjectInfoLength, ref uint lpReturnLength);

		/// <summary>
		/// Returns the previous suspend count, or -1 on failure.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern int ResumeThread(IntPtr hThread);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool CloseHandle(IntPtr hObject);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool GetExitCodeProcess(IntPtr hProcess, out int lpExitCode);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool TerminateProcess(IntPtr hProcess, uint uExitCode);

		[DllImport("kernel32.dll")]
		public static extern uint SetErrorMode(uint uMode);

		/// <summary>
		/// The name comes back as a device path rather than with a drive letter. A return of 0
		/// means failure.
		/// </summary>
		[DllImport("psapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
		public static extern uint GetProcessImageFileName(IntPtr hProcess, StringBuilder lpImageFileName, int nSize);

		[DllImport("user32.dll", EntryPoint = "ExitWindowsEx", SetLastError = true)]
		public static extern bool ExitWindows(uint uFlags, uint dwReason);

		/// <summary>
		/// The text of the last Windows error of the calling thread
		/// </summary>
		public static string GetWin32ErrorText()
		{
			return new Win32Exception(Marshal.GetLastWin32Error()).Message;
		}
	}
}
