/*
 * Runs a batch import of source files through a GuiTaskBroker and reports how each file progresses
 * and what application it produced. BeginImport builds a TaskConfig XML document, either for
 * install capture on a VM or for loading MSI files directly. It then registers a FileTasks entry
 * and a ProcessingState for each input and starts the broker. OnTaskStatusChanged updates the
 * per-file state, records log paths, can show the VM GUI form, and raises FileImportStateChanged;
 * _tm_Finished sets the finished flag and raises Finished. After waiting, GetApplication reads the
 * results log for the loader task id and polls the server until that task yields an application
 * id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

using TaskManager;
using TaskManager.Tasks;
using System.Xml.Serialization;

namespace Obrotro.SDK.BriveTor
{
	public class Import : IDisposable
	{

		Server server;
		string outputFolder;
		string vmConfigurationName;
		string executionProfileName;
		/// <summary>
		/// Pairs copied into the execution profile's ProfileReplaceables; entries with a null or
		/// empty key are skipped and other values overwrite existing keys.
		/// </summary>
		Dictionary<string, string> replaceables;
		string saveGeneratedMsiFolder;
		IceValidationConfig iceValidationConfig;
		bool saveDetailsLogs;
		bool hideUserInterface;
		SynchronizationContext synchronizationContext;

		/// <summary>
		/// Constructor for install-capture imports: the chained constructor checks the helper files
		/// first, then the VM-specific settings are stored. With the shorter constructor these
		/// fields stay null or false, so hideUserInterface is false and the VM GUI may be shown.
		/// </summary>
		internal Import(Server server, string outputFolder, string vmConfigurationName, string executionProfileName, Dictionary<string, string> replaceables, string saveGeneratedMsiFolder, IceValidationConfig iceValidationConfig, bool saveDetailsLogs, bool hideUserInterface, SynchronizationContext synchronizationContext) :
			this (server, outputFolder, saveGeneratedMsiFolder, iceValidationConfig, saveDetailsLogs, synchronizationContext )
		{
			this.vmConfigurationName = vmConfigurationName;
			this.executionProfileName = executionProfileName;
			this.replaceables = replaceables;
			this.hideUserInterface = hideUserInterface;
		}

		/// <summary>
		/// Created on the first status that carries a GUI control, and closed by _tm_Finished and
		/// Dispose.
		/// </summary>
		TaskManager.Tasks.VMExecutionTaskControls.TaskGuiDisplayForm _vmrc;
		GuiTaskBroker _tm;
		/// <summary>
		/// Set only in _tm_Finished and never reset.
		/// </summary>
		bool _is_finished;
		EventHandler _finished;
		/// <summary>
		/// Maps each broker FileTasks back to the caller's details object; OnTaskStatusChanged
		/// indexes it with status.File, so a status for an unregistered file throws
		/// KeyNotFoundException.
		/// </summary>
		Dictionary<GuiTaskBroker.FileTasks, IImportDetails> _import_filetasks = new Dictionary<GuiTaskBroker.FileTasks, IImportDetails> ();
		/// <summary>
		/// One state object per details, changed in place by OnTaskStatusChanged;
		/// GetProcessingState hands out the same instance, so callers see later updates.
		/// </summary>
		Dictionary<IImportDetails, ProcessingState> _import_states = new Dictionary<IImportDetails, ProcessingState> ();
		/// <summary>
		/// Holds the latest log path for each details; the status handler overwrites it and
		/// GetLogFilePath reads it.
		/// </summary>
		ConcurrentDictionary<IImportDetails, string> _import_logs = new ConcurrentDictionary<IImportDetails, string>();

		internal Import(Server server, string outputFolder, string saveGeneratedMsiFolder, IceValidationConfig iceValidationConfig, bool saveDetailsLogs, SynchronizationContext synchronizationContext)
		{
			// Helper tools are looked up next to the TaskManager assembly, not next to this one.
			var assembly = Assembly.GetAssembly (typeof(GuiTaskBroker));
			var directory = Path.GetDirectoryName (assembly.Location);
            var filesToCheck = new[] {
                Path.Combine (directory, "bzip2.dll"),
                Path.Combine (directory, "MsiContentExtractor.dll"),
                Path.Combine (directory, "MsiFileExtractor.exe"),
				Path.Combine (directory, "PeDotNumper.exe"),
                Path.Combine (directory, "PeDumper.exe")
            };
		
			// All missing paths are collected so the exception lists every one, one per line;
			// construction fails before any field is set.
			var missingFiles = filesToCheck.Where (f => !File.Exists (f)).ToArray();
			if (missingFiles.Any()) {
				throw new BriveTorException (String.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_ImportMissingFiles, string.Join(Environment.NewLine, missingFiles)));
			}

			this.server = server;
			this.outputFolder = outputFolder;
			this.saveGeneratedMsiFolder = saveGeneratedMsiFolder;
			this.iceValidationConfig = iceValidationConfig;
			this.saveDetailsLogs = saveDetailsLogs;
			this.synchronizationContext = synchronizationContext;
		}

		/// <summary>
		/// Builds the install-capture configuration: the VM configuration with a HideUserInterface
		/// attribute, the MSI task XML, one capture command per file, the loader file entries and
		/// optional ICE validation. It then starts the broker. Unknown VM configuration or
		/// execution profile names raise ArgumentException.
		/// </summary>
		internal void BeginImport(IEnumerable<InstallCaptureSourceDetails> importDetails)
		{
			var task_config_xml = new XmlDocument();
			var task_config_root = (XmlElement)task_config_xml.AppendChild(task_config_xml.CreateElement("TaskConfig"));
			var userFacade = new BriveTor.Facades.UserFacade(server);
			var vmConfigurations = userFacade.GetVMConfigurations();
		    // Names match ignoring case under the current culture; with duplicate names the first
		    // one wins.
		    var selectedVMConfigs = vmConfigurations.FirstOrDefault(cfg => cfg.Name.Equals(vmConfigurationName, StringComparison.CurrentCultureIgnoreCase));
		    if (selectedVMConfigs == null) {
				throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_MissingById, "VM Configuration", vmConfigurationName));
			}
			var vmConfigFacade = new XmlDocument();
			try {
				// Any load failure, such as empty or malformed ConfigXml, is rethrown below as an
				// ArgumentException that keeps the original as inner exception.
				vmConfigFacade.LoadXml(selectedVMConfigs.ConfigXml);
				vmConfigFacade.DocumentElement.SetAttribute("HideUserInterface", hideUserInterface ? "1" : "0");
			} catch (Exception ex) {
				throw new ArgumentException (String.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_VMConfiguration_FailedToLoad, vmConfigurationName), ex);
			}
			// The node comes from another XmlDocument, so it must be deep-imported before it can
			// be appended here.
			var importedVMConfigsXml = (XmlElement)task_config_xml.ImportNode(vmConfigFacade.DocumentElement, true);
			task_config_root.AppendChild(importedVMConfigsXml);
            var executionprofiles = userFacade.GetExecutionProfiles();
            var executionprofile = executionprofiles.FirstOrDefault(p => p.Name.Equals(executionProfileName, StringComparison.CurrentCultureIgnoreCase));
            if(executionprofile == null) {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_MissingById, "Execution Profile", executionProfileName));
            }
            // Manual is only ever turned off: a manual profile runs unattended when the UI is
            // hidden, and a non-manual profile stays as it is.
            if (executionprofile.Manual) {
                executionprofile.Manual = !hideUserInterface;
            }
            if (replaceables != null) {
                foreach (var r in replaceables.Where(kvp => !String.IsNullOrEmpty(kvp.Key))) {
                    executionprofile.ProfileReplaceables[r.Key] = r.Value;
                }
            }
			// The two Configure calls below search the whole document for their elements, so they
			// must run after the VM configuration and this MSI XML are in place; a missing element
			// makes them do nothing.
			BriveTorLoadConfiguration.buildMSIXml(task_config_root, saveGeneratedMsiFolder, iceValidationConfig != null, saveDetailsLogs);

			ConfigureLegacySetupCaptureTasks(task_config_xml, importDetails, executionprofile);
			ConfigureASMMsiLoaderTask (task_config_xml, importDetails);

			if (iceValidationConfig != null) {
                    BriveTorLoadConfiguration.ConfigureIceLoaderTask(task_config_xml, iceValidationConfig.Cub, iceValidationConfig.ValidatorExe, iceValidationConfig.ValidatorArguments);
			}

			// The broker receives the configuration as a serialized string together with the
			// server URL and logon token.
			_tm = new GuiTaskBroker(
				synchronizationContext,
				"BriveTor SDK",
				"BriveTor SDK",
				server.ServerUrl,
				task_config_xml.InnerXml,
				server.LogonToken,
				3
			);
			_tm.Configuration.OutputLocation = TaskManager.Config.OutputLocationEnum.COMMON_FOLDER;
            _tm.Configuration.CommonFolder = outputFolder;
			_tm.ResultsDir=outputFolder;
			_tm.UserAgent="BriveTor SDK";
			// Subscribed before Start so no status raised by the run is missed.
			_tm.TaskStatusChanged += OnTaskStatusChanged;
			{
				var tasks = new List<TaskManager.GuiTaskBroker.FileTasks>();
				foreach (var import_detail in importDetails) {
					var tasks_of_file = new TaskManager.GuiTaskBroker.FileTasks (import_detail.SourceFilePath);
					tasks.Add (tasks_of_file);
					// Dictionary.Add throws on a repeated details object, so each details instance
					// may appear only once per import.
					_import_filetasks.Add (tasks_of_file, import_detail);
					_import_states.Add (import_detail, new ProcessingState ());
				}
				_tm.Finished += _tm_Finished;
				_tm.Start (tasks);
			}
		}

		bool _disposed;

		public bool IsFinished {
			get { return _is_finished; }
		}

		/// <summary>
		/// TimeSpan.MaxValue is the sentinel for no time limit.
		/// </summary>
		public void WaitForCompletion()
		{
			WaitForCompletion (TimeSpan.MaxValue);
		}

		/// <summary>
		/// Pumps a dispatcher frame on the calling thread instead of blocking it, so work queued to
		/// this thread's dispatcher keeps running. A 1000 ms timer checks for completion or
		/// timeout. With a 5 s timeout the frame ends at the first tick after more than 5 s, about
		/// 6 s in. The result is false when the wait timed out.
		/// </summary>
		public bool WaitForCompletion(TimeSpan timeout)
		{
			using (var frameCompleted = new ManualResetEvent (false)) {
				var start = DateTime.Now;
				var t = new System.Timers.Timer (1000);
				var frame = new System.Windows.Threading.DispatcherFrame (true);
				var dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
				t.Elapsed += (o, e) => {
					// && binds tighter than ||, so the loop stops when finished, or when a finite
					// timeout has passed.
					if (IsFinished || timeout != TimeSpan.MaxValue && DateTime.Now - start > timeout) {
						t.Enabled = false;
						frame.Continue = false;
						dispatcher.BeginInvoke (System.Windows.Threading.DispatcherPriority.Normal, new Action (() => { }));	// wakes the frame's loop (Mono's does not wake when Continue is set)
					}
				};
				t.Start ();
				System.Windows.Threading.Dispatcher.PushFrame (frame);
				return IsFinished;
			}
		}

		/// <summary>
		/// Throws for details that were not passed to BeginImport.
		/// </summary>
		public ProcessingState GetProcessingState(IImportDetails details)
		{
			ProcessingState state;
			if (! _import_states.TryGetValue (details, out state)) {
				throw new ArgumentOutOfRangeException ("details");
			}
			return state;
		}

		/// <summary>
		/// Returns null until a status with a log file has arrived for that file.
		/// </summary>
		public string GetLogFilePath(IImportDetails details)
		{
			string state = null;
			_import_logs.TryGetValue (details, out state);
			return state;
		}

		public Application GetApplication(IImportDetails details)
		{
			return GetApplication (details, TimeSpan.MaxValue);
		}

		/// <summary>
		/// Requires the import to be finished. It first turns the file's final state into an
		/// exception where needed. It then finds the loader task id in the results log and polls
		/// that server task once a second until it completes, fails, is cancelled or the timeout
		/// passes.
		/// </summary>
		public Application GetApplication(IImportDetails details, TimeSpan timeout)
		{
			if (details == null) {
				throw new ArgumentNullException ("details");
			}
			if (! IsFinished) {
				throw new InvalidOperationException (Obrotro.SDK.BriveTor.Properties.Resources.Error_Import_NotFinished);
			}

			_tm.ResultsLog.Dispose ();

			var state = GetProcessingState (details);
			// Canceled and Failed map to their own exceptions, the failure one naming the log
			// file. A file still queued, paused or running after Finished is reported as an
			// internal error. Completed and unknown states go on.
			switch (state.State) {
			case RunningState.Canceled:
				throw new TaskCanceledException (Obrotro.SDK.BriveTor.Properties.Resources.Error_Import_Canceled);
			case RunningState.Failed:
				throw new ServerTaskException (String.Format(CultureInfo.CurrentCulture, Obrotro.SDK.BriveTor.Properties.Resources.Error_Import_Error, details.SourceFilePath, GetLogFilePath (details)));
			case RunningState.Queued:
			case RunningState.Paused:
			case RunningState.Running:
				throw new BriveTorException (Obrotro.SDK.BriveTor.Properties.Resources.Error_Import_AssertFinished);
			case RunningState.Completed:
			default:
				// continue below
				break;
			}

			// Find the task id that loaded the msi file
			var doc = new XmlDocument ();
			using (var results_fs = File.Open(_tm.ResultsLog.OutFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				doc.Load (results_fs);
			}
				
			// Matches the File element whose target attribute equals the source path exactly, case
			// included, and takes its ASMMsiLoaderTask child.
			var load_task = (XmlElement)doc.SelectSingleNode ("/TaskResults/File[@target=\"" + details.SourceFilePath + "\"]/ASMMsiLoaderTask");
			if (load_task == null) {
				throw new BriveTorException (String.Format (CultureInfo.CurrentCulture, "There was an error loading the file {0}. Check the log file {1}", details.SourceFilePath, GetLogFilePath(details)));
			}
			var load_task_id = load_task.GetAttribute ("load_taskid");
			if (string.IsNullOrEmpty (load_task_id)) {
				throw new BriveTorException (Obrotro.SDK.BriveTor.Properties.Resources.Error_Import_AssertMissingTaskId);
			}
			// Parsed with the invariant culture; a value of -1 is rejected with its own error.
			var load_task_id_nr = Int32.Parse (load_task_id, CultureInfo.InvariantCulture);
			if (load_task_id_nr == -1) {
				throw new BriveTorException (Obrotro.SDK.BriveTor.Properties.Resources.Error_Import_AssertTaskId);
			}

			var start_time = DateTime.Now;
			var processingTaskFacade = new Facades.ProcessingTaskFacade (server);
			// With TimeSpan.MaxValue the condition stays true, so polling continues until the
			// server task reaches a final status.
			while (DateTime.Now - start_time < timeout) {
				var taskStatus = processingTaskFacade.Read (load_task_id_nr);
				switch(taskStatus.Status) {
				case global::BriveTor.ASM.Common.WebServices.StatusEnum.CANCELLED:
					throw new TaskCanceledException (Obrotro.SDK.BriveTor.Properties.Resources.Error_Import_ServerTaskCanceled);
				case global::BriveTor.ASM.Common.WebServices.StatusEnum.COMPLETED:
					// The id begins two characters after the last colon: for a Result of
					// "Application id: 42" the colon is at index 14 and Substring(16) gives "42".
					var lastIndexOfColon = taskStatus.Result.LastIndexOf (':');
					var app_id = Int32.Parse (taskStatus.Result.Substring (lastIndexOfColon + 2), CultureInfo.InvariantCulture);
					// Reads the application by id and wraps it as a tracked application before
					// converting it.
					var trackedApplication = TrackedApplication.GetTracked(server, new Facades.ApplicationFacade (server).Read (new[] { app_id })[0]);
					return Application.FromTracked (trackedApplication);
				case global::BriveTor.ASM.Common.WebServices.StatusEnum.FAILED:
					throw new ServerTaskException (String.Format (CultureInfo.CurrentCulture, "The load task on the server failed with error: {0}", taskStatus.Result));
				case global::BriveTor.ASM.Common.WebServices.StatusEnum.QUEUED:
				case global::BriveTor.ASM.Common.WebServices.StatusEnum.RUNNING:
				case global::BriveTor.ASM.Common.WebServices.StatusEnum.PAUSED:
					Thread.Sleep (1000);
					break;
				}
			}
			throw new TimeoutException (Obrotro.SDK.BriveTor.Properties.Resources.Error_Import_GetApplicationTimeout);
		}

		/// <summary>
		/// A handler added after completion fires at once, so late subscribers still learn of the
		/// end; that call raises every handler attached so far.
		/// </summary>
		public event EventHandler Finished {
			add {
				_finished += value;
				if (IsFinished) {
					_finished(this, EventArgs.Empty);
				}
			}
			remove {
				_finished -= value;
			}
		}


		FileImportStateChangedEventHandler _statechanged;

		/// <summary>
		/// Copies the broker's status lines, times, name and description into the file's
		/// ProcessingState, derives its running state and percentage, stores the log path, updates
		/// the VM GUI and then raises FileImportStateChanged.
		/// </summary>
		void OnTaskStatusChanged(GuiTaskBroker.TaskStatus status)
		{
			var import_detail = _import_filetasks [status.File];
			var processing_state = _import_states [import_detail];
			processing_state.CurrentAction = status.StatusLineOne;
			processing_state.CurrentActionDetail = status.StatusLineTwo;
			// DateTime.MaxValue means the task has not ended, so DateEnded keeps its earlier
			// value.
			if (status.EndTime != DateTime.MaxValue) {
				processing_state.DateEnded = status.EndTime;
			}
			processing_state.DateStarted = status.StartTime;
			processing_state.Description = status.Description;
			processing_state.Name = status.Name;
			// A single task completing while the file still has tasks running is reported as
			// Running, so the file is not shown as Completed early.
			if (status.Status == TaskManager.TaskStatus.COMPLETE && status.File.Running) {
				processing_state.State = RunningState.Running;
			} else {
				processing_state.State = Convert (status.Status);
			}
			// Integer percentage: 3 of 8 tasks done gives 300 / 8 = 37; Math.Min keeps it at or
			// below 100.
			processing_state.Progress = Math.Min (100, status.File.CompletedTaskCount * 100 / Math.Max (status.File.TaskCount, 1)); //don't want a DivideByZero even if there are no tasks...

			// The indexer overwrites, so the most recent log file for the file wins.
			_import_logs [import_detail] = status.LogFile;
			DisplayVMGui (status);
			if (_statechanged != null) {
				_statechanged (this, import_detail, processing_state);
			}
		}

		/// <summary>
		/// Does nothing when the UI is hidden or the status has no GUI control. Otherwise it
		/// creates the host form if needed and swaps in this control unless it is already there,
		/// replacing any other IVMExecutionTaskGui. It then connects the control and shows the form
		/// if it is hidden.
		/// </summary>
		void DisplayVMGui (GuiTaskBroker.TaskStatus status)
		{
			if (hideUserInterface) {
				return;
			}
			if (status.TaskGui == null || status.TaskGui.Control == null) {
				return;
			}
			var taskGuiControl = status.TaskGui.Control;
			if (_vmrc == null) {
				_vmrc = new TaskManager.Tasks.VMExecutionTaskControls.TaskGuiDisplayForm ();
			}
			bool alreadyAdded = false;
			// Compares by reference to detect a control that is already hosted.
			foreach (var c in _vmrc.Controls) {
				if (c == taskGuiControl) {
					alreadyAdded = true;
					break;
				}
			}
			if (!alreadyAdded) {
				foreach (Control c in _vmrc.Controls) {
					if (c is IVMExecutionTaskGui) {
						_vmrc.Controls.Remove(c);
					}
				}
				_vmrc.Controls.Add (status.TaskGui.Control);
				status.TaskGui.Control.Dock = DockStyle.Fill;
				taskGuiControl.Visible = true;
				taskGuiControl.BringToFront ();
				((IVMExecutionTaskGui)taskGuiControl).Connect ();
			}
			if (!_vmrc.Visible) {
				// Shown with no owner window.
				_vmrc.Show (null);
			}
		}


		public event FileImportStateChangedEventHandler FileImportStateChanged {
			add {
				_statechanged += value;
			}
			remove {
				_statechanged -= value;
			}
		}

		/// <summary>
		/// Does nothing before BeginImport has created the broker or when no tasks are running.
		/// </summary>
		public void RequestCancel ()
		{
			if (_tm == null) {
				return;
			}
			if (!_tm.TasksRunning ()) {
				return;
			}
			_tm.Cancel ();
		}

		/// <summary>
		/// NONE maps to Queued and NEED_INPUT counts as Running; any other unlisted value throws
		/// InvalidEnumArgumentException.
		/// </summary>
		static RunningState Convert(TaskManager.TaskStatus taskStatus)
		{
			switch (taskStatus) {
			case TaskManager.TaskStatus.CANCELLED:
				return RunningState.Canceled;
			case TaskManager.TaskStatus.COMPLETE:
				return RunningState.Completed;
			case TaskManager.TaskStatus.FAILED:
				return RunningState.Failed;
			case TaskManager.TaskStatus.RUNNING:
				return RunningState.Running;
			case TaskManager.TaskStatus.NONE:
				return RunningState.Queued;
			case TaskManager.TaskStatus.NEED_INPUT:
				return RunningState.Running;
			default:
				throw new InvalidEnumArgumentException (String.Format(CultureInfo.CurrentCulture, Properties.Resources.Error_InvalidEnumerationValue, "TaskManager.TaskStatus", taskStatus));
			}
		}

		/// <summary>
		/// Clears the first ASMMsiLoaderTask element, children and attributes alike, then adds one
		/// FileSpecificConfig per file with the caller's GUID and, when present, the installation
		/// id. Does nothing when the element is absent.
		/// </summary>
		static void ConfigureASMMsiLoaderTask(XmlDocument task_config_xml, IEnumerable<InstallCaptureSourceDetails> importDetails)
		{
			var loaderTask = task_config_xml.SelectSingleNode ("//ASMMsiLoaderTask");
			if (loaderTask == null) {
				return;
			}
			loaderTask.RemoveAll ();
			foreach (var importDetail in importDetails) {
				var fileSpecificConfig = task_config_xml.CreateElement ("FileSpecificConfig");
				fileSpecificConfig.SetAttribute ("msi", importDetail.SourceFilePath);
				fileSpecificConfig.SetAttribute ("guididentifier", importDetail.GuidIdentifier.ToString());
				if (importDetail.InstallationId.HasValue) {
					fileSpecificConfig.SetAttribute ("installationid", importDetail.InstallationId.ToString());
				}
				fileSpecificConfig = (XmlElement)loaderTask.AppendChild (fileSpecificConfig);
			}
		}

		/// <summary>
		/// Forces the first VMExecutionTask into InstallCapture mode and rebuilds its FileCommands
		/// from scratch. Each file gets a FileCommand with its install command, working directory,
		/// optional drive letter and product details, plus its own serialized copy of the execution
		/// profile.
		/// </summary>
		static void ConfigureLegacySetupCaptureTasks(XmlDocument task_config_xml, IEnumerable<InstallCaptureSourceDetails> importDetails, VMExecutionProfile executionProfile)
		{
			var vmExecutionTask = task_config_xml.SelectSingleNode ("//VMExecutionTask");
			if (vmExecutionTask == null) {
				return;
			}

			// Reuses an existing CaptureMode element or appends a new one.
			var captureMode = vmExecutionTask.SelectSingleNode ("CaptureMode") ??
				vmExecutionTask.AppendChild (task_config_xml.CreateElement ("CaptureMode"));
			captureMode.InnerText = "InstallCapture";
		
			var fileCommands = vmExecutionTask.SelectSingleNode ("FileCommands");
			if (fileCommands == null) {
				fileCommands = task_config_xml.CreateElement ("FileCommands");
				vmExecutionTask.AppendChild (fileCommands);
			}
			// Drops earlier commands so only the files of this import remain.
			fileCommands.RemoveAll ();

			foreach (var importDetail in importDetails) {
				var fileCommand = task_config_xml.CreateElement ("FileCommand");
				fileCommand.SetAttribute ("file", importDetail.SourceFilePath);
				fileCommand.SetAttribute ("InstallCommand", importDetail.InstallCommand);
				fileCommand.SetAttribute ("InstallWrkDir", importDetail.InstallWorkingDirectory);
				if (importDetail.DriveLetter != null) {
					fileCommand.SetAttribute ("InstallDriveLetter", importDetail.DriveLetter.Value.ToString ());
				}
				if (importDetail.ProductName != null) {
					fileCommand.SetAttribute ("ApplicationName", importDetail.ProductName);
				}
				if (importDetail.ProductManufacturer != null) {
					fileCommand.SetAttribute ("ApplicationManufacturer", importDetail.ProductManufacturer);
				}
				if (importDetail.ProductVersion != null) {
					fileCommand.SetAttribute ("ApplicationVersion", importDetail.ProductVersion);
				}
				var importedExecutionProfile = task_config_xml.CreateElement ("ExecutionProfile");
				var serializer = new XmlSerializer (executionProfile.GetType ());
				var serializedDocument = new XmlDocument ();
				using (var sw = new StringWriter (CultureInfo.InvariantCulture)) {
					// The shared profile is changed only for this file's serialization and
					// restored afterwards, so each file gets its own LoadSourceFile value.
					var prev_val = executionProfile.SetOutputFileToInputFile;
					executionProfile.SetOutputFileToInputFile = importDetail.LoadSourceFile;
					serializer.Serialize (sw, executionProfile);
					executionProfile.SetOutputFileToInputFile = prev_val;
					serializedDocument.LoadXml (sw.ToString ());
				}
				// The serialized profile root is nested inside the ExecutionProfile element.
				importedExecutionProfile.InnerXml = serializedDocument.DocumentElement.OuterXml;
				fileCommand.AppendChild (importedExecutionProfile);
				fileCommands.AppendChild (fileCommand);
			}
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		void Dispose (bool disposing)
		{
			// Repeated calls do nothing, and so does a call with disposing false.
			if (_disposed || !disposing) return;
			_disposed = true;

			if (_vmrc != null) {
				_vmrc.Close ();
			}
			if (_tm != null) {
				_tm.Dispose ();
			}
		}

		/// <summary>
		/// Builds the direct MSI-load configuration with no VM. The MSI task XML comes first, then
		/// each file gets transform data for the detail extractor and a loader entry with a new
		/// GUID and no groups. Optional ICE validation follows, and the broker is started as in the
		/// other overload.
		/// </summary>
		internal void BeginImport(IEnumerable<ImportSourceDetails> importDetails)
		{
			var task_config_xml = new XmlDocument ();
			var task_config_root = (XmlElement)task_config_xml.AppendChild (task_config_xml.CreateElement ("TaskConfig"));
			BriveTorLoadConfiguration.buildMSIXml(task_config_root, saveGeneratedMsiFolder, iceValidationConfig != null, saveDetailsLogs);
			foreach (var importDetail in importDetails) {
				ConfigureMsiDetailExtractorTask (importDetail.SourceFilePath, importDetail.Transforms, task_config_xml);
				ConfigureASMMsiLoaderTask (importDetail.SourceFilePath, importDetail.Transforms, task_config_xml, null);
			}
			if (iceValidationConfig != null) {
				BriveTorLoadConfiguration.ConfigureIceLoaderTask (task_config_xml, iceValidationConfig.Cub, iceValidationConfig.ValidatorExe, iceValidationConfig.ValidatorArguments);
			}
			_tm = new GuiTaskBroker (
				synchronizationContext,
				"BriveTor SDK",
				"BriveTor SDK",
				server.ServerUrl,
				task_config_xml.InnerXml,
				server.LogonToken,
				3
			);
			_tm.Configuration.OutputLocation = TaskManager.Config.OutputLocationEnum.COMMON_FOLDER;
			_tm.Configuration.CommonFolder = outputFolder;
			_tm.ResultsDir=outputFolder;
			_tm.UserAgent="BriveTor SDK";
			_tm.TaskStatusChanged += OnTaskStatusChanged;
			{
				var tasks = new List<TaskManager.GuiTaskBroker.FileTasks>();
				foreach (var import_detail in importDetails) {
					var tasks_of_file = new TaskManager.GuiTaskBroker.FileTasks (import_detail.SourceFilePath);
					tasks.Add (tasks_of_file);
					_import_filetasks.Add (tasks_of_file, import_detail);
					_import_states.Add (import_detail, new ProcessingState ());
				}
				_tm.Finished += _tm_Finished;
				_tm.Start (tasks);
			}
		}

		/// <summary>
		/// Closes a visible VM form and disposes the results log. The flag is set before Finished
		/// is raised, so handlers already see IsFinished true and can call GetApplication.
		/// </summary>
		void _tm_Finished (object sender, EventArgs e)
		{
			if (_vmrc != null && _vmrc.Visible) {
				_vmrc.Close ();
			}
			_tm.ResultsLog.Dispose ();
			_is_finished = true;
			if (_finished != null) {
				_finished (this, EventArgs.Empty);
			}
		}

        /// <summary>
        /// Appends, without clearing, one FileSpecificConfig to the first ASMMsiLoaderTask element;
        /// each call makes a new random GUID. Transforms {"a.mst"} and groups {5} give an
        /// MSITransforms element with one Transform a.mst and a Groups element with Group id 5 and
        /// usegroup True. MSITransforms is always added, even when empty, while Groups appears only
        /// for a non-empty list.
        /// </summary>
        internal static void ConfigureASMMsiLoaderTask(string filename, IEnumerable<string> transforms, XmlDocument task_config_xml, IEnumerable<int> group_ids)
		{
			var asmMsiLoaderSubConfigElement = task_config_xml.SelectSingleNode ("//ASMMsiLoaderTask");
			var fileSpecificConfig = task_config_xml.CreateElement ("FileSpecificConfig");//element for this file
			fileSpecificConfig.SetAttribute ("msi", filename);
			fileSpecificConfig.SetAttribute ("guididentifier", Guid.NewGuid().ToString());

			var transformsXml = task_config_xml.CreateElement ("MSITransforms");
			if (transforms != null) {
				foreach (var t in transforms) {
					var transformFileXml = task_config_xml.CreateElement ("Transform");
					transformFileXml.InnerText = t;
					transformsXml.AppendChild (transformFileXml);
				}
			}
			fileSpecificConfig.AppendChild (transformsXml);

			if (group_ids != null && group_ids.Any ()) {
				var groupsXml = task_config_xml.CreateElement ("Groups");
				foreach (var group_id in group_ids) {
					var groupXml = task_config_xml.CreateElement ("Group");
					groupXml.SetAttribute ("id", group_id.ToString (CultureInfo.InvariantCulture));
					groupXml.SetAttribute ("usegroup", "True");
					groupsXml.AppendChild (groupXml);
				}
				fileSpecificConfig.AppendChild (groupsXml);
			}

			fileSpecificConfig = (XmlElement)asmMsiLoaderSubConfigElement.AppendChild (fileSpecificConfig);
		}

		/// <summary>
		/// Keeps a single MSITransformData entry per MSI path under the MsiDetailExtractorTask
		/// element's MSITransforms. A second call for the same path replaces the earlier entry
		/// instead of adding another. The document must contain an MsiDetailExtractorTask element.
		/// </summary>
		internal static void ConfigureMsiDetailExtractorTask(string filename, IEnumerable<string> transforms, XmlDocument task_config_xml)
		{
			var msiDetailExtractorSubConfigElement = task_config_xml.SelectSingleNode ("//MsiDetailExtractorTask");
			var extractedTransforms = msiDetailExtractorSubConfigElement.SelectSingleNode ("MSITransforms");
			if (extractedTransforms == null) {
				extractedTransforms = task_config_xml.CreateElement ("MSITransforms");
				msiDetailExtractorSubConfigElement.AppendChild (extractedTransforms);
			} else {
				// Matches the path by exact string comparison; ToList takes a snapshot so nodes
				// can be removed while iterating.
				foreach (var existing in extractedTransforms.ChildNodes.OfType<XmlElement> ().Where (x => x.GetAttribute ("msi") == filename).ToList ()) {
					extractedTransforms.RemoveChild (existing);
				}
			}

			var transformPerFileXml = task_config_xml.CreateElement ("MSITransformData");
			transformPerFileXml.SetAttribute ("msi", filename);
			transformPerFileXml = (XmlElement)extractedTransforms.AppendChild (transformPerFileXml);
			if (transforms != null) {
				foreach (var t in transforms) {
					var transformFileXml = task_config_xml.CreateElement ("Transform");
					transformFileXml.InnerText = t;
					transformPerFileXml.AppendChild (transformFileXml);
				}
			}
		}
	}
}
