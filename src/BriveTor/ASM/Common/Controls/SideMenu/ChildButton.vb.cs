/*
 * A flat, transparent, top-docked Button that carries a child form type, a custom action string,
 * flags and a ButtonContext. A click goes to ExpandClicked when it has a subscriber and otherwise
 * to Navigate. The constructor applies layout and styling through base, and hiding properties
 * expose those values read-only through ChildButton references. Group and Indented are write-only
 * switches that restyle the button when assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls.SideMenu
{
    public class ChildButton : Button
	{
		public delegate void ExpandClickedHandler(ChildButton sender, bool realClick);


		/// <summary>
		/// The delegate is combined by hand so that OnClick can test it for null and invoke it
		/// directly.
		/// </summary>
		private ExpandClickedHandler _expandClicked;
		public event ExpandClickedHandler ExpandClicked
		{
			add { _expandClicked = (ExpandClickedHandler) Delegate.Combine(_expandClicked, value); }
			remove { _expandClicked = (ExpandClickedHandler) Delegate.Remove(_expandClicked, value); }
		}

		public bool IsExpandable { get; set; }


		public delegate void NavigateHandler(object sender, EventArgs e);

		private NavigateHandler _navigate;
		public event NavigateHandler Navigate
		{
			// Only the first handler is kept: adds are ignored while one is stored, and remove
			// leaves it in place.
			add { if (_navigate == null) _navigate += value; }
			remove { }
		}



		public bool Group
		{
			set
			{
				// The assigned value is not read. Any assignment bolds the current font, shows the
				// arrow cursor and removes the image.
				base.Font = new Font(Font, FontStyle.Bold);
				base.Cursor = Cursors.Arrow;
				this.Image = null;
				this.Click += (sender, e) => { };
			}
		}
		
		public bool Indented
		{
			set
			{
				// Any assignment, true or false, sets Images.blank as the image and applies a
				// 16-pixel left padding.
				this.Image = Images.blank;
				base.Padding = new System.Windows.Forms.Padding(16, 0, 0, 0);
			}
		}
		
		private readonly Type _childform;
		public Type ChildForm
		{
			get { return _childform; }
		}

		public string CustomAction { get; set; }
		public bool DependantOnLicenseServer { get; set; }
        public string PermissionCredential { get; set; }
        

		/// <summary>
		/// This is the context left in place by the four-argument constructor: Unspecified with a
		/// null tag.
		/// </summary>
		private readonly ButtonContext _buttonUseContext = new ButtonContext(ButtonContextType.Unspecified, null);
		public ButtonContext ButtonUseContext
		{
			get { return _buttonUseContext; }
		}

		/// <summary>
		/// The four-argument constructor runs first, and then this constructor replaces the default
		/// context.
		/// </summary>
		public ChildButton(string title, Image image16X16, System.Type childform, ButtonContext buttonContext, bool dependantOnLicenseServer) : this(title, image16X16, childform, dependantOnLicenseServer)
		{
			_buttonUseContext = buttonContext;
		}


		public ChildButton(string title, Image image16X16, System.Type childform, bool dependantOnLicenseServer)
		{

			this.Image = image16X16;
			_childform = childform;
			DependantOnLicenseServer = dependantOnLicenseServer;

			base.AutoSize = false;
			base.Dock = DockStyle.Top;
			base.ForeColor = BriveTorColours.TextDark;
			base.Font = BriveTorFonts.MenuText;
			base.Size = new Size(10, 24);
			base.TextAlign = ContentAlignment.MiddleLeft;

			this.ImageAlign = ContentAlignment.MiddleLeft;
			this.TextImageRelation = TextImageRelation.ImageBeforeText;

			this.FlatStyle = FlatStyle.Flat;
			base.FlatAppearance.BorderSize = 0;
			base.FlatAppearance.MouseDownBackColor = Color.Transparent;
			base.FlatAppearance.BorderColor = BriveTorColours.ControlLight;
			base.FlatAppearance.MouseOverBackColor = Color.Transparent;
			
			base.BackColor = Color.Transparent;

			base.Cursor = Cursors.Hand;

			if (image16X16 != null)
				this.Image = image16X16;

			base.Padding = new System.Windows.Forms.Padding(0,0,0,0);

			base.Text = title;
		}


		/// <summary>
		/// Apart from Cursor, these hiding members are getter-only, so code holding a ChildButton
		/// cannot change the styling set in the constructor. A Button-typed reference still reaches
		/// the base setters.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Drawing.Font Font
		{
			get { return base.Font; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.Cursor Cursor
		{
			get { return base.Cursor; }
			set { base.Cursor = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

		public new bool AutoSize
		{
			get { return base.AutoSize; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.DockStyle Dock
		{
			get { return base.Dock; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.FlatButtonAppearance FlatAppearance
		{
			get { return base.FlatAppearance; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Drawing.Color ForeColor
		{
			get { return base.ForeColor; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Drawing.Size Size
		{
			get { return base.Size; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new System.Windows.Forms.Padding Padding
		{
            get { return base.Padding; }
        }

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new ContentAlignment TextAlign
		{
			get { return base.TextAlign; }
		}

		/// <summary>
		/// base.OnClick is not called, so Click handlers are not raised. ExpandClicked takes
		/// priority, and Navigate is raised only when no expand handler is attached.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if (_expandClicked != null)
			{
				_expandClicked(this, true);
                // The button repaints at once after the expand handlers run.
                this.Refresh();
			}
			else if (_navigate != null)
				_navigate(this, e);
		}
	}
}
