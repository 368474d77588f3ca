/*
 * Wizard page that records how the selected VM should be left afterwards, storing the choice as a
 * VMState in the XenServerContext that the wizard host shares.
 */
using System;
using System.Windows.Forms;
using BriveTor.LanroNia.VMManagement;
using XenAPI;

namespace XenServerVMPlugin
{
    public partial class VMStateSelection : UserControl, IWizardPage
    {
        IWizard _host;

        public VMStateSelection(IWizard host)
        {
            InitializeComponent();

            _host = host;
        }

        /// <summary>
        /// Unspecified and PowerOffSnapshot both fall to the default case, so power off and
        /// snapshot is preselected on a first visit.
        /// </summary>
        public bool Activate(bool forward)
        {
            pnlWait.Visible = false;

            switch (this.Context.CleanupState)
            {

                case VMState.LeaveAlone:
                    this.optLeaverunning.Checked = true;
                    break;
                case VMState.Revert:
                    this.optRevertsnap.Checked = true;
                    break;
                case VMState.SuspendSnapshot:
                    this.optSuspendsnap.Checked = true;
                    break;
                default:
                    this.optPoweroffsnap.Checked = true;
                    break;
            }

            return true;


        }


        /// <summary>
        /// Because of this reset, coming forward again makes Activate show the power-off default,
        /// not the earlier choice.
        /// </summary>
        public bool Previous()
        {
            // Clear the cleanup state
            this.Context.CleanupState = VMState.Unspecified;

            return true;
        }



        /// <summary>
        /// The cast throws InvalidCastException if the host's ProviderContext is not a
        /// XenServerContext.
        /// </summary>
        private XenServerContext Context
        {
            get
            {
                return (XenServerContext)_host.ProviderContext;
            }
        }


        /// <summary>
        /// If no button is checked it falls back to PowerOffSnapshot, so Next always stores a
        /// definite state and never blocks.
        /// </summary>
        public bool Next()
        {


            // Read the cleanup state
            if (optLeaverunning.Checked) 
                this.Context.CleanupState = VMState.LeaveAlone;
            else if (optPoweroffsnap.Checked)
                this.Context.CleanupState = VMState.PowerOffSnapshot;
            else if (optRevertsnap.Checked)
                this.Context.CleanupState = VMState.Revert;
            else if (optSuspendsnap.Checked)
                this.Context.CleanupState = VMState.SuspendSnapshot;
            else
                this.Context.CleanupState = VMState.PowerOffSnapshot;

            return true; 
        }

        public void Cleanup()
        {

        }

        public int HelpContext { get { return 16276; } }

        public string Title { get { return "Virtual machine state"; } }

        public string SubTitle { get { return "Specify how the wizard should leave the virtual machine"; } }

        private void VMStateSelection_Load(object sender, EventArgs e)
        {

        }
    }
}
