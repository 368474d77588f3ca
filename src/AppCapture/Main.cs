/*
 * Hosts the capture wizard: the form creates an ExecutionProfileWizardModel, wraps it in a Wizard
 * control that fills the window, and routes the wizard's four button events to the model's
 * handlers.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TaskManager;
using TaskManager.Tasks;
using Microsoft.Win32;
using System.Xml.Serialization;

namespace AppCapture
{
	public class Main : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		public Main()
		{
			InitializeComponent();
			this.Icon = Images.brivetor;

			ExecutionProfileWizardModel model = new ExecutionProfileWizardModel();
			Wizard w = new Wizard(model);
			w.Visible = true;
			w.Dock = DockStyle.Fill;
			w.CancelClicked += new Wizard.ButtonClicked(model.CancelClicked);
			w.NextClicked += new Wizard.ButtonClicked(model.NextClicked);
			w.PreviousClicked += new Wizard.ButtonClicked(model.PreviousClicked);
			w.FinishedClicked += new Wizard.ButtonClicked(model.FinishedClicked);

			// Escape triggers the wizard's Cancel button and Enter triggers its Next button.
			this.CancelButton = w.btnCancel;
			this.AcceptButton = w.btnNext;

			this.Controls.Add(w);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			this.SuspendLayout();
			// 
			// Main
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Icon = Images.brivetor;
			this.Name = "Main";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
