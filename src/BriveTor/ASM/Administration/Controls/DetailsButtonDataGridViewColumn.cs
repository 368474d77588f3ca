/*
 * Defines an internal grid button column whose new cells are DataGridViewImageButtonCell instances
 * drawing the data_view_16 image.
 */
using System.Windows.Forms;
using BriveTor.ASM.Controls;

namespace BriveTor.ASM.Administration.Controls
{
    internal class DetailsButtonDataGridViewColumn : DataGridViewButtonColumn
    {
        public DetailsButtonDataGridViewColumn()
        {
            this.CellTemplate = new DataGridViewImageButtonCell(Images.data_view_16);
        }
    }
}
