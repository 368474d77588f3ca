using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ionic.Zip;

namespace AppCapture
{
    /// <summary>
    /// The full-screen capture: the welcome text and the profile's tasks on the left, the log on the right. It runs
    /// the capture of a manifest, of a package exported by the self-provisioning editor (the manifest, its profile and
    /// the fixup naming the input file and results folder on this machine), or resumes one after a reboot.
    /// </summary>
    public class MainFullScreen : Form
    {
        private readonly SplitContainer _split = new SplitContainer { Dock = DockStyle.Fill };
        private readonly Controls.TaskListControl _tasks_ctrl = new Controls.TaskListControl { Dock = DockStyle.Fill };
        private readonly Controls.LogPanelControl _log_ctrl;
        private readonly Label _lblWelcome = new Label { Dock = DockStyle.Top, Height = 60, Padding = new Padding(12, 12, 12, 0) };
        private readonly PictureBox _picLogo = new PictureBox { Dock = DockStyle.Right, Width = 120, SizeMode = PictureBoxSizeMode.Zoom };
        private readonly Label _lblStatus = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(12, 0, 0, 0) };
        private readonly Button _btnClose = new Button { Text = "Close", Dock = DockStyle.Right, Width = 90 };
        private readonly CaptureManifest _manifest;
        private readonly string _load_error;
        private readonly ExecutionProfileRestart _restart_data;
        private readonly string _package_path;
        private ExecutionProfileModelFullScreen _model;

        public MainFullScreen(string path, ExecutionProfileRestart restart_data)
        {
            Text = "Application capture";
            WindowState = FormWindowState.Maximized;
            Size = new Size(1024, 700);
            Icon = Images.brivetor;

            _log_ctrl = new Controls.LogPanelControl(_split) { Dock = DockStyle.Fill };
            var header = new Panel { Dock = DockStyle.Top, Height = 60 };
            // The logo is added after the welcome text, so it docks first and takes the right edge
            // before the text fills the top.
            header.Controls.AddRange(new Control[] { _lblWelcome, _picLogo });
            var status = new Panel { Dock = DockStyle.Bottom, Height = 36, Padding = new Padding(6) };
            status.Controls.AddRange(new Control[] { _lblStatus, _btnClose });
            // Fill controls come first in each list. WinForms docks later-added controls first, so
            // the header and status bar take their strips and the Fill control gets the rest.
            _split.Panel1.Controls.AddRange(new Control[] { _tasks_ctrl, header });
            _split.Panel2.Controls.Add(_log_ctrl);
            Controls.AddRange(new Control[] { _split, status });
            _btnClose.Click += delegate { Close(); };

            // A resumed capture removes its Startup shortcut so it isn't started again at the next
            // logon.
            if (restart_data != null)
            {
                File.Delete(RestartShortcutPath);
            }
            // A fresh capture gets restart data holding only the manifest path, so _restart_data
            // is never null.
            _restart_data = restart_data ?? new ExecutionProfileRestart { CaptureManifestPath = path };
            // The comparison is case-sensitive: only the lowercase extension is opened as a
            // package.
            if (Path.GetExtension(path) == ".appcapture_pkg")
            {
                _package_path = path;
            }
            try
            {
                _manifest = IsPackage ? OpenPackage(path) : LoadManifest(path);
            }
            catch (Exception ex)
            {
                _load_error = String.Format("Failed to open the manifest file {0} due to error: {1}", path, ex.Message);
                // _manifest stays null, and OnShown then shows this message instead of starting
                // the capture.
                return;
            }
            _lblWelcome.Text = _manifest.WelcomeText;
            _picLogo.Image = _manifest.Logo;
        }

        /// <summary>
        /// Where the shortcut that resumes the capture after a reboot is put: the user's Startup folder
        /// </summary>
        public static string RestartShortcutPath
        {
            // The name is fixed, so each user has only one resume shortcut.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "AppCapture.lnk"); }
        }

        public bool IsPackage
        {
            get { return _package_path != null; }
        }

        public Stream Log
        {
            set { _log_ctrl.Log = value; }
        }

