/*
 * Holds a ButtonContextType and an arbitrary tag object, both fixed at construction and exposed
 * read-only.
 */
using System;
using System.Windows.Forms;

namespace BriveTor.ASM.Common.Controls.SideMenu
{
    public class ButtonContext
	{
		private readonly object _tag;
		public object ContextTag
		{
			get { return _tag; }
		}

		private readonly ButtonContextType _type = ButtonContextType.Unspecified;
		public ButtonContextType Type
		{
			get { return _type; }
		}

		public ButtonContext(ButtonContextType context, object tag)
		{
			_type = context;
			_tag = tag;
		}
	}
}
