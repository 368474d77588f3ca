using System.Windows.Forms;

namespace BriveTor.ASM.Analysis
{
	/// <summary>
	/// Central wizard component for handling the analysis process.
	/// </summary>
	public partial class AnalysisWizard : BriveTor.ASM.EmbeddedWizard.WizardBase<AnalysisWizardData>
	{
		AnalysisTargetInfo analysisTargetInfo;

		/// <summary>
		/// Initializes a new instance of the AnalysisWizard class.
		/// </summary>
		public AnalysisWizard() : this((AnalysisTargetInfo)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the AnalysisWizard class with analysis parameters.
		/// </summary>
		/// <param name="analysisTargetInfo">Analysis parameters.</param>
		public AnalysisWizard(AnalysisTargetInfo analysisTargetInfo)
		{
			InitializeComponent();

			// Falls back to an empty info, so SetData never gives pages a null Info.
			this.analysisTargetInfo = analysisTargetInfo ?? new AnalysisTargetInfo();
		}

		/// <summary>
		/// Gets or sets true if this is skipping selection to begin an out of interaction analysis.
		/// </summary>
		public bool SkipSelection { get; set; }

		/// <summary>
		/// Gets or sets true if returning to the application list instead of finishing after analysis.
		/// </summary>
		public bool UseBackToApplications { get; set; }

		/// <summary>
		/// Gets or sets true if pre-analysis can allow change selection.
		/// </summary>
		public bool ShowChangeSelection { get; set; }

		/// <summary>
		/// Simply adds pages and allows no access to this control's specific implementation.
		/// </summary>
		protected override void LoadPages()
		{
			// The flags below are read only while pages are built here. SkipSelection,
			// ShowChangeSelection and UseBackToApplications must be set before LoadPages runs, or
			// they have no effect.
			AddPreAnalysisPage();
			AddAnalysisPage();
			AddPostAnalysisPage();
		}

		/// <summary>
		/// Simply sets the wizard target info and allows no access to this control's specific implementation.
		/// </summary>
		/// <param name="data"></param>
		protected override void SetData(AnalysisWizardData data)
		{
			// Replaces whatever Info the data carried with this wizard's target info.
			data.Info = this.analysisTargetInfo;
		}

		void AddPreAnalysisPage()
		{
			var page = new PreAnalysisWizardPage();
			// Skipping selection turns the pre-analysis page into an auto step with no user
			// interaction.
			page.IsAutoStep = SkipSelection;
			page.ShowChangeSelection = ShowChangeSelection;

			AddPage(page);
		}

		void AddAnalysisPage()
		{
			var page = new AnalysisWizardPage();
			page.UseBackToApplicationsButton = UseBackToApplications;

			AddPage(page);
		}

		void AddPostAnalysisPage()
		{
			var page = new PostAnalysisWizardPage();

			AddPage(page);
		}
	}
}
