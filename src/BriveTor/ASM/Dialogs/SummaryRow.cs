namespace BriveTor.ASM.Dialogs
{
	/// <summary>
	/// Summary description for summaryRow.
	/// </summary>
	internal delegate void OnClose();	
}
