/*
 * Embeds an ApplicationForm view in a dialog, passes settings, selection and marking commands and
 * keyboard shortcuts to it, and returns the chosen application ids when the dialog closes with OK.
 * The constructor takes the view as an IApplicationSelection and casts it to ApplicationForm. The
 * Select button is enabled only while the view reports at least one selected application, and this
 * is rechecked whenever the view's selection or display type changes. Properties that the Load
 * handler reads must be set before the dialog is shown. After Select, callers read
 * SelectedApplications.
 */
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using System.Windows.Forms;

namespace BriveTor.ASM.Applications.Selection
{
    public partial class SelectionDialog : Form, ISelection, ICheckable
    {
        private List<int> _selectedApplications;

        public List<int> SelectedApplications
        {
            get { return _selectedApplications; }
            // The same list reference is stored here and handed to the view as its SelectedApps.
            set { _selectedApplications = value; _applicationForm.SelectedApps = value; }
        }

        private bool _externalSave;
        public bool ExternalSave
        {
            get { return _externalSave; }
            set { _externalSave = value; _applicationForm.SuppressAppSave = value; }
        }

        public List<int> Applications
        {
            get
            {
                // Builds a new list of ids from the view's current applications on each call.
                return _applicationForm.Applications.Select(a => a.Id).ToList();
            }
            set
            {
                // set external apps so user does not know
                _applicationForm.Applications = Facades.ApplicationFacade.ReadApplicationAlias(value.ToArray());
                // Once the alias lookup has replaced the view's applications, the view is flagged
                // as externally set and limited to applications-only display.
                _applicationForm.ExternalSet = true;
                _applicationForm.DisplayMode = DisplayMode.ApplicationsOnly;
            }
        }

        public string GetAllSelectedGroupNames()
        {
            return _applicationForm.GetAllSelectedGroupNames();
        }
        private readonly ApplicationForm _applicationForm;

        public SelectionDialog() : this(new ApplicationForm())
        {
        }

        /// <summary>
        /// Selects in the given application view (a solution plug-in's, from its holder's IApplicationSelection).
        /// </summary>
        public SelectionDialog(IApplicationSelection applicationSelection)
        {
            // Throws InvalidCastException if the selection is not an ApplicationForm. The
            // parameterless constructor always supplies one.
            _applicationForm = (ApplicationForm)applicationSelection;
            InitializeComponent();
            // This must run after InitializeComponent because buttonSelect is created there. It
            // sets the button's starting state before any selection event arrives.
            CanApplySelection();
            _applicationForm.SelectionChanged += _applicationForm_SelectionChanged;
            _applicationForm.DisplayTypeChanged += (o, a) => CanApplySelection();
        }

        public event SelectionChangedHandler SelectionChanged;

        private void _applicationForm_SelectionChanged(int[] ids)
        {
            // The button state is updated before subscribers are told, so they see a consistent
            // Enabled value.
            CanApplySelection();
            if (SelectionChanged != null)
                SelectionChanged(ids);
        }

        private bool CanApplySelection()
        {
            // Assigns Enabled and returns the same value.
            return buttonSelect.Enabled = _applicationForm.GetSelectedApplications().Any();
        }

        /// <summary>
        /// Read only in the Load handler, so it has no effect if set after the dialog has loaded.
        /// </summary>
        public Boolean SelectAllApps { get; set; }

        /// <summary>
        /// Gets or sets whether the view can switch between applications and collections.
        /// </summary>
        public bool ModeSwitchEnabled
        {
            get { return _applicationForm.DisplayTypeEnabled; }
            set { _applicationForm.DisplayTypeEnabled = value; }
        }

        public void HideTools()
        {
            _applicationForm.ShowHideTools(false);
        }

        private void SelectionDialog_Load(object sender, EventArgs e)
        {
            // The view is configured and its group list initialised before it is added to the
            // panel.
            _applicationForm.HideHeader = true;
            _applicationForm.ButtonStrip = false;
            _applicationForm.InitGroupList();
            panelContent.Controls.Add(_applicationForm);


            // Applies MarkSelection to the whole list, then clears the selection, so the dialog
            // opens with the list marked and nothing selected.
            if (SelectAllApps) { _applicationForm.SelectAll(); _applicationForm.MarkSelection(); _applicationForm.DeselectAll(); }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            // With ExternalSave, the ids come straight from the current selection and nothing is
            // saved. Otherwise the result of SaveApplicationSelection is kept. The field is
            // assigned directly, so the view's SelectedApps is not updated.
            _selectedApplications = ExternalSave ? _applicationForm.GetSelectedApplications().Select(a => a.Id).ToList() : _applicationForm.SaveApplicationSelection();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        #region ISelection Members
        public void SelectAll()
        {
            _applicationForm.SelectAll();
        }

        public void DeselectAll()
        {
            _applicationForm.DeselectAll();
        }

        public void InvertSelection()
        {
            _applicationForm.InvertSelection();
        }
        #endregion

        #region ICheckable
        public void MarkSelection()
        {
            _applicationForm.MarkSelection();
        }

        public void UnmarkSelection()
        {
            _applicationForm.UnmarkSelection();
        }

        public void InvertMarked(Boolean fullSwitch)
        {
            _applicationForm.InvertMarked(fullSwitch);
        }

        public void DeleteMarked()
        {
            _applicationForm.DeleteMarked();
        }
        #endregion

        /// <summary>
        /// KeyPreview is set on the form, so these keys arrive before the focused control. Setting
        /// Handled stops further processing of each key that is used.
        /// </summary>
        private void SelectionDialog_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.A:
                        ((ISelection)this).SelectAll();
                        e.Handled = true;
                        break;
                    case Keys.D:
                        ((ISelection)this).DeselectAll();
                        e.Handled = true;
                        break;
                    case Keys.I:
                        ((ISelection)this).InvertSelection();
                        e.Handled = true;
                        break;
                    case Keys.M:
                        ((ICheckable)this).MarkSelection();
                        e.Handled = true;
                        break;
                    case Keys.U:
                        ((ICheckable)this).UnmarkSelection();
                        e.Handled = true;
                        break;
                }
            }
            else
            {
                // Without Ctrl, only Delete and Space are handled. Shift and Alt are not checked
                // in either branch.
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        ((ICheckable)this).DeleteMarked();
                        e.Handled = true;
                        break;
                    case Keys.Space:
                        ((ICheckable)this).InvertMarked(true);
                        e.Handled = true;
                        break;
                }

            }
        }

        public void ToAppsOnlyView()
        {
            // This only reveals btnAdvanced, which acts the same as Select.
            btnAdvanced.Visible = true;
        }

        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            buttonSelect_Click(sender, e);
        }
    }
}
