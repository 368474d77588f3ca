/*
 * Holds the progress of one task split into a fixed number of parts and turns it into a bar width
 * and a pair of colours for drawing in a cell of a given width. Reset returns it to the initial
 * mode, with no parts done and the not-started status text. GetProgressWidth is meant to be called
 * repeatedly while drawing. In Increment mode with a part running, each call grows the stored
 * width by a fraction of one part's share until it reaches the end of that part.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Controls
{
    internal class ProgressInfo : INotifyPropertyChanged
    {
        #region Variables

        private readonly Color _mainColorG3 = Color.FromArgb(188, 235, 148);
        private readonly Color _mainColorG4 = Color.FromArgb(193, 238, 151);

        private readonly Color _warningColorG3 = Color.FromArgb(239, 211, 143);
        private readonly Color _warningColorG4 = Color.FromArgb(242, 212, 146);

        private readonly Color _errorColorG3 = Color.FromArgb(237, 145, 158);
        private readonly Color _errorColorG4 = Color.FromArgb(240, 148, 163);

        private string _taskStatus = string.Empty;
        private bool _partBeingDone;
        private int _partsCount;
        private int _partsDone;

private ProgressColourModes _colourMode; 
private ProgressStatusModes _statusMode; 

        /// <summary>
        /// Backs the explicitly implemented PropertyChanged event; of the properties, only the
        /// StatusMode setter raises it.
        /// </summary>
        private PropertyChangedEventHandler _propertyChangedDelegate;

        #endregion

        #region Event Declarations

        public delegate void ProgressResetHandler(object sender, EventArgs e);
        public event ProgressResetHandler OnProgressReset;

        #endregion

        #region Properties

        public ProgressStatusModes StatusMode
        {
            get { return _statusMode; }
            set
            {
                _statusMode = value;
                if (_propertyChangedDelegate != null)
                    _propertyChangedDelegate(this, new PropertyChangedEventArgs("StatusMode"));
            }
        }

        public ProgressColourModes ColourMode
        {
            get { return _colourMode; }
            set
            {
                _colourMode = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                if (_propertyChangedDelegate == null)
                    _propertyChangedDelegate = value;
                else
                    _propertyChangedDelegate += value;
            }
            remove
            {
                if (_propertyChangedDelegate != null)
                    _propertyChangedDelegate -= value;
            }
        }

        public int PartsDone
        {
            get { return _partsDone; }
            set { _partsDone = value; }
        }

        public int PartsCount
        {
            get { return _partsCount; }
            private set { _partsCount = value; }
        }

        public int ProgressWidth { get; set; }

        public bool PartBeingDone
        {
            get { return _partBeingDone; }
            set { _partBeingDone = value; }
        }

        public string PartStatus
        {
            get { return _taskStatus; }
            set { _taskStatus = value; }
        }

        /// <summary>
        /// Each call moves the bar by one fifth of a part's share, so crossing one part takes about
        /// five calls; both divisions are integer divisions.
        /// </summary>
        private const int Refreshrate = 5; // Make sure this always divides into your range. (cellWidth / PartsCount)
        
#endregion

        #region Public Methods

        /// <summary>
        /// Reset runs before any handler can be attached, so its StatusMode change notifies no one.
        /// </summary>
        public ProgressInfo(Int32 parts)
        {
            _partsCount = 0;
            PartsCount = parts;
            Reset();
        }

        private void RaiseOnProgressResetEvent(object sender, EventArgs e)
        {
            if (OnProgressReset != null)
            {
                OnProgressReset(sender, e);
            }
        }
        
        public void Reset()
        {
		ColourMode = ProgressColourModes.Success; 
		StatusMode = ProgressStatusModes.Initial; 
PartsDone = 0; PartBeingDone = false; PartStatus = Resources.ImportFormTaskNotStarted; ProgressWidth = 0;
        }

/// <summary>
/// A non-positive cellWidth leaves the stored width unchanged. The result is kept in ProgressWidth,
/// and the next call builds on it. Without a running part, the width jumps to PartsDone whole
/// shares. In modes other than Increment, Complete and Initial the width stays as it is.
/// </summary>
public Int32 GetProgressWidth(Int32 cellWidth)
{
            if (cellWidth > 0)
            {
                if (this.StatusMode == ProgressStatusModes.Increment)
                {
                    if (this.PartBeingDone && this.PartsCount > 0)
                    {
                        Int32 PartsDoneBeingProcessed = this.PartsDone + 1;
                        // With cellWidth 100 and 4 parts, a share is 25 and each step is 5. While
                        // part index 1 runs, the width grows by 5 per call and is clamped at 50,
                        // the end of the second share.
                        this.ProgressWidth += (cellWidth / this.PartsCount) / Refreshrate;
                        if (this.ProgressWidth >= (cellWidth / this.PartsCount) * PartsDoneBeingProcessed)
                        {
                            this.ProgressWidth = (cellWidth / this.PartsCount) * PartsDoneBeingProcessed;
                            // When the running part is the last one, the clamp would fill the
                            // cell, so one step is taken off: 100 becomes 95, and only Complete
                            // mode gives the full width. Integer division can keep the clamp below
                            // cellWidth; with 90 over 4 parts it clamps at 88, and no step is
                            // removed.
                            if (this.ProgressWidth == cellWidth)
                                this.ProgressWidth -= (cellWidth / this.PartsCount) / Refreshrate;
                        }
                    }
                    else
                        if (this.PartsDone > 0 && this.PartsCount > 0)
                            this.ProgressWidth = (cellWidth / this.PartsCount) * this.PartsDone;
                        else
                            this.ProgressWidth = 0;
                }
                else
                    if (this.StatusMode == ProgressStatusModes.Complete)
                        this.ProgressWidth = cellWidth;
                    else
                        if (this.StatusMode == ProgressStatusModes.Initial)
                            this.ProgressWidth = 0;
            }
            return ProgressWidth;
        }

        /// <summary>
        /// Both ref arguments are overwritten and their incoming values ignored; a mode not listed
        /// gives white for both.
        /// </summary>
        public void GetProgressColours(ref Color g1, ref Color g2) {
            switch(this._colourMode) { 
                case ProgressColourModes.Success: 
					g1 = _mainColorG3; 
g2 = _mainColorG4; 
					break; 
                case ProgressColourModes.Warning: 
					g1 = _warningColorG3; 
g2 = _warningColorG4; 
					break; 
                 case ProgressColourModes.Error: 
					g1 = _errorColorG3 ; 
g2 = _errorColorG4; 
				     break; 
                default: 
					g1 = Color.White ; 
g2 = Color.White ; 
				     break; 
            } 
        } 

        #endregion
    }

/// <summary>
/// Carries one integer, read back through TheArgs.
/// </summary>
public class GrowEventArgs : EventArgs
{
	private int someArgs;
	public GrowEventArgs(int someArgs)
	{
		this.someArgs=someArgs;
	}
	public int TheArgs
	{
		get {return someArgs;}
	}
}
}
