using System.Windows.Forms;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// A grid whose rows are chosen through a check box column (a SelectDataGridViewColumn):
    /// selecting all rows or inverting the selection sets their boxes to match.
    /// </summary>
    public class SelectDataGridView : DataGridView
    {
        /// <summary>
        /// Selects (or deselects) every row and sets the check box of the given column to match
        /// </summary>
        public void SelectAll(int column, bool selected)
        {
            foreach (DataGridViewRow row in Rows)
            {
                row.Cells[column].Value = selected;
                row.Selected = selected;
            }
        }

        /// <summary>
        /// Selects the rows that are not selected and deselects the others
        /// </summary>
        public void InvertSelection(int column)
        {
            foreach (DataGridViewRow row in Rows)
            {
                // Inversion keys off the row's selection, not the box's value, so a box ticked on
                // an unselected row ends up set to true.
                bool selected = !row.Selected;
                row.Cells[column].Value = selected;
                row.Selected = selected;
            }
        }
    }
}
