using System;
using System.Collections.ObjectModel;
using TaskManager;

namespace BriveTor.ASM.Import
{
    /// <summary>
    /// The tasks of a processing file; raises OnAllTasksAdded once as many tasks as the file expects are in.
    /// </summary>
    internal class FileTaskList : Collection<FileTask>
    {
        public event EventHandler OnAllTasksAdded;

        private readonly int _tasksCount;
        private readonly ProcessingFile _file;

        public FileTaskList(int tasksCount, ProcessingFile file)
        {
            _tasksCount = tasksCount;
            _file = file;
        }

        protected override void InsertItem(int index, FileTask item)
        {
            base.InsertItem(index, item);

            // Fires only when Count equals tasksCount exactly; items added after that do not fire
            // it again. The sender is the owning file, not this list.
            if (Count == _tasksCount && OnAllTasksAdded != null)
                OnAllTasksAdded(_file, EventArgs.Empty);
        }

        public int GetTasksProcessedCount()
        {
            int processed = 0;
            foreach (FileTask task in this)
            {
                if (task.Processed)
                    processed++;
            }
            return processed;
        }

        /// <summary>
        /// The status of the last task that has started (NONE when none has).
        /// </summary>
        public TaskStatus LastTaskStatus
        {
            get { return LastStartedTask == null ? TaskStatus.NONE : LastStartedTask.Status; }
        }

        public bool LastTaskHasWarning
        {
            get { return LastStartedTask != null && LastStartedTask.HasWarning; }
        }

        private FileTask LastStartedTask
        {
            get
            {
                // Searches from the end, so a later started task wins over an earlier one.
                for (int i = Count - 1; i >= 0; i--)
                {
                    if (this[i].Status != TaskStatus.NONE)
                        return this[i];
                }
                return null;
            }
        }
    }
}
