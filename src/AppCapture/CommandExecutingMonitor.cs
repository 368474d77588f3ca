using System;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;

namespace AppCapture
{
	/// <summary>
	/// Wizard page for ExecutionProfileModelFullScreen that watches one process or a job object,
	/// and calls MoveNext itself once they are done.
	/// </summary>
	internal class CommandExecutingMonitor
	{
		private BackgroundWorker _worker_thread = new BackgroundWorker ();
		private WaitForCommandWizardControl _control = new WaitForCommandWizardControl ();
		private Process _process;
		private string _header_text;
		private ExecutionProfileModelFullScreen _profile_wizard;
        private ManualResetEvent output_finished;
        private ManualResetEvent error_finished;
        private IntPtr _job_handle;

		public CommandExecutingMonitor (Process process, string header_text, ExecutionProfileModelFullScreen profile_wizard
            ,ManualResetEvent output_finished, ManualResetEvent error_finished)
		{
			_profile_wizard = profile_wizard;
			_process = process;
			_header_text = header_text;

			_worker_thread.WorkerSupportsCancellation = true;
			_worker_thread.RunWorkerCompleted += new RunWorkerCompletedEventHandler (_worker_thread_RunWorkerCompleted);
			_worker_thread.DoWork += new DoWorkEventHandler (_worker_thread_DoWork);
            this.output_finished = output_finished;
            this.error_finished = error_finished;

			// The row is filled before the worker starts, so the list is never empty while it
			// waits.
			ShowProcess (process);
			_worker_thread.RunWorkerAsync ();

			// Bound, so the label follows later changes to this command's Description.
			_control.lblDescription.DataBindings.Add ("Text", _profile_wizard.CurrentCommand, "Description");
		}

        private void ShowProcess(Process process)
        {
            string exeName = "<unknown>";
            const int MAX_TRIES = 10;
            int tries = 0;
            // Up to 10 tries 100 ms apart, about 1 s in all, because the handle or name may not be
            // readable yet. If every try fails, the row shows "<unknown>".
            while (++tries <= MAX_TRIES)
            {
                try
                {
                    //retrieve the name of the exe associated with this process
                    StringBuilder buffer = new StringBuilder(1024);
                    Win32Functions.GetProcessImageFileName(process.Handle, buffer, 1024);
                    // The image name comes back as a device path such as
                    // \Device\HarddiskVolume1\dir\app.exe; only app.exe is kept.
                    exeName = Path.GetFileName(buffer.ToString());
                }
                catch
                {
                    // wait a little longer and retry
                    Thread.Sleep(100);
                    continue;
                }
                //success! moving on.
                break;
            }

            _control.lvProcesses.Items.Add(exeName);

            _control.lvProcesses.Items[0].SubItems.Add(process.Id.ToString());
            _control.lvProcesses.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            _control.lvProcesses.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.HeaderSize);
        }

        public CommandExecutingMonitor(IntPtr job_handle, string header_text, ExecutionProfileModelFullScreen profile_wizard
            , ManualResetEvent output_finished, ManualResetEvent error_finished)
        {
            _profile_wizard = profile_wizard;
            _job_handle = job_handle;
            _header_text = header_text;

            _worker_thread.WorkerSupportsCancellation = true;
            _worker_thread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_thread_RunWorkerCompleted);
            _worker_thread.DoWork += new DoWorkEventHandler(_worker_thread_DoWork);
            this.output_finished = output_finished;
            this.error_finished = error_finished;

            EnumerateJobProcesses();
            _control.tmrJobEnum.Tick += new EventHandler(tmrJobEnum_Tick);
            _control.tmrJobEnum.Start();

