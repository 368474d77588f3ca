/*
 * Collects the domain controller, user name and password, and checks them before the wizard may
 * move past this page. The first Next starts a background logon attempt and refuses to advance.
 * When the attempt succeeds, the completion handler marks the credentials verified and calls the
 * controller's OnNext again, which re-enters OnNext here and copies the values into the shared
 * wizard data. While the check runs, the inputs are disabled and the wizard buttons are restricted
 * by wizard mode.
 */
#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Controls;
using System.DirectoryServices.Protocols;
using System.Threading;
using BriveTor.ASM.Common;
using System.ComponentModel;
using BriveTor.ASM.Integration.Ads;
#endregion

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public partial class ADServerDetailsPage : WizardPageBase<IntegrationImportGlobalData>
    {
        /// <summary>
        /// These fields are shared between the UI thread and the worker. The _verify fields are
        /// snapshots of the text boxes taken before the worker starts, so the worker never reads
        /// the controls.
        /// </summary>
        private BackgroundWorker _bwverifyworker;
        /// <summary>
        /// Reset by Activate, so each visit to the page must verify again before Next succeeds.
        /// </summary>
        private bool _credentialsverified;
        private ManualResetEvent _cancel;
        private string _verifydomaincontroller;
        private string _verifyusername;
        private string _verifypassword;

        public ADServerDetailsPage()
            : base("Active Directory Connection Details", "Enter the server details and your credentials", "Need help?", UIHelper.HelpMapping.AdsPage)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The details of the domain controller that is to be contacted to determine group memberships.
        /// </summary>
        public string DomainController
        {
            get
            {
                return txtDomaincontroller.Text;
            }
        }

        /// <summary>
        /// The username of the account to be used to contact the domain controller.
        /// </summary>
        public string Username
        {
            get
            {
                return txtUsername.Text;
            }
        }

        /// <summary>
        /// The password of the user to be used ti contact the domain controller.
        /// </summary>
        public string Password
        {
            get
            {
                return txtPassword.Text;
            }
        }

        private void SetGUIWorking(bool working)
        {
            lblDomain.Enabled = !working;
            lblUsername.Enabled = !working;
            lblPassword.Enabled = !working;
            txtDomaincontroller.Enabled = !working;
            txtUsername.Enabled = !working;
            txtPassword.Enabled = !working;
            picWorking.Visible = working;
            lblMessage.Visible = working;
            lblMessage.Text = "Attempting logon";

            // Only the Normal and External modes change buttons here. In Normal mode, Next is held
            // back while working. In External mode, only Cancel is offered while working and only
            // OK afterwards.
            if (Data.Wizardmode == WizardMode.Normal)
            {
            if (working)
                {
                Host.WizardController.SetButtonStates(ButtonConfiguration.AllExceptNext);
            }
            else
            {
                Host.WizardController.SetButtonStates(ButtonConfiguration.AllExceptFinish);
            }
            }
            if (Data.Wizardmode == WizardMode.External)
            {
                if (working)
                {
                    Host.WizardController.SetButtonStates(ButtonConfiguration.OnlyCancel);
                }
                else
                {
                    Host.WizardController.SetButtonStates(ButtonConfiguration.OnlyOK);
                }
            }
        }
        
        public override void Activate()
        {
            // The fields are reloaded from the shared data, and verification starts over, on every
            // activation.
            _credentialsverified = false;
            SetGUIWorking(false);
            txtDomaincontroller.Text = Data.ADDomainController;
            txtUsername.Text = Data.ADUsername;
            txtPassword.Text = Data.ADPassword;

            if (Data.Wizardmode == WizardMode.Normal)
            {
            lblHeader.Visible = true;
            }
            if (Data.Wizardmode == WizardMode.External)
            {
                lblHeader.Visible = false;
            }
            if (Data.Wizardmode == WizardMode.Normal)
            {
            BackColor = SystemColors.ControlLightLight;
            }
            if (Data.Wizardmode == WizardMode.External)
            {
                BackColor = SystemColors.Control;
            }


            base.Activate();
        }

        private bool ValidateControls()
        {
            // Counts empty boxes. Any count above zero sets the prompt in DataDoer.Message and
            // returns false; zero clears the message.
            int intemptycontrols = 0;

            if (txtDomaincontroller.Text == "")
            {
                intemptycontrols++;
            }

            if (txtUsername.Text == "")
            {
                intemptycontrols++;
            }

            if (txtPassword.Text == "")
            {
                intemptycontrols++;
            }

            if (intemptycontrols > 0)
            {
                DataDoer.Message = "Please enter all of the requested server details."; ;
                return false;
            }
            DataDoer.Message = "";
            return true;
        }

        private void StartVerifyCredentials()
        {
            // A new worker and cancel event are built for each attempt, so handlers from an
            // earlier attempt are not attached to this one.
            _bwverifyworker = new BackgroundWorker();
            _bwverifyworker.DoWork += _bwverifyworker_DoWork;
            _bwverifyworker.RunWorkerCompleted += _bwverifyworker_RunWorkerCompleted;
            _cancel = new ManualResetEvent(false);
			SetGUIWorking(true);
            // The values are copied on the UI thread before RunWorkerAsync because the worker must
            // not touch WinForms controls.
            _verifydomaincontroller = txtDomaincontroller.Text;
            _verifyusername = txtUsername.Text;
            _verifypassword = txtPassword.Text;
            _bwverifyworker.RunWorkerAsync();
        }

        void _bwverifyworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetGUIWorking(false);
			string resulterrormessage = (string)e.Result;
            // An empty string means success. Any other text is the exception message from
            // VerifyCredentials, and the page stays put.
            if (resulterrormessage != "")
            {
                MessageBox.Show("Logon failed due to the following error: " + resulterrormessage);
                return;
            }
            _credentialsverified = true;
            // This re-enters this page's OnNext with _credentialsverified now true, which saves
            // the values and lets the wizard advance.
            Host.WizardController.OnNext();
        }

        void _bwverifyworker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = VerifyCredentials();
        }

        string VerifyCredentials()
		{
			try
			{
				// The connection gets the unsignaled cancel event and a ten-minute TimeSpan. Any
				// exception from building or opening it becomes the returned message.
				Ads.Connection adsconn = new Ads.Connection(_cancel, new TimeSpan(0, 10, 0));
				adsconn.Open(_verifydomaincontroller, _verifyusername, _verifypassword);
				return "";
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
        }

        public override bool OnNext()
        {
            // Values reach the shared data only after a successful check, so unverified
            // credentials are never stored.
            if (_credentialsverified)
            {
                Data.ADDomainController = txtDomaincontroller.Text;
                Data.ADUsername = txtUsername.Text;
                Data.ADPassword = txtPassword.Text;
            }
            
            if (!_credentialsverified )
            {
                StartVerifyCredentials();
            }
            // Returns false while a check is pending, and the completion handler drives the
            // advance later.
            return _credentialsverified;
        }
    }
}
