/*
 * Stores a font's family, size and style as serialisable properties and creates a System.Drawing
 * Font from them on request.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance
{
    using System.Drawing;
    using System.Xml.Serialization;

    /// <summary>
    /// Summary description for FontInfo.
    /// </summary>
    public class FontInfo

    {
        private string _family;

        private float _emSize;

        private FontStyle _style;

        public string Family
        {
            get
            {
                return _family;
            }
            set
            {
                _family = value;
            }
        }

        public float EmSize
        {
            get
            {
                return _emSize;
            }
            set
            {
                _emSize = value;
            }
        }

        public FontStyle Style
        {
            get
            {
                return _style;
            }
            set
            {
                _style = value;
            }
        }

        #region CTORs

        /// <summary>
        /// With no arguments the font is 8-point regular Arial.
        /// </summary>
        public FontInfo()
        {
            Family = "Arial";
            EmSize = 8f;
            Style = FontStyle.Regular;
        }

        public FontInfo(string family, float emSize, FontStyle style)
        {
            Family = family;
            EmSize = emSize;
            Style = style;
        }
        #endregion

        /// <summary>
        /// Each call returns a new Font that the caller owns and must dispose, as the chart drawing
        /// code does with using blocks.
        /// </summary>
        public Font GetFont()
        {
            return new Font(Family, EmSize, Style);
        }
    }
}
