/*
 * Displays the spin box's Value as plain Value.ToString() text, bypassing the base text
 * formatting.
 */
using System.Windows.Forms;

namespace BriveTor.ASM.Controls.InnerControls
{
    class AttributeNumericUpDown : NumericUpDown
    {
        protected override void UpdateEditText()
        {
            this.Text = this.Value.ToString();
        }
    }
}
