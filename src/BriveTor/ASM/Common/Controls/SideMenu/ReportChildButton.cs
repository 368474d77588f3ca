/*
 * A ChildButton with no image or child form that stores the given resolution string in
 * CustomAction.
 */
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls.SideMenu
{
    public class ReportChildButton : ChildButton
	{
		public ReportChildButton(string title, string resolution, bool dependantOnLicenseserver) : base(title, null, null, dependantOnLicenseserver)
		{
			base.Text = title;
			CustomAction = resolution;
		}
	}
}
