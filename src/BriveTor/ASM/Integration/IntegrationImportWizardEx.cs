using System;
using System.IO;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using ASMMoe = BriveTor.ASM.Facades.ASMMoe;
using BriveTor.ASM.Integration.SCCMExportWizard;

namespace BriveTor.ASM.Integration
{
    /// <summary>
    /// The client's side of the AD/ConfigMgr import wizard: the data the wizard extracts is uploaded to the server
    /// (FileUpload), queued there for import, and the import task is polled until it ends.
    /// </summary>
    public static class IntegrationImportWizardEx
    {
        /// <summary>
        /// Segments are 1024 * 1024 = 1,048,576 bytes. Three retries allow up to 4 attempts, and
        /// each wait may last 5 minutes.
        /// </summary>
        private const int SEGMENT_SIZE = 1024 * 1024;
        private const int RETRIES = 3;
        private static readonly TimeSpan Timeout = TimeSpan.FromMinutes(5);

        public delegate void UploadExtractedData(string description, Stream stream, UploadProgressCallback uploadCallback, ImportProgressCallback importCallback);
        public delegate void UploadProgressCallback(object obj, UploadStatus status, long sent, long length, string reason);
        public delegate void ImportProgressCallback(object obj, StatusEnum status);

        /// <summary>
        /// Uploads the extracted data, queues its import and reports the import task's status until it has finished
        /// </summary>
        public static void UploadAndImport(string description, Stream stream, UploadProgressCallback uploadCallback, ImportProgressCallback importCallback)
        {
            // No cancel event is passed, so the upload's waits end only by completion or timeout.
            FileUpload upload = new FileUpload(Facades.BaseFacade.UserProfile.Session, SEGMENT_SIZE, RETRIES, Timeout, null);
            if (uploadCallback != null)
                upload.Callback += uploadCallback;

            byte[] hash = upload.Upload(description, stream, null);
            // A null hash means the upload was cancelled, so nothing is queued.
            if (hash == null)
                return;

            ServerTaskPoller poller = new ServerTaskPoller(ASMMoe.QueueImport(description, hash));
            if (importCallback != null)
                poller.StatusPolled += (sender, status) => importCallback(sender, status);
            poller.Start();
        }
    }
}
