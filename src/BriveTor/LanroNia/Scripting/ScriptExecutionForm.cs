/*
 * Runs a script method on a background thread while the form keeps pumping UI messages, and hands
 * the script this form as its controller, logger and GUI. Log text goes as UTF-16 into a temp file
 * through a write stream, and a second read stream on the same file is given to the log panel.
 * Changes to status, progress or status text push a TaskStatus snapshot, naming the log file, to
 * an optional listener. When a GUI property is used from the script thread, it runs on the UI
 * thread through Invoke. Load must run before ExecuteScript, because ExecuteScript uses the header
 * control that Load creates.
 */
using System;
using System.Linq;
using System.Text;
using BriveTor.LanroNia.Scripting.Controls;
using AppCapture.Controls;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace BriveTor.LanroNia.Scripting {
	internal partial class ScriptExecutionForm : Form, IActionController, ILogger, IGUI, IDisposable, IAdvancedController {
		LogPanelControl _log_ctrl = null;
		HeaderControl _header_ctrl = null;
		Control _fn_control = null;

		FileStream _log_stream_write;
		FileStream _log_stream_read;

		TaskStatusEnum _status;
		ScriptParams _script_params;

		Thread _script_thread;

		bool _cancel_requested = false;
		/// <summary>
		/// Thrown by AbortOnCancel; ExecuteScript checks for it inside the reflection wrapper so
		/// that it can report Cancelled rather than Failed.
		/// </summary>
		class TaskCancelledException : Exception {}

		public ScriptExecutionForm(ScriptParams script_params) {
			_script_params = script_params;

			string temp_file = System.IO.Path.GetTempFileName();
			// The writer deletes the file when it closes, and its sharing flags let the read
			// handle below open the same file.
			_log_stream_write = new FileStream(temp_file, FileMode.Create, FileAccess.Write, FileShare.Read | FileShare.Write | FileShare.Delete, 1024, FileOptions.DeleteOnClose);
			// The reader has to share Delete, or the writer's DeleteOnClose would conflict with
			// this open handle.
			_log_stream_read = new FileStream(temp_file, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete);

			InitializeComponent();
		}

		private void ScriptExecutionForm_Load(object sender, EventArgs e) {
			splitContainer1.Visible = false;

			_log_ctrl = new LogPanelControl(splitContainer1);
			// Must follow creation of _log_ctrl, because the Log setter writes straight into it.
			this.Log = _log_stream_read;

			_log_ctrl.Dock = DockStyle.Fill;
			splitContainer1.Panel1.Controls.Add(_log_ctrl);
			splitContainer1.Visible = true;

			string header_text = "Executing action script on application: " + this.Application.Name + Environment.NewLine + "Source Path: " + this.Application.SourcePath;
			_header_ctrl = new HeaderControl(header_text, null);
			_header_ctrl.Dock = DockStyle.Fill;
			this.pnlHeader.Controls.Add(_header_ctrl);

			_log_ctrl.ExpandLog();

		}

		Stream Log {
			set {
				_log_ctrl.Log = value;
			}
		}

		internal void ShowError(string err) {
			_header_ctrl.lblHeader.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Red);
			_header_ctrl.lblHeader.Text = err;
		}

		internal void ExecuteScript(System.Reflection.MethodInfo method, object instance) {
			_header_ctrl.btnCancel.Click += new EventHandler(btnCancel_Click);

			Exception err = null;
			// The thread body turns the script's outcome into a final Status and always brackets
			// the run with timestamps in the log.
			_script_thread = new Thread(delegate() {

				try {
					try {
						this.WriteTimestamp();
						Status = TaskStatusEnum.Running;
						
						// The method is called with this form as its single argument, and the
						// TaskStatusEnum it returns becomes the final status.
						Status = (TaskStatusEnum)method.Invoke(instance, new object[] { this } );
					} catch(System.Reflection.TargetInvocationException e) {
						// Reflection wraps exceptions thrown by the script, so the inner exception
						// is checked; the check is an exact type match.
						if(e.InnerException.GetType() == typeof(TaskCancelledException)) {
							this.WriteLine();
							this.WriteLine("Task was cancelled");
							Status = TaskStatusEnum.Cancelled;
						} else {
							this.WriteLine(e.InnerException.Message);
							Status = TaskStatusEnum.Failed;
						}
					} catch(Exception f) {
						Status = TaskStatusEnum.Failed;
						this.WriteError(f.Message);
						err = f;
					}
				} finally {
					this.WriteLine();
					this.WriteTimestamp();

					// Sends one last snapshot after the closing timestamp so the listener sees the
					// finished log.
					UpdateStatus(); // update status for logfile, as log ctrl will likely be closed
				}
			});

			_script_thread.Start();

			// Waiting in 50 ms slices with DoEvents keeps the form responsive, and it lets the
			// script thread's Invoke calls run on the UI thread; a plain Join would block those
			// calls forever.
			while(!_script_thread.Join(50)) {
				System.Windows.Forms.Application.DoEvents();
			}

			if(err != null) {
				throw err;
			}
		}

		/// <summary>
		/// The first click only sets the flag and raises OnCancelRequested. Any later click, once
		/// the thread exists, offers to abort the thread at once.
		/// </summary>
		void btnCancel_Click(object sender, EventArgs e) {
			if(_cancel_requested && _script_thread != null) {

				if(MessageBox.Show(this, "The script will be cancelled when it next checks for cancellation.\r\n\r\nDo you wish to force immediate cancellation?\r\n\r\nThis may leave some files or Virtual Machines in an unusual state and should only be used when necessary.", "Force Cancellation", MessageBoxButtons.YesNo) == DialogResult.Yes) {
					_script_thread.Abort();
				}
			}

			_cancel_requested = true;

			if(OnCancelRequested != null) {
				OnCancelRequested();
			}
		}

		#region IController Members
		public IGUI GUI {
			get { return this; }
		}


		public ApplicationDetails Application {
			get { return _script_params.ApplicationDetails; }
		}


		ILogger IActionController.Log {
			get { return this; }
		}

		public TaskStatusEnum Status {
			get {
				return _status;
			}
			set {
				_status = value;

				UpdateStatus();
			}
		}

		/// <summary>
		/// Builds a snapshot from the current status, text and progress; reading those properties
		/// marshals to the UI thread when needed. Exceptions from the listener are swallowed so
		/// they cannot change the script's outcome.
		/// </summary>
		void UpdateStatus() {
			if(_script_params.AcceptsStatus != null) {

				TaskStatus ts = new TaskStatus {
					Status = this.Status,
					LogFile = _log_stream_read.Name,
					StatusText = this.StatusText,
					PercentComplete = this.ProgressPercent,
				};

				try {
					_script_params.AcceptsStatus.StatusChanged(ts);
				} catch {
				}
			}
		}

		public bool CancelRequested {
			get {
				return _cancel_requested;
			}
		}

		/// <summary>
		/// Scripts call this at the points where they can stop; it has no effect until Cancel has
		/// been clicked.
		/// </summary>
		public void AbortOnCancel() {
			if(CancelRequested) {
				throw new TaskCancelledException();
			}
		}

		public event CancelRequestedDelegate OnCancelRequested;

		#endregion

		#region ILogger Members

		internal void WriteLine() {
			this.WriteLine(string.Empty);
		}
		class LogLock { }
		public void WriteLine(string text) {
			// Locking on a type object gives one lock for the whole process, shared by every form
			// instance. The lock is reentrant, so WriteError and WriteWarning can hold it while
			// calling WriteLine.
			lock(typeof(LogLock)) {
				try {
					// Each write is flushed straight away so the reader sees new text promptly;
					// write errors are ignored.
					byte[] buf = Encoding.Unicode.GetBytes(text + Environment.NewLine);
					_log_stream_write.Write(buf, 0, buf.Length);
					_log_stream_write.Flush();
				} catch { }
			}
		}

		/// <summary>
		/// Produces "Timestamp: yyyy-MM-ddTHH:mm:ss", with a trailing Z only for UTC, then a blank
		/// line.
		/// </summary>
		public void WriteTimestamp(bool localTime) {
			DateTime now = localTime ? DateTime.Now : DateTime.UtcNow;
			
			StringBuilder ts = new StringBuilder("Timestamp: ");
			{
				ts.Append(now.ToString("yyyy-MM-dd"));

				ts.Append('T');

				ts.Append(now.ToString("HH:mm:ss"));

				if(!localTime) {
					ts.Append('Z');
				}
			}
			
			this.WriteLine(ts.ToString());
			this.WriteLine(string.Empty);
		}

		public void WriteTimestamp() {
			this.WriteTimestamp(/*localtime*/false);
		}

		public void Write(string text) {
			lock(typeof(LogLock)) {
				try {
					byte[] buf = Encoding.Unicode.GetBytes(text);
					_log_stream_write.Write(buf, 0, buf.Length);
					_log_stream_write.Flush();
				} catch {}
			}
		}

		public void WriteError(string text) {
			lock(typeof(LogLock)) {
				this.WriteLine("---ERROR---" + Environment.NewLine + text + Environment.NewLine);
			}
		}

		public void WriteWarning(string text) {
			lock(typeof(LogLock)) {
				this.WriteLine("---WARNING---" + Environment.NewLine + text + Environment.NewLine);
			}
		}

		public Stream BaseStream {
			get {
				return _log_stream_write;
			}
		}
		#endregion

		#region IScriptGUI Members
		delegate string StringGetDelegate();
		delegate void StringSetDelegate();
		delegate int IntGetDelegate();
		delegate void IntSetDelegate();
		delegate void ControlSetDelegate();

		/// <summary>
		/// From another thread, the accessor runs itself again on the UI thread through Invoke and
		/// returns that result.
		/// </summary>
		public string HeaderText {
			get {
				if(this.InvokeRequired) {
					return (string)this.Invoke((StringGetDelegate)delegate() { return this.HeaderText; });
				} else {
					return _header_ctrl.lblHeader.Text;
				}
			}
			set {
				if(this.InvokeRequired) {
					this.Invoke((StringSetDelegate)delegate() { this.HeaderText = value; });
				} else {
					_header_ctrl.lblHeader.Text = value;
				}
			}
		}

		public int ProgressPercent {
			get {
				if(this.InvokeRequired) {
					return (int)this.Invoke((IntGetDelegate)delegate() { return this.ProgressPercent; });
				} else {
					return _log_ctrl.LogControl.progressBar1.Value;
				}
			}
			set {
				if(this.InvokeRequired) {
					this.Invoke((IntSetDelegate)delegate() { this.ProgressPercent = value; });
				} else {
					// ProgressBar throws if the value is outside its Minimum..Maximum range; the
					// setter always switches the bar to continuous style.
					_log_ctrl.LogControl.progressBar1.Style = ProgressBarStyle.Continuous;
					_log_ctrl.LogControl.progressBar1.Value = value;

					UpdateStatus();
				}
			}
		}

		public string StatusText {
			get {
				if(this.InvokeRequired) {
					return (string)this.Invoke((StringGetDelegate)delegate() { return this.StatusText; });
				} else {
					return _log_ctrl.LogControl.lblStatusText.Text;
				}
			}
			set {
				if(this.InvokeRequired) {
					this.Invoke((StringSetDelegate)delegate() { this.StatusText = value; });
				} else {
					_log_ctrl.LogControl.lblStatusText.Text = value;

					UpdateStatus();
				}
			}
		}

		/// <summary>
		/// Unlike the setter, the getter does not marshal; it just returns the stored field.
		/// </summary>
		public Control CustomControl {
			get {
				return _fn_control;
			}
			set {
				if(this.InvokeRequired) {
					this.Invoke((ControlSetDelegate)delegate() { this.CustomControl = value; });
				} else {
					_fn_control = value;

					// Empties Panel2 so at most one custom control is shown; a null value just
					// leaves the panel empty.
					while(splitContainer1.Panel2.Controls.Count > 0) {
						splitContainer1.Panel2.Controls.RemoveAt(0);
					}

					if(_fn_control != null) {
						_fn_control.Dock = DockStyle.Fill;
						splitContainer1.Panel2.Controls.Add(_fn_control);
					}
				}
			}
		}

		/// <summary>
		/// Goes to Dispose(true), which closes both log streams; closing the writer deletes the
		/// temp file.
		/// </summary>
		void IDisposable.Dispose() {
			this.Dispose(/*disposing*/true);
		}


		public string WebServicesBaseUrl {
			get { return _script_params.WebServicesBaseUrl; }
		}

		public string WebServicesToken {
			get { return _script_params.WebToken; }
		}

		public ILanroNiaFunctions LanroNiaFunctions {
			get { return _script_params.LanroNiaFunctions; }
		}

		#endregion

		private void ScriptExecutionForm_FormClosing(object sender, FormClosingEventArgs e) {
			// Closing is refused only while Status is Running; once the script finishes or is
			// cancelled, the status changes and the form can close.
			if(this.Status == TaskStatusEnum.Running) {
				MessageBox.Show(this, "The running script must complete or be cancelled before the window can close.", "Cannot Close");
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Runs fn synchronously on the UI thread, passing state; when called on the UI thread it
		/// simply calls fn.
		/// </summary>
		public void Invoke(System.Action<object> fn, object state) {
			if(this.InvokeRequired) {
				base.Invoke(fn, new object[] { state });
			} else {
				fn(state);
			}
		}
	}

	/// <summary>
	/// A serializable snapshot of progress. Its setters are internal, so only this assembly fills
	/// it in.
	/// </summary>
	[Serializable]
	public class TaskStatus {

		TaskStatusEnum _status;
		string _log_file;
		string _status_text;
		int _percent;

		public int PercentComplete {
			get { return _percent; }
			internal set { _percent = value; }
		}

		public string StatusText {
			get { return _status_text; }
			internal set { _status_text = value; }
		}

		public string LogFile {
			get { return _log_file; }
			internal set { _log_file = value; }
		}

		public TaskStatusEnum Status {
			get { return _status; }
			internal set { _status = value; }
		}

		/// <summary>
		/// Uses the same sharing flags as the form's streams so the log can be read while it is
		/// still being written; the file exists only until the form's writer closes.
		/// </summary>
		public Stream OpenLogStream() {
			return new FileStream(_log_file, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete);
		}
	}

	[Serializable]
	public class ScriptParams {

		string _web_token;
		string _web_services_base_url;
		TaskManager.Tasks.VMExecutionProfile _profile;
		/// <summary>
		/// Starts with an empty ApplicationDetails, so Application is not null unless a caller sets
		/// it to null.
		/// </summary>
		ApplicationDetails _application_details = new ApplicationDetails();
		IAcceptScriptStatus _accepts_status;
		ILanroNiaFunctions _lanronia_fns;

		public IAcceptScriptStatus AcceptsStatus {
			get { return _accepts_status; }
			set { _accepts_status = value; }
		}

		public ILanroNiaFunctions LanroNiaFunctions {
			get { return _lanronia_fns; }
			set { _lanronia_fns = value; }
		}

		public ApplicationDetails ApplicationDetails {
			get { return _application_details; }
			set { _application_details = value; }
		}

		public string WebServicesBaseUrl {
			get { return _web_services_base_url; }
			set { _web_services_base_url = value; }
		}

		public string WebToken {
			get { return _web_token; }
			set { _web_token = value; }
		}

		public TaskManager.Tasks.VMExecutionProfile ExecutionProfile {
			get { return _profile; }
			set { _profile = value; }
		}
	}
}
