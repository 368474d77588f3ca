/*
 * Shows the applications available for report export in a grid. On Next, the checked applications
 * become the wizard's application list and are registered as a saved selection. The constructor
 * fills the grid at once through InitApplicationList and reports load errors in a dialog rather
 * than throwing. The ISelection and ICheckable members only raise SelectionChanged with a null id
 * array and do not change the grid themselves.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using Infragistics.Win.UltraWinDataSource;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Properties;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using System.Linq;
using Application = BriveTor.ASM.Common.WebServices.Application;


namespace BriveTor.ASM.Export
{
    public partial class ReportExportSelectApps : UserControl, IWizardPage, ISelection, ICheckable
    {
        private readonly ReportExtractorPassdata _passdata;

        public event SelectionChangedHandler SelectionChanged;

        public ReportExportSelectApps(ReportExtractorPassdata passdata)
        {
            InitializeComponent();
            _passdata = passdata;

            // A CancelledException from the service call is swallowed, so a cancelled load leaves
            // the grid unbound without an error dialog. Any other exception shows its message, and
            // the control is still constructed.
            try
            {
                InitApplicationList();
            }
            catch (ServiceCallForm.CancelledException)
            {
                ;
            }
            catch (Exception comex)
            {
                new ThemedMessageBox(Resources.Error,
                    Resources.ReportExportSelectApps_ReportExportSelectApps_Failed_to_initialise_the_application_list, comex.Message)
                    .ShowDialog(this);
            }
        }

        #region ICollectWizardPage Members

        public bool Next()
        {
            List<Application> appList = UltraApplicationHelper.GetSelectedApplications(this.ultraApplicationList1);

            if (appList == null || appList.Count == 0)
            {

                MessageBox.Show(Resources.You_must_select_some_applications_to_continue,
                    Resources.No_applications_selected,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }
            // This runs only once the list is known to be non-empty. If every selected application
            // has State "Ready" the page refuses, while a mix containing any other state passes.
            if (appList.All(a => a.State == "Ready"))
            {
                MessageBox.Show(
                    Resources.You_must_select_some_analyzed_applications_to_continue,
                    Resources.ReportExportSelectApps_Next_No_analyzed_applications_selected,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                return false;
            }
            // Passdata is updated only after both checks pass, so a refused Next leaves the
            // previous Applications untouched. The ids go to UserFacade (applications with Id 4
            // and 9 give [4, 9]), and the returned selection id is kept for later steps.
            _passdata.Applications = appList;


            List<int> ids = _passdata.Applications.Select(o => o.Id).ToList();

            _passdata.SelectionId = UserFacade.SetSelection(ids, Selection.App);

            return true;

        }

        public bool Previous()
        {
            return true;
        }

        public void Undo()
        {
            return;
        }

        #endregion

        #region Implementation of ISelection

        public void SelectAll()
        {
            FireSelectionChanged(null);
        }

        public void DeselectAll()
        {
            FireSelectionChanged(null);
        }

        public void InvertSelection()
        {
            FireSelectionChanged(null);
        }

        #endregion

        #region Implementation of ICheckable

        public void MarkSelection()
        {
            FireSelectionChanged(null);
        }

        public void UnmarkSelection()
        {
            FireSelectionChanged(null);
        }

        public void InvertMarked(bool fullSwitch)
        {
            FireSelectionChanged(null);
        }

        public void DeleteMarked()
        {
            return;
        }

        #endregion

        #region Private utility methods

        /// <summary>
        /// Invokes the handler only when at least one subscriber exists, passing the given ids,
        /// which every caller here sets to null.
        /// </summary>
        private void FireSelectionChanged(int[] ids)
        {
            if (SelectionChanged != null)
                SelectionChanged(ids);
        }

        private void InitApplicationList()
        {
            bool refetched;
            // The facade fills refetched, which decides below whether the grid is rebuilt. The
            // data source created on the next line replaces the one built in InitializeComponent.
            Application[] apps = ApplicationFacade.GetAllApplicationsWithGui(ParentForm, true, "reportexport", out refetched);
            uDataSourceApplications = UltraApplicationsHelper.InitDataSource();

            // check if we've already got the latest applications
            if (refetched && uDataSourceApplications.Rows.Count > 0)
                return;

            // A null result leaves the grid unbound. Otherwise each application becomes a row, and
            // then the grid is bound, formatted and shown.
            if (apps != null)
            {

                for (int index = 0; index < apps.Length; index++)
                {
                    var app = (Application)apps.GetValue(index);
                    UltraApplicationsHelper.UltraDataRowAddRet(uDataSourceApplications, app, true);
                }


                this.ultraApplicationList1.ultraGridApplications.DataSource = this.uDataSourceApplications;
                UltraApplicationsDataGridViewFormat.InitGrid(ultraApplicationList1.ultraGridApplications);
                this.ultraApplicationList1.Show();
            }
        }

        #endregion
    }
}
