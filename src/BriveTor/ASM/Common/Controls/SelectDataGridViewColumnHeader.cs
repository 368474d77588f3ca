using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// The header of a SelectDataGridViewColumn: a "select all" check box, drawn in the header,
    /// that the user toggles by clicking it.
    /// </summary>
    public class SelectDataGridViewColumnHeader : DataGridViewColumnHeaderCell
    {
        /// <summary>
        /// This box is never shown; it only holds the state that Paint draws.
        /// </summary>
        private readonly CheckBox selectAll = new CheckBox();

        /// <summary>
        /// Raised when the user toggles the "select all" box
        /// </summary>
        public event DataGridViewColumnEventHandler OnSelectAllStateChanged;

        /// <summary>
        /// The state of the "select all" box
        /// </summary>
        public CheckBox SelectAll
        {
            get { return selectAll; }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The value and formatted value are passed as null so that no header text is drawn
            // under the box.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, null, null, errorText, cellStyle, advancedBorderStyle, paintParts);
            Size box = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedNormal);
            // The glyph is centred in the cell. For example, a 100 px wide cell with a 13 px glyph
            // puts it at X + 43.
            Point location = new Point(cellBounds.X + (cellBounds.Width - box.Width) / 2, cellBounds.Y + (cellBounds.Height - box.Height) / 2);
            CheckBoxRenderer.DrawCheckBox(graphics, location, selectAll.Checked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
        }

        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Any click on the header toggles the state, not only a click on the glyph. The
            // repaint is requested before the event is raised.
            selectAll.Checked = !selectAll.Checked;
            if (DataGridView != null)
            {
                DataGridView.InvalidateCell(this);
            }
            if (OnSelectAllStateChanged != null)
            {
                OnSelectAllStateChanged(this, new DataGridViewColumnEventArgs(OwningColumn));
            }
        }
    }
}
