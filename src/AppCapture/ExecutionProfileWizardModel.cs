/*
 * Drives a wizard that loads a capture manifest and then steps through the commands of the
 * execution profile the manifest names, running each command and recording progress. NextClicked
 * loads the manifest on the welcome page, then calls MoveNextPage. MoveNextPage checks the exit
 * code of any process left by the last command, then either runs the current command or shows a
 * page for the next one, and ends on a completion or error page. _cmd_index, _temp_page and
 * _last_process carry state between clicks, and every status change is written to the manifest's
 * result file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using TaskManager.Tasks;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using BriveTor.ASM.Common.WMIWrapper;
using System.Text.RegularExpressions;

namespace AppCapture
{
	class ExecutionProfileWizardModel : WizardModel
	{
		/// <summary>
		/// Passed to CreateProcess so the child can leave a job this process may already run in,
		/// which lets it be assigned to the new job created in ExecuteCommand.
		/// </summary>
		const uint CREATE_BREAKAWAY_FROM_JOB = 0x01000000;

		/// <summary>
		/// Set from the first entry of the execution profile file in LoadCaptureManifest; while it
		/// is null, EnableNext stays true so the welcome page can be left.
		/// </summary>
		VMExecutionProfile _profile = null;
		CaptureManifest _manifest = null;
		Logger _logger = null;

		IWizardPage _welcome_page = null;
		IWizardPage _current_page = null;
		/// <summary>
		/// Holds the waiting page returned by ExecuteCommand; while it is set, the next
		/// MoveNextPage clears it and advances instead of running the command again.
		/// </summary>
		IWizardPage _temp_page = null;
		/// <summary>
		/// Built from the manifest's completion text and replaced by an error page in HandleError;
		/// EnableFinish compares the current page against it.
		/// </summary>
		IWizardPage _finish_page = null;

		/// <summary>
		/// Process from the last command that asked for exit-code checking; MoveNextPage validates
		/// it before moving on and then clears it.
		/// </summary>
		IProcess _last_process = null;

		/// <summary>
		/// Index into _profile.Commands; -1 means no command has been reached yet, and a value
		/// equal to the count means the finish page is showing.
		/// </summary>
		int _cmd_index = -1;
		/// <summary>
		/// Keeps one page per command, so a command's page is reused and its Execute button handler
		/// is attached only once.
		/// </summary>
		Dictionary<VMExecutionProfile.Command, CommandWizardPage> _pages = new Dictionary<VMExecutionProfile.Command, CommandWizardPage>();

		CaptureResult _result = new CaptureResult();

		public ExecutionProfileWizardModel()
		{
			_welcome_page = new BrowsePage(@"This wizard will guide you through the process of installing and exercising an application. Please enter the path to the application test file that was given to you.");
			_current_page = _welcome_page;
		}

		public VMExecutionProfile ExecutionProfile 
		{
			get
			{
				return _profile;
			}
			set
			{
				_profile = value;
			}
		}

		public void CancelClicked(object sender, EventArgs e)
		{
			_result.Status = CaptureResult.StatusEnum.Cancelled;
			// The result is written before stopping the running command, so a failure in Cancel,
			// which is ignored, cannot prevent the Cancelled status being recorded.
			SaveResult();

			if (CurrentPage is CommandExecutingPage)
			{
				CommandExecutingPage ce = (CommandExecutingPage)CurrentPage;
				try
				{
					ce.Cancel();
				}
				catch
				{
				}
			}

			if (Logger != null)
				Logger.LogError("Cancelled");
		}

		public void NextClicked(object sender, EventArgs e)
		{
			// Only the welcome page loads the manifest; a load failure is logged if a logger
			// exists, shown, and keeps the wizard on that page.
			if (CurrentPage == _welcome_page && CurrentPage is BrowsePage)
			{
				// Load the manifest file
				BrowsePage bp = (BrowsePage)CurrentPage;
				try
				{
					LoadCaptureManifest(bp);
				}
				catch (Exception ex)
				{
					string s = string.Format("Failed to open the manifest file {0} due to error: {1}", bp.Path, ex.Message);
					if (Logger != null)
						Logger.LogError(s);
					ShowError(s);
					return;
				}
			}

			// Move to the next page
			MoveNextPage();
			CallPropertyChanged("HeaderText");
		}

		/// <summary>
		/// DTD processing is prohibited and no resolver is set, so documents with a DTD are
		/// rejected and no external resources are fetched during deserialization.
		/// </summary>
		private static XmlReader CreateSafeReader(Stream stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			return XmlReader.Create(stream, settings);
		}

		private void LoadCaptureManifest(BrowsePage page)
		{
			string capture_manifest_path = page.Path;

			// Surrounding whitespace and double quotes are stripped, so  "C:\t\m.xml"  entered
			// with spaces becomes C:\t\m.xml.
			capture_manifest_path = capture_manifest_path.Trim().TrimStart('"');
			capture_manifest_path = capture_manifest_path.TrimEnd('"');

			using (FileStream fs = new FileStream(capture_manifest_path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				XmlSerializer xs = new XmlSerializer(typeof(CaptureManifest));
				_manifest = (CaptureManifest)xs.Deserialize(CreateSafeReader(fs));
				_manifest.SyncReplaceables();
			}

			// The finish page is created here because its text comes from the manifest.
			_finish_page = new InfoPage(_manifest.CompletionText);

			try
			{
				using (FileStream fs = new FileStream(_manifest.ExecutionProfilePath, FileMode.Open, FileAccess.Read))
				{
					XmlSerializer xs = new XmlSerializer(typeof(List<VMExecutionProfile>));
					// Only the first profile in the file is used; an empty list throws and is
					// reported through the ApplicationException below.
					_profile = ((List<VMExecutionProfile>)xs.Deserialize(CreateSafeReader(fs)))[0];
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException(string.Format("Failed to open the execution profile file {0} due to error: {1}", _manifest.ExecutionProfilePath, ex.Message));
			}

			try
			{
				// The log is opened without append, so each manifest load starts a fresh log file.
				_logger = new Logger(_manifest.LogFile, false);
			}
			catch (Exception ex)
			{
				throw new ApplicationException(string.Format("Failed to open the log file {0} due to error: {1}", _manifest.LogFile, ex.Message));
			}

			// Running is persisted only after the manifest, profile and log have all opened.
			_result.Status = CaptureResult.StatusEnum.Running;
			_result.CaptureManifestPath = capture_manifest_path;
			SaveResult();
		}

		/// <summary>
		/// Overwrites the manifest's result file with the serialized _result. Does nothing before a
		/// manifest is loaded, and rethrows write errors as ApplicationException.
		/// </summary>
		private void SaveResult()
		{
			if (_manifest == null)
				return;

			try
			{
				using (FileStream fs = new FileStream(_manifest.ResultFile, FileMode.Create, FileAccess.Write, FileShare.None))
				{
					XmlSerializer xs = new XmlSerializer(typeof(CaptureResult));
					xs.Serialize(fs, _result);
				}
			}
			catch (Exception ex)
			{
				string s = string.Format("Failed to save the result to {0} due to error: {1}", _manifest.ResultFile, ex.Message);
				throw new ApplicationException(s);
			}
		}

		public Logger Logger
		{
			get
			{
				return _logger;
			}
		}

		public void PreviousClicked(object sender, EventArgs e)
		{
			MovePreviousPage();
			CallPropertyChanged("HeaderText");
		}

		public void FinishedClicked(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Advances one step per call. With three commands and _cmd_index -1, no command is
		/// current, so the post-increment test -1 &lt; 2 moves to index 0 and shows its page. The
		/// next call runs command 0; if that returns a waiting page, the page is shown and the
		/// index stays. The call after that clears _temp_page and moves to index 1. At index 2 the
		/// test 2 &lt; 2 fails, the index becomes 3, and the finish page shows with status
		/// Complete.
		/// </summary>
		internal override void MoveNextPage()
		{
			if (_last_process != null)
			{
				// A failed exit-code check ends the wizard on the error page without advancing.
				if (!ValidateProcessResult(_last_process))
				{
					HandleError();
					return;
				}

				_last_process = null;
			}

			if (_temp_page != null)
				_temp_page = null;
			else if (CurrentCommand != null && !CurrentCommand.Optional)
			{
				try
				{
					_temp_page = ExecuteCommand(CurrentCommand, InputFile, OutputFolder, OutputFilename, _manifest.Replaceables, Logger, ref _last_process);
					if (_temp_page != null)
					{
						_current_page = _temp_page;
						HandlePageChange();
						return;
					}
				}
				catch (Exception ex)
				{
					Logger.LogError(ex.Message);
					ShowError("There was an error executing a command: " + ex.Message);
					return;
				}
			}

			if (_cmd_index++ < _profile.Commands.Count - 1)
			{
				VMExecutionProfile.Command cmd = _profile.Commands[_cmd_index];
				// For a command with a hidden page, the recursive call finds it current, runs it
				// and moves past it.
				if (ShowPage(cmd))
				{
					if (!_pages.ContainsKey(cmd))
					{
						CommandWizardPage cwp = new CommandWizardPage(cmd, InputFile, OutputFolder, OutputFilename);
						((CommandWizardControl)cwp.PageControl).btnExecute.Click += new EventHandler(btnExecute_Click);
						_pages.Add(cmd, cwp);
					}
					_current_page = _pages[cmd];
					HandlePageChange();
					return;
				}
				else
					MoveNextPage();
			}
			else
			{
				_current_page = _finish_page;
				_result.Status = CaptureResult.StatusEnum.Complete;
				SaveResult();
				HandlePageChange();
			}
		}

		/// <summary>
		/// Swaps the finish page for one showing the manifest's error text, so Finish becomes
		/// available on it, and records the run as Error.
		/// </summary>
		private void HandleError()
		{
			_finish_page = new InfoPage(_manifest.ErrorText);

			_current_page = _finish_page;
			_result.Status = CaptureResult.StatusEnum.Error;
			SaveResult();

			HandlePageChange();
		}

		/// <summary>
		/// Notifies bindings of every property that depends on the current page before the base
		/// class handles the change.
		/// </summary>
		private void HandlePageChange()
		{
			CallPropertyChanged("CurrentPage");
			CallPropertyChanged("EnableNext");
			CallPropertyChanged("EnablePrevious");
			CallPropertyChanged("EnableFinish");
			base.HandlePageChange();
		}

		/// <summary>
		/// Runs the current command from its page's Execute button; the returned waiting page is
		/// dropped, but _last_process is updated so the next Next click checks its exit code.
		/// </summary>
		void btnExecute_Click(object sender, EventArgs e)
		{
			try
			{
				ExecuteCommand(CurrentCommand, InputFile, OutputFolder, OutputFilename, _manifest.Replaceables, Logger, ref _last_process);
			}
			catch (Exception ex)
			{
				Logger.LogError(ex.Message);
				ShowError("There was an error executing a command: " + ex.Message);
			}
		}

		/// <summary>
		/// Takes either a double-quoted token or a run without quotes or whitespace as the
		/// executable. "C:\Program Files\a.exe" /s gives file C:\Program Files\a.exe and args " /s"
		/// with the leading space kept; a.exe alone gives empty args. Returns false, leaving both
		/// refs unchanged, for blank input or an unpaired leading quote.
		/// </summary>
		private static bool TrySplitCmdArgs(string cmd_line, ref string file, ref string args)
		{
			Regex r = new Regex(@"^\s*(""[^""]+""|[^""\s]+)");
			Match m = r.Match(cmd_line);
			if (m.Success)
			{
				file = m.Groups[1].Value;
				if (m.Index + m.Length < cmd_line.Length)
					args = cmd_line.Substring(m.Index + m.Length);
				else
					args = string.Empty;

				// Quotes are stripped only after args are cut, because the match length includes
				// them.
				if (file.StartsWith("\""))
					file = file.Substring(1, file.Length - 2);
			}

			return m.Success;
		}

		/// <summary>
		/// Returns a CommandExecutingPage for WaitForProcess and WaitForJob, or null for any other
		/// wait type, in which case the started process is not tracked. created_process is set only
		/// when the command checks its exit code. The two events go to the page and are set once
		/// output is logged, or immediately when output is not captured.
		/// </summary>
		public CommandExecutingPage ExecuteCommand(VMExecutionProfile.Command cmd, string input_file, string output_folder, string output_filename, IDictionary<string, string> replaceables, ILogger logger, ref IProcess created_process)
		{
			ManualResetEvent output_finished = new ManualResetEvent(false);
			ManualResetEvent error_finished = new ManualResetEvent(false);

			string cmd_line;
			Process process;
			string cwd;

			BuildCommandProcess(cmd, null, input_file, output_folder, output_filename, replaceables, logger, output_finished, error_finished, out cmd_line, out process, out cwd);

			// For WaitForJob the Process built above is never started; only its command line and
			// working directory are reused with CreateProcess.
			if (cmd.WaitType != VMExecutionProfile.Command.WaitTypeEnum.WaitForJob)
			{
				process.Start();
				if (cmd.CaptureOutput)
				{
					process.BeginOutputReadLine();
					process.BeginErrorReadLine();
				}
				else
				{
					output_finished.Set();
					error_finished.Set();
				}
			}

			IntPtr job_handle;

			switch (cmd.WaitType)
			{
				case VMExecutionProfile.Command.WaitTypeEnum.WaitForJob:
					Win32Functions.STARTUPINFO si = new Win32Functions.STARTUPINFO();
					si.cb = (UInt32)Marshal.SizeOf(si);

					// Receives the child's stdout and stderr and is deleted when the stream is
					// closed.
					FileStream output_file = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 1024, FileOptions.DeleteOnClose);

					si.wShowWindow = (short)cmd.ShowWindowFlags;
					if (cmd.CaptureOutput)
					{
						si.hStdError = output_file.SafeFileHandle.DangerousGetHandle();
						si.hStdOutput = output_file.SafeFileHandle.DangerousGetHandle();
						// The child can write to this handle only if the handle is inheritable and
						// bInheritHandles is passed as 1.
						Win32Functions.SetHandleInformation(si.hStdOutput, Win32Functions.HANDLE_FLAG_INHERIT, Win32Functions.HANDLE_FLAG_INHERIT);
						si.dwFlags = Win32Functions.STARTF_USESTDHANDLES;
					}

					// The child starts suspended so it is in the job before it can run or start
					// children of its own.
					uint flags = Win32Functions.CREATE_SUSPENDED
						| (cmd.ShowWindowFlags == ShowWindowFlags.Hidden ? Win32Functions.CREATE_NO_WINDOW : 0)
						| CREATE_BREAKAWAY_FROM_JOB;

					Win32Functions.PROCESS_INFORMATION pi;
					if (!Win32Functions.CreateProcess(null, new StringBuilder(cmd_line), IntPtr.Zero, IntPtr.Zero, cmd.CaptureOutput ? 1 : 0, flags, IntPtr.Zero, cwd, ref si, out pi))
						throw new ApplicationException("Failed to create the process due to error: " + Win32Functions.GetWin32ErrorText());

					// On failure the process handle is closed before rethrowing; on success it
					// stays open for the wait callback and UnmanagedProcess. The thread handle is
					// closed in every case.
					try
					{
						job_handle = Win32Functions.CreateJobObject(IntPtr.Zero, Guid.NewGuid().ToString());
						if (job_handle == IntPtr.Zero)
							throw new ApplicationException("Failed to create the job object. Change the execution profile to wait on the process. Error: " + Win32Functions.GetWin32ErrorText());
						if (!Win32Functions.AssignProcessToJobObject(job_handle, pi.hProcess))
							throw new ApplicationException("Failed to assign the process to a job. Change the execution profile to wait on the process. Error: " + Win32Functions.GetWin32ErrorText());

						if (Win32Functions.ResumeThread(pi.hThread) == -1)
							throw new ApplicationException("Failed to resume the process. Error: " + Win32Functions.GetWin32ErrorText());

						if (cmd.FailOnUnexpectedExitCode)
							created_process = new UnmanagedProcess(pi.hProcess);
					}
					catch
					{
						Win32Functions.CloseHandle(pi.hProcess);
						throw;
					}
					finally
					{
						Win32Functions.CloseHandle(pi.hThread);
					}

					if (cmd.CaptureOutput)
					{
						// Waits on a pool thread for the process to exit, then copies the whole
						// temp file into the log. Both events are set even if the wait fails.
						WaitCallback wc = delegate(object state)
							{
								if (Win32Functions.WaitForSingleObject(pi.hProcess, Win32Functions.INFINITE) == Win32Functions.WAIT_OBJECT_0)
								{
									output_file.Seek(0, SeekOrigin.Begin);

									logger.LogLine("Output from command");
									logger.LogLine("-------------------");
									logger.LogLine(new StreamReader((Stream)output_file).ReadToEnd());
									logger.LogLine("-------------------");
								}
								output_finished.Set();
								error_finished.Set();
							};
						ThreadPool.QueueUserWorkItem(wc, output_file);
					}
					else
					{
						output_finished.Set();
						error_finished.Set();
					}
					return new CommandExecutingPage(job_handle, cmd.HeaderText, this, output_finished, error_finished);
				case VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess:
					if (cmd.FailOnUnexpectedExitCode)
						created_process = new ManagedProcess(process);
					return new CommandExecutingPage(process, cmd.HeaderText, this, output_finished, error_finished);
				default:
					return null;
			}
		}

		/// <summary>
		/// Builds but does not start a Process. Replaceables are expanded before environment
		/// variables, so a replaceable's value may itself contain %VAR% references. Throws
		/// ApplicationException when the line cannot be split into executable and arguments.
		/// </summary>
		public static void BuildCommandProcess(VMExecutionProfile.Command cmd, string overriding_cmd_line, string input_file, string output_folder, string output_filename, IDictionary<string, string> replaceables, ILogger logger, ManualResetEvent output_finished, ManualResetEvent error_finished, out string cmd_line, out Process process, out string cwd)
		{
			if (overriding_cmd_line == null)
				cmd_line = cmd.BuildCommandLine(input_file, output_folder, output_filename);
			else
				cmd_line = overriding_cmd_line;
			cmd_line = VMExecutionProfile.Command.ExpandReplaceables(cmd_line, replaceables, true);
			cmd_line = Environment.ExpandEnvironmentVariables(cmd_line);

			logger.LogLine("");
			logger.LogLine("Executing command: " + cmd.Name);
			logger.LogLine("\tExpanded command line: " + cmd_line);

			process = new Process();

			string exe_path = null;
			string args = null;
			if (!TrySplitCmdArgs(cmd_line, ref exe_path, ref args))
			{
				throw new ApplicationException("Could not parse command line: " + cmd_line);
			}

			process.StartInfo.FileName = exe_path;
			process.StartInfo.Arguments = args;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.RedirectStandardError = cmd.CaptureOutput;
			process.StartInfo.RedirectStandardOutput = cmd.CaptureOutput;
			if (cmd.CaptureOutput)
			{
				// A null Data marks the end of the stream and sets the matching event; earlier
				// lines go to the log.
				process.OutputDataReceived += delegate(object obj, DataReceivedEventArgs e)
				{
					if (e.Data != null)
						logger.LogLine(e.Data);
					else
						output_finished.Set();
				};
				process.ErrorDataReceived += delegate(object obj, DataReceivedEventArgs e)
				{
					if (e.Data != null)
						logger.LogLine(e.Data);
					else
						error_finished.Set();
				};
			}

			switch (cmd.ShowWindowFlags)
			{
				case ShowWindowFlags.Maximize:
					process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
					break;
				case ShowWindowFlags.Minimize:
					process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
					break;
				case ShowWindowFlags.Hidden:
					process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
					break;
				default:
					process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
					break;
			}
			process.StartInfo.CreateNoWindow = (cmd.ShowWindowFlags == ShowWindowFlags.Hidden);
			process.StartInfo.ErrorDialog = false;

			// The working directory is set only for absolute executable paths; a relative exe_path
			// leaves it null.
			cwd = null;

			if (!string.IsNullOrEmpty(exe_path))
			{
				// \\srv\share\app.exe splits into 5 parts, two of them empty, and gives
				// \\srv\share; \\srv\app.exe has only 4 parts and leaves cwd null.
				if (exe_path.StartsWith("\\\\"))
				{
					int l = exe_path.Split(new char[]{'\\'}).Length;
					if (l >= 5)
						cwd = exe_path.Substring(0, exe_path.LastIndexOf('\\'));
				}
				else if (Regex.IsMatch(exe_path, @"^\w:\\"))
				{
					// A drive root keeps its backslash, so C:\a.exe gives C:\ rather than C:,
					// which would mean the drive's current directory; C:\Windows\a.exe gives
					// C:\Windows.
					int l = exe_path.Split(new char[]{'\\'}).Length;
					if (l == 2) // C:\SomethingOrOther.exe
						cwd = exe_path.Substring(0, exe_path.LastIndexOf('\\') + 1);
					else if (l > 2) // C:\Windows\SomethingOrOther.exe
						cwd = exe_path.Substring(0, exe_path.LastIndexOf('\\'));
				}
			}

			process.StartInfo.WorkingDirectory = cwd;
		}

		/// <summary>
		/// Returns true when the current command does not check exit codes or the process is still
		/// running. Otherwise returns false when the code cannot be read or differs from
		/// ExpectedExitCode; a mismatch is also logged and shown.
		/// </summary>
		internal bool ValidateProcessResult(IProcess process)
		{
			if (CurrentCommand.FailOnUnexpectedExitCode && process.ExitCode != Win32Functions.STILL_ACTIVE)
			{
				int exit_code = 0;
				try
				{
					exit_code = process.ExitCode;
				}
				catch
				{
					return false;
				}

				if (exit_code != CurrentCommand.ExpectedExitCode)
				{
					string s = string.Format("The process returned an unexpected exit code: {0}", exit_code.ToString());
					Logger.LogError(s);
					ShowError(s);

					return false;
				}
			}

			return true;
		}

		internal override void MovePreviousPage()
		{
			if (_cmd_index >= 0)
			{
				_cmd_index--;

				CallPropertyChanged("CurrentPage");
				CallPropertyChanged("EnableNext");
				CallPropertyChanged("EnablePrevious");
				CallPropertyChanged("EnableFinish");
			}
		}

		/// <summary>
		/// Opens the log with FileShare.ReadWrite because the Logger keeps it open for writing.
		/// Read errors are returned as the text instead of thrown, and the text is empty before a
		/// manifest loads.
		/// </summary>
		public override string LogText
		{
			get 
			{ 
				string log = string.Empty;

				if (_manifest == null)
					return log;

				try
				{
					using (FileStream fs = new FileStream(_manifest.LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						log = new StreamReader(fs).ReadToEnd();
					}
				}
				catch (Exception ex)
				{
					log = string.Format("Failed to read log file {0} due to error:\r\n{1}", _manifest.LogFile, ex.Message);
				}

				return log;
			}
		}

		public string HeaderText
		{
			get
			{
				if (CurrentPage != null)
					return CurrentPage.HeaderText;
				else
					return "Application capture wizard";
			}
		}

		public override IWizardPage CurrentPage
		{
			get { return _current_page; }
		}

		/// <summary>
		/// Going back is never offered in this wizard.
		/// </summary>
		public override bool EnablePrevious
		{
			get 
			{
				return false;
			}
		}

		public override bool EnableNext
		{
			get 
			{
				// Before a profile loads, Next is always enabled so the welcome page can submit
				// its path; after that, the current page decides.
				if (_profile == null)
					return true;
				else
					return CurrentPage.EnableNext;
			}
		}

		private bool ShowPage(VMExecutionProfile.Command command)
		{
			return command.ShowPage;
		}

		/// <summary>
		/// Null before the first command (index -1) and once the index has passed the last command.
		/// </summary>
		public VMExecutionProfile.Command CurrentCommand
		{
			get 
			{
				if (_cmd_index >= _profile.Commands.Count)
					return null;

				if (_cmd_index == -1)
					return null;
				else
					return _profile.Commands[_cmd_index];
			}
		}

		public override bool EnableFinish
		{
			get { return _current_page == _finish_page; }
		}

		/// <summary>
		/// Cancel is offered on every page except the finish or error page.
		/// </summary>
		public override bool EnableCancel
		{
			get { return !EnableFinish; }
		}

		public string InputFile
		{
			get 
			{
				return _manifest.InputFile;
			}
		}

		public string OutputFolder
		{
			get
			{
				return _manifest.OutputFolder;
			}
		}

		public string OutputFilename
		{
			get
			{
				return _manifest.OutputFilename;
			}
		}
	}
}
