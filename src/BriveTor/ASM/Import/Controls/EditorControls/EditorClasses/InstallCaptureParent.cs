using System;
using System.ComponentModel;

namespace BriveTor.ASM.Import.Controls.EditorControls.EditorClasses
{
    class InstallCaptureParent : ImportParent, INotifyPropertyChanged
    {
        /// <summary>
        /// This starts as false, not null.
        /// </summary>
        private Nullable<bool> selected = false;
        private int id;
        private ProcessingFile processingFile;
        private bool importing = false;
        private string vmTag;

        public event PropertyChangedEventHandler PropertyChanged;

        public InstallCaptureParent(ProcessingFile file, int id)
        {
            this.processingFile = file;
            this.id = id;
            if (this.processingFile != null)
            {
                // The file's changes drive Importing through processingFile_PropertyChanged.
                this.processingFile.PropertyChanged += new PropertyChangedEventHandler(processingFile_PropertyChanged);
            }
        }

        public int ID
        {
            get { return this.id; }
        }

        public override bool Importing
        {
            get { return this.importing; }
            set { this.importing = value; }
        }

        public override ProcessingFile ProcessingFile
        {
            get { return this.processingFile; }
            set
            {
                if (this.processingFile != value)
                {
                    this.processingFile = value;
                    this.OnPropertyChanged("ProcessingFile");
                    if (this.processingFile != null)
                    {
                        this.processingFile.PropertyChanged += new PropertyChangedEventHandler(processingFile_PropertyChanged);
                    }
                }
            }
        }

        public override Nullable<bool> Selected
        {
            get { return this.selected; }
            set
            {
                this.selected = value;
                // A null selection is stored on the file as false.
                this.ProcessingFile.Selected = value.GetValueOrDefault();
                this.OnPropertyChanged("Selected");
            }
        }

        /// <summary>
        /// Tag of the VM the file is being captured on
        /// </summary>
        public string VMTag
        {
            get { return this.vmTag; }
            set
            {
                if (this.vmTag != value)
                {
                    this.vmTag = value;
                    // The event is raised only on a real change.
                    this.OnPropertyChanged("VMTag");
                }
            }
        }

        void processingFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Importing is true only in Increment or Complete mode. This raises no PropertyChanged
            // of its own.
            this.importing = this.processingFile.ProgressInfo.StatusMode == ProgressStatusModes.Increment || this.processingFile.ProgressInfo.StatusMode == ProgressStatusModes.Complete;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
