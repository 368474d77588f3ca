using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;

namespace UltraTree_Drag_and_Drop_CS
{
   /// <summary>
   /// Specifies the drop position.
   /// </summary>
   [Flags]
   public enum DropLinePositionEnum
   {
	  /// <summary>
	  /// Not a valid drop position.
	  /// </summary>
	  None = 0,
	  /// <summary>
	  /// The mouse is hovering in the middle of a node.
	  /// </summary>
	  OnNode = 1,
	  /// <summary>
	  /// The mouse is hovering just above a node.
	  /// </summary>
	  AboveNode = 2,
	  /// <summary>
	  /// The mouse is just below a node.
	  /// </summary>
	  BelowNode = 4,
	  /// <summary>
	  /// The mouse is on top of any node, above, or below a node.
	  /// </summary>
	  All = OnNode | AboveNode | BelowNode
   }
}
