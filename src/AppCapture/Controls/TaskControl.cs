/*
 * Draws one numbered task row whose badge, status icon, background and frame follow a four-state
 * status, with an optional sub control that can be shown below the row. SetStatus sets the look
 * and raises StatusChanged, and the Paint handler draws a translucent background and a frame
 * coloured by status. A start button sits beside the status icon. ActivateStartButton wires its
 * click to CommandStart_Click, which moves the task to Running and raises the registered start
 * delegates. Pending, Complete and DeactivateStartButton remove that wiring again. The expand
 * button is built in Load, so layout that depends on it must wait for Load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AppCapture.Controls
{
	public partial class TaskControl : UserControl
	{
        private static Color _number_text_color = Color.FromArgb(0xA0, 0xA0, 0xA0);
		private static Pen PendingBorderPen = new Pen(Color.FromArgb(0xA0, 0xA0, 0xA0), 2);
		private static Pen RunningBorderPen = new Pen(Color.FromArgb(0x51, 0xB5, 0x3A), 2);
		/// <summary>
		/// Complete and Pending share one pen instance, so their frames look the same and differ
		/// only in background.
		/// </summary>
		private static Pen CompleteBorderPen = PendingBorderPen;
		private static Pen ErrorBorderPen =new Pen(Color.FromArgb(0xF0, 0xC0, 0x00), 2);
        /// <summary>
        /// Each background colour has alpha 0xCC, so whatever lies behind the transparent control
        /// shows through a little.
        /// </summary>
        private static Color PendingBackgroundBrush = Color.FromArgb(0xCC,255, 255, 255);
        private static Color RunningBackgroundBrush = Color.FromArgb(0xCC,237, 253, 216);
        private static Color CompleteBackgroundBrush = Color.FromArgb(0xCC, 230, 230, 230);
        private static Color ErrorBackgroundBrush = Color.FromArgb(0xCC,255,226,101);
		
		private ImageList _list48;
		private ImageList _list47x35;
		private ImageList _list100;
		private string _name;
		private string _description;
		/// <summary>
		/// Manual tasks get the start image, and their click handler is removed again on Pending
		/// and Complete; automatic tasks get the auto image.
		/// </summary>
		private bool _manual_start;
		private CommandStatusEnum _status;
		private bool _expanded;
		private ImageButton _expand_btn;
		private Control _sub_control;
		private Brush _bckBrush;
        public delegate void CommandStartedDelegate(TaskControl ctrl);
        /// <summary>
        /// Filled by ActivateStartButton and DeactivateStartButton; CommandStart_Click raises it
        /// after switching the status to Running.
        /// </summary>
        private event CommandStartedDelegate CommandStartedEvent;
        public enum CommandStatusEnum {
            Pending,
            Running,
            Complete,
            Error
        }
	
		public TaskControl(ImageList list48, ImageList list47x35, ImageList list100, string name, string description, bool manual_start)
		{
			_list48 = list48;
			_list47x35 = list47x35;
			_list100 = list100;
			_name = name;
			_description = description;
			_manual_start = manual_start;
			// The start button is created before InitializeComponent because SetStatus, Load and
			// the SubControl setter all read it.
			if (_manual_start) 
			{
				picStartType = new ImageButton(_list48.Images["actions_48_start_off.png"],_list48.Images["actions_48_start_off.png"]);
			}
			else 
			{
				picStartType = new ImageButton(_list48.Images["actions_48_auto_off.png"],_list48.Images["actions_48_auto_off.png"]);
			}
			InitializeComponent();
			// SetStatus uses the designer controls, so it can only run after InitializeComponent.
			SetStatus(CommandStatusEnum.Pending);
		}

		private void TaskControl_Load(object sender, EventArgs e)
		{
			lblNumber.Image = _list100.Images["task_num_bg_100_pending.png"];
			lblCommandName.Text = _name;
			lblDescription.Text = _description;
			// The start button sits 5 pixels left of the status icon, top-aligned with it, and is
			// anchored right so both move together when the row widens.
			picStartType.Left = picStatus.Left - picStartType.Width - 5;
			picStartType.Top = picStatus.Top;
			picStartType.BackColor = Color.FromKnownColor(KnownColor.Transparent);
			picStartType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.Controls.Add(picStartType);

			_expand_btn = new ImageButton(_list47x35.Images["actions_open_on.png"],_list47x35.Images["actions_open_on.png"]);
			// picStatus.Left - picStartType.Right is that same 5-pixel gap, so the expand button
			// sits 5 pixels left of the start button, centred vertically on it.
			_expand_btn.Left = picStartType.Left-(picStatus.Left-picStartType.Right)-_expand_btn.Width;
			_expand_btn.Top = picStartType.Top + (picStartType.Height - _expand_btn.Height)/2;
			_expand_btn.pictureBox1.Click += new EventHandler(btnExpand_Click);
			_expand_btn.Anchor = picStartType.Anchor;
			_expand_btn.BackColor = Color.FromKnownColor(KnownColor.Transparent);
			// The expand button exists only after Load, so the SubControl setter also updates this
			// visibility when it runs later.
			_expand_btn.Visible = (_sub_control != null);
			toolTip1.SetToolTip(_expand_btn.pictureBox1, _expanded ? "Hide" : "Expand");
			this.Controls.Add(_expand_btn);
		}

		private void btnExpand_Click(object sender, EventArgs e)
		{
			if (!_expanded)
			{
				_expand_btn.Inactive = _list47x35.Images["actions_close_on.png"];
				_expand_btn.Active = _list47x35.Images["actions_close_on.png"];
                toolTip1.SetToolTip(_expand_btn.pictureBox1, "Hide");
				// Leaves 20 pixels below the sub control; this path reads _sub_control, so a sub
				// control must be set first, as ExpandSubControl checks.
				this.Height = _sub_control.Bottom + 20;
			}
			else
			{
				_expand_btn.Inactive = _list47x35.Images["actions_open_on.png"];
				_expand_btn.Active = _list47x35.Images["actions_open_on.png"];
                toolTip1.SetToolTip(_expand_btn.pictureBox1, "Expand");
                // The status icon ends at 18 + 64 = 82, so the collapsed row is 100 pixels tall,
                // the same as the designer height.
                this.Height = picStatus.Bottom + 18; 
			}
			_expanded = !_expanded;
			if (HasSubControl) 
			{
				SubControl.Visible = _expanded;
			}
			// Active and Inactive now hold the same image, so showing Inactive puts the new arrow
			// on screen straight away.
			_expand_btn.pictureBox1.Image = _expand_btn.Inactive;
			this.Refresh();
		}

				private void TaskControl_Paint(object sender, PaintEventArgs e)
		{
			// The frame starts at the horizontal centre of the number label, 20 + 75 / 2 = 57, so
			// the badge straddles its left edge; _bckBrush comes from the last SetStatus call.
			e.Graphics.FillRectangle(_bckBrush,lblNumber.Left+lblNumber.Width/2,0,this.Width-lblNumber.Left+lblNumber.Width/2,this.Height);
			Rectangle rect = new Rectangle();
			rect.X = lblNumber.Left+lblNumber.Width/2;
			rect.Y = lblNumber.Top+1;
			rect.Width = this.Width - rect.X-2;
			rect.Height = this.Height - 3;
			e.Graphics.DrawRectangle(CurrentBorderPen,rect);
		}

		private Pen CurrentBorderPen
		{
			get
			{
				// Any status not listed falls back to the pending pen.
				switch(_status)
				{
					case CommandStatusEnum.Running:
						return RunningBorderPen;
					case CommandStatusEnum.Error:
						return ErrorBorderPen;
					case CommandStatusEnum.Complete:
						return CompleteBorderPen;
					default:
						return PendingBorderPen;
				}
			}
		}

		int _index;

		public int Index
		{
			get { return _index; }
			set
			{
				_index = value;
				// Index is zero-based but shown one-based, so index 0 displays "1".
				lblNumber.Text = (_index + 1).ToString();
			}
		}

		public CommandStatusEnum CommandStatus
		{
			get
			{
				return _status;
			}
		}

		public void SetStatus(CommandStatusEnum status)
		{
			_status = status;
			switch (status)
			{
				case CommandStatusEnum.Pending:
					lblNumber.Image = _list100.Images["task_num_bg_100_pending.png"];
					picStatus.Image = _list48.Images["actions_48_progress_pending.png"];
					lblNumber.ForeColor = _number_text_color;
					// A new brush is made on each status change; TaskControl_Paint uses whichever
					// was set last.
					_bckBrush = new SolidBrush(PendingBackgroundBrush);
					if (_manual_start)
					{
						picStartType.Active = _list48.Images["actions_48_start_off.png"];
						// Entering Pending removes the start click handler, so the button does
						// nothing until ActivateStartButton attaches it again.
						if (_cmd_started_btn_handler != null) 
						{
							picStartType.pictureBox1.Click -= _cmd_started_btn_handler;
							_cmd_started_btn_handler = null;
						}
					}
					break;
				case CommandStatusEnum.Running :
					lblNumber.Image = _list100.Images["task_num_bg_100_current.png"];
					// Running reuses the loading image of the hidden designer picture box as the
					// status icon.
					picStatus.Image = picHiddenAnimatedGif.Image;
					lblNumber.ForeColor = Color.FromKnownColor(KnownColor.White);
					_bckBrush = new SolidBrush(RunningBackgroundBrush);
					break;
				case CommandStatusEnum.Error:
					lblNumber.Image = _list100.Images["task_num_bg_100_current.png"];
					picStatus.Image = _list48.Images["actions_48_error_on.png"];
					lblNumber.ForeColor = Color.FromKnownColor(KnownColor.White);
					_bckBrush = new SolidBrush(ErrorBackgroundBrush);
					break;
				case CommandStatusEnum.Complete:
					lblNumber.Image = _list100.Images["task_num_bg_100_done.png"];
					picStatus.Image = _list48.Images["actions_48_progress_done.png"];
					lblNumber.ForeColor = Color.FromKnownColor(KnownColor.White);
					_bckBrush = new SolidBrush(CompleteBackgroundBrush);
					if (_manual_start)
					{
						picStartType.Active = _list48.Images["actions_48_start_off.png"];
						picStartType.Inactive = _list48.Images["actions_48_start_off.png"];
						if (_cmd_started_btn_handler != null)
						{
							picStartType.pictureBox1.Click -= _cmd_started_btn_handler;
							_cmd_started_btn_handler = null;
						}
					}
					break;
			}
			// Repaints first so the new background and frame are drawn before StatusChanged
			// listeners are told.
			this.Refresh();
			OnStatusChanged();
		}

		public event EventHandler StatusChanged;
		private void OnStatusChanged()
		{
			if (StatusChanged != null)
			{
				StatusChanged(this,EventArgs.Empty);
			}
		}
		/// <summary>
		/// Attached only while ActivateStartButton has wired it; the status becomes Running before
		/// the start delegates run, so they already see the new state.
		/// </summary>
		private void CommandStart_Click(object sender, EventArgs e)
		{
			SetStatus(TaskControl.CommandStatusEnum.Running);
			if (CommandStartedEvent != null)
			{
				CommandStartedEvent(this);
			}
		}
		public Control SubControl
		{
			get 
			{ 
				return _sub_control;
			}
			set
				
			{
				// When the sub control is replaced, the old one is taken out of this control's
				// children.
				if (_sub_control != null) 
				{
					this.Controls.Remove(_sub_control);
				}
				_sub_control = value;
				if (_sub_control != null)
				{
					_sub_control.Left = lblDescription.Left;
					// Placed 10 pixels under the start button, aligned with the description and
					// stretched to the right edge of the status icon.
					_sub_control.Top = picStartType.Bottom + 10;
                    _sub_control.Width = picStatus.Right - _sub_control.Left;
                    _sub_control.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					this.Controls.Add(_sub_control);
					// A new sub control follows the current expanded state; while collapsed, the
					// row height stays as it is.
					SubControl.Visible = _expanded;
					if (_expanded) 
					{
						this.Height = _sub_control.Bottom + 20; 
					}
				}
				else 
				{
					// Without a sub control the row shrinks to the bottom of the number label, 75
					// pixels with the designer sizes.
					this.Height = lblNumber.Bottom;
				}
				// Before Load there is no expand button yet, and Load then sets its visibility
				// itself.
				if (_expand_btn != null)
				{
					_expand_btn.Visible = (_sub_control != null);
				}
				this.Refresh();
			}
		}

		public bool HasSubControl
		{
			get { return SubControl != null; }
		}

		internal void ExpandSubControl()
		{
			// Checks SubControl because the expand path of btnExpand_Click reads its Bottom.
			if (!_expanded && SubControl != null)
			{
				btnExpand_Click(null, null);
			}
		}

		internal void CollapseSubControl()
		{
			if (_expanded)
			{
				btnExpand_Click(null, null);
			}
		}
        public ImageButton picStartType;
        private EventHandler _cmd_started_btn_handler;

		internal void ActivateStartButton(CommandStartedDelegate cmd_start_delegate)
		{
			// Activating puts the progress animation into the status icon.
			picStatus.Image = _list48.Images["progress_ani_64.gif"];
			CommandStartedEvent += cmd_start_delegate;
			// The null check stops repeated activation from attaching CommandStart_Click more than
			// once; the delegate is still added on every call.
			if (_cmd_started_btn_handler == null)
			{
				picStartType.Inactive = _list48.Images["actions_48_start_on.png"];
				picStartType.Active = _list48.Images["actions_48_start_on.png"];				
				picStartType.Refresh(false);
				_cmd_started_btn_handler = new EventHandler(CommandStart_Click);
				picStartType.pictureBox1.Click += _cmd_started_btn_handler;
			}
			toolTip1.SetToolTip(picStartType.pictureBox1, "Start");
			this.Refresh();
		}

		internal void DeactivateStartButton(CommandStartedDelegate cmd_start_delegate)
		{
			// Any exception while unwiring is swallowed, so the tooltip and repaint below still
			// run.
			try
			{
				picStartType.Active = _list48.Images["actions_48_start_off.png"];
				CommandStartedEvent -= cmd_start_delegate;
				if (_cmd_started_btn_handler != null)
				{
					picStartType.pictureBox1.Click -= _cmd_started_btn_handler;
					_cmd_started_btn_handler = null;
				}
			}
			catch {}
			toolTip1.SetToolTip(picStartType.pictureBox1, "Manual Start");
			this.Refresh();
		}
	}
}
