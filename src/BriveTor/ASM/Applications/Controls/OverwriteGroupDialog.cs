/*
 * Dialog that lists existing application groups in a sorted combo box and collects a new group
 * name and description. Overwrite closes it with DialogResult.Yes and Cancel with Cancel; callers
 * then read the text properties and the selected combo item.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Applications.Controls
{
    internal partial class OverwriteGroupDialog : Form
    {
        public OverwriteGroupDialog()
        {
            InitializeComponent();
        }

        public OverwriteGroupDialog(List<ApplicationGroup> groups, int selectedIndex)
        {
            InitializeComponent();
            cbGroups.BeginUpdate();
            // Null entries are skipped.
            foreach (var item in groups)
            {
                if (item != null)
                    cbGroups.Items.Add(item);
            }
            cbGroups.DisplayMember = "Name";
            cbGroups.ValueMember = "Id";
            // The combo box is sorted, so this index counts positions in sorted order without the
            // nulls, not positions in the passed list.
            cbGroups.SelectedIndex = selectedIndex;
            cbGroups.EndUpdate();
            cbGroups.EndUpdate();
        }

        public string NewGroupName
        {
            get { return this.tbNewGroupName.Text; }
        }

        public string NewGroupDescription
        {
            get { return this.tbNewGroupDescription.Text; }
        }

        public ComboBox CbxGroups
        {
            get { return cbGroups; }
            set { cbGroups = value; }
        }
    }
}