            _control.lblDescription.DataBindings.Add("Text", _profile_wizard.CurrentCommand, "Description");
        }

        /// <summary>
        /// Stopped while enumerating so a slow query cannot overlap the next tick. Failures are
        /// swallowed, and polling resumes only while the list has rows, so it ends once the list is
        /// cleared with no rows added.
        /// </summary>
        void tmrJobEnum_Tick(object sender, EventArgs e)
        {
            _control.tmrJobEnum.Stop();
            try
            {
                EnumerateJobProcesses();
            }
            catch
            {
                //we can safely assume that if we have no processes, we failed because they all exited.
            }

            //start the timer if we still have processes.
            if (_control.lvProcesses.Items.Count != 0)
                _control.tmrJobEnum.Start();
        }

        /// <summary>
        /// not ideal. but this will tell us if there are any leftover processes. need a better way to
        /// iterate them. so far i cant get Process.GetProcessBy(int) to read the processes started by other users.
        /// </summary>
        private void EnumerateJobProcesses()
        {
            // The buffer starts with two 4-byte counters followed by pointer-sized ids. On 64-bit,
            // 8 + 511 * 8 = 4096 fills it exactly; on 32-bit, 8 + 511 * 4 = 2052 fits.
            const int BUFFER_SIZE = 4096;
            //room for the two counters plus this many process ids in the buffer
            const int MAX_JOB_PROCESS_COUNT = 511;
            const int JOB_OBJECT_BASIC_PROCESS_ID_LIST = 3;

            //allocate a job processes structure
            IntPtr ptrProcessIds = Marshal.AllocHGlobal(BUFFER_SIZE);
            try
            {
                Marshal.WriteInt32(ptrProcessIds, MAX_JOB_PROCESS_COUNT);
                uint written = 0;

                //query the job object with our process ids
                if (!Win32Functions.QueryInformationJobObject(_job_handle, JOB_OBJECT_BASIC_PROCESS_ID_LIST
                    , ptrProcessIds, (uint)BUFFER_SIZE, ref written))
                {
                    throw new ApplicationException("Failed to enumerate the processes in the job object");
                }

                _control.lvProcesses.Items.Clear();

                //how many processes are in the job?
                int procCount = Marshal.ReadInt32(ptrProcessIds, 4);

                //if its 0, complete the previous command
                if (procCount == 0)
                {
                    // The list was cleared above, so the tick handler will not restart the timer
                    // after this.
                    _profile_wizard.MoveNext();
                    return;
                }

                //march the array of process ids doing stuff with them!
                for (int i = 0; i < procCount; i++)
                {
                    // Ids follow the two counters. Entry 2 on 64-bit is read at 8 + 8 * 2 = 24.
                    IntPtr ptrPid = Marshal.ReadIntPtr(ptrProcessIds, 8 + (IntPtr.Size * i));

                    try
                    {
                        // Processes of other users can refuse access; they still get a row with
                        // their id.
                        ShowProcess(Process.GetProcessById((int)ptrPid));
                    }
                    catch
                    {
                        //this is sad, we may have processes active that we don't have permission to access.
                        _control.lvProcesses.Items.Add(new ListViewItem(new string[] { "<unknown>", ptrPid.ToString() }));
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(ptrProcessIds);
            }
        }

		private void _worker_thread_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e)
		{
            _control.lvProcesses.Items.Clear();
            // RunWorkerCompleted runs on the thread that started the worker, and it also fires
            // after Cancel, so a cancelled wait moves on as well.
            _profile_wizard.MoveNext ();
		}

		private void _worker_thread_DoWork (object sender, DoWorkEventArgs e)
		{
            // A 400 ms poll means a cancel request is noticed within that time.
            while (_process.WaitForExit(400) == false)
            {
                if (_worker_thread.CancellationPending)
                {
                    e.Cancel = true;
                    e.Result = null;
                    return;
                }
            }
            // Runs on a thread-pool thread; WaitAll on several handles is not allowed on an STA
            // thread. After 15 s the page moves on whether or not both streams have finished.
            WaitHandle.WaitAll(new WaitHandle[] { output_finished, error_finished }, 15000, false);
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
			get { return true; }
		}

		public bool EnableNext
		{
			// For a job object _process is null, so Next and Finish stay disabled.
			get { return (_process != null && _process.HasExited); }
		}

		public bool EnableFinish
		{
			get { return (_process != null && _process.HasExited); }
		}

		internal void Cancel ()
		{
			_worker_thread.CancelAsync ();
		}
	}
}
