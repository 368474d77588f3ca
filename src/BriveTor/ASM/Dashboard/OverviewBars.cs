using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Dashboard
{
	/// <summary>
	/// Module license summary: for each licensed module, a bar of the applications used of its licence.
	/// </summary>
	public class OverviewBars : BaseDashboardControl
	{
		/// <summary>
		/// Starts empty so ThingsDone draws no rows if it runs before any successful read.
		/// </summary>
		private LicenseEntitlement[] _entitlements = new LicenseEntitlement[0];

		public OverviewBars()
		{
			InitializeComponent();
		}

		public override void DoThings()
		{
			_entitlements = LicensingFacade.AllEntitlements() ?? new LicenseEntitlement[0];
		}

		public override void ThingsDone()
		{
			tlpBars.SuspendLayout();
			tlpBars.Controls.Clear();
			// One row per entitlement; each row takes three controls in column order: module, bar,
			// "used / limit".
			tlpBars.RowCount = _entitlements.Length;
			foreach (LicenseEntitlement entitlement in _entitlements)
			{
				// Maximum is kept at least 1, so a limit of 0 still gives a valid bar.
				ProgressBar bar = new ProgressBar { Dock = DockStyle.Fill, Maximum = Math.Max(entitlement.UsageLimit, 1) };
				// ProgressBar.Value throws outside 0..Maximum, so usage is clamped: 12 used of a
				// limit of 10 shows a full bar while the label still reads "12 / 10".
				bar.Value = Math.Min(Math.Max(entitlement.CurrentUsage, 0), bar.Maximum);
				tlpBars.Controls.Add(new Label { Text = entitlement.Module, AutoSize = true, Anchor = AnchorStyles.Left });
				tlpBars.Controls.Add(bar);
				tlpBars.Controls.Add(new Label { Text = entitlement.CurrentUsage + " / " + entitlement.UsageLimit, AutoSize = true, Anchor = AnchorStyles.Left });
			}
			tlpBars.ResumeLayout();
		}

		#region Component Designer generated code

		private TableLayoutPanel tlpBars;

		private void InitializeComponent()
		{
			this.tlpBars = new TableLayoutPanel();
			this.pContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// tlpBars
			// 
			this.tlpBars.AutoScroll = true;
			this.tlpBars.ColumnCount = 3;
			this.tlpBars.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
			this.tlpBars.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
			this.tlpBars.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
			this.tlpBars.Dock = DockStyle.Fill;
			this.tlpBars.Name = "tlpBars";
			// 
			// pContent
			// 
			this.pContent.Controls.Add(this.tlpBars);
			// 
			// OverviewBars
			// 
			this.Name = "OverviewBars";
			this.pContent.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
