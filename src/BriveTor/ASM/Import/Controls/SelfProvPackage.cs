/*
 * Tracks one input file through self-provisioned capture, from being added, to being published, to
 * reporting a result. A package is built in one of two ways. It can come from a file and a cloned
 * execution profile, with an install command picked from the file extension. It can also be
 * rebuilt from an existing manifest, whose profile file and input path are read back. Publish
 * writes the profile and a manifest into an output subfolder named by the package Guid, stores the
 * manifest path in the bound DataRow and raises PropertyChanged. RefreshStatus then reads the
 * result file named in that manifest to update Status and the row's "Status" column.
 */
namespace BriveTor.ASM.Import.Controls
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;
    using AppCapture;
    using BriveTor.ASM.Common;
    using System.Data;
    using System.ComponentModel;
    using TaskManager.Tasks;

    internal class SelfProvPackage : IProcessingFile, System.ComponentModel.INotifyPropertyChanged
    {

        /// <summary>
        /// Added is the default value, so a package that was never refreshed reports Added;
        /// Published is set by RefreshStatus whenever a manifest exists, and the others come from
        /// ToStatusEnum.
        /// </summary>
        public enum StatusEnum
        {
            Added,
            Published,
            Started,
            Cancelled,
            Failed,
            Complete
        }

        private BriveTor.ASM.Common.FileInfoEx _file_info;

        private StatusEnum _status;
        private DataRow _row;

        private CaptureManifest _manifest;
        private VMExecutionProfile _profile;

        private string _install_cmd;
        private string _install_wrkdir;
        private string _install_drive_letter;

        /// <summary>
        /// Names the per-package output subfolder; each instance gets a fresh value, so a package
        /// rebuilt from a manifest publishes into a new folder unless Guid is set first.
        /// </summary>
        private Guid _guid = Guid.NewGuid();

        public Guid Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private const string manifest_filename = "brivetor_self_prov.manifest";

        public SelfProvPackage(BriveTor.ASM.Common.FileInfoEx file_info,DataRow row, VMExecutionProfile profile, bool perform_profile_customisation)
        {
            this._file_info = file_info;
            this._row = row;

            // Customisation and the '*' rename below act on the object returned by Clone rather
            // than on the profile reference passed in.
            _profile = (VMExecutionProfile) profile.Clone();

            // Lowercased so "Setup.MSI" still matches and gives the command msiexec /i "<full
            // path>\Setup.MSI"; the path is quoted in every branch so spaces survive.
            string ext = Path.GetExtension(this.FileFullName).ToLower();
            switch (ext)
            {
                case ".msi":
                        _install_cmd = "msiexec /i " + '"' + FileFullName + '"';
                        break;
                case ".jar":
                        _install_cmd =  "javaw -jar " + '"' + FileFullName + '"';
                        break;
                default:
                        // Any other extension, such as .exe, is launched directly by its quoted
                        // full path.
                        _install_cmd = '"' + _file_info.File.FullName + '"';
                        break;
            }

            // Runs after _install_cmd is set, so the customisation sees the extension-based
            // command and may replace it through InstallCommand.
            if (perform_profile_customisation)
                ProcessingFile.PerformProfileAutoCustomisation(this);

            // The getter of that property returns false, so the profile copy is always told not to
            // redirect output to the input file.
            _profile.SetOutputFileToInputFile = this.SetOutputFileToInputFile;

            // Marks the profile as customised exactly once: "Default" becomes "Default*", while
            // "Default*" is left as is.
            if (!_profile.Name.EndsWith("*")) _profile.Name += '*';
        }

        /// <summary>
        /// The manifest must be read first because it supplies the profile path. Status is not set
        /// here and stays Added until RefreshStatus runs.
        /// </summary>
        public SelfProvPackage(string manifest_path, DataRow row)
        {
            using (FileStream manifest_file = new FileStream(manifest_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(AppCapture.CaptureManifest));
                _manifest = (CaptureManifest) serializer.Deserialize(manifest_file);
                _install_cmd = _manifest.InstallCommand;
                _install_wrkdir = _manifest.InstallWrkDir;
                _install_drive_letter = _manifest.InstallDriveLetter;
            };

            using (FileStream profile_file = new FileStream(_manifest.ExecutionProfilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<VMExecutionProfile>));
                // The profile file holds a list, and only its first entry is used; an empty list
                // throws here. Publish writes a one-element list, which matches this read.
                _profile = ((List<VMExecutionProfile>)serializer.Deserialize(profile_file))[0];
            };
            
            _file_info = new BriveTor.ASM.Common.FileInfoEx(new FileInfo(_manifest.InputFile));

            _row = row;
        }

        public TaskManager.Tasks.VMExecutionProfile Profile
        {
            get { return _profile; } 
            set { _profile = value; }
        }

        /// <summary>
        /// Maps capture outcomes onto package states: Error becomes Failed, while Pending and any
        /// unrecognised value become Added.
        /// </summary>
        private StatusEnum ToStatusEnum(CaptureResult.StatusEnum val)
        {
            switch (val)
            {
                case CaptureResult.StatusEnum.Cancelled:
                    return StatusEnum.Cancelled;
                case CaptureResult.StatusEnum.Complete:
                    return StatusEnum.Complete;
                case CaptureResult.StatusEnum.Error:
                    return StatusEnum.Failed;
                case CaptureResult.StatusEnum.Pending:
                    return StatusEnum.Added;
                case CaptureResult.StatusEnum.Running:
                    return StatusEnum.Started;
                default:
                    return StatusEnum.Added;
            }
        }

        public CaptureManifest Manifest
        {
            get
            {
                return _manifest;
            }
        }

        internal StatusEnum Status
        {
            get
            {
                return _status;
            }
            set { _status = value; }
        }
    
        internal BriveTor.ASM.Common.FileInfoEx FileInfo
        {
            get
            {
                return _file_info;
            }
            set
            {
                _file_info = value;
            }
        }
        
        public DataRow Row 
        {
            get{ return _row; }
            set{ _row = value; }
        }

        private string SelfProvManifestPath(string output_root)
        {
            string output_path = this.OutputPath(output_root);
            return Path.Combine(output_path, SelfProvPackage.manifest_filename);
        }

        /// <summary>
        /// Yields output_root\&lt;guid&gt;, the folder that Publish creates and fills.
        /// </summary>
        private string OutputPath(string output_root)
        {
            return Path.Combine(output_root, _guid.ToString());
        }

        /// <summary>
        /// Without a manifest the package counts as Added. Otherwise it is Published until a
        /// readable result file says more. Any failure, such as a missing result file or bad XML,
        /// is swallowed and leaves Published. On success the row receives the raw capture status
        /// name (for example "Error") while Status gets the mapped value (Failed).
        /// </summary>
        public void RefreshStatus(string output_root)
        {
            if (_manifest == null)
            {
                _status = StatusEnum.Added;
                return;
            }

            _status = StatusEnum.Published;

            try
            {
                using (FileStream result_file = new FileStream(_manifest.ResultFile,FileMode.Open,FileAccess.Read,FileShare.ReadWrite))
                {
                    _status = StatusEnum.Published;
                    XmlSerializer serializer = new XmlSerializer(typeof(AppCapture.CaptureResult));
                    AppCapture.CaptureResult result = (AppCapture.CaptureResult) serializer.Deserialize(result_file);
                    this._row["Status"] = result.Status.ToString();
                    Status = ToStatusEnum(result.Status);
                }
            }
            catch
            {}
            
           
        }

        /// <summary>
        /// Directory.CreateDirectory also returns an existing folder, so publishing again reuses
        /// the same Guid folder.
        /// </summary>
        internal void Publish(SelfProvisioning.Config cfg)
        {
            string path = SelfProvisioning.usable_path(cfg.OutputRoot);
            DirectoryInfo di =  Directory.CreateDirectory(OutputPath(path));

            // Removes the earlier result file so that RefreshStatus falls back to Published
            // instead of reporting the previous run's outcome.
            if (_manifest != null) //was published before
            {
                try
                {
                    //ensures the file is no longer deemed to be in the state of awaiting results.
                    File.Delete(_manifest.ResultFile);
                }
                catch{}
            }

            // A fresh manifest replaces any old one. If any step below throws, it is reset to null
            // so RefreshStatus reports Added, and the exception is rethrown.
            _manifest = new AppCapture.CaptureManifest();

            string manifest_path;
            
            try
            {

                _manifest.ExecutionProfilePath = Path.Combine(di.FullName, "appcapture.profile");

                // Saved as a one-element list in the format that the manifest-based constructor
                // reads back.
                using (FileStream profile_file = new FileStream(_manifest.ExecutionProfilePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<VMExecutionProfile>));
                    List<VMExecutionProfile> profs = new List<VMExecutionProfile>();
                    profs.Add(_profile);
                    serializer.Serialize(profile_file, profs);
                    profile_file.Seek(0, SeekOrigin.Begin);
                }


                // The output name is the input file name with ".msi" appended, for example
                // "tool.jar" becomes "<folder>\tool.jar.msi".
                string filename = Path.Combine(di.FullName, Path.GetFileName(FileInfo.File.FullName) + ".msi");
            
                _manifest.CompletionText = cfg.CompletionText;
                _manifest.ErrorText = cfg.ErrorText;
                _manifest.InputFile = this.FileInfo.File.FullName;
                _manifest.InstallCommand = this._install_cmd;
                _manifest.InstallWrkDir = this._install_wrkdir;
                _manifest.InstallDriveLetter = this._install_drive_letter;
                _manifest.OutputFolder = di.FullName;
                _manifest.OutputFilename = filename;
                _manifest.Replaceables = cfg.Replaceables;
                _manifest.ResultFile = Path.Combine(_manifest.OutputFolder, "appcapture.result");
                _manifest.LogFile = Path.Combine(_manifest.OutputFolder, "appcapture.log");
                _manifest.WelcomeText = cfg.WelcomeText;
                _manifest.Logo = cfg.Logo;

                // Clears any result file already in the output folder, so a new run starts out as
                // awaiting results.
                try
                {
                    File.Delete(_manifest.ResultFile);
                }
                catch { }
                
                manifest_path = Path.Combine(_manifest.OutputFolder, "appcapture.desc");

                using (FileStream manifest_file = new FileStream(manifest_path, FileMode.Create, FileAccess.Write))
                {
                    XmlSerializer serializer = new XmlSerializer(_manifest.GetType());
                    serializer.Serialize(manifest_file, _manifest);
                } 
            }
            catch
            {
                _manifest = null;
                throw;
            }

            // Reached only after the manifest was written, so the row never points at a
            // half-written publish.
            this._row["PublishedFile"] = manifest_path;

            //notify listeners that the published file has changed.
            if (propertyChangedDelegate != null)
                propertyChangedDelegate(this, new PropertyChangedEventArgs("PublishedFile"));

        }

        #region IProcessingFile Implementation

        public string FileFullName  {get {return _file_info.File.FullName; }}
        public string ExecutionProfileName  {get {return _profile.Name; }}
        public string InstallCommand {get { return _install_cmd; } set { _install_cmd = value; }}
        public string InstallWrkDir {get { return _install_wrkdir; } set { _install_wrkdir = value; }}
        public string InstallDriveLetter {get { return _install_drive_letter; } set { _install_drive_letter = value; }}

        /// <summary>
        /// Always reports false, and assignments are ignored.
        /// </summary>
        public bool Automatic  
        {
            
            get
            {
                return false;
            }
            
            set {}
        }

        public bool SetOutputFileToInputFile
        {
            get { return false; }
            set { }
        }

        public VMExecutionProfile ExecutionProfile {
            get
            {
                return _profile;
            }
            set
            {
                this._profile = value;
            }
        }

        /// <summary>
        /// Lets callers rerun the shared customisation on this package at any time after
        /// construction.
        /// </summary>
        public bool PerformProfileAutoCustomisation()
        {
            return ProcessingFile.PerformProfileAutoCustomisation(this);
        }

        /// <summary>
        /// Returns the text after the last dot, for example "setup.msi" gives "msi"; with no dot
        /// LastIndexOf gives -1, so the whole name is returned.
        /// </summary>
        public string FileExtension
        {
            get
            {
                if (FileFullName == null)
                    return string.Empty;

                return FileFullName.Substring(FileFullName.LastIndexOf(".") + 1);
            }
        }

        #endregion

        #region ISupportINotifyPropertyChanged Members

        private System.ComponentModel.PropertyChangedEventHandler propertyChangedDelegate;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            // Stores the first handler directly and combines later ones; removal is skipped when
            // no handler is attached.
            add { if(this.propertyChangedDelegate == null) this.propertyChangedDelegate = value; else this.propertyChangedDelegate += value; }
            remove { if (this.propertyChangedDelegate != null) this.propertyChangedDelegate -= value; }
        }

        #endregion

    }
}
