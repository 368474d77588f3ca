/*
 * Runs the commands of an execution profile one at a time for a capture, showing progress in a
 * task list, logging to a file and recording the outcome in a result file. The constructor loads
 * the profile and its replaceables through the two Init overloads and either starts fresh or
 * resumes from saved restart data. MoveNext then drives everything: it checks the previous
 * process's exit code, starts the next command through ExecuteCommand and BuildCommandProcess, and
 * either calls itself again or waits for a monitor or a start button to call it. A Windows
 * shutdown caught by CanClose sets a flag that MoveNext turns into a reboot at the next
 * "<AllowReboot>" command, saving per-command states and a startup shortcut so the capture resumes
 * afterwards. Dispose ends the processes marked TerminateOnClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;
using TaskManager.Tasks;
using System.Diagnostics;
using System.Threading;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WMIWrapper;

namespace AppCapture
{
    internal class ExecutionProfileModelFullScreen : IDisposable
    {
        /// <summary>
        /// Exit code a process reports while it is still running; ValidateProcessResult skips the
        /// exit code check when it sees this value.
        /// </summary>
        private const int STATUS_PENDING = 259;

        /// <summary>
        /// Error mode flags combined in WaitForRebootCancellation so that child processes failing
        /// during a shutdown don't raise system error dialogs, since children inherit the parent's
        /// error mode.
        /// </summary>
        private const uint SEM_FAILCRITICALERRORS = 0x0001;
        private const uint SEM_NOGPFAULTERRORBOX = 0x0002;
        private const uint SEM_NOALIGNMENTFAULTEXCEPT = 0x0004;
        private const uint SEM_NOOPENFILEERRORBOX = 0x8000;

        /// <summary>
        /// ExitWindows flags used by TriggerReboot: a reboot recorded as a planned shutdown with an
        /// application and installation reason.
        /// </summary>
        private const uint EWX_REBOOT = 0x00000002;
        private const uint SHTDN_REASON_MINOR_INSTALLATION = 0x00000002;
        private const uint SHTDN_REASON_MAJOR_APPLICATION = 0x00040000;
        private const uint SHTDN_REASON_FLAG_PLANNED = 0x80000000;

        /// <summary>
        /// CreateProcess flags for the WaitForJob path: the process starts suspended so it can be
        /// placed in a job before it runs, breakaway lets it join a new job, and no window is used
        /// when hidden.
        /// </summary>
        private const uint STARTF_USESTDHANDLES = 0x00000100;
        private const uint CREATE_SUSPENDED = 0x00000004;
        private const uint CREATE_BREAKAWAY_FROM_JOB = 0x01000000;
        private const uint CREATE_NO_WINDOW = 0x08000000;

        private CaptureManifest _manifest;
        private VMExecutionProfile _profile;
        private Logger _logger;
        private Controls.LogPanelControl _log_ctrl;
        private Controls.TaskListControl _tasks_ctrl;
        /// <summary>
        /// Process whose exit code MoveNext checks before advancing; set only for commands with
        /// FailOnUnexpectedExitCode that wait on a process or a job, and cleared once the check
        /// passes.
        /// </summary>
        private IProcess _last_process;
        private MainFullScreen _main_window;
        /// <summary>
        /// Set by CanClose when Windows asks the window to close for a shutdown; MoveNext reads it
        /// to wait out the shutdown and to reboot at the next "&lt;AllowReboot&gt;" command.
        /// </summary>
        private bool _reboot_requested;
        /// <summary>
        /// Start button handler attached for an optional or editable command, kept so the same
        /// delegate can be detached after the command starts.
        /// </summary>
        private Controls.TaskControl.CommandStartedDelegate _current_cmd_start_delegate;
        /// <summary>
        /// Set by TriggerReboot just before ExitWindows so CanClose lets the window close without
        /// prompting.
        /// </summary>
        private bool _can_close;
        /// <summary>
        /// True when any profile command is named "&lt;AllowReboot&gt;"; makes MoveNext pause
        /// between commands so a shutdown message can arrive.
        /// </summary>
        private bool _allows_reboot;
        /// <summary>
        /// Processes started by commands with TerminateOnClose; Dispose terminates and disposes
        /// each one.
        /// </summary>
        private List<IProcess> _processes_for_termination = new List<IProcess>();
        private bool _disposed;
        private CaptureResult _result = new CaptureResult();
        /// <summary>
        /// Holds one status per profile command, in the same order as _profile.Commands, and is
        /// serialized for resuming after a reboot.
        /// </summary>
        private ExecutionProfileRestart _restart_data = new ExecutionProfileRestart();

        /// <summary>
        /// Fields are assigned before Init because Init reads the manifest, the task list and the
        /// main window.
        /// </summary>
        public ExecutionProfileModelFullScreen(MainFullScreen main_window, CaptureManifest manifest, Controls.LogPanelControl log_ctrl,
                Controls.TaskListControl tasks_ctrl, ExecutionProfileRestart restart_data)
        {
            _main_window = main_window;
            _manifest = manifest;
            _tasks_ctrl = tasks_ctrl;
            _log_ctrl = log_ctrl;
            Init(restart_data);
        }

        /// <summary>
        /// Index of the current command; -1 means no command has started yet, so CurrentCommand
        /// returns null until the first MoveNext.
        /// </summary>
        private int _idx = -1;
        public VMExecutionProfile.Command CurrentCommand
        {
            get
            {
                if (_idx != -1)
                {
                    return _profile.Commands[_idx];
                }
                return null;
            }
        }

        public void MoveNext()
        {
            // The previous command's process is validated before anything advances; a bad exit
            // code stops the sequence here and leaves _idx on the failed command.
            if (_last_process != null)
            {
                VMExecutionProfile.Command cmd = _profile.Commands[_idx];
                try
                {
                    ValidateProcessResult(_last_process, cmd);
                }
                catch (Exception err)
                {
                    // Without an active task control the error is written straight into the
                    // restart states, because no control status can be set.
                    if (_tasks_ctrl.ActiveTaskControl == null)
                    {
                        this.CommandStatusChanged(cmd, Controls.TaskControl.CommandStatusEnum.Error);
                    }
                    HandleError(err);
                    return;
                }
                _last_process = null;
            }

            // Pumping messages for up to about 600 ms lets a pending shutdown close reach the
            // form, where CanClose turns it into _reboot_requested before the next command is
            // chosen.
            if (_allows_reboot)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(200);
                if (!_reboot_requested)
                {
                    //Give it a tiny bit more time to catch the message if it hasn't come through yet!
                    Thread.Sleep(200);
                    System.Windows.Forms.Application.DoEvents();
                }
                if (!_reboot_requested)
                {
                    Thread.Sleep(200);
                    System.Windows.Forms.Application.DoEvents();
                }
            }

            // CanClose refused the shutdown's close, so this waits until Windows gives up the
            // shutdown before any new process is started.
            if (_reboot_requested)
            {
                _logger.LogLine("A reboot was detected, waiting for reboot cancellation");
                this.WaitForRebootCancellation();
            }

            //Mark the current item as complete
            if (_idx == -1)
            {
                _result.Status = CaptureResult.StatusEnum.Running;
                SaveResult();
            }
            else if (_tasks_ctrl.ActiveTaskControl != null)
            {
                _tasks_ctrl.ActiveTaskControl.SetStatus(Controls.TaskControl.CommandStatusEnum.Complete);
                _tasks_ctrl.ActiveTaskControl.CollapseSubControl();
            }

            // With three commands, _idx goes from -1 to 0 on the first call; once it reaches 3,
            // MarkComplete ends the capture.
            _idx++;
            if (_idx < _profile.Commands.Count)
            {
                VMExecutionProfile.Command next_cmd = _profile.Commands[_idx];
                // A pending shutdown is honoured only at an "<AllowReboot>" command: the machine
                // reboots now, with the restart data saved, and no further command runs in this
                // process.
                if (next_cmd.Name == "<AllowReboot>" && _reboot_requested)
                {
                    TriggerReboot(next_cmd, true);
                    return;
                }
                _tasks_ctrl.SetActiveCommand(next_cmd);
                if (_tasks_ctrl.ActiveTaskControl != null)
                {
                    _tasks_ctrl.ActiveTaskControl.SetStatus(Controls.TaskControl.CommandStatusEnum.Running);
                }
                else
                {
                    this.CommandStatusChanged(next_cmd, Controls.TaskControl.CommandStatusEnum.Running);
                }
                // Optional or editable commands wait for the user: the expanded command line is
                // shown in an editable box with a start button, and execution continues in
                // ActiveTaskControl_CommandStartedEvent.
                if ((next_cmd.Optional || next_cmd.AllowWizardEdit) && _tasks_ctrl.ActiveTaskControl != null)
                {
                    CommandInlineControl cmd_ctl = new CommandInlineControl();
                    _tasks_ctrl.ActiveTaskControl.SubControl = cmd_ctl;
                    cmd_ctl.rtbCommand.Text = VMExecutionProfile.Command.ExpandReplaceables(next_cmd.BuildCommandLine(_manifest.InputFile, _manifest.OutputFolder, _manifest.OutputFilename), _manifest.Replaceables, true);
                    _current_cmd_start_delegate = ActiveTaskControl_CommandStartedEvent;
                    _tasks_ctrl.ActiveTaskControl.ActivateStartButton(_current_cmd_start_delegate);
                    _tasks_ctrl.ActiveTaskControl.ExpandSubControl();
                }
                else
                {
                    // Runs the command at once; a non-null monitor means the command is still
                    // being waited on, and MoveNext is left to be called later rather than here.
                    CommandExecutingMonitor control = null;
                    try
                    {
                        control = ExecuteCommand(next_cmd, null);
                        if (control != null)
                        {
                            ((WaitForCommandWizardControl)control.PageControl).lblDescription.DataBindings.Clear();
                            // The monitor's page is restyled so it can sit inside the task control
                            // instead of its own wizard page.
                            control.PageControl.BackColor = Color.FromKnownColor(KnownColor.Transparent);
                            if (_tasks_ctrl.ActiveTaskControl != null)
                            {
                                _tasks_ctrl.ActiveTaskControl.SubControl = control.PageControl;
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        if (_tasks_ctrl.ActiveTaskControl == null)
                        {
                            this.CommandStatusChanged(next_cmd, Controls.TaskControl.CommandStatusEnum.Error);
                        }
                        HandleError(err);
                        return;
                    }
                    // A null monitor comes from a NoWait command, which counts as complete at
                    // once; MoveNext then recurses, one nested call per consecutive command that
                    // returns no monitor.
                    if (control == null)
                    {
                        this.CommandStatusChanged(next_cmd, Controls.TaskControl.CommandStatusEnum.Complete);
                        this.MoveNext();
                    }
                }
            }
            else
            {
                MarkComplete();
            }
        }

        /// <summary>
        /// Saves the Complete status before showing the manifest's completion text.
        /// </summary>
        private void MarkComplete()
        {
            _result.Status = CaptureResult.StatusEnum.Complete;
            SaveResult();
            _main_window.ShowCompletionMessage(_manifest.CompletionText);
        }

        /// <summary>
        /// Blocks until a shutdown has been cancelled, sensing it by whether a new copy of this
        /// executable can start.
        /// </summary>
        private void WaitForRebootCancellation()
        {
            //While a shutdown is in progress new processes fail to initialise, so keep starting this executable until one runs normally.
            uint LAST_ERROR_MODE = Win32Functions.SetErrorMode(SEM_FAILCRITICALERRORS |
                                                               SEM_NOOPENFILEERRORBOX |
                                                               SEM_NOGPFAULTERRORBOX |
                                                               SEM_NOALIGNMENTFAULTEXCEPT);
            try
            {
                while (true)
                {
                    try
                    {
                        // Starts this same executable with "-do_nothing", hidden and without the
                        // shell, and waits for it to exit.
                        string path = Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName;
                        ProcessStartInfo info = new ProcessStartInfo(path, "-do_nothing");
                        info.UseShellExecute = false;
                        info.CreateNoWindow = true;

                        Process p = Process.Start(info);
                        p.WaitForExit();
                        // Any other exit code, or any exception from starting or waiting, ends the
                        // loop and the wait is treated as over.
                        if (p.ExitCode != -1073741502) //STATUS_DLL_INIT_FAILED: the shutdown is still in progress
                        {
                            break;
                        }
                        // Half a second between attempts, with messages pumped so the window stays
                        // responsive during the wait.
                        Thread.Sleep(500);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    catch
                    {
                        break;
                    }
                }
                _logger.LogLine("Detected that the reboot was cancelled. Resuming until a suitable time to reboot.");
            }
            finally 
            {
                Win32Functions.SetErrorMode(LAST_ERROR_MODE);
            }
        }

        public void LogLine(string line)
        {
            _logger.LogLine(line);
        }

        private void TriggerReboot(VMExecutionProfile.Command cmd, bool schedule_continuation)
        {
            // The reboot command is marked Complete first, so the saved states resume from the
            // command after it.
            this.CommandStatusChanged(cmd, Controls.TaskControl.CommandStatusEnum.Complete);
            if (schedule_continuation)
            {
                //Save the restart data so the capture can resume after the reboot.
                String restart_file = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\BriveTor\AppCaptureRestart.xml";
                Directory.CreateDirectory(Path.GetDirectoryName(restart_file));
                _restart_data.Serialize(restart_file);

                //Now create a shortcut in the Windows startup folder
                IWshRuntimeLibrary.IWshShortcut so = (IWshRuntimeLibrary.IWshShortcut)
                    (new IWshRuntimeLibrary.WshShell()).CreateShortcut(MainFullScreen.RestartShortcutPath);
                so.TargetPath = Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName;
                // The restart file path is quoted so a path with spaces reaches the restarted
                // program as a single argument.
                so.Arguments = "\"" + restart_file + "\"";
                so.Description = "Complete the AppCapture process after a reboot";
                so.Save();
            }

            // Must be set before ExitWindows, because the shutdown closes the window and CanClose
            // would otherwise refuse it.
            _can_close = true;
            Win32Functions.ExitWindows(EWX_REBOOT,
                SHTDN_REASON_FLAG_PLANNED | SHTDN_REASON_MAJOR_APPLICATION | SHTDN_REASON_MINOR_INSTALLATION);
            _main_window.Rebooting();
        }

        /// <summary>
        /// Runs a command after the user presses its start button, using the possibly edited text
        /// in the inline box as the command line in place of the profile's.
        /// </summary>
        private void ActiveTaskControl_CommandStartedEvent(Controls.TaskControl task_ctrl)
        {
            //Cast the subcontrol
            CommandInlineControl cmd_ctl = (CommandInlineControl)task_ctrl.SubControl;
            string overriding_cmd_line = cmd_ctl.rtbCommand.Text;

            CommandExecutingMonitor control = null;
            try
            {
                control = ExecuteCommand(_tasks_ctrl.GetCommand(task_ctrl), overriding_cmd_line);
                if (control != null)
                {
                    ((WaitForCommandWizardControl)control.PageControl).lblDescription.DataBindings.Clear();
                    control.PageControl.BackColor = Color.FromKnownColor(KnownColor.Transparent);
                    if (_tasks_ctrl.ActiveTaskControl != null)
                    {
                        _tasks_ctrl.ActiveTaskControl.SubControl = control.PageControl;
                        // After a successful start the handler is detached once, so pressing start
                        // again does not launch the command a second time.
                        if (_current_cmd_start_delegate != null)
                        {
                            _tasks_ctrl.ActiveTaskControl.DeactivateStartButton(_current_cmd_start_delegate);
                            _current_cmd_start_delegate = null;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // On failure the start button stays attached and MoveNext is not called, so the
                // sequence halts at this command.
                HandleError(err);
                return;
            }
            if (control == null)
            {
                this.MoveNext();
            }
            //else the inline process has to call MoveNext
        }

        /// <summary>
        /// Marks the active task Error, logs the message, saves an Error result, optionally prompts
        /// to save a package, and shows the manifest's error text; it never advances to the next
        /// command.
        /// </summary>
        private void HandleError(Exception err)
        {
            if (_tasks_ctrl.ActiveTaskControl != null)
            {
                _tasks_ctrl.ActiveTaskControl.SetStatus(Controls.TaskControl.CommandStatusEnum.Error);
            }
            _logger.LogError(err.Message);
            _result.Status = CaptureResult.StatusEnum.Error;
            SaveResult();
            if (_main_window.IsPackage)
            {
                _main_window.PromptForPackageSave(true);
            }
            _main_window.ShowError(_manifest.ErrorText);
        }

        /// <summary>
        /// Throws when FailOnUnexpectedExitCode is set and the exit code differs from
        /// ExpectedExitCode; for example, expected 0 and actual 1 gives "unexpected exit code: 1".
        /// An exit code of 259 is never checked.
        /// </summary>
        private void ValidateProcessResult(IProcess process, VMExecutionProfile.Command command)
        {
            //259 = STATUS_PENDING, returned while the process is still active
            if (command.FailOnUnexpectedExitCode && process.ExitCode != STATUS_PENDING)
            {
                int exit_code = 0;
                exit_code = process.ExitCode;
                if (exit_code != command.ExpectedExitCode)
                {
                    string err_msg = String.Format("The process returned an unexpected exit code: {0}", exit_code.ToString());
                    throw new ApplicationException(err_msg);
                }
            }
        }

        /// <summary>
        /// Overwrites the result file with the XML form of _result, does nothing without a
        /// manifest, and wraps any write error in an ApplicationException naming the file.
        /// </summary>
        private void SaveResult()
        {
            if (_manifest == null)
            {
                return;
            }
            try
            {
                using (FileStream fs = new FileStream(_manifest.ResultFile, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(CaptureResult));
                    xs.Serialize(fs, _result);
                }
            }
            catch(Exception ex)
            {
                string err = String.Format("Failed to save the result to {0} due to error: {1}", _manifest.ResultFile, ex.Message);
                throw new ApplicationException(err);
            }
        }

        /// <summary>
        /// Writes any script files, builds the process, and starts it according to the command's
        /// wait type; returns a monitor for commands that are waited on, or null for NoWait.
        /// </summary>
        private CommandExecutingMonitor ExecuteCommand(VMExecutionProfile.Command cmd, string overriding_cmd_line)
        {
            //Write the script files
            foreach (VMExecutionProfile.Command.CommandElement element in cmd.Elements)
            {
                string expanded_path = "";
                if (element.ReplaceableType == VMExecutionProfile.Command.CommandElement.CommandElementReplaceableEnum.WriteScriptFile)
                {
                    try
                    {
                        string script_content = element.Value;
                        if (script_content == null)
                        {
                            script_content = "";
                        }
                        // Unicode here is UTF-16 little endian, and GetBytes adds no byte order
                        // mark; for "ab" the bytes 61 00 62 00 become FF FE 61 00 62 00. Content
                        // that already starts with U+FEFF keeps its own mark instead of getting a
                        // second one.
                        byte[] bytes = UnicodeEncoding.Unicode.GetBytes(script_content);
                        if ((bytes.Length < 2) || (bytes[0] != 0xFF) || (bytes[1] != 0xFE)) //Prepend a unicode flag so the file will be correctly interpreted by PowerShell
                        {
                            byte[] new_bytes = new byte[bytes.Length + 2];
                            new_bytes[0] = 0xFF;
                            new_bytes[1] = 0xFE;
                            Array.Copy(bytes, 0, new_bytes, 2, bytes.Length);
                            bytes = new_bytes;
                        }
                        // The target path has its replaceables expanded; a null result means the
                        // file is skipped without an error.
                        expanded_path = VMExecutionProfile.Command.ExpandReplaceables(element.ScriptFilePath, _manifest.Replaceables, true);
                        if (expanded_path != null)
                        {
                            _logger.LogLine(String.Format("Writing file: {0}", expanded_path));
                            File.WriteAllBytes(expanded_path, bytes);
                        }
                    }
                    catch (Exception exp)
                    {
                        throw new ApplicationException("Failed to write script file to VM location: " + expanded_path + Environment.NewLine + "due to error: " + exp.Message);
                    }
                }
            }

            // Signalled when stdout and stderr have been fully logged; both go to the monitor for
            // commands that are waited on.
            ManualResetEvent output_finished = new ManualResetEvent(false);
            ManualResetEvent error_finished = new ManualResetEvent(false);

            //Build the command Process
            string cmd_line, cwd;
            Process p;
            BuildCommandProcess(cmd, overriding_cmd_line, _manifest.InputFile, _manifest.OutputFolder, _manifest.OutputFilename, _manifest.Replaceables,
                _logger, output_finished, error_finished, out cmd_line, out p, out cwd);

            IProcess managed_process;

            CommandExecutingMonitor monitor = null;
            switch (cmd.WaitType)
            {
                // Creates the process suspended, places it in a new job object and only then
                // resumes it, so the monitor is given the job handle rather than the process.
                case VMExecutionProfile.Command.WaitTypeEnum.WaitForJob:
                    Win32Functions.STARTUPINFO si = new Win32Functions.STARTUPINFO();
                    si.cb = (uint)Marshal.SizeOf(si);
                    // Temporary file that takes both stdout and stderr; it is deleted when closed,
                    // and its handle is made inheritable so the child can write to it.
                    FileStream output_file = new FileStream(Path.GetTempFileName(), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 1024, FileOptions.DeleteOnClose);
                    si.wShowWindow = (short)cmd.ShowWindowFlags;
                    if (cmd.CaptureOutput)
                    {
                        si.hStdError = output_file.SafeFileHandle.DangerousGetHandle();
                        si.hStdOutput = output_file.SafeFileHandle.DangerousGetHandle();
                        Win32Functions.SetHandleInformation(si.hStdOutput, (uint)Win32Functions.HandleFlags.HANDLE_FLAG_INHERIT,
                                (uint)Win32Functions.HandleFlags.HANDLE_FLAG_INHERIT);
                        si.dwFlags = STARTF_USESTDHANDLES; //Shouldn't really be needed due to CreateProcess's inheritHandles parameter
                    }

                    // For SW_HIDE the flags are 0x00000004 | 0x08000000 | 0x01000000 = 0x09000004;
                    // for any other show mode they are 0x01000004.
                    uint flags = CREATE_SUSPENDED |
                        ((cmd.ShowWindowFlags != ShowWindowFlags.SW_HIDE) ? 0 : CREATE_NO_WINDOW) | CREATE_BREAKAWAY_FROM_JOB;

                    Win32Functions.PROCESS_INFORMATION pi;
                    if (!Win32Functions.CreateProcess(null, new StringBuilder(cmd_line),
                                                        IntPtr.Zero,
                                                        IntPtr.Zero,
                                                        cmd.CaptureOutput ? 1 : 0,
                                                        flags,
                                                        IntPtr.Zero,
                                                        cwd,
                                                        ref si,
                                                        out pi))
                    {
                        throw new ApplicationException("Failed to create the process due to error: " + Win32Functions.GetWin32ErrorText());
                    }

                    // If the job setup fails, the process handle is closed and the error rethrown;
                    // the thread handle is closed in every case because it is only needed for
                    // ResumeThread.
                    IntPtr job;
                    try
                    {
                        try
                        {
                            job = Win32Functions.CreateJobObject(IntPtr.Zero, null);
                            if (job == IntPtr.Zero)
                            {
                                throw new ApplicationException("Failed to assign the process to a job. Change the execution profile to wait on the process. Error: " + Win32Functions.GetWin32ErrorText());
                            }
                            if (!Win32Functions.AssignProcessToJobObject(job, pi.hProcess))
                            {
                                throw new ApplicationException("Failed to assign the process to a job. Change the execution profile to wait on the process. Error: " + Win32Functions.GetWin32ErrorText());
                            }
                            if (Win32Functions.ResumeThread(pi.hThread) == -1)
                            {
                                throw new ApplicationException("Failed to resume the process. Error: " + Win32Functions.GetWin32ErrorText());
                            }
                            // The process handle from here on belongs to the UnmanagedProcess
                            // wrapper.
                            managed_process = new UnmanagedProcess(pi.hProcess);
                            if (cmd.FailOnUnexpectedExitCode)
                            {
                                _last_process = managed_process;
                            }
                        }
                        catch
                        {
                            Win32Functions.CloseHandle(pi.hProcess);
                            throw;
                        }
                    }
                    finally
                    {
                        Win32Functions.CloseHandle(pi.hThread);
                    }
                    if (cmd.CaptureOutput)
                    {
                        //Write the process stdout to the log file
                        ThreadPool.QueueUserWorkItem(delegate(object state)
                        {
                            // Waits with no timeout for the process to exit, then logs the whole
                            // temporary file from its start; both events are set even if the wait
                            // fails, so nothing waiting on them is left blocked.
                            if (Win32Functions.WaitForSingleObject(pi.hProcess, uint.MaxValue) == Win32Functions.WAIT_OBJECT_0)
                            {
                                output_file.Seek(0, SeekOrigin.Begin);
                                _logger.LogLine("Output from command");
                                _logger.LogLine("-------------------");
                                _logger.LogLine(new StreamReader(output_file).ReadToEnd());
                                _logger.LogLine("-------------------");
                            }
                            output_finished.Set();
                            error_finished.Set();
                        }, output_file);
                    }
                    else
                    {
                        output_finished.Set();
                        error_finished.Set();
                    }
                    monitor = new CommandExecutingMonitor(job, cmd.HeaderText, this, output_finished, error_finished);
                    break;
                // Starts the process and moves on: no monitor is returned, so MoveNext continues
                // at once and the exit code is never checked.
                case VMExecutionProfile.Command.WaitTypeEnum.NoWait:
                    p.Start();
                    if (cmd.CaptureOutput)
                    {
                        p.BeginOutputReadLine();
                        p.BeginErrorReadLine();
                    }
                    managed_process = new ManagedProcess(p);
                    break;
                // The process is waited on directly; when output is not captured, the events are
                // set at once because no end-of-stream callback will ever fire.
                case VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess:
                    p.Start();
                    if (cmd.CaptureOutput)
                    {
                        p.BeginOutputReadLine();
                        p.BeginErrorReadLine();
                    }
                    else //Otherwise command finished doesn't get written!?
                    {
                        output_finished.Set();
                        error_finished.Set();
                    }
                    managed_process = new ManagedProcess(p);
                    if (cmd.WaitType == VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess && cmd.FailOnUnexpectedExitCode)
                    {
                        _last_process = managed_process;
                    }
                    monitor = new CommandExecutingMonitor(p, cmd.HeaderText, this, output_finished, error_finished);
                    break;
                default:
                    throw new Exception("Unknown process wait type: " + cmd.WaitType);
            }
            // Any wait type can register for termination; the wrapper is kept until Dispose.
            if (cmd.TerminateOnClose)
            {
                _processes_for_termination.Add(managed_process);
            }
            return monitor;
        }

        /// <summary>
        /// Builds an unstarted Process for a command and works out its command line and working
        /// directory. The command line is either the override or the profile's own line, with
        /// replaceables expanded first and environment variables second.
        /// </summary>
        public static void BuildCommandProcess(VMExecutionProfile.Command cmd, string overriding_cmd_line, string input_file, string output_folder,
            string output_filename, IDictionary<string, string> replaceables, ILogger logger, ManualResetEvent output_finished, ManualResetEvent error_finished,
            out string cmd_line, out Process process, out string cwd)
        {
            if (overriding_cmd_line == null)
            {
                cmd_line = cmd.BuildCommandLine(input_file, output_folder, output_filename);
            }
            else
            {
                cmd_line = overriding_cmd_line;
            }
            cmd_line = VMExecutionProfile.Command.ExpandReplaceables(cmd_line, replaceables, true);
            cmd_line = Environment.ExpandEnvironmentVariables(cmd_line);
            logger.LogLine(String.Empty);
            logger.LogLine("Executing command: " + cmd.Name);
            logger.LogLine("\tExpanded command line: " + cmd_line);
            process = new Process();
            string file = null;
            string args = null;
            // The command line is split into the program and its arguments; a line that yields no
            // program is an error.
            if (!TrySplitCmdArgs(cmd_line, out file, out args))
            {
                throw new ApplicationException("Could not parse command line: " + cmd_line);
            }
            process.StartInfo.FileName = file;
            process.StartInfo.Arguments = args;
            // Shell execute has to be off for stdout and stderr to be redirected.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardError = cmd.CaptureOutput;
            process.StartInfo.RedirectStandardOutput = cmd.CaptureOutput;
            if (cmd.CaptureOutput)
            {
                // A null Data value marks the end of the stream, which is when the matching event
                // is signalled.
                process.OutputDataReceived += delegate(object obj, DataReceivedEventArgs e)
                {
                    if (e.Data != null)
                    {
                        logger.LogLine(e.Data);
                    }
                    else
                    {
                        output_finished.Set();
                    }
                };
                process.ErrorDataReceived += delegate(object obj, DataReceivedEventArgs e)
                {
                    if (e.Data != null)
                    {
                        logger.LogLine(e.Data);
                    }
                    else
                    {
                        error_finished.Set();
                    }
                };
            }
            // Any show mode other than maximized, minimized or hidden runs the window as Normal.
            switch (cmd.ShowWindowFlags)
            {
                default:
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    break;
                case ShowWindowFlags.SW_SHOWMAXIMIZED:
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                    break;
                case ShowWindowFlags.SW_MINIMIZE:
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                    break;
                case ShowWindowFlags.SW_HIDE:
                    process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    break;
            }
            process.StartInfo.CreateNoWindow = cmd.ShowWindowFlags == ShowWindowFlags.SW_HIDE;
            process.StartInfo.ErrorDialog = false;
            // Without a configured directory, one is taken from the program's folder.
            // "\\srv\share\dir\a.exe" splits into 6 parts, giving "\\srv\share\dir"; "C:\a.exe"
            // splits into 2, giving "C:\" with its backslash kept so it is the root;
            // "C:\Tools\a.exe" gives "C:\Tools". A relative program name leaves the directory
            // empty.
            cwd = cmd.WorkingDirectory;
            if (String.IsNullOrEmpty(cwd) && !String.IsNullOrEmpty(file))
            {
                if (file.StartsWith(@"\\"))
                {
                    int len = file.Split('\\').Length;
                    if (len >= 5)
                    {
                        cwd = file.Substring(0, file.LastIndexOf('\\'));
                    }
                }
                else if (Regex.IsMatch(file, @"^\w:\\"))
                {
                    int len = file.Split('\\').Length;
                    if (len == 2)
                    {
                        cwd = file.Substring(0, file.LastIndexOf('\\') + 1);
                    }
                    else if (len > 2)
                    {
                        cwd = file.Substring(0, file.LastIndexOf('\\'));
                    }
                }
            }
            else
            {
                // Reached when a directory is configured or the program name is empty; only
                // replaceables are expanded here.
                cwd = VMExecutionProfile.Command.ExpandReplaceables(cwd, replaceables, true);
            }
            if (String.IsNullOrEmpty(cwd))
            {
                // An empty directory becomes null, so the child starts in this process's current
                // directory.
                cwd = null;
            }
            process.StartInfo.WorkingDirectory = cwd;
        }

        /// <summary>
        /// Takes the first token as the program, either a quoted string or a run of non-space,
        /// non-quote characters. "\"C:\Program Files\x.exe\" /q" gives the file C:\Program
        /// Files\x.exe and the arguments " /q" with the leading space kept. A blank line, or one
        /// starting with empty quotes, fails.
        /// </summary>
        private static bool TrySplitCmdArgs(string cmd_line, out string file, out string args)
        {
            Regex re = new Regex(@"^\s*(""[^""]+""|[^""\s]+)");
            Match m = re.Match(cmd_line);
            if (m.Success)
            {
                file = m.Groups[1].Value;
                if (m.Index + m.Length < cmd_line.Length)
                {
                    args = cmd_line.Substring(m.Index + m.Length);
                }
                else
                {
                    args = String.Empty;
                }
                if (file.StartsWith("\""))
                {
                    file = file.Substring(1, file.Length - 2);
                }
            }
            else
            {
                file = null;
                args = null;
            }
            return m.Success;
        }

        private void Init(ExecutionProfileRestart restart_data)
        {
            _restart_data = restart_data;
            _result.CaptureManifestPath = restart_data.CaptureManifestPath;
            // Any saved command states mean this is a resumed capture, so the log file is appended
            // to instead of replaced.
            bool append_log = restart_data.CommandStates.Count > 0;
            Init(append_log);
            if (append_log)
            {
                // Saved states are matched to commands by position, so their count must equal the
                // profile's command count.
                if (_restart_data.CommandStates.Count != _profile.Commands.Count)
                {
                    throw new ApplicationException("The restart data is not valid for the profile.");
                }
                int i = 0;
                foreach (VMExecutionProfile.Command cmd in _profile.Commands)
                {
                    // Each saved state is shown on its task control. The walk stops at the first
                    // Pending command with _idx one before it, so MoveNext's increment lands on
                    // it; for example, Complete, Complete, Pending gives _idx = 1 and the next
                    // command run is index 2.
                    Controls.TaskControl.CommandStatusEnum state = _restart_data.CommandStates[i];
                    _tasks_ctrl.SetActiveCommand(cmd);
                    if (_tasks_ctrl.ActiveTaskControl != null)
                    {
                        _tasks_ctrl.ActiveTaskControl.SetStatus(state);
                    }
                    switch (state)
                    {
                        case Controls.TaskControl.CommandStatusEnum.Complete:
                        case Controls.TaskControl.CommandStatusEnum.Error:
                            break;
                        case Controls.TaskControl.CommandStatusEnum.Running:
                            if (_tasks_ctrl.ActiveTaskControl != null)
                            {
                                _tasks_ctrl.ActiveTaskControl.SetStatus(state);
                            }
                            break;
                        case Controls.TaskControl.CommandStatusEnum.Pending:
                            _idx = i - 1;
                            break;
                    }
                    if (state == Controls.TaskControl.CommandStatusEnum.Pending)
                    {
                        break; // resume from the first command not run yet
                    }
                    i++;
                }
                // No command was still Pending, so _idx is set to the last index and the next
                // MoveNext goes straight to MarkComplete.
                if (i == _profile.Commands.Count)
                {
                    _idx = i - 1;
                }
            }
            else //No restart data... so fresh capture... ensure we have an import manifest file.
            {
                // A fresh capture writes an import manifest with the replaceables to the output
                // folder and starts every command as Pending.
                VMExecutionTask.ImportManifest manifest = new VMExecutionTask.ImportManifest();
                manifest.Replaceables = _manifest.Replaceables;
                manifest.Save(_manifest.OutputFolder);

                foreach (VMExecutionProfile.Command cmd in _profile.Commands)
                {
                    _restart_data.CommandStates.Add(Controls.TaskControl.CommandStatusEnum.Pending);
                }
            }
        }

        /// <summary>
        /// Loads the profile, opens the logs, fills in the replaceables and connects the task list;
        /// it must run before any command, because MoveNext and CommandStatusChanged rely on
        /// _profile and _logger.
        /// </summary>
        private void Init(bool append_log)
        {
            try
            {
                using (FileStream fs = new FileStream(_manifest.ExecutionProfilePath, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(List<VMExecutionProfile>));
                    // The file holds a list of profiles, and only its first entry is used.
                    _profile = ((List<VMExecutionProfile>)xs.Deserialize(fs))[0];
                }
            }
            catch (Exception ex)
            {
                throw new ApplicationException(String.Format("Failed to open the execution profile file {0} due to error: {1}", _manifest.ExecutionProfilePath, ex.Message));
            }
            foreach (VMExecutionProfile.Command cmd in _profile.Commands)
            {
                if (cmd.Name == "<AllowReboot>")
                {
                    _allows_reboot = true;
                    break;
                }
            }
            try
            {
                _logger = new Logger(_manifest.LogFile, append_log);
                // Read-only stream for the main window, opened with ReadWrite sharing so it can
                // coexist with the logger's handle on the same file.
                _main_window.Log = new FileStream(_manifest.LogFile, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (Exception ex)
            {
                throw new ApplicationException(String.Format("Failed to open the log file {0} due to error: {1}", _manifest.LogFile, ex.Message));
            }
            // Profile replaceables are copied in first, so the fixed App: and Capture: entries set
            // after them take precedence over any with the same key.
            foreach (KeyValuePair<string, string> kvp in _profile.ProfileReplaceables)
            {
                _manifest.Replaceables[kvp.Key] = kvp.Value;
            }
            _manifest.Replaceables["App:InstallCommand"] = _manifest.InstallCommand;
            _manifest.Replaceables["App:InstallDriveLetter"] = _manifest.InstallDriveLetter;
            _manifest.Replaceables["App:InstallWrkDir"] = _manifest.InstallWrkDir;
            _manifest.Replaceables["App:Manufacturer"] = "";
            _manifest.Replaceables["App:Name"] = "";
            _manifest.Replaceables["App:Version"] = "";
            _manifest.Replaceables["Capture:ImportInputFile"] = _profile.SetOutputFileToInputFile.ToString();
            _manifest.Replaceables["Capture:InputFile"] = _manifest.InputFile;
            _manifest.Replaceables["Capture:Mode"] = "AppCapture";
            _manifest.Replaceables["Capture:OutputDirectory"] = _manifest.OutputFolder;
            _manifest.Replaceables["Capture:OutputFile"] = _manifest.OutputFilename;
            _tasks_ctrl.SetProfile(_profile);
            _tasks_ctrl.CommandStatusChanged += new Controls.TaskListControl.CommandStatusChangedDelegate(CommandStatusChanged);
        }

        /// <summary>
        /// Records a command's status in the restart states at that command's position, found by
        /// reference in the profile's list; an empty profile records nothing.
        /// </summary>
        private void CommandStatusChanged(VMExecutionProfile.Command cmd, Controls.TaskControl.CommandStatusEnum state)
        {
            if (_profile.Commands.Count == 0)
            {
                return;
            }
            int i = 0;
            foreach (VMExecutionProfile.Command iter_cmd in _profile.Commands)
            {
                if (iter_cmd == cmd)
                {
                    break;
                }
                i++;
            }
            _restart_data.CommandStates[i] = state;
        }


        //Closing
        internal bool CanClose(System.Windows.Forms.CloseReason closeReason)
        {
            // Allowed without prompting only once a reboot has been triggered.
            if (_can_close)
            {
                _logger.LogLine("Requested close allowed.");
                return true;
            }
            switch (closeReason)
            {
                // Refusing the close cancels the shutdown; the request is remembered so MoveNext
                // can reboot at the next "<AllowReboot>" command.
                case CloseReason.WindowsShutDown:
                    _reboot_requested = true;
                    _logger.LogLine("A windows shutdown request was detected.");
                    return false;
                default:
                    // While the capture is Running the user must confirm; a Yes saves a Cancelled
                    // result before closing, and in any other status the window closes freely.
                    if (_result != null && _result.Status == CaptureResult.StatusEnum.Running)
                    {
                        if (MessageBox.Show(_main_window, "Are you sure you wish to cancel this capture?", "Cancel AppCapture", MessageBoxButtons.YesNo)
                                == DialogResult.Yes)
                        {
                            _result.Status = CaptureResult.StatusEnum.Cancelled;
                            SaveResult();
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    return true;
            }
        }

        //IDisposable Members
        public void Dispose()
        {
            // Dispose(true) terminates the processes registered for termination.
            Dispose(true);
        }

        public void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Each tracked process is terminated with uint.MaxValue, any failure is
                    // ignored, and it is then disposed, so one failed termination does not stop
                    // the others.
                    foreach (IProcess process in _processes_for_termination)
                    {
                        try
                        {
                            process.Terminate(uint.MaxValue);
                        }
                        catch
                        {
                        }
                        process.Dispose();
                    }
                }
                // Later calls do nothing; Dispose(false) only sets this flag.
                _disposed = true;
            }
        }
    }

}
