using System;
using System.Windows.Forms;

namespace BriveTor.LanroNia.Discovery
{
    /// <summary>
    /// Shows the details of a discovered application (LakesideDiscoveredApplicationViewModel):
    /// its name, manufacturer and version, and its recent users and devices with their last use.
    /// </summary>
    public class LakesideDiscoveredApplicationControl : UserControl
    {
        /// <summary>
        /// Builds the Users and Devices grids as tabs, with the application name, version and
        /// manufacturer in a label above them.
        /// </summary>
        public LakesideDiscoveredApplicationControl(LakesideDiscoveredApplicationViewModel viewmodel)
        {
            LakesideDiscoveredApplication app = viewmodel.Application;

            TabControl tabs = new TabControl() { Dock = DockStyle.Fill };
            tabs.TabPages.Add(CreatePage("Users", viewmodel.Users));
            tabs.TabPages.Add(CreatePage("Devices", viewmodel.Devices));

            Label lblApplication = new Label() { Dock = DockStyle.Top, Height = 40 };
            lblApplication.Text = app.Name + " " + app.Version + Environment.NewLine + app.Manufacturer;

            // WinForms docks the last-added control first, so the Top label takes its strip and
            // the Fill tabs get the space below. Swapping these two lines makes the tabs cover the
            // label.
            Controls.Add(tabs);
            Controls.Add(lblApplication);
        }

        private static TabPage CreatePage(string title, object usages)
        {
            // Read-only, with no blank new-row line, and the columns stretch to the grid width.
            DataGridView grid = new DataGridView()
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = usages
            };

            TabPage page = new TabPage(title);
            page.Controls.Add(grid);
            return page;
        }
    }
}
