namespace BriveTor.ASM
{
	public partial class ASMParent
	{
		/// <summary>
		/// Opens the side menu's reports on the report of the module
		/// </summary>
		/// <param name="moduleIdentifier">identifier of the rule module whose report is shown</param>
		public void ShowReportActiveInSideMenu(string moduleIdentifier)
		{
			sideMenu.NavigateToReportButton(moduleIdentifier);
		}
	}
}
