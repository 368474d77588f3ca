/*
 * User control that only lays out its designer-built label and command rich text box.
 */
using System.Windows.Forms;

using TaskManager;
using TaskManager.Tasks;
using System.Xml.Schema;

namespace AppCapture
{
	public partial class CommandInlineControl : UserControl
	{
		public CommandInlineControl ()
		{
			InitializeComponent ();
		}
	}
}
