namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance
{
    using System.Drawing;
    using System.Xml.Serialization;
    using SeriesChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType;

    /// <summary>
    /// How a chart is drawn: its type, size, labels and legend.
    /// </summary>
    public class ChartAppearance
    {
        private Labels _labels;

        private Legend _legend;

        private Size _size;

        private SeriesChartType _chartType;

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

        [XmlAttribute]
        public SeriesChartType ChartType
        {
            get
            {
                return _chartType;
            }
            set
            {
                _chartType = value;
            }
        }

        #region CTORs

        public ChartAppearance()
        {
            Labels = new Labels();
            Legend = new Legend();
            Size = new Size(300, 200);
            ChartType = SeriesChartType.Pie;
        }
        #endregion
    }
}
