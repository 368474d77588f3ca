// Stand-in for Infragistics.Win.UltraWinChart (NetAdvantage WinForms), written from LanroNia's
// callers: a chart that draws the numeric columns of its data table's rows as bars (a series
// per column), on a value axis of its range, with its labels, title and colours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Resources.Appearance;
using Infragistics.UltraChart.Shared.Styles;

namespace Infragistics.Win.UltraWinChart
{
    public class UltraChart : Control
    {
        private readonly AxisCollection axis = new AxisCollection();
        private readonly TitleAppearance titleBottom = new TitleAppearance();
        private readonly BorderAppearance border = new BorderAppearance();
        private readonly ColorAppearance colorModel = new ColorAppearance();
        private readonly BarChartAppearance barChart = new BarChartAppearance();
        private List<KeyValuePair<string, double[]>> series = new List<KeyValuePair<string, double[]>>();

        public UltraChart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            Size = new Size(400, 300);
        }

        public ChartType ChartType { get; set; }

        public AxisCollection Axis
        {
            get { return axis; }
        }

        public TitleAppearance TitleBottom
        {
            get { return titleBottom; }
        }

        public BorderAppearance Border
        {
            get { return border; }
        }

        public ColorAppearance ColorModel
        {
            get { return colorModel; }
        }

        public BarChartAppearance BarChart
        {
            get { return barChart; }
        }

        public BorderStyle BorderStyle { get; set; }

        /// <summary>Renderers of the label tokens (&lt;KEY&gt;) used in the axes' label format strings.</summary>
        public Hashtable LabelHash { get; set; }

        public object DataSource { get; set; }

        /// <summary>Reads the data source: each numeric column is a series, each row a value of it.</summary>
        public void DataBind()
        {
            var result = new List<KeyValuePair<string, double[]>>();
            DataTable table = DataSource as DataTable ?? (DataSource is DataView ? ((DataView)DataSource).Table : null);
            if (table != null)
            {
                foreach (DataColumn column in table.Columns)
                {
                    if (!IsNumeric(column.DataType)) continue;
                    double[] values = table.Rows.Cast<DataRow>().Select(r => r[column] == DBNull.Value ? 0 : Convert.ToDouble(r[column])).ToArray();
                    result.Add(new KeyValuePair<string, double[]>(column.ColumnName, values));
                }
            }
            series = result;
            Invalidate();
        }

        private static bool IsNumeric(Type type)
        {
            return type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(decimal)
                || type == typeof(double) || type == typeof(float) || type == typeof(byte);
        }

        public void SaveTo(Stream stream, ImageFormat format)
        {
            using (var bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    Draw(graphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                }
                bitmap.Save(stream, format);
            }
        }

        public void SaveTo(string fileName, ImageFormat format)
        {
            using (var stream = File.Create(fileName))
            {
                SaveTo(stream, format);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        /// <summary>Draws horizontal bars, one per series, against the X axis's range.</summary>
        private void Draw(Graphics graphics, Rectangle bounds)
        {
            graphics.Clear(BackColor);
            if (BorderStyle != BorderStyle.None)
            {
                using (var pen = new Pen(border.Color, border.Thickness)) graphics.DrawRectangle(pen, 0, 0, bounds.Width - 1, bounds.Height - 1);
            }
            Font font = axis.X.Labels.Font ?? Font;
            int titleHeight = string.IsNullOrEmpty(titleBottom.Text) ? 0 : (int)graphics.MeasureString(titleBottom.Text, titleBottom.Font).Height + 2;
            int labelWidth = series.Count == 0 ? 0 : (int)series.Max(s => graphics.MeasureString(s.Key, font).Width) + 6;
            int labelHeight = (int)graphics.MeasureString("0", font).Height + 4;
            var plot = new Rectangle(bounds.X + labelWidth, bounds.Y + 4, bounds.Width - labelWidth - 8, bounds.Height - titleHeight - labelHeight - 8);
            if (plot.Width <= 0 || plot.Height <= 0) return;

            double max = axis.X.RangeType == AxisRangeType.Custom ? axis.X.RangeMax : Math.Max(1, series.SelectMany(s => s.Value).DefaultIfEmpty(1).Max());
            double min = axis.X.RangeType == AxisRangeType.Custom ? axis.X.RangeMin : 0;
            double span = Math.Max(double.Epsilon, max - min);
            int ticks = Math.Max(1, (int)Math.Round(100 / Math.Max(1, axis.X.TickmarkPercentage)));

            using (var gridPen = new Pen(axis.X.MajorGridLines.Color))
            using (var textBrush = new SolidBrush(axis.X.Labels.FontColor))
            {
                for (int i = 0; i <= ticks; i++)
                {
                    double value = min + span * i / ticks;
                    int x = plot.X + (int)(plot.Width * (value - min) / span);
                    if (axis.X.MajorGridLines.Visible) graphics.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
                    string label = AxisLabel(value);
                    SizeF size = graphics.MeasureString(label, font);
                    graphics.DrawString(label, font, textBrush, x - size.Width / 2, plot.Bottom + 2);
                }
            }

            int count = Math.Max(1, series.Count);
            int slot = plot.Height / count;
            int spacing = Math.Max(0, barChart.SeriesSpacing);
            Color color = Color.FromArgb(colorModel.AlphaLevel, colorModel.ColorBegin);
            using (var barBrush = new SolidBrush(color))
            using (var textBrush = new SolidBrush(ForeColor))
            {
                for (int i = 0; i < series.Count; i++)
                {
                    double value = series[i].Value.Length == 0 ? 0 : series[i].Value[0];
                    int width = (int)(plot.Width * Math.Max(0, Math.Min(span, value - min)) / span);
                    var bar = new Rectangle(plot.X, plot.Y + i * slot + spacing * 2, width, Math.Max(1, slot - spacing * 4));
                    graphics.FillRectangle(barBrush, bar);
                    SizeF size = graphics.MeasureString(series[i].Key, font);
                    graphics.DrawString(series[i].Key, font, textBrush, bounds.X + 2, bar.Y + (bar.Height - size.Height) / 2);
                }
            }
            if (titleHeight > 0)
            {
                using (var brush = new SolidBrush(titleBottom.FontColor))
                {
                    SizeF size = graphics.MeasureString(titleBottom.Text, titleBottom.Font);
                    graphics.DrawString(titleBottom.Text, titleBottom.Font, brush, bounds.X + (bounds.Width - size.Width) / 2, bounds.Bottom - titleHeight);
                }
            }
        }

        /// <summary>The text of an axis value: through the label renderer named in the format string, or the plain value.</summary>
        private string AxisLabel(double value)
        {
            string format = axis.X.Labels.ItemFormatString;
            if (axis.X.Labels.ItemFormat == AxisItemLabelFormat.Custom && !string.IsNullOrEmpty(format) && LabelHash != null)
            {
                var context = new Hashtable { { "DATA_VALUE", value } };
                foreach (DictionaryEntry entry in LabelHash)
                {
                    var renderer = entry.Value as IRenderLabel;
                    if (renderer != null) format = format.Replace("<" + entry.Key + ">", renderer.ToString(context));
                }
                return format;
            }
            return value.ToString("0.##");
        }
    }
}
