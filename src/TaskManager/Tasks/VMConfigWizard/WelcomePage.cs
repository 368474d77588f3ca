/*
 * Welcome page of the VM configuration wizard; it starts a background search for VM providers and
 * waits for that search before the wizard moves on. Activate queues GetProviders on the thread
 * pool and creates a ManualResetEvent that GetProviders signals in its finally block. Next shows a
 * TaskForm whose worker waits on that event and passes a cancel request on through _cancelled.
 * GetProviders fills the host's Providers dictionary with three built-in providers, then with
 * plugin types found in the plugin directory and in the configured plugin file. Activate also
 * switches a non-TCP RemoteAdmin setting to TCP, after warning the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using System.IO;
using System.Reflection;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.ASM.Common.VMWrapper.VMWareVM;
using BriveTor.ASM.Common.Controls;

using BriveTor.LanroNia.VMManagement;

using VMProviders = BriveTor.ASM.Common.VMProviders;

namespace TaskManager.Tasks.VMConfigWizard
{
    public class WelcomePage : System.Windows.Forms.UserControl, IWizardPage
    {   
        private VMConfigWizard _host;
        private Config Config { get { return _host.Config; } }

        /// <summary>
        /// Set by ProviderTask on a cancel request and read by the background GetProviders between
        /// steps so it stops early.
        /// </summary>
        private bool _cancelled = false;
      
        /// <summary>
        /// Non-null from the moment detection is queued until Next or Cleanup clears it;
        /// GetProviders sets it when detection ends, however it ends.
        /// </summary>
        private System.Threading.ManualResetEvent _providers_done = null;
        /// <summary>
        /// Guards _providers_done between Cleanup on the UI thread and the finally block of
        /// GetProviders on a pool thread.
        /// </summary>
        private object lock_object = new object();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;

        public WelcomePage(VMConfigWizard host)
        {         
            _host = host;                          
            InitializeComponent();
        }
        #region IWizardPage Members        
        /// <summary>
        /// Starts detection at most once while a run is pending; a later Activate returns early,
        /// skipping both the new queue and the TCP check.
        /// </summary>
        public bool Activate(bool forward)
        {
            _host.HelpText = "How do I prepare the virtual machine?" ;

            if (_providers_done != null)
            {                               
                return true;
            }

            try
            {
                _cancelled = false;
                _providers_done = new System.Threading.ManualResetEvent(false);
                // QueueUserWorkItem reports failure through its return value, so it is turned into
                // an exception to reach the same error path.
                if (!System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(GetProviders)))
                {
                    throw new Exception("Unable to queue background job.");
                }
            }
            catch (Exception x)
            {
                // Clearing the event lets a later Activate retry detection.
                _providers_done = null;
                MessageBox.Show(this, "Unable to identify local VM providers do to the error below. Please retry at a later time.\r\n\r\n" + x.Message, "Failed to identify VM providers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Any mode other than TCP is overwritten in the config at once, before the user
            // confirms anything; cancelling the wizard is the way to keep it.
            if (Config.remote_admin_comms != VMExecutionTask.Config.RemoteAdminCommsEnum.TCP)
            {
                MessageBox.Show(this, "This configuration is using Named Pipe communication with the RemoteAdmin agent within the VM.\r\nNamed pipes are no longer supported by this wizard, so continuing with the wizard will switch the configuarion over to TCP.\r\nIf you wish to retain the Named Pipe communication you will need to cancel the wizard.", "Unsupported RemoteAdmin communication", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Config.remote_admin_comms = VMExecutionTask.Config.RemoteAdminCommsEnum.TCP;
            }


            return true;
        }

        public bool Previous()
        {
            Cleanup();           
            return true;
        }

        /// <summary>
        /// Blocks the user in a progress dialog until detection has finished, then clears the event
        /// so returning to this page runs detection again.
        /// </summary>
        public bool Next()
        {           
            string msg = "Performining initialisation tasks";
            using (TaskForm form = new TaskForm(msg, new string[]{"Identifying locally installed VM providers ..."}, new TaskForm.Function(ProviderTask), null))
            {
                form.OnShowHelp += new TaskForm.ShowHelp(_host.ShowHelp);               

                form.ShowDialog(this);
            }
          
            _providers_done = null;

            return true;
        }
        /// <summary>
        /// Polls once a second rather than waiting indefinitely, so a cancel request is noticed; it
        /// keeps waiting until GetProviders signals, which happens sooner once _cancelled is set.
        /// </summary>
        private void ProviderTask(TaskForm.IFunctionArgs e)
        {
            e.SetTaskStatus(0, TaskForm.Status.Started);
            while (!_providers_done.WaitOne(1000))
            {
                if (e.CancelRequested)
                {
                    _cancelled = true;
                }
            }
            e.SetTaskStatus(0, TaskForm.Status.Done);
        }

        /// <summary>
        /// Clears the event under the lock; a detection run still in progress then finds null in
        /// its finally block and skips Set.
        /// </summary>
        public void Cleanup()
        {
            lock (lock_object)
            {
                _providers_done = null;
            }
        }

        public int HelpContext { get { return 16210; } }

        public string Title { get { return "Virtual Machine Configuration Wizard"; } }

        public string SubTitle { get { return "Add or edit virtual machine configuration"; } }

        #endregion
      
        /// <summary>
        /// Loads one plugin file and adds an entry for each IVMManagement type in it; errors are
        /// swallowed, so one bad plugin file does not stop the scan.
        /// </summary>
        private void GetPlugin(string plugin_path)
        {             
            Assembly plugin_ass= null;
            try
            {
                // Reuses an already loaded assembly whose location matches the path, ignoring
                // case, so the same file is not loaded twice; dynamic assemblies are skipped.
                foreach (Assembly ass in AppDomain.CurrentDomain.GetAssemblies().Where(ass => !ass.IsDynamic))
                {
                    if (string.Compare(ass.Location, plugin_path, true) == 0)
                    {
                        plugin_ass = ass;
                        break;
                    }
                }
                if (plugin_ass == null)
                {
                    plugin_ass = Assembly.LoadFrom(plugin_path);
                }

                foreach (Type type in plugin_ass.GetTypes())
                {
                    if (typeof(IVMManagement).IsAssignableFrom(type))
                    {
                        IVMManagement o = plugin_ass.CreateInstance(type.FullName) as IVMManagement;                        
                        // Types not flagged as plugin implementations are skipped, as is any named
                        // "VMware Workstation", so Workstation appears only through the built-in
                        // entry.
                        if (!o.IsPluginImplementation || (o.Name == "VMware Workstation"))
                        {
                            continue;
                        }

                        VMProviderInfo info = new VMProviderInfo();
                        info.provider = VMProviders.EXECUTION_VM_PROVIDER_PLUGIN;
                        info.path = plugin_path;
                        info.name = o.Name;
                        info.description = o.Description;
                        info.type = type.FullName;
                        info.vmm = o;

                        // A failing local detection marks the provider as not local instead of
                        // dropping it.
                        try 
                        {
                            info.local = o.DetectLocal();
                        }
                        catch
                        {
                            info.local = false;
                        }

                        // Keyed by the type's full name and the first one wins, so a type found in
                        // an earlier file is not replaced by a later one.
                        if (!_host.Providers.ContainsKey(info.type))
                        {
                            _host.Providers[info.type] = info;
                        }                        
                    }
                }              
            }
            catch (ReflectionTypeLoadException x)
            {
                System.Text.StringBuilder info = new System.Text.StringBuilder();
                foreach (Exception loaderException in x.LoaderExceptions)
                {
                    info.AppendLine(loaderException.Message);
                    if (loaderException is FileNotFoundException)
                    {
                        FileNotFoundException fileNotFoundException = loaderException as FileNotFoundException;
                        if (!string.IsNullOrEmpty(fileNotFoundException.FusionLog))
                        {
                            info.AppendLine("Fusion Log:");
                            info.AppendLine(fileNotFoundException.FusionLog);
                        }
                    }
                    info.AppendLine();
                }
                info.ToString();
            }          
            catch (Exception)
            {             
            }            
        }

        /// <summary>
        /// Thread-pool callback; the argument is unused, and every exception, including
        /// cancellation, is swallowed so the finally block always runs.
        /// </summary>
        private void GetProviders(object arg)
        {            
            try
            {
                // Cleared first so a repeat run rebuilds the list rather than adding to stale
                // entries.
                _host.Providers.Clear();
                if (_cancelled) throw new TaskForm.Cancel();

                VMProviderInfo info;

                info = new VMProviderInfo();
                info.provider = VMProviders.MSVIRTUALSERVER_VM_PROVIDER;
                info.name = "&Microsoft Virtual Server";
                info.description = "Supports virtual machines hosted by Microsoft Virtual Server";
                info.type = typeof(VSWVirtualServer).FullName;
                // If detection throws, local keeps whatever the new VMProviderInfo already held.
                try
                {
                    info.local = VSWVirtualServer.DetectLocal();
                }
                catch
                {
                }
                _host.Providers[info.type] = info;
                if (_cancelled) throw new TaskForm.Cancel();

                info = new VMProviderInfo();
                info.provider = VMProviders.VMSERVER_VM_PROVIDER;
                info.name = "VMware &Server";
                info.description = "Supports virtual machines hosted by VMware Server";
                info.type = typeof(VMWareServer).FullName;
                try
                {
                    info.local = VMWareServer.DetectLocal();
                }
                catch
                {
                }
                _host.Providers[info.type] = info;
                if (_cancelled) throw new TaskForm.Cancel();

                info = new VMProviderInfo();
                info.provider = VMProviders.WORKSTATION_VM_PROVIDER;
                info.name = "VMware &Workstation";
                info.description = "Supports virtual machines hosted by VMware Workstation";
                info.type = typeof(VMWareWorkstation).FullName;
                try
                {
                    info.local = VMWareWorkstation.DetectLocal();
                }
                catch
                {
                }
                _host.Providers[info.type] = info;
                if (_cancelled) throw new TaskForm.Cancel();

                // ----- Now collect the plugins
                bool found = false;
                // Files are scanned in the order .dll, then .exe; a missing plugin directory just
                // skips this step.
                if (System.IO.Directory.Exists(_host.PluginDir))
                {
                    List<string> pluginlist = Directory.GetFiles(_host.PluginDir, "*.dll").ToList();
                    pluginlist.AddRange(Directory.GetFiles(_host.PluginDir, "*.exe"));
                    foreach (string pluginpath in pluginlist)
                    {
                        if (_cancelled) throw new TaskForm.Cancel();                      
                        // Records whether the configured plugin file lies in the scanned
                        // directory, compared ignoring case, so it is not loaded twice.
                        if (!string.IsNullOrEmpty(Config.plugin_path) && string.Compare(pluginpath, Config.plugin_path, true) == 0)
                        {
                            found = true;
                        }
                        GetPlugin(pluginpath);
                    }
                }
                if (_cancelled) throw new TaskForm.Cancel();

                // A configured plugin outside the plugin directory is still loaded, provided the
                // file exists.
                if (!found && System.IO.File.Exists(Config.plugin_path))
                {
                    GetPlugin(Config.plugin_path);
                }
            }
            catch
            {
            }
            finally
            {
                // The lock makes checking for null and calling Set atomic against Cleanup, which
                // clears the event.
                lock (lock_object)
                {
                    if (_providers_done != null)
                    {
                        _providers_done.Set();
                    }
                }
            }                  
        }       

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelcomePage));
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(450, 400);
            this.label1.TabIndex = 0;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // WelcomePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.label1);
            this.Name = "WelcomePage";
            this.Size = new System.Drawing.Size(450, 400);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
