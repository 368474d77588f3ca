using System;
using System.IO;
using System.Xml;

namespace TaskManager
{
    public abstract class TaskBase: ITask
    {
        /// <summary>
        /// This is the name of the plugin. It must match the class name that inherits from TaskBase.
        /// </summary>
        public abstract string name { get; }

        /// <summary>
        /// This is a short description of what the plugin does.
        /// </summary>
        public abstract string purpose { get; }

        /// <summary>
        /// This is a long description of what the plugin does.
        /// </summary>
        public abstract string description { get; }

        /// <summary>
        /// This is the method that determines if the plugin should process a given file.
        /// </summary>
        public abstract bool suits_file(string filename);

        /// <summary>
        /// This is the method where the bulk of a plugin's work is done. 
        /// Each plugin is responsible for interpreting the configuration parameters it is provided.
        /// </summary>
        public abstract void perform();
        
        public TaskBase(ITaskController task_controller_param)
        {
            task_controller = task_controller_param;
            _cancelled = false;
            start_time = new DateTime(0xffffffff);
            end_time = new DateTime(0xffffffff);

            // This calls the abstract name from the base constructor, so the derived override runs
            // before the derived constructor body; name must not depend on fields that body sets.
            // The first constructor also needs a non-null controller with a non-null gui, and as
            // string leaves config_params null if the entry is not a string.
            config_params = task_controller.gui.TaskConfigParams[name] as string;
        }

        /// <summary>
        /// This constructor is intended for tasks run in a new process which do not need
        /// access to the TaskController. 
        /// </summary>
        /// <param name="cfg_params">Same config params as the regular constructor.</param>
        public TaskBase(string cfg_params)
        {
            // Tasks built this way have no controller, so any member using task_controller must
            // handle null.
            task_controller = null;
            _cancelled = false;
            start_time = new DateTime(0xffffffff);
            end_time = new DateTime(0xffffffff);

            config_params = cfg_params;
        }

        public virtual void perform_post()
        { }

        /// <summary>
        /// The configuration parameters assigned to this task.
        /// </summary>
        public string config_params { get; internal set; }

        /// <summary>
        /// This method is called when the plugin should start performing its work.
        /// </summary>
        public void init_perform()
        {
            // details is set by neither constructor, so it must be assigned, with a logger, before
            // init_perform runs.
            details.logger.LogStream.WriteLine("Working on File: {0}", details.input_file);
            details.logger.LogStream.WriteLine("Starting task: {0} at {1}", name, DateTime.Now.ToString());
            details.logger.LogStream.WriteLine();
            details.logger.LogStream.WriteLine();
            // Flushing here makes the header visible before a possibly long perform().
            details.logger.LogStream.Flush();

            // start_time is taken after the header is written and just before perform(), so only
            // the task's own work is timed.
            start_time = DateTime.Now;
            perform();

            details.logger.LogStream.WriteLine();
            details.logger.LogStream.WriteLine("Completed task: {0} at {1}", name, DateTime.Now.ToString());

            // Reached only when perform() returns; an exception skips the completion line and the
            // COMPLETE status.
            details.logger.Status = TaskStatus.COMPLETE;
        }

        private ITaskController _task_controller;
        /// <summary>
        /// This property provides access to the TaskController that invoked the plugin.
        /// </summary>
        /// <returns>Provides access to TaskController.</returns>
        public ITaskController task_controller
        {
            get { return _task_controller; }
            set { _task_controller = value; }
        }

        private TaskParams _params;
        /// <summary>
        /// This property provides access to the information assigned to the plugin when it was initialized.
        /// </summary>
        public TaskParams details
        {
            get { return _params; }
            set { _params = value; }
        }

        /// <summary>
        /// volatile lets a cancel() made on another thread be seen by the worker polling cancelled,
        /// with no lock.
        /// </summary>
        private volatile bool _cancelled;
        /// <summary>
        /// This method will request task cancellation.
        /// </summary>
        public void cancel()
        {
            _cancelled = true;
        }

        /// <summary>
        /// Returns whether or not the user has attempted to cancel this task.
        /// </summary>
        public bool cancelled
        {
            get { return _cancelled; }
        }

        private DateTime _start_time;
        public DateTime start_time { get { return _start_time; } set { _start_time = value; } }

        private DateTime _end_time;
        public DateTime end_time { get { return _end_time; } set { _end_time = value; } }

        /// <summary>
        /// This method marks the task as cancelled and logs it. 
        /// It should be called when the user has attempted to cancel an executing task.
        /// </summary>
        public void signal_successful_cancel()
        {
            details.logger.Status = TaskStatus.CANCELLED;
            details.logger.StatusLineOne = "Cancelled";
            details.logger.StatusLineTwo = "";

            details.logger.LogStream.WriteLine("Task Cancelled");
            //Log the timestamp to make sure that everything before here has been processed.
            details.logger.LogTimestamp();
        }

        /// <summary>
        /// Set an error for this step and log it out for the user.
        /// </summary>
        /// <param name="err">The exception for the error</param>
        protected void set_error_result(Exception err)
        {
            // continued defaults to false, so the fault gets no continued attribute.
            set_error_result(err, false);
        }

        /// <summary>
        /// Set an error for this step and log it out for the user.
        /// </summary>
        /// <param name="err">The exception for the error</param>
        /// <param name="continued">If true then the task will continue and the message to the user will be less severe</param>
        protected void set_error_result(Exception err, bool continued)
        {
            // details.result must belong to a document; name becomes an element name, so it must
            // be a valid XML name.
            XmlDocument owner = details.result.OwnerDocument;

            XmlNode file_node = owner.CreateElement(name);
            XmlAttribute attr_node = owner.CreateAttribute("file");
            attr_node.Value = details.input_file;
            file_node.Attributes.Append(attr_node);
            file_node.Attributes.SetNamedItem(attr_node);

            // Reflects only warnings logged before this call.
            if (details.logger.HasWarnings)
            {
                attr_node = owner.CreateAttribute("has_warnings");
                attr_node.Value = "true";
                file_node.Attributes.Append(attr_node);
            }
            // The CRLF text nodes keep each entry on its own line in the result XML.
            file_node.AppendChild(owner.CreateTextNode("\r\n"));

            XmlNode fault_node = owner.CreateElement("fault");

            if (continued)
            {
                attr_node = owner.CreateAttribute("continued");
                attr_node.Value = "true";
                fault_node.Attributes.Append(attr_node);
            }

            fault_node.InnerText = err.Message;
            file_node.AppendChild(fault_node);

            details.result.AppendChild(file_node);
            details.result.AppendChild(owner.CreateTextNode("\r\n"));
        }
    }
}
