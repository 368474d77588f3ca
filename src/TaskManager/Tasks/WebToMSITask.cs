/*
 * Reads a WebToMSITask XML configuration, then runs a generator for one input file. Config takes
 * tool paths and options from attributes on the root element, falling back to defaults when they
 * are missing. It also deserializes a ProductInfo for each FileCommand whose file attribute
 * matches the current file key. perform builds the Config from config_params and passes the input
 * through unchanged when no product info was found for the key. Otherwise it hands itself and the
 * Config to WebToMSIGenerator, stores the path that run returns as the output file, and appends a
 * result element to the shared result node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;


namespace TaskManager.Tasks
{
    public class WebToMSITask : TaskBase
    {
        /// <summary>
        /// Holds the parsed settings for one run. Only the constructor fills them, and it reads
        /// from the configuration document passed to it.
        /// </summary>
        public class Config
        {
            [Serializable()]
            public class ProductInfo
            {
                public string ProductName;
                public string ProductVersion;
                public string CompanyName;

                /// <summary>
                /// Any field that the deserialized XML leaves out keeps these defaults.
                /// </summary>
                public ProductInfo() 
                { 
                    ProductName = "Unknown Product";
                    CompanyName = "Unknown Manufacturer";
                    ProductVersion = "1.0.0.0";
                }
            }

            /// <summary>
            /// Filled by the constructor, keyed by the file key it is given. A later FileCommand
            /// that matches the same key replaces an earlier one.
            /// </summary>
            public Dictionary<string, ProductInfo> ProductInfos = new Dictionary<string,ProductInfo>();

            public string SFTToMSIOutputFolder;
            public string WIXPath;
            public string HeatOptions;
            public string WebSourcePath;
            public string WebCapturePath;

            public Config(XmlDocument xml, string file_key)
            {
                System.IO.StringReader sr;
                XmlSerializer ser;
                XmlNode node;
                ProductInfo prod_info;

                // A missing root element makes this null, and the GetAttribute call below then
                // fails.
                XmlElement xml_file_cmd = (XmlElement)xml.SelectSingleNode("/WebToMSITask");

                // GetAttribute returns an empty string for an absent attribute, so the
                // IsNullOrEmpty checks below catch both a missing and a blank value.
                SFTToMSIOutputFolder = xml_file_cmd.GetAttribute("SFTToMSIOutputFolder");
                if (String.IsNullOrEmpty(SFTToMSIOutputFolder))
                    SFTToMSIOutputFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), @"lanronia_tmp\WebToMSITask");

                WIXPath = xml_file_cmd.GetAttribute("WIXPath");
                if (String.IsNullOrEmpty(WIXPath))
                {
                    // Tries the 32-bit Program Files folder first. If that folder has no WiX v3
                    // bin directory, it falls back to ProgramFiles, but it does not check that the
                    // fallback exists either.
                    WIXPath = System.Environment.GetEnvironmentVariable("ProgramFiles(x86)");
                    WIXPath = (WIXPath ?? @"c:\program files (x86)") + @"\windows installer xml v3\bin";
                    if (!System.IO.Directory.Exists(WIXPath))
                    {
                        WIXPath = System.Environment.GetEnvironmentVariable("ProgramFiles");
                        WIXPath = (WIXPath ?? @"c:\program files") + @"\windows installer xml v3\bin";
                    }
                }

                HeatOptions = xml_file_cmd.GetAttribute("HeatOptions");

                XmlNode xml_files = xml_file_cmd.SelectSingleNode("FileCommands");
                if (xml_files != null)
                {
                    XmlNodeList xml_file_commands = xml_files.SelectNodes("FileCommand");
                    foreach (XmlElement xml_file_cmd2 in xml_file_commands)
                    {
                        // An empty or null key matches every FileCommand, so each one is read in
                        // turn.
                        if (String.IsNullOrEmpty(file_key) || xml_file_cmd2.Attributes["file"].Value == file_key)
                        {
                            ser = new XmlSerializer(typeof(ProductInfo));
                            node = xml_file_cmd2.SelectSingleNode("ProductInfo");
                            // The serializer reads the inner XML of the ProductInfo node, so a
                            // serialized ProductInfo element must sit inside that node.
                            sr = new System.IO.StringReader(node.InnerXml);
                            prod_info = (ProductInfo)ser.Deserialize(sr);

                            ProductInfos[file_key] = prod_info;

                            // These are single fields, so when several commands match, the paths
                            // from the last one win.
                            WebSourcePath = xml_file_cmd2.GetAttribute("WebSourcePath");
                            WebCapturePath = xml_file_cmd2.GetAttribute("WebCapturePath");
                        }
                    }
                }
            }
        }

        private Config _cfg;

        public override string name
        {
            get
            {
                return "WebToMSITask";
            }
        }


        public override string purpose
        {
            get { return "Generates load data from a web site source and/or capture data"; }
        }


        public override string description
        {
            get
            {
                return purpose;
            }
        }


        public override bool suits_file(string file)
        {
            // All files are suitable
            return true;
        }


        public WebToMSITask(TaskController task_controller)
            : base(task_controller)
        {
        }


        public override void perform()
        {
            System.Security.Permissions.SecurityPermission sec_perm = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.PermissionState.Unrestricted);
            // The assert raises permissions for the whole task run. The finally block reverts it
            // even when the method returns early or throws.
            sec_perm.Assert();

            try
            {
                string input_file = details.input_file;

                details.logger.StatusLineOne = "Establishing the task configuration";

                // Load in the global parameter setting first:
                XmlDocument config = new XmlDocument();
                config.LoadXml(config_params);

                _cfg = new Config(config, details.file_key);

                // A file with no product info for its key counts as skipped, not failed: the input
                // path is copied to the output so that later tasks can still run.
                if (!_cfg.ProductInfos.ContainsKey(details.file_key))
                {
                    details.logger.LogStream.WriteLine(String.Format("Determined that the file {0} is not to be processed by the {1}", input_file, name));
                    details.output_file = details.input_file;
                    return;
                }
                
                if (cancelled) throw new TaskCancelled();

                details.logger.Status = TaskStatus.RUNNING;

                // suits_file always returns true, so this branch runs for every file that reaches
                // this point.
                if (this.suits_file(input_file))
                {
                    if (cancelled) throw new TaskCancelled();

                    details.logger.LogStream.WriteLine("Generating import data data from the file system object.");
                    details.logger.StatusLineOne = "Generating import data";

                    WebToMSIGenerator gen = new WebToMSIGenerator(this, _cfg);

                    // This next method is the real workhorse: ask the generator object to generate the output
                    details.output_file = gen.run();

                    // Record the results
                    XmlDocument doc = details.result.OwnerDocument;
                    // Builds a result like <WebToMSITask file="key"
                    // has_warnings="true"><Success/></WebToMSITask>, followed by a line break
                    // inside the result node.
                    XmlNode node = doc.CreateElement(name);
                    XmlAttribute attr = doc.CreateAttribute("file");
                    attr.Value = details.file_key;
                    node.Attributes.SetNamedItem(attr);

                    if (details.logger.HasWarnings)
                    {
                        attr = doc.CreateAttribute("has_warnings");
                        attr.Value = "true";
                        node.Attributes.Append(attr);
                    }
               
                    node.AppendChild(doc.CreateTextNode("\r\n"));
                    node.AppendChild(doc.CreateElement("Success"));
                    details.result.AppendChild(node);
                    details.result.AppendChild(doc.CreateTextNode("\r\n"));
                }

            }
            catch (TaskCancelled)
            {
                // Rethrows a cancellation unchanged. Other exceptions are not caught either; they
                // pass through after the finally block runs.
                throw;
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
    }
}
