/*
 * Tallies red, amber and green ratings, asks ChartFacade for a pie chart bitmap of them, and shows
 * it in a picture box that fills the control. The two constructors that take data zero the public
 * tallies, build the designer controls, then call Update. Update stores the per-colour counts and
 * the total, draws either the standard or the customised series, and resizes the picture box and
 * the control to the bitmap. Raw report rating codes are reduced to four colours by
 * HomogeniseJournalRags before counting, and the shown chart can be read back as PNG bytes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;

namespace BriveTor.ASM.Controls
{
    public partial class RAGPieChartPanel : UserControl
    {
        #region HeightChangeArgs Class

        public class HeightChangeArgs : System.EventArgs
        {
            public int HeightDelta;
            public int YLocal;
        }

        #endregion

        public RAGPieChartPanel()
        {
            CustomisedTotal = 0;
            Total = 0;

            CustomisedRed = 0;
            CustomisedAmber = 0;
            CustomisedGreen = 0;
            StandardRed = 0;
            StandardGreen = 0;
            StandardAmber = 0;
            InitializeComponent();
        }

        internal RAGPieChartPanel(int red, int amber, int green)
        {
            CustomisedTotal = 0;
            Total = 0;
            CustomisedRed = 0;
            CustomisedAmber = 0;
            CustomisedGreen = 0;
            InitializeComponent();

            StandardRed = red;
            StandardAmber = amber;
            StandardGreen = green;

            // The customised counts are zero here, so the total equals red plus amber plus green
            // and StdUnknown comes out as 0.
            Update(StandardRed, StandardAmber, StandardGreen, CustomisedRed, CustomisedAmber, CustomisedGreen, (StandardRed + StandardAmber + StandardGreen + CustomisedRed + CustomisedAmber + CustomisedGreen), false);
        }

        internal RAGPieChartPanel(string identifier, ReportAppRAGS[] rags, bool customised)
        {
            CustomisedTotal = 0;
            Total = 0;
            CustomisedRed = 0;
            CustomisedAmber = 0;
            CustomisedGreen = 0;
            StandardRed = 0;
            StandardGreen = 0;
            StandardAmber = 0;
            InitializeComponent();

            int stdGreen = rags.Count(r => r.standard == (int)RAGPieChartPanel.rag_enum.green);
            int stdAmber = rags.Count(r => r.standard == (int)RAGPieChartPanel.rag_enum.amber);
            int stdRed = rags.Count(r => r.standard == (int)RAGPieChartPanel.rag_enum.red);
            int custGreen = rags.Count(r => r.customised == (int)RAGPieChartPanel.rag_enum.green);
            int custAmber = rags.Count(r => r.customised == (int)RAGPieChartPanel.rag_enum.amber);
            int custRed = rags.Count(r => r.customised == (int)RAGPieChartPanel.rag_enum.red);
            int total = stdGreen + stdAmber + stdRed;

            // Fills every count from GetReportRAGCount, which gives journal ratings precedence and
            // sets total to the full array length.
            GetReportRAGCount(rags, out stdGreen, out stdAmber, out stdRed, out custGreen, out custAmber, out custRed, out total);

            // Side effect: records the report identifier in the shared session profile.
            UserProfile.Instance.SessionData.CurrentReportIdentifier = identifier;

            // The public tallies were just set to zero, so the += steps leave them equal to the
            // fresh counts.
            Total = total;
            StandardGreen += stdGreen;
            StandardAmber += stdAmber;
            StandardRed += stdRed;
            CustomisedGreen += custGreen;
            CustomisedAmber += custAmber;
            CustomisedRed += custRed;
            Update(stdRed, stdAmber, stdGreen, custRed, custAmber, custGreen, total, customised);
        }

        public int StandardGreen { get; set; }

        public int StandardAmber { get; set; }

        public int StandardRed { get; set; }

        public int CustomisedGreen { get; set; }

        public int CustomisedAmber { get; set; }

        public int CustomisedRed { get; set; }

        public int Total { get; set; }
        public int CustomisedTotal { get; set; }

        public int StdRed
        {
            get { return this._StdRed; }
        }

        public int StdAmber
        {
            get { return this._StdAmber; }
        }

        public int StdGreen
        {
            get { return this._StdGreen; }
        }

        /// <summary>
        /// Whatever the total holds beyond the three colours, such as skipped or unknown-mapped
        /// entries. Example: Total 10 with red 2, amber 3 and green 4 gives 1.
        /// </summary>
        public int StdUnknown
        {
            get { return (this.Total - (this._StdRed + this._StdAmber + this._StdGreen)); }
        }

        public int CustRed
        {
            get { return this._CustRed; }
        }

        public int CustAmber
        {
            get { return this._CustAmber; }
        }

        public int CustGreen
        {
            get { return this._CustGreen; }
        }

        public int CustUnknown
        {
            get { return (this.Total - (this._CustRed + this._CustAmber + this._CustGreen)); }
        }

        public Image PieChart
        {
            get { return this.chartStdPnl.Image; }
        }

        public byte[] PieChartBytes
        {
            get { return ConvertImageToBytes(); }
        }

        /// <summary>
        /// These stay at -1 until Update runs, so before that the Unknown properties return Total +
        /// 3.
        /// </summary>
        private int _StdRed = -1;
        private int _StdAmber = -1;
        private int _StdGreen = -1;
        private int _CustRed = -1;
        private int _CustAmber = -1;
        private int _CustGreen = -1;

        /// <summary>
        /// Draws a one-pixel border in a blue-grey colour. Width - 1 and Height - 1 keep the right
        /// and bottom edges inside the panel.
        /// </summary>
        private void borderPanel_Paint(object sender, PaintEventArgs e)
        {
            Panel borderPanel = sender as Panel;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Brush brush = new SolidBrush(Color.FromArgb(131, 165, 187));
            Pen pen = new Pen(brush);

            e.Graphics.DrawRectangle(pen, new Rectangle(0, 0, borderPanel.Width - 1, borderPanel.Height - 1));
            e.Graphics.DrawLine(pen, 0, 0, borderPanel.Width - 1, 0);

            pen.Dispose();
        }

        /// <summary>
        /// Integer percentage that truncates: 1 of 3 gives 33. A zero or negative denominator gives
        /// 0 instead of dividing.
        /// </summary>
        private int Percent(int numerator, int denominator)
        {
            if (denominator > 0)
                return ((numerator * 100) / denominator);
            else
                return 0;
        }

        /// <summary>
        /// The total must include entries outside the three colours; it is what the Unknown slice
        /// is derived from.
        /// </summary>
        public void Update(int standard_red, int standard_amber, int standard_green, int customised_red, int customised_amber, int customised_green, int total, bool customised)
        {
            this._StdRed = standard_red;
            this._StdAmber = standard_amber;
            this._StdGreen = standard_green;
            this._CustRed = customised_red;
            this._CustAmber = customised_amber;
            this._CustGreen = customised_green;
            this.Total = total;

            Bitmap imageFile = null;
            // Passes the current picture box size as the requested chart size.
            if (customised)
                imageFile = ChartFacade.GetModuleRagByAppSizedChart(this.CustRed, this.CustAmber, this.CustGreen, this.CustUnknown, chartStdPnl.Size, true);
            else
                imageFile = ChartFacade.GetModuleRagByAppSizedChart(this.StdRed, this.StdAmber, this.StdGreen, this.StdUnknown, chartStdPnl.Size, true);
            chartStdPnl.Image = imageFile;
            // The picture box and then the whole control shrink or grow to the bitmap's size. Fill
            // docking afterwards keeps the picture box covering the control.
            chartStdPnl.Size = imageFile.Size;
            this.Size = chartStdPnl.Size;
            chartStdPnl.Location = new Point(0, 0);
            chartStdPnl.Anchor = AnchorStyles.None;
            chartStdPnl.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Counts per colour into two dictionaries, one for the standard series and one for the
        /// customised series. Example: three entries, one with journal 5000, one with standard 10
        /// and customised 0, and one with standard 99 and no journal. This gives standard amber 1
        /// and red 1, customised amber 1 and green 1, and total 3.
        /// </summary>
        private static void GetReportRAGCount(ReportAppRAGS[] moduleRags, out int standardGreen, out int standardAmber, out int standardRed, out int customisedGreen, out int customisedAmber, out int customisedRed, out int total)
        {
            Dictionary<rag_enum, int> stdDic = new Dictionary<rag_enum, int>();
            Dictionary<rag_enum, int> cusDic = new Dictionary<rag_enum, int>();
            // All four keys start at zero, and HomogeniseJournalRags returns only these four, so
            // the increments below never meet a missing key.
            stdDic[rag_enum.unknown] = stdDic[rag_enum.green] = stdDic[rag_enum.amber] = stdDic[rag_enum.red] = 0;
            cusDic[rag_enum.unknown] = cusDic[rag_enum.green] = cusDic[rag_enum.amber] = cusDic[rag_enum.red] = 0;

            foreach (ReportAppRAGS rag in moduleRags)
            {
                // A journal rating overrides both standard and customised, and counts once in each
                // series.
                if (rag.journal_rag != null)
                {
                    stdDic[HomogeniseJournalRags((int)rag.journal_rag)]++;
                    cusDic[HomogeniseJournalRags((int)rag.journal_rag)]++;
                }
                else if (rag.standard != 99)
                {
                    stdDic[HomogeniseJournalRags(rag.standard)]++;
                    cusDic[HomogeniseJournalRags(rag.customised)]++;
                }
            }

            standardGreen = stdDic[rag_enum.green];
            standardAmber = stdDic[rag_enum.amber];
            standardRed = stdDic[rag_enum.red];
            customisedGreen = cusDic[rag_enum.green];
            customisedAmber = cusDic[rag_enum.amber];
            customisedRed = cusDic[rag_enum.red];
            total = moduleRags.Length;
        }

        /// <summary>
        /// Green, amber and red equal the raw codes 0, 5 and 10, so the constructor can compare raw
        /// values against these directly.
        /// </summary>
        public enum rag_enum
        {
            unknown = -1,
            green = 0,
            amber = 5,
            red = 10
        }

        /// <summary>
        /// Negative codes give unknown. Listed codes map by table. Any other code falls to the
        /// range test in the default branch.
        /// </summary>
        public static RAGPieChartPanel.rag_enum HomogeniseJournalRags(int journal_rag)
        {
            if (journal_rag < 0)
                return RAGPieChartPanel.rag_enum.unknown;

            switch (journal_rag)
            {
                case 0:
                case 20:
                case 4600:
                case 4800:
                case 10200:
                case 10400:
                case 15800:
                case 16000:
                    return RAGPieChartPanel.rag_enum.green;

                case 5:
                case 40:
                case 5000:
                case 5200:
                case 10600:
                case 10800:
                case 16200:
                case 16400:
                    return RAGPieChartPanel.rag_enum.amber;

                case 10:
                case 30:
                case 5400:
                case 5600:
                case 11000:
                case 11200:
                case 16600:
                case 16800:
                    return RAGPieChartPanel.rag_enum.red;

                case 600:
                case 800:
                case 6200:
                case 6400:
                case 11800:
                case 12000:
                    return RAGPieChartPanel.rag_enum.unknown;

                default:
                    // Unlisted codes are split by range: below 5800 gives green, below 11400 gives
                    // amber, and anything else gives red. Example: 7000 is not listed, is at least
                    // 5800 and below 11400, so it gives amber.
                    if (journal_rag < 5800)
                        return RAGPieChartPanel.rag_enum.green;
                    else if (journal_rag < 11400)
                        return RAGPieChartPanel.rag_enum.amber;
                    else
                        return RAGPieChartPanel.rag_enum.red;
            }
        }

        /// <summary>
        /// Encodes the image currently shown as PNG, casting it to Bitmap, and returns a new byte
        /// array on each call.
        /// </summary>
        public byte[] ConvertImageToBytes()
        {
            System.Drawing.Bitmap bitmap = (Bitmap)chartStdPnl.Image;
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            byte[] bitmapBytes = ms.ToArray();
            return bitmapBytes;
        }
    }
}
