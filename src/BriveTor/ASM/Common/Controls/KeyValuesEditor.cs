/*
 * Edits a string-to-string dictionary through a read-only grid and a toolbar whose create, edit
 * and delete commands open dialogs and change the dictionary directly. The dictionary is the only
 * store. On Load and after every command, Bind clears the grid and rebuilds it from KeyValues, so
 * the grid holds no edits of its own.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.Properties;

namespace BriveTor.ASM.Common.Controls
{
    public partial class KeyValuesEditor : UserControl
    {

        /// <summary>
        /// A caller may replace this dictionary, but the grid shows the new contents only after
        /// Bind runs.
        /// </summary>
        public Dictionary<string, string> KeyValues { get; set; }

        public KeyValuesEditor()
        {
            InitializeComponent();
            this.KeyValues = new Dictionary<string, string>();
        }

        void GALNORIOReplaceables_Load(object sender, System.EventArgs e)
        {
            this.Bind();
        }

        void grid_Crud(CRUDAction type)
        {
            switch (type)
            {
                case CRUDAction.Create:
                    var create = new KeyValueEditor();
                    // The dialog reopens after each rejected save, such as a duplicate key. The
                    // loop ends when UpdateKeyValue accepts the entry or the user closes the
                    // dialog with anything but OK.
                    while (create.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                    
                        if( this.UpdateKeyValue(null, create.Key, create.Value) )
                            break;
                    }
                    break;

                case CRUDAction.Edit:
                    if (
                        this.grid.SelectedRows.Count != 1
                        )
                    {
                        System.Windows.Forms.MessageBox.Show(Resources.Please_select_at_least_one_replaceable);
                        return;
                    }

                    // Column 0 holds the key and column 1 the value, in the order Bind adds them.
                    // The old key is kept so that a rename can drop the previous entry.
                    var old_key = this.grid.SelectedRows[0].Cells[0].Value.ToString();
                    var edit = new KeyValueEditor()
                                   {
                                       Value = this.grid.SelectedRows[0].Cells[1].Value.ToString(),
                                       Key = old_key
                                   };

                    while (edit.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        if (this.UpdateKeyValue(old_key, edit.Key, edit.Value))
                            break;
                    }
                    break;

                case CRUDAction.Delete:
                    this.DeleteKeyValue();
                    break;
            }

            this.Bind();
           
        }

        void DeleteKeyValue()
        {
            if (
                        this.grid.SelectedRows.Count != 1
                        )
            {
                System.Windows.Forms.MessageBox.Show(Resources.Please_select_at_least_one_replaceable);
                return;
            }
            if( System.Windows.Forms.MessageBox.Show( Resources.Are_you_sure_you_want_to_delete_this_replaceable_, Resources.Delete_replaceable, System.Windows.Forms.MessageBoxButtons.OKCancel ) == System.Windows.Forms.DialogResult.OK )
                this.KeyValues.Remove(this.grid.SelectedRows[0].Cells[0].Value.ToString());
        }

        /// <summary>
        /// Warns and returns false only when a changed key already exists. For example, renaming a
        /// to b removes a and stores b when b is free, but changes nothing when b exists. Keeping
        /// the same key just overwrites the value, and the null old_key that Create passes adds a
        /// new entry.
        /// </summary>
        bool UpdateKeyValue(string old_key, string key, string value)
        {
            if (old_key != key)
            {
                if (this.KeyValues.ContainsKey(key))
                {
                    System.Windows.Forms.MessageBox.Show(this, "Replaceable already exists", "Can't create");
                    return false;
                }

                if (
                    old_key != null &&
                    this.KeyValues.ContainsKey(old_key)
                    )
                    this.KeyValues.Remove(old_key);
            }
            this.KeyValues[key] = value;

            return true;
        }

        public void Bind()
        {
            this.grid.Rows.Clear();
            foreach (var kvp in this.KeyValues)
            {
                // A string array binds as the params object array, so each pair fills the two
                // columns in order.
                this.grid.Rows.Add(new []{ kvp.Key, kvp.Value });
            }
        }

        void gridReplaceables_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            this.grid_Crud(CRUDAction.Edit);
        }
    }
}
