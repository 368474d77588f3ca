using System;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls
{
	/// <summary>
	/// Tool strip above a grid with the New, Edit and Delete buttons; raises Crud with the button pressed.
	/// </summary>
	public class GALNORIOCrudToolStrip : ToolStrip
	{
		public delegate void CrudHandler(CRUDAction type);

		public event CrudHandler Crud;

		private readonly ToolStripButton _create = new ToolStripButton("New...");
		private readonly ToolStripButton _edit = new ToolStripButton("Edit...");
		private readonly ToolStripButton _delete = new ToolStripButton("Delete");

		public GALNORIOCrudToolStrip()
		{
			this.Renderer = new GALNORIOToolStripRenderer();
			base.GripStyle = ToolStripGripStyle.Hidden;
			base.ImageScalingSize = new Size(16, 16);
			base.Padding = new Padding(3);

			_create.Click += delegate { OnCrud(CRUDAction.Create); };
			_edit.Click += delegate { OnCrud(CRUDAction.Edit); };
			_delete.Click += delegate { OnCrud(CRUDAction.Delete); };
			// Items are added in this order, so the strip reads New, Edit, Delete from left to
			// right.
			Items.AddRange(new ToolStripItem[] { _create, _edit, _delete });
		}

		public bool EnableEdit
		{
			get { return _edit.Enabled; }
			set { _edit.Enabled = value; }
		}

		public bool EnableDelete
		{
			get { return _delete.Enabled; }
			set { _delete.Enabled = value; }
		}

		/// <summary>
		/// Available hides the button and takes it out of the strip's layout. The getter returns
		/// the setting, not whether the strip is visible.
		/// </summary>
		public bool ShowCreate
		{
			get { return _create.Available; }
			set { _create.Available = value; }
		}

		public bool ShowDelete
		{
			get { return _delete.Available; }
			set { _delete.Available = value; }
		}

		public void SetEditText(string text)
		{
			_edit.Text = text;
		}

		/// <summary>
		/// With no handler attached, a click does nothing.
		/// </summary>
		private void OnCrud(CRUDAction type)
		{
			if (Crud != null)
			{
				Crud(type);
			}
		}
	}
}
