/*
 * Hosts the first-run wizard in a form. It creates a controller bound to this form, passes it the
 * parent window, and closes when the controller reports finish or cancel. Closing saves settings
 * only while the progress page is current.
 */
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WizardFramework;
using System.Windows.Forms;
namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
public class FirstRunWizardEx : WizardHostWorkFlowForm
{
	private FirstRunWizardController _controller;
	private System.ComponentModel.IContainer components;
	public FirstRunWizardEx(ASMParent asmparent)
	{
		this.InitializeComponent();
		this._controller = new FirstRunWizardController(this);
        // Set after the controller's constructor has already created the data doer that this
        // setter passes the parent on to.
        this._controller.AsmParent = asmparent;
		base.WizardController = this._controller;
		this._controller.OnWizardFinished += new FirstRunWizardController.WizardFinished(this._controller_OnWizardFinished);
		base.HelpContextOverride = HelpMapping.ConfigureModulesWizard;
	}
	private void _controller_OnWizardFinished()
	{
		base.Close();
	}
	private void FirstRunWizardEx_Load(object sender, System.EventArgs e)
	{
	}
	/// <summary>
	/// Runs on any close, including the one triggered by the finished event, so finishing from the
	/// progress page saves the same settings a second time.
	/// </summary>
	private void FirstRunWizardEx_FormClosing(object sender, FormClosingEventArgs e)
	{
		if (this._controller.IsLastPage())
		{
			this._controller.SaveSettings();
		}
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		this.SuspendLayout();
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(674, 452);
		base.MinimizeBox = false;
		base.Name = "FirstRunWizardEx";
		base.ShowInTaskbar = false;
		this.Text = "Configure Modules Wizard";
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FirstRunWizardEx_FormClosing);
		this.Load += new System.EventHandler(this.FirstRunWizardEx_Load);
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
}
