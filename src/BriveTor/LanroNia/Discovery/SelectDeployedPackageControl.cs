using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BriveTor.LanroNia.Discovery
{
    /// <summary>
    /// Lists the packages of a SelectDeployedPackageViewModel with a Chosen tick box, for linking a
    /// discovered application to a managed package.
    /// </summary>
    public class SelectDeployedPackageControl : UserControl
    {
        private DataGridView _grid;

        public SelectDeployedPackageControl(SelectDeployedPackageViewModel viewmodel)
        {
            _grid = new DataGridView()
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = new BindingList<PackageViewModel>(viewmodel.Packages)
            };
            // Columns exist only once binding completes, so read-only is set here. Only the Chosen
            // column stays editable.
            _grid.DataBindingComplete += (o, e) =>
            {
                foreach (DataGridViewColumn col in _grid.Columns)
                    col.ReadOnly = col.DataPropertyName != "Chosen";
            };
            // commit a tick at once, so that the other packages are unticked while the user looks
            _grid.CurrentCellDirtyStateChanged += (o, e) => _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);

            Controls.Add(_grid);
        }
    }
}
