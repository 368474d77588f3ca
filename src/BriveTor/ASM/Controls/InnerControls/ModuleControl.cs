using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using FontStyle = System.Drawing.FontStyle;

namespace BriveTor.ASM.Controls.InnerControls
{
    /// <summary>
    /// A composite control that displays a single compatibility module as part of a list of selectable modules. 
    /// It shows 3 parts, a selection checkbox, the icon for the module, and the display name
    /// </summary>
    public partial class ModuleControl : UserControl
    {
        #region Private Members

        private RuleModule module;

        private bool showStatus;

        private bool showDetails;

        private bool isGroupHeader;

        private bool isCompletedStatus;

        private bool isBusyStatus;
        #endregion

        /// <summary>
        /// CheckChanged event
        /// </summary>
        public event EventHandler CheckStateChanged;

        #region Constructor

        /// <summary>
        /// Initializes the module selection control
        /// </summary>
        public ModuleControl ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a module selection control with a rule module
        /// </summary>
        /// <param name="module">The rule module</param>
        public ModuleControl(RuleModule module) : this()
        {
            if (module == null)
            {
                // A control built this way always has a module, and SetIcon depends on it.
                throw new ArgumentNullException("module");
            }

            // The module must be stored before SetIcon, which reads module.Icon.
            this.module = module;
            this.DisplayName = module.Name;
            this.SetIcon();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets or sets the display name for the module.
        /// </summary>
        public string DisplayName
        {
            get { return lbModuleName.Text; }
            set { lbModuleName.Text = value; }
        }

        /// <summary>
        /// Gets or sets the check state for the module
        /// </summary>
        public CheckState CheckState
        {
            get
            {
                return cbSelected.CheckState;
            }
            set
            {
                cbSelected.CheckState = value;
            }
        }

        /// <summary>
        /// Default set to false, should be enabled in the process of module status update
        /// </summary>
        public bool ShowStatus
        {
            get
            {
                return showStatus;
            }
            set
            {
                showStatus = value;
                SetStatusControls();
            }
        }

        /// <summary>
        /// Default set to false, should be enabld according to the nature of the module
        /// </summary>
        public bool ShowDetails
        {
            get
            {
                return showDetails;
            }
            set
            {
                showDetails = value;
                lblModuleDetails.Visible = showDetails;
            }
        }

        /// <summary>
        /// Gets or sets the detail strings for the module
        /// </summary>
        public string DetailsText
        {
            get
            {
                return lblModuleDetails.Text;
            }
            set
            {
                lblModuleDetails.Text = value;
            }
        }

        /// <summary>
        /// Gets the underlying RuleModule Object
        /// </summary>
        public RuleModule Module
        {
            get
            {
                return module;
            }
        }

        /// <summary>
        /// Gets or sets whether this module control represents a module type group
        /// </summary>
        public bool IsGroupHeader
        {
            get { return isGroupHeader; }
            set 
            {
                isGroupHeader = value;
                SetGroupHeader();
            }
        }

        /// <summary>
        /// Gets a value indicating that the status of this module is completed
        /// </summary>
        public bool IsCompletedStatus
        {
            get { return isCompletedStatus; }
        }

        /// <summary>
        /// Get a value indicating that the status of this module is busy
        /// </summary>
        public bool IsBusyStatus
        {
            get { return isBusyStatus; }
        }

        #endregion

        #region Methods

        #region Event Handlers

        /// <summary>
        /// The checkbox is passed on as sender, not this control, so handlers needing the module
        /// must keep their own reference to the ModuleControl.
        /// </summary>
        void cbSelected_CheckStateChanged(object sender, EventArgs e)
        {
            if (CheckStateChanged != null) CheckStateChanged(sender, e);
        }
        #endregion

        /// <summary>
        /// Sets the module status to be completed
        /// </summary>
        public void SetCompletedStatus()
        {
            // Completed is final: nothing in this class clears isCompletedStatus, so later busy or
            // completed calls are ignored. While ShowStatus is false, both calls do nothing.
            if (!this.showStatus || this.isCompletedStatus) return;

            // Turning ShowStatus on again makes this label visible again.
            lbBusyInfo.Visible = false;
            isBusyStatus = false;
            isCompletedStatus = true;
            pbStatus.Image = Images.tick_on;
        }

        /// <summary>
        /// Sets the module status to be busy
        /// </summary>
        /// <param name="statusInfo"></param>
        public void SetBusyStatus(string statusInfo)
        {
            if (!this.showStatus || this.isCompletedStatus) return;

            // The loading image is set only when the control first becomes busy; later calls only
            // change the info text.
            if (!this.isBusyStatus)
            {
                pbStatus.Image = Images.loading16;
                isBusyStatus = true;
            }
            
            lbBusyInfo.Text = statusInfo;
        }

        /// <summary>
        /// Set the icon for the module this control represents
        /// </summary>
        private void SetIcon()
        {
            // The stream is left open because an Image made by Image.FromStream needs its stream
            // for as long as it lives. Icon must hold decodable image bytes, or this throws.
            Image icon = Image.FromStream(new MemoryStream(this.module.Icon));
            this.pbModuleIcon.Image = icon;
        }

        private void SetGroupHeader()
        {
            this.pbModuleIcon.Visible = !this.isGroupHeader;
            // Only group headers get the indeterminate third state; module rows stay two-state.
            this.cbSelected.ThreeState = this.isGroupHeader;
            // This goes through the ShowDetails property so the details label visibility follows.
            this.ShowDetails = !this.isGroupHeader;
            // A new Font is built from the current one each time, so switching back and forth only
            // changes the style.
            this.lbModuleName.Font = this.isGroupHeader ? new Font(this.lbModuleName.Font, FontStyle.Bold) : new Font(this.lbModuleName.Font, FontStyle.Regular) ;
        }

        /// <summary>
        /// Sets the visibility of the module status
        /// </summary>
        private void SetStatusControls()
        {
            this.pbStatus.Visible = this.showStatus;
            this.lbBusyInfo.Visible = this.showStatus;
            // Status and selection never show together: while status is shown, the checkbox is
            // hidden.
            this.cbSelected.Visible = !showStatus;

            if (!this.showStatus)
            {
                // Only the image is cleared; the busy and completed flags keep their values.
                this.pbStatus.Image = null;
            }
        }

        #endregion

    }
}
