using System.Drawing;
using System.Windows.Forms;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Controls
{
	/// <summary>
	/// The effort calculator's project summary: the report (module), the application groups, how many
	/// applications are selected and the size of the whole portfolio.
	/// </summary>
	public class ProjectRemediationSummary : UserControl
	{
		public Label lblReportHeader;
		public Label lblReport;
		public Label lblGroupHeader;
		public Label lblGroup;
		public Label lblAppCountHeader;
		public Label lblAppCount;
		public Label lblPortfolioSizeHeader;
		public Label lblPortfolioSize;

		public ProjectRemediationSummary()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Shows what another summary shows.
		/// </summary>
		public void RefreshFromClone(ProjectRemediationSummary source)
		{
			// Copies the four value texts and the group header's visibility. The other headers
			// keep their fixed text and visibility.
			this.lblReport.Text = source.lblReport.Text;
			this.lblGroup.Text = source.lblGroup.Text;
			this.lblGroupHeader.Visible = source.lblGroupHeader.Visible;
			this.lblAppCount.Text = source.lblAppCount.Text;
			this.lblPortfolioSize.Text = source.lblPortfolioSize.Text;
		}

		/// <summary>
		/// Adds an auto-sized label to parent and returns it. A bold label gets a new font built
		/// from the label's current one.
		/// </summary>
		private static Label AddLabel(Control parent, string name, string text, int x, int y, bool bold)
		{
			Label label = new Label();
			label.AutoSize = true;
			label.Location = new Point(x, y);
			label.Name = name;
			label.Text = text;
			if (bold)
			{
				label.Font = new Font(label.Font, System.Drawing.FontStyle.Bold);
			}
			parent.Controls.Add(label);
			return label;
		}

		/// <summary>
		/// Rows sit 22 pixels apart (y = 6, 28, 50, 72), with headers at x = 3 and values at x =
		/// 140. The 96-pixel height leaves a small margin below the last row.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.lblReportHeader = AddLabel(this, "lblReportHeader", "Report:", 3, 6, true);
			this.lblReport = AddLabel(this, "lblReport", string.Empty, 140, 6, false);
			this.lblGroupHeader = AddLabel(this, "lblGroupHeader", "Application groups:", 3, 28, true);
			this.lblGroup = AddLabel(this, "lblGroup", string.Empty, 140, 28, false);
			this.lblAppCountHeader = AddLabel(this, "lblAppCountHeader", "Selected applications:", 3, 50, true);
			this.lblAppCount = AddLabel(this, "lblAppCount", string.Empty, 140, 50, false);
			this.lblPortfolioSizeHeader = AddLabel(this, "lblPortfolioSizeHeader", "Portfolio size:", 3, 72, true);
			this.lblPortfolioSize = AddLabel(this, "lblPortfolioSize", string.Empty, 140, 72, false);
			this.BackColor = Color.White;
			this.Name = "ProjectRemediationSummary";
			this.Size = new Size(400, 96);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
