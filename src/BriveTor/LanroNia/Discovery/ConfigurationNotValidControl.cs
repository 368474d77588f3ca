using System;
using System.Windows.Forms;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.LanroNia.Discovery
{
    /// <summary>
    /// controller for if the configuation of BriveTor SysTrack is not valid / no SysTrack configured
    /// </summary>
    public partial class ConfigurationNotValidControl : UserControl
    {
        /// <summary>
        /// points to the host objects - used to access the SysTrack DB connection
        /// </summary>
        public IHostLakesideDiscovery Host { private get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        public ConfigurationNotValidControl() { InitializeComponent(); }

        /// <summary>
        /// raised when the connection has been reconfigured or refreshed and tested successfully
        /// </summary>
        public event EventHandler ConnectionReconfigured;

        /// <summary>
        /// when confguration is clicked, start config or alert to cofiguration completion on success
        /// </summary>
        private void buttonConfiguration_Click(object sender, EventArgs e)
        {
            // TestConfig runs only when ShowConfig returns true. ConnectionReconfigured is raised
            // only if TestConfig does not throw; otherwise the exception message is shown instead.
            // Host must be set before either button is clicked.
            if (Host.ShowConfig())
            { 
                try
                {
                    Host.TestConfig();
                    ConnectionReconfigured?.Invoke(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    ExceptionMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// pass on an exception message set - displays if the error is not just no config
        /// </summary>
        public string ExceptionMessage
        {
            set 
            {
                // An exact, case-sensitive match on these two texts shows the "not configured"
                // view. Any other wording, including a reworded version of these messages, falls
                // through to the error view with the raw message.
                if (value == "The database connection has not been configured." || value == "The configured database connection is not valid.")
                {
                    discoveryInformation1.SubHeadingText = "Currently BriveTor is not able to connect to a SysTrack database. If you have access to SysTrack, click Configuration above to configure the connection.";
                    discoveryInformation1.ErrorMessage = string.Empty;
                    discoveryInformation1.MoreInfo = string.Empty;
                }
                else
                {
                    discoveryInformation1.SubHeadingText = "The connection to the SysTrack database has failed with the following error message:";
                    discoveryInformation1.ErrorMessage = value;
                    discoveryInformation1.MoreInfo = "If necessary, click Configuration above to re-configure the connection.";
                }
            }
        }

        /// <summary>
        /// delegate type for when the user clicsk for help
        /// </summary>
        /// <param name="context">the point of the help request</param>
        public delegate void RequestHelp(HelpMapping context);

        /// <summary>
        /// event for forwarding user requests for help
        /// </summary>
        public event RequestHelp OnRequestHelp;

        /// <summary>
        /// called when the action link is clicked, show hup for create discoveries form
        /// </summary>
        private void discoveryInformation1_OnActionLinkClicked()
        {
            OnRequestHelp?.Invoke(HelpMapping.DiscoveryInstallActionLink);
        }

        /// <summary>
        /// called when the help link is clicked, show help for configuration or pre-reqs
        /// </summary>
        private void discoveryInformation1_OnHelpLinkClicked()
        {
            OnRequestHelp?.Invoke(HelpMapping.DiscoveryInstallHelpLink);
        }

        /// <summary>
        /// Retests the current configuration without opening the dialog. Success and failure are
        /// handled as for the Configuration button.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                Host.TestConfig();
                ConnectionReconfigured?.Invoke(this, new EventArgs());
            }
            catch (Exception ex)
            {
                ExceptionMessage = ex.Message;
            }
        }
    }
}
