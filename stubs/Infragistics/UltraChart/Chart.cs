// Stand-in for Infragistics.UltraChart (NetAdvantage WinForms), written from LanroNia's callers:
// the settings of a chart (axes, labels, colour model, bar spacing) and the label renderer.
using System.Collections;
using System.Drawing;

namespace Infragistics.UltraChart.Shared.Styles
{
    public enum ChartType { BarChart, ColumnChart, PieChart, LineChart, AreaChart, StackBarChart, StackColumnChart }

    public enum AxisRangeType { Automatic, Custom }

    public enum NumericAxisType { Linear, Logarithmic }

    public enum TextOrientation { Horizontal, VerticalLeftFacing, VerticalRightFacing, Custom }

    public enum AxisItemLabelFormat { None, ItemLabel, DataValue, Custom }

    public enum ColorModels { LinearRange, CustomLinear, CustomRandom, CustomSkin, PureRandom, Office2007Style }
}

namespace Infragistics.UltraChart.Resources
{
    /// <summary>Makes the text of a label from its context (DATA_VALUE, ITEM_LABEL, ...).</summary>
    public interface IRenderLabel
    {
        string ToString(Hashtable context);
    }
}

namespace Infragistics.UltraChart.Resources.Appearance
{
    using Infragistics.UltraChart.Shared.Styles;

    public class GridLinesAppearance
    {
        public GridLinesAppearance()
        {
            Color = Color.Gainsboro;
            Visible = true;
        }

        public Color Color { get; set; }

        public bool Visible { get; set; }
    }

    public class AxisLabelAppearance
    {
        public AxisLabelAppearance()
        {
            ItemFormat = AxisItemLabelFormat.DataValue;
            Font = SystemFonts.DefaultFont;
            FontColor = Color.Black;
        }

        public TextOrientation Orientation { get; set; }

        public AxisItemLabelFormat ItemFormat { get; set; }

        public string ItemFormatString { get; set; }

        public Font Font { get; set; }

        public Color FontColor { get; set; }

        public bool Visible { get; set; }
    }

    public class AxisAppearance
    {
        private readonly GridLinesAppearance majorGridLines = new GridLinesAppearance();
        private readonly AxisLabelAppearance labels = new AxisLabelAppearance();

        public AxisAppearance()
        {
            TickmarkPercentage = 10;
            Extent = 30;
            Visible = true;
        }

        public double TickmarkPercentage { get; set; }

        public int Extent { get; set; }

        public AxisRangeType RangeType { get; set; }

        public double RangeMin { get; set; }

        public double RangeMax { get; set; }

        public NumericAxisType NumericAxisType { get; set; }

        public bool Visible { get; set; }

        public GridLinesAppearance MajorGridLines
        {
            get { return majorGridLines; }
        }

        public AxisLabelAppearance Labels
        {
            get { return labels; }
        }
    }

    public class AxisCollection
    {
        private readonly AxisAppearance x = new AxisAppearance();
        private readonly AxisAppearance y = new AxisAppearance();

        public AxisAppearance X
        {
            get { return x; }
        }

        public AxisAppearance Y
        {
            get { return y; }
        }
    }

    public class TitleAppearance
    {
        public TitleAppearance()
        {
            Font = SystemFonts.DefaultFont;
            FontColor = Color.Black;
        }

        public string Text { get; set; }

        public Font Font { get; set; }

        public Color FontColor { get; set; }

        public bool Visible { get; set; }
    }

    public class BorderAppearance
    {
        public BorderAppearance()
        {
            Color = Color.Gray;
            Thickness = 1;
        }

        public Color Color { get; set; }

        public int Thickness { get; set; }
    }

    public class ColorAppearance
    {
        public ColorAppearance()
        {
            ColorBegin = Color.SteelBlue;
            ColorEnd = Color.SteelBlue;
            AlphaLevel = 255;
        }

        public Color ColorBegin { get; set; }

        public Color ColorEnd { get; set; }

        public ColorModels ModelStyle { get; set; }

        public byte AlphaLevel { get; set; }
    }

    public class BarChartAppearance
    {
        public int BarSpacing { get; set; }

        public int SeriesSpacing { get; set; }
    }
}
