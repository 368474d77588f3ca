/*
 * Runs an installer inside a virtual machine for one input file, driven by that file's execution
 * profile in the XML configuration, and records the capture output in the task result. perform
 * parses Config for the input file, fills its Replaceables, and under a lock on the Config type
 * cycles the VM up to three times: cycle_vm reuses a static VMManager for built-in providers, and
 * cycle_vm_ext a cached plugin. Each cycle connects to the in-VM remote admin agent and runs
 * profile commands as the GUI control triggers them, until the <Finished> pseudo-action. Nested
 * types parse configuration, persist an import manifest, expose the result to later tasks and run
 * a VM system check.
 */
using BriveTor.ASM.Common;
using static BriveTor.ASM.Common.UIHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BriveTor.ASM.Common.VMWrapper;
using static BriveTor.ASM.Common.Controls.TaskForm;
using BriveTor.ASM.Common.WMIWrapper;
using System.IO;
using System.Security.Permissions;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using static BriveTor.ASM.Common.VMWrapper.VSWVirtualMachine;
using VMWareVM = BriveTor.ASM.Common.VMWrapper.VMWareVM;
using System.Diagnostics;
using BriveTor.ASM.Common.WebServices;
using System.Globalization;
using System.ComponentModel;
using System.Text.RegularExpressions;
using BriveTor.LanroNia.VMManagement;
using System.Reflection;
using VMNameValuePair = BriveTor.LanroNia.VMManagement.NamedValue;
using System.Threading;

namespace TaskManager.Tasks
{
    /// <summary>
    /// Executes a Virtual Machine snapshotting task, using the VM configuration and the legacy execution profile defined for the current preprocessed input file.
    /// </summary>
    public class VMExecutionTask : TaskBase, ISupportTaskGui
    {
        /// <summary>
        /// The base constructor runs before this body, so config_params is already available to
        /// build a provisional Config here.
        /// </summary>
        public VMExecutionTask( TaskController task_controller )
            : base( task_controller )
        {
            // Passing a null file id means no FileCommand is matched, FileOptions stays empty and
            // the per-file validation in Config is skipped, so this cannot fail for missing VM
            // settings; perform builds the real Config for the input file later.
            _cfg = new Config( config_params, null );
        }

        /// <summary>
        /// Same provisional Config as the other constructor, for a task built straight from its
        /// configuration string.
        /// </summary>
        public VMExecutionTask( string config_params )
            : base( config_params )
        {
            _cfg = new Config( config_params, null );
        }

        /// <summary>
        /// The runtime type name becomes the element name of the result node that perform appends,
        /// and SubsequentTaskHelper searches for the literal "VMExecutionTask", so a derived class
        /// would write an element those helpers don't find.
        /// </summary>
        public override string name
        {
            get
            {
                return GetType().Name;
            }
        }

        public override string purpose
        {
            get { return "Captures information about an installation using a snapshot mechanism to produce an msi, using a Virtual Machine"; }
        }

        public override string description
        {
            get { return purpose; }
        }

        /// <summary>
        /// Every file is accepted here; whether any VM work happens is decided in perform by
        /// looking the input file up in Config.FileOptions.
        /// </summary>
        public override bool suits_file( string file )
        {
            return true;
        }

        /// <summary>
        /// Thin wrappers over the logger's two status lines.
        /// </summary>
        private void set_status_line_one( string text )
        {
            details.logger.StatusLineOne = text;
        }

        private void set_status_line_two( string text )
        {
            details.logger.StatusLineTwo = text;
        }

