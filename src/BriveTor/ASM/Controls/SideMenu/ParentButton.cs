using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Controls.SideMenu;
using BriveTor.ASM.Common.Extensions;

namespace BriveTor.ASM.Controls.SideMenu
{
    /// <summary>
    /// A section of the side menu (GALNORIOMenu): a button at its foot which, clicked, shows its child
    /// buttons above. Solution templates add their items to it through IMenu.
    /// </summary>
    public class ParentButton : Button, IMenu
    {
        private bool _highlighted;

        public ParentButton(string title)
        {
            ChildButtons = new List<ChildButton>();

            base.Text = title;
            // Docked to the bottom, so sections stack upward from the menu's foot and the width of
            // 10 is replaced by the parent's width; only the height of 32 matters.
            base.Dock = DockStyle.Bottom;
            base.Size = new Size(10, 32);
            base.Font = BriveTorFonts.MenuParentText;
            base.ForeColor = BriveTorColours.TextDark;
            base.TextAlign = ContentAlignment.MiddleLeft;
            base.Padding = new Padding(10, 0, 0, 0);
            base.Cursor = Cursors.Hand;
            // An '&' in a title shows as written instead of marking an access key, to match
            // NoPrefix in OnPaint.
            base.UseMnemonic = false;

            this.FlatStyle = FlatStyle.Flat;
            base.FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// The buttons shown when this section is picked
        /// </summary>
        public List<ChildButton> ChildButtons { get; set; }

        /// <summary>
        /// The permission (PermissionHelper) the user needs to see this section
        /// </summary>
        public string PermissionCredential { get; set; }

        /// <summary>
        /// Whether this is the section shown
        /// </summary>
        public bool Highlighted
        {
            get { return _highlighted; }
            set
            {
                _highlighted = value;
                // Repaints so the gradient and text colour follow the new state.
                Invalidate();
            }
        }

        #region IMenu

        public Control MenuHolder { get; set; }

        public List<ReportItem> ReportItems { get; set; }

        public ChildButton AddMenuItem(string name, Type form, EventHandler clickHandler, bool isGroup)
        {
            ChildButton button = new ChildButton(name, null, form, false);
            if (isGroup)
                button.Group = true;
            if (clickHandler != null)
                button.Navigate += (sender, e) => clickHandler(sender, e);
            // Each call adds a new button, even when the name is already in the list.
            ChildButtons.Add(button);
            return button;
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            BriveTorGradient g = _highlighted ? BriveTorGradients.On : BriveTorGradients.Off;
            // An angle of 90 runs the gradient top to bottom, with From at the top edge.
            using (LinearGradientBrush b = new LinearGradientBrush(ClientRectangle, g.From, g.To, 90, false))
            {
                e.Graphics.FillRectangle(b, ClientRectangle);
            }
            // Only the top edge is etched, which separates sections stacked on one another.
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Etched, Border3DSide.Top);
            // Text starts after the left padding of 10 and is white while highlighted.
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(Padding.Left, 0, Width - Padding.Left, Height),
                _highlighted ? Color.White : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
        }
    }
}
