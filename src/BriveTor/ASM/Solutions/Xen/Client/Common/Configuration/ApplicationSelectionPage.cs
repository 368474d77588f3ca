/*
 * Hosts a shared application selection session as a wizard page and copies the chosen applications
 * into the active platform of the configuration data. The selection object comes from the solution
 * template, and its view control is docked into this page's panel. Activate fills the description
 * and restores any applications the platform already has, and OnNext refuses to continue until at
 * least one application is selected, then saves. The Advanced button opens the same session in a
 * full-form dialog and puts the view back when the dialog closes. The ICheckable and ISelection
 * members pass straight through to the session.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using BriveTor.ASM.Applications.Selection;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Interfaces;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public partial class ApplicationSelectionPage : WizardPageBase, ICheckable, ISelection
    {
        private readonly IApplicationSelection _applicationSelection;
        private readonly Control _applicationSelectionControl;

        public ApplicationSelectionPage(ISolutionTemplate solution)
            : base(Strings.Applications, Strings.SelectApplications, Strings.LearnMore, HelpMapping.ApplicationSelection)
        {
            InitializeComponent();

            // Initialize the selection session.
            _applicationSelection = solution.Holder.IApplicationSelection;
            // The session belongs to the solution holder rather than to this page, so these flags
            // stay set on it after the page is gone.
            _applicationSelection.FilterOutWebApps = true;
            _applicationSelection.SuppressAppSave = true;

            // Add app selection view.
            _applicationSelectionControl = _applicationSelection.Control;
            // Docking to Fill makes the selection view take the whole panel, which the designer
            // places under the title label.
            _applicationSelectionControl.Dock = DockStyle.Fill;
            panel.Controls.Add(_applicationSelectionControl);
            _applicationSelectionControl.Focus();
        }

        private void SaveDataToConfig()
        {
            // Data is the wizard's shared ConfigurationData, so the cast assumes the page runs
            // under the configuration controller.
            var d = (ConfigurationData)Data;
            SolutionPlatform platform = d.ActivePlatform;
            // ToList stores a separate list on the platform, so later changes to the session's
            // selection do not alter what was saved.
            platform.Applications = _applicationSelection.SelectedApps.ToList();
        }

        private bool Validate()
        {
            if (!_applicationSelection.SelectedApps.Any())
            {
                // Returning false makes OnNext stop before saving, which keeps the wizard on this
                // page.
                MessageBox.Show(Strings.PleaseSelectApplications, Strings.Error, MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        public override void Activate()
        {
            // The placeholder in the description becomes "upgrade" when the template name equals
            // the upgrade template's name, and "adoption" for any other template.
            _description = string.Format(_description, ((ConfigurationData)Data).SolutionTemplate.Name == "XenDesktop 7 Upgrade" ? "upgrade" : "adoption");

            SolutionPlatform platform = ((ConfigurationData) Data).ActivePlatform;
            // A null or empty list leaves the session's current selection untouched, so going back
            // and forth does not clear choices the user already made.
            if (platform.Applications != null && platform.Applications.Any())
            {
                _applicationSelection.SelectedApps = ((ConfigurationData)Data).ActivePlatform.Applications;
            }
            base.Activate();
        }

        public override bool OnNext()
        {
            // Validation comes first so an empty selection is never written to the platform.
            if (!Validate()) return false;

            SaveDataToConfig();
            return base.OnNext();
        }

        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            // The earlier selection is kept so that a cancelled dialog can put it back.
            var selectedApplicationsBefore = _applicationSelection.SelectedApps;

            var selectionDialog = new SelectionDialog(_applicationSelection);
            // On close the session returns to short form and its control is added back to this
            // page's panel and focused, so the page shows the view again.
            selectionDialog.FormClosing += (o, args) =>
            {
                _applicationSelection.IsShortForm = true;
                panel.Controls.Add(_applicationSelectionControl);
                _applicationSelectionControl.Focus();
            };

            // The full form is switched on before ShowDialog, which blocks until the dialog
            // closes.
            _applicationSelection.IsShortForm = false;
            var selectionDialogResult = selectionDialog.ShowDialog(this);

            // Any result other than OK, such as Cancel or closing the window, undoes what was
            // changed in the dialog.
            if (selectionDialogResult != DialogResult.OK)
            {
                _applicationSelection.SelectedApps = selectedApplicationsBefore;
            }
        }

        #region Delegate ICheckable

        public void MarkSelection()
        {
            _applicationSelection.MarkSelection();
        }

        public void UnmarkSelection()
        {
            _applicationSelection.UnmarkSelection();
        }

        public void InvertMarked(bool fullSwitch)
        {
            _applicationSelection.InvertMarked(fullSwitch);
        }

        public void DeleteMarked()
        {
            _applicationSelection.DeleteMarked();
        }

        #endregion

        #region Delegate ISelection
        public event SelectionChangedHandler SelectionChanged;

        public void SelectAll()
        {
            _applicationSelection.SelectAll();
        }

        public void DeselectAll()
        {
            _applicationSelection.DeselectAll();
        }
        public void InvertSelection()
        {
            _applicationSelection.InvertSelection();
        }
        #endregion
    }
}
