using System.Windows.Forms;
using TaskManager.Tasks;

namespace AppCapture
{
	/// <summary>
	/// The wizard page of a command that shows a page: its description and command line, run with Execute.
	/// </summary>
	internal class CommandWizardPage : IWizardPage
	{
		private VMExecutionProfile.Command _cmd;
		private CommandWizardControl _control = new CommandWizardControl();

		/// <summary>
		/// The command line is built once here; later changes to the input file or output names do
		/// not reach the page.
		/// </summary>
		public CommandWizardPage(VMExecutionProfile.Command cmd, string input_file, string output_folder, string output_filename)
		{
			_cmd = cmd;
			_control.lblDescription.Text = cmd.Description;
			_control.txtCommandLine.Text = cmd.BuildCommandLine(input_file, output_folder, output_filename);
		}

		public string HeaderText
		{
			get { return _cmd.HeaderText; }
		}

		public Control PageControl
		{
			get { return _control; }
		}

		/// <summary>
		/// This page never ends the wizard: back and next stay enabled and finish stays off.
		/// </summary>
		public bool EnablePrevious
		{
			get { return true; }
		}

		public bool EnableNext
		{
			get { return true; }
		}

		public bool EnableFinish
		{
			get { return false; }
		}
	}
}
