using System;
using System.Data;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Integration
{
    /// <summary>
    /// Lists the external data sources (ExternDataSourceFacade) and the data each one holds; re-checks them all
    /// against the applications, or deletes a source's mapping.
    /// </summary>
    internal partial class ExternDataManagementForm : BaseForm
    {
        public ExternDataManagementForm()
            : base(UIHelper.HelpMapping.ExternDataManagementForm)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Errors from the base activation or the source query are shown in a message box; a
        /// cancelled service call is left silent.
        /// </summary>
        public override void Activated()
        {
            try
            {
                base.Activated();
                RefreshSources();
            }
            catch (ServiceCallForm.CancelledException)
            {
                // The user cancelled - so just let him!
            }
            catch (Exception ex)
            {
                new ThemedMessageBox("Error", "Failed to initialise the Import Management view", ex.Message).ShowDialog(this);
            }
        }

        private ExternDataSource SelectedSource
        {
            get { return gridSources.CurrentRow == null ? null : gridSources.CurrentRow.DataBoundItem as ExternDataSource; }
        }

        private void RefreshSources()
        {
            // The data grid and the delete button are reset before rebinding, since the old
            // selection does not apply to the new list.
            gridData.DataSource = null;
            btnDeleteMapping.Enabled = false;
            gridSources.DataSource = ExternDataSourceFacade.ReadDataSource();
        }

        private void ShowSourceData()
        {
            ExternDataSource source = SelectedSource;
            // Deleting a mapping is possible only while a source row is current.
            btnDeleteMapping.Enabled = source != null;
            if (source == null)
            {
                gridData.DataSource = null;
                return;
            }
            DataSet data = ExternDataSourceFacade.ReadDataData(ParentForm, source.Source_id.ToString());
            // Only the first table is shown; a null or table-less result clears the grid.
            gridData.DataSource = data != null && data.Tables.Count > 0 ? data.Tables[0] : null;
        }

        private void gridSources_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                ShowSourceData();
            }
            catch (ServiceCallForm.CancelledException)
            {
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Goes through Activated so refresh errors are reported the same way as on opening.
            Activated();
        }

        private void btnCheckAll_Click(object sender, EventArgs e)
        {
            try
            {
                ExternDataSourceFacade.CheckAllDataSourceAsync(ParentForm, chkVersion.Checked, chkManufacturer.Checked, chkAppName.Checked, true);
                // Sources are read again so the list reflects the check.
                RefreshSources();
            }
            catch (ServiceCallForm.CancelledException)
            {
            }
        }

        private void btnDeleteMapping_Click(object sender, EventArgs e)
        {
            ExternDataSource source = SelectedSource;
            if (source == null)
                return;
            if (MessageBox.Show(this, string.Format("Delete the mapping of the data source '{0}'?", source.DSName), "Delete mapping",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            ExternDataSourceFacade.DeleteSourceMapping(source.Source_id);
            RefreshSources();
        }
    }
}
