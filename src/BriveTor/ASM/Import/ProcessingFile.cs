/*
 * Represents one file in the import list, together with its task list, its progress, its install
 * command and its virtual machine execution profile settings. Task events route into
 * CheckFileTasksStatus, which counts processed tasks; once that count reaches
 * ProgressInfo.PartsCount, OnTasksProcessed is raised a single time with a summary built by
 * GetProcessingResult. Reset clears that one-shot latch, the task statuses and the progress, so
 * the file can be processed again under a new GuidIdentifier. Changes inside ProgressInfo are
 * relayed through PropertyChanged, and PerformProfileAutoCustomisation adjusts the execution
 * profile's replaceable values to suit the file type.
 */
using System;
using TaskManager.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Utilities;
using BriveTor.ASM.Controls;

using Extensions = BriveTor.ASM.Common.Extensions;
using Path = System.IO.Path;

using BriveTor.ASM.Common.Tuples.Generic;
using Config = TaskManager.Tasks.ASMFileSystemToMSITask.Config;

namespace BriveTor.ASM.Import
{
    internal class ProcessingFile : IProcessingFile, INotifyPropertyChanged
    {
        internal delegate void TasksProcessedHandler(object sender, ProcessingFileEventArgs args);
        internal event TasksProcessedHandler OnTasksProcessed;

        public struct WebApplicationData
        {
            public String name;
            public String url;
            public String captureResults;
            public String sourceData;
        }

        internal WebApplicationData WebAppData;

        private int Index { get; set; }
        public Nullable<int> Id { get; set; }        
        public bool Selected { get; set; }
        public string FileName { get; set; }        
        public string FileFullName { get; set; }
        public string ImportManifestFileName { get; set; }
        public bool IsReimport { get; set; }
        public Nullable<int> ApplicationId { get; set; }
        public Nullable<int> StickyApplicationId { get; set; }   
        public bool NeedRepositoryRefreshAfterImport { get; set; }
        public List<AttributeValue> Attributes { get; set; }

        private string _installCommand;
        public String InstallCommand
        {
            get
            {
                // An explicitly set command wins; otherwise one is built from the extension. For
                // FileFullName C:\apps\setup.msi the result is msiexec /i "C:\apps\setup.msi". A
                // .jar file gets javaw -jar, and anything else gets just the quoted path.
                if(!string.IsNullOrEmpty(_installCommand))
                    return _installCommand;

                if(IsMSI)
                    return "msiexec /i " + '"' + FileFullName + '"';

                if(IsJavArchive(this))
                    return "javaw -jar " + '"' + FileFullName + '"';

                return '"' + FileFullName + '"';
            }
            set
            {
                _installCommand = value;
            }
        }
        public String InstallWrkDir { get; set; }
        public String InstallDriveLetter { get; set; }
        public String LogFileFullName { get; set; }
        public string FileExtension
        {
            get
            {
                // Returns the text after the last dot of the full path. With no dot, LastIndexOf
                // gives -1 and the whole path comes back, so C:\tools.v2\setup yields v2\setup. An
                // empty path yields an empty string, which matches none of the type checks.
                if (FileFullName == null) 
                    return string.Empty;
                return FileFullName.Substring(FileFullName.LastIndexOf(".") + 1);
            }
        }
        public bool IsMSI 
        {
            get
            {
                return _IsMSI(this);
            }
        }

        /// <summary>
        /// Static and typed on IProcessingFile so that the static PerformProfileAutoCustomisation
        /// can apply the same extension test to any file. ToLower makes the comparison
        /// case-insensitive.
        /// </summary>
        private static bool _IsMSI(IProcessingFile file)
        {
            return file.FileExtension.ToLower().Equals("msi");
        }

        private static bool IsJavArchive(IProcessingFile file)
        {
            return file.FileExtension.ToLower().Equals("jar");
        }

