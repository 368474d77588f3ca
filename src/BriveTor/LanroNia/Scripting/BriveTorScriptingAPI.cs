/*
 * Builds and runs VM execution tasks for the current application from scripts, and saves
 * application reports. Each RunExecutionProfile overload resolves an execution profile, either by
 * name from the server's list or from an ExecutionProfileBuilder. It then applies caller
 * replaceable values and resolves a VM configuration through the web services. build_config_params
 * merges these into one task configuration XML. CaptureImpl runs a VMExecutionTask from that XML,
 * with its log written into the controller's log stream through NonClosingStreamWrapper.
 * TaskController relays the task's status and GUI control to the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using TaskManager;
using TaskManager.Tasks;
using Logger = TaskManager.Logger;
using System.Web.Services.Protocols;
using BriveTor.ASM.Common.WMIWrapper;
using System.Xml;

namespace BriveTor.LanroNia.Scripting
{
    public static class ProductionManager
    {
        /// <summary>
        /// Named-profile entry point: the controller must also implement IAdvancedController. A
        /// null profile_name takes the first server profile, and a null vm_config_name falls back
        /// to the user's saved default configuration.
        /// </summary>
        public static void RunExecutionProfile(IActionController controller, string profile_name, Dictionary<string, string> profile_replaceable_values, string vm_config_name )
        {
            IAdvancedController iac = controller as IAdvancedController;
            if( iac == null )
                throw new System.ApplicationException("ProductionManager.RunExecutionProfile: controller does not support required interface");

            //-- get the execution profile
            VMExecutionProfile profile = GetProfile( iac, profile_name );

            //-- get the vm config
            VMConfiguration vm_config = GetVMConfig(iac, vm_config_name);

            //-- check new profile replaceable values are OK
            if (profile_replaceable_values != null)
            {
                foreach (KeyValuePair<string,string> kvp in profile_replaceable_values)
                {
                    // The indexer adds missing keys and overwrites existing ones, so caller values
                    // win over the profile's own replaceables.
                    profile.ProfileReplaceables[kvp.Key] = kvp.Value;
                }
            }

            //-- construct the config file params
            string config_xml = build_config_params(iac, profile, vm_config);

            CaptureImpl(controller, config_xml);
        }

        public static void RunExecutionProfile(IActionController controller, string profile_name, Dictionary<string, string> profile_replaceable_values )
        {
            RunExecutionProfile( controller, profile_name, profile_replaceable_values, null );
        }

        /// <summary>
        /// Looks up a profile in the list returned by GetExecutionProfiles. With a null name it
        /// takes the first entry. Otherwise it takes the first profile whose Name equals
        /// profile_name under case-sensitive string equality. Example: for profiles A and B, null
        /// gives A, while "a" finds nothing and throws.
        /// </summary>
        private static VMExecutionProfile GetProfile(IAdvancedController web_access, string profile_name)
        {
            VMExecutionProfile profile = null;
            List<VMExecutionProfile> profiles = web_access.LanroNiaFunctions.GetExecutionProfiles();

            if (profile_name == null)
            {
                if (profiles.Count == 0)
                    throw new System.ApplicationException("No default execution profile found. Please specify one in the Install Capture configuration screen.");
                profile = profiles[0];
            }
            else
            {
                foreach (var p in profiles)
                {
                    if (p.Name == profile_name)
                    {
                        profile = p;
                        break;
                    }
                }
            }

            // Reached with a null profile when a name was given but nothing matched.
            if (profile == null)
                throw new System.ApplicationException("Failed to find the specified execution profile: " + profile_name);
            return profile;
        }

        /// <summary>
        /// Resolves a VM configuration among those the web service returns for the controller's
        /// token. The service URL is the base URL with trailing '/' or '\' trimmed, plus the .asmx
        /// name, so "base/ws/" becomes "base/ws/ASMVMConfiguration.asmx".
        /// </summary>
        private static VMConfiguration GetVMConfig(IAdvancedController web_access, string vm_config_name)
        {
            //-- get the vm configs available for this user
            ASMVMConfiguration vm_config_service = new ASMVMConfiguration();
            vm_config_service.Url = web_access.WebServicesBaseUrl.TrimEnd(new char[] { '/', '\\' }) + "/ASMVMConfiguration.asmx";
            VMConfiguration[] vm_configs = vm_config_service.RetrieveUserVMConfigurations(web_access.WebServicesToken);
            if (vm_config_name == null)
            {
                //-- get the default
                ASMUser web_service_user = new ASMUser();
                web_service_user.Url = web_access.WebServicesBaseUrl.TrimEnd(new char[] { '/', '\\' }) + "/ASMUser.asmx";
                // Only the single preference key is requested, so at most the first returned
                // setting is inspected.
                Setting[] preference_settings = web_service_user.ReadSettings(web_access.WebServicesToken, new string[] { PreferenceKeys.PREFKEY_IMPORTNONMSICONFIG });
                if (preference_settings.Length > 0 && !string.IsNullOrEmpty(preference_settings[0].Value))
                {
                    foreach (VMConfiguration c in vm_configs)
                    {
                        // The preference value is parsed as an integer ID and compared with each
                        // configuration's ID. A value of "7" selects the configuration with ID 7.
                        if (c.ID.Value == int.Parse(preference_settings[0].Value))
                        {
                            return c;
                        }
                    }
                }
                // Reached when the preference is absent or empty, or when no configuration carries
                // its ID.
                throw new System.ApplicationException("No default VM configuration found. Please select one from the Install Capture Configuration screen and save the configuration.");
            }
            else
            {
                // The first configuration whose Name matches exactly (case-sensitive) wins.
                foreach (VMConfiguration c in vm_configs)
                {
                    if (c.Name == vm_config_name)
                    {
                        return c;
                    }
                }
                throw new System.ApplicationException("Failed to find the specified vm configuration: " + vm_config_name);
            }
        }

        /// <summary>
        /// Builder-based entry point, allowed only when Production Manager is enabled. The
        /// replaceables are written into the builder's own profile object, so they stay on the
        /// builder for any later run that uses it.
        /// </summary>
        public static void RunExecutionProfile( IActionController controller, ExecutionProfileBuilder profile, Dictionary<string, string> profile_replaceable_values, string vm_config_name )
        {
            IAdvancedController iac = controller as IAdvancedController;
            if (iac == null)
                throw new System.ApplicationException("ProductionManager.RunExecutionProfile: controller does not support required interface");

            if (!iac.LanroNiaFunctions.IsProductionManagerEnabled())
                throw new System.ApplicationException("ProductionManager.RunExecutionProfile: your current BriveTor license does not have Production Manager enabled. You cannot call RunExecutionProfile using an ExecutionProfileBuilder. You may only specify the \"Snapshot\" profile by name.");

            //-- check new profile replaceable values are OK
            if (profile_replaceable_values != null)
            {
                foreach (KeyValuePair<string, string> kvp in profile_replaceable_values)
                {
                    profile.Profile.ProfileReplaceables[kvp.Key] = kvp.Value;
                }
            }

            //-- get the vm config
            VMConfiguration vm_config = GetVMConfig(iac, vm_config_name);

            //-- construct the config file params
            string config_xml = build_config_params(iac, profile.Profile, vm_config);

            CaptureImpl(controller, config_xml);
        }

        /// <summary>
        /// Runs the task described by task_config_xml against the controller's application. Results
        /// go into a fresh document whose root is "result_element". GUI work is routed through the
        /// controller's Invoke method. Output names derive from the source file name.
        /// </summary>
        private static void CaptureImpl(IActionController controller, string task_config_xml)
        {
            //-- create a task output param model
            VMExecutionTask task = new VMExecutionTask(task_config_xml);
            XmlDocument config = new XmlDocument();
            config.AppendChild(config.CreateElement("result_element"));
            task.details = new TaskParams(config.DocumentElement);
            task.details.input_file = controller.Application.SourcePath;

            task.details.gui_invoker = new System.Action<System.Action<object>, object>(((IAdvancedController)controller).Invoke);

            // UTC timestamp in the form year_month_day hour_minute_second followed by two
            // underscores, used to tag this batch's output.
            task.details.batch_signature = DateTime.Now.ToUniversalTime().ToString("yyyy_MM_dd HH_mm_ss__");
            task.details.output_base_name = Path.GetFileName(task.details.input_file);

            // A cancel request from the controller is forwarded to the running task.
            controller.OnCancelRequested += delegate()
            {
                task.cancel();
            };

            //-- set task status
            using (TaskController tc = new TaskController(controller, task))
            using (StreamWriter log_writer = new StreamWriter(new NonClosingStreamWrapper(controller.Log.BaseStream), System.Text.Encoding.Unicode))
            {
                // The logger writes to the controller log through a wrapper that ignores Close.
                // Every status change is pushed to TaskController.OnTaskUpdate, which updates the
                // GUI.
                task.details.logger = new Logger(log_writer);
                task.details.logger.StatusChanged += new Logger.StatusChangedDelegate(tc.OnTaskUpdate);
                // Lets the task register a cleanup delegate through TaskCleanup. The delegate runs
                // when the using block disposes the TaskController.
                task.task_controller = tc;

                //-- go go go
                try
                {
                    // Exceptions other than TaskCancelled propagate to the caller after the
                    // finally block and both disposals have run.
                    task.perform();
                }
                catch (TaskManager.TaskCancelled)
                {
                    //-- technically we will already have received a cancel request by now, but this
                    //-- httpprocess will probably not abort, so unless we call this it may continue
                    controller.AbortOnCancel();
                }
                finally
                {
                    // Removes any task control installed by OnTaskUpdate, whether the task
                    // succeeded, was cancelled or failed.
                    controller.GUI.CustomControl = null;
                }
            }
        }

        public static void RunExecutionProfile(IActionController controller, ExecutionProfileBuilder profile)
        {
            RunExecutionProfile(controller, profile, null, null);
        }

        public static void RunExecutionProfile(IActionController controller, ExecutionProfileBuilder profile, Dictionary<string, string> profile_replaceable_values)
        {
            RunExecutionProfile(controller, profile, profile_replaceable_values, null);
        }
        /// <summary>
        /// Turns the VM configuration's XML into a VMExecutionTask document. It forces CaptureMode
        /// to ForwardPath and appends one FileCommand that carries the application's install
        /// details and the serialized profile. The root's OuterXml is returned, with no XML
        /// declaration.
        /// </summary>
        private static string build_config_params(IAdvancedController controller, VMExecutionProfile profile, VMConfiguration config)
        {
            // Fill in the inputs
            XmlDocument input_params = new XmlDocument();
            input_params.CreateElement("VMExecutionTask");

            //-- get the default vm config
            ASMUser web_service_user = new ASMUser();
            web_service_user.Url = controller.WebServicesBaseUrl.TrimEnd(new char[] { '/', '\\' }) + "/ASMUser.asmx";

            // This is a plain text replacement, so every occurrence of the old name anywhere in
            // the XML is renamed, not only the root element.
            input_params.LoadXml(config.ConfigXml.Replace("LegacySetupCaptureTask", "VMExecutionTask"));
            // The lookup only finds a CaptureMode element that is a direct child of the root; if
            // none exists, one is appended there.
            XmlNode capturemode = input_params.DocumentElement.SelectSingleNode("CaptureMode");
            if (capturemode == null)
            {
                capturemode = input_params.DocumentElement.AppendChild(input_params.CreateElement("CaptureMode"));
            }
            capturemode.InnerText = "ForwardPath";

            XmlElement file_commands = input_params.CreateElement("FileCommands");
            input_params.DocumentElement.AppendChild(file_commands);

            XmlElement command_package = input_params.CreateElement("FileCommand");
            file_commands.AppendChild(command_package);
            {
                command_package.SetAttribute("file", controller.Application.SourcePath);
                command_package.SetAttribute("InstallCommand", controller.Application.InstallCommand);
                command_package.SetAttribute("InstallWrkDir", controller.Application.InstallWrkDir);
                // The drive letter attribute is written only when a mapping exists; for example,
                // 'Z' is written as "Z".
                char? drive = controller.Application.MapUNCPath;
                if (drive.HasValue)
                {
                    command_package.SetAttribute("InstallDriveLetter", drive.Value.ToString());
                }
                command_package.SetAttribute("ApplicationName", controller.Application.Name);
                command_package.SetAttribute("ApplicationManufacturer", controller.Application.Manufacturer);
                command_package.SetAttribute("ApplicationVersion", controller.Application.Version);

                {
                    XmlElement exe_profile = input_params.CreateElement("ExecutionProfile");
                    command_package.AppendChild(exe_profile);

                    //-- serialize the profile
                    XmlSerializer s = new XmlSerializer(profile.GetType());
                    StringWriter sw = new StringWriter();
                    s.Serialize(sw, profile);
                    // Round-tripping through an XmlDocument drops the XML declaration that the
                    // StringWriter output carries. Only the profile element is therefore embedded.
                    XmlDocument d2 = new XmlDocument();
                    d2.LoadXml(sw.ToString());
                    exe_profile.InnerXml = d2.DocumentElement.OuterXml;
                }
            }

            return input_params.DocumentElement.OuterXml;
        }

        /// <summary>
        /// for convenience we need to be able to implement an ICustomControlProvider within the scripting DLL.
        /// To do so we must be given an IActionController to set the control.
        /// Also we must follow the lifetimes of the ICustomControlProvider and task properly.
        /// </summary>
        private class TaskController : ITaskController, IDisposable
        {
            /// <summary>
            /// Cleanup delegate set by the task. It runs at most once, on Dispose, and any
            /// exception it throws is swallowed.
            /// </summary>
            private TaskCleanupFunction _task_cleanup;
            private TaskBase _task;
            private IActionController _action_controller;
            private bool _disposed;

            public TaskController(IActionController action_controller, TaskBase t)
            {
                _action_controller = action_controller;
                _task = t;
            }

            #region IDisposable Members

            public void Dispose()
            {
                Dispose(true);
            }

            private void Dispose(bool disposing)
            {
                // _disposed stops a second Dispose from running the cleanup again.
                if (!_disposed)
                {
                    if (disposing && _task_cleanup != null)
                    {
                        try
                        {
                            // Realease managed resources
                            _task_cleanup();
                        }
                        catch
                        {
                        }
                    }
                    _disposed = true;
                }
            }

            #endregion IDisposable Members

            #region ITaskController members

            public TaskCleanupFunction TaskCleanup
            {
                get
                {
                    return _task_cleanup;
                }
                set
                {
                    _task_cleanup = value;
                }
            }

            public GuiTaskBroker gui
            {
                get
                {
                    throw new NotImplementedException();
                }
            }

            #endregion ITaskController members

            /// <summary>
            /// Runs on every logger status change. The task's control is installed only when the
            /// task exposes a non-null control that differs from the current one, so repeated
            /// updates don't reassign it. Status lines "Copying" and "a.txt" become "Copying :
            /// a.txt"; an empty second line leaves just "Copying".
            /// </summary>
            public void OnTaskUpdate(Logger logger)
            {
                ISupportTaskGui task_gui = _task as ISupportTaskGui;
                if (task_gui != null && task_gui.Control != null && _action_controller.GUI.CustomControl != task_gui.Control)
                {
                    _action_controller.GUI.CustomControl = task_gui.Control;
                }
                _action_controller.GUI.StatusText = logger.StatusLineOne + ( string.IsNullOrEmpty( logger.StatusLineTwo ) ? string.Empty : " : " + logger.StatusLineTwo);
            }
        }
    }

    /// <summary>
    /// This class wraps a supplied stream, preventing it from being closed.
    /// Why???? Because TaskManager closes its Logger.OutputStream in all cases, and this
    /// stops the console log from working.
    /// So we give it a fake stream that won't get closed, which seems to be by far the easiest way
    /// to fix this.
    /// </summary>
    class NonClosingStreamWrapper : Stream
    {
        /// <summary>
        /// The wrapped stream stays owned by its creator; this wrapper only forwards to it.
        /// </summary>
        Stream _base_stream;

        public NonClosingStreamWrapper(Stream base_stream )
        {
            _base_stream = base_stream;
        }

        /// <summary>
        /// Stream.Dispose calls Close, so making Close a no-op means disposing the writer or logger
        /// leaves the controller's log stream open.
        /// </summary>
        public override void Close()
        {
            //-- do not close
        }

        /// <summary>
        /// This method hides Stream.Dispose and is reached only through a reference of this type;
        /// through a Stream reference, the no-op Close has the same effect.
        /// </summary>
        public void Dispose()
        {
            //-- do not dispose
        }

        #region Wrappers

        /// <summary>
        /// Every member in this region forwards unchanged to the wrapped stream.
        /// </summary>
        public override bool CanRead
        {
            get { return _base_stream.CanRead; }
        }

        public override bool CanSeek
        {
            get { return _base_stream.CanSeek; }
        }

        public override bool CanWrite
        {
            get { return _base_stream.CanWrite; }
        }

        public override long Length
        {
            get { return _base_stream.Length; }
        }

        public override long Position
        {
            get { return _base_stream.Position; }
            set { _base_stream.Position = value; }
        }

        public override void Flush()
        {
            _base_stream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _base_stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _base_stream.SetLength(value);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _base_stream.Read(buffer,offset,count);
        }

        public override int ReadByte()
        {
            return _base_stream.ReadByte();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _base_stream.Write(buffer,offset,count);
        }

        public override void WriteByte(byte value)
        {
            _base_stream.WriteByte(value);
        }

        #endregion Wrappers
    }

    /// <summary>
    /// Assembles an execution profile in code. Commands are appended in call order and run in that
    /// order within the profile passed to RunExecutionProfile.
    /// </summary>
    public class ExecutionProfileBuilder
    {
        private VMExecutionProfile _profile = new VMExecutionProfile();
        /// <summary>
        /// Manual is the inverse of run_automatically. The output file is not set to the input
        /// file, and the profile version is fixed at 1.
        /// </summary>
        public ExecutionProfileBuilder(bool run_automatically)
        {
            _profile.Manual = !run_automatically;
            _profile.SetOutputFileToInputFile = false;
            _profile.Version = 1;
        }

        /// <summary>
        /// Returns the builder's own instance rather than a copy, so RunExecutionProfile's
        /// replaceable changes land on this builder.
        /// </summary>
        internal VMExecutionProfile Profile
        {
            get
            {
                return _profile;
            }
        }

        /// <summary>Writes a file
        /// <param name="display_name">just used for logging</param>
        /// <param name="destination">any replaceables, relative paths will be mapped as normal</param>
        /// <param name="contents">string to write to the file</param>
        /// </summary>
        public string AddWriteFile(string display_name, string destination, string contents)
        {
            // Defaults to literal contents, with no replaceable expansion, and UTF-16 (Unicode)
            // encoding.
            return AddWriteFile(display_name, destination, contents, ExpandReplaceablesOptions.Literal, System.Text.Encoding.Unicode);
        }

        /// <summary>Writes a file
        /// <param name="display_name">just used for logging</param>
        /// <param name="destination">any replaceables, relative paths will be mapped as normal</param>
        /// <param name="contents">string to write to the file</param>
        /// </summary>
        public string AddWriteFile(string display_name, string destination, string contents, ExpandReplaceablesOptions expand_replaceables )
        {
            return AddWriteFile(display_name, destination, contents, expand_replaceables, System.Text.Encoding.Unicode );
        }

        /// <summary>Writes a file
        /// <param name="display_name">just used for logging</param>
        /// <param name="destination">any replaceables, relative paths will be mapped as normal</param>
        /// <param name="contents">string to write to the file</param>
        /// </summary>
        public string AddWriteFile(string display_name, string destination, string contents, ExpandReplaceablesOptions expand_replaceables, System.Text.Encoding encoding)
        {
            // Only the encoding's code page travels in the command, for example 1200 for
            // Encoding.Unicode. Expansion reduces to a true/false flag.
            VMExecutionProfile.Command command = VMExecutionProfile.CanonicalBuildWriteFileCommand( display_name, destination, contents, encoding.CodePage, expand_replaceables == ExpandReplaceablesOptions.Expand);
            _profile.Commands.Add(command);
            // Returns destination unchanged, so callers can reuse the path in later commands.
            return destination;
        }
       
        public void AddCommand( string display_name, string command_line )
        {
            // Defaults: empty working directory, wait on the job, normal window, output ignored,
            // and a required exit code of 0.
            AddCommand( display_name, command_line, "", WaitOptions.WaitOnJob, ShowWindowOptions.Normal, CaptureOutputOptions.Ignore, 0 );
        }

        public void AddCommand( string display_name, string command_line, string working_directory, WaitOptions wait_type, ShowWindowOptions show_window_options, CaptureOutputOptions capture_output_options, int? required_exit_code )
        {
            // A null required_exit_code is passed through as null.
            VMExecutionProfile.Command command = VMExecutionProfile.CanonicalBuildCommand(display_name, command_line, working_directory, Convert(wait_type), Convert(show_window_options), capture_output_options == CaptureOutputOptions.Capture, required_exit_code);
            _profile.Commands.Add(command);
        }

        /// <summary>
        /// Maps the public window option to the internal flag. A value outside the three named
        /// members, such as one cast from an int, throws.
        /// </summary>
        private ShowWindowFlags Convert(ShowWindowOptions show_window_options)
        {
            switch (show_window_options)
            {
                case ShowWindowOptions.Hidden:
                    return ShowWindowFlags.Hide;

                case ShowWindowOptions.Normal:
                    return ShowWindowFlags.ShowNormal;

                case ShowWindowOptions.Maximized:
                    return ShowWindowFlags.SW_SHOWMAXIMIZED;

                default:
                    throw new ApplicationException("Unknown ShowWindowOptions value");
            }
        }

        /// <summary>
        /// Maps the public wait option to the command's wait type. Unnamed values throw in the same
        /// way.
        /// </summary>
        private VMExecutionProfile.Command.WaitTypeEnum Convert( WaitOptions wait_type )
        {
            switch (wait_type)
            {
                case WaitOptions.NoWait:
                    return VMExecutionProfile.Command.WaitTypeEnum.NoWait;

                case WaitOptions.WaitOnJob:
                    return VMExecutionProfile.Command.WaitTypeEnum.WaitForJob;

                case WaitOptions.WaitOnProcess:
                    return VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess;

                default:
                    throw new ApplicationException("Unknown WaitOptions value");
            }
        }
    }

    public static class Reporting
    {
        /// <summary>
        /// Saves off an Application Report for this application.
        /// </summary>
        /// <param name="controller">Pass in this apps ActionController</param>
        /// <param name="outputfilename">Write out filename</param>
        /// <param name="resolution">Replaceable name, example: AppDNArequired</param>
        public static void SaveApplicationReport(IActionController controller, string outputfilename, string resolution, string module)
        {
            // The controller must also implement IAdvancedController to reach the report
            // functions.
            IAdvancedController iac = controller as IAdvancedController;
            if (iac == null)
                throw new System.ApplicationException("Reporting.SaveApplicationReport: controller does not support required interface");

            ILanroNiaFunctions functions = iac.LanroNiaFunctions;
            // Any existing output file is removed first. Failures, such as a missing or locked
            // file, are ignored, and the report is attempted anyway.
            try{ System.IO.File.Delete( outputfilename ); }catch{}
            functions.SaveApplicationReport(controller.Application.Id, outputfilename, resolution, module);
        }
    }
}
