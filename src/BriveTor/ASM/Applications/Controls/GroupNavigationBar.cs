using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Applications.Controls
{
    /// <summary>
    /// Shows the group under which a group is created (none: at the top level)
    /// </summary>
    public class GroupNavigationBar : UserControl
    {
        private readonly Label lblGroup;
        private ApplicationGroup _selectedGroup;

        public GroupNavigationBar()
        {
            lblGroup = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
            Controls.Add(lblGroup);
            // Assigning null through the property gives the label its "(none)" text from the
            // start.
            SelectedGroup = null;
        }

        public ApplicationGroup SelectedGroup
        {
            get { return _selectedGroup; }
            // The label always follows the stored group; null shows as "(none)".
            set
            {
                _selectedGroup = value;
                lblGroup.Text = "Parent group: " + (value == null ? "(none)" : value.Name);
            }
        }
    }
}
