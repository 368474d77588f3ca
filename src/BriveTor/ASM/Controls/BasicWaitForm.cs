/*
 * Shows a fixed-border wait form with no control box, holding a marquee progress bar and the
 * message passed in. Layout and other text come from the form's resources.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BriveTor.ASM.Controls
{
	public class BasicWaitForm : Form
	{
		private IContainer components = null;
		private Label lblText;
		private ProgressBar progressBar1;
		private GroupBox groupBox1;

		public BasicWaitForm(string text)
		{
			InitializeComponent();
			lblText.Text = text; 
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BasicWaitForm));
			lblText = new Label();
			progressBar1 = new ProgressBar();
			groupBox1 = new GroupBox();
			groupBox1.SuspendLayout();
			SuspendLayout();

			resources.ApplyResources(lblText, "lblText");
			lblText.Name = "lblText";

			resources.ApplyResources(progressBar1, "progressBar1");
			progressBar1.Name = "progressBar1";
			progressBar1.Style = ProgressBarStyle.Marquee;

			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Controls.Add(progressBar1);
			groupBox1.Controls.Add(lblText);
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;

			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = Color.White;
			ControlBox = false;
			Controls.Add(groupBox1);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Name = "BasicWaitForm";
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			ResumeLayout(false);
		}
	}
}
