using System;
using System.Drawing;
using System.Windows.Forms;

namespace AppCapture
{
	/// <summary>
	/// Hosts a wizard model: the current page under its header, and the Previous, Next, Finish and Cancel buttons
	/// as the model enables them. The clicks go to the model; Finish and Cancel then close the window.
	/// </summary>
	public class Wizard : UserControl
	{
		public delegate void ButtonClicked(object sender, EventArgs e);

		public event ButtonClicked CancelClicked;
		public event ButtonClicked NextClicked;
		public event ButtonClicked PreviousClicked;
		public event ButtonClicked FinishedClicked;

		public Button btnLog = new Button { Text = "Log", Size = new Size(80, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
		public Button btnPrevious = new Button { Text = "< Previous", Size = new Size(80, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
		public Button btnNext = new Button { Text = "Next >", Size = new Size(80, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
		public Button btnFinish = new Button { Text = "Finish", Size = new Size(80, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
		public Button btnCancel = new Button { Text = "Cancel", Size = new Size(80, 26), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
		private Label lblHeader = new Label { Dock = DockStyle.Top, Height = 40, Font = new Font(SystemFonts.DefaultFont.FontFamily, 12, FontStyle.Bold), Padding = new Padding(12, 10, 0, 0) };
		private Panel pnlPage = new Panel();
		private WizardModel _model;

		public Wizard(WizardModel model)
		{
			_model = model;
			Size = new Size(600, 400);
			// The page panel starts at y=40, directly under the 40-pixel header, and its height of
			// 318 ends at 358, leaving 42 pixels for the button row at y=366.
			pnlPage.SetBounds(0, 40, 600, 318);
			pnlPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			btnLog.Location = new Point(12, 366);
			btnPrevious.Location = new Point(246, 366);
			btnNext.Location = new Point(332, 366);
			btnFinish.Location = new Point(418, 366);
			btnCancel.Location = new Point(508, 366);
			Controls.AddRange(new Control[] { pnlPage, lblHeader, btnLog, btnPrevious, btnNext, btnFinish, btnCancel });

			btnLog.Click += new EventHandler(btnLog_Click);
			btnPrevious.Click += delegate(object sender, EventArgs e) { Raise(PreviousClicked, e); };
			btnNext.Click += delegate(object sender, EventArgs e) { Raise(NextClicked, e); };
			// Handlers run before the window closes, so they can still read the wizard and model
			// state.
			btnFinish.Click += delegate(object sender, EventArgs e) { Raise(FinishedClicked, e); FindForm().Close(); };
			btnCancel.Click += delegate(object sender, EventArgs e) { Raise(CancelClicked, e); FindForm().Close(); };
			// Any model property change redraws the page and re-reads all four button states.
			_model.PropertyChanged += delegate { ShowPage(); };
			_model.PageChanged += new WizardModel.PageChangedEvent(ShowPage);
			ShowPage();
		}

		private void Raise(ButtonClicked clicked, EventArgs e)
		{
			if (clicked != null)
				clicked(this, e);
		}

		/// <summary>
		/// Shows the model's current page and enables the buttons it allows
		/// </summary>
		private void ShowPage()
		{
			// Model events may arrive on a worker thread, so the redraw is queued onto the UI
			// thread and happens after this call returns, not during it.
			if (InvokeRequired)
			{
				BeginInvoke(new MethodInvoker(ShowPage));
				return;
			}
			IWizardPage page = _model.CurrentPage;
			lblHeader.Text = page.HeaderText;
			// The page control is replaced only when the model moves to a different page, so
			// repeated notifications leave the current control in place.
			if (pnlPage.Controls.Count == 0 || pnlPage.Controls[0] != page.PageControl)
			{
				pnlPage.Controls.Clear();
				page.PageControl.Dock = DockStyle.Fill;
				pnlPage.Controls.Add(page.PageControl);
			}
			btnPrevious.Enabled = _model.EnablePrevious;
			btnNext.Enabled = _model.EnableNext;
			btnFinish.Enabled = _model.EnableFinish;
			btnCancel.Enabled = _model.EnableCancel;
		}

		private void btnLog_Click(object sender, EventArgs e)
		{
			using (Form log = new Form { Text = "Log", Size = new Size(640, 480), StartPosition = FormStartPosition.CenterParent })
			{
				log.Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Text = _model.LogText });
				log.ShowDialog(this);
			}
		}
	}
}