        private static CaptureManifest LoadManifest(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                CaptureManifest manifest = (CaptureManifest)new XmlSerializer(typeof(CaptureManifest)).Deserialize(fs);
                manifest.SyncReplaceables();
                return manifest;
            }
        }

        /// <summary>
        /// Unpacks the package beside it and points its manifest at this machine: the fixup's input file, and its
        /// results folder for the result, the log and the output
        /// </summary>
        private static CaptureManifest OpenPackage(string path)
        {
            // For example, C:\dl\app.appcapture_pkg is extracted into C:\dl\app, overwriting files
            // left from an earlier extraction.
            string folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileNameWithoutExtension(path));
            using (ZipFile zip = ZipFile.Read(path))
            {
                zip.ExtractAll(folder, ExtractExistingFileAction.OverwriteSilently);
            }
            // The first .fixup anywhere under the folder is used. With none, the indexing throws
            // and the constructor reports it as a load error.
            string fixup_path = Directory.GetFiles(folder, "*.fixup", SearchOption.AllDirectories)[0];
            ExportFixup fixup;
            using (FileStream fs = new FileStream(fixup_path, FileMode.Open, FileAccess.Read))
            {
                fixup = (ExportFixup)new XmlSerializer(typeof(ExportFixup)).Deserialize(fs);
            }
            // The manifest sits beside the fixup under the same name without ".fixup", so
            // capture.xml.fixup pairs with capture.xml.
            CaptureManifest manifest = LoadManifest(fixup_path.Substring(0, fixup_path.Length - ".fixup".Length));
            manifest.ExecutionProfilePath = Directory.GetFiles(folder, "*.profile", SearchOption.AllDirectories)[0];
            manifest.InputFile = fixup.ClientInputPath;
            manifest.OutputFolder = fixup.ClientResultFolder;
            // Only the file names of the packaged paths are kept, and each is moved into the
            // client's results folder.
            manifest.OutputFilename = Path.Combine(fixup.ClientResultFolder, Path.GetFileName(manifest.OutputFilename));
            manifest.ResultFile = Path.Combine(fixup.ClientResultFolder, Path.GetFileName(manifest.ResultFile));
            manifest.LogFile = Path.Combine(fixup.ClientResultFolder, Path.GetFileName(manifest.LogFile));
            return manifest;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (_manifest == null)
            {
                ShowError(_load_error);
                return;
            }
            try
            {
                // If creating the folder or the model fails, the error goes to the screen and,
                // where it can be written, to the result file and log.
                Directory.CreateDirectory(_manifest.OutputFolder);
                _model = new ExecutionProfileModelFullScreen(this, _manifest, _log_ctrl, _tasks_ctrl, _restart_data);
            }
            catch (Exception ex)
            {
                ShowError(ex.Message);
                SaveError(ex.Message);
                return;
            }
            _model.MoveNext();
        }

        /// <summary>
        /// Ends a capture that could not start in error, as the client reads it back: the result and, in the log, why
        /// </summary>
        private void SaveError(string message)
        {
            try
            {
                // FileMode.Create replaces any result left by an earlier run.
                using (FileStream fs = new FileStream(_manifest.ResultFile, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    new XmlSerializer(typeof(CaptureResult)).Serialize(fs, new CaptureResult { Status = CaptureResult.StatusEnum.Error, CaptureManifestPath = _restart_data.CaptureManifestPath });
                }
                // Appending keeps whatever the log already holds.
                using (Logger logger = new Logger(_manifest.LogFile, true))
                {
                    logger.LogError(message);
                }
            }
            catch (Exception)
            {
                // the output folder can't be written to: the error is only on screen
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The model can veto closing for this reason. Without a model, closing is never
            // blocked.
            if (_model != null && !_model.CanClose(e.CloseReason))
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (_model != null)
            {
                // The model is disposed only once the close can no longer be cancelled.
                _model.Dispose();
            }
            base.OnFormClosed(e);
        }

        public void ShowCompletionMessage(string text)
        {
            _lblStatus.Text = text;
            if (IsPackage)
            {
                PromptForPackageSave(false);
            }
        }

        public void ShowError(string text)
        {
            _lblStatus.ForeColor = Color.Red;
            _lblStatus.Text = text;
            // The log is expanded so the details behind the error are in view.
            _log_ctrl.ExpandLog();
        }

        public void Rebooting()
        {
            _lblStatus.Text = "Restarting the computer; the capture goes on after it has restarted.";
            Close();
        }

        /// <summary>
        /// Offers to save the capture's results (its result, log and output files) as one file to return
        /// </summary>
        public void PromptForPackageSave(bool error)
        {
            string question = error ? "The capture failed. Save its results and log to return them?" : "The capture is complete. Save its results to return them?";
            if (MessageBox.Show(this, question, Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            // For example, app.appcapture_pkg suggests app_results.zip.
            using (SaveFileDialog dialog = new SaveFileDialog { FileName = Path.GetFileNameWithoutExtension(_package_path) + "_results.zip", Filter = "Zip files (*.zip)|*.zip" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                using (ZipFile zip = new ZipFile())
                {
                    // The whole output folder is zipped. For a package, that is the results folder
                    // holding the result, log and output.
                    zip.AddDirectory(_manifest.OutputFolder);
                    zip.Save(dialog.FileName);
                }
            }
        }
    }
}
