using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// The check box column of a selection grid; its header holds the "select all" box.
    /// </summary>
    public class SelectDataGridViewColumn : DataGridViewCheckBoxColumn
    {
        public SelectDataGridViewColumn()
        {
            // Replacing HeaderCell puts the select-all box in this column's header.
            HeaderCell = new SelectDataGridViewColumnHeader();
        }
    }
}
