/*
 * Button column whose cells show a fixed image instead of text, through an image-button cell
 * template.
 */
using System.Windows.Forms;
using BriveTor.ASM.Controls;

namespace BriveTor.ASM.Applications.Controls
{
    internal class DeleteButtonDataGridViewColumn : DataGridViewButtonColumn
    {
        public DeleteButtonDataGridViewColumn()
        {
            CellTemplate = new DataGridViewImageButtonCell(Images.extraction_failed_16x16_32);
        }
    }
}
