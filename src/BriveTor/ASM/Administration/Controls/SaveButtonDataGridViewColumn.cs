/*
 * Defines an internal grid button column whose template is a DataGridViewImageButtonCell showing
 * the Save image, so that each new row gets that image button.
 */
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Controls;

namespace BriveTor.ASM.Administration.Controls
{
    internal class SaveButtonDataGridViewColumn : DataGridViewButtonColumn
    {
        public SaveButtonDataGridViewColumn()
        {
            this.CellTemplate = new DataGridViewImageButtonCell(Images.Save);
        }
    }
}
