using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.EmbeddedWizard;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using TaskManager;

namespace BriveTor.ASM.Import.OS
{
    /// <summary>
    /// Loads the snapshot MSI to the server through the task manager's ASMLoadOSSnapshotTask, then moves on.
    /// </summary>
    public class OSImportWizardPage : DesignableImportOSWizardPage
    {
        private const string TaskManagerAppName = "OS Image Import";

        private GuiTaskBroker taskBroker;
        private ImportOSData importData;
        private Label lblStatus;

        public OSImportWizardPage()
        {
            lblStatus = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, BackColor = Color.White };
            Controls.Add(lblStatus);
        }

        public override void OnShown(ImportOSData data)
        {
            importData = data;
            ImportOSTargetInfo info = data.Info;

            // an existing image chosen without a new snapshot: nothing to load
            if (string.IsNullOrEmpty(info.MsiPath))
            {
                RaiseRequestNext();
                return;
            }

            // Buttons stay disabled while the load runs; on failure only Previous is enabled
            // again.
            EnableWizardButtons(false);
            lblStatus.Text = "Scheduled";

            // 0 means nothing to overwrite, which also writes OverwriteExisting='False'.
            int existingImageId = info.ExistingImage != null ? info.ExistingImage.Imageid : 0;
            // Name and description go inside single-quoted XML attributes, so they are escaped;
            // the invariant culture keeps "True" and the ids the same on every locale.
            string taskConfigXml = string.Format(CultureInfo.InvariantCulture,
                "<TaskConfig><ASMLoadOSSnapshotTask OverwriteExisting='{0}' ExistingOSID='{1}' Name='{2}' Description='{3}'/></TaskConfig>",
                (existingImageId != 0).ToString(CultureInfo.InvariantCulture), existingImageId.ToString(CultureInfo.InvariantCulture),
                SecurityElement.Escape(info.Name), SecurityElement.Escape(info.Description));

            // Each visit to the page starts a fresh broker, so the previous one is disposed first.
            if (taskBroker != null)
            {
                taskBroker.Dispose();
            }
            taskBroker = new GuiTaskBroker(this, TaskManagerAppName, TaskManagerAppName, WebServiceFactory.WebServicesServer,
                                           WebServiceFactory.WebServicesBaseUrl, taskConfigXml, UserProfile.Instance.Session, 1);
            taskBroker.TaskStatusChanged += OnTaskStatusChanged;
            taskBroker.Start(new List<GuiTaskBroker.FileTasks> { new GuiTaskBroker.FileTasks(info.MsiPath) });
            taskBroker.Finished += OnImportFinished;
        }

        public override void OnNext(ImportOSData data)
        {
            // Keeps the wizard on this page while the load is still running.
            CancelNext = taskBroker != null && taskBroker.TasksRunning();
        }

        private void OnTaskStatusChanged(GuiTaskBroker.TaskStatus status)
        {
            lblStatus.Text = string.IsNullOrEmpty(status.StatusLineTwo) ? status.StatusLineOne : status.StatusLineOne + Environment.NewLine + status.StatusLineTwo;
        }

        private void OnImportFinished(object sender, EventArgs e)
        {
            // Unsubscribed so a further Finished from this broker cannot run the completion twice.
            taskBroker.Finished -= OnImportFinished;
            // Only one file is ever started, so it is the first entry.
            GuiTaskBroker.FileTasks file = taskBroker.Files[0];
            // Any task left incomplete counts as a failure.
            if (file.CompletedTaskCount < file.TaskCount)
            {
                // the status line says why; the user goes back to pick another snapshot
                EnableWizardButton(WizardButtonType.Previous, true);
                return;
            }

            ImportOSTargetInfo info = importData.Info;
            // The new image's id is looked up by exact name among the loaded images; with no match
            // ImageId stays 0.
            OSImageItem image = PlatformFacade.GetLoadedImages().FirstOrDefault(i => i.ImageName == info.Name);
            if (image != null)
            {
                info.ImageId = image.Imageid;
            }
            // Shown in the finish page's list of completed tasks.
            importData.ProcessedTaskNames.Add(string.Format("Imported the OS image \"{0}\"", info.Name));

            EnableWizardButtons(true);
            RaiseRequestNext();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && taskBroker != null)
            {
                taskBroker.Dispose();
                taskBroker = null;
            }
            base.Dispose(disposing);
        }
    }
}
