namespace BriveTor.ASM
{
	public partial class ASMParent
	{
		/// <summary>
		/// This is the body of the partial method declared in ASMParent.cs. Without a body, calls
		/// to it compile away.
		/// </summary>
		partial void NavigateSideMenuToReport(string moduleIdentifier)
		{
			sideMenu.NavigateToReportButton(moduleIdentifier);
		}
	}
}
