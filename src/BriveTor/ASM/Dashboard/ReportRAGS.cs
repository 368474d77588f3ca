using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Dashboard
{
	/// <summary>
	/// Report summary: for each licensed module, how many of the applications its reports rate red, amber
	/// and green, and how many it hasn't analysed.
	/// </summary>
	public class ReportRAGS : BaseDashboardControl
	{
		/// <summary>
		/// The RAG values of the report (the server's scale), and the one of an application not analysed
		/// </summary>
		public const int Green = 0, Amber = 5, Red = 10, NotAnalysed = 99;

		/// <summary>
		/// Built by DoThings and shown by ThingsDone; cleared on each read so rows never pile up
		/// over refreshes.
		/// </summary>
		private readonly List<ListViewItem> _rows = new List<ListViewItem>();

		public ReportRAGS()
		{
			InitializeComponent();
		}

		public override void DoThings()
		{
			bool upToDate = true;
			int[] applicationIds = ApplicationFacade.GetAllApplications("", ref upToDate).Select(application => application.Id).ToArray();
			_rows.Clear();
			foreach (RuleModule module in ModuleFacade.GetLicensedActiveModules(true))
			{
				bool customised;
				// A null result gives this module all-zero counts.
				ApplicationReportRAGS rags = ReportFacade.GetAllRAGforApps(null, applicationIds, module.Id, out customised, BaseFacade.OptionsEnum.WithoutGui);
				Dictionary<int, int> counts = CountRags(rags != null ? rags.app_rags : null);
				_rows.Add(new ListViewItem(new[] { module.ProductName, counts[Red].ToString(), counts[Amber].ToString(),
					counts[Green].ToString(), counts[NotAnalysed].ToString() }));
			}
		}

		public override void ThingsDone()
		{
			lvModules.Items.Clear();
			lvModules.Items.AddRange(_rows.ToArray());
		}

		/// <summary>
		/// Counts the applications of each RAG of the report (the customised one, which the user's
		/// customisation of the rules gives); those not analysed, or of no RAG, count as NotAnalysed.
		/// </summary>
		public static Dictionary<int, int> CountRags(IEnumerable<ReportAppRAGS> rags)
		{
			// All four keys exist from the start, so the lookups in DoThings never miss, even when
			// there are no RAGs.
			Dictionary<int, int> counts = new Dictionary<int, int> { { Green, 0 }, { Amber, 0 }, { Red, 0 }, { NotAnalysed, 0 } };
			foreach (ReportAppRAGS rag in rags ?? Enumerable.Empty<ReportAppRAGS>())
			{
				// A standard RAG of NotAnalysed outranks the customised one, and a customised
				// value outside 0, 5, 10 and 99 also counts as NotAnalysed. E.g. standard 5 with
				// customised 10 counts Red; standard 99 with customised 0 counts NotAnalysed.
				if (rag.standard != NotAnalysed && counts.ContainsKey(rag.customised))
					counts[rag.customised]++;
				else
					counts[NotAnalysed]++;
			}
			return counts;
		}

		#region Component Designer generated code

		private ListView lvModules;

		private void InitializeComponent()
		{
			this.lvModules = new ListView();
			this.pContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvModules
			// 
			this.lvModules.Columns.Add("Module", 160);
			this.lvModules.Columns.Add("Red", 60);
			this.lvModules.Columns.Add("Amber", 60);
			this.lvModules.Columns.Add("Green", 60);
			this.lvModules.Columns.Add("Not analyzed", 80);
			this.lvModules.Dock = DockStyle.Fill;
			this.lvModules.FullRowSelect = true;
			this.lvModules.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.lvModules.Name = "lvModules";
			this.lvModules.View = View.Details;
			// 
			// pContent
			// 
			this.pContent.Controls.Add(this.lvModules);
			// 
			// ReportRAGS
			// 
			this.Name = "ReportRAGS";
			this.pContent.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
