/*
 * A grid button column whose cells are built from a template showing the edit image.
 */
using System.Windows.Forms;
using BriveTor.ASM.Controls;
using  BriveTor.ASM.Properties;

namespace BriveTor.ASM.Import.Controls
{
    public class ImageTextButtonDataGridViewColumn : DataGridViewButtonColumn
    {
        public ImageTextButtonDataGridViewColumn()
        {
            // New rows clone this template cell, so every row in the column shows the same image.
            this.CellTemplate = new DataGridViewImageButtonCell(Images.edit);
        }
    }
}
