using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// A check box on a tool strip; the views read and set the box through MyCheckBox.
    /// </summary>
    public class ToolStripCheckedBox : ToolStripControlHost
    {
        /// <summary>
        /// Transparent, so the tool strip's background shows behind the box.
        /// </summary>
        public ToolStripCheckedBox() : base(new CheckBox { BackColor = Color.Transparent })
        {
        }

        public CheckBox MyCheckBox
        {
            // The cast always holds: the hosted control is the CheckBox passed to the base
            // constructor.
            get { return (CheckBox)Control; }
        }
    }
}
