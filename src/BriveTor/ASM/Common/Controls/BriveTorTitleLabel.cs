using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
    /// <summary>
    /// The heading label of the client's wizard pages and panels, in the BriveTor title font and colour
    /// </summary>
    public class BriveTorTitleLabel : Label
    {
        /// <summary>
        /// Font and colour are set in the constructor, so each label takes the title style when it
        /// is created.
        /// </summary>
        public BriveTorTitleLabel()
        {
            Font = BriveTorFonts.Title;
            ForeColor = BriveTorColours.TextDark;
        }
    }
}
