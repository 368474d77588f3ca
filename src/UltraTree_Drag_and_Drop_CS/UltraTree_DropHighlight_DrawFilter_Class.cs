using System;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace UltraTree_Drag_and_Drop_CS
{
   /// <summary>
   /// The draw filter of a tree that items are dragged onto: it remembers the node under the
   /// mouse and where on it (above, on or below) the drop would go, and draws that as a line
   /// or a highlight.
   /// </summary>
   public class UltraTree_DropHighlight_DrawFilter_Class : IUIElementDrawFilter
   {
	  public class QueryStateAllowedForNodeEventArgs : EventArgs
	  {
		 public UltraTreeNode Node;
		 public DropLinePositionEnum DropLinePosition;
		 public DropLinePositionEnum StatesAllowed;
	  }

	  public delegate void QueryStateAllowedForNodeEventHandler(object sender, QueryStateAllowedForNodeEventArgs e);

	  /// <summary>
	  /// Asks which drop positions the node takes
	  /// </summary>
	  public event QueryStateAllowedForNodeEventHandler QueryStateAllowedForNode;

	  /// <summary>
	  /// Raised when the tree should be redrawn
	  /// </summary>
	  public event EventHandler Invalidate;

	  private UltraTreeNode dropHighLightNode;
	  private DropLinePositionEnum dropLinePosition = DropLinePositionEnum.None;

	  public UltraTree_DropHighlight_DrawFilter_Class()
	  {
		 DropHighLightBackColor = SystemColors.Highlight;
		 DropHighLightForeColor = SystemColors.HighlightText;
		 DropLineColor = SystemColors.ControlText;
		 EdgeSensitivity = 0;
		 DropLineWidth = 2;
	  }

	  public Color DropHighLightBackColor { get; set; }

	  public Color DropHighLightForeColor { get; set; }

	  public Color DropLineColor { get; set; }

	  public int DropLineWidth { get; set; }

	  /// <summary>
	  /// How near (in pixels) the top or bottom edge of a node counts as above or below it; 0 means a third of its height
	  /// </summary>
	  public int EdgeSensitivity { get; set; }

	  public UltraTreeNode DropHightLightNode
	  {
		 get { return dropHighLightNode; }
	  }

	  public DropLinePositionEnum DropLinePosition
	  {
		 get { return dropLinePosition; }
	  }

	  /// <summary>
	  /// Takes the node under the mouse (at point, in the tree's coordinates) as the drop target
	  /// </summary>
	  public void SetDropHighlightNode(UltraTreeNode node, Point point)
	  {
		 DropLinePositionEnum position = DropLinePositionEnum.None;
		 if (node != null)
		 {
			Rectangle bounds = node.Bounds;
			// With EdgeSensitivity 0 and an 18-pixel node, edge is 6. The top 6 pixels mean above,
			// the bottom 6 mean below, and the middle 6 mean on the node.
			int edge = EdgeSensitivity > 0 ? EdgeSensitivity : bounds.Height / 3;
			if (point.Y < bounds.Top + edge)
			   position = DropLinePositionEnum.AboveNode;
			else if (point.Y >= bounds.Bottom - edge)
			   position = DropLinePositionEnum.BelowNode;
			else
			   position = DropLinePositionEnum.OnNode;

			// StatesAllowed starts as All, and handlers narrow it. A refused position falls back
			// to OnNode if that is allowed, else to None.
			QueryStateAllowedForNodeEventArgs e = new QueryStateAllowedForNodeEventArgs { Node = node, DropLinePosition = position, StatesAllowed = DropLinePositionEnum.All };
			if (QueryStateAllowedForNode != null)
			   QueryStateAllowedForNode(this, e);
			if ((e.StatesAllowed & position) == 0)
			   position = (e.StatesAllowed & DropLinePositionEnum.OnNode) != 0 ? DropLinePositionEnum.OnNode : DropLinePositionEnum.None;
		 }

		 // None clears the target, so GetPhasesToFilter stops asking for draw callbacks.
		 UltraTreeNode target = position == DropLinePositionEnum.None ? null : node;
		 // Invalidate is raised only on a change, so moving the mouse within one zone does not
		 // redraw the tree.
		 if (target != dropHighLightNode || position != dropLinePosition)
		 {
			dropHighLightNode = target;
			dropLinePosition = position;
			OnInvalidate();
		 }
	  }

	  public void ClearDropHighlight()
	  {
		 SetDropHighlightNode(null, Point.Empty);
	  }

	  public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
	  {
		 return dropHighLightNode != null ? DrawPhase.AfterDrawElement : DrawPhase.None;
	  }

	  public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
	  {
		 NodeTextUIElement element = drawParams.Element as NodeTextUIElement;
		 // Only the text element of the target node is drawn over. Every other element keeps its
		 // normal drawing.
		 if (element == null || element.GetContext(typeof(UltraTreeNode)) != dropHighLightNode)
			return false;

		 Rectangle r = element.Rect;
		 switch (dropLinePosition)
		 {
			case DropLinePositionEnum.OnNode:
			   using (Brush back = new SolidBrush(DropHighLightBackColor))
				  drawParams.Graphics.FillRectangle(back, r);
			   using (Brush fore = new SolidBrush(DropHighLightForeColor))
				  drawParams.Graphics.DrawString(dropHighLightNode.Text, element.Control.Font, fore, r.Location);
			   break;
			case DropLinePositionEnum.AboveNode:
			case DropLinePositionEnum.BelowNode:
			   // Bottom - 1 keeps the below-line inside the element rectangle.
			   int y = dropLinePosition == DropLinePositionEnum.AboveNode ? r.Top : r.Bottom - 1;
			   using (Pen pen = new Pen(DropLineColor, DropLineWidth))
				  drawParams.Graphics.DrawLine(pen, r.Left, y, r.Right, y);
			   break;
		 }
		 return false;
	  }

	  private void OnInvalidate()
	  {
		 if (Invalidate != null)
			Invalidate(this, EventArgs.Empty);
	  }
   }
}
