using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Applications
{
    /// <summary>
    /// Manage - Attributes: adds, renames and deletes the custom attributes of applications
    /// </summary>
    public partial class AttributeForm : BaseForm
    {
        /// <summary>
        /// Attributes changed since the last load and queued for Save. They are the same objects
        /// held in the row tags.
        /// </summary>
        private readonly HashSet<SingleAttribute> _edited = new HashSet<SingleAttribute>();

        public AttributeForm() : base(UIHelper.HelpMapping.ApplicationAttributes)
        {
            InitializeComponent();

            // Setting the value type makes the combo cells hold enum values, which the cast in the
            // edit handler relies on.
            colType.ValueType = typeof(AttributeDataType);
            foreach (AttributeDataType type in Enum.GetValues(typeof(AttributeDataType)))
                colType.Items.Add(type);
        }

        public override void Activated()
        {
            base.Activated();
            LoadAttributes();
        }

        /// <summary>
        /// Reads the attributes
        /// </summary>
        private void LoadAttributes()
        {
            // Reloading drops any unsaved edits, so Refresh and Save both start again from server
            // state.
            _edited.Clear();
            gridAttributes.Rows.Clear();
            // A null result is shown as an empty grid.
            foreach (SingleAttribute attribute in ApplicationFacade.GetAllAttributes() ?? new List<SingleAttribute>())
                AddAttributeRow(attribute);
        }

        private void AddAttributeRow(SingleAttribute attribute)
        {
            int index = gridAttributes.Rows.Add(attribute.Name, attribute.Datatype, attribute.ShowInApplist);
            DataGridViewRow row = gridAttributes.Rows[index];
            row.Tag = attribute;
            // System and locked attributes are fully read-only.
            row.ReadOnly = attribute.IsSystem || attribute.Locked;
            // Once an attribute has an identifier, its type can no longer change.
            row.Cells[colType.Index].ReadOnly = !string.IsNullOrEmpty(attribute.UniqueIdentifier);
        }

        private void gridAttributes_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewRow row = gridAttributes.Rows[e.RowIndex];
            var attribute = (SingleAttribute)row.Tag;
            // The whole row is copied back, whichever cell was edited.
            attribute.Name = Convert.ToString(row.Cells[colName.Index].Value);
            attribute.Datatype = (AttributeDataType)row.Cells[colType.Index].Value;
            attribute.ShowInApplist = Convert.ToBoolean(row.Cells[colShowInApplist.Index].Value);
            _edited.Add(attribute);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            var attribute = new SingleAttribute { Name = "New Attribute", Datatype = AttributeDataType.STRING, ShowInApplist = true };
            AddAttributeRow(attribute);
            // Queued at once, so a new attribute is saved even if no cell is edited.
            _edited.Add(attribute);
            gridAttributes.CurrentCell = gridAttributes.Rows[gridAttributes.Rows.Count - 1].Cells[colName.Index];
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (gridAttributes.CurrentRow == null)
                return;
            var attribute = (SingleAttribute)gridAttributes.CurrentRow.Tag;
            if (attribute.IsSystem || attribute.Locked)
            {
                MessageBox.Show(this, "The attribute " + attribute.Name + " cannot be deleted.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBox.Show(this, "Delete the attribute " + attribute.Name + " and its values?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // An attribute without an identifier exists only in the grid. A stored one is deleted
            // on the server right away, not at Save.
            if (!string.IsNullOrEmpty(attribute.UniqueIdentifier))
                ApplicationFacade.DeleteSingleAttribute(attribute.UniqueIdentifier);
            _edited.Remove(attribute);
            gridAttributes.Rows.Remove(gridAttributes.CurrentRow);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Commits the cell still being edited, so its CellEndEdit runs and the change is
            // queued before saving.
            gridAttributes.EndEdit();

            foreach (SingleAttribute attribute in _edited)
            {
                if (string.IsNullOrEmpty(attribute.UniqueIdentifier))
                    ApplicationFacade.AddSingleAttribute(attribute);
                else
                    ApplicationFacade.UpdateSingleAttribute(attribute);
            }
            // Reloading picks up identifiers for added attributes and empties the queue.
            LoadAttributes();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadAttributes();
        }
    }
}
