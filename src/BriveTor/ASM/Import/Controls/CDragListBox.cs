/*
 * Declares delegates for an item being added and for drops carrying DragEventArgs.
 */
using System.Windows.Forms;

namespace BriveTor.ASM.Import.Controls
{
	public delegate void ItemAddedHandler();

	public delegate void ItemDroppedHandler(object sender, DragEventArgs dea);
}
