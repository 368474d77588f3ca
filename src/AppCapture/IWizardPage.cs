using System.Windows.Forms;

namespace AppCapture
{
	/// <summary>
	/// A page of the capture wizard: its header, its control, and which of the wizard's buttons it allows.
	/// </summary>
	public interface IWizardPage
	{
		string HeaderText { get; }
		Control PageControl { get; }
		/// <summary>
		/// Each flag enables the matching wizard button while this page is shown.
		/// </summary>
		bool EnablePrevious { get; }
		bool EnableNext { get; }
		bool EnableFinish { get; }
	}
}
