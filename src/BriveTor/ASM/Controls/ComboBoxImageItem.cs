using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Controls
{
    /// <summary>
    /// An item of an ImageCombo: its text, the index of its image in the combo's image list,
    /// the value it stands for and the rule it belongs to
    /// </summary>
    public class ComboBoxImageItem
    {
        public string text;
        public int image;
        public object tag;
        public Rule rule;

        /// <summary>
        /// The combo shows the item by what ToString returns, its text.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }
}
