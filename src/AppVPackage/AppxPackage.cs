/*
 * Reads an App-V package. AppVPackageVerifier checks that the .appv file is present in its folder,
 * and AppVFileExtractor unpacks the zip archive into a folder. AppVPackageProperties fills product
 * metadata from the unpacked AppxManifest.xml through XPath expressions attached to its
 * properties. FileSystemMetadataParser walks the unpacked FilesystemMetadata.xml to list the
 * package's file paths and its root. The extractor has to run first, because both XML readers load
 * their files from the extracted folder. Properties keep their constructor defaults wherever the
 * manifest is absent or gives an empty value.
 */
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace AppVPackage
{
    using ICSharpCode.SharpZipLib.Zip;

    /// <summary>
    /// Marks a property to be read from the App-V manifest. Xpath uses the tns and appv prefixes
    /// registered by AppVPackageProperties.CreateNamespaceManager, and IsAttribute chooses between
    /// the attribute branch and the element branch of InitializeProperty.
    /// </summary>
    public class AppVManifestXPathAttribute : System.Attribute
    {
        public AppVManifestXPathAttribute(string xpath, bool isAttribute = false)
        {
            Xpath = xpath;
            IsAttribute = isAttribute;
        }

        public string Xpath
        {
            get;
            set;
        }

        public bool IsAttribute
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Package metadata that is passed to the MSI creator. Only properties that carry
    /// AppVManifestXPath are filled from the manifest; File, Comments, Keywords, CreatingApp and
    /// Vfs are never set in this class.
    /// </summary>
    public class AppVPackageProperties
    {
        public const string AppVManifestFileName = "AppxManifest.xml";
        public string File { get; set; }
        /// <summary>
        /// The true flag sends this path through XPathEvaluate, because it ends in an attribute
        /// node rather than an element.
        /// </summary>
        [AppVManifestXPath("/tns:Package/tns:Identity/@appv:PackageId", true)]
        public string PackageCode { get; set; }
        [AppVManifestXPath("/tns:Package/appv:AssetIntelligence/appv:AssetIntelligenceProperties/appv:SoftwareCode", false)]
        public string ProductCode { get; set; }
        /// <summary>
        /// A union of two element paths, so either the asset intelligence ProductName or the
        /// Properties DisplayName can supply the value; XPathSelectElement takes a single element
        /// from the combined result.
        /// </summary>
        [AppVManifestXPath("/tns:Package/appv:AssetIntelligence/appv:AssetIntelligenceProperties/appv:ProductName |" +
                           " /tns:Package/tns:Properties/tns:DisplayName", false)]
        public string ProductName { get; set; }
        [AppVManifestXPath("/tns:Package/appv:AssetIntelligence/appv:AssetIntelligenceProperties/appv:ProductVersion", false)]
        public string ProductVersion { get; set; }
        [AppVManifestXPath("/tns:Package/appv:AssetIntelligence/appv:AssetIntelligenceProperties/appv:Language", false)]
        public string ProductLanguage { get; set; }
        [AppVManifestXPath("/tns:Package/appv:AssetIntelligence/appv:AssetIntelligenceProperties/appv:Publisher", false)]
        public string Manufacturer { get; set; }
        public string Comments { get; set; }
        public string Keywords { get; set; }
        public string CreatingApp { get; set; }
        public bool Vfs { get; set; }

        /// <summary>
        /// Filled once per instance by the constructor, mapping each attributed property to its
        /// XPath; InitializeFromAppvManifest iterates its keys.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<System.Reflection.PropertyInfo, AppVManifestXPathAttribute> propertyToXpath =
            new System.Collections.Generic.Dictionary<System.Reflection.PropertyInfo, AppVManifestXPathAttribute>();
        /// <summary>
        /// Reflection collects the public properties that carry the attribute, taking the first one
        /// when several are found. Defaults are then set so the MSI fields have values even without
        /// a manifest. The doubled braces in the format escape literal braces, so ProductCode
        /// becomes a GUID wrapped in braces while PackageCode stays a bare GUID.
        /// </summary>
        public AppVPackageProperties()
        {
            var properties = this.GetType().GetProperties();
            foreach (var prop in properties)
            {
                var attributes = prop.GetCustomAttributes(typeof (AppVManifestXPathAttribute), true);
                if (attributes.Any())
                {
                    this.propertyToXpath.Add(prop, attributes.OfType<AppVManifestXPathAttribute>().First());
                }
            }
            this.PackageCode = System.Guid.NewGuid().ToString();
            this.ProductName = "Unknown application";
            this.ProductCode = string.Format("{{{0}}}", System.Guid.NewGuid().ToString());
            this.Manufacturer = "Unknown Manufacturer";
            this.ProductLanguage = "1033";
            this.ProductVersion = "0.0.0.1";
        }

        /// <summary>
        /// The prefixes registered here must match those written in the attribute XPaths: tns is
        /// the appx manifest namespace and appv the App-V extension namespace.
        /// </summary>
        private XmlNamespaceManager CreateNamespaceManager()
        {
            var manager = new XmlNamespaceManager(new NameTable());
            manager.AddNamespace("appv", "http://schemas.microsoft.com/appv/2010/manifest");
            manager.AddNamespace("tns", "http://schemas.microsoft.com/appx/2010/manifest");
            return manager;
        }

        /// <summary>
        /// Writes the first match's text into the property by reflection. Attribute paths go
        /// through XPathEvaluate, whose object result is cast to a sequence and filtered to
        /// XAttribute. Element paths use XPathSelectElement, where Value joins all descendant text.
        /// A missing node or empty text leaves the current value, so a constructor default
        /// survives.
        /// </summary>
        private void InitializeProperty(XDocument doc, XmlNamespaceManager manager, System.Reflection.PropertyInfo property)
        {
            if (this.propertyToXpath[property].IsAttribute)
            {
                var prop =
                    ((System.Collections.IEnumerable)doc.XPathEvaluate(this.propertyToXpath[property].Xpath, manager)).OfType
                        <XAttribute>().FirstOrDefault();
                if (prop != null)
                {
                    if (!string.IsNullOrEmpty(prop.Value))
                    {
                        property.SetValue(this, prop.Value, null);
                    }
                }
            }
            else
            {
                var prop = doc.XPathSelectElement(this.propertyToXpath[property].Xpath, manager);
                if (prop != null)
                {
                    if (!string.IsNullOrEmpty(prop.Value))
                    {
                        property.SetValue(this, prop.Value, null);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the file is missing. Otherwise it loads the document once and applies
        /// every mapped property against it; an XML parse error from XDocument.Load propagates to
        /// the caller.
        /// </summary>
        public void InitializeFromAppvManifest(string appvManifest)
        {
            if (System.IO.File.Exists(appvManifest))
            {
                var doc = XDocument.Load(appvManifest);
                var namespaceManager = this.CreateNamespaceManager();

                this.propertyToXpath.Keys.ToList().ForEach(
                    p => this.InitializeProperty(doc, namespaceManager, p));
            }
        }
    }

    public class AppVPackageVerifier
    {
        private static System.Collections.Generic.List<string> NeededFiles = new System.Collections.Generic.List<string> { "{0}.appv" };
        /// <summary>
        /// Each NeededFiles pattern is formatted with the package name and looked up by exact,
        /// case-sensitive name in the package's folder: for C:\pkgs\App.appv the single pattern
        /// yields App.appv. Names not found are returned in missedFiles, and the result is true
        /// when that list is empty.
        /// </summary>
        public static bool VerifyPackage(string path, out System.Collections.Generic.List<string> missedFiles)
        {
            missedFiles = new System.Collections.Generic.List<string>();
            if (System.IO.File.Exists(path) && System.IO.Path.GetExtension(path).ToLower() == ".appv")
            {
                var name = System.IO.Path.GetFileNameWithoutExtension(path);
                var fileNames = AppVPackageVerifier.NeededFiles.Select(nf => string.Format(nf, name));
                var files = new System.IO.DirectoryInfo(System.IO.Path.GetDirectoryName(path)).GetFiles().Select(f => f.Name);
                foreach (var fileName in fileNames)
                {
                    if (!files.Contains(fileName))
                    {
                        missedFiles.Add(fileName);
                    }
                }
            }
            return !missedFiles.Any();
        }
    }

    /// <summary>
    /// Progress snapshot handed to callbacks; Percent is a byte, so it ranges from 0 to 255, and
    /// the callers shown use 10 to 100.
    /// </summary>
    public class ExtractionProgress
    {
        public byte Percent { get; set; }
        public string Status { get; set; }
    }

    /// <summary>
    /// Reads FilesystemMetadata.xml: the Root attribute gives the install root, and nested Entry
    /// elements give the file tree, with each element's Long attribute holding one path segment.
    /// </summary>
    public class FileSystemMetadataParser
    {
        private const string LongFileNameAttribute = "Long";
        public const string FilesystemMetadataName = @"FilesystemMetadata.xml";

        private string metadataFilePath;
        private
            System.Collections.Generic.List<string>
            packageFiles = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Throws FileNotFoundException when the metadata file is absent; only the path is stored,
        /// and the file is reloaded on each query.
        /// </summary>
        public FileSystemMetadataParser(string filePath)
        {
            if (System.IO.File.Exists(filePath))
            {
                this.metadataFilePath = filePath;
            }
            else
            {
                throw new System.IO.FileNotFoundException("File {0} does not exist", filePath);
            }
        }

        private XmlNamespaceManager CreateNamespaceManager()
        {
            var manager = new XmlNamespaceManager(new NameTable());
            manager.AddNamespace("tns",
                                 "http://schemas.microsoft.com/appv/2010/FilesystemMetadata"
                );
            return manager;
        }

        /// <summary>
        /// Depth-first walk that appends the segment from each child's Long attribute and records
        /// the accumulated path whenever an element has no child elements. For Entry Long=Root
        /// containing bin containing app.exe, the recorded path is Root\bin\app.exe. A child
        /// without Long makes Attribute return null, and reading its Value throws.
        /// </summary>
        private void DFS(XElement entryNode, string path)
        {
            var childElements = entryNode.Elements();
            if (!childElements.Any())
            {
                this.packageFiles.Add(path);
            }
            else
            {
                foreach (var element in childElements)
                {
                    this.DFS(
                             element,
                             System.IO.Path.Combine(path, element.Attribute(FileSystemMetadataParser.LongFileNameAttribute).Value)
                        );
                }
            }
        }

        /// <summary>
        /// Returns the Root attribute of the Filesystem element, or null when it is absent; the
        /// attribute is unqualified, so it is matched without the tns prefix.
        /// </summary>
        public string GetPackageRootPath()
        {
            var doc = XDocument.Load(this.metadataFilePath);
            var manager = this.CreateNamespaceManager();
            var rootAttribute =
                ((System.Collections.IEnumerable)doc.XPathEvaluate(
                                  "/tns:Metadata/tns:Filesystem/@Root",
                                  manager
                    )).OfType<XAttribute>().FirstOrDefault();

            if (rootAttribute != null)
            {

                return rootAttribute.Value;
            }
            return null;
        }

        /// <summary>
        /// Clears and refills packageFiles starting from the first top-level Entry, whose own Long
        /// name becomes the first segment of every path. The returned list is that same instance,
        /// so a later call changes what earlier callers hold; when there is no Entry, a new empty
        /// list is returned.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> GetPackageFilePaths()
        {
            this.packageFiles.Clear();

            var doc = XDocument.Load(this.metadataFilePath);
            var manager = this.CreateNamespaceManager();
            var entryNode = doc.XPathSelectElement("/tns:Metadata/tns:Filesystem/tns:Entry", manager);
            if (entryNode != null)
            {
                this.DFS(entryNode, entryNode.Attribute(FileSystemMetadataParser.LongFileNameAttribute).Value);
                return this.packageFiles;
            }
            else
            {
                return new System.Collections.Generic.List<string>();
            }
        }
    }

    public class AppVFileExtractor
    {
        /// <summary>
        /// Copies in 2048-byte chunks until Read returns 0, writing only the bytes actually read
        /// each time.
        /// </summary>
        private void CopyToStream(Stream source, Stream destination)
        {

            byte[] buffer = new byte[2048];
            int bytesRead;
            while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                destination.Write(buffer, 0, bytesRead);
            }
        }

        /// <summary>
        /// Goes through every zip entry, skipping directory entries, and writes each file under
        /// extractTo, creating parent folders and overwriting existing files.
        /// </summary>
        public void ExtractFiles(string archivePath, string extractTo)
        {

            using (var zip = new ZipFile(archivePath))
            {

                foreach (ZipEntry entry in zip)
                {

                    if (entry.IsFile)
                    {
                        // Leading slashes are removed so Path.Combine does not treat the name as
                        // rooted, and percent escapes are decoded, so Root/My%20App.exe becomes
                        // Root/My App.exe; UrlDecode also turns + into a space.
                        var path = HttpUtility.UrlDecode(entry.Name.TrimStart('/'));
                        var outputFile = Path.GetFullPath(Path.Combine(extractTo, path));
                        // The trailing separator is forced so a sibling folder such as C:\outX
                        // cannot pass the prefix test for C:\out; entries whose resolved path lies
                        // outside extractTo are skipped.
                        var rootDir = Path.GetFullPath(extractTo).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                        if (!outputFile.StartsWith(rootDir, System.StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        var outputDir = Path.GetDirectoryName(outputFile);

                        if (!Directory.Exists(outputDir))
                        {

                            Directory.CreateDirectory(outputDir);
                        }

                        using (Stream fromStream = zip.GetInputStream(entry))
                        using (Stream toStream = File.Create(outputFile))
                            CopyToStream(fromStream, toStream);

                    }
                }
            }
        }
    }
}
