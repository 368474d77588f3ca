/*
 * Side panel for the second pane of a SplitContainer that switches between a narrow strip, holding
 * only the expand button and a vertical caption, and a wider pane holding a LogControl. The state
 * is kept in the width of the split's Panel2: Load shrinks it to the strip, and the click handler
 * moves the splitter and lays out the caption and log for the other state. ExpandLog opens the
 * pane from other code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace AppCapture.Controls
{
	public partial class LogPanelControl : UserControl
	{
		readonly SplitContainer _split;
		readonly LogControl _log_ctrl;
		/// <summary>
		/// Width of the pane when expanded, a third of the split's width: a 900-pixel split gives
		/// 300.
		/// </summary>
		int _last_log_width;

		public LogPanelControl(SplitContainer split)
		{
			InitializeComponent();
			_split = split;
			_log_ctrl = new LogControl();
			_log_ctrl.Visible = false;
			this.Controls.Add(_log_ctrl);
		}

		public Stream Log 
		{
			set
			{
				_log_ctrl.Log = value;
			}
		}

		public LogControl LogControl
		{
			get { return _log_ctrl; }
		}

		public void ExpandLog()
		{
			// ExpandLog may run before Load has set this, so the same default is computed here.
			if (_last_log_width == 0)
				_last_log_width = _split.Width / 3;
			if (!LogExpanded())
				pictureBox1_Click(this, EventArgs.Empty);
		}

		private void LogPanelControl_Load(object sender, EventArgs e)
		{
			// In the collapsed state Panel2 holds only the 35-pixel button plus 6 pixels, 41
			// pixels in all, and can't be made narrower.
			_split.Panel2MinSize = btnLogExpand.Width + 6;
			_split.SplitterDistance = _split.Width - (btnLogExpand.Width + 6);
			_last_log_width = _split.Width / 3;
		}

		private bool LogExpanded()
		{
			// Anything wider than the collapsed 41 pixels counts as expanded.
			return _split.Panel2.Width > btnLogExpand.Width + 6;
		}
		private void pictureBox1_Click(object sender, EventArgs e)
		{
			if (!LogExpanded()) 
			{
				btnLogExpand.Image = Images.actions_expand_lr_close_on;
				toolTip1.SetToolTip(btnLogExpand, "Hide");
				
				_split.SplitterDistance = _split.Width - _last_log_width;
				
				toolStripContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				toolStripContainer1.Left = btnLogExpand.Right + 3;
				toolStripContainer1.Width = _last_log_width;
				toolStripContainer1.Top = btnLogExpand.Top;
				toolStripContainer1.Height = btnLogExpand.Height;
				toolLblLogs.TextDirection = ToolStripTextDirection.Horizontal;
				_log_ctrl.Visible = true;
				_log_ctrl.Left = btnLogExpand.Left;
				_log_ctrl.Width = this.Width - 6;
				_log_ctrl.Top = btnLogExpand.Bottom + 3;
				// The log fills the pane from 3 pixels under the button down to the bottom of
				// Panel2.
				_log_ctrl.Height = _split.Panel2.Height - _log_ctrl.Top;
				_log_ctrl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				_log_ctrl.UpdateLog();
			}
			else
			{
				btnLogExpand.Image = Images.actions_expand_lr_open_on;
				toolTip1.SetToolTip(btnLogExpand, "Expand");

				_split.SplitterDistance = _split.Width - (btnLogExpand.Width + 6);

				toolStripContainer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
				toolStripContainer1.Left = btnLogExpand.Left;
				toolStripContainer1.Width = btnLogExpand.Width;
				toolStripContainer1.Top = btnLogExpand.Bottom + 3;
				toolStripContainer1.Height = _split.Panel2.Height - toolStripContainer1.Top;
				toolLblLogs.TextDirection = ToolStripTextDirection.Vertical90;
				_log_ctrl.Visible = false;
			}
		}

		private void pictureBox1_MouseEnter(object sender, EventArgs e)
		{
		}

		private void pictureBox1_MouseLeave(object sender, EventArgs e)
		{
		}
	}
}
