/*
 * Holds an RGB colour as the XML attributes r, g and b and converts it to a System.Drawing Color.
 */
namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance
{
    using System.Drawing;
    using System.Xml.Serialization;

    public class ColourRgb
    {
        private int _r;
        private int _g;
        private int _b;

        [XmlAttribute(AttributeName = "r")]
        public int R
        {
            get
            {
                return _r;
            }
            set
            {
                _r = value;
            }
        }

        [XmlAttribute(AttributeName = "g")]
        public int G
        {
            get
            {
                return _g;
            }
            set
            {
                _g = value;
            }
        }

        [XmlAttribute(AttributeName = "b")]
        public int B
        {
            get
            {
                return _b;
            }
            set
            {
                _b = value;
            }
        }

        #region CTORs

        /// <summary>
        /// Defaults to black.
        /// </summary>
        public ColourRgb()
        {
            this.R = 0;
            this.G = 0;
            this.B = 0;
        }

        public ColourRgb(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
        }
        #endregion

        /// <summary>
        /// All three components at -1 mean transparent. Otherwise Color.FromArgb needs each
        /// component in 0–255 and throws ArgumentException for any other value, including a partial
        /// -1 set.
        /// </summary>
        public Color GetColour()
        {
            if (R == -1 && G == -1 && B == -1)
            {
                return Color.Transparent;
            }

            return Color.FromArgb(R, G, B);
        }
    }
}
