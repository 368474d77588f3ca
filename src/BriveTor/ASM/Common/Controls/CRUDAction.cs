namespace BriveTor.ASM.Common.Controls
{
	/// <summary>
	/// The button pressed on a GALNORIOCrudToolStrip.
	/// </summary>
	public enum CRUDAction
	{
		/// <summary>
		/// The order matches the strip's buttons: New, Edit, Delete.
		/// </summary>
		Create,
		Edit,
		Delete
	}
}
