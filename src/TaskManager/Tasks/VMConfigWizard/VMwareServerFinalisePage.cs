using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.ASM.Common;

namespace TaskManager.Tasks.VMConfigWizard {
	/// <summary>
	/// A wizard page to collect virtual machine detils for the VMware Server provider
	/// </summary>
	internal partial class VMwareServerFinalisePage : UserControl, IWizardPage {
		private VMConfigWizard _host;
		#region Constructor
		/// <summary>
		/// Initialise a new instance of the VMwareServerFinalisePage class
		/// </summary>
		/// <param name="host"></param>
		public VMwareServerFinalisePage(VMConfigWizard host) {
			_host = host;
			InitializeComponent();
		}
		#endregion
		#region Interface IWizardPage

		/// <summary>
		/// Nothing to load or check, so the page can always be entered.
		/// </summary>
		public bool Activate(bool forward) {
			return true;
		}

		/// <summary>
		/// Any choice other than power off, suspend or revert counts as LeaveRunning. Once a stop
		/// action is set, the VM page's Cleanup no longer prompts.
		/// </summary>
		public bool Next() {
			if (radPowerOff.Checked)
				Context.stop_action = VMwareServerContext.StopAction.PowerOff;
			else if (radSuspend.Checked)
				Context.stop_action = VMwareServerContext.StopAction.Suspend;
			else if (radRevert.Checked)
				Context.stop_action = VMwareServerContext.StopAction.Revert;
			else
				Context.stop_action = VMwareServerContext.StopAction.LeaveRunning;
			return true;
		}

		public bool Previous() {
			return true;
		}

		public void Cleanup() {
		}

		public int HelpContext {
			get { return 16268/*@HelpContext*/; }
		}

		public string Title {
			get { return "Virtual machine state"; }
		}

		public string SubTitle {
			get { return "Specify how the wizard should leave the virtual machine"; }
		}
		#endregion
	}
}