        /// <summary>
        /// The permission assert made first is paired with RevertAssert in the outer finally, so it
        /// covers every path out of this method, including the early return and exceptions.
        /// </summary>
        public override void perform()
        {
            // take the .net code access security permission while preforming this task
            new System.Security.Permissions.SecurityPermission(
                            System.Security.Permissions.PermissionState.Unrestricted ).Assert();

            try
            {
                // Status goes to RUNNING before the cancel check, so a task cancelled at once
                // still passes through RUNNING briefly.
                details.logger.Status = TaskStatus.RUNNING;

                if( cancelled )
                    throw new TaskCancelled();

                // Defaulting the output to the input file means a file that needs no snapshot
                // flows to later tasks unchanged.
                details.output_file = details.input_file;

                // Rebuilt with the input file as id so FileOptions gets that file's FileCommand;
                // the constructor also validates BaseVMName, TempVMFolder and VMMachineName for
                // it, and any ApplicationException from that is recorded by the catch below via
                // set_error_result.
                _cfg = new Config( config_params, details.input_file );

                // When the configuration has no FileCommand for this file the method returns
                // before the result element is built, so SubsequentTaskHelper later finds no
                // VMExecutionTask element; the finally block still reverts the assert.
                if( !_cfg.FileOptions.ContainsKey( details.input_file ) )
                {
                    details.logger.LogStream.WriteLine( "Confirmed that no snapshotting is required for this file." );
                    return;
                }

                // Both values come from the FileCommand element; import_manifest comes from
                // GetAttribute, which yields an empty string when the attribute is absent, which
                // selects the VM branch below.
                _execution_profile = _cfg.FileOptions[ details.input_file ].execution_profile;
                _import_manifest_path = _cfg.FileOptions[ details.input_file ].import_manifest;

                if( string.IsNullOrEmpty( _import_manifest_path ) )
                {
                    // The import manifest path is empty, so we will be performing the VM actions.

                    _manual = _cfg.FileOptions[ details.input_file ].execution_profile.Manual;

                    // Only the file name part is kept, and it is used twice: as a subfolder and as
                    // the file inside it. For VMNetworkCaptureOutputFolder \\host\out and name
                    // App.msi the folder is \\host\out\App.msi and output_file is
                    // \\host\out\App.msi\App.msi.
                    _output_filename = Path.GetFileName( details.build_output_file_name2( ".msi" ) );
                    _output_folder = Path.Combine( _cfg.VMNetworkCaptureOutputFolder, _output_filename );
                    details.output_file = Path.Combine( _output_folder, _output_filename );

                    // With a local capture folder the VM writes results onto its own disk, into a
                    // new GUID subfolder under the configured folder or a hard-coded fallback;
                    // perform_vm_work copies that folder back into _output_folder with GetFolder
                    // when the commands finish.
                    if( _cfg.VMUseLocalCaptureOutputFolder )
                    {
                        _vm_output_folder = _cfg.VMLocalCaptureOutputFolder;
                        if( string.IsNullOrEmpty( _vm_output_folder ) )
                            _vm_output_folder = @"c:\BriveTor";
                        // The fresh GUID keeps folders of successive runs on a reused VM apart.
                        _vm_output_folder =
                            Path.Combine( _vm_output_folder, System.Guid.NewGuid().ToString() );
                    }
                    else
                        _vm_output_folder = _output_folder;

                    // An empty InstallCommand defaults to the input file path wrapped in double
                    // quotes, so a path containing spaces stays one token on the command line,
                    // e.g. "C:\in\my setup.exe".
                    string install_command = _cfg.FileOptions[ details.input_file ].install_command;
                    string install_workdir = _cfg.FileOptions[ details.input_file ].install_wrkdir;
                    if( string.IsNullOrEmpty( install_command ) )
                        install_command = '"' + details.input_file + '"';

                    // These keys are expanded into command lines, working directories and script
                    // files by VMExecutionProfile.Command.ExpandReplaceables in perform_action,
                    // and the whole dictionary is saved into the import manifest by
                    // perform_vm_work.
                    _cfg.Replaceables[ "App:InstallCommand" ] = install_command;
                    _cfg.Replaceables[ "App:InstallDriveLetter" ] = _cfg.FileOptions[ details.input_file ].install_drive_letter;
                    _cfg.Replaceables[ "App:InstallWrkDir" ] = install_workdir;
                    _cfg.Replaceables[ "App:Manufacturer" ] = _cfg.FileOptions[ details.input_file ].application_manufacturer;
                    _cfg.Replaceables[ "App:Name" ] = _cfg.FileOptions[ details.input_file ].application_name;
                    _cfg.Replaceables[ "App:Version" ] = _cfg.FileOptions[ details.input_file ].application_version;
                    // bool.ToString writes "True" or "False"; bool.TryParse reads either back
                    // case-insensitively when the manifest is loaded after the run.
                    _cfg.Replaceables[ "Capture:ImportInputFile" ] = _execution_profile.SetOutputFileToInputFile.ToString();
                    _cfg.Replaceables[ "Capture:InputFile" ] = details.input_file;
                    _cfg.Replaceables[ "Capture:Mode" ] = _cfg.CaptureMode;
                    // Capture:OutputDirectory and Capture:OutputFile name the VM-side location,
                    // which differs from _output_folder when a local capture folder is used; the
                    // manifest block below maps it back.
                    _cfg.Replaceables[ "Capture:OutputDirectory" ] = _vm_output_folder;
                    _cfg.Replaceables[ "Capture:OutputFile" ] = Path.Combine(_vm_output_folder, _output_filename);


                    // Profile replaceables are written last, so a profile entry with the same key
                    // overrides both the configured value and the App: and Capture: values set
                    // above.
                    foreach( KeyValuePair<string, string> kvp in _execution_profile.ProfileReplaceables )
                        _cfg.Replaceables[ kvp.Key ] = kvp.Value;

                    details.logger.LogStream.WriteLine( "-------------------" );
                    details.logger.LogStream.WriteLine( "Replaceable values are: " );
                    // A null value is logged as an empty value, and a value containing a newline
                    // is replaced by a placeholder so each key stays on one log line.
                    foreach( KeyValuePair<string, string> kvp in _cfg.Replaceables )
                        if (kvp.Value == null)
                        {
                            details.logger.LogStream.WriteLine("   " + kvp.Key + ": ");
                        }
                        else if( kvp.Value.Contains( "\n" ) )
                            details.logger.LogStream.WriteLine( "   " + kvp.Key + ": <multiline value not written to log>" );
                        else
                            details.logger.LogStream.WriteLine( "   " + kvp.Key + ": " + kvp.Value );

                    details.logger.LogStream.WriteLine( "-------------------" );
                    details.logger.LogStream.WriteLine();

                    // Ensure the gui has been instantiated on the GUI thread.
                    Control c = this.Control;
                    // Reading Control above runs create_gui on the GUI thread purely to build
                    // _vm_control; create_gui swallows construction errors and never retries, and
                    // a VMProvider value with no GUI case also leaves the field null.
                    if( _vm_control == null )
                        throw new ApplicationException( "Failed to instantiate a VMRC ActiveX control. Cannot continue." );

                    string text = "Waiting for another virtual Legacy Snapshot to complete";
                    details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                    details.logger.StatusLineOne = text;

                    // The Type object of Config is shared by every instance in the process, so
                    // only one VM cycle runs at a time across all VMExecutionTask instances; the
                    // message logged above covers the wait for this lock.
                    lock( typeof( Config ) )
                    {
                        // Retry budget: a RetryVMException on the first or second attempt logs a
                        // warning and cycles again; the third raises num_tries to 3 and aborts.
                        // Any other exception leaves the loop at once.
                        int num_tries = 0;
                        bool retry_form = true;
                        try
                        {
                            while( retry_form )
                            {
                                try
                                {
                                    // CUSTOM providers go through the plugin interface loaded by
                                    // LoadProvider; every other provider value uses the built-in
                                    // VMManager path.
                                    if( _cfg.VMProvider == VMProviders.CUSTOM )
                                        cycle_vm_ext();

                                    else
                                        cycle_vm();

                                    retry_form = false;
                                }
                                catch( RetryVMException e )
                                {
                                    // The inner exception carries the cause when RetryVMException
                                    // wraps an InvalidCastException from remote admin or the COM
                                    // failure chosen in handle_prepare_and_perform_error.
                                    text = "!!! Cycling the VM failed";
                                    if( e.InnerException != null )
                                    {
                                        text += " due to error: " + Environment.NewLine;
                                        text += e.InnerException.Message;
                                    }
                                    details.logger.LogStream.WriteLine( text );
                                    // HasWarnings is later written as has_warnings="true" on the
                                    // result element.
                                    details.logger.HasWarnings = true;
                                    if( ++num_tries >= 3 )
                                        throw new ApplicationException( "Exceeded the maximum number of retries to successfully cycle the VM." );

                                    text = "Cycling the VM again for another try.";
                                    details.logger.LogStream.WriteLine( text );
                                    // Flushing here keeps the retry message in the log even if the
                                    // next attempt hangs.
                                    details.logger.LogStream.Flush();
                                }
                            } // while retry_form
                        }
                        finally
                        {
                            // Runs once after all attempts, not per attempt: cycle_vm leaves the
                            // remote view enabled when recycling. Nulling the field, together with
                            // _tried_control already being set, means the GUI isn't rebuilt for
                            // the rest of this task's life.
                            _vm_control.DisableVMRC();
                            _vm_control = null;
                        }
                    } // lock

                    // Only logged here; the flag that later tasks read is decided below, where a
                    // manifest value can still override it.
                    if( _execution_profile.SetOutputFileToInputFile )
                    {
                        text = "Specifying that the loader should load the input file rather than the output file: " + details.input_file;
                        details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                    }
                }
                else
                {
                    // The user has supplied an import manifest, and expects us to import the result files named in it, rather than
                    // doing any VM work.
                    details.logger.LogStream.WriteLine( "Import manifest supplied. No VM action required." );
                }

                // The profile's flag is the default; a parseable Capture:ImportInputFile in the
                // manifest overrides it.
                bool load_input_file = false;
                if( _execution_profile != null )
                    load_input_file = _execution_profile.SetOutputFileToInputFile;

                // If there's a manifest, attempt to extract the replaceable values from it.
                if( !string.IsNullOrEmpty( _import_manifest_path ) )
                {
                    // In the VM branch perform_vm_work has set _import_manifest_path to the
                    // manifest it saved under _output_folder, so this block also re-reads that
                    // file after the run, alongside the user-supplied case.
                    ImportManifest manifest = new ImportManifest();
                    // Load waits up to VMActionTimeout for the file to be openable for shared
                    // reading, then returns false if the file is missing or lacks the expected
                    // root and task nodes.
                    if( manifest.Load( _import_manifest_path, _cfg.VMActionTimeout ) )
                    {
                        if( manifest.Replaceables.ContainsKey( "Capture:OutputFile" ) )
                        {
                            // The manifest's Capture:OutputFile replaces the default output path;
                            // in the VM branch it is the VM-side path set before the run.
                            details.output_file = manifest.Replaceables[ "Capture:OutputFile" ];
                            // The output file would have been written to a vm folder, we need to ensure the file is accessed
                            // from the working folder (which might be a UNC folder).
                            if( _cfg.VMUseLocalCaptureOutputFolder
                                && !string.IsNullOrEmpty( _vm_output_folder )
                                && details.output_file.StartsWith( _vm_output_folder, StringComparison.OrdinalIgnoreCase ) )
                            {
                                // Replace the local part of the output file path with the network output folder path.
                                details.output_file = _output_folder + details.output_file.Substring( _vm_output_folder.Length );
                            }
                            details.logger.LogStream.WriteLine( "Using output file specified in import manifest: " + details.output_file );
                        }

                        bool bool_value;
                        // A missing or unparseable value, such as "yes", leaves load_input_file
                        // unchanged.
                        if( manifest.Replaceables.ContainsKey( "Capture:ImportInputFile" ) && bool.TryParse( manifest.Replaceables[ "Capture:ImportInputFile" ], out bool_value ) )
                        {
                            load_input_file = bool_value;
                            details.logger.LogStream.WriteLine( "Using ImportInputFile value from manifest: " + bool_value.ToString() );
                        }
                    }
                }

                if( load_input_file )
                    details.logger.LogStream.WriteLine( "Will import source file rather than generated MSI" );

                // Change the result node to reflect the output file name and whether to load the input file.
                // All sub-tasks will work on the output file.
                XmlDocument doc = details.result.OwnerDocument;
                // Element named by the name property, with attributes file, load_input_file ("1"
                // or "0"), importManifest and optionally has_warnings; SubsequentTaskHelper reads
                // exactly these names.
                XmlNode child = doc.CreateElement( name );

                XmlAttribute attr = doc.CreateAttribute( "file" );
                attr.Value = details.input_file;
                child.Attributes.SetNamedItem( attr );

                attr = doc.CreateAttribute( "load_input_file" );
                attr.Value = load_input_file ? "1" : "0";
                child.Attributes.SetNamedItem( attr );

                attr = doc.CreateAttribute( "importManifest" );
                // In the VM branch this is the manifest path written by perform_vm_work, so later
                // tasks can load the same replaceables through
                // SubsequentTaskHelper.ImportManifest.
                attr.Value = _import_manifest_path;
                child.Attributes.SetNamedItem( attr );

                if( details.logger.HasWarnings )
                {
                    attr = doc.CreateAttribute( "has_warnings" );
                    attr.Value = "true";
                    child.Attributes.Append( attr );
                }

                // remove the input file's info from the result so that it downstream
                // tasks don't get confused.
                child.AppendChild( doc.CreateTextNode( "\r\n" ) );
                // Setting InnerXml to empty removes every child, including the line break appended
                // just before, so the element carries only its attributes.
                child.InnerXml = "";
                details.result.AppendChild( child );
                // The trailing line break keeps successive result elements on separate lines in
                // the result document.
                details.result.AppendChild( doc.CreateTextNode( "\r\n" ) );
            }
            catch( TaskCancelled )
            {
                // Cancellation is rethrown without set_error_result, so it isn't recorded as a
                // task error.
                throw;
            }
            catch( System.Exception err )
            {
                // Any other failure is stored on the task result before it propagates to the task
                // controller.
                this.set_error_result( err );
                throw;
            }
            finally
            {
                // Cleared on every exit path, including the early return, so no control reference
                // outlives this run.
                _vm_control = null;

                // revert .net code security policy
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Builds or reuses the static VMManager, starts its VM, waits for the guest, hands the VM
        /// to the GUI control and runs the work; the finally block applies VMCleanupAction whatever
        /// the outcome. A RetryVMException leaves the remote view enabled for perform's next
        /// attempt.
        /// </summary>
        private void cycle_vm()
        {
            string text;

            if( cancelled )
                throw new TaskCancelled();

            // If we don't yet have a vm manager, we need to establish one
            if( _vm_manager == null )
            {
                // Cleanup is registered each time a manager is built; it returns at once when
                // _vm_manager is null, so extra registrations after failed attempts do nothing
                // further.
                task_controller.TaskCleanup += new TaskCleanupFunction( Cleanup );

                text = "Connecting to the Virtual Machine server";
                details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                details.logger.StatusLineOne = text;

                IVirtualMachineProvider provider = null;
                // VS maps to VSWVirtualServer, VSW to VMWareVM.VMWareServer and WKS to
                // VMWareWorkstation; the VMware providers receive a delegate that lets them poll
                // the task's cancelled flag during long operations.
                switch( _cfg.VMProvider )
                {
                    case VMProviders.VS:
                        provider = new VSWVirtualServer( _cfg.VMServer );
                        break;
                    case VMProviders.VSW:
                        provider = new VMWareVM.VMWareServer( _cfg.VMServer, _cfg.VSPort, _cfg.VSAdminUsername, _cfg.VSAdminPassword, delegate () { return cancelled; } );
                        break;
                    case VMProviders.WKS:
                        VMWareVM.VMWareWorkstation wks = new VMWareVM.VMWareWorkstation( delegate () { return cancelled; } );
                        // Workstation reverts to a snapshot named by BaseSnapshotIdentifier rather
                        // than cloning.
                        wks.SnapshotPath = _cfg.BaseSnapshotIdentifier;
                        provider = wks;
                        break;
                }

                IVirtualMachine vm = null;
                IVirtualMachine base_vm = null;
                StringDictionary mappings = null;
                try
                {
                    if( cancelled )
                        throw new TaskCancelled();

                    // The base VM is looked up by name for every provider; in the revert branches
                    // it is also the VM that is run.
                    base_vm = provider.GetVM( _cfg.BaseVMName );

                    // open a cloned vm based on the configuration base vm
                    Guid guid = System.Guid.NewGuid();
                    // Name and path are computed for every provider but used only by the clone
                    // branch; the shared GUID makes the clone folder TempVMFolder\{guid} unique
                    // per manager.
                    string clone_name = string.Format( "lanroNia_snapshot_vm_from_base_{0}_{1}", _cfg.BaseVMName, guid );
                    string clone_path = System.IO.Path.Combine( _cfg.TempVMFolder, guid.ToString() );

                    // At most one mapping, VSLocalPath to VSSubstitutedNetworkPath; an empty
                    // dictionary is passed when VSLocalPath is not configured.
                    mappings = new StringDictionary();
                    if( !string.IsNullOrEmpty( _cfg.VSLocalPath ) )
                        mappings.Add( _cfg.VSLocalPath, _cfg.VSSubstitutedNetworkPath );

                    // Three strategies: a VMWareServer with VMWareNoSnap reverts the base VM in
                    // place, Workstation reverts to its snapshot, and everything else clones the
                    // base VM into TempVMFolder; in both revert branches vm and base_vm are the
                    // same object.
                    if( provider is VMWareVM.VMWareServer && _cfg.VMWareNoSnap )
                    {
                        text = "Reverting the VM to the base snapshot.";
                        details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                        details.logger.StatusLineOne = text;
                        provider.RevertVM( base_vm, base_vm, mappings );
                        vm = base_vm;
                    }
                    else if( provider is VMWareVM.VMWareWorkstation )
                    {
                        text = "Reverting the VM to the base snapshot.";
                        details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                        details.logger.StatusLineOne = text;
                        ((VMWareVM.VMWareWorkstation)provider).RevertVM( base_vm, _cfg.BaseSnapshotIdentifier );
                        vm = base_vm;

                    }
                    else
                    {
                        text = "Cloning the base Virtual Machine: " + _cfg.BaseVMName;
                        details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                        details.logger.StatusLineOne = text;
                        // The final false argument is passed through to the provider's clone call
                        // unchanged.
                        vm = provider.CloneVM( base_vm, clone_name, clone_path, _cfg.VMActionTimeout, _cfg.VMHostingUsername, _cfg.VMHostingPassword, mappings, false );
                    }
                }
                catch
                {
                    // On any failure the provider connection is closed and _vm_manager stays null,
                    // so the next call starts again from connecting.
                    vm = null;
                    base_vm = null;
                    provider.Disconnect();
                    throw;
                }

                // Create the vm manager for future runs - if nothing went wrong.
                _vm_manager = new VMManager( provider, base_vm, vm, mappings, _cfg.VMActionTimeout );
                // VMManager is built only after the VM was obtained; being static, it is reused by
                // later calls, including those of other task instances.
                text = _vm_manager.ClonedVM.Name;
            }
            else
            {
                // Revert the VM to it's base state.
                try
                {
                    // Reusing the manager means reverting its VM to the base state instead of
                    // connecting and cloning again.
                    text = "Reverting the previously used VM to the base image.";
                    details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                    details.logger.StatusLineOne = text; ;
                    _vm_manager.RevertClonedVM();
                }
                catch
                {
                    // Cleanup disposes the manager and nulls it, so the next cycle_vm call builds
                    // a fresh one.
                    Cleanup();
                    throw;
                }

                text = _vm_manager.ClonedVM.Name;

            } // if..else

            // Both branches continue from here with the same three objects read from the manager.
            IVirtualMachineProvider provider_ = _vm_manager.VMProvider;
            IVirtualMachine vm_ = _vm_manager.ClonedVM;
            IVirtualMachine base_vm_ = _vm_manager.BaseVM;

            text = string.Format( "Starting the virtual machine: {0}", text );
            details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
            details.logger.StatusLineOne = text;

            // Start the VM.
            int num_start_tries = 0;
            IVMTask task;
            // Start retry: the first failure whose message contains "An unknown error occurred"
            // sleeps 5 seconds and retries; a second failure, or any other message, is rethrown.
            // num_start_tries goes 1 (retry), then 2 (throw).
            while( true )
            {
                try
                {
                    task = vm_.Startup();

                }
                catch( System.Exception err )
                {
                    if( ++num_start_tries < 2 && err.Message.Contains( "An unknown error occurred" ) )
                    {
                        details.logger.LogStream.WriteLine( "VM Start failed with error: " + err.Message );
                        details.logger.LogStream.WriteLine( "Sleeping for 5 seconds before retry" );
                        System.Threading.Thread.Sleep( 5000 );
                    }
                    else
                        throw;

                    continue;
                }
                break;
            }

            // Startup only returns a task handle; this blocks until the provider reports it done
            // or VMActionTimeout passes.
            provider_.WaitForVMTaskCompletion( task, string.Format( "Failed to start the virtual machine {0}", vm_.Name ), _cfg.VMActionTimeout );

            // Give the vm a couple of seconds to fully startup the OS, before we try to connect to remote admin
            System.Threading.Thread.Sleep( 2000 );

            // Connect remote admin
            bool recycling = false;
            // recycling is set only on the way to a RetryVMException, and tells the finally block
            // to leave the remote view enabled for the next attempt.
            try
            {
                if( _vm_control != null )
                {
                    details.logger.StatusLineOne = details.logger.StatusLineOne;
                    // Configure and EnableVMRC run only when a control exists; EnableVMRC is
                    // skipped when HideUserInterface is set.
                    _vm_control.Configure( _cfg, vm_.Name, vm_, provider_ );
                    if( !_cfg.HideUserInterface )
                        _vm_control.EnableVMRC();

                    // From here on the Control property returns the control instead of null.
                    _control_ready_for_display = true;

                }

                if( cancelled )
                    throw new TaskCancelled();

                prepare_and_perform_vm_work();

            }
            catch( TaskCancelled )
            {
                throw;
            }
            catch( RetryVMException )
            {
                // Propagates to perform's retry loop, which counts the attempt.
                recycling = true;
                throw;
            }
            catch( Exception e )
            {
                // handle_prepare_and_perform_error throws on every path, either a RetryVMException
                // or the original error after an optional debugging pause, so control never falls
                // through past this catch.
                handle_prepare_and_perform_error( ref recycling, e );

            }
            finally
            {
                try
                {
                    // Reading Control runs create_gui on the GUI thread; it yields null until
                    // _control_ready_for_display is set, and in that case the view was never
                    // enabled.
                    if( !recycling && Control != null ) // if the gui has not been created yet we know we didn't need to create it.
                        _vm_control.DisableVMRC();
                }
                catch{ }

                try
                {
                    try
                    {
                        // Applied after every run, successful or not. A failure here is logged by
                        // the inner catch, rethrown, logged again by the outer catch and
                        // swallowed, so it doesn't replace the outcome of the run; TaskCancelled
                        // is rethrown by both catches.
                        switch( _cfg.VMCleanupAction )
                        {
                            // NoAction leaves the VM running as it is; the next cycle reverts it.
                            case VMWorkCompleteActionEnum.NoAction:
                                text = "Finished with the VM. VMWorkCompleteAction specifies no action.";
                                details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                                break;
                            case VMWorkCompleteActionEnum.ForceOff:
                                // Power it off, not so graceful
                                text = "Turning off the virtual machine";
                                details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                                details.logger.StatusLineOne = text;
                                // ForceOff is a power-off, not a guest shutdown.
                                task = vm_.TurnOff();
                                provider_.WaitForVMTaskCompletion( task, string.Format( "Failed to turn offthe virtual machine {0}", vm_.Name ), _cfg.VMActionTimeout );
                                break;
                            case VMWorkCompleteActionEnum.SaveState:
                                text = "Saving the state of the virtual machine";
                                details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                                details.logger.StatusLineOne = text;
                                // SaveState is the default VMCleanupAction in Config.
                                task = vm_.SaveState( true );
                                provider_.WaitForVMTaskCompletion( task, string.Format( "Failed to save the virtual machine {0}", vm_.Name ), _cfg.VMActionTimeout );
                                break;
                        }
                    }
                    catch( TaskCancelled )
                    {
                        throw;
                    }
                    catch( System.Exception e )
                    {
                        text = string.Format( "Failed to " + _cfg.VMCleanupAction.ToString() + " the virtual machine due to error {0}", e.Message );
                        details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                        throw;
                    }
                }
                catch( TaskCancelled )
                {
                    throw;
                }
                catch( System.Exception cleanup_err )
                {
                    text = string.Format( "Failed to save the virtual machine due to error {0}", cleanup_err.Message );
                    details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                }

            } // try..finally

        }
        /// <summary>
        /// Opens the remote admin connection to the started VM, retrying until VMActionTimeout,
        /// runs perform_vm_work, then waits for the output file to become readable. Used by both
        /// cycle_vm and cycle_vm_ext.
        /// </summary>
        private void prepare_and_perform_vm_work()
        {

            // Appends the <Finished> sentinel so the GUI can end the run; a profile with zero or
            // one command gets none, and the last-item check keeps a retried cycle from appending
            // it twice.
            if( _execution_profile.Commands.Count > 1 && _execution_profile.Commands[ _execution_profile.Commands.Count - 1 ] != _finished_action )
                // Add the finished action if it's missing.
                _execution_profile.Commands.Add( _finished_action );

            // The GUI is offered the profile's commands, now ending with the sentinel when it was
            // appended.
            _vm_control.EnableActions( _execution_profile.Commands );

            // Open the remote admin object
            string text = "Launching the remote admin object on the virtual machine";
            details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
            details.logger.StatusLineOne = text;

            // The time we use to determine if the retries have exceeded the timeout.
            start_time = DateTime.Now;

            // Each pass disposes the previous transport before building a new one, so a failed
            // attempt leaves no connection open.
            while( true )
            {
                _vm_admin = null;

                if( _transport != null )
                    _transport.Dispose();
                _transport = null;

                try
                {
                    switch( _cfg.RemoteAdminComms )
                    {
                        case Config.RemoteAdminCommsEnum.Pipe:
                            _transport = new NamedPipeTransport( _cfg.VMMachineName, _cfg.PipeUsername, _cfg.PipePassword );
                            break;
                        case Config.RemoteAdminCommsEnum.TCP:
                            // The callback lets the TCP transport abort a blocking connect by
                            // throwing TaskCancelled.
                            _transport = new TCPTransport( _cfg.VMMachineName, _cfg.RemoteAdminTcpPort, delegate () { if( cancelled ) throw new TaskCancelled(); } );
                            break;
                        default:
                            throw new ApplicationException( "Unexpected RemoteAdminCommsEnum value" );
                    }

                    _vm_admin = new RemoteAdminClient( _transport );
                }
                catch( System.InvalidCastException ice )
                {
                    // An InvalidCastException is not retried here; it becomes a RetryVMException,
                    // which recycles the whole VM.
                    throw new RetryVMException( "", ice );
                }
                catch( DirectoryNotFoundException )
                {
                    // A missing directory is rethrown at once rather than retried.
                    throw;
                }
                catch( System.Exception err )
                {
                    DateTime now = DateTime.Now;
                    // The timeout counts from start_time, set once before the loop, so all
                    // attempts share one VMActionTimeout budget.
                    if( ( now - start_time ) > _cfg.VMActionTimeout )
                        throw new TimeoutException( string.Format(
                            "Failed to open remote admin connection to the " +
                                "temporary VM within the timeout period: {0}s." +
                            "\r\nLast error: {1}", _cfg.VMActionTimeout.Seconds,
                            err.Message ) );

                    if( cancelled )
                        throw new TaskCancelled();

                    text = "Retrying the connection to RemoteAdmin in the VM (it may just be slow starting up)." ;

                    // Debug only: adds the Win32 message text after an error code found in the
                    // message, so log readers get a description.
                    if( _cfg.Debug )
                    {
                        string err_message = err.Message ;
                        try
                        {
                            // Group 1 takes four hex digits after "8007", group 2 the digits after
                            // "error ". "80071234" gives hex 1234, i.e. 4660, and "error 1234"
                            // gives decimal 1234; the matched text is then replaced by itself plus
                            // the Win32Exception message in parentheses.
                            Regex r = new Regex( "(?:8007([a-fA-F0-9][a-fA-F0-9][a-fA-F0-9][a-fA-F0-9]))|(?:error (\\d+))" );
                            Match m = r.Match( err_message );
                            if( m.Success ) {
                                bool is_hex = m.Groups[1].Success;
                                string s_value = is_hex ? m.Groups[1].Value : m.Groups[2].Value;
                                NumberStyles num_style = ( is_hex ) ? NumberStyles.HexNumber | NumberStyles.AllowLeadingWhite : NumberStyles.Integer;
                                // Invariant culture keeps parsing independent of the machine's
                                // locale; any failure in this block is swallowed so annotating
                                // can't break the retry loop.
                                int error_code = int.Parse( s_value, num_style, System.Globalization.CultureInfo.InvariantCulture );

                                string e_message = m.Value;
                                try
                                {
                                    e_message = e_message + " (" + new Win32Exception( error_code ).Message + ") ";
                                }
                                catch{ }

                                err_message = err_message.Replace( m.Value, e_message );                            
                            }

                        }catch{ }

                        text += " The error was: " + err_message;
                    }

                    details.logger.LogStream.WriteLine( text );

                    // The 500 ms pause makes roughly two attempts a second until the timeout.
                    System.Threading.Thread.Sleep( 500 );

                    continue;
                }

                break;

            } // while

            // The transport is disposed in the finally, so it is released whether or not the VM
            // work succeeds.
            try
            {
                // Perform the work in the remote VM
                perform_vm_work();
            }
            finally
            {
                _vm_admin = null;
                if( _transport != null )
                    _transport.Dispose();
                _transport = null;
            }

            DateTime deadline = DateTime.Now;
            // \\?\UNC\srv\share\x becomes \\srv\share\x for the File API. If the file isn't there
            // the wait is skipped entirely.
            if( File.Exists( details.output_file.Replace( @"\\?\UNC\", @"\\" ) ) )    // to allow tasks to process >255 characters
            {
                // If we can't open the output file for read-only, we cannot continue.
                while( true )
                {
                    // Waits until the output file can be opened for reading, polling every 500 ms;
                    // after VMActionTimeout it returns without error and the open is no longer
                    // checked.
                    if( ( DateTime.Now - deadline ) > _cfg.VMActionTimeout )
                        return;
                    if( cancelled )
                        throw new TaskCancelled();

                    try
                    {
                        using( FileStream fs = File.OpenRead( details.output_file.Replace( @"\\?\UNC\", @"\\" ) ) )    // to allow tasks to process >255 characters
                        {
                            break;
                        }
                    }
                    catch { }

                    System.Threading.Thread.Sleep( 500 );
                }

            }

        } // prepare_and_perform_vm_work()

        #region VM Provider Extension

        /// <summary>
        /// Returns an IVMManagement plugin for the configured assembly and type, cached in the
        /// static _provider_plugins under the key "assemblyPath|typeName", e.g.
        /// "C:\p\Plugin.dll|Ns.Provider". A plugin is cached only after Init succeeds, so a failed
        /// load is retried from scratch next time.
        /// </summary>
        private IVMManagement LoadProvider()
        {
            string providerTypeName = _cfg.VMProviderType;
            string assemblyPath = _cfg.VMProviderAssemblyPath;
            string providerIdentifier = assemblyPath + "|" + providerTypeName;
            // The lock object is the dictionary's Type, shared process-wide; CleanupExt takes the
            // same lock, so loading and cleanup never interleave.
            lock( _provider_plugins.GetType() )
            {
                IVMManagement provider;
                if (_provider_plugins.TryGetValue(providerIdentifier, out provider))
                {
                    return provider;
                }

                Assembly assembly = null;
                if (!string.IsNullOrEmpty(assemblyPath))
                {
                    // An assembly already loaded from the same file, compared case-insensitively
                    // and skipping dynamic assemblies, is reused before LoadFrom is tried.
                    foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies().Where(ass => !ass.IsDynamic))
                    {
                        if (string.Compare(asm.Location, assemblyPath, true) == 0)
                        {
                            assembly = asm;
                            break;
                        }
                    }
                    if (assembly == null)
                        assembly = Assembly.LoadFrom(assemblyPath);
                }


                Type type = assembly.GetType(providerTypeName);
                // Activator.CreateInstance needs the type to have a public parameterless
                // constructor.
                provider = (IVMManagement)Activator.CreateInstance(type);

                TCPMessagePassing transport = null;
                try
                {
                    // With remoting enabled the plugin gets a TCPMessagePassing transport to the
                    // configured address and port; otherwise Init receives null.
                    if (_cfg.VMProviderUseRemoting)
                    {
                        transport = new TCPMessagePassing(_cfg.VMProviderRemotingAddress, _cfg.VMProviderRemotingPort, null);
                    }

                    provider.Init(transport);
                }
                catch
                {
                    // Disconnect is best-effort here; the Init failure is what propagates.
                    try { provider.Disconnect(); } catch { }
                    throw;
                }

                _provider_plugins[providerIdentifier] = provider;
                // The transport is stored even when it is null; CleanupExt checks for null before
                // disposing.
                _provider_transports[provider] = transport;
                // CleanupExt is registered whenever the cache goes from empty to one entry;
                // CleanupExt empties the cache, so a later load registers it again.
                if( _provider_plugins.Count == 1 )
                    task_controller.TaskCleanup += new TaskCleanupFunction(CleanupExt);
                return provider;
            }
        }

        /// <summary>
        /// Chooses between recycling the VM and failing. An ApplicationException wrapping a
        /// COMException with this one error code becomes a RetryVMException; otherwise, in Debug
        /// mode with a visible GUI, the task waits for the user before rethrowing err.
        /// </summary>
        private void handle_prepare_and_perform_error( ref bool recycling, System.Exception err )
        {
            if( err is ApplicationException && err.InnerException != null &&
                err.InnerException is COMException )
            {
                COMException com_err = err.InnerException as COMException;
                if( com_err.ErrorCode == -2147023179L )
                {
                    recycling = true;
                    throw new RetryVMException( "", err );
                }
            }
            // Let the user debug if required.
            try
            {
                // The debugging pause needs both Debug and a displayed control; every exception
                // inside this block, TaskCancelled included, is swallowed, so the method still
                // ends by throwing err.
                if( _cfg.Debug && Control != null )
                {
                    details.logger.LogStream.WriteLine( err.Message );
                    details.logger.LogStream.WriteLine( "Waiting for the user to perform the \"<Finished>\" action in the gui to signify they have finished investigating the failure." );
                    details.logger.LogStream.Flush();

                    _vm_control.EnableDebuggingGui();
                    details.logger.StatusLineOne = "There has been a failure in the VM, waiting for user to debug using the task's GUI.";
                    details.logger.Status = TaskStatus.NEED_INPUT;
                    // Only the <Finished> action is offered, so the user's one way to resume is to
                    // signal they are done.
                    List<VMExecutionProfile.Command> endOnlyList = new List<VMExecutionProfile.Command>();
                    endOnlyList.Add( _finished_action );
                    _vm_control.EnableActions( endOnlyList );
                    // Polls every 300 ms so cancellation is noticed while waiting for the user.
                    while( !_vm_control.ActionTriggeredEvent.WaitOne( 300, true ) )
                        if( cancelled )
                            throw new TaskCancelled();
                    details.logger.Status = TaskStatus.RUNNING;
                }
            }
            catch { }
            throw err;
        }

        /// <summary>
        /// Plugin counterpart of cycle_vm: the plugin instance is cached across runs, while a VM
        /// token from PrepareVM is made, reverted, started, used and disconnected within this call.
        /// It has no VMManager and registers no Cleanup.
        /// </summary>
        private void cycle_vm_ext()
        {
            if( cancelled )
                throw new TaskCancelled();

            string text;

            IVMManagement provider = LoadProvider();

            // Allow plugin to preform any post deserialization configuration
            text = string.Format("Preparing the virtual machine" );
            details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
            details.logger.StatusLineOne = text;
            // PrepareVM runs before the try because no token exists to release if it fails; every
            // later step is covered by the Disconnect in the outer finally.
            object vmToken = provider.PrepareVM(_cfg.VMProviderConfig);

            try
            {
                // revert vm
                text = string.Format("Reverting the virtual machine");
                details.logger.LogStream.WriteLine(text + ": " + DateTime.Now.ToLongTimeString());
                details.logger.StatusLineOne = text;
                // Unlike cycle_vm, the plugin VM is reverted on every call.
                provider.RevertVM(vmToken);

                if (cancelled)
                    throw new TaskCancelled();

                // Start vm
                text = string.Format("Starting the virtual machine" );
                details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                details.logger.StatusLineOne = text;
               provider.StartVM(vmToken);

                bool recycling = false;
                try
                {
                    if( cancelled )
                        throw new TaskCancelled();
                    if( _vm_control != null )
                    {
                        // create_gui builds a VMProviderExecutionTaskGui for CUSTOM, which is what
                        // the cast on the next line expects.
                        details.logger.StatusLineOne = details.logger.StatusLineOne;
                        ( (VMProviderExecutionTaskGui)_vm_control ).Configure( _cfg, provider, vmToken );

                        if( !_cfg.HideUserInterface )
                            _vm_control.EnableVMRC();

                        _control_ready_for_display = true;

                    }

                    if( cancelled )
                        throw new TaskCancelled();

                    prepare_and_perform_vm_work();

                }
                catch( TaskCancelled )
                {
                    throw;
                }
                catch( RetryVMException )
                {
                    recycling = true;
                    throw;
                }
                catch( Exception err )
                {
                    // As in cycle_vm, this call always throws.
                    handle_prepare_and_perform_error( ref recycling, err );

                }
                finally
                {
                    try
                    {
                        // Same condition as in cycle_vm: skipped when recycling or when the
                        // control was never shown.
                        if( !recycling && Control != null ) // if the gui has not been created yet we know we didn't need to create it.
                            _vm_control.DisableVMRC();
                    }
                    catch { }

                    try
                    {
                        // A failure of the cleanup action is logged and rethrown from this
                        // finally; the token's Disconnect still runs in the outer finally.
                        switch( _cfg.VMCleanupAction )
                        {
                            case VMWorkCompleteActionEnum.NoAction:
                                text = "Finished with the VM. VM Cleanup Action specifies no action.";
                                details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                                break;
                            case VMWorkCompleteActionEnum.ForceOff:
                                // Power it off, not so graceful
                                text = "Finished with the VM. Powering it off.";
                                details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                                provider.PowerOffVM(vmToken);
                                break;
                            case VMWorkCompleteActionEnum.SaveState:
                                text = "Finished with the VM. Saving its state.";
                                details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                                provider.SaveVM(vmToken);
                                break;
                        }
                    }
                    catch( TaskCancelled )
                    {
                        throw;
                    }
                    catch( System.Exception e )
                    {
                        text = string.Format( "Failed to " + _cfg.VMCleanupAction.ToString() + " the virtual machine due to error {0}", e.Message );
                        details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                        throw;
                    }

                } // try..finally

            }
            finally
            {
                try
                {
                    // Disconnect failures are only logged, so they don't mask the outcome of the
                    // run.
                    provider.Disconnect(vmToken);
                }
                catch( System.Exception e )
                {
                    text = string.Format( "Failed to call Disconnect( vm_token ) due to error {0}", e.Message );
                    details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );
                }

            }

        }


        #endregion

        #region Controlling the VM actions

        /// <summary>
        /// Records the action, asks the GUI for the next one with NotifyActionComplete and, in
        /// automatic mode, triggers it through the control; perform_vm_work's wait loop receives
        /// triggered actions via ActionTriggeredEvent and LastTriggeredAction.
        /// </summary>
        private void SetLastPerformedAction( VMExecutionProfile.Command action )
        {
            VMExecutionProfile.Command action_to_load = null;

            _last_performed_action = action;

            // Synchronously cause the gui to respond to the performed action.
            action_to_load = _vm_control.NotifyActionComplete( action );
            // After the GUI call, cancellation is checked; the next check on ManualAutoChangeEvent
            // waits zero milliseconds, so it only picks up a pending mode change without blocking.
            if( cancelled )
                throw new TaskCancelled();

            // the user might have changed the manual setting in the gui in response.
            if( _vm_control.ManualAutoChangeEvent.WaitOne( 0, true ) )
                _manual = _vm_control.ManualControl;

            // If we're in auto mode and have a next action, trigger it.
            if( action_to_load != null && !_manual )
            {
                // The next action is triggered through the control rather than run directly, so it
                // arrives in perform_vm_work's wait loop like a user-triggered one.
                _vm_control.TriggerAction( action_to_load );
            }
        }
        // The gui might trigger an action
        private void TriggerAction( VMExecutionProfile.Command action )
        {
            // A null action is ignored; the sentinel is not executed but is still recorded, which
            // ends perform_vm_work's loop.
            if( action != null )
            {
                if( action != _finished_action )
                    perform_action( action );

                SetLastPerformedAction( action );
            }
        }
        /// <summary>
        /// Runs one profile command in the VM: writes its script files, expands the command line,
        /// picks a working directory, launches it through remote admin, waits for it under the
        /// timeouts, logs captured output and checks the exit code.
        /// </summary>
        private void perform_action( VMExecutionProfile.Command action )
        {
            // Write any append files to the vm first
            foreach( VMExecutionProfile.Command.CommandElement element in action.Elements )
            {
                string file_path = "";
                // Only WriteScriptFile elements are written here; their contents and path are
                // expanded with the current replaceables.
                if( element.ReplaceableType == VMExecutionProfile.Command.CommandElement.CommandElementReplaceableEnum.WriteScriptFile )
                {
                    try
                    {
                        string script_contents = element.Value;
                        if( script_contents == null )
                            script_contents = string.Empty;

                        // "$$" is rewritten to "$($)" before expansion, e.g. "a$$b" becomes
                        // "a$($)b".
                        if( element.ScriptContentsExpandReplaceables )
                        {
                            // Protect existing $$'s
                            script_contents = script_contents.Replace( "$$", "$($)" );
                            script_contents = VMExecutionProfile.Command.ExpandReplaceables( script_contents, _cfg.Replaceables, false );
                        }

                        // The element's code page picks the encoding. GetBytes never emits a
                        // preamble, so for UTF-16 (code page 1200) "A" gives 41 00 and the FF FE
                        // preamble is then prepended to give FF FE 41 00.
                        Encoding write_encoding = Encoding.GetEncoding( element.ScriptContentsEncodingCodePage );
                        byte[] bytes = write_encoding.GetBytes( script_contents );
                        // For unicode encoding, we need to add the preable (magic bytes) to the stream so that remote batch file can run it.
                        byte[] preamble = write_encoding.GetPreamble();
                        // addedPreAmble ends true when the bytes don't already begin with the
                        // preamble; an encoding with an empty preamble leaves it false and adds
                        // nothing.
                        bool addedPreAmble = false;
                        if( bytes.Length < preamble.Length )
                        {
                            addedPreAmble = true;
                        }

                        if( !addedPreAmble )
                        {
                            // Check whether the bytes already start with the preamble
                            for( int i = 0; i < preamble.Length; ++i )
                            {
                                // The loop stops at the first differing byte.
                                if( bytes[ i ] != preamble[ i ] )
                                {
                                    addedPreAmble = true;
                                    break;
                                }
                            }
                        }

                        if( addedPreAmble )
                        {
                            // Re-assign the bytes as now containing the preamble
                            byte[] new_bytes = new byte[ preamble.Length + bytes.Length ];
                            Array.Copy( preamble, new_bytes, preamble.Length );
                            Array.Copy( bytes, 0, new_bytes, preamble.Length, bytes.Length );
                            bytes = new_bytes;
                        }

                        // A null expanded path skips the write silently; any failure here is
                        // wrapped with the path, which is still empty if it failed before
                        // expansion.
                        file_path = VMExecutionProfile.Command.ExpandReplaceables( element.ScriptFilePath, _cfg.Replaceables, false );
                        if( file_path != null )
                            _vm_admin.WriteFile( file_path, bytes, true );
                    }
                    catch( TaskCancelled )
                    {
                        throw;
                    }
                    catch( Exception e )
                    {
                        throw new ApplicationException( "Failed to write script file to VM location: " + file_path + Environment.NewLine + "due to error: " + e.Message );
                    }
                }
            }

            // The command line is built from the input file, the host output folder and file name,
            // and then expanded.
            string cmd = VMExecutionProfile.Command.ExpandReplaceables( action.BuildCommandLine( details.input_file, _output_folder, _output_filename ), _cfg.Replaceables, false );

            IProcessMonitor job_handle = null;
            // See if the user wants the command run alone in a job, or just as a process.
            bool in_new_job = false;
            // Only WaitForJob runs the command in a new job; NoWait and WaitForProcess both use
            // CreateProcess, and NoWait additionally drops the handle right after launch.
            switch( action.WaitType )
            {
                case VMExecutionProfile.Command.WaitTypeEnum.WaitForJob:
                    in_new_job = true;
                    break;
                case VMExecutionProfile.Command.WaitTypeEnum.NoWait:
                    break;
                case VMExecutionProfile.Command.WaitTypeEnum.WaitForProcess:
                    break;
            }

            string working_directory = action.WorkingDirectory ?? "";
            // With no configured working directory, the executable's folder is derived from the
            // command; a configured one is only expanded. "\"C:\Program Files\a.exe\" /q" gives
            // C:\Program Files, "C:\setup.exe /s" gives C:\ with its trailing backslash, and a
            // relative "setup.exe" leaves it empty.
            if( string.IsNullOrEmpty( working_directory ) && !string.IsNullOrEmpty( cmd ) )
            {
                // Try to get an absolute exe path from the cmd string 
                string potential_exe_path = null;
                // A quoted command takes the text up to the closing quote, or the rest of the
                // string when none follows; a lone quote character yields no path.
                if( cmd[ 0 ] == '"' )
                {
                    if( cmd.Length > 1 )
                    {
                        int potential_end_of_exe_part = cmd.IndexOf( "\"", 1 );
                        if( potential_end_of_exe_part == -1 )
                            potential_exe_path = cmd.Substring( 1 );
                        else
                            potential_exe_path = cmd.Substring( 1, potential_end_of_exe_part - 1 );
                    }
                }
                else
                {
                    // An unquoted command takes the text up to the first space, so an unquoted
                    // path containing spaces is cut short.
                    int potential_end_of_exe_part = cmd.IndexOf( ' ' );
                    if( potential_end_of_exe_part == -1 )
                        potential_exe_path = cmd;
                    else
                        potential_exe_path = cmd.Substring( 0, potential_end_of_exe_part );
                }

                if( !string.IsNullOrEmpty( potential_exe_path ) )
                {
                    // Check the exe path
                    if( potential_exe_path.StartsWith( @"\\" ) )
                    {
                        // A UNC path isn't a proper drive, it's always considered relative, so we need more than 3 (not 2) '\' in the path
                        int num_path_parts = potential_exe_path.Split( '\\' ).Length;
                        // \\srv\share\dir\x.exe splits into six parts and gives \\srv\share\dir;
                        // \\srv\share\x.exe gives five parts and \\srv\share; \\srv\x.exe gives
                        // four and no folder.
                        if( num_path_parts >= 5 ) // 5 == 2 (start \\) + 1 (drive) + 1 (folder) + 1 (filename)
                        {
                            // Extract just the folder
                            working_directory = potential_exe_path.Substring( 0, potential_exe_path.LastIndexOf( '\\' ) );

                        }
                    }
                    else
                    {
                        // Check to see if we have an absolute drive letter path
                        if( Regex.IsMatch( potential_exe_path, @"^\w:\\" ) )
                        {
                            int num_path_parts = potential_exe_path.Split( '\\' ).Length ;
                            // Two parts means a file directly under the drive root, so the
                            // backslash is kept: C:\x.exe gives C:\ rather than C:.
                            if( num_path_parts == 2 )
                            {
                                // Absolute path, directly from drive root:
                                working_directory = potential_exe_path.Substring( 0, potential_exe_path.LastIndexOf( '\\' ) + 1 );
                            }
                            else if( num_path_parts > 2 )
                            {
                                // Absolute path, from folder behind root:
                                working_directory = potential_exe_path.Substring( 0, potential_exe_path.LastIndexOf( '\\' ) );
                            }
                        }
                    }
                }
            }
            else
            {
                // If the working directory contains variables, expand them
                working_directory = VMExecutionProfile.Command.ExpandReplaceables( working_directory, _cfg.Replaceables, false );
            }


            // Do the work.
            string text = "Launching action: " + action.Name;
            details.logger.LogStream.WriteLine();
            details.logger.LogStream.WriteLine( text );
            details.logger.StatusLineOne = text;
            // Clears any second status line left over from an earlier action.
            details.logger.StatusLineTwo = "";

            details.logger.LogStream.WriteLine( "Launching command: " + cmd );
            details.logger.LogStream.WriteLine( "Working Directory: " + working_directory );
            details.logger.LogStream.Flush();

            bool try_launch_again = true;
            while( try_launch_again )
            {
                // The flag is cleared at the top of each pass, so the loop ends after one launch
                // unless something sets it again.
                try_launch_again = false;
                try
                {
                    if( in_new_job )
                    {
                        job_handle = _vm_admin.CreateProcessInNewJob(cmd, action.ShowWindowFlags, working_directory, action.CaptureOutput);
                    }
                    else
                    {
                        job_handle = _vm_admin.CreateProcess(cmd, action.ShowWindowFlags, working_directory, action.CaptureOutput);
                        if (action.WaitType == VMExecutionProfile.Command.WaitTypeEnum.NoWait)
                        {
                            // For NoWait the handle is released at once; a null job_handle skips
                            // the wait, output and exit-code checks below.
                            if (job_handle is IDisposable)
                                ((IDisposable)job_handle).Dispose();
                            job_handle = null;
                        }
                    }
                }
                catch( ApplicationException  ae )
                {
                    // Group 1 takes the signed number after "COM Error: " in the message.
                    Regex ComErrorCode = new Regex( @"COM Error\: ((?:\d|-)?(\d)*)" );
                    Match m = ComErrorCode.Match( ae.Message );
                    if( m.Success )
                    {
                        // In job mode this one code is replaced by advice to switch the command to
                        // Wait For Process.
                        if( in_new_job && m.Groups[ 1 ].Value == "-2147024890" )
                            throw new ApplicationException( "Failed to create the process in a job. Try changing the command's wait type to \"Wait For Process\" in the execution profile for this application." );

                        int iResult = 0;
                        Int32.TryParse( m.Groups[ 1 ].Value, out iResult );
                        // Codes whose upper 16 bits are 0x8007 are turned into a Win32 message
                        // from the low 16 bits: -2147020000 is 0x80071320 as uint, so 4896 is
                        // passed to Win32Exception.
                        if( ( (uint)iResult >> 16 ) == 0x8007 )
                            throw new ApplicationException( "Failed to create the process due to remote error: " + new Win32Exception( ( iResult & 0xffff ) ).Message );

                        // Other codes become a COMException with the parsed code; when TryParse
                        // fails, for example on overflow, the code is 0.
                        throw new System.Runtime.InteropServices.COMException( ae.Message, iResult );
                    }
                    else
                        throw;
                }


            }

            try
            {
                if( job_handle != null )
                {
                    // Keeps waiting while a job is unfinished or the exit code reads 259, unless a
                    // control exists and the last performed action is the sentinel.
                    while( ((in_new_job && !job_handle.IsJobComplete) || job_handle.ExitCode == 259U ) && ( _vm_control == null || _last_performed_action != _finished_action ) )
                    {
                        if( cancelled )
                            throw new TaskCancelled();

                        // Both timeouts count from start_time, set once when the remote admin
                        // connection was opened, not per command; with defaults of 20 and 40
                        // minutes the task shows NEED_INPUT after 20 minutes and aborts after 40.
                        if( DateTime.Now - start_time > _cfg.NeedsInputTimeout )
                        {
                            details.logger.StatusLineOne = string.Format( "The legacy setup task has taken longer than NeedsInputTimeout: {0}. It may need user input.", _cfg.NeedsInputTimeout.ToString() );
                            // NEED_INPUT only changes the displayed status; the loop keeps
                            // waiting, and the status goes back to RUNNING once the process ends.
                            details.logger.Status = TaskStatus.NEED_INPUT;
                        }

                        if( DateTime.Now - start_time > _cfg.AbortInstallationTimeout )
                        {
                            throw new ApplicationException( string.Format( "The legacy setup task has taken longer than the AbortInstallationTimeout: {0}. Aborting.", _cfg.AbortInstallationTimeout.ToString() ) );
                        }

                        System.Threading.Thread.Sleep( 500 );
                    }

                    // The process must be complete
                    details.logger.Status = TaskStatus.RUNNING;

                    if( action.CaptureOutput )
                    {
                        details.logger.LogStream.WriteLine( "-------------Process Output------------------" );
                        try
                        {
                            // Output is read in chunks of up to 10 MB; a chunk of exactly 10 MB
                            // means more may follow.
                            byte[] output = job_handle.GetStdOutput( 10 * 1024 * 1024 );  // get maximum 10MB

                            while( output.Length > 0 )
                            {
                                // An even length with a zero second byte is read as UTF-16,
                                // otherwise as UTF-8: "OK" as 4F 00 4B 00 is four bytes with byte
                                // 1 zero, so it is decoded as Unicode.
                                Encoding enc = output.Length % 2 == 0 && output[ 1 ] == 0 ? Encoding.Unicode : Encoding.UTF8;
                                details.logger.LogStream.Write( new System.IO.StreamReader( new MemoryStream( output, false ), enc ).ReadToEnd() );
                                if( output.Length != ( 10 * 1024 * 1024 ) ) break;  // got less than maximum.. so exit

                                //process has more output than our maximum amount (10MB), so go get more
                                output =
                                    job_handle.GetStdOutput( 10 * 1024 * 1024 );  // get maximum 10MB
                            }
                            output = null;
                        }
                        catch( Exception )
                        {
                            // Failing to read the output is logged and never fails the action.
                            details.logger.LogStream.WriteLine( "Failed to retrieve the output of the remote command" );
                        }

                        details.logger.LogStream.WriteLine( "-------------------------------" );
                    }

                    // Write the process exit code to the log.
                    uint ExitCode = job_handle.ExitCode;
                    details.logger.LogStream.WriteLine( string.Format( "The command returned exit code {0}", ExitCode ) );
                    // Throw an exception if the exit code is not the expected exit code
                    if( (long)ExitCode != action.ExpectedExitCode )
                    {
                        // A mismatch always sets HasWarnings, but throws only when
                        // FailOnUnexpectedExitCode is set.
                        details.logger.HasWarnings = true;
                        string error_text =
                            string.Format(
                                "   !!! The command exit code {0} is different from the expected {1}. This could indicate a failure.",
                                ExitCode, action.ExpectedExitCode );
                        details.logger.LogStream.WriteLine( error_text );
                        if( action.FailOnUnexpectedExitCode )
                            throw new ApplicationException( error_text );
                    }

                    details.logger.LogStream.Flush();
                }
            }
            finally
            {
                // Disposed in the finally, so the handle is released even when the wait times out
                // or is cancelled.
                if( job_handle is IDisposable )
                    ((IDisposable)job_handle).Dispose();
            }

        }

        /// <summary>
        /// Sets up the folders, outputs the import manifest, and sets up the _execution_profile variables
        /// </summary>
        private void perform_vm_work()
        {
            // The folder is created through the network path by this process, before any command
            // runs, so commands can write into it.
            string text = "Ensuring the output folder exists: " + _output_folder;
            details.logger.LogStream.WriteLine( text + ": " + DateTime.Now.ToLongTimeString() );

            // Ensure the output folder exists on the remote vm, so the commands can assume it exists in case they try to write files into it.
            if( !Directory.Exists( _output_folder.Replace( @"\\?\UNC\", @"\\" ) ) )
                Directory.CreateDirectory( _output_folder.Replace( @"\\?\UNC\", @"\\" ) );

            ImportManifest manifest = new ImportManifest();
            // The manifest is handed the same dictionary object as _cfg.Replaceables, so it holds
            // every value set in perform.
            manifest.Replaceables = _cfg.Replaceables;
            // Save returns the path written, and perform later reads the manifest back from that
            // path.
            _import_manifest_path = manifest.Save( _output_folder );
            // In local-capture mode the manifest is copied into the VM's folder under the same
            // file name and the host copy is deleted; the GetFolder below copies that folder back
            // to the host.
            if( _cfg.VMUseLocalCaptureOutputFolder )
            {
                byte[] file_contents = File.ReadAllBytes( _import_manifest_path );
                _vm_admin.WriteFile( Path.Combine( _vm_output_folder, "LanroNiaImportManifest.xml" ), file_contents, true );
                File.Delete( _import_manifest_path );
            }

            // The GUI starts in the profile's Manual mode; with _last_performed_action cleared,
            // the loop below runs until the sentinel is performed.
            _vm_control.SetManualControl( _manual );
            _last_performed_action = null;
            // In automatic mode the first command is triggered through the control; in manual mode
            // the user triggers it.
            if( !_manual && _execution_profile.Commands.Count > 0 )
            {
                _vm_control.TriggerAction( _execution_profile.Commands[ 0 ] );
            }

            // The only normal way out is TriggerAction recording the sentinel; cancellation and
            // command failures leave by exception.
            while( _last_performed_action != _finished_action )
            {
                if( cancelled )
                    throw new TaskCancelled();

                // Find out what the gui wants us to do
                int trigger_wait = WaitHandle.WaitAny( new WaitHandle[] { _vm_control.ActionTriggeredEvent, _vm_control.ManualAutoChangeEvent }, 1000, true );
                // The one-second timeout on the wait bounds how long a cancel takes to be noticed;
                // index 0 is ActionTriggeredEvent and index 1 ManualAutoChangeEvent, following the
                // array order.
                switch( trigger_wait )
                {
                    case 0: // The gui wants to trigger an action
                        TriggerAction( _vm_control.LastTriggeredAction );
                        break;
                    case 1: // The user selected a different manual/auto mode in the gui
                        _manual = _vm_control.ManualControl;
                        // Calling SetLastPerformedAction with the current action re-runs the
                        // next-action logic, so switching to automatic mode resumes with the
                        // following command.
                        SetLastPerformedAction( _last_performed_action );
                        break;
                    case WaitHandle.WaitTimeout:
                    default:
                        break;
                }
            } // while

            // Go get the results folder from the vm if it's supposed to be stored in a different place
            if( _cfg.VMUseLocalCaptureOutputFolder )
            {
                // The host network folder is passed first and the VM-local folder second; the
                // \\?\UNC\ prefix is shortened to \\ for the host side.
                _vm_admin.GetFolder( _output_folder.Replace( @"\\?\UNC\", @"\\" ), _vm_output_folder );    // to allow tasks to process >255 characters
            }
        }

        #endregion


        #region Cleanup

        /// <summary>
        /// Static, so it can be registered on the task controller's TaskCleanup and disposes the
        /// shared manager. Revert and delete failures are swallowed; the manager is disposed and
        /// nulled in the finally either way.
        /// </summary>
        private static void Cleanup()
        {
            if( _vm_manager != null )
            {
                try
                {
                    // Get the VM that we've been using so that
                    // we know what directory to delete.
                    string home_dir = Path.GetDirectoryName( _vm_manager.ClonedVM.ConfigFilePath );

                    // Revert the cloned VM back to its base saved state so
                    // that it can't be "in use" and stop us deleting the
                    // directory containing the VM.
                    _vm_manager.RevertClonedVM();

                    // Removing the VM and deleting its folder happens only for VSWVirtualServer,
                    // which cloned the VM into its own folder; VMware-based VMs are only reverted.
                    IVirtualMachineProvider provider = _vm_manager.VMProvider;
                    if( !( provider is VMWareVM.VMWareServer ) &&
                        !( provider is VMWareVM.VMWareWorkstation ) &&
                        provider is VSWVirtualServer )
                    {
                        // Discard any saved state.
                        try
                        {
                            // DiscardSavedState is best-effort, so a VM without saved state is
                            // still removed.
                            _vm_manager.ClonedVM.DiscardSavedState();
                        }
                        catch { }

                        // Delete the VM.
                        _vm_manager.VMProvider.RemoveVM(
                            _vm_manager.ClonedVM );
                        // home_dir was read before reverting, from the cloned VM's configuration
                        // file path.
                        Directory.Delete( home_dir, true );
                    }
                }
                catch { }
                finally
                {
                    _vm_manager.Dispose();
                    _vm_manager = null;
                }
            }
        }

        /// <summary>
        /// Disconnects every cached plugin and disposes its transport, each step best-effort, then
        /// empties both caches under the same lock LoadProvider uses.
        /// </summary>
        private static void CleanupExt()
        {
            lock (_provider_plugins.GetType())
            {
                foreach (IVMManagement item in _provider_plugins.Values)
                {
                    try
                    {
                        item.Disconnect();
                    }
                    catch   {  }

                    // The transport entry can be null when remoting was off.
                    if (_provider_transports[item] != null)
                    {
                        try
                        {
                            _provider_transports[item].Dispose();
                        }
                        catch { }
                    }
                }
                _provider_transports.Clear();
                _provider_plugins.Clear();
            }
        }

        #endregion


        #region ISupportTaskGui Members

        /// <summary>
        /// The TaskManager will create the control up-front, on the GUI thread
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get
            {
                Control ret = null;
                // The delegate runs create_gui on the GUI thread, and ret is read after Invoke
                // returns, so this relies on gui_invoker running the delegate before returning.
                details.gui_invoker.Invoke( new Action<object>( delegate ( object o )
                {
                    ret = create_gui();
                } ), null );
                return ret;
            }
        }

        /// <summary>
        /// Do not call this function unless on the GUI thread.
        /// </summary>
        /// <returns></returns>
        private Control create_gui()
        {
            // Creation is attempted once per task instance; _tried_control stays true even if
            // construction threw, and a VMProvider value with no case leaves _vm_control null.
            if( _vm_control == null && !_tried_control )
            {
                _tried_control = true;
                try
                {
                    switch( _cfg.VMProvider )
                    {
                        case VMProviders.CUSTOM:
                            _vm_control = new VMProviderExecutionTaskGui();
                            break;
                        case VMProviders.VS:
                            _vm_control = new VMExecutionTaskGui();
                            break;
                        case VMProviders.VSW:
                        case VMProviders.WKS:
                            _vm_control = new VMWareExecutionTaskGui();
                            break;
                    }
                    ( (Control)_vm_control ).CreateControl();
                }
                catch { }
            }

            // Null until a cycle has configured the control, even though the control already
            // exists.
            if( !_control_ready_for_display )
                return null;

            return (Control)_vm_control;
        }
        #endregion


        /// <summary>
        /// Throws TaskCancelled when cancelled, otherwise returns false.
        /// </summary>
        private bool check_for_cancelled()
        {
            if( cancelled )
                throw new TaskCancelled();
            return false;
        }

        /// <summary>
        /// Static plugin cache shared by every task instance, keyed by "assemblyPath|typeName";
        /// filled by LoadProvider and emptied by CleanupExt.
        /// </summary>
        private static Dictionary<string, IVMManagement> _provider_plugins = new Dictionary<string, IVMManagement>();
        /// <summary>
        /// Transport per cached plugin; the value is null when remoting is disabled.
        /// </summary>
        private static Dictionary<IVMManagement, TCPMessagePassing> _provider_transports = new Dictionary<IVMManagement, TCPMessagePassing>();

        // the vm control that we create to interact with the vm actions
        private bool _tried_control;
        /// <summary>
        /// The GUI control for the current provider, created by create_gui and released by perform
        /// after VM cycling.
        /// </summary>
        private IVMExecutionTaskGuiInternal _vm_control;
        /// <summary>
        /// Gates what the Control property returns; set once a cycle has configured the control.
        /// </summary>
        private bool _control_ready_for_display;

        // The current action last performed
        private VMExecutionProfile.Command _last_performed_action;
        // This 'pseudo' action signifies that we are done.
        private VMExecutionProfile.Command _finished_action = new VMExecutionProfile.Command( "<Finished>" );
        private string _output_folder;
        private string _output_filename;
        /// <summary>
        /// Folder the VM writes into: the network folder itself, or a GUID folder on the VM's disk
        /// in local-capture mode.
        /// </summary>
        private string _vm_output_folder;
        /// <summary>
        /// Either the user-supplied manifest or the one saved by perform_vm_work; written to the
        /// result element's importManifest attribute.
        /// </summary>
        private string _import_manifest_path;


        // The remote transport that we use to send messages using over the network, to the vm.  
        private BriveTor.ASM.Common.WMIWrapper.IRemoteAdminTransport _transport;
        /// <summary>
        /// Remote admin client built over _transport; both are rebuilt on each connection attempt
        /// and released after the work.
        /// </summary>
        private BriveTor.ASM.Common.WMIWrapper.IRemoteAdmin2 _vm_admin;
        private bool _manual; // in manual mode, the user must tell the next command to be run.
        private VMExecutionProfile _execution_profile;
        /// <summary>
        /// Replaced in perform by a Config built for the current input file.
        /// </summary>
        private Config _cfg;
        /// <summary>
        /// Static, so the VM connection and clone persist across tasks and input files until
        /// Cleanup runs.
        /// </summary>
        private static VMManager _vm_manager;


        /// <summary>
        /// Reads and writes an XML file of name/value replaceables in the fixed layout RootNode
        /// &gt; TaskNode &gt; ReplaceableNode elements, each with a name attribute and the value as
        /// text. _path remembers the last file saved or loaded.
        /// </summary>
        public class ImportManifest
        {
            public const string FileName = "LanroNiaImportManifest.xml";
            private const string RootNode = "LanroNiaImport";
            private const string TaskNode = "VMExecutionTask";
            private const string InputFileNode = "InputFile";
            private const string OutputFileNode = "OutputFile";
            private const string SftRenameLevelNode = "SFTRenameLevel";
            private const string ReplaceableNode = "Replaceable";

            private string _path;

            /// <summary>
            /// The setter replaces the dictionary reference, so perform_vm_work's manifest shares
            /// the configuration's dictionary.
            /// </summary>
            public Dictionary<string, string> Replaceables
            {
                get { return _replaceables; }
                set { _replaceables = value; }
            }
            private Dictionary<string, string> _replaceables = new Dictionary<string, string>();

            public string Save( string output_folder )
            {
                return SaveFile( Path.Combine( output_folder, FileName ) );
            }

            /// <summary>
            /// Needs a path from an earlier Load or save; otherwise it throws.
            /// </summary>
            public string Save()
            {
                if( string.IsNullOrEmpty( _path ) )
                    throw new SystemException( "Attempting to save an ImportManifest without specifying a path" );

                return SaveFile( _path );
            }

            /// <summary>
            /// Writes every key; a null or empty value becomes an element without text, which Load
            /// reads back as "", so {"A":"1","B":null} reloads as {"A":"1","B":""}.
            /// </summary>
            private string SaveFile( string path )
            {
                // The user might specify long \\?\UNC\ path, but the file class requires \\ style paths
                path = path.Replace( @"\\?\UNC\", @"\\" );

                XmlDocument doc = new XmlDocument();
                XmlNode root = doc.AppendChild( doc.CreateElement( RootNode ) );
                XmlNode task = root.AppendChild( doc.CreateElement( TaskNode ) );

                foreach( string replaceable in Replaceables.Keys )
                {
                    XmlNode item = task.AppendChild( doc.CreateElement( ReplaceableNode ) );
                    item.Attributes.Append( doc.CreateAttribute( "name" ) ).Value = replaceable;
                    if( !string.IsNullOrEmpty( Replaceables[ replaceable ] ) )
                        item.InnerText = Replaceables[ replaceable ];
                }

                // The file is overwritten if it exists.
                doc.Save( path );
                _path = path;
                return path;
            }

            /// <summary>
            /// Folder plus the fixed manifest file name.
            /// </summary>
            public static string GetFileName(string path)
            {
                return Path.Combine(path, FileName);
            }

            /// <summary>
            /// Polls every 500 ms for up to retry_timeout until the file opens for shared reading,
            /// then loads it even if the wait timed out. Only IOException is retried; other errors,
            /// such as access denied, propagate.
            /// </summary>
            public bool Load( string path,  TimeSpan retry_timeout )
            {
                // The user might specify long \\?\UNC\ path, but the file class requires \\ style paths
                path = path.Replace(@"\\?\UNC\", @"\\");

                // We're likely to be able to open the file for reading before the task is complete, so
                // give the task plenty of time to complete the operation.
                DateTime deadline = DateTime.Now;
                // A file that doesn't exist skips the wait, and the inner Load then returns false.
                if( File.Exists( path ) )
                {
                    while( true )
                    {
                        if( ( DateTime.Now - deadline ) > retry_timeout )
                            break;

                        try
                        {
                            using( FileStream fs = File.Open( path, FileMode.Open, FileAccess.Read, FileShare.Read ) )
                            {
                                break;
                            }
                        }
                        catch( IOException )
                        {
                        }

                        System.Threading.Thread.Sleep( 500 );
                    }
                }

                return Load( path );
            }

            /// <summary>
            /// Returns false when the file is missing or the root or task element is absent,
            /// leaving Replaceables untouched in those cases.
            /// </summary>
            public bool Load( string path )
            {
                // The user might specify long \\?\UNC\ path, but the file class requires \\ style paths
                path = path.Replace(@"\\?\UNC\", @"\\");

                if( !File.Exists( path ) )
                    return false;

                XmlDocument doc = new XmlDocument();
                // A null XmlResolver keeps external entities and DTDs from being fetched while
                // loading.
                doc.XmlResolver = null;
                doc.Load( path );
                XmlNode root = doc.SelectSingleNode( RootNode );

                if( root == null )
                    return false;

                XmlNode task = root.SelectSingleNode( TaskNode );
                if( task == null )
                    return false;

                // Cleared only after the structure checks pass; elements without a name attribute
                // are skipped, and a repeated name keeps its last value.
                Replaceables.Clear();
                foreach( XmlNode node in task.SelectNodes( ReplaceableNode ) )
                {
                    XmlAttribute attr = node.Attributes[ "name" ];
                    if( attr != null )
                        Replaceables[ attr.Value ] = node.InnerText;
                }
                _path = path;
                return true;
            }
        }

        // Task configuration data is available in static API information too, however we store the user specified config
        // variables into the task's config_params variable, in xml format (using keys defined here) for debugging purposes
        // The only apparently missing value is the input file that this `method relates to, however we capture this because
        // any task config is equally available to each input file while that input file is passed through the remaining tasks.
        public class Config
        {

            /// <summary>
            /// Selects the provider class used by cycle_vm, cycle_vm_ext, create_gui and VMTest.
            /// </summary>
            public VMProviders VMProvider;

            public string BaseVMName;
            public string BaseSnapshotIdentifier;
            public bool UseUndoDisksIfAvailable;
            public string VMMachineName;
            public string VMHostingUsername;
            public string VMHostingPassword;
            public string TempVMFolder;
            public string VSAdminUsername;
            public string VSAdminPassword;
            public string VSLocalPath;
            public string VSSubstitutedNetworkPath;
            public string VMNetworkCaptureOutputFolder;
            public bool VMUseLocalCaptureOutputFolder;
            public string VMLocalCaptureOutputFolder;
            internal RemoteAdminCommsEnum RemoteAdminComms;
            public string CaptureMode;
            public bool Debug;
            public bool VMProviderUseRemoting;
            public int VMProviderRemotingPort;
            /// <summary>
            /// The constructor overwrites this initializer, with an empty string when the VMServer
            /// element is missing.
            /// </summary>
            public string VMServer = "localhost";
            public bool SerializeVMAccess = true;
            /// <summary>
            /// Default 10 minutes, overridden by the VMActionTimeout attribute given in seconds.
            /// </summary>
            public TimeSpan VMActionTimeout = new TimeSpan( 0, 10, 0 );
            public int VSPort = 5900;
            public string PipeUsername = "";
            public string PipePassword = "";
            /// <summary>
            /// Default port used when the RemoteAdminTcpPort attribute is absent or empty.
            /// </summary>
            public int RemoteAdminTcpPort = 54593;
            /// <summary>
            /// Holds at most one entry, for the file id passed to the constructor, when a matching
            /// FileCommand exists.
            /// </summary>
            public Dictionary<string, FileSpecificOptions> FileOptions = new Dictionary<string, FileSpecificOptions>();
            /// <summary>
            /// Defaults of 20 and 40 minutes, counted from the start of the remote admin connection
            /// in perform_action.
            /// </summary>
            public TimeSpan NeedsInputTimeout = new TimeSpan( 0, 20, 0 );
            public TimeSpan AbortInstallationTimeout = new TimeSpan( 0, 40, 0 );
            /// <summary>
            /// Filled from ExecutionProfileReplaceables here, then extended by perform with App:
            /// and Capture: keys and profile values.
            /// </summary>
            public Dictionary<string, string> Replaceables = new Dictionary<string, string>();
            public string VMProviderType = "";
            public string VMProviderAssemblyPath = "";
            public string VMProviderRemotingAddress = "";
            public Dictionary<string, string> VMProviderConfig = new Dictionary<string, string>();
            /// <summary>
            /// Default cleanup is to save the VM's state.
            /// </summary>
            public VMWorkCompleteActionEnum VMCleanupAction = VMWorkCompleteActionEnum.SaveState;

            /// <summary>
            /// Leaves every field at its initializer; no XML is parsed.
            /// </summary>
            internal Config()
            {
            }

            // The constructor for populating the values in this class.
            public Config( string config_params, string file_id )
            {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the configuration XML from fetching external resources.
                doc.XmlResolver = null;
                doc.LoadXml( config_params );

                // Expects the configuration's root element to be VMExecutionTask; every setting
                // below is read from it.
                XmlNode n = doc.SelectSingleNode( "/VMExecutionTask" );
                // Only "0" or a case-insensitive trimmed "false" turns serialization off; any
                // other non-empty value keeps the default true.
                if( n.Attributes[ "SerializeVMAccess" ] != null  && !string.IsNullOrEmpty( n.Attributes[ "SerializeVMAccess" ].Value ) )
                {
                    if( n.Attributes[ "SerializeVMAccess" ].Value == "0" || string.Compare( n.Attributes[ "SerializeVMAccess" ].Value.Trim(), "false", true ) == 0 )
                        SerializeVMAccess = false;
                }

                // "1" or a case-insensitive, trimmed "true" sets the flag; anything else leaves it
                // false.
                if( n.Attributes[ "HideUserInterface" ] != null && !string.IsNullOrEmpty( n.Attributes[ "HideUserInterface" ].Value ) )
                {
                    if( n.Attributes[ "HideUserInterface" ].Value == "1" || string.Compare( n.Attributes[ "HideUserInterface" ].Value.Trim(), "true", true ) == 0 )
                        HideUserInterface = true;
                }

                // Same rule as above, except the value is not trimmed, so " true" doesn't count.
                if( n.Attributes[ "Debug" ] != null && !string.IsNullOrEmpty( n.Attributes[ "Debug" ].Value ) )
                {
                    if( n.Attributes[ "Debug" ].Value == "1" || string.Compare( n.Attributes[ "Debug" ].Value, "true", true ) == 0 )
                        Debug = true;
                }

                // Seconds, parsed with Int32.Parse: "600" gives 10 minutes, and a non-numeric
                // value throws FormatException.
                if( n.Attributes[ "VMActionTimeout" ] != null && !string.IsNullOrEmpty( n.Attributes[ "VMActionTimeout" ].Value ) )
                    VMActionTimeout = new TimeSpan( 0, 0, Int32.Parse( n.Attributes[ "VMActionTimeout" ].Value ) );
                
                // Enum.Parse here is case-sensitive and must name a VMWorkCompleteActionEnum
                // member, or it throws.
                if( n.Attributes[ "VMCleanupAction" ] != null && !string.IsNullOrEmpty( n.Attributes[ "VMCleanupAction" ].Value ) )
                {
                    VMCleanupAction = (VMWorkCompleteActionEnum) Enum.Parse( typeof( VMWorkCompleteActionEnum ), n.Attributes[ "VMCleanupAction" ].Value );
                }

                if( n.Attributes[ "NeedsInputTimeout" ] != null && !string.IsNullOrEmpty( n.Attributes[ "NeedsInputTimeout" ].Value ) )
                    NeedsInputTimeout = new TimeSpan( 0, 0, Int32.Parse( n.Attributes[ "NeedsInputTimeout" ].Value ) );

                if( n.Attributes[ "AbortInstallationTimeout" ] != null && !string.IsNullOrEmpty( n.Attributes[ "AbortInstallationTimeout" ].Value ) )
                    AbortInstallationTimeout = new TimeSpan( 0, 0, Int32.Parse( n.Attributes[ "AbortInstallationTimeout" ].Value ) );

                if( n.Attributes[ "VMWareNoSnap" ] != null && !string.IsNullOrEmpty( n.Attributes[ "VMWareNoSnap" ].Value ) )
                {
                    if( n.Attributes[ "VMWareNoSnap" ].Value == "1" || string.Compare( n.Attributes[ "VMWareNoSnap" ].Value, "true", true ) == 0 )
                        VMWareNoSnap = true;
                }

                // A missing element yields an empty string; backslashes are removed, so \\host
                // becomes host.
                XmlNode node = n.SelectSingleNode( "VMServer" );
                VMServer = ( node == null ) ? "" : node.InnerText;
                VMServer = VMServer.Replace( "\\", "" );

                node = n.SelectSingleNode( "VMProvider" );
                if( node != null )
                {
                    // Absent leaves the enum's default value; an unknown name throws.
                    VMProvider = (VMProviders)Enum.Parse( typeof( VMProviders ), node.InnerText );
                }

                node = n.SelectSingleNode( "VMHostingUsername" );
                VMHostingUsername = ( node == null ) ? "" : node.InnerText;

                node = n.SelectSingleNode( "VMHostingPassword" );
                VMHostingPassword = ( node == null ) ? "" : node.InnerText;

                node = n.SelectSingleNode( "BaseVMName" );
                BaseVMName = ( node == null ) ? "" : node.InnerText;

                node = n.SelectSingleNode( "BaseSnapshotIdentifier" );
                BaseSnapshotIdentifier = ( node == null ) ? "" : node.InnerText;

                node = n.SelectSingleNode( "TempVMFolder" );
                TempVMFolder = ( node == null ) ? "" : node.InnerText;

                node = n.SelectSingleNode( "VSAdminPassword" );
                VSAdminPassword = ( node == null ) ? "" : node.InnerText;

                node = n.SelectSingleNode( "VSAdminUsername" );
                VSAdminUsername = ( node == null ) ? "" : node.InnerText;

                // An empty VSPort keeps the default 5900; a non-numeric value throws.
                node = n.SelectSingleNode( "VSPort" );
                if( node != null && !string.IsNullOrEmpty( node.InnerText ) )
                    VSPort = int.Parse( node.InnerText );

                node = n.SelectSingleNode( "VMMachineName" );
                VMMachineName = ( node == null ) ? "" : node.InnerText;

                node = n.SelectSingleNode( "VSLocalPath" );
                VSLocalPath = ( node == null ) ? "" : node.InnerText;

                node = n.SelectSingleNode( "VSSubstitutedNetworkPath" );
                VSSubstitutedNetworkPath = ( node == null ) ? "" : node.InnerText;

                // Directory on the host machine
                node = n.SelectSingleNode( "VMNetworkCaptureOutputFolder" );
                VMNetworkCaptureOutputFolder = ( node == null ) ? "" : node.InnerText;

                // If the host output folder is going to be mounted on the machine.
                node = n.SelectSingleNode( "VMUseLocalCaptureOutputFolder" );
                // XmlConvert.ToBoolean accepts "true", "false", "1" or "0"; any other text throws.
                VMUseLocalCaptureOutputFolder = ( node != null && XmlConvert.ToBoolean( node.InnerText ) );
                node = n.SelectSingleNode( "VMLocalCaptureOutputFolder" );
                VMLocalCaptureOutputFolder = ( node == null ) ? "" : node.InnerText;


                // Precedence: RemoteAdminWithNamedPipe, then RemoteAdminWithTcp, then
                // RemoteAdminComms, each overriding the one before; with none given the field
                // keeps Pipe, the enum's first member.
                if( n.Attributes[ "RemoteAdminWithNamedPipe" ] != null && !string.IsNullOrEmpty( n.Attributes[ "RemoteAdminWithNamedPipe" ].Value ) )
                {
                    if( n.Attributes[ "RemoteAdminWithNamedPipe" ].Value == "1" || string.Compare( n.Attributes[ "RemoteAdminWithNamedPipe" ].Value.Trim(), "true", true ) == 0 )
                        RemoteAdminComms = RemoteAdminCommsEnum.Pipe;
                }
                if( n.Attributes[ "RemoteAdminWithTcp" ] != null && !string.IsNullOrEmpty( n.Attributes[ "RemoteAdminWithTcp" ].Value ) )
                {
                    if( n.Attributes[ "RemoteAdminWithTcp" ].Value == "1" || string.Compare( n.Attributes[ "RemoteAdminWithTcp" ].Value.Trim(), "true", true ) == 0 )
                        RemoteAdminComms = RemoteAdminCommsEnum.TCP;
                }
                if( n.Attributes[ "RemoteAdminComms" ] != null )
                {
                    string value = n.Attributes[ "RemoteAdminComms" ].InnerText;
                    // Exactly "Pipe" selects Pipe; any other value, including "pipe", selects TCP.
                    RemoteAdminComms = value == "Pipe" ? RemoteAdminCommsEnum.Pipe : RemoteAdminCommsEnum.TCP;
                }

                node = n.SelectSingleNode( "PipeUsername" );
                PipeUsername = ( node == null ) ? "" : node.InnerText;

                node = n.SelectSingleNode( "PipePassword" );
                PipePassword = ( node == null ) ? "" : node.InnerText;

                if( n.Attributes[ "RemoteAdminTcpPort" ] != null &&
                    !string.IsNullOrEmpty( n.Attributes[ "RemoteAdminTcpPort" ].Value ) )
                    RemoteAdminTcpPort = int.Parse( n.Attributes[ "RemoteAdminTcpPort" ].Value );

                // Populate Configuration data up front explicitly (as it's known) rather than in the Init method
                List<NamedValuePair<string, string>> replaceables = new List<NamedValuePair<string, string>>();
                node = n.SelectSingleNode("ExecutionProfileReplaceables");
                // The element's inner XML must be an XmlSerializer list of NamedValuePair; a later
                // pair with the same key overwrites an earlier one.
                if ( node != null && !string.IsNullOrEmpty(node.InnerXml)   )
                {
                    XmlSerializer deserializer = new XmlSerializer(typeof(List<NamedValuePair<string, string>>));

                    using (XmlTextReader reader = new XmlTextReader(new StringReader(node.InnerXml)))
                    {
                        replaceables = (List<NamedValuePair<string, string>>)deserializer.Deserialize(reader);
                    }

                    foreach (NamedValuePair<string, string> kvp in replaceables)
                    {
                        Replaceables[kvp.Key] = kvp.Value;
                    }
                }


                // The Type of the .NET object
                node = n.SelectSingleNode("VMProviderType");
                VMProviderType = (node == null) ? "" : node.InnerText;

                // Assemply Location
                node = n.SelectSingleNode("VMProviderAssemblyPath");
                VMProviderAssemblyPath = (node == null) ? "" : node.InnerText;

                node = n.SelectSingleNode("VMProviderUseRemoting");
                // Only the exact strings "1" and "true" enable remoting; "True" does not.
                VMProviderUseRemoting = node != null && !string.IsNullOrEmpty(node.InnerText) && (node.InnerText == "1" || node.InnerText == "true");

                node = n.SelectSingleNode("VMProviderRemotingAddress");
                VMProviderRemotingAddress = (node == null) ? "" : node.InnerText;

                // Missing or empty gives port 0; a non-numeric value throws.
                node = n.SelectSingleNode("VMProviderRemotingPort");
                if( node == null )
                    VMProviderRemotingPort = 0;
                else
                    VMProviderRemotingPort = string.IsNullOrEmpty(node.InnerText) ? 0 : int.Parse(node.InnerText);

                // Common Named Value pairs
                {
                    List<VMNameValuePair> namedValues = new List<VMNameValuePair>();
                    XmlNode vp_node = n.SelectSingleNode("VMProviderConfig");
                    if( vp_node != null )
                    {
                        // The plugin's settings are deserialized as a list of named values;
                        // ToDictionary below throws on a duplicate Name.
                        XmlSerializer deserializer = new XmlSerializer( typeof( List<VMNameValuePair> ) );
                        using( XmlTextReader reader = new XmlTextReader( new StringReader( vp_node.InnerXml ) ) )
                        {
                            namedValues = (List<VMNameValuePair>)deserializer.Deserialize( reader );
                        }
                    }

                    // Pass the remaining values through
                    VMProviderConfig = namedValues.ToDictionary( v => v.Name, v => v.Value );
                }

                // Copied to the Capture:Mode replaceable in perform.
                node = n.SelectSingleNode("CaptureMode");
                CaptureMode = (node == null) ? "" : node.InnerText;
                // Populate legacy execution/command details
                {
                    bool is_set_for_file = false;
                    node = n.SelectSingleNode("FileCommands");
                    {
                        Config.FileSpecificOptions option = new Config.FileSpecificOptions();

                        // Without a file id, as in the constructors and VMTest, no FileCommand is
                        // examined.
                        if (node != null && !string.IsNullOrEmpty(file_id))
                        {
                            foreach (XmlNode file_node in node.SelectNodes("FileCommand"))
                            {
                                // Matches the file attribute with exact, case-sensitive string
                                // equality; the first match wins and the loop stops.
                                if (file_node.Attributes["file"].Value == file_id)
                                {
                                    is_set_for_file = true;
                                    // Deserialize the VMExecutionProfile
                                    XmlSerializer deserializer = new XmlSerializer(typeof(VMExecutionProfile));

                                    XmlNode commands_node = file_node.SelectSingleNode("ExecutionProfile");

                                    XmlTextReader reader = new XmlTextReader(new StringReader(commands_node.InnerXml));
                                    // Significant whitespace is kept, so whitespace in the
                                    // profile's text content is preserved.
                                    reader.WhitespaceHandling = WhitespaceHandling.Significant;

                                    option.execution_profile = (VMExecutionProfile)deserializer.Deserialize(reader);
                                    // GetAttribute returns an empty string for a missing
                                    // attribute, so these options are never null; an empty
                                    // install_command is later replaced by the quoted input file.
                                    option.install_command = ((XmlElement)file_node).GetAttribute("InstallCommand");
                                    option.install_wrkdir = ((XmlElement)file_node).GetAttribute("InstallWrkDir");
                                    option.install_drive_letter = ((XmlElement)file_node).GetAttribute("InstallDriveLetter");
                                    option.import_manifest = ((XmlElement)file_node).GetAttribute("ImportManifest");
                                    option.application_name = ((XmlElement)file_node).GetAttribute("ApplicationName");
                                    option.application_manufacturer = ((XmlElement)file_node).GetAttribute("ApplicationManufacturer");
                                    option.application_version = ((XmlElement)file_node).GetAttribute("ApplicationVersion");
                                    FileOptions.Add(file_id, option);
                                    break;
                                } // if this file is the one we're initialising for
                            } // foreach command

                        } // if node not null

                        // Validation applies only when this file has a FileCommand and no import
                        // manifest: non-CUSTOM providers need BaseVMName and VMMachineName, and VS
                        // also needs TempVMFolder.
                        if (is_set_for_file && string.IsNullOrEmpty(option.import_manifest))
                        {
                            // These are required anyway
                            if (VMProvider != VMProviders.CUSTOM && string.IsNullOrEmpty(BaseVMName))
                                throw new ApplicationException("No BaseVMName was specified in the configuration");

                            if (VMProvider == VMProviders.VS && string.IsNullOrEmpty(TempVMFolder))
                                throw new ApplicationException("No TempVMFolder was specified. This should be a folder path on the Virtual Server machine that is writable from the lanroNia client machine.");

                            if (VMProvider != VMProviders.CUSTOM && string.IsNullOrEmpty(VMMachineName))
                                throw new ApplicationException("No VMMachineName was specified in the configuration");
                        } // if file command was found

                    } // if we have file commands


                } // Populate File Commands

            } // Constructor

            /// <summary>
            /// For Custom VM Providers, the VM actions are performed by an external process over another interface, 
            /// the task needs to inform the user of progress until the action finishes.
            /// </summary>
            public bool HideUserInterface { get; set; }


            /// <summary>
            /// Key/value pair used by XmlSerializer for ExecutionProfileReplaceables.
            /// </summary>
            [Serializable()]
            public class NamedValuePair<K, V>
            {
                /// <summary>
                /// Private fields
                /// </summary>
                private K _key;
                private V _value;

                public NamedValuePair(K key, V value)
                {
                    _key = key;
                    _value = value;
                }

                /// <summary>
                /// XmlSerializer requires this public parameterless constructor.
                /// </summary>
                public NamedValuePair()
                {
                }

                public K Key
                {
                    get { return _key; }
                    set { _key = value; }
                }

                public V Value
                {
                    get { return _value; }
                    set { _value = value; }
                }
            }

            /// <summary>
            /// Pipe is first, so it is the value a Config has before any transport attribute is
            /// read.
            /// </summary>
            public enum RemoteAdminCommsEnum { Pipe, TCP };

            /// <summary>
            /// Makes a VMWareServer revert the base VM in place instead of cloning, both in
            /// cycle_vm and in VMTest.
            /// </summary>
            public bool VMWareNoSnap;

            /// <summary>
            /// Per-file settings from one FileCommand element; the string fields are empty, not
            /// null, when their attribute is absent.
            /// </summary>
            public class FileSpecificOptions
            {
                public VMExecutionProfile execution_profile;
                public string install_command;
                public string install_wrkdir;
                public string install_drive_letter;
                public string import_manifest;
                public string application_name;
                public string application_manufacturer;
                public string application_version;
            }
        } // Class Config

        /// <summary>
        /// Static helpers for later tasks, reading the element perform appended under
        /// details.result.
        /// </summary>
        public class SubsequentTaskHelper
        {
            /// <summary>
            /// With load_input_file="1" and file="C:\in\setup.exe" it returns C:\in\setup.exe;
            /// otherwise it returns details.input_file.
            /// </summary>
            public static string GetSourceFile(TaskParams details)
            {
                if (!LoadVMInputFile(details))
                    return details.input_file;
 
                return VMInputFile(details);
            }

            public static bool LoadVMInputFile(TaskParams details)
            {
                // The XPath requires the attribute value to be exactly "1".
                return details.result.SelectSingleNode("VMExecutionTask[@load_input_file=\"1\"]") != null;
            }

            public static string VMInputFile(TaskParams details)
            {
                // Returns null when the element has no file attribute.
                XmlAttribute attr = details.result.SelectSingleNode( "VMExecutionTask" ).Attributes[ "file" ];

                if( attr == null )
                    return null;

                return attr.Value;
            }

            public static ImportManifest ImportManifest( TaskParams details )
            {
                // Returns null when there is no result element, no importManifest attribute, an
                // empty one, or a manifest file that fails to load.
                XmlNode node = details.result.SelectSingleNode( "VMExecutionTask" );
                if( node == null )
                    return null;

                XmlAttribute manifest_path_attr = node.Attributes[ "importManifest" ];
                if( manifest_path_attr == null || string.IsNullOrEmpty( manifest_path_attr.Value ) )
                    return null;

                ImportManifest manifest = new ImportManifest();
                // The single-argument Load doesn't wait for the file to become readable.
                if( !manifest.Load( manifest_path_attr.Value ) )
                    return null;

                details.logger.LogStream.WriteLine( "Found import manifest" );
                return manifest;
            }
        } // Subsequent Task Helper    

        /// <summary>
        /// A VM system check run from a wizard: it connects to the provider, opens, reverts and
        /// starts the VM, reaches remote admin, proves both sides can write the results folder,
        /// then tears everything down. Each step reports its status to the wizard by TestTask
        /// index.
        /// </summary>
        public class VMTest
        {
            public delegate void ShowHelpCallback( BriveTor.ASM.Common.UIHelper.HelpMapping context );

            private TaskController taskController;
            private bool _isAutoClickEnabled;
            private Config _cfg;
            private IVirtualMachineProvider provider;
            private IVMManagement plugin_provider;
            private TCPMessagePassing plugin_transport;
            private IVirtualMachine vm;
            private IVirtualMachine base_vm;
            private string clone_path;
            private object vm_token;
            private BriveTor.ASM.Common.WMIWrapper.IRemoteAdminTransport transport;
            private BriveTor.ASM.Common.WMIWrapper.IRemoteAdmin2 radmin;
            private StringDictionary path_mappings = new StringDictionary();

            /// <summary>
            /// Raised by ShowHelp when the wizard asks for help.
            /// </summary>
            public event ShowHelpCallback OnShowHelp;

            public VMTest(TaskController taskController, string config_params, bool isAutoClickEnabled)
            {
                // The provisional Config with no file id, so per-file validation is skipped.
                _cfg = new Config(config_params, null);
                this.taskController = taskController;
                _isAutoClickEnabled = isAutoClickEnabled;
            }
            public bool Run( IWin32Window owner )
            {
                // Build up the test task labels for the configured provider
                string[] test_task_labels = new string[ TestTaskLabels.Length ];

                // Labels are copied so the provider-specific changes below don't alter the shared
                // static array.
                TestTaskLabels.CopyTo( test_task_labels, 0 );

                // Indexes follow TestTask: 0 connect, 2 revert (shown as cloning for VS), 9 delete
                // (shown as reverting for VMware, set to null for CUSTOM) and 11 disconnect.
                switch( _cfg.VMProvider )
                {
                    case VMProviders.VS:
                        test_task_labels[ 0 ] = "Connecting to Virtual Server ...";
                        test_task_labels[ 2 ] = "Cloning the VM ...";
                        test_task_labels[ 11 ] = "Disconnecting from Virtual Server ...";
                        break;
                    case VMProviders.VSW:
                        test_task_labels[ 0 ] = "Connecting to VMware Server ...";
                        test_task_labels[ 9 ] = "Reverting the VM ...";
                        test_task_labels[ 11 ] = "Disconnecting from VMware Server ...";
                        break;
                    case VMProviders.WKS:
                        test_task_labels[ 0 ] = "Connecting to VMware Workstation ...";
                        test_task_labels[ 9 ] = "Reverting the VM ...";
                        test_task_labels[ 11 ] = "Disconnecting from VMware Workstation ...";
                        break;
                    case VMProviders.CUSTOM:
                        test_task_labels[ 9 ] = null;
                        break;

                }

                // Index 6 is the VM-side results check, which copies files back in local-capture
                // mode.
                if( _cfg.VMUseLocalCaptureOutputFolder )
                    test_task_labels[ 6 ] = "Retrieving results files from VM ...";

                bool output_running = false;
                string settingName = PreferenceKeys.PREFKEY_IMPORTSKIPVMSYSTEMCHECK;
                // The wizard shows only when the stored setting parses as false; a missing or
                // unparseable value counts as true, and Run returns true without testing.
                if (!bool.TryParse(ReadUserSetting(settingName), out output_running))
                {
                    output_running = true;
                }

                if ( !output_running )
                {
                    using (VirtualMachineStartWizard tf = new VirtualMachineStartWizard("Performing a VM system check", test_task_labels, Test, null))
                    {
                        // The wizard's checkbox writes the same setting back as "True" or "False".
                        tf.CheckBoxValueChanged += v => WriteUserSetting(settingName, v ? bool.TrueString : bool.FalseString);
                        tf.OnShowHelp += ShowHelp;
                        tf.PermitSkip = true;
                        // Ignore, the skip result, counts as success like OK.
                        DialogResult r = tf.ShowDialog(owner);
                        return (r == DialogResult.OK || r == DialogResult.Ignore);
                    }
                }
                else
                    return true;
            }
            private void WriteUserSetting(string setting, string value)
            {
                // Writes one setting for the current server session through the user service
                // proxy.
                var sessionId = taskController.gui.ServerProxy.SessionId;
                var settings = new BriveTor.ASM.Common.WebServices.Setting
                {
                    Name = setting,
                    Value = value
                };
                var userproxy = taskController.gui.ServerProxy.OpenService<BriveTor.ASM.Common.WebServices.ASMUser>();
                userproxy.SetSettings(sessionId, new BriveTor.ASM.Common.WebServices.Setting[] { settings });
            }

            private string ReadUserSetting(string setting)
            {
                var sessionId = taskController.gui.ServerProxy.SessionId;
                var userproxy = taskController.gui.ServerProxy.OpenService<BriveTor.ASM.Common.WebServices.ASMUser>();
                var response = userproxy.ReadSettings(sessionId, new string[] { setting });
                // Takes the first element of the response, which holds the one setting requested.
                BriveTor.ASM.Common.WebServices.Setting result = (BriveTor.ASM.Common.WebServices.Setting)response.GetValue(0);
                return result.Value;
            }

            private void ShowHelp()
            {
                if (OnShowHelp != null)
                {
                    OnShowHelp(BriveTor.ASM.Common.UIHelper.HelpMapping.TASKS_STARTING_TEST_FORM);
                }
            }

            // Steps to central configuring and testing the VM provider
            private static string[] TestTaskLabels =
                new string[]
                {
                    "Connect to VM host ...",
                    "Opening the VM ...",
                    "Reverting the VM ...",
                    "Starting the VM ...",
                    "Connecting to the RemoteAdmin agent ...",
                    "Checking result files folder is accessible from BriveTor ...",
                    "Checking result files folder is accessible from the VM ...",
                    "Disconnecting from RemoteAdmin agent ...",
                    "Stopping the VM ...",
                    "Deleting the VM ...",
                    "Closing the VM ...",
                    "Disconnecting from the VM host"
                };

            /// <summary>
            /// Values index the wizard's task labels in the same order as TestTaskLabels;
            /// reordering one without the other mislabels the status updates.
            /// </summary>
            private enum TestTask
            {
                ConnectVMHost,
                OpenVM,
                RevertVM,
                StartVM,
                ConnectRemoteAdmin,
                AccessResultsFilesFromBriveTor,
                AccessResultsFilesFromVM,
                DisconnectRemoteAdmin,
                StopVM,
                DeleteVM,
                CloseVM,
                DisconnectVMHost,
            };

            /// <summary>
            /// Mirrors the provider setup in cycle_vm and LoadProvider, but caches nothing; for
            /// CUSTOM an empty assembly path throws at once, and all releasing is left to
            /// DisconnectProvider in Test's finally.
            /// </summary>
            private void ConnectProvider(IFunctionArgs e)
            {
                switch (_cfg.VMProvider)
                {
                    case VMProviders.VS:
                        this.provider = new VSWVirtualServer(_cfg.VMServer);
                        break;
                    case VMProviders.VSW:
                        this.provider = new VMWareVM.VMWareServer(_cfg.VMServer, _cfg.VSPort, _cfg.VSAdminUsername, _cfg.VSAdminPassword, delegate () { return e.CancelRequested; });
                        break;
                    case VMProviders.WKS:
                        VMWareVM.VMWareWorkstation wks = new VMWareVM.VMWareWorkstation(delegate () { return e.CancelRequested; });
                        wks.SnapshotPath = _cfg.BaseSnapshotIdentifier;
                        this.provider = wks;
                        break;
                    case VMProviders.CUSTOM:
                        string providerTypeName = _cfg.VMProviderType;
                        string assemblyPath = _cfg.VMProviderAssemblyPath;

                        Assembly assembly = null;
                        if (string.IsNullOrEmpty(assemblyPath))
                            throw new SystemException("No plugin assembly path provided");

                        // Reuses an already loaded, non-dynamic assembly with the same location,
                        // compared case-insensitively, before calling LoadFrom.
                        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies().Where(ass => !ass.IsDynamic))
                        {
                            if (string.Compare(asm.Location, assemblyPath, true) == 0)
                            {
                                assembly = asm;
                                break;
                            }
                        }
                        if (assembly == null)
                            assembly = Assembly.LoadFrom(assemblyPath);

                        Type type = assembly.GetType(providerTypeName);

                        plugin_provider = (IVMManagement)Activator.CreateInstance(type);
                        if (_cfg.VMProviderUseRemoting)
                        {
                            plugin_transport = new TCPMessagePassing(_cfg.VMProviderRemotingAddress, _cfg.VMProviderRemotingPort, null);
                        }
                        plugin_provider.Init(plugin_transport);
                        break;
                    default:
                        throw new Exception("Unsupported VM provider: " + _cfg.VMProvider.ToString());
                }
            }

            /// <summary>
            /// Each part is null-checked and cleared, so this can run again during Test's teardown.
            /// </summary>
            private void DisconnectProvider(IFunctionArgs e)
            {
                if (provider != null)
                    provider.Disconnect();
                provider = null;

                if (plugin_provider != null)
                    plugin_provider.Disconnect();
                plugin_provider = null;

                if( plugin_transport != null )
                    plugin_transport.Dispose();
                plugin_transport = null;
            }

            /// <summary>
            /// A plugin yields a token; other providers look up the base VM by name.
            /// </summary>
            private void OpenVM(IFunctionArgs e)
            {
                if (plugin_provider != null)
                {
                    vm_token = plugin_provider.PrepareVM(_cfg.VMProviderConfig);
                }
                else
                {
                    base_vm = provider.GetVM(_cfg.BaseVMName);
                }
            }

            /// <summary>
            /// Only plugin tokens are disconnected; VM references are simply dropped.
            /// </summary>
            private void CloseVM(IFunctionArgs e)
            {
                if (vm_token != null)
                    plugin_provider.Disconnect(vm_token);
                vm_token = null;
                vm = null;
                base_vm = null;
            }

            /// <summary>
            /// Same three strategies as cycle_vm, except every resulting VM also gets
            /// EnsureUndoable.
            /// </summary>
            private void RevertVM(IFunctionArgs e)
            {
                if (!String.IsNullOrEmpty(_cfg.VSLocalPath))
                    path_mappings.Add(_cfg.VSLocalPath, _cfg.VSSubstitutedNetworkPath);

                if (plugin_provider != null)
                {
                    plugin_provider.RevertVM(vm_token);
                }
                else
                {
                    if (provider is VMWareVM.VMWareServer && _cfg.VMWareNoSnap)
                    {
                        vm = provider.RevertVM(base_vm, base_vm, path_mappings);
                        vm.EnsureUndoable();
                    }
                    else if (provider is VMWareVM.VMWareWorkstation)
                    {
                        ((VMWareVM.VMWareWorkstation)provider).RevertVM(base_vm, _cfg.BaseSnapshotIdentifier);
                        vm = base_vm;
                        vm.EnsureUndoable();
                    }
                    else
                    {
                        string clone_id = System.Guid.NewGuid().ToString();
                        string clone_name = string.Format("lanroNia_snapshot_vm_from_base_{0}_{1}", _cfg.BaseVMName, clone_id);
                        clone_path = System.IO.Path.Combine(_cfg.TempVMFolder, clone_id);
                        vm = provider.CloneVM(base_vm, clone_name, clone_path, _cfg.VMActionTimeout, _cfg.VMHostingUsername, _cfg.VMHostingPassword, path_mappings, false);
                        vm.EnsureUndoable();
                    }
                }
            }

            /// <summary>
            /// Plugins have no provider here and are skipped. VMware VMs are reverted against the
            /// base; VSWVirtualServer clones are removed and their clone_path folder deleted.
            /// </summary>
            private void DeleteVM(IFunctionArgs e)
            {
                if (provider == null)
                    return;

                if (provider is VMWareVM.VMWareServer)
                    vm = provider.RevertVM(base_vm, vm, path_mappings);
                else if (provider is VMWareVM.VMWareWorkstation)
                    vm = provider.RevertVM(base_vm, vm, path_mappings);
                else if (provider is VSWVirtualServer)
                {
                    try
                    {
                        vm.DiscardSavedState();
                    }
                    catch { }

                    provider.RemoveVM(vm);
                    System.IO.Directory.Delete(clone_path, true);
                }
            }

            /// <summary>
            /// Same start rule as cycle_vm: one retry after 5 seconds for the "An unknown error
            /// occurred" message, then a 2-second pause for the guest; nothing is logged.
            /// </summary>
            private void StartVM(IFunctionArgs e)
            {
                if (plugin_provider != null)
                {
                    plugin_provider.StartVM(vm_token);
                }
                else
                {
                    // Start the VM.
                    int num_start_tries = 0;
                    IVMTask task;
                    while (true)
                    {
                        try
                        {
                            task = vm.Startup();
                        }
                        catch (System.Exception err)
                        {
                            if (++num_start_tries < 2 && err.Message.Contains("An unknown error occurred"))
                            {
                                System.Threading.Thread.Sleep(5000);
                            }
                            else
                                throw;

                            continue;
                        }
                        break;
                    }

                    provider.WaitForVMTaskCompletion(task, string.Format("Failed to start the virtual machine {0}", vm.Name), _cfg.VMActionTimeout);

                    System.Threading.Thread.Sleep(2000);
                }
            }

            /// <summary>
            /// NoAction does nothing; for built-in providers the VM is touched only when it reports
            /// VMState.On.
            /// </summary>
            private void StopVM(IFunctionArgs e)
            {
                switch (_cfg.VMCleanupAction)
                {
                    case VMWorkCompleteActionEnum.ForceOff:
                        if( plugin_provider != null )
                        {
                            plugin_provider.PowerOffVM(vm_token);
                            break;
                        }
                        else if( vm != null && vm.State == VMState.On )
                            provider.WaitForVMTaskCompletion( vm.TurnOff(),
                                string.Format( "Failed to turn offthe virtual machine {0}", vm.Name ),
                                _cfg.VMActionTimeout );
                        break;
                    case VMWorkCompleteActionEnum.SaveState:
                        if (plugin_provider != null)
                        {
                            plugin_provider.SaveVM(vm_token);
                            break;
                        }
                        else if (vm != null && vm.State == VMState.On)
                            provider.WaitForVMTaskCompletion(vm.SaveState(true),
                                string.Format("Failed to save the virtual machine {0}", vm.Name),
                                _cfg.VMActionTimeout);
                        break;
                }
            }

            /// <summary>
            /// Loops until a remote admin client exists, retrying every second until
            /// VMActionTimeout since start; when auto-click is enabled a client only counts once
            /// the version script in the VM exits with 0.
            /// </summary>
            private void ConnectRemoteAdmin(IFunctionArgs e)
            {
                DateTime start = DateTime.Now;
                // Cleared only when the version script fails, which turns the retry into the fixed
                // outdated-tools error.
                bool prereqCheck = true;
                while (radmin == null)
                {
                    try
                    {
                        switch (_cfg.RemoteAdminComms)
                        {
                            case Config.RemoteAdminCommsEnum.Pipe:
                                transport = new NamedPipeTransport(_cfg.VMMachineName, _cfg.PipeUsername, _cfg.PipePassword);
                                break;
                            case Config.RemoteAdminCommsEnum.TCP:
                                transport = new TCPTransport(_cfg.VMMachineName, _cfg.RemoteAdminTcpPort, delegate () { if (e.CancelRequested) throw new Cancel(); });
                                break;
                            default:
                                throw new Exception("Unsupported remote admin connection protocol");
                        }

                        radmin = new RemoteAdminClient(transport);

                        // Confirm installed tools version
                        if (_isAutoClickEnabled)
                        {
                            // The VBScript exits 0 when the installed configuration tools product
                            // is at version 6.3 or later (major 6 with minor at least 3, or major
                            // above 6), and 1 otherwise.
                            string script = @"
Dim productName: productName = ""Obrotro BriveTor VM Configuration""
Dim exitCode
Dim supportedVersionMajor: supportedVersionMajor = 6
Dim supportedVersionMinor: supportedVersionMinor = 3
Dim productVersion: productVersion = 0
Dim productVersionMajor: productVersionMajor = 0 
Dim productVersionMinor: productVersionMinor = 0
Dim installer
Set installer = Wscript.CreateObject(""WindowsInstaller.Installer"")

If installer.ProductState(productName) <> msiInstallStateUnknown Then
	For Each prodCode In installer.Products
		If LCase(productName) = LCase(installer.ProductInfo(prodCode, ""ProductName"")) Then
			If (CDbl(productVersion) < CDbl(installer.ProductInfo(prodCode, ""Version""))) Then
				productVersion = installer.ProductInfo(prodCode, ""Version"")
				productVersionMinor = installer.ProductInfo(prodCode, ""VersionMinor"")
				productVersionMajor = installer.ProductInfo(prodCode, ""VersionMajor"")
			End If
		End If
		Next
Else
	exitCode = -1
End If

If (CInt(productVersionMajor) = CInt(supportedVersionMajor) and CInt(productVersionMinor) >= CInt(supportedVersionMinor)) or (CInt(productVersionMajor) > CInt(supportedVersionMajor)) Then
	exitCode = 0
Else
	exitCode = 1
End If

'Wscript.echo ""Exit code: "" & exitCode
Wscript.quit exitCode
                        ";
                            // The script is written to %TEMP% in the VM with a UTF-16 preamble
                            // followed by UTF-16 bytes.
                            radmin.WriteFile(@"%TEMP%\check_version_script.vbs", Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes(script)).ToArray(), true);
                            IProcessMonitor monitoredProcess = radmin.CreateProcess("wscript \"%TEMP%\\check_version_script.vbs\"", 0, null, true);

                            try
                            {
                                // Polls every 500 ms with no timeout of its own.
                                while (!monitoredProcess.IsJobComplete)
                                {
                                    System.Threading.Thread.Sleep(500);
                                }

                                if (monitoredProcess.ExitCode != 0)
                                {
                                    prereqCheck = false;
                                    throw new Exception(monitoredProcess.GetStdOutput(1024).ToString());
                                }
                            }
                            finally
                            {
                                if (monitoredProcess is IDisposable)
                                    ((IDisposable)monitoredProcess).Dispose();
                            }
                        }
                    }
                    catch
                    {
                        // Any failure drops the client and transport, so the while condition
                        // retries with a fresh connection.
                        radmin = null;
                        if (transport != null)
                            transport.Dispose();
                        transport = null;

                        if (!prereqCheck)
                            throw new Exception(@"The VM has an old version of the Obrotro BriveTor VM Configuration tools.
                            Before you can continue, you need to install the latest version of these tools in the VM, take another snapshot, and update the VM configuration to use that snapshot. 
                            Please refer to the Help for more information.");

                        // Cancellation is checked only after a failed attempt, before the
                        // one-second pause.
                        if (e.CancelRequested)
                            throw new Cancel();
                        System.Threading.Thread.Sleep(1000);
                        if (DateTime.Now.Subtract(start) > _cfg.VMActionTimeout)
                            throw new Exception("Unable to connect to RemoteAdmin within the VM action timeout period");
                    }
                }
            }

            private void DisconnectRemoteAdmin(IFunctionArgs e)
            {
                radmin = null;
                if (transport != null)
                    transport.Dispose();
                transport = null;
            }

            /// <summary>
            /// Proves this machine can create and delete a GUID-named folder in the network results
            /// folder.
            /// </summary>
            private void TestsResultsFolderFromBriveTor( IFunctionArgs e )
            {
                // Attempt to create that base snapshot's folder from BriveTor
                string connection_string = this._cfg.VMNetworkCaptureOutputFolder.Replace( @"\\?\UNC\", @"\\" );
                DirectoryInfo info = Directory.CreateDirectory( Path.Combine( connection_string, System.Guid.NewGuid().ToString() ) );
                info.Delete();
            }

            /// <summary>
            /// Proves the VM can put a file into a fresh GUID folder under the network results
            /// folder; the folder is always deleted recursively in the finally.
            /// </summary>
            private void TestsResultsFolderFromVM( IFunctionArgs e )
            {
                // Attempt to create the same folder from the VM, using remote admin
                string connection_string = _cfg.VMNetworkCaptureOutputFolder.Replace( @"\\?\UNC\", @"\\" );
                DirectoryInfo info = Directory.CreateDirectory( Path.Combine( connection_string, System.Guid.NewGuid().ToString() ) );

                try
                {
                    // Test file
                    string filename = "remote_admin_test";
                    string file_path = Path.Combine( info.FullName, filename );

                    // In local-capture mode the file is written into a test folder on the VM's
                    // disk, under the configured folder or a hard-coded fallback, and copied to
                    // the host with GetFolder; otherwise the VM writes straight to the network
                    // path.
                    if( this._cfg.VMUseLocalCaptureOutputFolder )
                    {
                        // Write the test file to the local output folder
                        string local_folder = _cfg.VMLocalCaptureOutputFolder;
                        if( string.IsNullOrEmpty( local_folder ) )
                            local_folder = @"c:\BriveTor";
                        local_folder = Path.Combine( local_folder, "vm-local-test" );

                        radmin.WriteFile( Path.Combine( local_folder, filename ), Encoding.Unicode.GetBytes( "test" ), true );
                        // Retrieve the folder containing the file
                        radmin.GetFolder( info.FullName, local_folder );
                    }
                    else
                    {
                        radmin.WriteFile( file_path, Encoding.Unicode.GetBytes( "test" ), true );
                    }

                    // Existence is checked from this machine, so success means the file really
                    // reached the shared folder.
                    if( !File.Exists( file_path ) )
                        throw new Exception( "The test file was not able to be created" );
                }
                finally
                {
                    info.Delete( true );
                    info = null;
                }
            }

            /// <summary>
            /// Runs the steps in TestTask order. Before each step the failure text and task index
            /// are set, so the catch marks the right step and wraps the error with that step's
            /// text; a Cancel marks that step Cancelled.
            /// </summary>
            private void Test(IFunctionArgs e)
            {

                TestTask task = TestTask.ConnectVMHost;
                string text = "Failed to complete tests";

                try
                {
                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to connect to VM provider host";
                    task = TestTask.ConnectVMHost;
                    e.SetTaskStatus((int)task, Status.Working);
                    ConnectProvider(e);
                    e.SetTaskStatus((int)task, Status.Complete);

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to open the VM";
                    task = TestTask.OpenVM;
                    e.SetTaskStatus((int)task, Status.Working);
                    OpenVM(e);
                    e.SetTaskStatus((int)task, Status.Complete);

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to revert the VM";
                    task = TestTask.RevertVM;
                    e.SetTaskStatus((int)task, Status.Working);
                    RevertVM(e);
                    e.SetTaskStatus((int)task, Status.Complete);

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to start the VM";
                    task = TestTask.StartVM;
                    e.SetTaskStatus((int)task, Status.Working);
                    StartVM(e);
                    e.SetTaskStatus((int)task, Status.Complete);

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to connect to the RemoteAdmin agent";
                    task = TestTask.ConnectRemoteAdmin;
                    e.SetTaskStatus((int)task, Status.Working);
                    ConnectRemoteAdmin(e);
                    e.SetTaskStatus((int)task, Status.Complete);

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to access the result files folder from BriveTor.\r\nPlease confirm the folder is accessible using the specified path from the machine running BriveTor.";
                    task = TestTask.AccessResultsFilesFromBriveTor;
                    e.SetTaskStatus( (int)task, Status.Working );
                    TestsResultsFolderFromBriveTor( e );
                    e.SetTaskStatus( (int)task, Status.Complete );

                    if (e.CancelRequested)
                        throw new Cancel();

                    if (_cfg.VMUseLocalCaptureOutputFolder)
                        text = "Failed to retrieve the result files from the VM";
                    else
                        text = "Failed to access the result files folder from the VM.\r\nPlease confirm the folder is accessible using the specified path from within the VM.";

                    task = TestTask.AccessResultsFilesFromVM;
                    e.SetTaskStatus( (int)task, Status.Working );
                    TestsResultsFolderFromVM( e );
                    e.SetTaskStatus( (int)task, Status.Complete );

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to disconnect from the RemoteAdmin agent";
                    task = TestTask.DisconnectRemoteAdmin;
                    e.SetTaskStatus((int)task, Status.Working);
                    DisconnectRemoteAdmin(e);
                    e.SetTaskStatus((int)task, Status.Complete);

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to stop the VM";
                    task = TestTask.StopVM;
                    e.SetTaskStatus((int)task, Status.Working);
                    StopVM(e);
                    e.SetTaskStatus((int)task, Status.Complete);

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to delete the VM";
                    task = TestTask.DeleteVM;
                    e.SetTaskStatus((int)task, Status.Working);
                    DeleteVM(e);
                    e.SetTaskStatus((int)task, Status.Complete);

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to close the VM";
                    task = TestTask.CloseVM;
                    e.SetTaskStatus((int)task, Status.Working);
                    CloseVM(e);
                    e.SetTaskStatus((int)task, Status.Complete);

                    if (e.CancelRequested)
                        throw new Cancel();

                    text = "Failed to disconnect from the VM provider host";
                    task = TestTask.DisconnectVMHost;
                    e.SetTaskStatus((int)task, Status.Working);
                    DisconnectProvider(e);
                    e.SetTaskStatus((int)task, Status.Complete);


                }
                catch (Cancel)
                {
                    e.SetTaskStatus((int)task, Status.Cancelled);
                    throw;
                }
                catch (System.Exception err)
                {
                    e.SetTaskStatus((int)task, Status.Error);

                    throw new Exception(text, err);
                }
                finally
                {
                    // Teardown runs after success too, so each of these methods must tolerate
                    // being called again on released state; every failure here is swallowed.
                    try
                    {
                        DisconnectRemoteAdmin(e);
                    }
                    catch { }
                    try
                    {
                        StopVM(e);
                    }
                    catch { }
                    try
                    {
                        DeleteVM(e);
                    }
                    catch { }
                    try
                    {
                        CloseVM(e);
                    }
                    catch { }
                    try
                    {
                        DisconnectProvider(e);
                    }
                    catch { }
                }
            }
        } // End Class VMTest
    }
} // namespace, end of file
