using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;

namespace BriveTor.ASM
{
	/// <summary>
	/// A view of the main window (ASMParent): it is shown in the window's view area, and told when it is
	/// switched to and away from, and when the settings it reads are saved.
	/// </summary>
	public class BaseForm : UserControl
	{
		/// <summary>
		/// The help page is fixed at construction.
		/// </summary>
		private readonly UIHelper.HelpMapping _helpMapping;

		public BaseForm() : this(UIHelper.HelpMapping.None)
		{
		}

		public BaseForm(UIHelper.HelpMapping helpMapping)
		{
			_helpMapping = helpMapping;
			// The view fills whatever area hosts it.
			Dock = DockStyle.Fill;
		}

		/// <summary>
		/// The help page of this view (F1)
		/// </summary>
		public UIHelper.HelpMapping HelpMapping
		{
			get { return _helpMapping; }
		}

		/// <summary>
		/// Title shown above the view
		/// </summary>
		public string Title { get; set; }

		/// <summary>
		/// Line shown under the title
		/// </summary>
		public string SubTitle { get; set; }

		/// <summary>
		/// Whether the view keeps its titles out of the main window's header (a view shown inside a dialog or another view)
		/// </summary>
		public bool HideHeader { get; set; }

		/// <summary>
		/// The main window showing this view
		/// </summary>
		protected ASMParent TopParent
		{
			// Falls back to the first open main window when the view's own form is not one, such
			// as when it sits in a dialog.
			get { return FindForm() as ASMParent ?? Application.OpenForms.OfType<ASMParent>().FirstOrDefault(); }
		}

		/// <summary>
		/// Sets the title and subtitle of the view from the Titles resources named after it
		/// </summary>
		protected virtual void SetTitles()
		{
			// Keys are the runtime type name plus "_Title" or "_SubTitle", so a SuitesForm reads
			// SuitesForm_Title; a missing key gives null.
			Title = Titles.ResourceManager.GetString(GetType().Name + "_Title");
			SubTitle = Titles.ResourceManager.GetString(GetType().Name + "_SubTitle");
		}

		/// <summary>
		/// The view has been switched to
		/// </summary>
		public virtual void Activated()
		{
			SetTitles();
			// Titles are reloaded on every activation; the header is left untouched when
			// HideHeader is set or no main window is found.
			if (TopParent != null && !HideHeader)
				TopParent.OverrideTitles(Title, SubTitle);
		}

		/// <summary>
		/// The view is being switched away from
		/// </summary>
		public virtual void Deactivated()
		{
		}

		/// <summary>
		/// The user saved the settings
		/// </summary>
		public virtual void SettingsSaved()
		{
		}

		/// <summary>
		/// Whether the view can be closed now (the main window asks it before closing)
		/// </summary>
		public virtual bool CanClose()
		{
			// By default the view never blocks closing; derived views override this to refuse.
			return true;
		}
	}
}
