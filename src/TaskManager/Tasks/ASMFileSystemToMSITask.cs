/*
 * Turns a file or folder on disk into an installer package by running the WiX heat, candle and
 * light tools in turn, and records the outcome in the task's result XML. perform parses the task's
 * XML configuration into Config and skips the input unless a ProductInfo entry exists for the
 * current file key; otherwise it calls generate_msi. generate_msi harvests the source into a .wxs
 * file, fills in product name, version and company through an embedded XSLT, and adjusts COM
 * registration entries in that XML before compiling and linking it. Every tool runs through
 * ExecuteWIXCmd, which streams the tool's output into the task log and polls for cancellation. The
 * _cfg field is set by perform and must be in place before generate_msi reads it.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Diagnostics;
using System.Xml;
using ASMServices;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Threading;

namespace TaskManager.Tasks
{
    public class ASMFileSystemToMSITask : TaskBase
    {
        #region Task Interface
        public override string name
        {
            get { return "ASMFileSystemToMSITask"; }
        }

        public override string purpose { get { return "Captures a file system object (file/folder) for loading"; } }
        public override string description { get { return purpose; } }

        /// <summary>
        /// Accepts every input, so the suits_file check inside perform always passes. The real
        /// filter is the ProductInfo lookup on the file key.
        /// </summary>
        public override bool suits_file(string file)
        {
            return true;
        }
        #endregion

        public ASMFileSystemToMSITask(TaskController task_controller) : base(task_controller)
        {

        }

        /// <summary>
        /// Replaced at the start of each perform call and read throughout generate_msi. It is null
        /// until perform has parsed the configuration.
        /// </summary>
        private Config _cfg;

        public override void perform ()
        {
            // The assertion covers the process launches and file access below. The finally block
            // reverts it on every exit path, including the early return for unconfigured files.
            new SecurityPermission (PermissionState.Unrestricted).Assert ();

            try {
                string fileName = this.details.input_file;

                details.logger.StatusLineOne = "Establishing the task configuration";
                var xml = new XmlDocument ();
                xml.LoadXml (this.config_params);
                this._cfg = new Config(xml, this.details.file_key);

                // A file with no matching FileCommand entry passes through unchanged: output_file
                // becomes input_file and no result element is appended, so later tasks see the
                // original path.
                if (!_cfg.ProductInfos.ContainsKey (this.details.file_key)) {
                    this.details.logger.LogStream.WriteLine(string.Format("Determined that the file {0} is not to be processed by the {1}", fileName, this.name));

                    this.details.output_file = this.details.input_file;
                    return;
                }

                if (cancelled)
                    throw new TaskCancelled();

                details.logger.Status = TaskStatus.RUNNING;

                if (this.suits_file (fileName)) {
                    if (cancelled)
                        throw new TaskCancelled();

                    details.logger.LogStream.WriteLine("Generating import data data from the file system object.");
                    details.logger.StatusLineOne = "Generating import data";
                    // output_file takes the form "<msi path> : <original input>", for example
                    // "C:\out\pkg\pkg.msi : C:\src\pkg". generate_msi throws on any tool failure,
                    // and in that case no Success element is written.
                    this.details.output_file = generate_msi (fileName) + " : " + this.details.input_file;

                    // And add the result XML
                    XmlDocument owner = details.result.OwnerDocument;
                    // Builds an element named after the task, with a file attribute, an optional
                    // has_warnings="true" and a Success child. It is appended to the shared result
                    // node with a trailing line break, in the same layout set_error_result uses
                    // for faults.
                    XmlNode file_node = owner.CreateElement(name);

                    XmlAttribute attr_node = owner.CreateAttribute("file");
                    attr_node.Value = fileName;
                    file_node.Attributes.SetNamedItem(attr_node);

                    if (details.logger.HasWarnings)
                    {
                        attr_node = owner.CreateAttribute("has_warnings");
                        attr_node.Value = "true";
                        file_node.Attributes.Append(attr_node);
                    }

                    file_node.AppendChild(owner.CreateTextNode("\r\n"));

                    XmlNode success_node = owner.CreateElement("Success");
                    file_node.AppendChild(success_node);

                    details.result.AppendChild(file_node);
                    details.result.AppendChild(owner.CreateTextNode("\r\n"));                    
                }
            } catch (TaskCancelled) {
                throw;
            } finally {
                CodeAccessPermission.RevertAssert ();
            }
        }

        /// <summary>
        /// Derives every intermediate name from one base name, the last path segment of
        /// build_output_file_name2's result. With base name pkg and output folder C:\out, the
        /// folder C:\out\pkg receives pkg.msi.wxs from heat, pkg.msi.fixed.wxs after the XSLT and
        /// COM edits, pkg.msi.wixobj from candle, and finally pkg.msi from light; that last path is
        /// returned.
        /// </summary>
        string generate_msi (string src_file)
        {		
            string destmsifile = Path.GetFileName(this.details.build_output_file_name2 (""));
            string output_dir = Path.Combine (
                                    this._cfg.SFTToMSIOutputFolder,
                                    destmsifile);
            // CreateDirectory succeeds when the folder already exists, so a rerun reuses it. Other
            // failures are rethrown with the folder path in the message.
            try {
                System.IO.Directory.CreateDirectory (output_dir);
            } catch (Exception e) {
                throw new ApplicationException (
                          string.Format ("Failed to create directory {0} due to error: {1}",
                                         output_dir, e.Message));
            }

            destmsifile = Path.Combine (output_dir, destmsifile + ".msi");
                            
            this.details.logger.LogStream.WriteLine (string.Format ("Intermediate MSI location: {0}", destmsifile));

            // The type word doubles as heat's harvest mode ("file" or "dir") and later chooses
            // light's base path. A path that is neither stops the task before any tool runs.
            string type = File.Exists(src_file) ? "file" :
                          Directory.Exists (src_file) ? "dir" : "unknown";
            if (type == "unknown") {
                throw new ApplicationException ("Source file is not a directory or file: " + src_file);
            }
            

            // Now create a wxs file for it
            string proc_file = Path.Combine (_cfg.WIXPath, "heat.exe");
            string defaultHeatOptions = "-template product -gg -nologo -svb6 -sfrag -ke -cg ProductComponents";
            // A non-empty HeatOptions attribute replaces this whole default string rather than
            // adding to it, so it must restate any default switches that are still wanted.
            if (!string.IsNullOrEmpty(_cfg.HeatOptions)) defaultHeatOptions = _cfg.HeatOptions;
            // -gg generates guids
            string args = string.Format("{0} \"{1}\" -out \"{2}\" " + defaultHeatOptions, type, src_file, destmsifile + ".wxs");
            // With type "dir" and source C:\src, this runs heat with: dir "C:\src" -out
            // "<msi>.wxs", followed by the options.
            this.ExecuteWIXCmd (proc_file, args);

            if (cancelled)
                throw new TaskCancelled ();
            
            // wxs file exists now, add parameters for product name, manufacturer, version, etc and compile

            XslCompiledTransform xslt = new XslCompiledTransform();
            xslt.Load(System.Xml.XmlReader.Create(new StringReader(ProductXSLTString)));
            using (XmlWriter writer = XmlWriter.Create (destmsifile + ".fixed.wxs")) {
                XsltArgumentList args2 = new XsltArgumentList();
                // The key is known to exist, because perform returns early when it is missing.
                var info = _cfg.ProductInfos[this.details.file_key];
                args2.AddParam("productName", "", info.ProductName);
                args2.AddParam("productVersion", "", info.ProductVersion);
                args2.AddParam("companyName", "", info.CompanyName);
                args2.AddParam("featureTitle", "", "ProductFeature");
                // Reads the heat output and writes the .fixed.wxs file, leaving the original .wxs
                // file in place.
                xslt.Transform(destmsifile + ".wxs", args2, writer); 
            }

            // Must run after the transform and before candle, because it edits the .fixed.wxs file
            // that candle compiles.
            FixupComData(destmsifile + ".fixed.wxs");

            proc_file = Path.Combine (_cfg.WIXPath, "candle.exe");
            args = string.Format("\"{1}\" -out \"{0}\" -nologo", destmsifile + ".wixobj", destmsifile + ".fixed.wxs");

            WIXCleanup.PreCandleCleanup(destmsifile + ".fixed.wxs");

            this.ExecuteWIXCmd(proc_file, args);

            if (cancelled)
                throw new TaskCancelled ();
            
            proc_file = Path.Combine (_cfg.WIXPath, "light.exe");
            // light's -b base path is the file's folder when a single file was harvested, or the
            // harvested folder itself for a directory. This lets file references in the compiled
            // object resolve against the original location.
            args = string.Format("-b \"{0}\" \"{2}\" -out \"{1}\" -nologo -sval", type == "file" ? Path.GetDirectoryName(src_file) : src_file, destmsifile, destmsifile + ".wixobj");
            this.ExecuteWIXCmd(proc_file, args);

            return destmsifile;
        }
        
        /// <summary>
        /// Loads the .fixed.wxs file, marks type library, class, ProgId and extension entries as
        /// advertised, moves file-level TypeLib elements up one level, then saves the file in
        /// place. The Advertise pass must come first, because after the move the
        /// //ns:File/ns:TypeLib selectors no longer match those nodes.
        /// </summary>
        private void FixupComData(string wixProjectFile)
        {
            var xmlFile = new XmlDocument();
            xmlFile.Load(wixProjectFile);
            EnableAdvertiseAttribute(xmlFile, "//ns:Component/ns:TypeLib");
            EnableAdvertiseAttribute(xmlFile, "//ns:File/ns:TypeLib");
            EnableAdvertiseAttribute(xmlFile, "//ns:File/ns:TypeLib/ns:Class");
            EnableAdvertiseAttribute(xmlFile, "//ns:File/ns:TypeLib/ns:Class/ns:ProgId");
            EnableAdvertiseAttribute(xmlFile, "//ns:File/ns:TypeLib/ns:Class/ns:ProgId/ns:ProgId");
            EnableAdvertiseAttribute(xmlFile, "//ns:File/ns:TypeLib/ns:Class/ns:ProgId/ns:Extension");
            MoveComDataToComponent(xmlFile);

            xmlFile.Save(wixProjectFile);
        }

        private void EnableAdvertiseAttribute(XmlDocument wxsDocument, string xpathNodeSelector)
        {
            // XPath 1.0 has no default namespace, so the selectors need the ns prefix bound to the
            // WiX schema URI in order to match elements in that namespace.
            var nsMgr = new XmlNamespaceManager(wxsDocument.NameTable);
            nsMgr.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/wi");
            
            var typeLibNodes = wxsDocument.SelectNodes(xpathNodeSelector, nsMgr);
            foreach(XmlNode tNode in typeLibNodes)
            {
                var advertiseAttr = wxsDocument.CreateAttribute("Advertise");
                advertiseAttr.Value = "yes";
                // Places Advertise="yes" first among the matched element's attributes; every match
                // in the document is handled.
                tNode.Attributes.Prepend(advertiseAttr);
            }
        }
        
        /// <summary>
        /// AppendChild on a node that is already in the tree moves it. Each TypeLib therefore
        /// leaves its File element and becomes the last child of that File's parent.
        /// </summary>
        private void MoveComDataToComponent(XmlDocument wxsDocument)
        {
            var nsMgr = new XmlNamespaceManager(wxsDocument.NameTable);
            nsMgr.AddNamespace("ns", "http://schemas.microsoft.com/wix/2006/wi");
            var typeLibNodes = wxsDocument.SelectNodes("//ns:File/ns:TypeLib", nsMgr);
            foreach(XmlNode tNode in typeLibNodes)
            {
                //Move the TypeLib node to the parent (Component) node.
                tNode.ParentNode.ParentNode.AppendChild(tNode);
            }
        }
        
        /// <summary>
        /// Runs one tool to completion and mirrors its stdout and stderr into the task log. It
        /// throws if the executable is missing, the task is cancelled, the run exceeds the time
        /// limit or the exit code is nonzero.
        /// </summary>
        void ExecuteWIXCmd(string proc_file, string args)
        {
            if (!File.Exists(proc_file))
                throw new ApplicationException("Required file does not exist: " + proc_file);

            this.details.logger.LogStream.WriteLine ();
            this.details.logger.LogStream.WriteLine ();
            this.details.logger.LogStream.WriteLine ("Launching command: \"" + proc_file + "\" " + args);
            this.details.logger.LogStream.Flush ();//Make sure everything written to the logger is flushed before we call anything external.

            var psi = new ProcessStartInfo (proc_file, args);
            psi.CreateNoWindow = true;
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.UseShellExecute = false;
            psi.ErrorDialog = false;
            // Both streams are redirected and drained on separate threads below, so the child
            // process cannot block on a full pipe while this thread waits for it to exit.
            psi.RedirectStandardError = true;
            psi.RedirectStandardOutput = true;

            var heat_proc = System.Diagnostics.Process.Start (psi);
            // Each reader thread locks the same type object around its writes, so lines from the
            // two threads are written to the shared log stream one at a time. Any read error
            // simply ends the thread.
            var heat_logger = new Thread (new ParameterizedThreadStart(delegate(object param) {
                try {
                    string str;
                    while (!heat_proc.StandardOutput.EndOfStream) {
                        str = heat_proc.StandardOutput.ReadLine ();
                        lock(typeof(ASMFileSystemToMSITask.Config)) {
                            this.details.logger.LogStream.WriteLine (str);
                        }
                    }
                } catch (Exception) {}
            }));
            var heat_err_logger = new Thread (new ParameterizedThreadStart(delegate(object param) {
                try {
                    string str;
                    while (!heat_proc.StandardError.EndOfStream) {
                        str = heat_proc.StandardError.ReadLine ();
                        lock(typeof(ASMFileSystemToMSITask.Config)) {
                            this.details.logger.LogStream.WriteLine (str);
                        }
                    }
                } catch (Exception) {}
            }));

            heat_logger.Start ();
            heat_err_logger.Start ();

            this.details.logger.LogStream.WriteLine(string.Format("If this task appears to be hung, you can check on the process with id: {0}, and optionally kill it to abort the task.", heat_proc.Id));
            this.details.logger.LogStream.Flush ();//Make sure everything written to the logger is flushed before we call anything external.

            // 3600 iterations of a one-second WaitForExit give a limit of about one hour, with
            // cancellation checked once per second. On cancel the process is killed before
            // TaskCancelled is raised.
            int timeout = 3600;
            bool exited = false;
            for (int i = 0; i < timeout; i++) {
                if (cancelled) {
                    heat_proc.Kill ();
                    throw new TaskCancelled ();
                }

                if ((exited = heat_proc.WaitForExit (1000)))
                    break;
            }

            // The output reader gets up to five seconds to drain its remaining lines and the error
            // reader gets none. Both are then aborted so neither outlives this call.
            heat_logger.Join (5000);
            heat_err_logger.Join (0);

            heat_logger.Abort ();
            heat_err_logger.Abort ();

            // exited stays false only when all 3600 waits timed out. The exit code is checked only
            // after a real exit.
            if (!exited)
                throw new ApplicationException(string.Format("Process took longer than {0} seconds.", timeout));

            if (heat_proc.ExitCode != 0)
                throw new ApplicationException(string.Format("Process did not return a 0 exit code."));
        }

        /// <summary>
        /// An identity transform with attribute overrides. Its parameter names must stay in step
        /// with the AddParam calls in generate_msi.
        /// </summary>
        private string ProductXSLTString 
        {
            get
            {
                return @"<?xml version='1.0' encoding='utf-16'?>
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
</xsl:stylesheet>";
            }
        }

        /// <summary>
        /// Reads the settings from the ASMFileSystemToMSITask root element of the configuration
        /// XML. It falls back to a temp output folder and a default WiX bin folder when the
        /// attributes are absent or empty.
        /// </summary>
        public class Config
        {
            public string SFTToMSIOutputFolder;
            public string WIXPath;
            public string HeatOptions;

            public Dictionary<string, ProductInfo> ProductInfos = new Dictionary<string, ProductInfo>();

            public Config(XmlDocument xml, string file_key)
            {
                // The cast expects the root to be ASMFileSystemToMSITask. GetAttribute returns an
                // empty string for a missing attribute, which the IsNullOrEmpty checks treat as
                // unset.
                XmlElement task_node = (XmlElement)xml.SelectSingleNode("/ASMFileSystemToMSITask");

                SFTToMSIOutputFolder = task_node.GetAttribute("SFTToMSIOutputFolder");
                if (string.IsNullOrEmpty(SFTToMSIOutputFolder)) {
                    SFTToMSIOutputFolder = Path.Combine (Path.GetTempPath (), "lanronia_tmp\\ASMFileSystemToMSITask");
                }

                WIXPath = task_node.GetAttribute("WIXPath");
                if (string.IsNullOrEmpty(WIXPath)) {
                    // Tries ProgramFiles(x86) first and uses ProgramFiles only if that bin folder
                    // does not exist. The second path is not checked, and ExecuteWIXCmd reports a
                    // missing tool later.
                    WIXPath = Environment.GetEnvironmentVariable ("ProgramFiles(x86)");
                    WIXPath = WIXPath ?? @"c:\program files (x86)";
                    WIXPath += @"\windows installer xml v3\bin";
                    if (!Directory.Exists (WIXPath)) {
                        WIXPath = Environment.GetEnvironmentVariable ("ProgramFiles");
                        WIXPath = WIXPath ?? @"c:\program files";
                        WIXPath += @"\windows installer xml v3\bin";
                    }
                }

                // Stays empty when the attribute is absent, which makes generate_msi keep its
                // default heat options.
                HeatOptions = task_node.GetAttribute("HeatOptions");

                XmlNode global_node = task_node.SelectSingleNode("FileCommands");
                if (global_node != null)
                {
                    foreach (XmlNode tNode in global_node.SelectNodes("FileCommand"))
                    {
                        // An empty file_key takes every FileCommand; otherwise only those whose
                        // file attribute equals it are taken. Every result is stored under
                        // file_key, so when several entries match, the last one wins.
                        if(string.IsNullOrEmpty(file_key) || tNode.Attributes["file"].Value == file_key){

                            var productInfoSerializer = new XmlSerializer(typeof(ProductInfo));
                            var productInfoNode = tNode.SelectSingleNode("ProductInfo");
                            // The serializer expects a ProductInfo root element, so the inner XML
                            // of the ProductInfo node must itself be a single ProductInfo element.
                            var productInfoXmlReader = new StringReader(productInfoNode.InnerXml);
                            ProductInfo productInfo = (ProductInfo)productInfoSerializer.Deserialize(productInfoXmlReader);
                            ProductInfos[file_key] = productInfo;
                        }
                    }
                }
            }


            [Serializable]
            public class ProductInfo
            {
                #region Configuration Attribute Constants
                public string ProductName;
                public string ProductVersion;
                public string CompanyName;
                #endregion

                public ProductInfo() {
                    this.ProductName = "Unknown Product";
                    this.CompanyName = "Unknown Manufacturer";
                    this.ProductVersion = "1.0.0.0";
                }
            }
        }
    }
}
