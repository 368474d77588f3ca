/*
 * Defines a grid button column whose cell template is a DataGridViewImageButtonCell showing the
 * copy_16 image.
 */
using System.Windows.Forms;
using BriveTor.ASM.Controls;

namespace BriveTor.ASM.Administration.Controls
{
    public class CopyButtonDataGridViewColumn : DataGridViewButtonColumn
    {
        public CopyButtonDataGridViewColumn()
        {
            this.CellTemplate = new DataGridViewImageButtonCell(Images.copy_16);
        }
    }
}