        public bool IsSFT
        {
            get
            {
                return FileExtension.ToLower().Equals("sft");
            }
        }
        public bool IsAppv
        {
            get
            {
                return FileExtension.ToLower().Equals("appv");
            }
        }
        public bool IsMST
        {
            get
            {
                return FileExtension.ToLower().Equals("mst");
            }
        }
        private ProgressInfo _progressInfo;
        public ProgressInfo ProgressInfo
        {
            get
            {
                return _progressInfo;
            }
            private set
            {
                // Raises PropertyChanged only when the new value differs. The constructors set
                // this before anyone can subscribe, so no event fires then.
                if (_progressInfo != value)
                {
                    _progressInfo = value;
                    if (propertyChangedDelegate != null)
                    {
                        propertyChangedDelegate(this, new PropertyChangedEventArgs("ProgressInfo"));
                    }
                }
            }
        }
        public bool IsInstallCapture { get; set; }
        public string StatusDescription { get; set; }
        public string GuidIdentifier { get; set; }
        public Bitmap StatusImage { get; set; }

        private PropertyChangedEventHandler propertyChangedDelegate;

        /// <summary>
        /// Event that gets raised when status is changed or other properties are updated
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Subscribers are kept in propertyChangedDelegate, which both the ProgressInfo
                // setter and ProgressInfo_PropertyChanged invoke directly.
                if (propertyChangedDelegate == null)
                    propertyChangedDelegate = value;
                else
                    propertyChangedDelegate += value;
            }
            remove
            {
                if (propertyChangedDelegate != null)
                    propertyChangedDelegate -= value;
            }
        }
        public FileTaskList Tasks { get; private set; }

        public ProcessingFile(int tasksCount, WebApplicationData webData)
        {
            // ExecutionProfile must exist before Automatic is set, because the Automatic setter
            // writes through to ExecutionProfile.Manual.
            ExecutionProfile = new VMExecutionProfile("<Empty>", true);
            Automatic = true;
            SelectedGroupIds = new List<int>();

            FileFullName = String.Empty;
            WebAppData = webData;
            Id = null;
            Index = -1;
            LogFileFullName = String.Empty;
            // Sized with the same task count as the task list. CheckFileTasksStatus measures
            // completion against its PartsCount.
            ProgressInfo = new ProgressInfo(tasksCount);
            Selected = true;
            StatusImage = Images.recycle;
            Tasks = new FileTaskList(tasksCount, this);
            TasksProcessedEventRaised = false;
            Result = null;
            GuidIdentifier = Guid.NewGuid().ToString();

            // Lets the file check for completion as soon as the task list reports that all of its
            // tasks were added.
            Tasks.OnAllTasksAdded += Tasks_OnAllTasksAdded;

            if (ProgressInfo != null)
            {
                ProgressInfo.PropertyChanged += ProgressInfo_PropertyChanged;
            }
        }
        /// <summary>
        /// Same setup as the other constructor, but it takes a file name instead of web application
        /// data. FileFullName stays empty until it is set.
        /// </summary>
        public ProcessingFile(int tasksCount, String fileName)
        {
            ExecutionProfile = new VMExecutionProfile("<Empty>", true);
            Automatic = true;
            SelectedGroupIds = new List<int>();
            FileFullName = String.Empty;
            FileName = fileName;
            Id = null;
            Index = -1;
            LogFileFullName = String.Empty;
            ProgressInfo = new ProgressInfo(tasksCount);
            Selected = true;
            StatusImage = Images.recycle;
            Tasks = new FileTaskList(tasksCount, this);
            TasksProcessedEventRaised = false;
            Result = null;
            GuidIdentifier = Guid.NewGuid().ToString();

            Tasks.OnAllTasksAdded += Tasks_OnAllTasksAdded;

            if (ProgressInfo != null)
            {
                ProgressInfo.PropertyChanged += ProgressInfo_PropertyChanged;
            }
        }

        private void RegenerateGuidIdentifier()
        {
            GuidIdentifier = Guid.NewGuid().ToString();
        }

        void ProgressInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Relays any change inside ProgressInfo as a change of the ProgressInfo property
            // itself, so listeners bound to this file see progress updates.
            if (propertyChangedDelegate != null)
            {
                propertyChangedDelegate(this, new PropertyChangedEventArgs("ProgressInfo"));
            }
        }

        public void RaiseOnTasksProcessed()
        {
            // One-shot latch: after the first call the event is not raised again until Reset
            // clears the flag.
            if (TasksProcessedEventRaised)
            {
                return;
            }
            // The flag is set even when nobody is subscribed, so a later subscriber misses the
            // event. Result is likewise built only when a handler exists.
            TasksProcessedEventRaised = true;

            // Copies the delegate to a local so that the null check and the call use the same
            // subscriber list.
            TasksProcessedHandler handler = OnTasksProcessed;
            if (handler != null)
                handler(this, GetProcessingResult());
        }
        void Tasks_OnAllTasksAdded(object sender, EventArgs e)
        {
            CheckFileTasksStatus();
        }
        public void task_OnTaskChanged(object sender, EventArgs e)
        {
            CheckFileTasksStatus();
        }
        public void task_OnTaskCancelled(object sender, EventArgs e)
        {
            CheckFileTasksStatus();
        }

        private bool TasksProcessedEventRaised { get; set; }

        private void CheckFileTasksStatus()
        {
            // Completion is judged against ProgressInfo.PartsCount, not Tasks.Count. With
            // PartsCount 3, two processed tasks do nothing and the third triggers
            // RaiseOnTasksProcessed.
            int processedCount = 0;
            foreach (FileTask task in Tasks)
            {
                if (task.Processed)
                {
                    processedCount++;
                }
            }

            if (processedCount == ProgressInfo.PartsCount)
            {
                RaiseOnTasksProcessed();
            }
        }
        private ProcessingFileEventArgs GetProcessingResult()
        {
            // Builds a fresh summary on each call and keeps it in Result. A warning is counted
            // independently of status, and any status other than COMPLETE, FAILED or CANCELLED
            // adds to no count.
            Result = new ProcessingFileEventArgs(Tasks.Count);

            foreach (FileTask task in Tasks)
            {
                if (task.HasWarning)
                    Result.WarningsCount += 1;
                if (task.Status == TaskManager.TaskStatus.COMPLETE)
                    Result.SucceededCount += 1;
                else if (task.Status == TaskManager.TaskStatus.FAILED)
                    Result.FailedCount += 1;
                else if (task.Status == TaskManager.TaskStatus.CANCELLED)
                    Result.CancelledCount += 1;
            }
            return Result;
        }
        public ProcessingFileEventArgs Result { get; private set; }

        public string SelectedGroupText { get; set; }
        public List<int> SelectedGroupIds { get; set; }
        public TaskManager.TaskStatus Status { get; set; }

        /// <summary>
        /// Resets the values for the progress bar and marks the progress info as not finished
        /// </summary>
        public void Reset()
        {
            // Clearing the latch lets this file raise OnTasksProcessed again on its next run. Id
            // is dropped and a new GuidIdentifier is issued, so the next run carries a different
            // identifier.
            TasksProcessedEventRaised = false;
            Result = null;
            Id = null;
            foreach (FileTask task in Tasks)
            {
                task.Status = TaskManager.TaskStatus.NONE;
            }

            ProgressInfo.Reset();
            RegenerateGuidIdentifier();
        }

        public bool PerformProfileAutoCustomisation()
        {
            return PerformProfileAutoCustomisation(this);
        }

        public static bool PerformProfileAutoCustomisation(IProcessingFile file)
        {
            bool isVMProfileUpdated = false;

            // Without a profile nothing is changed and false is returned.
            if (file.ExecutionProfile == null)
            {
                return isVMProfileUpdated;
            }

            var isMsi = _IsMSI(file);
            var isJavArchive = IsJavArchive(file);

            // For an MSI the output file is set to the input file, and this alone counts as an
            // update.
            if (isMsi)
            {
                file.ExecutionProfile.SetOutputFileToInputFile = true;
                isVMProfileUpdated = true;
            }

            // Changes are collected here and written after the loop, so the loop never writes into
            // the collection it is enumerating.
            var replaceablesOverride = new Dictionary<string, string>();
            foreach (var replaceable in file.ExecutionProfile.ProfileReplaceables)
            {
                if (replaceable.Key == "sequencer_file")
                {
                    // Replaced only when the generated name differs from the stored value. Because
                    // the name carries a random number, repeated calls usually produce a new
                    // value.
                    var updatedSequencerValue = ProfileCustomiseSequencerFile(file.FileFullName);
                    if (updatedSequencerValue != replaceable.Value)
                    {
                        replaceablesOverride[replaceable.Key] = updatedSequencerValue;
                        isVMProfileUpdated = true;
                    }
                }
                else if (replaceable.Key == "msiexec_install_string" && !isMsi)
                {
                    // Blanked for any file that is not an MSI. This is reported as an update even
                    // if the value was already empty.
                    replaceablesOverride[replaceable.Key] = "" ;
                    isVMProfileUpdated = true;
                }
                else if (replaceable.Key == "java_archive_string" && !isJavArchive)
                {
                    // Blanked for any file that is not a jar, and reported as an update even when
                    // already empty.
                    replaceablesOverride[replaceable.Key] = "";
                    isVMProfileUpdated = true;
                }
            }

            foreach (var replaceableOverride in replaceablesOverride)
            {
                file.ExecutionProfile.ProfileReplaceables[replaceableOverride.Key] = replaceableOverride.Value;
            }

            return isVMProfileUpdated;
        }

        private static string ProfileCustomiseSequencerFile(string file_full_name)
        {
            // Builds a short sequencer file name from up to five characters of the product name,
            // three random digits and .001. For product name Microsoft Visio the prefix is
            // removed, leaving Visio, which gives for example Visio042.001. Files without readable
            // version info fall back to the file name, so setup.exe gives setup plus the digits.
            string base_name = null;
            try
            {
                // Any failure reading version info is ignored and leaves base_name null, which
                // sends control to the file name fallback.
                System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(file_full_name);
                if (fileVersionInfo != null)
                    base_name = fileVersionInfo.ProductName;
            }
            catch
            {
                //silently eat
            }

            // Replace removes every occurrence of Microsoft followed by a space, not only the
            // leading one.
            if (base_name != null && base_name.StartsWith("Microsoft "))
                base_name = base_name.Replace("Microsoft ", "");

            if (string.IsNullOrEmpty(base_name))
                base_name = System.IO.Path.GetFileName(file_full_name);

            // Math.Min guards against names shorter than five characters, which Substring would
            // otherwise reject.
            base_name = base_name.Substring(0, Math.Min(5, base_name.Length)); // min(5,length)
            // Next(1000) yields 0 to 999, and d3 pads the result to three digits, so 7 becomes
            // 007.
            base_name += new Random().Next(1000).ToString("d3"); // random 000-999
            base_name += @".001"; // default [001]

            return base_name;
        }

        #region Sequencer options

        public List<Pair<string, bool>> Transforms { get { return _transforms; } }
        private readonly List<Pair<string, bool>> _transforms = new List<Pair<string, bool>>();

        public bool Automatic
        {
            // Inverts ExecutionProfile.Manual, so ExecutionProfile must be set before this is
            // used.
            get { return !ExecutionProfile.Manual; }
            set { ExecutionProfile.Manual = !value; }
        }
        public VMExecutionProfile ExecutionProfile { get; set; }
        public String ExecutionProfileName { get { return ExecutionProfile.Name; } set { } }
        public String SelectedExecutionProfileName { get; set; }
        public bool SetOutputFileToInputFile
        {
            // Unlike Automatic, this tolerates a missing profile: the getter reports false and the
            // setter does nothing.
            get { return ExecutionProfile != null && ExecutionProfile.SetOutputFileToInputFile; }
            set { if (ExecutionProfile != null) ExecutionProfile.SetOutputFileToInputFile = value; }
        }

        public Config.ProductInfo ProductInfo { get; set; }
        public Nullable<long> InstallationId { get; set; }
        #endregion
    }
}
