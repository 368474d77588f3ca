using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace AppCapture
{
	/// <summary>
	/// The wizard page shown while a command runs: it waits on the command's process (or on every process of its job
	/// object) and its output, and lets the wizard go on once they have finished.
	/// </summary>
	internal class CommandExecutingPage : IWizardPage
	{
		private BackgroundWorker _worker_thread = new BackgroundWorker();
		private WaitForCommandWizardControl _control = new WaitForCommandWizardControl();
		private Process _process;
		private IntPtr _job_handle;
		private string _header_text;
		private ExecutionProfileWizardModel _profile_wizard;
		private ManualResetEvent _output_finished;
		private ManualResetEvent _error_finished;
		private bool _finished;

		public CommandExecutingPage(Process process, string header_text, ExecutionProfileWizardModel profile_wizard, ManualResetEvent output_finished, ManualResetEvent error_finished)
			: this(header_text, profile_wizard, output_finished, error_finished)
		{
			_process = process;
			// Shows the start file name, not the running image name.
			_control.lvProcesses.Items.Add(new ListViewItem(new[] { process.StartInfo.FileName, process.Id.ToString() }));
			_worker_thread.WorkerSupportsCancellation = true;
			_worker_thread.DoWork += new DoWorkEventHandler(_worker_thread_DoWork);
			// Also fires after Cancel, so a cancelled wait still enables Next.
			_worker_thread.RunWorkerCompleted += delegate { Finished(); };
			_worker_thread.RunWorkerAsync();
		}

		public CommandExecutingPage(IntPtr job_handle, string header_text, ExecutionProfileWizardModel profile_wizard, ManualResetEvent output_finished, ManualResetEvent error_finished)
			: this(header_text, profile_wizard, output_finished, error_finished)
		{
			_job_handle = job_handle;
			_control.tmrJobEnum.Tick += new EventHandler(tmrJobEnum_Tick);
			_control.tmrJobEnum.Start();
		}

		private CommandExecutingPage(string header_text, ExecutionProfileWizardModel profile_wizard, ManualResetEvent output_finished, ManualResetEvent error_finished)
		{
			_header_text = header_text;
			_profile_wizard = profile_wizard;
			_output_finished = output_finished;
			_error_finished = error_finished;
			// Copied once, not bound, so later Description changes are not shown.
			_control.lblDescription.Text = profile_wizard.CurrentCommand.Description;
		}

		private void _worker_thread_DoWork(object sender, DoWorkEventArgs e)
		{
			while (!_process.WaitForExit(400))
			{
				if (_worker_thread.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
			}
			// After 15 s the page finishes whether or not both streams have signalled.
			WaitHandle.WaitAll(new WaitHandle[] { _output_finished, _error_finished }, 15000, false);
		}

		/// <summary>
		/// Counts the processes left in the job; none left means the command has finished
		/// </summary>
		private void tmrJobEnum_Tick(object sender, EventArgs e)
		{
			// The accounting record holds four 8-byte times (32 bytes), then the page-fault and
			// total-process counts, then the active-process count at offset 40. The 64-byte buffer
			// covers the whole record.
			const int JOB_OBJECT_BASIC_ACCOUNTING_INFORMATION = 1;
			const int ACTIVE_PROCESSES_OFFSET = 40;
			IntPtr info = Marshal.AllocHGlobal(64);
			try
			{
				uint written = 0;
				// A failed query counts as still running, and the timer keeps polling.
				if (Win32Functions.QueryInformationJobObject(_job_handle, JOB_OBJECT_BASIC_ACCOUNTING_INFORMATION, info, 64, ref written)
					&& Marshal.ReadInt32(info, ACTIVE_PROCESSES_OFFSET) == 0)
				{
					// Stopped before the blocking waits so Finished runs only once.
					_control.tmrJobEnum.Stop();
					Stopwatch wait_time = Stopwatch.StartNew();
					// Both waits share one 15 s budget on the UI thread. If output takes 10 s, the
					// error stream gets 5 s.
					_output_finished.WaitOne(15000, false);
					_error_finished.WaitOne((int)Math.Max(0, 15000 - wait_time.ElapsedMilliseconds), false);
					Finished();
				}
			}
			finally
			{
				Marshal.FreeHGlobal(info);
			}
		}

		private void Finished()
		{
			_finished = true;
			_control.lvProcesses.Items.Clear();
			_profile_wizard.CallPropertyChanged("EnableNext");
		}

		public string HeaderText
		{
			get { return _header_text; }
		}

		public Control PageControl
		{
			get { return _control; }
		}

		public bool EnablePrevious
		{
			// The user cannot leave while a command is running.
			get { return false; }
		}

		public bool EnableNext
		{
			get { return _finished; }
		}

		public bool EnableFinish
		{
			get { return false; }
		}

		internal void Cancel()
		{
			_control.tmrJobEnum.Stop();
			// Stops whichever mode is active. In the process mode, RunWorkerCompleted still calls
			// Finished.
			_worker_thread.CancelAsync();
		}
	}
}
