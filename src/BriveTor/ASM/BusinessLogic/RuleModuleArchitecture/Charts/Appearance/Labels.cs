namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance
{
    /// <summary>
    /// The value labels of a chart's points (slices or bars).
    /// </summary>
    public class Labels
    {
        private bool _visible;

        private FontInfo _fontInfo;

        private ColourRgb _fontColor;

        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                _visible = value;
            }
        }

        public FontInfo FontInfo
        {
            get
            {
                return _fontInfo;
            }
            set
            {
                _fontInfo = value;
            }
        }

        public ColourRgb FontColor
        {
            get
            {
                return _fontColor;
            }
            set
            {
                _fontColor = value;
            }
        }

        #region CTORs

        /// <summary>
        /// Labels start visible, with a new FontInfo and ColourRgb each. Two Labels share a font or
        /// colour object only if a caller assigns the same one to both.
        /// </summary>
        public Labels()
        {
            Visible = true;
            FontInfo = new FontInfo();
            FontColor = new ColourRgb();
        }
        #endregion
    }
}
