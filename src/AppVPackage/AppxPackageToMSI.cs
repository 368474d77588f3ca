/*
 * Turns an .appv package into an MSI. CreateMSI clears the output folder, extracts the archive
 * there and reads product properties from the manifest. It then feeds each file listed in the
 * filesystem metadata and each value from the package's Registry.dat hive into an MSI creator
 * before finalising it. File targets are rebased onto the package root, and registry paths are
 * rewritten to HKEY_ hive names. Without FilesystemMetadata.xml no MSI is built and null is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using System.Xml.XPath;

namespace AppVPackage
{
    using System.Text;

    public class AppVMsiCreator
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern int GetShortPathName(
           [MarshalAs(UnmanagedType.LPTStr)]
         string path,
           [MarshalAs(UnmanagedType.LPTStr)]
         StringBuilder shortPath,
         int shortPathLength);

        /// <summary>
        /// Ordered prefix map applied after the leading REGISTRY\ is stripped; only the first
        /// matching prefix is replaced.
        /// </summary>
        private List<KeyValuePair<string, string>> substitutions = new List<KeyValuePair<string, string>>
                    {
                        new KeyValuePair<string, string>("MACHINE\\", "HKEY_LOCAL_MACHINE\\"),
                        new KeyValuePair<string, string>("USER\\", "HKEY_CURRENT_USER\\"),
                    };

        const string RegistryFileName = "Registry.dat";
        private const string RegistryStartPattern = @"REGISTRY\";
        private const string Info = "info";

        /// <summary>
        /// Deletes every file and subfolder but keeps the folder itself; the MSI is later written
        /// into this same folder.
        /// </summary>
        private void ClearDirectory(string path)
        {
            var di = new DirectoryInfo(path);
            Array.ForEach(di.GetFiles(), f => f.Delete());
            Array.ForEach(di.GetDirectories(), sd =>
                                               sd.Delete(true)
                         );
        }

        private ulong GetFileSize(string filePath)
        {
            var fileInfo = new System.IO.FileInfo(filePath);
            return (ulong)fileInfo.Length;
        }

        /// <summary>
        /// Maps a metadata path to its extracted copy: Root\bin\a.dll with C:\out gives
        /// C:\out\Root\bin\a.dll, so the archive layout has to mirror the metadata paths.
        /// </summary>
        private string AppendRootName(string name, string newRoot)
        {

            return System.IO.Path.Combine(newRoot, name);
        }

        /// <summary>
        /// Replaces the first path segment with newRoot: Root\bin\a.dll with root C:\App becomes
        /// C:\App\bin\a.dll.
        /// </summary>
        private string SubstituteRootName(string name, string newRoot)
        {
            var segments = name.Split('\\', Path.DirectorySeparatorChar).Skip(1).ToList();
            segments.Insert(0, newRoot);
            return string.Join(@"\", segments.ToArray());
        }

        /// <summary>
        /// REGISTRY\MACHINE\Software\X becomes HKEY_LOCAL_MACHINE\Software\X. Paths not starting
        /// with REGISTRY\ come back unchanged, and a REGISTRY\ path matching no substitution loses
        /// only that prefix.
        /// </summary>
        private string MakeRegistryPathCanonical(string path)
        {
            if (path.StartsWith(RegistryStartPattern))
            {
                path = path.Substring(RegistryStartPattern.Length, path.Length - RegistryStartPattern.Length);
                foreach (var sub in this.substitutions)
                {
                    if (path.StartsWith(sub.Key))
                    {
                        path = path.Remove(0, sub.Key.Length);
                        path = sub.Value + path;
                        break;
                    }
                }
            }
            return path;
        }

        private void ReportProgress(Action<ExtractionProgress> action, byte percent, string description)
        {
            if (action != null)
            {
                action(new ExtractionProgress { Percent = percent, Status = description });
            }
        }

        /// <summary>
        /// Passes the manifest-derived identity fields, with empty strings for the three remaining
        /// text arguments; CreateMSI's using block disposes the creator.
        /// </summary>
        private SFTExtractor.NETSmartMsiCreator GetMsiCreator(string msiPath, AppVPackageProperties p)
        {
            return new SFTExtractor.NETSmartMsiCreator(
                                                    msiPath,
                                                    p.PackageCode,
                                                    p.ProductCode,
                                                    p.ProductName,
                                                    p.ProductVersion,
                                                    p.ProductLanguage,
                                                    p.Manufacturer,
                                                    string.Empty,
                                                    string.Empty,
                                                    string.Empty,
                                                    false);
        }

        /// <summary>
        /// Extraction has to finish before the manifest, the metadata and Registry.dat are read
        /// from outputDir. The MSI is named after the package, so App.appv yields
        /// outputDir\App.msi. Manifest values are applied only if AppxManifest.xml was extracted.
        /// </summary>
        public string CreateMSI(string appvPackagePath, string outputDir, Action<ExtractionProgress> extractionCallback)
        {
            var p = new AppVPackageProperties();

            var msiName = string.Format("{0}.msi", Path.GetFileNameWithoutExtension(appvPackagePath));
            var registryPath = Path.Combine(outputDir, RegistryFileName);
            var msiPath = Path.Combine(outputDir, msiName);
            ReportProgress(extractionCallback, 10, "Clearing directory");
            // Skipped for a new folder; ExtractFiles creates outputDir when it creates each file's
            // parent directory.
            if (Directory.Exists(outputDir))
            {
                this.ClearDirectory(outputDir);
            }
            ReportProgress(extractionCallback, 20, "Extracting files");
            var extractor = new AppVFileExtractor();
            extractor.ExtractFiles(appvPackagePath, outputDir);
            var manifestFile = Path.Combine(outputDir, AppVPackageProperties.AppVManifestFileName);

            if (File.Exists(manifestFile))
            {
                p.InitializeFromAppvManifest(manifestFile);
            }

            var fsMetadataPath = Path.Combine(outputDir, FileSystemMetadataParser.FilesystemMetadataName);
            if (File.Exists(fsMetadataPath))
            {
                var parser = new FileSystemMetadataParser(fsMetadataPath);
                var rootPath = parser.GetPackageRootPath();
                var files = parser.GetPackageFilePaths();
                using (var msiCreator = this.GetMsiCreator(msiPath, p))
                {

                    ReportProgress(extractionCallback, 40, "Adding extracted files to msi");
                    // Each file is registered with its rebased install path, its bare file name,
                    // its size and the extracted source path.
                    foreach (var fileName in files)
                    {
                        var fullPathToFile = this.AppendRootName(fileName, outputDir);
                        msiCreator.add_file_value(
                                                  this.SubstituteRootName(fileName, rootPath),
                                                  Path.GetFileName(fileName),
                                                  0,
                                                  this.GetFileSize(fullPathToFile),
                                                  fullPathToFile
                            );
                    }

                    ReportProgress(extractionCallback, 90, "Parsing registry file");
                    var values = new List<RegistryValue>();
                    var keys = new List<string>();
                    var hlpr = new OfflineRegistryHelper();

                    // The two lists created above are replaced by the out parameters.
                    hlpr.GetRegistryKeysAndValues(registryPath, out values, out keys);
                    ReportProgress(extractionCallback, 95, "Adding registry values to msi");
                    foreach (var value in values)
                    {
                        // Rewrites the stored path in place before adding the value, and casts its
                        // unsigned type code to int for the creator.
                        value.Path = this.MakeRegistryPathCanonical(value.Path);
                        msiCreator.add_reg_value(value.Path, value.Name, (int)value.TypeOfValue, value.Data);
                    }
                    ReportProgress(extractionCallback, 100, string.Empty);

                    // These finalising calls run only after all files and values have been added,
                    // and the MSI path is returned only when this whole block completes.
                    msiCreator.utilise_captured_arp_info(Info);
                    msiCreator.store_media_table();
                    return msiPath;
                }

            }
            return null;
        }
    }
}
