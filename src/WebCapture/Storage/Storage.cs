/*
 * Keeps a per-user store folder under the LocalLow profile folder and turns each resource key (a
 * URL or file name) into a flat file name: the MD5 hex of the lowercased key plus an extension for
 * its kind, placed in that kind's subfolder. The Create methods save a PageManifest first and then
 * return a ContentStoreFileWriter that overwrites the target file. The Exists and GetRelative
 * methods rebuild the same names, so lookups find what was written. For COM objects, CaptureObject
 * copies the registered in-process server DLL and queues it in com_queue.xml; CaptureComData later
 * runs heat.exe on each queued entry and then deletes the queue.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using WebCapture.Utility;
using WebCapture.BHO;
using System.Xml;
using System.Diagnostics;
using System.Reflection;

using Microsoft.Win32;

using System.Windows.Forms;


namespace WebCapture.Storage
{
    public class ContentStore
    {
        public const string STORE_BASE_FOLDER_TOKEN = "BriveTor";
        private const string STORE_LOG_FOLDER_TOKEN = "Log";
        /// <summary>
        /// Folder tokens are relative to _storeRoot and contain a backslash, so CreateStoreFolder
        /// builds two levels, for example Rendered and then Pages.
        /// </summary>
        public const string STORE_PAGES_FOLDER_TOKEN = "Rendered\\Pages";
        private const string STORE_SCRIPTS_FOLDER_TOKEN = "Rendered\\Scripts";
        private const string STORE_STYLESHEET_FOLDER_TOKEN = "Rendered\\StyleSheets";
        private const string STORE_OBJECTS_FOLDER_TOKEN = "Rendered\\Objects";
        private const string STORE_TRANSFORMS_FOLDER_TOKEN = "Rendered\\Transforms";
        
        /// <summary>
        /// Set only by the constructor; Move renames the folder on disk but leaves this value
        /// unchanged.
        /// </summary>
        private string _storeRoot = null;

        public string StoreRoot
        {
            get { return _storeRoot; }
        }

        public ContentStore()
        {
            // The root is created at construction, so every later path is built beneath an
            // existing folder.
            _storeRoot = Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\AppData\LocalLow\BriveTor");
            FileSystem.CreateDir(_storeRoot);
        }
        /// <summary>
        /// Unlike style sheets and transforms, no manifest is saved for pages.
        /// </summary>
        public ContentStoreFileWriter CreateRenderedFile(string fileName)
        {
            return CreateFile(STORE_PAGES_FOLDER_TOKEN, GetPageName(fileName));
        }
        /// <summary>
        /// The leading slash is trimmed so "/a.css" and "a.css" hash to the same name;
        /// ExistsStyleSheetFile and GetRelativeStyleSheetPath trim the same way, and must keep
        /// doing so for lookups to match.
        /// </summary>
        public ContentStoreFileWriter CreateStyleSheetFile(string fileName)
        {
            // trim leading / character.
            if (fileName.StartsWith("/"))
                fileName = fileName.Substring(1);

            // The manifest is keyed by the trimmed name and saved before the content file is
            // opened.
            PageManifest pm = new PageManifest(ManifestType.StyleSheet, fileName);
            pm.Save();
            return CreateFile(STORE_STYLESHEET_FOLDER_TOKEN, GetStyleSheetName(fileName));
        }

        public ContentStoreFileWriter CreateTransformFile(string fileName)
        {
            PageManifest pm = new PageManifest(ManifestType.Transform, fileName);
            pm.Save();
            return CreateFile(STORE_TRANSFORMS_FOLDER_TOKEN, GetTransformName(fileName));
        }

        /// <summary>
        /// Builds the same path CreateRenderedFile writes to, but only returns it after making sure
        /// its folder exists.
        /// </summary>
        public string GetPagePath(string fileName)
        {
            string storePath = Path.Combine(CreateStoreFolder(STORE_PAGES_FOLDER_TOKEN), GetPageName(fileName));

            string directory = Path.GetDirectoryName(storePath);

            FileSystem.CreateDir(directory);

            return storePath;
        }

        /// <summary>
        /// Meta files use the content file's hash with a ".meta" extension, so they sit beside it;
        /// for example a Script key gives Rendered\Scripts\&lt;hash&gt;.meta next to
        /// &lt;hash&gt;.script. Any type not tested below falls back to the pages folder.
        /// </summary>
        public string GetManifestPath(ManifestType type, string fileName)
        {
            string folderToken = STORE_PAGES_FOLDER_TOKEN;

            if (type == ManifestType.Script)
            {
                folderToken = STORE_SCRIPTS_FOLDER_TOKEN;
            }
            else if (type == ManifestType.StyleSheet)
            {
                folderToken = STORE_STYLESHEET_FOLDER_TOKEN;
            }
            else if (type == ManifestType.Transform)
            {
                folderToken = STORE_TRANSFORMS_FOLDER_TOKEN;
            }

            string storePath = Path.Combine(CreateStoreFolder(folderToken), GetMetaName(fileName));
            string directory = Path.GetDirectoryName(storePath);

            FileSystem.CreateDir(directory);

            return storePath;
        }

        /// <summary>
        /// Script content is copied from an existing file, not written; CopyFileW is called with
        /// bFailIfExists false, so an earlier copy is overwritten. Script keys get no leading-slash
        /// trim.
        /// </summary>
        public void CopyScriptFile(string fileURI, string sourceLocation)
        {
            PageManifest pm = new PageManifest(ManifestType.Script, fileURI);
            pm.Save();
            
            string fullStorePath = Path.Combine(CreateStoreFolder(STORE_SCRIPTS_FOLDER_TOKEN), GetScriptName(fileURI));

            FileSystem.CopyFile(sourceLocation, fullStorePath);
        }

        public bool ExistsScriptFile(string fileURI)
        {
            return ExistsFile(STORE_SCRIPTS_FOLDER_TOKEN, GetScriptName(fileURI));
        }
        /// <summary>
        /// The result is relative to the store root, so it stays valid for the folder's layout
        /// rather than its location.
        /// </summary>
        public string GetRelativeScriptPath(string fileURI)
        {
            return Path.Combine(STORE_SCRIPTS_FOLDER_TOKEN, GetScriptName(fileURI));
        }
        public bool ExistsStyleSheetFile(string fileName)
        {
            // trim leading / character.
            if (fileName.StartsWith("/"))
                fileName = fileName.Substring(1);

            return ExistsFile(STORE_STYLESHEET_FOLDER_TOKEN, GetStyleSheetName(fileName));
        }

        public bool ExistsTransformFile(string fileName)
        {
            return ExistsFile(STORE_TRANSFORMS_FOLDER_TOKEN, GetTransformName(fileName));
        }

        public string GetRelativeStyleSheetPath(string fileName)
        {
            // trim leading / character.
            if (fileName.StartsWith("/"))
                fileName = fileName.Substring(1);

            return Path.Combine(STORE_STYLESHEET_FOLDER_TOKEN, GetStyleSheetName(fileName));
        }

        /// <summary>
        /// Called on every lookup; creating a folder that already exists has no effect, because
        /// CreateDir ignores the native result.
        /// </summary>
        private string CreateStoreFolder(string folderToken)
        {
            string storePath = Path.Combine(_storeRoot, folderToken);
            FileSystem.CreateDir(storePath);
            return storePath;
        }

        public static string GetStyleSheetName(string key)
        {
            return GetName(key, ".style");
        }
        public static string GetScriptName(string key)
        {
            return GetName(key, ".script");
        }
        public static string GetMetaName(string key)
        {
            return GetName(key, ".meta");
        }
        public static string GetPageName(string key)
        {
            return GetName(key, ".page");
        }
        public static string GetTransformName(string key)
        {
            return GetName(key, ".transform");
        }

        /// <summary>
        /// "Style.CSS" and "style.css" give the same name because the key is lowercased. ASCII
        /// encoding turns every non-ASCII character into '?', so keys that differ only in such
        /// characters collide. The 16-byte hash becomes 32 uppercase hex digits, so ".style" gives
        /// a 38-character name with no path separators.
        /// </summary>
        public static string GetName(string key, string extension)
        {
            StringBuilder storeName = new StringBuilder();
            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            byte[] hash = md5Provider.ComputeHash(Encoding.ASCII.GetBytes(key.ToLower()));
            foreach (byte b in hash)
            {
                storeName.Append(b.ToString("X2"));
            }
            storeName.Append(extension);

            return storeName.ToString();

        }

        /// <summary>
        /// The name has no separators, so the directory here is the folder just created; the writer
        /// truncates any existing file.
        /// </summary>
        private ContentStoreFileWriter CreateFile(string folderToken, string fileName)
        {
            string fullStorePath = Path.Combine(CreateStoreFolder(folderToken), fileName);
            string directory = Path.GetDirectoryName(fullStorePath);
            FileSystem.CreateDir(directory);

            return new ContentStoreFileWriter(fullStorePath);
        }

        private bool ExistsFile(string folderToken, string fileName)
        {
            string fullStorePath = Path.Combine(CreateStoreFolder(folderToken), fileName);
            return FileSystem.Exists(fullStorePath);
        }

        /// <summary>
        /// The parent of outputFolder is created first because Directory.Move needs it; the move
        /// throws if outputFolder already exists.
        /// </summary>
        public void Move(string outputFolder)
        {
            FileSystem.CreateDir(Directory.GetParent(outputFolder).ToString());
            Directory.Move(this._storeRoot, outputFolder);
        }

        /// <summary>
        /// The clsid is passed without braces. An empty return means nothing new was copied. If the
        /// class is not registered, GetFileForClsid gives "", Path.GetFileName("") is "", and
        /// objectFilePath becomes the object folder itself; that folder exists, so "" is returned
        /// before any copy.
        /// </summary>
        public string CaptureObject(string objectClsid)
        {
            string objectFileFolder = Path.Combine(CreateStoreFolder(STORE_OBJECTS_FOLDER_TOKEN), objectClsid);
            FileSystem.CreateDir(objectFileFolder);
            string objectFile = GetFileForClsid(objectClsid);
            string objectFilePath = Path.Combine(objectFileFolder, Path.GetFileName(objectFile));
            string actualFileName = getFileNameFromPath(objectFile);

            if (FileSystem.Exists(objectFilePath))
            {
                // if one file cached, then skip
                // don't regenerate
                return "";
            }

            bool bOk = FileSystem.CopyFile(objectFile, objectFilePath);
            QueueComExtract(objectFile, objectFileFolder); // queued whether or not the copy succeeded
            return actualFileName;
        }
        
        /// <summary>
        /// Returns the text after the last backslash; for "C:\x\a.dll" that is "a.dll". A path with
        /// no backslash is returned whole.
        /// </summary>
        private string getFileNameFromPath(string objectFilePath)
        {            
            int lastIndex = objectFilePath.LastIndexOf("\\");
            string actualFileName = objectFilePath.Substring(lastIndex+1);
            if (actualFileName.Length >0)
            {
                return actualFileName;
            }
            return Path.GetFileName(objectFilePath);
            
        }

        /// <summary>
        /// Reads the default value of HKCR\CLSID\{clsid}\InprocServer32 with read-only access;
        /// returns "" when the key is missing or has no default value.
        /// </summary>
        private string GetFileForClsid(string clsid)
        {
            string finalTarget = "";
            StringBuilder buffer = new StringBuilder();

            buffer.Append("CLSID\\{");
            buffer.Append(clsid);
            buffer.Append("}\\InprocServer32");

            using (RegistryKey inKey = Registry.ClassesRoot.OpenSubKey(buffer.ToString(), false))
            {
                if (inKey == null)
                    return finalTarget;
                finalTarget = (string)inKey.GetValue("", "");
                inKey.Close();
            }
            return finalTarget;

        }

        /// <summary>
        /// Entries are handled in document order and the queue is deleted only after all of them.
        /// If a File element lacks either attribute, an exception is thrown before the delete, and
        /// the queue stays for the next call.
        /// </summary>
        public void CaptureComData()
        {
            string queueLocation = Path.Combine(_storeRoot, "com_queue.xml");

            if (!File.Exists(queueLocation))
                return;

            XmlDocument doc = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(queueLocation);
            XmlNodeList waitDuration = doc.SelectNodes("//File");
            foreach (XmlNode node in waitDuration)
            {
                GenerateComData(node.Attributes["source"].Value.ToString(), node.Attributes["destination"].Value.ToString());
            }
            File.Delete(queueLocation);
        }

        /// <summary>
        /// A missing queue is created with an XML declaration and a Files root. Otherwise the
        /// existing file is loaded and the new entry appended. The whole file is saved again on
        /// each call.
        /// </summary>
        private void QueueComExtract(string objectFilePath,string outputLocation)
        {
            
            string queueLocation = Path.Combine(_storeRoot, "com_queue.xml");
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            XmlElement root;
            XmlNode declarationNode;
            if (!File.Exists(queueLocation))
            {
                declarationNode = doc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                doc.AppendChild(declarationNode);
                root = doc.CreateElement("Files");
                doc.AppendChild(root);
            }
            else
            {
                doc.Load(queueLocation);
                root = (XmlElement)doc.SelectSingleNode("//Files");
            }

            XmlAttribute atrSourceFilePath = doc.CreateAttribute("source");
            atrSourceFilePath.Value = objectFilePath;

            XmlAttribute atrDestinationLocation = doc.CreateAttribute("destination");
            atrDestinationLocation.Value = outputLocation;

            XmlElement element = doc.CreateElement("File");
            element.Attributes.Append(atrSourceFilePath);
            element.Attributes.Append(atrDestinationLocation);
            root.AppendChild(element);
            doc.Save(queueLocation);
        }

        private void GenerateComData(string objectFilePath, string outputLocation)
        {            
            
            // heat.exe is looked for beside the executing assembly. CodeBase is a file URI, so its
            // directory comes back prefixed with "file:\", which Substring(6) removes.
            string heatPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase), "heat.exe");
            heatPath = heatPath.Substring(6);

            // Quotes are stripped from both paths so they cannot end the quoted arguments early;
            // the output is com_data.wxs inside the destination folder.
            string arguments = string.Format(@" file ""{0}"" -out ""{1}\com_data.wxs"" -template fragment -gg -nologo -svb6 -srd",
                objectFilePath.Replace("\"", ""), outputLocation.Replace("\"", ""));

            ProcessStartInfo oPsi = new ProcessStartInfo();
            oPsi.UseShellExecute = true;
            oPsi.FileName = heatPath;
            oPsi.Arguments = arguments;
            oPsi.CreateNoWindow = true;
            oPsi.WindowStyle = ProcessWindowStyle.Hidden;
            Process oProc = Process.Start(oPsi);
            // Waits at most three seconds; Close only releases the handle, so a slower heat run
            // keeps going and its output may appear later.
            oProc.WaitForExit(3000);
            oProc.Close();

        }

    }

    /// <summary>
    /// Wraps a StreamWriter opened in the constructor; only ContentStore can create one. Data is
    /// written to disk only on Close or Dispose, because the finalizer releases nothing.
    /// </summary>
    public class ContentStoreFileWriter : IDisposable
    {
        #region Private Data Members
        private TextWriter _fileWriter = null;
        private string _filePath = null;
        #endregion

        #region Public Functions
        /// <summary>
        /// Setting this changes only the reported path, not the file being written.
        /// </summary>
        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Passing false for append means an existing file is truncated to zero length when it is
        /// opened.
        /// </summary>
        internal ContentStoreFileWriter(string filePath)
        {
            _filePath = filePath;
            // Always overwrite old data
            _fileWriter = new StreamWriter(filePath, false);
        }
        #endregion


        #region Destructor
        ~ContentStoreFileWriter()
        {
            // The underlying stream may already be finalized; nothing managed to release here.
        }
        #endregion
        #region Public Functions
        public void Write(string data)
        {
            _fileWriter.Write(data);
        }

        /// <summary>
        /// The field is not cleared, so a later Write throws ObjectDisposedException; calling Close
        /// again is harmless.
        /// </summary>
        public void Close()
        {
            if (_fileWriter != null)
            {
                _fileWriter.Close();
                _fileWriter.Dispose();
            }
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Close();
        }
        #endregion
    }
}
