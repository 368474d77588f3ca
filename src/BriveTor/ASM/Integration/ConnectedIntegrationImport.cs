using System.Diagnostics;
using BriveTor.ASM.Common;
using BriveTor.ASM.Integration.SCCMExportWizard;
using ASMMoe = BriveTor.ASM.Facades.ASMMoe;

namespace BriveTor.ASM.Integration
{
    /// <summary>
    /// Runs the AD/ConfigMgr import wizard (IntegrationImportController) inside the main window, and answers its
    /// requests from the server: the ConfigMgr state data and the export tool download.
    /// </summary>
    internal partial class ConnectedIntegrationImport : BaseForm
    {
        private readonly IntegrationImportController _controller;

        public ConnectedIntegrationImport()
            : base(UIHelper.HelpMapping.SCCMConnectedImport)
        {
            InitializeComponent();
            _controller = new IntegrationImportController(wizardHost, WizardMode.Embedded);
            wizardHost.WizardController = _controller;
            // stateData is filled with the server's ConfigMgr state XML; site is ignored.
            _controller.OnRequestSCCMStateData += (site, stateData) => stateData.LoadXml(ASMMoe.GetSCCMStateData());
            // The server's string is appended to WebServicesBaseUrl, and the joined URL is opened.
            _controller.OnRequestExportToolDownload += () => Process.Start(WebServiceFactory.WebServicesBaseUrl + ASMMoe.PrepareExportToolDownload());
            // Assigned rather than subscribed, so this is the only upload handler.
            _controller.OnUploadExtractedData = IntegrationImportWizardEx.UploadAndImport;
        }
    }
}
