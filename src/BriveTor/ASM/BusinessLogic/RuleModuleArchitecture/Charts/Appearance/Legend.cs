namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance
{
    /// <summary>
    /// A chart's legend: the name and colour of each series.
    /// </summary>
    public class Legend
    {
        private bool _visible;

        private FontInfo _fontInfo;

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

        #region CTORs

        /// <summary>
        /// A legend starts visible with its own new FontInfo; unlike Labels it carries no font
        /// colour.
        /// </summary>
        public Legend()
        {
            Visible = true;
            FontInfo = new FontInfo();
        }
        #endregion
    }
}
