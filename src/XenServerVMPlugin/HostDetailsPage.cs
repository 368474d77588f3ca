using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.VMWrapper;
using BriveTor.LanroNia.VMManagement;
using XenAPI;

namespace XenServerVMPlugin
{
    /// <summary>
    /// The XenServer host and its login; the test logs on to the host's XenAPI.
    /// </summary>
    public class HostDetailsPage : HostDetailsPageBase
    {
        public HostDetailsPage(IWizard host)
            : base(host, "Hostname / IP Address", "Username", "Password", "Test", "Success")
        {
        }

        protected override string TestLogon(Dictionary<string, string> config)
        {
            // Connects to the XenAPI on port 443 after decrypting the stored username and
            // password. A failed login throws, so the empty string is returned only after success.
            Session session = new Session(config["hostname"], 443);
            session.login_with_password(TokenStore.Decrypt(config["username"]), TokenStore.Decrypt(config["password"]));
            return string.Empty;
        }

        public override int HelpContext { get { return 16273; } }

        public override string Title { get { return "XenServer host"; } }

        public override string SubTitle { get { return "Enter the XenServer host and the login to connect with"; } }
    }
}
