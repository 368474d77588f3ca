using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.LanroNia.VMManagement;
using HyperVVMPlugin.Properties;

namespace HyperVVMPlugin
{
    /// <summary>
    /// The Hyper-V host and its login (both left blank for this machine); the test connects to its virtualization WMI
    /// namespace.
    /// </summary>
    public class HostDetailsPage : HostDetailsPageBase
    {
        public HostDetailsPage(IWizard host)
            : base(host, Resources.HostDetailsPage_InitializeComponent_Hostname___IP_Address, Resources.HostDetailsPage_InitializeComponent_Username__leave_blank_for_localhost_,
                   Resources.HostDetailsPage_InitializeComponent_Password__leave_blank_for_localhost_, Resources.HostDetailsPage_InitializeComponent_Test, Resources.HostDetailsPage_InitializeComponent_Success)
        {
        }

        /// <summary>
        /// An empty string means the test passed; otherwise it is the message to show. A host
        /// without the virtualization namespace fails without an exception.
        /// UnauthorizedAccessException is caught before the general case so permission failures get
        /// their own message.
        /// </summary>
        protected override string TestLogon(Dictionary<string, string> config)
        {
            try
            {
                if (!new WmiConnection(config).NamespaceExists(HyperVClient.VirtualizationNamespace))
                {
                    return string.Format(Resources.Hyper_V_Management_The_Hyper_V_connection_failed_because_Hyper_V_does_not_exist_on_the_specified_server__or_DCOM_is_not_enabled__Full_Error___0_, HyperVClient.VirtualizationNamespace);
                }
            }
            catch (UnauthorizedAccessException e)
            {
                return string.Format(Resources.Hyper_V_Management_The_Hyper_V_connection_failed_due_to_insufficient_permissions__Full_error___0_, e.Message);
            }
            catch (Exception e)
            {
                return string.Format(Resources.Hyper_V_Management_The_connection_to_the_Hyper_V_server_failed_due_to_the_following_error___0_, e.Message);
            }
            return string.Empty;
        }

        public override int HelpContext
        {
            get { return 16313; }
        }

        public override string Title
        {
            get { return Resources.Hyper_V_Management_Hyper_V_Host_Details; }
        }

        public override string SubTitle
        {
            get { return Resources.Hyper_V_Management_Hyper_V_host_and_login_information; }
        }
    }
}
