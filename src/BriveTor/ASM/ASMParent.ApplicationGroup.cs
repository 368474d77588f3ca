using BriveTor.ASM.Applications;

namespace BriveTor.ASM
{
	public partial class ASMParent
	{
		/// <summary>
		/// The application group chosen in the applications view (what reports show as their group), empty before that view is opened
		/// </summary>
		public string CurrentApplicationGroup
		{
			get
			{
				BaseForm view;
				// Only a kept view is read, so asking for the group never creates the applications
				// view.
				ApplicationForm applications = _views.TryGetValue(typeof(ApplicationForm), out view) ? view as ApplicationForm : null;
				return applications != null ? applications.CurrentApplicationGroup : string.Empty;
			}
		}
	}
}
