namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance
{
    using System.Drawing;

    /// <summary>
    /// How a chart is drawn: its size, labels and legend.
    /// </summary>
    public class ChartAppearance
    {
        private Labels _labels;

        private Legend _legend;

        /// <summary>
        /// Size is a struct, so the getter returns a copy; to resize, assign a whole new Size.
        /// </summary>
        private Size _size;

        public Labels Labels
        {
            get
            {
                return _labels;
            }
            set
            {
                _labels = value;
            }
        }

        public Legend Legend
        {
            get
            {
                return _legend;
            }
            set
            {
                _legend = value;
            }
        }

        public Size Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        #region CTORs

        /// <summary>
        /// Each new appearance gets its own visible labels and legend and a 300 by 200 size, so
        /// none of the three properties is null until a caller sets it so.
        /// </summary>
        public ChartAppearance()
        {
            Labels = new Labels();
            Legend = new Legend();
            Size = new Size(300, 200);
        }
        #endregion
    }
}
