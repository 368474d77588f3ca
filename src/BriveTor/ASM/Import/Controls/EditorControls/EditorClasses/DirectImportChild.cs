/*
 * Holds the row state for one transform of a ProcessingFile: its name, its selection flag, the
 * indexes that place it under a parent row, and its sorting and grouping flags. The constructor
 * reads the name and the selected flag from the file's Transforms entry once, and the setters
 * change only this object without writing back to the file. Changes to MSTFilename, Selected,
 * IsSorting and the two HideSort flags are announced through PropertyChanged so bound views can
 * redraw; the other properties change silently.
 */
using System;
using System.ComponentModel;

namespace BriveTor.ASM.Import.Controls.EditorControls.EditorClasses
{
    class DirectImportChild : INotifyPropertyChanged
    {

        private string mstFilename;
        private bool selected;
        private int sortID;
        private bool hideSortAscending;
        private bool hideSortDescending;
        private bool isSorting;
        private bool isSingle = false;
        private bool isLastSelected = false;
        private int transformIndex;
        private int parentIndex;
        private int groupCount = 0;

        private ProcessingFile file;

        /// <summary>
        /// file must be non-null and transformIndex a valid index into file.Transforms; the entry's
        /// first value supplies the name and its second the selected flag.
        /// </summary>
        public DirectImportChild(ProcessingFile file, int transformIndex, int parentIndex)
        {
            this.file = file;
            this.selected = file.Transforms[transformIndex].second;
            this.mstFilename = file.Transforms[transformIndex].first;
            this.transformIndex = transformIndex;
            this.parentIndex = parentIndex;
        }
                                
        public ProcessingFile ProcessingFile
        {
            get { return this.file; }
            set
            {
                // A null assignment is ignored, so the object keeps its previous file.
                if (value != null) { this.file = value; }
            }
        }

        public string MSTFilename
        {
            get
            {                
                return this.mstFilename;
            }
            set
            {
                // String.Compare uses the current culture and treats two nulls as equal, so
                // assigning the same name again raises no event.
                if (String.Compare(this.mstFilename, value) ==0) { return; }
                this.mstFilename = value;
                this.OnPropertyChanged("MSTFilename");
            }            
        }

        public bool IsSingle
        {
            get
            {
                return this.isSingle;
            }
            set
            {
                this.isSingle = value;
            }
        }

        public int GroupCount
        {
            get
            {
                return this.groupCount;
            }
            set
            {
                this.groupCount = value;
            }
        }

        public int SortID
        {
            get
            {
                return this.sortID;
            }
            set
            {
                this.sortID = value;
            }
        }

        public int TransformIndex
        {
            get
            {
                return this.transformIndex;
            }
            set
            {
                this.transformIndex = value;
            }
        }

        public int ParentIndex
        {
            get
            {
                return this.parentIndex;
            }
            set
            {
                this.parentIndex = value;
            }
        }

        public bool IsLastSelected
        {
            get
            {
                return this.isLastSelected;
            }
            set
            {
                this.isLastSelected = value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged; the two
        /// HideSort properties behave the same way.
        /// </summary>
        public bool IsSorting
        {
            get
            {
                return this.isSorting;
            }
            set
            {
                this.isSorting = value;
                this.OnPropertyChanged("IsSorting");
            }
        }

        public bool Selected
        {
            get
            {
                return this.selected;
            }
            set
            {
                // Unlike IsSorting, only a real change raises PropertyChanged.
                if (this.selected != value)
                {
                    this.selected = value;
                    this.OnPropertyChanged("Selected");
                }
            }
        }

        public bool HideSortAscending
        {
            get
            {
                return this.hideSortAscending;
            }
            set
            {
                this.hideSortAscending = value;
                this.OnPropertyChanged("HideSortAscending");
            }
        }

        public bool HideSortDescending
        {
            get
            {
                return this.hideSortDescending;
            }
            set
            {
                this.hideSortDescending = value;
                this.OnPropertyChanged("HideSortDescending");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local means a subscriber removed between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
     }
}
