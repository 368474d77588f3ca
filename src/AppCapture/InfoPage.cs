/*
 * Wizard page that shows a fixed text in a label filling a plain Control, under a fixed header,
 * with previous, next and finish all enabled.
 */
using AppCapture;
using AppCapture.Controls;
using TaskManager.Tasks;
using System.Windows.Forms;

namespace AppCapture
{
	internal class InfoPage: IWizardPage
	{
		private Control _page_control = new Control ();
		/// <summary>
		/// The text is set once here and never updated.
		/// </summary>
		public InfoPage (string text)
		{
			Label label = new Label ();
			label.Dock = DockStyle.Fill;
			label.Text = text;
			_page_control.Controls.Add (label);
		}
		#region IWizardPage Members

		public string HeaderText
		{
			get { return "Application capture wizard"; }
		}

		public System.Windows.Forms.Control PageControl
		{
			get { return _page_control; }
		}

		public bool EnablePrevious
		{
			get { return true; }
		}

		public bool EnableNext
		{
			get { return true; }
		}

		public bool EnableFinish
		{
			get { return true; }
		}

		#endregion
	}
}
