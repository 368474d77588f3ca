/*
 * Two IProcess adapters let the wizard's exit-code check treat a raw handle from CreateProcess and
 * a System.Diagnostics.Process alike.
 */
using System;
using TaskManager.Tasks;
using System.Diagnostics;

namespace AppCapture
{
	/* Used to wrap an unmanaged handle. */
	internal class UnmanagedProcess : IProcess
	{
		/// <summary>
		/// Owned process handle, closed once by Dispose or by the finalizer.
		/// </summary>
		IntPtr _handle = IntPtr.Zero;
		bool _disposed = false;

		public UnmanagedProcess(IntPtr handle)
		{
			_handle = handle;
		}

		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				Win32Functions.CloseHandle(_handle);
				_disposed = true;
			}
		}

		~UnmanagedProcess()
		{
			Dispose(false);
		}

		public int ExitCode
		{
			get 
			{
				int exit_code;
				// GetExitCodeProcess reports STILL_ACTIVE for a running process, which the
				// wizard's check treats as not yet finished.
				if (!Win32Functions.GetExitCodeProcess(_handle, out exit_code))
					throw new ApplicationException("Failed to get the exit code for the specified process");
				return exit_code;
			}
		}

		public void Terminate(uint exit_code)
		{
			if (Win32Functions.TerminateProcess(_handle, exit_code) == false)
				throw new ApplicationException("Failed to terminate the process.");
		}
	}

	/* Used to wrap a managed process */
	internal class ManagedProcess : IProcess
	{
		Process _process = null;
		bool _disposed = false;

		public ManagedProcess(Process process)
		{
			_process = process;
		}

		public int ExitCode
		{
			get 
			{
				// Reports STILL_ACTIVE until the process exits, matching what the unmanaged
				// adapter gets from GetExitCodeProcess.
				if (!_process.HasExited)
					return Win32Functions.STILL_ACTIVE;
				return _process.ExitCode;
			}
		}

		public void Terminate(uint exit_code)
		{
			if (Win32Functions.TerminateProcess(_process.Handle, exit_code) == false)
				throw new ApplicationException("Failed to terminate the process.");
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				// The wrapped Process is disposed only on an explicit Dispose, and errors from it
				// are ignored.
				if (disposing)
				{
					try
					{
						_process.Dispose();
					}
					catch
					{
					}
				}
				_disposed = true;
			}
		}

		#endregion
	}
}
