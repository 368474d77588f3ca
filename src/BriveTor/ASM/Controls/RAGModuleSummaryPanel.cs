/*
 * Shows a red/amber/green summary for one module as a grid of counts and percentages beside a
 * chart image, and holds the counts behind it. RefreshCellValues is the main path: it tallies an
 * array of ReportAppRAGS through GetReportRAGCount, which maps each raw value with
 * HomogeniseJournalRags, stores the counts in the public properties and through Update, then
 * writes the customised counts and their share of the total into the labels. ModuleInfo must be
 * set before that call, because its module identifier is copied into the shared user profile
 * session. RefreshFromClone copies only label text from another panel, and cell borders come from
 * the table's CellPaint handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using BriveTor.ASM.Common.WebServices;
using System.Reflection;
using BriveTor.ASM.Profiles;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Controls {
	public class RAGModuleSummaryPanel: System.Windows.Forms.UserControl
	{
		public RAGModuleSummaryPanel()
		{
			//This call is required by the Windows Form Designer.
			this.InitializeComponent();
		}

		#region "Class Properties:Public:Traffic light image of chart"
		/// <summary>
		/// The image of the traffic light chart
		/// </summary>
		public Image  ChartImage
		{
			// The chart is held as the picture box's BackgroundImage, which the designer sets to a
			// default chart image.
			get { return this.borderPictureBox1.BackgroundImage; }
			set { this.borderPictureBox1.BackgroundImage = value; }
		}
		/// <summary>
		/// The image of the traffic light chart
		/// </summary>
		public Size ChartImageSize
		{
			get { return this.borderPictureBox1.Size; }
			set { this.borderPictureBox1.Size = value; }
		}
		/// <summary>
		/// controls the visibility of the Undefined traffic light
		/// </summary>
		public bool UndefinedVisible
		{
			// The getter reports only the link label, while the setter also shows or hides that
			// row's count and percent labels, so the three stay in step only when set through
			// here.
			get { return this.linkLabel1.Visible; }
			set {   this.linkLabel1.Visible = value; 
					this.x4y2.Visible = value;
					this.x4y3.Visible = value; } 
		}
		#endregion


		#region "Class Properties:Public Red, Amber & Green Cells"
		/// <summary>
		/// These string properties read and write label text directly and leave the integer count
		/// fields alone, so values set here can differ from StandardRed and the rest until
		/// RefreshCellValues rewrites the labels.
		/// </summary>
		public string RedAppCount
		{
			get { return this.x1y2.Text; }
			set { this.x1y2.Text = value; }
		}
		public string AmberAppCount
		{
			get { return this.x2y2.Text; }
			set { this.x2y2.Text = value; }
		}
		public string GreenAppCount
		{
			get { return this.x3y2.Text; }
			set { this.x3y2.Text = value; }
		}
		public string RedAppPercent
		{
			get { return this.x1y3.Text; }
			set { this.x1y3.Text = value; }
		}
		public string AmberAppPercent
		{
			get { return this.x2y3.Text; }
			set { this.x2y3.Text = value; }
		}
		public string GreenAppPercent
		{
			get { return this.x3y3.Text; }
			set { this.x3y3.Text = value; }
		}
		public string TotalAppCount
		{
			get { return this.lblTotal.Text; }
			set { this.lblTotal.Text = value; }
		}

		private string _group_identifier;
		/// <summary>
		/// The group identifier for an Inventory Module based report.
		/// </summary>
		public String GroupIdentifier
		{
			get { return _group_identifier; }
			set { _group_identifier = value; }
		}

        #endregion
        public string Title {
            get { return label5.Text; }
            set { label5.Text = value; }
        }
		public string ChartTitle
		{
			get { return label4.Text; }
			set { label4.Text = value; }
		}

        private ModuleInfoPanel.RuleModuleRagInfo _module_info;
		internal ModuleInfoPanel.RuleModuleRagInfo ModuleInfo { get { return _module_info; } set { _module_info = value; } }

		#region "Class Properties: RAG Count Information"
		/// <summary>
		/// RefreshCellValues sets these from GetReportRAGCount; they are plain storage, and
		/// changing them redraws no label.
		/// </summary>
		int _StandardGreen;
		public int StandardGreen { get { return _StandardGreen; } set { _StandardGreen = value; } }
		int _StandardAmber;
		public int StandardAmber { get { return _StandardAmber; } set { _StandardAmber = value; } }
		int _StandardRed;
		public int StandardRed { get { return _StandardRed; } set { _StandardRed = value; } }
		int _CustomisedGreen;
		public int CustomisedGreen { get { return _CustomisedGreen; } set { _CustomisedGreen = value; } }
		int _CustomisedAmber;
		public int CustomisedAmber { get { return _CustomisedAmber; } set { _CustomisedAmber = value; } }
		int _CustomisedRed;
		public int CustomisedRed { get { return _CustomisedRed; } set { _CustomisedRed = value; } }
		int _Total;
		public int Total { get { return _Total; } set { _Total = value; } }
		int _CustomisedTotal;
		public int CustomisedTotal { get { return _CustomisedTotal; } set { _CustomisedTotal = value; } }
		#endregion

		#region "Class Properties: The Static Members that Control the Appearance"
		/// <summary>
		/// Starting at -1 means the first Update with real counts (zero or more) never matches the
		/// stored values, so it always stores them.
		/// </summary>
		int _StdRed = -1;
		int _StdAmber = -1;
		int _StdGreen = -1;

		int _CustRed = -1;
		int _CustAmber = -1;
		int _CustGreen = -1;

		public int StdRed { get { return _StdRed; } }
		public int StdAmber { get { return _StdAmber; } }
		public int StdGreen { get { return _StdGreen; } }
		/// <summary>
		/// Counts left after the three colours, e.g. total 10 with 2 red, 3 amber and 4 green gives
		/// 1; while the -1 defaults are still in place it is Total + 3.
		/// </summary>
		public int StdUnknown { get { return _Total - (_StdRed + _StdAmber + _StdGreen); } }

		public int CustRed { get { return _CustRed; } }
		public int CustAmber { get { return _CustAmber; } }
		public int CustGreen { get { return _CustGreen; } }
		public int CustUnknown { get { return _Total - (_CustRed + _CustAmber + _CustGreen); } }

		public string StandardREDPercent { get { return this.x1y3.Text; } }
		public string StandardAmberPercent { get { return this.x2y3.Text; } }
		public string StandardGreenPercent { get { return this.x3y3.Text; } }
		public string StandardUndefPercent { get { return this.x4y3.Text; } }

		/// <summary>
		/// Returns 0 for a zero or negative denominator, so an empty module shows 0.0% instead of
		/// throwing; e.g. 3 of 8 gives 37.5.
		/// </summary>
		private decimal Percent(decimal numerator, decimal denominator)
		{
			if (denominator > 0)
			{ return numerator * 100 / denominator; }
			else
			{ return 0; }
		}
		#endregion 

		#region "Class Methods: Updating Appearance"
		public void Update(int standard_red, int standard_amber, int standard_green, int customised_red, int customised_amber, int customised_green, int total, bool customised)
		{
			// Do nothing if noting has clearly changed
			if ((standard_red == this.StdRed) && (standard_amber == this.StdAmber) && (standard_green == this.StdGreen)
				&& (customised_red == this.CustRed) && (customised_amber == this.CustAmber) && (customised_green == this.CustGreen)
				&& (total == this._Total)) 
			{ return; }
			
			_StdRed = standard_red;
			_StdAmber = standard_amber;
			_StdGreen = standard_green;

			_CustRed = customised_red;
			_CustAmber = customised_amber;
			_CustGreen = customised_green;

			_Total = total;
		}

		/// <summary>
		/// Calculate the count of each type of RAG within the current module.
		/// </summary>
		/// <param name="standard_green"></param>
		/// <param name="standard_amber"></param>
		/// <param name="standard_red"></param>
		/// <param name="customised_green"></param>
		/// <param name="customised_amber"></param>
		/// <param name="customised_red"></param>
		/// <param name="total"></param>
		static void GetReportRAGCount(
            ReportAppRAGS[] moduleRags,
			out int standard_green, out int standard_amber, out int standard_red, 
			out int customised_green, out int customised_amber, out int customised_red, 
			out int total
			)
		{

			// Every key is set to 0 first because ++ on a missing Dictionary key throws;
			// HomogeniseJournalRags returns only these four values, so every lookup finds its key.
			Dictionary<rag_enum , int> standard_counts = new Dictionary<rag_enum , int>();
			Dictionary<rag_enum , int> customised_counts = new Dictionary<rag_enum , int>();

			standard_counts[rag_enum.unknown] = standard_counts[rag_enum.green] = standard_counts[rag_enum.amber] = standard_counts[rag_enum.red] = 0;
			customised_counts[rag_enum.unknown] = customised_counts[rag_enum.green] = customised_counts[rag_enum.amber] = customised_counts[rag_enum.red] = 0;

			foreach (ReportAppRAGS r in moduleRags)
			{
				// A journal value wins over the per-record values and counts the same in both
				// tallies, e.g. journal 4700 adds one green to each.
				if (r.journal_rag.HasValue)
				{
					standard_counts[HomogeniseJournalRags(r.journal_rag.Value)]++;
					customised_counts[HomogeniseJournalRags(r.journal_rag.Value)]++;
				}
				else if (r.standard != 99)
				{
					// Without a journal value, records whose standard is 99 are skipped here but
					// still count in total, so they end up in the undefined remainder on screen.
					standard_counts[HomogeniseJournalRags(r.standard)]++;
					customised_counts[HomogeniseJournalRags(r.customised)]++;
				}
			}

			standard_green = standard_counts[rag_enum.green];
			standard_amber = standard_counts[rag_enum.amber];
			standard_red = standard_counts[rag_enum.red];
			customised_green = customised_counts[rag_enum.green];
			customised_amber = customised_counts[rag_enum.amber];
			customised_red = customised_counts[rag_enum.red];
			// total is the record count, not the sum of the buckets, so unknown and skipped
			// records make up the gap.
			total = moduleRags.Length;
		}


        /// <summary>
        /// Green, amber and red equal the raw 0, 5 and 10 that HomogeniseJournalRags maps to them,
        /// so RefreshCellValues can compare raw values with these casts.
        /// </summary>
        public enum rag_enum
        {
            unknown = -1,
            green = 0,
            amber = 5,
            red = 10
        }

        /// <summary>
        /// Converts a journal rag into (rag_Enum.green | rag_Enum.red | rag_Enum.amber | rag_enum.unkown)
        /// </summary>
        /// <param name="journal_rag"></param>
        /// <returns></returns>
        public static rag_enum HomogeniseJournalRags(int journal_rag)
        {
            if (journal_rag < 0)
                return rag_enum.unknown;
            // Listed values are matched first and anything else falls to the ranges below, e.g.
            // 600 is unknown by its case while 700 is green by range.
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
                    return rag_enum.green;
                case 5:
                case 40:
                case 5000:
                case 5200:
                case 10600:
                case 10800:
                case 16200:
                case 16400:
                    return rag_enum.amber;
                case 10:
                case 30:
                case 5400:
                case 5600:
                case 11000:
                case 11200:
                case 16600:
                case 16800:
                    return rag_enum.red;
                case 600:
                case 800:
                case 6200:
                case 6400:
                case 11800:
                case 12000:
                    return rag_enum.unknown;
            }

            // Unlisted values split by range: below 5800 green, 5800 to 11399 amber, 11400 and up
            // red; e.g. 7000 gives amber and 20000 gives red.
            if (journal_rag < 5800)
                return rag_enum.green;
            if (journal_rag < 11400)
                return rag_enum.amber;
            return rag_enum.red;
        }

		/// <summary>
		/// Copies only the nine data labels; titles, chart, count properties and module info keep
		/// this panel's values.
		/// </summary>
		public void RefreshFromClone(RAGModuleSummaryPanel clone)
		{
			this.lblTotal.Text = clone.lblTotal.Text;
			this.x1y2.Text = clone.x1y2.Text;
			this.x2y2.Text = clone.x2y2.Text;
			this.x3y2.Text = clone.x3y2.Text;
			this.x4y2.Text = clone.x4y2.Text;
			this.x1y3.Text = clone.x1y3.Text;
			this.x2y3.Text = clone.x2y3.Text;
			this.x3y3.Text = clone.x3y3.Text;
			this.x4y3.Text = clone.x4y3.Text;
		}


        public void RefreshCellValues(ReportAppRAGS[] rags)
        {
            int standard_green = Enumerable.Count(rags, r => r.standard == (int)rag_enum.green);
            int standard_amber = Enumerable.Count(rags, r => r.standard == (int)rag_enum.amber);
            int standard_red = Enumerable.Count(rags, r => r.standard == (int)rag_enum.red);

            int customised_green = Enumerable.Count(rags, r => r.customised == (int)rag_enum.green);
            int customised_amber = Enumerable.Count(rags, r => r.customised == (int)rag_enum.amber);
            int customised_red = Enumerable.Count(rags, r => r.customised == (int)rag_enum.red);

            int total = Enumerable.Count(rags);

            // GetReportRAGCount assigns every out argument, so the values used from here on are
            // its tallies.
            RAGModuleSummaryPanel.GetReportRAGCount(rags,
            out standard_green,
            out standard_amber,
            out standard_red,
            out customised_green,
            out customised_amber,
            out customised_red,
            out total);

            // ModuleInfo must be set before this call or this line throws a
            // NullReferenceException; it also changes session state shared through
            // UserProfile.Instance.
            UserProfile.Instance.SessionData.CurrentReportIdentifier = this._module_info.Module.Identifier;

            Total = total;
			bool odd = true;
			//update the fields
			Total = total;
			StandardGreen = standard_green;
			StandardAmber = standard_amber;
			StandardRed = standard_red;
			CustomisedGreen = customised_green;
			CustomisedAmber = customised_amber;
			CustomisedRed = customised_red;
			this.Update(standard_red, standard_amber, standard_green, customised_red, customised_amber, customised_green, total, odd);

			// The count column shows customised counts and the undefined row shows the remainder:
			// total 8 with 2 red, 1 amber and 4 green shows 1.
			x1y2.Text = CustomisedRed.ToString();
			x2y2.Text = CustomisedAmber.ToString();
			x3y2.Text = CustomisedGreen.ToString();
			x4y2.Text = (Total - CustomisedRed - CustomisedAmber - CustomisedGreen).ToString();
			// Each percent is rounded to one decimal: 1 of 3 gives 33.3%, and a total of 0 gives
			// 0.0% through Percent.
			x1y3.Text = Percent((decimal)CustomisedRed, (decimal)Total).ToString("0.0") + "%";
			x2y3.Text = Percent((decimal)CustomisedAmber, (decimal)Total).ToString("0.0") + "%";
			x3y3.Text = Percent((decimal)CustomisedGreen, (decimal)Total).ToString("0.0") + "%";
			x4y3.Text = Percent((decimal)(Total - CustomisedRed - CustomisedAmber - CustomisedGreen), (decimal)Total).ToString("0.0") + "%";
			lblTotal.Text = Total.ToString();
		}
		#endregion

		#region "Class Methods:Draw Cells and Add Colours to Cells"
        public void SetCellBackgrounds()
        {
        }
		#endregion  

		private void DrawCellBorders(System.Windows.Forms.TableLayoutCellPaintEventArgs e)
		{
			System.Drawing.Rectangle borderRectangle = e.CellBounds;

			// A width of 0 draws a one-pixel line at any scale; neighbouring cells draw over each
			// other's shared edges.
			using (Pen borderPen = new Pen(System.Drawing.Color.FromArgb(204, 204, 204),0))
			{
				borderPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
				borderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;

				// DrawRectangle covers width + 1 by height + 1 pixels, so the last row and column
				// lose one pixel to keep their outer edges inside the table.
				if (e.Row == this.tlpData.RowCount-1) { borderRectangle.Height -= 1; } 
				if (e.Column == this.tlpData.ColumnCount-1) { borderRectangle.Width -= 1; } 

				e.Graphics.DrawRectangle(borderPen, borderRectangle); 
			}
		}


		/// <summary>
		/// InitializeComponent wires this to tlpData.CellPaint, so it runs for every cell each time
		/// the table repaints.
		/// </summary>
		private void tlpData_CellPaint(object sender, System.Windows.Forms.TableLayoutCellPaintEventArgs e)
		{ DrawCellBorders(e); }


		public class HeightChangeArgs : System.EventArgs
		{ 
			public int HeightDelta; 
			public int YLocal; 
		}

		#region "RAGModuleSummaryPanel Designer generated code"

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if (components != null) 
				{ components.Dispose(); }
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region "Windows.Forms Member Declarations"
		/// <summary>
		/// The table puts link labels in column 0, counts in column 1 and percents in column 2 for
		/// rows 2 to 5 (red, amber, green, undefined), the total in row 6 and the chart in column
		/// 3.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel tlpData;
		public System.Windows.Forms.Label x1y2;
		public System.Windows.Forms.Label x2y2;
		public System.Windows.Forms.Label x3y2;
		public System.Windows.Forms.Label x4y3;
		public System.Windows.Forms.Label x1y3;
		public System.Windows.Forms.Label x2y3;
		public System.Windows.Forms.Label x3y3;
		public System.Windows.Forms.Label lblTotal;
		public System.Windows.Forms.Label x4y2;
		public System.Windows.Forms.LinkLabel lnkModuleInfoSummaryGreen;
		public System.Windows.Forms.LinkLabel lnkModuleInfoSummaryAmber;
		public System.Windows.Forms.LinkLabel lnkModuleInfoSummaryRed;
		public System.Windows.Forms.LinkLabel linkLabel1;
		public System.Windows.Forms.Label label4;
		public System.Windows.Forms.Label label3;
		public System.Windows.Forms.Label label1;
		public System.Windows.Forms.Label label2;
		/// <summary>
		/// label5 spans all four columns of row 0 and holds the Title text, while label4 above the
		/// chart holds ChartTitle.
		/// </summary>
		private System.Windows.Forms.Label label5;
		private PictureBox borderPictureBox1;
		#endregion

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RAGModuleSummaryPanel));
            this.tlpData = new System.Windows.Forms.TableLayoutPanel();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.borderPictureBox1 = new System.Windows.Forms.PictureBox();
            this.lnkModuleInfoSummaryRed = new System.Windows.Forms.LinkLabel();
            this.x1y2 = new System.Windows.Forms.Label();
            this.x2y2 = new System.Windows.Forms.Label();
            this.x3y2 = new System.Windows.Forms.Label();
            this.lnkModuleInfoSummaryAmber = new System.Windows.Forms.LinkLabel();
            this.x4y2 = new System.Windows.Forms.Label();
            this.lnkModuleInfoSummaryGreen = new System.Windows.Forms.LinkLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lblTotal = new System.Windows.Forms.Label();
            this.x2y3 = new System.Windows.Forms.Label();
            this.x4y3 = new System.Windows.Forms.Label();
            this.x3y3 = new System.Windows.Forms.Label();
            this.x1y3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tlpData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.borderPictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpData
            // 
            resources.ApplyResources(this.tlpData, "tlpData");
            this.tlpData.BackColor = System.Drawing.Color.White;
            this.tlpData.Controls.Add(this.label5, 0, 0);
            this.tlpData.Controls.Add(this.label3, 2, 1);
            this.tlpData.Controls.Add(this.label2, 1, 1);
            this.tlpData.Controls.Add(this.label1, 0, 1);
            this.tlpData.Controls.Add(this.borderPictureBox1, 3, 2);
            this.tlpData.Controls.Add(this.lnkModuleInfoSummaryRed, 0, 2);
            this.tlpData.Controls.Add(this.x1y2, 1, 2);
            this.tlpData.Controls.Add(this.x2y2, 1, 3);
            this.tlpData.Controls.Add(this.x3y2, 1, 4);
            this.tlpData.Controls.Add(this.lnkModuleInfoSummaryAmber, 0, 3);
            this.tlpData.Controls.Add(this.x4y2, 1, 5);
            this.tlpData.Controls.Add(this.lnkModuleInfoSummaryGreen, 0, 4);
            this.tlpData.Controls.Add(this.linkLabel1, 0, 5);
            this.tlpData.Controls.Add(this.lblTotal, 1, 6);
            this.tlpData.Controls.Add(this.x2y3, 2, 3);
            this.tlpData.Controls.Add(this.x4y3, 2, 5);
            this.tlpData.Controls.Add(this.x3y3, 2, 4);
            this.tlpData.Controls.Add(this.x1y3, 2, 2);
            this.tlpData.Controls.Add(this.label4, 3, 1);
            this.tlpData.ForeColor = System.Drawing.SystemColors.ControlText;
            this.tlpData.Name = "tlpData";
            this.tlpData.CellPaint += new System.Windows.Forms.TableLayoutCellPaintEventHandler(this.tlpData_CellPaint);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.White;
            this.tlpData.SetColumnSpan(this.label5, 4);
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // borderPictureBox1
            // 
            resources.ApplyResources(this.borderPictureBox1, "borderPictureBox1");
            this.borderPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.borderPictureBox1.BackgroundImage = global::BriveTor.ASM.Images.chart;
            this.borderPictureBox1.Name = "borderPictureBox1";
            this.tlpData.SetRowSpan(this.borderPictureBox1, 4);
            this.borderPictureBox1.TabStop = false;
            // 
            // lnkModuleInfoSummaryRed
            // 
            resources.ApplyResources(this.lnkModuleInfoSummaryRed, "lnkModuleInfoSummaryRed");
            this.lnkModuleInfoSummaryRed.Image = global::BriveTor.ASM.Images.rag_10;
            this.lnkModuleInfoSummaryRed.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryRed.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryRed.Name = "lnkModuleInfoSummaryRed";
            // 
            // x1y2
            // 
            resources.ApplyResources(this.x1y2, "x1y2");
            this.x1y2.Name = "x1y2";
            // 
            // x2y2
            // 
            resources.ApplyResources(this.x2y2, "x2y2");
            this.x2y2.Name = "x2y2";
            // 
            // x3y2
            // 
            resources.ApplyResources(this.x3y2, "x3y2");
            this.x3y2.Name = "x3y2";
            // 
            // lnkModuleInfoSummaryAmber
            // 
            resources.ApplyResources(this.lnkModuleInfoSummaryAmber, "lnkModuleInfoSummaryAmber");
            this.lnkModuleInfoSummaryAmber.Image = global::BriveTor.ASM.Images.rag_5;
            this.lnkModuleInfoSummaryAmber.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryAmber.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryAmber.Name = "lnkModuleInfoSummaryAmber";
            // 
            // x4y2
            // 
            resources.ApplyResources(this.x4y2, "x4y2");
            this.x4y2.Name = "x4y2";
            // 
            // lnkModuleInfoSummaryGreen
            // 
            resources.ApplyResources(this.lnkModuleInfoSummaryGreen, "lnkModuleInfoSummaryGreen");
            this.lnkModuleInfoSummaryGreen.Image = global::BriveTor.ASM.Images.rag_0;
            this.lnkModuleInfoSummaryGreen.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lnkModuleInfoSummaryGreen.LinkColor = System.Drawing.Color.Black;
            this.lnkModuleInfoSummaryGreen.Name = "lnkModuleInfoSummaryGreen";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Image = global::BriveTor.ASM.Images.rag_99;
            this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel1.LinkColor = System.Drawing.Color.Black;
            this.linkLabel1.Name = "linkLabel1";
            // 
            // lblTotal
            // 
            resources.ApplyResources(this.lblTotal, "lblTotal");
            this.lblTotal.Name = "lblTotal";
            // 
            // x2y3
            // 
            resources.ApplyResources(this.x2y3, "x2y3");
            this.x2y3.Name = "x2y3";
            // 
            // x4y3
            // 
            resources.ApplyResources(this.x4y3, "x4y3");
            this.x4y3.Name = "x4y3";
            // 
            // x3y3
            // 
            resources.ApplyResources(this.x3y3, "x3y3");
            this.x3y3.Name = "x3y3";
            // 
            // x1y3
            // 
            resources.ApplyResources(this.x1y3, "x1y3");
            this.x1y3.Name = "x1y3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Name = "label4";
            // 
            // RAGModuleSummaryPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tlpData);
            this.Name = "RAGModuleSummaryPanel";
            this.tlpData.ResumeLayout(false);
            this.tlpData.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.borderPictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
