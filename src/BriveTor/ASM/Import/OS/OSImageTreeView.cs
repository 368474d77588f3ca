/*
 * Shows OS image families as a two-level checkbox tree: each root is a family whose icon is looked
 * up by name in an embedded image list, and each child keeps its OSImageItem in Tag. Text is
 * owner-drawn, and every time a root is drawn its checkbox is stripped through a native
 * TVM_SETITEM message, leaving checkboxes only on children.
 */
using BriveTor.ASM.Common.WebServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BriveTor.ASM.Import.OS
{
    public class OSImageTreeView : TreeView
    {
        /// <summary>
        /// TVIF_STATE marks the state fields of TVITEM as valid, and TVIS_STATEIMAGEMASK selects
        /// the state-image bits that hold the checkbox.
        /// </summary>
        private const int TVIF_STATE = 0x8;
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        private const int TV_FIRST = 0x1100;
        private const int TVM_SETITEM = TV_FIRST + 63;

        private ImageList osImageList;
        private System.ComponentModel.IContainer components;

        private int NoImageNodeIndex = 100;

        /// <summary>
        /// OwnerDrawText makes DrawNode fire for each visible node, which is where root checkboxes
        /// are hidden.
        /// </summary>
        public OSImageTreeView()
        {
            InitializeComponent();
            this.CheckBoxes = true;
            this.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.DrawNode += treeView_DrawNode;
            this.MouseDown += this.treeView_MouseDown;
        }

        /// <summary>
        /// Keys are set per index so a family name equal to a key selects that icon through
        /// ImageKey.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSImageTreeView));
            this.osImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // osImageList
            // 
            this.osImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("osImageList.ImageStream")));
            this.osImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.osImageList.Images.SetKeyName(0, "Windows 7");
            this.osImageList.Images.SetKeyName(1, "Windows Server 2008");
            this.osImageList.Images.SetKeyName(2, "Windows Vista");
            this.osImageList.Images.SetKeyName(3, "Windows Server 2003");
            this.osImageList.Images.SetKeyName(4, "Windows Server 2008 R2");
            this.osImageList.Images.SetKeyName(5, "Windows XP");
            this.osImageList.Images.SetKeyName(6, "Microsoft Windows 2000");
            this.osImageList.Images.SetKeyName(7, "Windows 2000 Advanced Server");
            //
            this.ImageIndex = 0;
            this.ImageList = osImageList;
            this.SelectedImageIndex = 0;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The family node is attached only if it received at least one child, so an empty images
        /// list adds nothing to the tree.
        /// </summary>
        public void AddFamilyWithImages(string familyName, List<OSImageItem> images)
        {
            TreeNode familyParentNode = new TreeNode(familyName);
            familyParentNode.ImageKey = familyName;
            familyParentNode.SelectedImageKey = familyName;

            foreach (OSImageItem imageItem in images)
            {
                TreeNode node = new TreeNode(imageItem.ImageName);
                node.Tag = imageItem;
                node.ImageIndex = NoImageNodeIndex;
                node.SelectedImageIndex = NoImageNodeIndex;

                familyParentNode.Nodes.Add(node);
            }

            if (familyParentNode.Nodes.Count > 0)
                this.Nodes.Add(familyParentNode);
        }

        public void Clear()
        {
            this.Nodes.Clear();
        }

        /// <summary>
        /// The Bounds test limits selection to clicks on the node's label; clicks elsewhere on the
        /// row leave SelectedNode unchanged.
        /// </summary>
        private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Windows.Forms.TreeNode node = this.GetNodeAt(e.X, e.Y);
            if (node == null)
            {
                return;
            }
            if (node.Bounds.Contains(e.X, e.Y))
            {
                this.SelectedNode = node;
            }
        }

        /// <summary>
        /// Fields mirror the native TVITEM layout in order and type, since the struct is copied
        /// into unmanaged memory for the tree-view control to read.
        /// </summary>
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Roots pass hasImage true so their text uses the full label bounds.
        /// </summary>
        private void treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (e.Node.Level == 0)
            {
                HideNodeCheckBox(e.Node);
            }

            this.DrawNodeText(e, e.Node.Level == 0);
        }

        /// <summary>
        /// Only TVIF_STATE is set in mask, so the control applies state 0 under the state-image
        /// mask, clearing the checkbox image; the unmanaged block is freed in finally even if
        /// SendMessage throws.
        /// </summary>
        private void HideNodeCheckBox(TreeNode node)
        {
            TVITEM tvi = new TVITEM();
            tvi.hItem = node.Handle;
            tvi.mask = TVIF_STATE;
            tvi.stateMask = TVIS_STATEIMAGEMASK;
            tvi.lParam = IntPtr.Zero;
            tvi.lpszText = null;
            tvi.state = 0;
            tvi.iImage = 0;
            tvi.cChildren = 0;
            tvi.cchTextMax = 0;
            tvi.iSelectedImage = 0;

            IntPtr lparam = Marshal.AllocHGlobal(Marshal.SizeOf(tvi));
            try
            {
                Marshal.StructureToPtr(tvi, lparam, false);

                SendMessage(this.Handle, TVM_SETITEM, IntPtr.Zero, lparam);
            }
            finally
            {
                Marshal.FreeHGlobal(lparam);
            }
        }

        /// <summary>
        /// Children draw text into a rectangle shifted left by one image width and paint the
        /// rightmost image-width strip white: bounds X=40, width 100 and a 16-pixel image give text
        /// at X 24–124 and white at X 124–140.
        /// </summary>
        private void DrawNodeText(DrawTreeNodeEventArgs e, bool hasImage)
        {
            Color backGroundColor;
            Color foreGroundColor;

            if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
            {
                backGroundColor = SystemColors.Highlight;
                foreGroundColor = System.Drawing.SystemColors.HighlightText;
            }
            else
            {
                backGroundColor = e.Node.BackColor;
                foreGroundColor = e.Node.ForeColor;
            }

            Rectangle bounds = e.Node.Bounds;
            int imageWidth = osImageList.ImageSize.Width;
            Rectangle leftRect = new Rectangle(bounds.X - imageWidth, bounds.Y, bounds.Width, bounds.Height);
            Rectangle rightRect = new Rectangle(bounds.X + bounds.Width - imageWidth, bounds.Y, imageWidth, bounds.Height);

            using (SolidBrush backgroundBrush = new SolidBrush(backGroundColor))
            {
                e.Graphics.FillRectangle(backgroundBrush, bounds);
                if (hasImage)
                {
                    e.Graphics.FillRectangle(backgroundBrush, bounds);
                }
                else
                {
                    e.Graphics.FillRectangle(backgroundBrush, leftRect);
                    e.Graphics.FillRectangle(System.Drawing.Brushes.White, rightRect);
                }
             }

            TextRenderer.DrawText(e.Graphics, e.Node.Text, this.Font, hasImage ? bounds : leftRect, foreGroundColor, backGroundColor);

         }
    }
}
