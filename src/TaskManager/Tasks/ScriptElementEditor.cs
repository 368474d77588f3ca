using System;
using System.Windows.Forms;

namespace TaskManager.Tasks
{
	/// <summary>
	/// Edits the script element of a write-file command: the path of the file written in the VM and its contents.
	/// The element handed in is left alone; ScriptElement holds the edited copy.
	/// </summary>
	public class ScriptElementEditor : Form
	{
		private VMExecutionProfile.Command.CommandElement _element;
		private TextBox txtScriptFilePath;
		private TextBox txtValue;

		public ScriptElementEditor(VMExecutionProfile.Command.CommandElement element)
		{
			// The element is cloned so Cancel leaves the caller's element unchanged.
			_element = (VMExecutionProfile.Command.CommandElement)element.Clone();
			InitializeComponent();
			txtScriptFilePath.Text = _element.ScriptFilePath;
			txtValue.Text = _element.Value;
		}

		public VMExecutionProfile.Command.CommandElement ScriptElement
		{
			get { return _element; }
		}

		void btnOK_Click(object sender, EventArgs e)
		{
			// Only OK copies the boxes into the copy; Cancel discards the edits with it.
			_element.ScriptFilePath = txtScriptFilePath.Text;
			_element.Value = txtValue.Text;
		}

		private void InitializeComponent()
		{
			var lblScriptFilePath = new Label();
			var lblValue = new Label();
			var btnOK = new Button();
			var btnCancel = new Button();
			this.txtScriptFilePath = new TextBox();
			this.txtValue = new TextBox();
			this.SuspendLayout();
			lblScriptFilePath.AutoSize = true;
			lblScriptFilePath.Location = new System.Drawing.Point(12, 15);
			lblScriptFilePath.Text = "Target file path:";
			this.txtScriptFilePath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtScriptFilePath.Location = new System.Drawing.Point(110, 12);
			this.txtScriptFilePath.Size = new System.Drawing.Size(462, 20);
			lblValue.AutoSize = true;
			lblValue.Location = new System.Drawing.Point(12, 44);
			lblValue.Text = "File contents:";
			this.txtValue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.txtValue.Location = new System.Drawing.Point(12, 62);
			this.txtValue.Multiline = true;
			this.txtValue.ScrollBars = ScrollBars.Both;
			this.txtValue.WordWrap = false;
			this.txtValue.AcceptsReturn = true;
			this.txtValue.AcceptsTab = true;
			this.txtValue.Size = new System.Drawing.Size(560, 300);
			btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnOK.DialogResult = DialogResult.OK;
			btnOK.Location = new System.Drawing.Point(416, 372);
			btnOK.Text = "OK";
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(497, 372);
			btnCancel.Text = "Cancel";
			this.AcceptButton = btnOK;
			this.CancelButton = btnCancel;
			this.ClientSize = new System.Drawing.Size(584, 407);
			this.Controls.AddRange(new Control[] { lblScriptFilePath, this.txtScriptFilePath, lblValue, this.txtValue, btnOK, btnCancel });
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Edit the file written";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
