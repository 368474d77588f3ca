/*
 * Builds an MSI installer from web content by running the WiX tools heat, candle and light as
 * child processes. run validates the config and creates the output folder. It then harvests the
 * web source folder, and any cab files under it, and/or the capture folder, writing each into its
 * own .wxs file recorded in _cmp_group_wix_files under its component group name. Combine picks one
 * of those files as the base and points its Feature at the other groups. GenerateMsi fills the
 * placeholder attributes with an XSLT, compiles every .wxs with candle and links them with light.
 * The harvest steps fill _cmp_group_wix_files and _source_paths, which Combine and GenerateMsi
 * later read, so run must call them in that order; the task's cancelled flag is checked between
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Xml;
using System.Xml.Xsl;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;

namespace TaskManager.Tasks
{
    class WebToMSIGenerator
    {
        //Xslt which will be applied in Web task Conversion.
        string ProductXSLTString { get {return @"<?xml version='1.0' encoding='utf-16'?>
<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'
    xmlns:msxsl='urn:schemas-microsoft-com:xslt'
    xmlns:wix='http://schemas.microsoft.com/wix/2006/wi'
    exclude-result-prefixes='msxsl'
>
  <xsl:output method='xml' indent='yes'/>

  <xsl:param name='productName'/>
  <xsl:param name='productVersion'/>
  <xsl:param name='moduleName'/>
  <xsl:param name='companyName'/>
  <xsl:param name='featureTitle'/>

  <xsl:template match='@* | node()'>
    <xsl:copy>
      <xsl:apply-templates select='@* | node()'/>
    </xsl:copy>
  </xsl:template>

  <xsl:template match='//@Version[.=&apos;1.0.0.0&apos;]'>
    <xsl:attribute name='{name()}'>
      <xsl:value-of select='$productVersion'/>
    </xsl:attribute>
  </xsl:template>
  <xsl:template match='//@*[.=&apos;PUT-PRODUCT-NAME-HERE&apos;]'>
    <xsl:attribute name='{name()}'>
      <xsl:value-of select='$productName'/>
    </xsl:attribute>
  </xsl:template>
  <xsl:template match='//@*[.=&apos;PUT-MODULE-NAME-HERE&apos;]'>
    <xsl:attribute name='{name()}'>
      <xsl:value-of select='$productName'/>
    </xsl:attribute>
  </xsl:template>
  <xsl:template match='//@*[.=&apos;PUT-COMPANY-NAME-HERE&apos;]'>
    <xsl:attribute name='{name()}'>
      <xsl:value-of select='$companyName'/>
    </xsl:attribute>
  </xsl:template>
  <xsl:template match='//@*[.=&apos;PUT-FEATURE-TITLE-HERE&apos;]'>
    <xsl:attribute name='{name()}'>
      <xsl:value-of select='$featureTitle'/>
    </xsl:attribute>
  </xsl:template>
</xsl:stylesheet>"; } }

        /// <summary>
        /// Each name is used three ways: as heat's -cg argument, as the key in
        /// _cmp_group_wix_files, and as the Id of the ComponentGroupRef that Combine adds. All
        /// three must match for light to resolve the references.
        /// </summary>
        const string SOURCE_CMP_GROUP_NAME = "SourceComponents";
        const string CAPTURE_CMP_GROUP_NAME = "CaptureComponents";
        const string SOURCECABS_CMP_GROUP_NAME = "SourceCabsComponents";

        ITask _task_base;
        WebToMSITask.Config _cfg;
        /// <summary>
        /// Base folders handed to light as -b options so it can find the harvested files.
        /// WixFromSourceCabs adds the cab extraction folder, and GenerateMsi adds the capture and
        /// source roots.
        /// </summary>
        List<string> _source_paths = new List<string>();
        /// <summary>
        /// Maps a component group name to the .wxs file harvested for it, so it holds at most three
        /// entries. Every value is cleaned, compiled by candle and passed to light.
        /// </summary>
        Dictionary<string, string> _cmp_group_wix_files = new Dictionary<string, string>();

        public WebToMSIGenerator(ITask task_base, WebToMSITask.Config cfg)
        {
            _task_base = task_base;
            _cfg = cfg;
        }

        /// <summary>
        /// Returns the path of the finished MSI. For example, if build_output_file_name2 yields a
        /// name ending in App, the folder is OutputDir\App and the MSI is OutputDir\App\App.msi.
        /// The .fixed.wxs and .wixobj files are written beside the harvested files in that folder.
        /// </summary>
        public string run()
        {
            ValidateConfig();

            // Only the file-name part of the build output name is kept. It serves both as the
            // subfolder under OutputDir and as the MSI base name.
            String msiName = System.IO.Path.GetFileName(details.build_output_file_name2(""));
            string msiOutputDir = Path.Combine(OutputDir, msiName);
            try {
                Directory.CreateDirectory(msiOutputDir);
            } catch (Exception e) {
                throw new ApplicationException(string.Format("Failed to create directory {0} due to error: {1}", msiOutputDir, e.Message));
            }

            msiName = Path.Combine(msiOutputDir, msiName + ".msi");
            details.logger.LogStream.WriteLine(string.Format("Intermediate MSI location: {0}", msiName));

            // These flags record which harvests were attempted. If neither path is configured
            // there is nothing to package, and that case is reported the same way as a
            // cancellation.
            bool addedSourceCmpGroup = false;
            bool addedCaptureCmpGroup = false;
            if (!string.IsNullOrEmpty(_cfg.WebSourcePath)) {
                addedSourceCmpGroup = true;
                WixFromSource(msiOutputDir, msiName);
            }
            if (!string.IsNullOrEmpty(_cfg.WebCapturePath)) {                
                addedCaptureCmpGroup = true;
                WixFromCapture(msiOutputDir, msiName);
            }
            if (cancelled || (!addedCaptureCmpGroup && !addedSourceCmpGroup)) {
                details.logger.LogStream.WriteLine("The task was cancelled, Capture session was interrupted and was unable to finish or the path to the capture content cannot be found.");
                throw new TaskCancelled();
            }

            // Combine needs every harvest finished, because it reads the files they recorded in
            // _cmp_group_wix_files.
            string combinedFile = Combine();

            if (cancelled) {
                throw new TaskCancelled();
            }

            GenerateMsi(combinedFile, msiName);

            return msiName;
        }

        /// <summary>
        /// Only the source path is checked up front. The capture path is first touched when heat
        /// runs over it.
        /// </summary>
        void ValidateConfig()
        {
            if (!string.IsNullOrEmpty(_cfg.WebSourcePath) && !Directory.Exists(_cfg.WebSourcePath)) {
                throw new ApplicationException(string.Format("Web source directory \"{0}\" does not exist", _cfg.WebSourcePath));
            }
        }

        /// <summary>
        /// The capture file is preferred as the base because heat harvests it with the product
        /// template. The source file is the base only when there is no capture, and in that case it
        /// was also harvested as a product. Example: with capture, source and cabs all present,
        /// CaptureComponents.wxs is returned with refs to SourceComponents and SourceCabsComponents
        /// added.
        /// </summary>
        string Combine()
        {
            //_cmp_group_wix_files will contain at most 2 wix files
            //one for Capture (always present) and category named Capture components
            //one for Source (optionally present) and category named Source components
            string baseWxsFile = null;
            if (!_cmp_group_wix_files.ContainsKey(CAPTURE_CMP_GROUP_NAME)) {
                baseWxsFile = _cmp_group_wix_files[SOURCE_CMP_GROUP_NAME];
            } else {
                baseWxsFile = _cmp_group_wix_files[CAPTURE_CMP_GROUP_NAME];
            }

            List<string> extraCmpGroup = new List<string>();
            // The inequality check stops the base file from getting a reference to its own group
            // when the source file is the base.
            if (_cmp_group_wix_files.ContainsKey(SOURCE_CMP_GROUP_NAME) && baseWxsFile != _cmp_group_wix_files[SOURCE_CMP_GROUP_NAME]) {
                extraCmpGroup.Add(SOURCE_CMP_GROUP_NAME);
            }
            if (_cmp_group_wix_files.ContainsKey(SOURCECABS_CMP_GROUP_NAME)) {
                extraCmpGroup.Add(SOURCECABS_CMP_GROUP_NAME);
            }

            if(extraCmpGroup.Count > 0){
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(baseWxsFile);
                XmlNamespaceManager manager = new XmlNamespaceManager(xDoc.NameTable);
                manager.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/wi");
                // Only a Feature that is a direct child of Product is used. If none is found no
                // refs are added, but the file is still saved.
                XmlNode featureParentRef = xDoc.SelectSingleNode("//ns:Product/ns:Feature", manager);

                if (featureParentRef != null) {
                    foreach (string cmpGrp in extraCmpGroup) {
                        XmlElement cmpGrpRef = xDoc.CreateElement("ComponentGroupRef", "http://schemas.microsoft.com/wix/2006/wi");
                        cmpGrpRef.SetAttribute("Id", cmpGrp);
                        featureParentRef.AppendChild(cmpGrpRef);
                    }
                }
                xDoc.Save(baseWxsFile);
            }            

            return baseWxsFile;
        }

        /// <summary>
        /// The caller always passes its own -cg and -template, so user copies of those options are
        /// removed. Example: "-gg -cg Foo -template fragment -sfrag" becomes "-gg" and "-sfrag"
        /// with extra spaces between. The second pattern only matches a single space before the
        /// value. User options replace the defaults entirely rather than adding to them.
        /// </summary>
        private string strip_specific_heat_options(string heat_options) {
            //remove options which doesn't work well with ELREVAN
            Regex rgx = new Regex(@"(^|\s)-cg\s+\S+");
            string stripped_options = rgx.Replace(heat_options, "$1");
            rgx = new Regex(@"(^|\s)-template \S+");
            stripped_options = rgx.Replace(stripped_options, "$1");
            return stripped_options;
        }

        void WixFromCapture(string output_folder, string extracted_msi)
        {           
            if (string.IsNullOrEmpty(_cfg.WebCapturePath)) {
                details.logger.LogStream.WriteLine("Web capture not specified. Ignoring");
                return;
            }

            details.logger.LogStream.WriteLine(string.Format("Generating wxs from web capture: {0}", _cfg.WebCapturePath));

            // The first heat argument selects the harvest type, here a directory.
            string dir = "dir";
            string heat_exe = System.IO.Path.Combine(_cfg.WIXPath, "heat.exe");

            string heat_options = "-gg -nologo -svb6 -sfrag -ke";
            if (!string.IsNullOrEmpty(_cfg.HeatOptions)) {
                heat_options = strip_specific_heat_options(_cfg.HeatOptions);
            }

            string template_arg = "product";
            string wxs_output_path = Path.Combine(output_folder, "CaptureComponents.wxs");
            // Example result: dir "C:\cap" -out "...\CaptureComponents.wxs" -template product -cg
            // CaptureComponents -gg -nologo -svb6 -sfrag -ke.
            string heat_args = String.Format("{0} \"{1}\" -out \"{2}\" -template {3} -cg {4} "+ heat_options, dir, _cfg.WebCapturePath, wxs_output_path, template_arg, CAPTURE_CMP_GROUP_NAME);

            ExecuteWIXCmd(heat_exe, heat_args);

            if (cancelled) {
                throw new TaskCancelled();
            }

            details.logger.LogStream.WriteLine("Integrating existing com capture from web capture");
            //load source .wxs file
            string deployedObjectsPath = Path.Combine(_cfg.WebCapturePath, @"Rendered\Objects");
            // All post-processing of the heat output sits in this try. On any failure the file is
            // left exactly as heat wrote it and nothing is saved. File names are still restored
            // and the file is still recorded afterwards.
            try {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(wxs_output_path);
                XmlNamespaceManager manager = new XmlNamespaceManager(xDoc.NameTable);
                manager.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/wi");

                //set the codepage for wxs file
                XmlElement root = null;
                XmlNodeList wixProducts = xDoc.SelectNodes("/ns:Wix/ns:Product", manager);
                // The product template must give exactly one Product. Media and Codepage are
                // attached to it, and Combine looks for its Feature.
                if(wixProducts.Count != 1) {
                    throw new ApplicationException("Unexpected number of /Wix/Product elements");
                }
                root = (XmlElement)wixProducts[0];
                if(string.IsNullOrEmpty(root.GetAttribute("Codepage"))) {
                    root.SetAttribute("Codepage", "65001");
                }

                // Spreads the files over embedded cabinets; see modifyWixXmlToSpanCabs for the
                // arithmetic.
                modifyWixXmlToSpanCabs(xDoc, manager, 4);

                //remove all com data element
                XmlNodeList comDataElements = xDoc.SelectNodes("//ns:Component/ns:File[contains(@Source,'com_data.wxs')]/..", manager);
                foreach(XmlElement comData in comDataElements) {
                    WIXCleanup.DropAllNodes(xDoc, string.Format("//ns:ComponentRef[@Id='{0}']", comData.GetAttribute("Id")), manager);
                    comData.ParentNode.RemoveChild(comData);
                }

                //find and copy corresponding com_data.wxs to source .wxs file as well as adjust paths
                DirectoryInfo srcDir = null;
                // Starts as an empty array so that a missing Rendered\Objects folder, whose error
                // is swallowed, simply skips the loop.
                DirectoryInfo[] subFolders = new DirectoryInfo[]{};
                try {
                    srcDir = new DirectoryInfo(deployedObjectsPath);
                    subFolders = srcDir.GetDirectories();
                } catch {}

                foreach (DirectoryInfo subFolder in subFolders) {                    
                    foreach (FileInfo comFileInfo in subFolder.GetFiles("com_data.wxs")) {
                        try {
                            XmlDocument srcComData = new XmlDocument();
                            srcComData.Load(comFileInfo.FullName);
                            XmlNamespaceManager sourceManager = new XmlNamespaceManager(srcComData.NameTable);
                            sourceManager.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/wi");

                            //find component element
                            XmlElement srcComponent = (XmlElement)srcComData.SelectSingleNode("//ns:Component", sourceManager);
                            if (srcComponent == null) continue;

                            //find file element which is not in com_data component element
                            XmlElement srcFile = (XmlElement)srcComData.SelectSingleNode("//ns:File[not( contains(@Source,'com_data.wxs') )]", sourceManager);
                            if (srcFile == null) continue;

                            // Rebuilds the Source path heat gave the same file, so it can be found
                            // in the harvested document. Example: subfolder X and a source of
                            // C:\a\lib.dll give SourceDir\Rendered\Objects\X\lib.dll. If no
                            // harvested File matches, this com_data.wxs is skipped.
                            string oldFilePath = string.Concat(@"SourceDir\Rendered\Objects\", subFolder.Name, @"\", Path.GetFileName(srcFile.GetAttribute("Source")));
                            
                            //find ending file element in target .wxs file which source .wxs file should be replaced with
                            string xpathToFile = string.Format("//ns:Component/ns:File[@Source = '{0}']", oldFilePath);                            
                            XmlElement dstFile = (XmlElement)xDoc.SelectSingleNode(xpathToFile, manager);
                            if (dstFile == null) continue;
                            XmlElement dstComponent = (XmlElement)dstFile.ParentNode;
                            //replace ending .wxs file with source .wxs file
                            XmlElement newComponent = (XmlElement)xDoc.ImportNode(srcComponent, true);
                            XmlElement newFile = (XmlElement)newComponent.SelectSingleNode(string.Format("ns:File[@Id='{0}']", srcFile.GetAttribute("Id")), manager);
                            newFile.SetAttribute("Source", dstFile.GetAttribute("Source"));

                            //replace directory id as well
                            XmlElement srcDirElem = (XmlElement)srcComponent.ParentNode;
                            // References such as [DirId] in the imported XML text are rewritten to
                            // the target directory's id. The brackets are regex metacharacters, so
                            // the pattern is escaped first.
                            string dirIdRep = Regex.Escape("[" + srcDirElem.GetAttribute("Id") + "]");
                            Regex normalReg = new Regex(dirIdRep);
                            XmlElement dstDir = (XmlElement)dstComponent.ParentNode;
                            if (dstDir.Name == "Directory" || dstDir.Name == "DirectoryRef") {
                                newComponent.InnerXml = normalReg.Replace(newComponent.InnerXml, "[" + dstDir.GetAttribute("Id") + "]");
                            }

                            //replace ids referenced in associated entities
                            //Type lib
                            string xpathReplHelper = string.Format("//ns:TypeLib/@HelpDirectory[.='{0}']", srcDirElem.GetAttribute("Id"));
                            foreach (XmlAttribute idAttr in newComponent.SelectNodes(xpathReplHelper, manager)) {
                                idAttr.Value = dstDir.GetAttribute("Id");
                            }
                            //Shortcut
                            xpathReplHelper = string.Format("//ns:Shortcut/@WorkingDirectory[.='{0}']", srcDirElem.GetAttribute("Id"));
                            foreach (XmlAttribute idAttr in newComponent.SelectNodes(xpathReplHelper, manager)) {
                                idAttr.Value = dstDir.GetAttribute("Id");
                            }

                            //delete source file and component names
                            dstComponent.ParentNode.AppendChild(newComponent);
                            dstComponent.ParentNode.RemoveChild(dstComponent);

                            //update component references in capability groups
                            foreach(XmlElement cmpRef in xDoc.SelectNodes(string.Format("//ns:ComponentRef[@Id='{0}']", dstComponent.GetAttribute("Id")), manager)) {
                                cmpRef.SetAttribute("Id", newComponent.GetAttribute("Id"));
                            }
                        } catch {}
                    }
                }

                xDoc.Save(wxs_output_path);
            } catch{ 
                //No contents were picked up from web capture, just continue
            }

            // Runs even when the post-processing above failed.
            RestoreOriginalFileNames(wxs_output_path);

            if (cancelled) {
                throw new TaskCancelled();
            }
            // The file is recorded only after the cancellation check.
            _cmp_group_wix_files[CAPTURE_CMP_GROUP_NAME] = wxs_output_path;
        }

        //behavior must remain in sync with SFTToMSIGenerator.
        static void modifyWixXmlToSpanCabs(XmlDocument doc, XmlNamespaceManager manager, int numCabs) {
            XmlNodeList files = doc.SelectNodes("//ns:File", manager);
            XmlNodeList products = doc.SelectNodes("//ns:Product", manager);
            int diskId = 1;

            // Only the count of entries matters here. BreakIntoChunks empties this list as it
            // splits it.
            List<string> fileIds = new List<string>(files.Count);
            foreach (XmlNode file in files) {
                fileIds.Add("");
            }

            int chunkSize = files.Count / numCabs;
            if (chunkSize < 1)
                chunkSize = 1;
            List<List<string>> chunksOfFiles = BreakIntoChunks(fileIds, chunkSize);

            //Add a Media element for each chunk and then go through each ID in the chunk and set the Media ID attribute
            foreach (XmlNode productNode in products) {
                //Starting fresh since apparently we can't add multiple media elements to the same document
                XmlNodeList oldMediaNodes = doc.SelectNodes("//ns:Media", manager);
                foreach (XmlNode mediaNode in oldMediaNodes) {
                    productNode.RemoveChild(mediaNode);
                }

                int currentFileIndex = 0;
                //For each set of files that we want to mark for a cab...
                for (int i = 0; i < chunksOfFiles.Count; i++) {
                    //Create the new media element
                    XmlElement mediaId = doc.CreateElement("Media", "http://schemas.microsoft.com/wix/2006/wi");
                    //You must have Id, Cabinet and EmbedCab on the Media in this way for 2.0 wix
                    XmlAttribute currIdAttribute = doc.CreateAttribute("Id");
                    currIdAttribute.Value = diskId.ToString();
                    XmlAttribute cabinetAttribute = doc.CreateAttribute("Cabinet");
                    cabinetAttribute.Value = "product" + currIdAttribute.Value + ".cab";
                    XmlAttribute embedAttribute = doc.CreateAttribute("EmbedCab");
                    embedAttribute.Value = "yes";
                    mediaId.Attributes.Append(currIdAttribute);
                    mediaId.Attributes.Append(cabinetAttribute);
                    mediaId.Attributes.Append(embedAttribute);
                    productNode.AppendChild(mediaId);
                    // diskId is never reset inside the loop, so Media ids keep rising across every
                    // Product node.
                    diskId++;

                    List<string> currentChunk = chunksOfFiles[i];
                    //For each value in the current chunk...
                    for (int j = 0; j < currentChunk.Count; j++) {
                        //Get the file node
                        XmlNode currentFileNode = files[currentFileIndex];
                        //Add the disk id attribute to the current chunk
                        XmlAttribute diskIdAttribute = doc.CreateAttribute("DiskId");
                        diskIdAttribute.Value = currIdAttribute.Value;
                        // Appending an attribute whose name is already on the element replaces the
                        // existing DiskId rather than adding a second one.
                        currentFileNode.Attributes.Append(diskIdAttribute);
                        currentFileIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Sets File Name attributes from the .meta manifests of each rendered content folder. Any
        /// failure is swallowed and the file is not saved, so the names stay as heat wrote them.
        /// </summary>
        void RestoreOriginalFileNames(string ret) {
            details.logger.LogStream.WriteLine("Restoring file names from to original URI values");
            try {
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(ret);

                XmlNamespaceManager manager = new XmlNamespaceManager(xDoc.NameTable);
                manager.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/wi");

                ParseFolder(xDoc, manager, @"Rendered\Pages", ".page");
                ParseFolder(xDoc, manager, @"Rendered\Scripts", ".script");
                ParseFolder(xDoc, manager, @"Rendered\StyleSheets", ".style");
                ParseFolder(xDoc, manager, @"Rendered\Transforms", ".transform");

                xDoc.Save(ret);
            } catch {
            }
        }

        /// <summary>
        /// The folder is looked up under the capture path when one is set, otherwise under the
        /// source path. For each *.meta file, the manifest Url is turned into a short file name.
        /// That name is set on the File whose Source contains the meta's base name plus extension,
        /// and the same name plus .meta is set on the File for the .meta itself.
        /// </summary>
        void ParseFolder(XmlDocument doc, XmlNamespaceManager manager, string subFolder, string extension) {
            string dir = "";
            if (string.IsNullOrEmpty(_cfg.WebCapturePath)) {
                dir = Path.Combine(_cfg.WebSourcePath, subFolder);
            } else {
                dir = Path.Combine(_cfg.WebCapturePath, subFolder);
            }

            DirectoryInfo diInfo = new DirectoryInfo(dir);
            if (!diInfo.Exists)
                return;

            foreach (FileInfo fileInfo in diInfo.GetFiles("*.meta")) {
                string originalUrl = string.Empty;
                XmlNodeList nodesWithTheSameName = null;
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(fileInfo.FullName);
                XmlNode pageNode = xDoc.SelectSingleNode("//PageManifest");
                if (pageNode != null && pageNode.Attributes["Url"] != null) {
                    originalUrl = pageNode.Attributes["Url"].Value;
                    try {
                        originalUrl = Path.GetFileName(originalUrl);
                    } catch (Exception) {
                        continue;
                    }

                    // A Url ending in a separator yields an empty segment, which falls back to
                    // default.htm.
                    if (originalUrl.Length <= 0)
                        originalUrl = "default.htm";
                    //replace characters which are reserved in file names
                    originalUrl = originalUrl.Replace("\\", "_");
                    originalUrl = originalUrl.Replace("/", "_");
                    originalUrl = originalUrl.Replace(":", "_");
                    originalUrl = originalUrl.Replace("*", "_");
                    originalUrl = originalUrl.Replace("?", "_");
                    originalUrl = originalUrl.Replace("\"", "_");
                    originalUrl = originalUrl.Replace("<", "_");
                    originalUrl = originalUrl.Replace(">", "_");
                    originalUrl = originalUrl.Replace("|", "_");

                    // Names are cut to 200 characters after the reserved characters are replaced
                    // with underscores.
                    if (originalUrl.Length > 200)
                        originalUrl = originalUrl.Substring(0, 200);
                    nodesWithTheSameName = doc.SelectNodes(string.Format("//ns:Component/ns:File[contains(@Name,'{0}')]", originalUrl), manager);
                    // The rest of the loop sets Name attributes in the same document, so names
                    // given to earlier manifests count here. Example: existing Name index.htm
                    // alone gives counts 1 and 0, so this becomes index.htm_2. With index.htm and
                    // index.htm_2 present, the counts are 2 and 1, so it becomes index.htm_3.
                    int numberOfNodesWithTheSameName = nodesWithTheSameName == null ? 0 : nodesWithTheSameName.OfType<XmlNode>().Count(node => node.Attributes["Name"].Value.StartsWith(originalUrl + "_") || nodesWithTheSameName[0].Attributes["Name"].Value == originalUrl);
                    int numberOfNodesWithOriginalName = nodesWithTheSameName == null ? 0 : nodesWithTheSameName.OfType<XmlNode>().Count(node => node.Attributes["Name"].Value.StartsWith(originalUrl + "_"));

                    if (numberOfNodesWithTheSameName > 0) {
                        if (numberOfNodesWithTheSameName == 1 && numberOfNodesWithOriginalName == 0) {
                            originalUrl += "_2";
                        }
                        if (numberOfNodesWithTheSameName > 1 && numberOfNodesWithTheSameName - 1 == numberOfNodesWithOriginalName) {
                            originalUrl += "_" + (1 + numberOfNodesWithTheSameName);
                        }
               }

                    string newName = originalUrl;
                    string newMetaName = originalUrl + ".meta";
                    string currentFileName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                    string fileName = currentFileName + extension;
                    string metaFileName = currentFileName + ".meta";

                    // If the element already has a Name, appending this attribute replaces it.
                    XmlAttribute nameAttribute = doc.CreateAttribute("Name");
                    nameAttribute.Value = newName;
                    XmlNode fileNode = doc.SelectSingleNode(string.Format("//ns:Component/ns:File[contains(@Source,'{0}')]", fileName), manager);
                    if (fileNode != null)
                        fileNode.Attributes.Append(nameAttribute);

                    XmlAttribute nameAttributeMeta = doc.CreateAttribute("Name");
                    nameAttributeMeta.Value = newMetaName;
                    XmlNode fileNodeMeta = doc.SelectSingleNode(string.Format("//ns:Component/ns:File[contains(@Source,'{0}')]", metaFileName), manager);
                    if (fileNodeMeta != null)
                        fileNodeMeta.Attributes.Append(nameAttributeMeta);
                }
            }            
        }

        /// <summary>
        /// Cab contents under the source folder are harvested first, and any failure there is
        /// ignored. The folder itself is then harvested only when it differs from the capture path.
        /// It is harvested as a product when there is no capture, since it then becomes Combine's
        /// base, and as a fragment otherwise.
        /// </summary>
        void WixFromSource(string output_folder, string extracted_msi)
        {            
            if (string.IsNullOrEmpty(_cfg.WebSourcePath)) {
                details.logger.LogStream.WriteLine("Web source not specified. Ignoring");
                return;
            }
            string wxs_source_cabs = "";
            {
                try {
                    details.logger.LogStream.WriteLine(string.Format("Generating wxs from web source cab files"));
                    wxs_source_cabs = WixFromSourceCabs(new DirectoryInfo(_cfg.WebSourcePath), output_folder);
                    if (!string.IsNullOrEmpty(wxs_source_cabs)) {
                        _cmp_group_wix_files[SOURCECABS_CMP_GROUP_NAME] = wxs_source_cabs;
                    }
                } catch {
                }
            }
            //if capture points to same location, don't do this to avoid warnings when combining files
            if (_cfg.WebCapturePath != _cfg.WebSourcePath) {
                details.logger.LogStream.WriteLine(string.Format("Generating wxs from web source: {0}", _cfg.WebSourcePath));
                string dir = "dir";
                string heat_exe = System.IO.Path.Combine(_cfg.WIXPath, "heat.exe");
                string heat_options = "-gg -nologo -svb6 -sfrag -ke";
                if (!string.IsNullOrEmpty(_cfg.HeatOptions)) {
                    heat_options = strip_specific_heat_options(_cfg.HeatOptions);
                }

                // A fragment holds no Product, so Combine must add its group to the capture file's
                // Feature.
                string template_arg = (string.IsNullOrEmpty(_cfg.WebCapturePath)) ? "product" : "fragment";

                string wxs_output_path = Path.Combine(output_folder, "SourceComponents.wxs");

                string heat_args = String.Format("{0} \"{1}\" -out \"{2}\" -template {3} -cg {4} " + heat_options, dir, _cfg.WebSourcePath, wxs_output_path, template_arg, SOURCE_CMP_GROUP_NAME);

                ExecuteWIXCmd(heat_exe, heat_args);

                //set the codepage for wxs file
                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(wxs_output_path);
                XmlNamespaceManager manager = new XmlNamespaceManager(xDoc.NameTable);
                manager.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/wi");

                XmlElement root = null;
                XmlNodeList wixProducts = xDoc.SelectNodes("/ns:Wix/ns:Product", manager);
                // One Product is expected for the product template and none for a fragment. With
                // no nodes, wixProducts[0] returns null, which the next check guards against.
                if(wixProducts.Count != (template_arg == "product" ? 1 : 0)) {
                    throw new ApplicationException("Unexpected number of /Wix/Product elements");
                }
                root = (XmlElement)wixProducts[0];
                if(root != null && string.IsNullOrEmpty(root.GetAttribute("Codepage"))) {
                    root.SetAttribute("Codepage", "65001");
                }

                // For a fragment there is no Product, so no Media or DiskId changes are made.
                modifyWixXmlToSpanCabs(xDoc, manager, 4);

                xDoc.Save(wxs_output_path);

                if (cancelled) {
                    throw new TaskCancelled();
                }
                _cmp_group_wix_files[SOURCE_CMP_GROUP_NAME] = wxs_output_path;

                // Because ParseFolder prefers the capture path, names here come from the capture
                // folder's manifests whenever a capture is also configured.
                RestoreOriginalFileNames(wxs_output_path);
            }
        }

        /// <summary>
        /// Walks the tree recursively and returns true if any cab expanded with exit code 0.
        /// ExtractCab sits on the left of || so short-circuiting never skips a later cab.
        /// </summary>
        bool ExtractCabs(DirectoryInfo dir, string output_folder) {
            bool success = false;
            foreach (FileInfo fi in dir.GetFiles("*.cab")) {
                success = ExtractCab(fi, output_folder) || success;
            }
            foreach (DirectoryInfo di in dir.GetDirectories()) {
                success = ExtractCabs(di, output_folder) || success;
            }
            return success;
        }

        /// <summary>
        /// Each cab gets its own folder named after the cab file. A name clash gets a counter
        /// suffix: two data.cab files give data.cab and data.cab_000. expand runs with -F:* and up
        /// to ten minutes to finish. If it is still running, reading ExitCode throws, which
        /// WixFromSource's empty catch absorbs.
        /// </summary>
        bool ExtractCab(FileInfo file, string output_folder) {
            String currentOutputFolder = Path.Combine(output_folder, file.Name);
            int counter = 0;
            while (Directory.Exists(currentOutputFolder)) {
                currentOutputFolder = Path.Combine(output_folder, file.Name + "_" + (counter++).ToString("000"));
            }
            Directory.CreateDirectory(currentOutputFolder);            

            Process p = new Process();
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.Arguments = string.Format("\"{0}\" -F:* \"{1}\"", file.FullName, currentOutputFolder);
            p.StartInfo.FileName = "expand";
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            p.WaitForExit(600*1000);
            return p.ExitCode == 0;
        }

        /// <summary>
        /// Returns an empty string when there is no source path or no cab was extracted. The caller
        /// then records no cab group.
        /// </summary>
        string WixFromSourceCabs(DirectoryInfo source_dir, string output_folder) {
            if (string.IsNullOrEmpty(_cfg.WebSourcePath)) {
                return string.Empty;
            }

            string cabsfolder = Path.Combine(output_folder, SOURCECABS_CMP_GROUP_NAME);
            Directory.CreateDirectory(cabsfolder);

            if (!ExtractCabs(source_dir, cabsfolder)) {
                return string.Empty;
            }

            string dir = "dir";
            string heat_exe = System.IO.Path.Combine(_cfg.WIXPath, "heat.exe");
            string heat_options = "-gg -nologo -svb6 -sfrag -ke";
            if (!string.IsNullOrEmpty(_cfg.HeatOptions)) {
                heat_options = strip_specific_heat_options(_cfg.HeatOptions);
            }

            string template_arg = "fragment";

            // Produces SourceCabsComponents.wxs next to the SourceCabsComponents extraction
            // folder.
            string wxs_output_path = cabsfolder + ".wxs";

            string heat_args = String.Format("{0} \"{1}\" -out \"{2}\" -template {3} -cg {4} " + heat_options, dir, cabsfolder, wxs_output_path, template_arg, SOURCECABS_CMP_GROUP_NAME);            

            ExecuteWIXCmd(heat_exe, heat_args);

            if (cancelled) {
                throw new TaskCancelled();
            }

            // The extraction folder becomes a light -b base, so the harvested SourceDir paths
            // resolve against it.
            _source_paths.Add(cabsfolder);
            return wxs_output_path;
        }


        private bool cancelled { get {return _task_base.cancelled; } }
        private TaskParams details { get {return _task_base.details; } }
        private string OutputDir { get { return _cfg.SFTToMSIOutputFolder; } }

        /// <summary>
        /// project_file is the base file from Combine. Only that file goes through the XSLT, and
        /// candle compiles the resulting .fixed.wxs in its place. The other group files are
        /// compiled as they are.
        /// </summary>
        void GenerateMsi(string project_file, string extracted_msi)
        {
            // The file key picks the ProductInfos entry that supplies name, version and company; a
            // missing key throws.
            string key = details.file_key;
            //based on ELREVAN generated wxs
            HeatCleanup(_cmp_group_wix_files.Values);

            //Adding source paths as -b for source files. It could be not only one due to merged wxs
            if (!string.IsNullOrEmpty(_cfg.WebCapturePath)) _source_paths.Add(_cfg.WebCapturePath);
            if (!string.IsNullOrEmpty(_cfg.WebSourcePath)) _source_paths.Add(_cfg.WebSourcePath);
                        
            //transform the wxs file
            XslCompiledTransform transFormToProject = new XslCompiledTransform();
            transFormToProject.Load(XmlReader.Create(new StringReader(ProductXSLTString)));

            // Example: for ...\App.msi, the transformed base is written to ...\App.msi.fixed.wxs.
            string fixed_file = extracted_msi + ".fixed.wxs";
            {
                using (XmlWriter writer = XmlWriter.Create(fixed_file)) {
                    XsltArgumentList arg = new XsltArgumentList();
                    arg.AddParam("productName", "", _cfg.ProductInfos[key].ProductName);
                    arg.AddParam("productVersion", "", _cfg.ProductInfos[key].ProductVersion);
                    arg.AddParam("companyName", "", _cfg.ProductInfos[key].CompanyName);
                    arg.AddParam("featureTitle", "", "ProductFeature");
                    transFormToProject.Transform(project_file, arg, writer);
                }
            }

            {
                //use candle to build intermediate file first
                Dictionary<XmlDocument, string> intermediateWixFiles = new Dictionary<XmlDocument, string>();
                string candle_exe = System.IO.Path.Combine(_cfg.WIXPath, "candle.exe");
                foreach (string wxs_file in _cmp_group_wix_files.Values) {
                    string wix_file = wxs_file;
                    if (project_file == wix_file) {
                        wix_file = fixed_file;
                    }
                    // The .wixobj goes beside its source, so ...\App.msi.fixed.wxs compiles to
                    // ...\App.msi.fixed.wixobj.
                    string outputFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(wix_file), System.IO.Path.GetFileNameWithoutExtension(wix_file) + ".wixobj");
                    string candle_args = string.Format("\"{1}\" -out \"{0}\" -nologo",
                        outputFile, wix_file);

                    //perform preprocessing......
                    WIXCleanup.PreCandleCleanup(wix_file);
                    
                    ExecuteWIXCmd(candle_exe, candle_args);

                    //load the output file to document
                    XmlDocument iDoc = new XmlDocument();
                    iDoc.Load(outputFile);
                    intermediateWixFiles.Add(iDoc, outputFile);
                }

                // All intermediate documents are cleaned as one set, and only then saved back over
                // the .wixobj files that light reads.
                WIXCleanup.CandleCleanup(intermediateWixFiles.Keys);

                //write the intermediate files into physical files
                {
                    string light_args = "";
                    foreach (KeyValuePair<XmlDocument, string> pair in intermediateWixFiles) {
                        pair.Key.Save(pair.Value);
                        light_args += string.Format(" \"{0}\"", pair.Value);
                    }

                    if (cancelled) {
                        throw new TaskCancelled();
                    }

                    //Normal execution - get up-to-date to source
                    string light_exe = System.IO.Path.Combine(_cfg.WIXPath, "light.exe");
                    light_args += string.Format(" -out \"{0}\" -nologo -sval", extracted_msi);

                    //add extra paths. 
                    foreach (string src_path in _source_paths) {
                        // Each -b is put in front of the string, so the folders end up in reverse
                        // order. With [cabs, capture, source] this gives -b source -b capture -b
                        // cabs, followed by the .wixobj files, -out, -nologo and -sval.
                        light_args = string.Format("-b \"{0}\" ", src_path) + light_args;
                    }
                    ExecuteWIXCmd(light_exe, light_args);
                }
            }
        }

        /// <summary>
        /// Loads every file first so WIXCleanup sees them as one set, then writes each document
        /// back to the path it came from.
        /// </summary>
        static void HeatCleanup(IEnumerable<string> wxs_files) {
            Dictionary<XmlDocument, string> xmlToFiles = new Dictionary<XmlDocument, string>();
            foreach (string file in wxs_files) {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                xmlToFiles.Add(doc, file);
            }

            WIXCleanup.HeatCleanup(xmlToFiles.Keys);
            
            foreach (KeyValuePair<XmlDocument, string> pair in xmlToFiles) {
                pair.Key.Save(pair.Value);
            }
         }

        /// <summary>
        /// Throws if the tool is missing. Otherwise it logs the command and starts it with both
        /// output streams redirected. Two threads drain stdout and stderr into the log, sharing one
        /// lock so lines from the two streams are not interleaved mid-write. Draining both keeps
        /// the child from blocking on a full pipe.
        /// </summary>
        void ExecuteWIXCmd(string proc_file, string args)
        {
            if (!File.Exists(proc_file))
            {
                throw new ApplicationException("Required file does not exist: " + proc_file);
            }
            details.logger.LogStream.WriteLine();
            details.logger.LogStream.WriteLine();
            details.logger.LogStream.WriteLine("Launching command: \"" + proc_file + "\" " + args);
            details.logger.LogStream.Flush();

            ProcessStartInfo si = new ProcessStartInfo(proc_file, args);
            si.CreateNoWindow = true;
            si.WindowStyle = ProcessWindowStyle.Hidden;
            si.UseShellExecute = false;
            si.ErrorDialog = false;
            si.RedirectStandardError = true;
            si.RedirectStandardOutput = true;

            Process heat_proc = Process.Start(si);
            Thread t_out = new Thread(new ParameterizedThreadStart((object param) =>
            {
                try
                {
                    while (!heat_proc.StandardOutput.EndOfStream)
                    {
                        string line = heat_proc.StandardOutput.ReadLine();
                        lock (_cfg.GetType())
                        {
                            details.logger.LogStream.WriteLine(line);
                        }
                    }
                }
                catch { }//ok if an exception here
            }));
            Thread t_err = new Thread(new ParameterizedThreadStart((object param) =>
            {
                try
                {
                    while (!heat_proc.StandardError.EndOfStream)
                    {
                        string line = heat_proc.StandardError.ReadLine();
                        lock (_cfg.GetType())
                        {
                            details.logger.LogStream.WriteLine(line);
                        }
                    }
                }
                catch { }//ok if an exception here
            }));

            t_out.Start();
            t_err.Start();

            details.logger.LogStream.WriteLine(string.Format("If this task appears to be hung, you can check on the process with id: {0}, and optionally kill it to abort the task.", heat_proc.Id));
            details.logger.LogStream.Flush();
            //Try to wait.
            const int total_ms = 60 * 60;
            bool exited = false;
            for (int i = 0; i < total_ms; i++)
            {
                // On cancellation the child process is killed before the exception is thrown.
                if (cancelled)
                {
                    heat_proc.Kill();
                    throw new TaskCancelled();
                }
                exited = heat_proc.WaitForExit(1 * 1000);
                if (exited)
                {
                    //exited
                    break;
                }
            }

            // The stdout reader gets up to five seconds to finish logging, while the stderr reader
            // is not waited for. Both threads are then aborted.
            t_out.Join(5000);
            t_err.Join(0);
            t_out.Abort();
            t_err.Abort();

            if (!exited)
            {
                throw new ApplicationException(string.Format("Process took longer than {0} seconds.", total_ms));
            }

            //if heat.exe didn't exit with zero code then we should abort finalizing the process
            CheckWixCmdExitCode(heat_proc.ExitCode);
        }

        /// <summary>
        /// Exit code 5059 is reported with the path-length message. Any other non-zero code fails
        /// with a generic message.
        /// </summary>
        private void CheckWixCmdExitCode(int exitCode) {
            if (exitCode == 5059) {
                throw new ApplicationException("The import failed because the fully qualified file path of at least one file exceeded the limit of 260 characters. To resolve the issue, move the files into another location that has a shorter path or consider using a mapped drive to shorten the file path.");
            }

            if(exitCode != 0) {
                throw new ApplicationException(string.Format("Process did not return a 0 exit code."));
            }
        }

        /// <summary>
        /// Splits the list front to back and empties the input list in the process. Example: five
        /// items with chunkSize 2 give chunks of 2, 2 and 1. An empty list gives an empty result,
        /// and a chunkSize of zero or less throws.
        /// </summary>
        public static List<List<T>> BreakIntoChunks<T>(List<T> list, int chunkSize)
        {
            if (chunkSize <= 0)
            {
                throw new ArgumentException("chunkSize must be greater than 0.");
            }
            List<List<T>> r = new List<List<T>>();
            while (list.Count > 0)
            {
                int to = list.Count > chunkSize ? chunkSize : list.Count;
                r.Add(list.GetRange(0, to));
                list.RemoveRange(0, to);
             }
            return r;
        }
    }
}
