/*
 * Defines the abstract shape of a top-level import row and its concrete DirectImportParent, which
 * wraps one ProcessingFile with an id, a nullable selection flag and an Importing flag. Importing
 * follows the file's own PropertyChanged: it becomes true while the file's progress status mode is
 * Increment or Complete, and false otherwise. Changes to ProcessingFile and Selected are announced
 * through a hand-written PropertyChanged event, which views such as DirectImportParentCtl listen
 * to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel; 

namespace BriveTor.ASM.Import.Controls.EditorControls.EditorClasses
{
    abstract class ImportParent
    {
        public abstract ProcessingFile ProcessingFile { get; set; }
        public abstract Nullable<bool> Selected { get; set; }
        public abstract bool Importing { get; set; }
    }

    class DirectImportParent : ImportParent, INotifyPropertyChanged
    {
        private Nullable<bool> selected = false;
        private int id;
        private ProcessingFile processingFile;
        private bool importing = false;
        private PropertyChangedEventHandler propertyChangedDelegate = null;
        /// <summary>
        /// Setting Importing, whether directly or from the file handler, raises no PropertyChanged.
        /// </summary>
        public override bool Importing
        {
            get { return this.importing; }
            set {this.importing = value;}
        }

        public override ProcessingFile ProcessingFile
        {
            get { return this.processingFile; }
            set
            {
                // The event is raised before the new file is hooked; a null file is accepted and
                // left unhooked.
                if (this.processingFile != value)
                {
                    this.processingFile = value;
                    if (this.propertyChangedDelegate != null)
                    {
                        this.propertyChangedDelegate(this, new PropertyChangedEventArgs("ProcessingFile"));
                    }
                    if (this.processingFile != null)
                    {
                        this.processingFile.PropertyChanged += new PropertyChangedEventHandler(processingFile_PropertyChanged);
                    }
                }
            }
        }

        void processingFile_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs for any property change of the file, whatever its name, and re-derives
            // Importing from the current status mode.
            if (this.processingFile.ProgressInfo.StatusMode == ProgressStatusModes.Increment || this.processingFile.ProgressInfo.StatusMode == ProgressStatusModes.Complete )
            {
                this.importing = true;
            }
            else
            {
                this.importing = false;                
            }
        }        
       
        public int ID
        {
            get { return this.id; }
        }

        /// <summary>
        /// file may be null; in that case no handler is attached until ProcessingFile is set.
        /// </summary>
        public DirectImportParent(ProcessingFile file, int id)
        {
            this.selected = false;
            this.processingFile = file;
            this.id = id;
            if (this.processingFile != null)
            {
                this.processingFile.PropertyChanged += new PropertyChangedEventHandler(processingFile_PropertyChanged);
            }
        }
        public override Nullable<bool> Selected
        {
            get { return this.selected; }

            // Requires a non-null ProcessingFile. Null is stored here as null but written to the
            // file as false, and PropertyChanged is raised on every set, even when the value is
            // the same.
            set
            {
                this.selected = value;
                this.ProcessingFile.Selected = value.GetValueOrDefault();
                if (this.propertyChangedDelegate != null)
                {
                    this.propertyChangedDelegate(this, new PropertyChangedEventArgs("Selected"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Behaves like plain +=; removal is skipped while there are no subscribers.
                if (this.propertyChangedDelegate == null)
                {
                    this.propertyChangedDelegate = value;
                }
                else
                {
                    this.propertyChangedDelegate += value;
                }
            }

            remove
            {
                if (this.propertyChangedDelegate != null)
                {
                    this.propertyChangedDelegate -= value;
                }
            }
        }        
    }
}
