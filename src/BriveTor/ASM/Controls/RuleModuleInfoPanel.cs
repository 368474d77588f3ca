/*
 * Shows the standard and customised red, amber, green and unknown app counts for one rule module,
 * with percentages and a chart image per column. Update caches the counts, fills the labels, asks
 * ChartFacade for chart bitmaps and shows or hides the customised column. Unknown counts are never
 * passed in; they are derived from the cached total. The roll button collapses or restores the
 * summary panel, resizes the control, then raises HeightChange followed by RuleGrowTriggered.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Facades;
using System.Drawing;

namespace BriveTor.ASM.Controls
{
    public partial class RuleModuleInfoPanel : UserControl
    {
        /// <summary>
        /// Raised at the end of every roll up or down, always with GrowEventArgs(0).
        /// </summary>
        public event RuleGrowEventHandler RuleGrowTriggered;

        protected virtual void OnRuleGrowTriggered(GrowEventArgs e)
        {
            if (RuleGrowTriggered != null)
                RuleGrowTriggered(this, e);
        }

        /// <summary>
        /// Captured in the constructor straight after InitializeComponent, so they hold the
        /// designer sizes.
        /// </summary>
        private Size _originalPanelSize;
        private Size _thisPanelSize;

        /// <summary>
        /// The -1 starting values make the first Update differ from the cache, so a first call with
        /// all zeros is not skipped by the early return.
        /// </summary>
        private int _StdRed = -1;
        private int _StdAmber = -1;
        private int _StdGreen = -1;

        private int _CustRed = -1;
        private int _CustAmber = -1;
        private int _CustGreen = -1;

        private int _Total = -1;

        private static Color redColor = Color.FromArgb(0xff, Color.FromArgb(0xff, 0x68, 0x68));
        private static Color amberColor = Color.FromArgb(0xff, Color.FromArgb(0xff, 0xc3, 0x02));
        private static Color greenColor = Color.FromArgb(0xff, Color.FromArgb(0x88, 0xd3, 0x5f));
        private static Color unknownColor = Color.FromArgb(0xff, Color.FromArgb(0xd5, 0xd5, 0xd5));

        public RuleModuleInfoPanel()
        {
            InitializeComponent();
            _originalPanelSize = pnlModuleInfoReportSummary.Size;
            _thisPanelSize = this.Size;

            // The report link stays hidden until other code shows it, and the designer's header
            // icon is replaced with the module image.
            this.lnkLblReport.Visible = false;

            this.lnkModuleInfoSummaryHeader.Image = Images.module_vista;
        }

        public Image RuleModuleImage
        {
            get { return lnkModuleInfoSummaryHeader.Image; }
            set { lnkModuleInfoSummaryHeader.Image = value; }
        }

        public string RuleModuleName
        {
            get { return lnkModuleInfoSummaryHeader.Text; }
            set { lnkModuleInfoSummaryHeader.Text = value; }
        }

        /// <summary>
        /// Draws the divider in a blue-grey pen; the divider is 1 pixel tall, so the rectangle
        /// collapses to a single horizontal line.
        /// </summary>
        private void borderPanel_Paint(object sender, PaintEventArgs e)
        {
            Panel panel = sender as Panel;

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Brush b = new SolidBrush(Color.FromArgb(131, 165, 187));
            Pen p = new Pen(b);

            e.Graphics.DrawRectangle(p, new Rectangle(0, 0, panel.Width - 1, panel.Height - 1));
            e.Graphics.DrawLine(p, 0, 0, panel.Width - 1, 0);
            p.Dispose();
        }

        /// <summary>
        /// Integer division truncates, so Percent(1, 3) gives 33. A total of zero or less gives 0
        /// instead of dividing by zero.
        /// </summary>
        private int Percent(int numerator, int denominator)
        {
            if (denominator > 0)
                return (numerator * 100) / denominator;
            else
                return 0;
        }

        /// <summary>
        /// The early return compares only the seven counts, so a call that changes only customised
        /// leaves the column visibility and chart widths as they were.
        /// </summary>
        public void Update(int standard_red, int standard_amber, int standard_green, int customised_red, int customised_amber, int customised_green, int total, bool customised)
        {
            if (standard_red == StdRed && standard_amber == StdAmber && standard_green == StdGreen &&
                customised_red == CustRed && customised_amber == CustAmber && customised_green == CustGreen &&
                total == _Total)
            {
                return;
            }

            _StdRed = standard_red;
            _StdAmber = standard_amber;
            _StdGreen = standard_green;

            _CustRed = customised_red;
            _CustAmber = customised_amber;
            _CustGreen = customised_green;

            _Total = total;

            lblStdRedApps.Text = StdRed.ToString();
            lblStdAmberApps.Text = StdAmber.ToString();
            lblStdGreenApps.Text = StdGreen.ToString();
            // Unknown is the total minus the other three; with total 10, red 2, amber 3 and green
            // 4, it shows 1 and 10%.
            lblStdUnknownApps.Text = StdUnknown.ToString();

            lblStdRedPercent.Text = string.Format("{0}%", Percent(StdRed, Total));
            lblStdAmberPercent.Text = string.Format("{0}%", Percent(StdAmber, Total));
            lblStdGreenPercent.Text = string.Format("{0}%", Percent(StdGreen, Total));
            lblStdUnknownPercent.Text = string.Format("{0}%", Percent(StdUnknown, Total));

            lblCustRedApps.Text = CustRed.ToString();
            lblCustAmberApps.Text = CustAmber.ToString();
            lblCustGreenApps.Text = CustGreen.ToString();
            lblCustUnknownApps.Text = CustUnknown.ToString();

            lblCustRedPercent.Text = string.Format("{0}%", Percent(CustRed, Total));
            lblCustAmberPercent.Text = string.Format("{0}%", Percent(CustAmber, Total));
            lblCustGreenPercent.Text = string.Format("{0}%", Percent(CustGreen, Total));
            lblCustUnknownPercent.Text = string.Format("{0}%", Percent(CustUnknown, Total));

            // Width is set before the chart is built because its Size is passed in: 88 shares the
            // row with the customised chart, and 176 takes the space when that chart is hidden.
            chartStdPnl.Width = customised ? 88 : 176;
            chartStdPnl.Image = ChartFacade.GetModuleRagByAppSizedChart(StdRed, StdAmber, StdGreen, StdUnknown, chartStdPnl.Size, false);
            // When not customised, the customised chart keeps its previous image but is hidden
            // below.
            if (customised)
            {
                chartCustPnl.Image = ChartFacade.GetModuleRagByAppSizedChart(CustRed, CustAmber, CustGreen, CustUnknown, chartCustPnl.Size, false);
            }

            lblCustRedApps.Visible =
                lblCustAmberApps.Visible =
                lblCustGreenApps.Visible =
                lblCustUnknownApps.Visible = customised;

            lblCustRedPercent.Visible =
                lblCustAmberPercent.Visible =
                lblCustGreenPercent.Visible =
                lblCustUnknownPercent.Visible = customised;

            lblCustomised.Visible =
                chartCustPnl.Visible = customised;
        }

        public int StdRed { get { return _StdRed; } }
        public int StdAmber { get { return _StdAmber; } }
        public int StdGreen { get { return _StdGreen; } }
        public int StdUnknown { get { return _Total - (_StdRed + _StdAmber + _StdGreen); } }

        public int CustRed { get { return _CustRed; } }
        public int CustAmber { get { return _CustAmber; } }
        public int CustGreen { get { return _CustGreen; } }
        public int CustUnknown { get { return _Total - (_CustRed + _CustAmber + _CustGreen); } }

        public int Total { get { return _Total; } }

        /// <summary>
        /// Starts true because the summary panel is visible after construction.
        /// </summary>
        private bool unrolled = true;

        /// <summary>
        /// Method that rolls the panel up or down from the button
        /// </summary>
        private void btnGrowModuleInfoSummary_Click(object sender, System.EventArgs e)
        {
            HeightChangeArgs args = new HeightChangeArgs();
            // YLocal is the control's top before it is resized.
            args.YLocal = this.Location.Y;

            if (unrolled)
            {
                // Collapsing removes the full summary panel height, 158 from the designer, and
                // switches to image 1, the down arrow.
                args.HeightDelta = -pnlModuleInfoReportSummary.Height;
                btnGrowModuleInfoSummary.Image = imageList1.Images[1];
            }
            else
            {
                args.HeightDelta = pnlModuleInfoReportSummary.Height;
                btnGrowModuleInfoSummary.Image = imageList1.Images[0];
            }

            unrolled = !unrolled;

            // For example, a 193-high control becomes 35 when collapsed and returns to 193 when
            // restored.
            this.Size = new Size(this.Size.Width, this.Size.Height + args.HeightDelta);
            pnlModuleInfoReportSummary.Visible = unrolled;

            // HeightChange carries the delta and old top so listeners can move the controls
            // beneath; it fires before RuleGrowTriggered.
            if (HeightChange != null)
                HeightChange(this, args);

            this.OnRuleGrowTriggered(new GrowEventArgs(0));
        }

        public event EventHandler<HeightChangeArgs> HeightChange;

        /// <summary>
        /// HeightDelta is negative when collapsing and positive when expanding.
        /// </summary>
        public class HeightChangeArgs : EventArgs
        {
            public int HeightDelta;
            public int YLocal;
        }
    }
}
