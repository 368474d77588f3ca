/*
 * Shows a name/value dictionary in a read-only grid and lets the user create, edit and delete
 * pairs through the toolbar and a key/value dialog. Each change goes into the Replaceables
 * dictionary first, and BindReplaceables then rebuilds the grid from it. Selection changes decide
 * whether the toolbar's delete action is enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    public partial class GALNORIOReplaceables : UserControl
    {
        /// <summary>
        /// Only gridReplaceables_SelectionChanged reads this list. It disables the toolbar's delete
        /// action when the current row's name is in it.
        /// </summary>
        private List<string> NonRemovableReplaceableNames = new List<string>() { "UseAutoClick" };
        
        public GALNORIOReplaceables()
        {
            InitializeComponent();
            
            this.Replaceables = new Dictionary<string, string>();
        }

        /// <summary>
        /// If a new dictionary is assigned after the control has loaded, BindReplaceables must be
        /// called to show it.
        /// </summary>
        public Dictionary<string, string> Replaceables { get; set; }

        private void GALNORIOReplaceables_Load(object sender, EventArgs e)
        {
            BindReplaceables();
        }

        private void galnorioGridCrud1_Crud(CRUDAction type)
        {
            switch (type)
            {
                case CRUDAction.Create:
                    {
                        KeyValueEditor dlg = new KeyValueEditor();
                        // The dialog reopens as long as the user presses OK and the key clashes
                        // with an existing one. Cancel ends the loop without changing anything.
                        while (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            if (UpdateReplaceable(null, dlg.Key, dlg.Value))
                                break;
                        }
                    }
                    break;

                case CRUDAction.Edit:
                    // Column 0 holds the key and column 1 the value, as the designer file sets up.
                    if (this.gridReplaceables.SelectedRows.Count == 1)
                    {
                        string old_key = this.gridReplaceables.SelectedRows[0].Cells[0].Value.ToString();
                        KeyValueEditor dlg = new KeyValueEditor { Value = this.gridReplaceables.SelectedRows[0].Cells[1].Value as string, Key = old_key };
                        while (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            if (UpdateReplaceable(old_key, dlg.Key, dlg.Value))
                                break;
                        }
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.Please_select_at_least_one_replaceable);
                        // Returns before the rebind below, since nothing changed.
                        return;
                    }
                    break;

                case CRUDAction.Delete:
                    DeleteReplaceable();
                    break;

            }

            // Runs after each completed action, including a cancelled dialog, so the grid mirrors
            // the dictionary.
            BindReplaceables();
        }

        private void DeleteReplaceable()
        {
            if (this.gridReplaceables.SelectedRows.Count != 1)
            {
                MessageBox.Show(Properties.Resources.Please_select_at_least_one_replaceable);
                return;
            }

            if (MessageBox.Show(Properties.Resources.Are_you_sure_you_want_to_delete_this_replaceable_, Properties.Resources.Delete_replaceable, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                this.Replaceables.Remove(this.gridReplaceables.SelectedRows[0].Cells[0].Value.ToString());
                return;
            }
        }

        private bool UpdateReplaceable(string old_key, string key, string value)
        {
            // An unchanged key just overwrites the value. A new key, or a create where old_key is
            // null, is refused if taken; otherwise the old entry is dropped. E.g. renaming A to B
            // while B exists returns false and the dialog reopens; renaming A to C removes A and
            // adds C.
            if (old_key != key)
            {
                if (Replaceables.ContainsKey(key))
                {
                    MessageBox.Show(this, "Replaceable already exists", "Can't create");
                    return false;
                }

                if (old_key != null && Replaceables.ContainsKey(old_key))
                {
                    Replaceables.Remove(old_key);
                }
            }

            Replaceables[key] = value;

            return true;
        }

        public void BindReplaceables()
        {
            this.gridReplaceables.Rows.Clear();
            foreach (var r in Replaceables)
            {
                // Inserting at Rows.Count appends, so rows follow the dictionary's enumeration
                // order.
                this.gridReplaceables.Rows.Insert(this.gridReplaceables.Rows.Count, r.Key, r.Value);
            }
        }

        private void gridReplaceables_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            galnorioGridCrud1_Crud(CRUDAction.Edit);
        }

        private void gridReplaceables_SelectionChanged(object sender, EventArgs e)
        {
            bool enableDelete = true;
            if (sender is DataGridView)
            {
                DataGridView grid = (DataGridView)sender;
                if (grid.Rows.Count > 0)
                {
                    DataGridViewRow row = grid.CurrentRow;
                    if(row != null && row.Cells.Count > 0)
                    {
                        var cellValue = row.Cells[0].Value;
                        // Delete stays enabled unless the current row's name is in
                        // NonRemovableReplaceableNames.
                        enableDelete = !this.NonRemovableReplaceableNames.Contains(cellValue.ToString());
                    }
                }

                // The toolbar is found as the parent's second control, which matches the order of
                // the Controls.Add calls in InitializeComponent. Reordering those calls changes
                // which control this lookup finds.
                if (grid.Parent is GALNORIOReplaceables && grid.Parent.Controls.Count > 0
                    && grid.Parent.Controls[1] is GALNORIOCrudToolStrip)
                {
                    GALNORIOCrudToolStrip s = (GALNORIOCrudToolStrip)grid.Parent.Controls[1];
                    s.EnableDelete = enableDelete;
                }
            }
        }

    }
}
