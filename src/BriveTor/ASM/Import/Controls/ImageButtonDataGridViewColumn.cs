using System.Windows.Forms;
using BriveTor.ASM.Controls;

namespace BriveTor.ASM.Import.Controls
{
    /// <summary>
    /// Stores a column cell, which inherits from DataGridViewImageButtonCell and uses a customized image
    /// </summary>
    public class ImageButtonDataGridViewColumn : DataGridViewButtonColumn
    {
        /// <summary>
        /// Constructor for the image button column
        /// </summary>
        public ImageButtonDataGridViewColumn()
        {
            // Every cell in this column is cloned from this template, so each row shows the
            // document info icon.
            this.CellTemplate = new DataGridViewImageButtonCell(Images.document_info_16);
        }
    }

    /// <summary>
    /// Stores a column cell, which inherits from DataGridViewImageButtonCell and uses 
    /// a customized image to launch wrapped applications to VM or Remote
    /// </summary>
    public class ImageButtonDataGridViewColumnVM : DataGridViewButtonColumn
    {
        /// <summary>
        /// Constructor for the image button column for VM packaging
        /// </summary>
        public ImageButtonDataGridViewColumnVM()
        {
            // Same as the info column, but each cell shows the launch icon used to start wrapped
            // applications on a VM or remote host.
            this.CellTemplate = new DataGridViewImageButtonCell(Images.launch_VMRemote_16x16);
        }
    }
}
