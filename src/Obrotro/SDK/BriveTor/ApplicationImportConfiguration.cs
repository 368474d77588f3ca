using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Obrotro.SDK.BriveTor
{
    public class IceValidationConfig
    {
        /// <summary>
        /// The values are stored without any checks, so null or empty arguments are accepted.
        /// </summary>
        public IceValidationConfig(string cub, string validatorExe, string validatorArguments)
        {
            Cub = cub;
            ValidatorExe = validatorExe;
            ValidatorArguments = validatorArguments;
        }

        public string Cub { get; set; }
        public string ValidatorExe { get; set; }
        public string ValidatorArguments { get; set; }
    }

    public class InstallCaptureSourceDetails : IImportDetails
    {
        internal int? InstallationId;
        private string _cmd;
        private bool? _loadSourceFile;
        /// <summary>
        /// Every instance gets its own new Guid, so two details built from the same path are still
        /// told apart.
        /// </summary>
        internal Guid GuidIdentifier = Guid.NewGuid();

        public InstallCaptureSourceDetails(string sourceFilePath)
        {
            if (sourceFilePath == null)
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture,
                                                              Properties.Resources.Error_ArgumentNull, "sourceFilePath"));

            // The path is trimmed before the empty check, so a path of only whitespace is rejected
            // as empty. The trimmed value is the one stored.
            sourceFilePath = sourceFilePath.Trim();
            if (sourceFilePath.Length == 0)
                throw new ArgumentOutOfRangeException(string.Format(CultureInfo.CurrentCulture,
                                                                    Properties.Resources.Error_ArgumentEmpty,
                                                                    "sourceFilePath"));

            //remove quotes on source file path (in case of spaces in path)
            if (sourceFilePath.Trim().StartsWith("\"", StringComparison.Ordinal) &&
                sourceFilePath.Trim().EndsWith("\"", StringComparison.Ordinal))
            {
                // This runs only when the trimmed path both starts and ends with a quote.
                // Trim('"') then removes every quote at either end, so "C:\a b\x.msi" becomes C:\a
                // b\x.msi. A path with a quote at one end only is kept unchanged.
                sourceFilePath = sourceFilePath.Trim('"');
            }
            SourceFilePath = sourceFilePath;
        }

        /// <summary>
        /// Gets or sets the SourceFilePath. This is the source filename and path, the installer package that was installed/captured. This file can be referenced by the Source Information, and is used as the equivalent of downloading the installer again when loading the installer on the <see cref="BriveTorServer">BriveTor Server</see>.
        /// </summary>
        /// <value>The source file path.</value>
        public string SourceFilePath { get; set; }

        /// <summary>
        /// Gets or sets the InstallCommand.
        /// Specifies the install command, the full command line to launch the application's Software Installer. 
        /// </summary>
        /// <value>The install command.</value>
        /// <returns>
        /// The full command line to launch the application's Software Installer.
        /// </returns>
        /// <remarks>
        /// This can be automatically determined from the <see cref="InstallCaptureSourceDetails.SourceFilePath"/>.
        /// If the extension is '.msi', then the InstallCommand will be 'msiexec /i {filepath}'.
        /// Otherwise the command is set to the filepath. 
        /// </remarks>
        public string InstallCommand
        {
            get
            {
                // The default command is built on the first read and then kept, so a later change
                // to SourceFilePath does not alter it. Assigning null or an empty string clears
                // it, and the next read builds it again. For example, C:\a b\x.MSI gives msiexec
                // /i "C:\a b\x.MSI", because the extension test ignores case. Any other path is
                // returned as it is, without quotes.
                if (string.IsNullOrEmpty(_cmd))
                {
                    _cmd = SourceFilePath.EndsWith(".msi", StringComparison.OrdinalIgnoreCase)
                                ? "msiexec /i \"" + SourceFilePath + "\""
                                : SourceFilePath;
                }
                return _cmd;
            }
            set { _cmd = value; }
        }

        /// <summary>
        /// Used to determine if the application should store a copy of the installation source file in the application record.
        /// </summary>
        /// <value><c>true</c> if the application will keep a copy of the installation source file; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// Can be automatically determined from the <see cref="InstallCaptureSourceDetails.SourceFilePath"/>.
        /// If the extension is '.msi', then this property will default to true, otherwise it defaults to false.
        /// Source .msi files are stored securely in the database. MSI files can be very large however, so if this setting is true, the BriveTor Server needs to have the full file available to it anyway to load the 
        /// </remarks>
        public bool LoadSourceFile
        {
            get
            {
                // Unlike InstallCommand, this default is not cached. It follows SourceFilePath
                // until a value is set, and once set it cannot go back to following the extension.
                if (!_loadSourceFile.HasValue)
                    return GetDefaultLoadSourceFile();
                return _loadSourceFile.Value;
            }
            set { _loadSourceFile = value; }
        }

        private bool GetDefaultLoadSourceFile()
        {
            return SourceFilePath.EndsWith(".msi", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Specifies the install working directory, the file location from which the installer is run.
        /// </summary>
        /// <value>The install working directory.</value>
        public string InstallWorkingDirectory { get; set; }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        /// <returns>
        /// Specifies the product name to which the symptom applies.
        /// </returns>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the product version.
        /// </summary>
        /// <value>The product version.</value>
        /// <returns>
        /// Specifies the version of the application to which the symptom applies.
        /// </returns>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the product manufacturer.
        /// </summary>
        /// <value>The product manufacturer.</value>
        /// <returns>
        /// Specifies the manufacturer of the application to which the symptom applies.
        /// </returns>
        public string ProductManufacturer { get; set; }

        /// <summary>
        /// Gets or sets the drive letter.
        /// </summary>
        /// <value>The drive letter.</value>
        /// <returns>
        /// Optional. Specifies the remote drive to capture from. 
        /// </returns>
        public char? DriveLetter { get; set; }
    }

    public class ImportSourceDetails : IImportDetails
    {
        public ImportSourceDetails(string sourceFilePath)
            : this(sourceFilePath, null)
        {
        }

        public ImportSourceDetails(string sourceFilePath, IEnumerable<string> transforms)
        {
            if (sourceFilePath == null)
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture,
                                                              Properties.Resources.Error_ArgumentNull, "sourceFilePath"));

            sourceFilePath = sourceFilePath.Trim();
            // Here a blank path raises ArgumentException. The install-capture details raise
            // ArgumentOutOfRangeException for the same input.
            if (sourceFilePath.Length == 0)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                                                          Properties.Resources.Error_ArgumentEmpty, "sourceFilePath"));

            //remove quotes on source file path (in case of spaces in path)
            if (sourceFilePath.Trim().StartsWith("\"", StringComparison.Ordinal) &&
                sourceFilePath.Trim().EndsWith("\"", StringComparison.Ordinal))
            {
                // This uses the same quote stripping as InstallCaptureSourceDetails, so both kinds
                // of details store a path in the same form.
                sourceFilePath = sourceFilePath.Trim('"');
            }
            SourceFilePath = sourceFilePath;
            // The constructor never leaves Transforms null, so a caller can enumerate it without a
            // null check. The setter can still assign null later.
            Transforms = transforms ?? new List<string>();
        }

        /// <summary>
        /// Gets or sets the MSI path.
        /// </summary>
        /// <value>The MSI path.</value>
        public string SourceFilePath { get; set; }

        /// <summary>
        /// Gets or sets the transforms.
        /// </summary>
        /// <value>The transforms.</value>
        public IEnumerable<string> Transforms { get; set; }
    }

    public class ApplicationAttributeCollection : ReadOnlyObservableCollection<ApplicationAttribute>
    {
        /// <summary>
        /// Only this assembly can create the collection. It is a read-only view over the given
        /// list, so changes the owner makes to that list appear here and raise change
        /// notifications.
        /// </summary>
        internal ApplicationAttributeCollection(ObservableCollection<ApplicationAttribute> list)
            : base(list)
        {
        }
    }

    public class ApplicationImportConfiguration
    {
        /// <summary>
        /// Provides a configuration that controls how BriveTor imports an application.
        /// </summary>
        public ApplicationImportConfiguration(string outputFolder)
        {
            // An empty folder is rejected the same way as a null one, with ArgumentNullException.
            if (string.IsNullOrEmpty(outputFolder))
                throw new ArgumentNullException("outputFolder");

            OutputFolder = outputFolder;

            // This captures the context of the thread that builds the configuration. On a thread
            // with no context, such as a thread-pool or console thread, this is null.
            SynchronizationContext = SynchronizationContext.Current;
        }

        /// <summary>
        /// An BriveTor server may be configured so that MSI/MSP/APPV files imported cause a duplicate of the source 
        /// (after applying MSI transforms/patches in the case of MSI/MSP) in msi format is stored here.
        /// Use the BriveTorServer.GetConfigurationOption method to determine if this option is set.
        /// </summary>
        public string OutputFolder { get; set; }

        /// <summary>
        /// In the case of APPV it is also valuable to have an msi version of the imported package, if you intend to later compare it with
        /// an update also packaged with the AppV format. The location to store these generated MSI files is GeneratedMsiFolder.
        /// User account read and write access to this folder is needed.
        /// </summary>
        public string GeneratedMsiFolder { get; set; }

        /// <summary>
        /// For MSI files ICE 'Internal Consistency Evaluator' validator may be used, even if not already installed.
        /// If you specify a valid Windows Installer 'Installer SDK' Cub file location an MSI (or converted APPV to MSI)
        /// may be tested for this kind of validation errors.
        /// You can specify the location of ICE executable to run, or copy and distribute a merge module (msm) named 'ice46.msm' or later
        /// in your SDK install directory.
        /// Required reading is https://msdn.microsoft.com/en-us/library/aa370537.aspx
        /// </summary>
        public IceValidationConfig IceValidationConfig { get; set; }

        /// <summary>
        /// Optional. If this value is false, less information will be stored as part of the import. Only Symptom and PriorMatches Results
        /// need be imported. This is designed for larger scale, batch processing of many application imports. Default value = true.
        /// </summary>
        public bool SaveDetailedLogs { get; set; }

        public SynchronizationContext SynchronizationContext { get; set; }
    }

    public class InstallCaptureConfiguration : ApplicationImportConfiguration
    {
        private readonly Dictionary<string, string> _replaceables;

        /// <summary>
        /// Provides a configuration for InstallCapture, a process that allows an application to be installed and captured into BriveTor without performing an InstanceCapture.
        /// </summary>
        public InstallCaptureConfiguration(string vmConfigurationName, string executionProfileName, string outputFolder)
            : base(outputFolder)
        {
            // Both names must be non-empty. An empty string raises ArgumentNullException, the same
            // as null.
            if (string.IsNullOrEmpty(vmConfigurationName))
                throw new ArgumentNullException("vmConfigurationName");

            if (string.IsNullOrEmpty(executionProfileName))
                throw new ArgumentNullException("executionProfileName");

            VMConfigurationName = vmConfigurationName;
            ExecutionProfileName = executionProfileName;
            // The dictionary is created once and exposed through a getter-only property, so
            // callers fill it in place and cannot replace it. It uses the default string comparer,
            // so keys that differ only in case are separate entries.
            _replaceables = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets the name of the execution profile.
        /// </summary>
        /// <value>The name of the execution profile.</value>
        /// <EXAMPLE>"Obrotro XenApp Server 4.7 - Physical"</EXAMPLE>
        /// <remarks>
        /// The name of the ExecutionProfile that allows InstallCapture to execute.
        /// 
        /// ExecutionProfiles provide mechanisms for executing virtual machines through a Hypervisor  – for example Obrotro XenServer or VMWare vSphere versions 4.x and 5.x, or through WinRM to a capture client. They are the main and preferred provider of compatibility information for BriveTor and your enterprise.
        /// 
        /// Typical ExecutionProfiles include VMWare vSphere and Obrotro XenServer hypervisors and 'Remote Machine via WinRM'.
        /// </remarks>
        public string ExecutionProfileName { get; set; }

        /// <summary>
        /// Gets  or sets the name of the vm configuration.
        /// </summary>
        /// <value>The name of the Virtual Machine Configuration.</value>
        /// <remarks>
        /// A Virtual Machine Configuration describes a virtualized version of a target operating system and all components required to provide remote access to the actual image or physical volume with sufficient security.
        /// 
        /// Typical VirtualMachineConfigurations include 'Windows XP SP3 32-bit' and 'Windows Server 2008 64-bit' compatible with vSphere and XenServer, and 'Xena.microsoft.com'.
        /// </remarks>
        public string VMConfigurationName { get; set; }

        /// <summary>
        /// Gets a collection of replaceables where the key is the name of the key and the value is the replaceable's value.
        /// </summary>
        /// <value>A collection of key, value  pairs of replaceables.</value>
        public Dictionary<string, string> Replaceables { get { return _replaceables;}}

        /// <summary>
        /// Gets or sets whether to display the user interface on the captured machine when it boots.
        /// </summary>
        /// <value>True if the user interface should be hidden during capture; otherwise false.</value>
        public bool HideUserInterface { get; set; }
    }
}
