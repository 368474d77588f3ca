using System.ComponentModel;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// A check box that never takes the keyboard focus, so that keys go on to the window beside it
    /// (the remote desktop of a virtual machine).
    /// </summary>
    public class NKCheckBox : CheckBox
    {
        public NKCheckBox()
        {
            // Without Selectable, clicking or tabbing leaves the focus where it was, so keystrokes
            // keep going to the remote desktop.
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Lets the designer add the box to a container that disposes it.
        /// </summary>
        public NKCheckBox(IContainer container) : this()
        {
            container.Add(this);
        }
    }
}
