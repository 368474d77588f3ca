using System.Collections.Generic;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.LanroNia.VMManagement;
using VSphereVMPlugin.Properties;

namespace VSphereVMPlugin
{
    /// <summary>
    /// The vSphere host (vCenter or ESX) and its login; the test logs on to its SDK url
    /// (kept in the configuration for the later pages and the VM execution) and lists its VMs.
    /// </summary>
    public class HostDetailsPage : HostDetailsPageBase
    {
        public HostDetailsPage(IWizard host)
            : base(host, Resources.HostDetailsPage_InitializeComponent_Hostname___IP_Address, Resources.HostDetailsPage_InitializeComponent_Username,
                   Resources.HostDetailsPage_InitializeComponent_Password, "Test", Resources.HostDetailsPage_InitializeComponent_Success)
        {
        }

        /// <summary>
        /// Writes "url" into config before logging on, so later pages and the VM execution find it.
        /// config must already hold "hostname".
        /// </summary>
        protected override string TestLogon(Dictionary<string, string> config)
        {
            config["url"] = VSphereCommon.ConstructSdkUrl(config["hostname"]);
            return VSphereCommon.TryVSphereLogin(config);
        }

        public override int HelpContext
        {
            get { return 16303; }
        }

        public override string Title
        {
            get { return "vSphere host"; }
        }

        public override string SubTitle
        {
            get { return "Enter the vSphere host and the login to connect with"; }
        }
    }
}
