using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using BriveTor.ASM;
using BriveTor.ASM.Profiles;
using TaskManager;
using TaskManager.Tasks;

namespace LanroNiaAutomation
{
    /// <summary>
    /// The automation's import: the MSI files the automation file lists, loaded to the server by the TaskManager in the
    /// client (the import view's MSI tasks); ClientSideImportComplete once the tasks of every file have finished.
    /// </summary>
    internal class Importer
    {
        /// <summary>
        /// Raised once the broker reports Finished for the tasks started by Run.
        /// </summary>
        public delegate void ClientSideImportComplete();

        public event ClientSideImportComplete OnClientSideImportComplete;

        private GuiTaskBroker _tm;

        public Importer()
        {
            Applications = new List<string>();
        }

        // The MSI files to import
        public List<string> Applications { get; private set; }

        public void Clear()
        {
            Applications.Clear();
        }

        public void Run(ASMParent parent, LoggingWindow logwindow)
        {
            XmlDocument task_config_xml = new XmlDocument();
            XmlElement root = (XmlElement)task_config_xml.AppendChild(task_config_xml.CreateElement("TaskConfig"));
            BriveTorLoadConfiguration.buildMSIXml(root, UserProfile.Instance.SFTIntermediateFolder, false, UserProfile.Instance.SaveMsiDetailExtractorTaskLogs);

            string app_title = string.Format("{0} - Automation", System.Windows.Forms.Application.ProductName);
            // SynchronizationContext.Current is captured on the thread that calls Run, and is null
            // when that thread has none.
            _tm = new GuiTaskBroker(SynchronizationContext.Current, app_title, app_title, WebServiceFactory.WebServicesBaseUrl,
                                    task_config_xml.OuterXml, UserProfile.Instance.Session, UserProfile.Instance.TMThreadCount);
            _tm.ResultsDir = UserProfile.Instance.FilesLogLocation;
            _tm.TaskStatusChanged += status =>
            {
                // With no log window, status changes are dropped; the import still runs.
                if (logwindow != null)
                    logwindow.AppendToOutput(status.Name + ": " + status.StatusLineOne + " " + status.StatusLineTwo);
            };
            _tm.Finished += (sender, e) =>
            {
                // Raised only if a handler is attached; the event is unset until a caller
                // subscribes.
                if (OnClientSideImportComplete != null)
                    OnClientSideImportComplete();
            };
            // One FileTasks per listed file, in list order; files added after Start are not part
            // of this run.
            _tm.Start(Applications.Select(file => new GuiTaskBroker.FileTasks(file)).ToList());
        }
    }
}
