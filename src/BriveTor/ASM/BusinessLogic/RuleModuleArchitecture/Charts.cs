/*
 * Renders charts as PNG byte arrays with System.Drawing. Each public method makes a bitmap of the
 * appearance size, at least 1×1 since Bitmap rejects zero sizes, and clears it white. DrawLegend
 * then takes a strip on the right and returns the space left, where a pie or grouped bars are
 * drawn before ToPng encodes the image. Legend names and colours come from the parallel RagNames
 * and RagColours arrays, indexed Red, Amber, Green, Not analysed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Charts.Appearance;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture
{
	using BriveTor.ASM.Common;

	public class ASMChart
	{
		public ASMChart()
		{
		}
	
		/// <summary>
		/// Every property reads the ServerConfiguration singleton on each access.
		/// ChartsVirtualDirectory also turns "/" into "\", so "charts/out" becomes "charts\out".
		/// </summary>
		public static class Configuration
		{
			public static string ChartFilePrefix
			{
				get { return Singleton<ServerConfiguration>.Instance.ChartsNewFilePrefix; }
			}
		
			public static string ChartsVirtualDirectory
			{
				get { return Singleton<ServerConfiguration>.Instance.ChartsVirtualDirectory.Replace("/","\\"); }
			}
		
			public static string ImagesVirtualDirectory
			{
				get { return Singleton<ServerConfiguration>.Instance.ChartsImagesVirtualDirectory; }
			}
			    
			public static string BaseDir
			{
				get { return Singleton<ServerConfiguration>.Instance.BaseDir; }
			}
            
		}

		private static readonly string[] RagNames = { "Red", "Amber", "Green", "Not analysed" };

		/// <summary>
		/// A new array is built on every read, so callers may change their copy. Its order must
		/// match RagNames and the value order in GetRagChartImageBytes.
		/// </summary>
		private static Color[] RagColours
		{
			get { return new Color[] { BriveTorColours.RAGRed, BriveTorColours.RAGAmber, BriveTorColours.RAGGreen, BriveTorColours.RAGUnknown }; }
		}

		/// <summary>
		/// Draws the RAG counts of a set of applications as a PNG pie chart; the labels show the counts, the legend the
		/// RAG names.
		/// </summary>
		public static byte[] GetRagChartImageBytes(Charts.Rags rags, ChartAppearance appearance)
		{
			// Undefined fills the Not analysed slot; Hidden is not drawn.
			int[] values = { rags.Red, rags.Amber, rags.Green, rags.Undefined };
			using (Bitmap image = new Bitmap(Math.Max(appearance.Size.Width, 1), Math.Max(appearance.Size.Height, 1)))
			using (Graphics g = Graphics.FromImage(image))
			{
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				g.Clear(Color.White);
				Rectangle area = DrawLegend(g, appearance, image.Size, RagNames, RagColours);
				DrawPie(g, appearance, area, values);
				return ToPng(image);
			}
		}

		/// <summary>
		/// Draws the issue distribution of a report as a PNG bar chart: for each group of rules (a row of the chart
		/// data: its "Series Label" and the per cent of the portfolio with "Red", "Amber" and "Green" issues) a bar
		/// each RAG, on a scale of 0 to 100 per cent.
		/// </summary>
		public static byte[] GetIssueDistributionBarChartBytes(DataTable data, ChartAppearance appearance)
		{
			string[] groups = new string[data.Rows.Count];
			int[][] values = new int[data.Rows.Count][];
			for (int i = 0; i < data.Rows.Count; i++)
			{
				DataRow row = data.Rows[i];
				groups[i] = Convert.ToString(row["Series Label"]);
				values[i] = new int[] { Convert.ToInt32(row["Red"]), Convert.ToInt32(row["Amber"]), Convert.ToInt32(row["Green"]) };
			}
			using (Bitmap image = new Bitmap(Math.Max(appearance.Size.Width, 1), Math.Max(appearance.Size.Height, 1)))
			using (Graphics g = Graphics.FromImage(image))
			{
				g.Clear(Color.White);
				Color[] colours = RagColours;
				// Only the first three names and colours are passed, matching the three values in
				// each bar group.
				Rectangle area = DrawLegend(g, appearance, image.Size, new string[] { RagNames[0], RagNames[1], RagNames[2] }, new Color[] { colours[0], colours[1], colours[2] });
				// 100 is the ceiling: larger values are clipped to full height.
				DrawBars(g, appearance, area, groups, values, 100);
				return ToPng(image);
			}
		}

		/// <summary>
		/// For example, values 2,1,1,0 give a total of 4 and sweeps of 180, 90, 90 and 0 degrees,
		/// starting at -90 (twelve o'clock) and running clockwise. A zero total draws only a grey
		/// outline. The pie is a square centred in the area, 4 pixels smaller than its shorter
		/// side.
		/// </summary>
		private static void DrawPie(Graphics g, ChartAppearance appearance, Rectangle area, int[] values)
		{
			int total = values[0] + values[1] + values[2] + values[3];
			int diameter = Math.Max(Math.Min(area.Width, area.Height) - 4, 1);
			Rectangle pie = new Rectangle(area.X + (area.Width - diameter) / 2, area.Y + (area.Height - diameter) / 2, diameter, diameter);
			if (total == 0)
			{
				g.DrawEllipse(Pens.Gray, pie);
				return;
			}
			Color[] colours = RagColours;
			float start = -90f;
			for (int i = 0; i < values.Length; i++)
			{
				float sweep = 360f * values[i] / total;
				if (values[i] > 0)
				{
					using (Brush brush = new SolidBrush(colours[i]))
					{
						g.FillPie(brush, pie, start, sweep);
					}
					if (appearance.Labels != null && appearance.Labels.Visible)
					{
						double angle = (start + sweep / 2) * Math.PI / 180;
						// Labels sit on the slice's middle angle, a third of the diameter out from
						// the centre.
						PointF centre = new PointF(pie.X + pie.Width / 2f + (float)(Math.Cos(angle) * pie.Width / 3), pie.Y + pie.Height / 2f + (float)(Math.Sin(angle) * pie.Height / 3));
						DrawLabel(g, appearance.Labels, values[i].ToString(), centre);
					}
				}
				start += sweep;
			}
		}

		/// <summary>
		/// For example, a 300-pixel plot with 3 groups gives 100 pixels per group, 10-pixel margins
		/// and bars about 26.7 wide. On a 200-pixel plot height a value of 50 stands 100 pixels
		/// tall. The 16 pixels below the axis hold the centred group names, cut with an ellipsis
		/// and not wrapped.
		/// </summary>
		private static void DrawBars(Graphics g, ChartAppearance appearance, Rectangle area, string[] groups, int[][] values, int maximum)
		{
			int labelHeight = 16;
			Rectangle plot = new Rectangle(area.X + 4, area.Y + 4, Math.Max(area.Width - 8, 1), Math.Max(area.Height - 8 - labelHeight, 1));
			g.DrawLine(Pens.Gray, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
			if (groups.Length == 0)
			{
				return;
			}
			Color[] colours = RagColours;
			float groupWidth = (float)plot.Width / groups.Length;
			for (int i = 0; i < groups.Length; i++)
			{
				float barWidth = groupWidth * 0.8f / values[i].Length;
				for (int j = 0; j < values[i].Length; j++)
				{
					float height = (float)plot.Height * Math.Min(values[i][j], maximum) / maximum;
					RectangleF bar = new RectangleF(plot.X + i * groupWidth + groupWidth * 0.1f + j * barWidth, plot.Bottom - height, barWidth, height);
					using (Brush brush = new SolidBrush(colours[j]))
					{
						g.FillRectangle(brush, bar);
					}
					if (appearance.Labels != null && appearance.Labels.Visible && values[i][j] > 0)
					{
						// A value label sits 7 pixels above its bar but never above plot.Y + 7, so
						// labels on tall bars stay inside the plot.
						DrawLabel(g, appearance.Labels, values[i][j].ToString(), new PointF(bar.X + bar.Width / 2, Math.Max(bar.Y - 7, plot.Y + 7)));
					}
				}
				using (Font font = appearance.Labels != null ? appearance.Labels.FontInfo.GetFont() : SystemFonts.DefaultFont)
				{
					RectangleF cell = new RectangleF(plot.X + i * groupWidth, plot.Bottom + 2, groupWidth, labelHeight);
					g.DrawString(groups[i], font, Brushes.Black, cell, new StringFormat { Alignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap });
				}
			}
		}

		private static void DrawLabel(Graphics g, Labels labels, string text, PointF centre)
		{
			using (Font font = labels.FontInfo.GetFont())
			using (Brush brush = new SolidBrush(labels.FontColor.GetColour()))
			{
				SizeF size = g.MeasureString(text, font);
				g.DrawString(text, font, brush, centre.X - size.Width / 2, centre.Y - size.Height / 2);
			}
		}

		/// <summary>
		/// Draws the legend (when it is visible) down the right of the image and returns the area left for the chart.
		/// </summary>
		private static Rectangle DrawLegend(Graphics g, ChartAppearance appearance, System.Drawing.Size size, string[] names, Color[] colours)
		{
			Rectangle area = new Rectangle(0, 0, size.Width, size.Height);
			if (appearance.Legend == null || !appearance.Legend.Visible)
			{
				return area;
			}
			using (Font font = appearance.Legend.FontInfo.GetFont())
			{
				int width = 0;
				foreach (string name in names)
				{
					width = Math.Max(width, (int)g.MeasureString(name, font).Width);
				}
				// The legend width is the widest name plus a swatch of font.Height and 8 pixels of
				// padding. Rows are font.Height + 4 apart, and the block is centred vertically but
				// kept from rising above the top.
				width += font.Height + 8;
				int top = Math.Max((size.Height - names.Length * (font.Height + 4)) / 2, 0);
				for (int i = 0; i < names.Length; i++)
				{
					int y = top + i * (font.Height + 4);
					using (Brush brush = new SolidBrush(colours[i]))
					{
						g.FillRectangle(brush, size.Width - width, y, font.Height - 2, font.Height - 2);
					}
					g.DrawString(names[i], font, Brushes.Black, size.Width - width + font.Height + 2, y);
				}
				// The chart area loses the legend width plus a 4-pixel gap, but never shrinks
				// below 1.
				area.Width = Math.Max(size.Width - width - 4, 1);
			}
			return area;
		}

		private static byte[] ToPng(Bitmap image)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				image.Save(stream, ImageFormat.Png);
				return stream.ToArray();
			}
		}
	}
}
