using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Gui.Licensing
{
    /// <summary>
    /// Manage - Licenses: the applications and, for each licensed module, whether an application holds a licence and its
    /// RAGs (LicenseGridView); ticked applications are licensed with Apply
    /// </summary>
    public partial class LicensingForm : BaseForm
    {
        private LicenseGridView _grid;

        public LicensingForm() : base(UIHelper.HelpMapping.LicensingForm)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the entitlements and the licence usage from the server
        /// </summary>
        public void InitialiseLicenseView()
        {
            // Drops and disposes any earlier grid first, so reloading after Apply never stacks two
            // grids in the panel.
            if (_grid != null)
            {
                pnlGrid.Controls.Remove(_grid);
                _grid.Dispose();
                _grid = null;
            }
            // Apply stays disabled while nothing is shown, including when the read below returns
            // no usable details.
            btnApply.Enabled = false;

            DataSet details = LicensingFacade.ReadLicensingDetails(TopParent);
            // Without the application table there is nothing to list, so the panel is left empty.
            if (details == null || !details.Tables.Contains(LicenseGridData.APPLICATION_TOKEN))
                return;

            _grid = new LicenseGridView(BuildGridData(details), LicensingFacade.AllEntitlements());
            // Apply is enabled only while the grid reports unapplied changes.
            _grid.StateChanged += sender => btnApply.Enabled = _grid.HasChanges;
            pnlGrid.Controls.Add(_grid);
        }

        /// <summary>
        /// The licensing details as the grid shows them: the application columns, then each module's licence and RAG
        /// columns (the module's table, by application sid)
        /// </summary>
        internal static LicenseGridData BuildGridData(DataSet details)
        {
            LicenseGridData data = new LicenseGridData();
            DataTable applications = details.Tables[LicenseGridData.APPLICATION_TOKEN];
            LicenseGridDataGroup group = data.AddGroup(LicenseGridData.APPLICATION_TOKEN);
            foreach (DataColumn column in applications.Columns)
                group.AddColumn(column.ColumnName, column.ColumnName == "sid" ? typeof(int) : typeof(string));

            foreach (DataTable module in details.Tables)
            {
                // Every table other than the application table is treated as a module group.
                if (module == applications)
                    continue;
                group = data.AddGroup(module.TableName);
                // A module's sid column is left out; the application's sid column already
                // identifies the row.
                foreach (DataColumn column in module.Columns)
                    if (column.ColumnName != "sid")
                        group.AddColumn(column.ColumnName, column.ColumnName == "licensed" ? typeof(bool) : typeof(string));
            }

            foreach (DataRow application in applications.Rows)
            {
                Infragistics.Win.UltraWinDataSource.UltraDataRow row = data.Rows.Add();
                foreach (DataColumn column in applications.Columns)
                    row[LicenseGridData.APPLICATION_TOKEN + "." + column.ColumnName] = column.ColumnName == "sid" ? (object)Convert.ToInt32(application[column]) : application[column].ToString();

                foreach (DataTable module in details.Tables)
                {
                    if (module == applications)
                        continue;
                    // With no module row for this sid the module's cells stay unset; with several,
                    // the last one wins.
                    foreach (DataRow module_row in module.Select("sid = " + Convert.ToInt32(application["sid"])))
                        foreach (DataColumn column in module.Columns)
                            if (column.ColumnName != "sid")
                                row[module.TableName + "." + column.ColumnName] = column.ColumnName == "licensed" ? (object)Convert.ToBoolean(module_row[column]) : module_row[column].ToString();
                }
            }
            return data;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            if (_grid == null || !_grid.HasChanges)
                return;
            LicensingFacade.UseWithGui(TopParent, _grid.GetUseDelta());
            // Reloads from the server so the grid shows the applied state and Apply is disabled
            // again.
            InitialiseLicenseView();
        }
    }
}
