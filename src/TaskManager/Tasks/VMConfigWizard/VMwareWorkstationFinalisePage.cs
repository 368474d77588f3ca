/*
 * Wizard page that turns four radio buttons into a VMware Workstation stop action and stores it on
 * the shared provider context when the user moves forward.
 */
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.ASM.Common;

namespace TaskManager.Tasks.VMConfigWizard {
	/// <summary>
	/// A wizard page to collect virtual machine details for the VMware Workstation provider
	/// </summary>
	internal partial class VMwareWorkstationFinalisePage : UserControl, IWizardPage {
		private VMConfigWizard _host;
		#region Constructor
		/// <summary>
		/// Initialise a new instance of the VMwareWorkstationFinalisePage class
		/// </summary>
		/// <param name="host"></param>
		public VMwareWorkstationFinalisePage(VMConfigWizard host) {
			_host = host;
			InitializeComponent();
		}
		#endregion
		#region Interface IWizardPage

		public bool Activate(bool forward) {
			return true;
		}

		/// <summary>
		/// The radios share one container, so at most one is checked and power off starts checked;
		/// any state other than the first three falls through to LeaveRunning.
		/// </summary>
		public bool Next() {
			if (radPowerOff.Checked)
				Context.stop_action = VMwareWorkstationContext.StopAction.PowerOff;
			else if (radSuspend.Checked)
				Context.stop_action = VMwareWorkstationContext.StopAction.Suspend;
			else if (radRevert.Checked)
				Context.stop_action = VMwareWorkstationContext.StopAction.Revert;
			else
				Context.stop_action = VMwareWorkstationContext.StopAction.LeaveRunning;
			// Always true, so this page never blocks the wizard from advancing.
			return true;
		}

		public bool Previous() {
			return true;
		}

		/// <summary>
		/// Nothing to release, since the page keeps no state beyond the radio selection.
		/// </summary>
		public void Cleanup() {
		}

		public int HelpContext {
			get { return 16264/*@HelpContext*/; }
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
