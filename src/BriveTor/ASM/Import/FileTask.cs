using System;
using TaskManager;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// One task run on a processing file, known by its name; tells the file when it changes or is cancelled.
    /// </summary>
    internal class FileTask
    {
        public event EventHandler OnTaskChanged;
        public event EventHandler OnTaskCancelled;

        private TaskStatus _status;

        public FileTask(string name)
        {
            Name = name;
            _status = TaskStatus.NONE;
        }

        public string Name { get; private set; }
        public string Description { get; set; }
        public bool HasWarning { get; set; }
        public ISupportTaskGui TaskGui { get; set; }

        public TaskStatus Status
        {
            get { return _status; }
            set
            {
                // Setting the same status again raises no event.
                if (_status == value)
                    return;
                _status = value;

                // A change to CANCELLED raises OnTaskCancelled instead of OnTaskChanged, never
                // both.
                EventHandler handler = (value == TaskStatus.CANCELLED) ? OnTaskCancelled : OnTaskChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True once the task has finished, whatever the outcome.
        /// </summary>
        public bool Processed
        {
            get { return Status == TaskStatus.COMPLETE || Status == TaskStatus.FAILED || Status == TaskStatus.CANCELLED; }
        }

        /// <summary>
        /// Takes the state of another report of the same task.
        /// </summary>
        public void CopyFrom(FileTask task)
        {
            Description = task.Description;
            HasWarning = task.HasWarning;
            TaskGui = task.TaskGui;
            // Status is assigned last, so handlers raised by the change already see the copied
            // Description, HasWarning and TaskGui.
            Status = task.Status;
        }

        /// <summary>
        /// Identity is the name alone, so two reports of the same task compare equal whatever their
        /// state.
        /// </summary>
        public override bool Equals(object obj)
        {
            FileTask task = obj as FileTask;
            return task != null && string.Equals(Name, task.Name);
        }

        public override int GetHashCode()
        {
            return Name == null ? 0 : Name.GetHashCode();
        }
    }
}
