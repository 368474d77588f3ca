/*
 * Uploads a system snapshot's analysis results to the server for one input file. perform reads the
 * overwrite flag, existing OS id, image name and description into Config, and may swap the input
 * path through VMExecutionTask.SubsequentTaskHelper. It then loads the companion
 * _pedumper_output.xml through MsiDetailExtractorTask.load_data, gzips the companion .xml file in
 * memory and sends it with the settings through the server proxy. Finally it waits on the returned
 * server task and appends a result element. Any failure other than cancellation is recorded with
 * set_error_result and rethrown.
 */
using System;
using System.IO.Compression;
using System.IO;
using System.Xml;
using ASMServices;
using System.Data.SqlClient;
using System.Security;
using System.Security.Permissions;

using System.Windows.Forms;

namespace TaskManager.Tasks
{
    class ASMLoadOSSnapshotTask : TaskBase
    {
        public override string name { get { return GetType().Name; } }
        public override string purpose { get { return "Loads OSSnapshot output to the ASM database"; } }
        public override string description { get { return this.purpose;} }

        /// <summary>
        /// Compares the extension without regard to case, so "Image.MSI" matches while
        /// "image.msi.xml" does not. perform itself does not call this.
        /// </summary>
        public override bool suits_file(string file)
        {
            return String.Compare(System.IO.Path.GetExtension(file), ".msi", true) == 0;
        }

        public ASMLoadOSSnapshotTask(TaskController task_controller) : base(task_controller)
        {

        }

        void set_status_line_one(string text)
        {
            details.logger.StatusLineOne = text;
        }

        void set_status_line_two(string text)
        {
            details.logger.StatusLineTwo = text;
        }

        private Config _cfg;

        public override void perform ()
        {
            new SecurityPermission (PermissionState.Unrestricted).Assert ();

            try {
                var cfg_xml = new XmlDocument ();
                cfg_xml.LoadXml (this.config_params);
                this._cfg = new Config (cfg_xml);

               
                details.logger.Status = TaskStatus.RUNNING;

                // When the helper reports a loaded VM input, the current input's folder is removed
                // and input_file is replaced. Directory.Delete without the recursive flag removes
                // only an empty folder, and any failure is ignored so the load continues.
                if (VMExecutionTask.SubsequentTaskHelper.LoadVMInputFile (details)) {
                    try {
                        Directory.Delete (Path.GetDirectoryName (details.input_file));
                    } catch { }
                    details.input_file = VMExecutionTask.SubsequentTaskHelper.VMInputFile (details);
                }
                // Set after the swap, so later tasks receive the substituted path.
                details.output_file = details.input_file;

                // Before we take action, load the additional information file in
                string decode_results_fname = details.input_file + "_pedumper_output.xml";
                details.logger.StatusLineOne = "Loading file analysis data to server";
                details.logger.LogStream.WriteLine(details.logger.StatusLineOne + ": " + decode_results_fname);
                // The analysis file is named from the input path: C:\snap\os.msi gives
                // C:\snap\os.msi_pedumper_output.xml. File.OpenRead throws if that file is absent,
                // which ends the task through the error path.
                using (Stream infoXmlFileStream = File.OpenRead(decode_results_fname))
                {
                    MsiDetailExtractorTask.load_data(infoXmlFileStream, true, this, true);
                }
                details.logger.StatusLineOne = "Finished loading file analysis data";
                details.logger.StatusLineTwo = "";

                // and fix up the product/module hierarchy from the msi file 
                 {
                    // The .xml suffix is appended to the full name, so C:\snap\os.msi becomes
                    // C:\snap\os.msi.xml.
                    string input_file_xml = details.input_file + ".xml";
                    details.logger.StatusLineOne = "Loading the xml file into memory";
                    details.logger.LogStream.WriteLine("Loading the xml file into memory: " + input_file_xml);

                    if (cancelled)
                        throw new TaskCancelled();

                    byte[] inputfile_data;
                    ASMServices.ProcessingTask pt;
                    using (MemoryStream mstream = new MemoryStream()) {
                        details.logger.StatusLineTwo = "Compressing the file";
                        details.logger.LogStream.WriteLine(details.logger.StatusLineTwo);

                        // Copies the file through the gzip stream in 4096-byte chunks, so the
                        // uncompressed file is never held in memory whole.
                        byte[] bytes = new byte[4096];
                        using (GZipStream gz = new GZipStream(mstream, CompressionMode.Compress))
                        {
                            using (FileStream fstream = File.Open(input_file_xml, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                int readCount = fstream.Read(bytes, 0, bytes.Length);
                                while (readCount > 0)
                                {
                                    // Gzip it in a stream to save memory
                                    gz.Write(bytes, 0, readCount);
                                    readCount = fstream.Read(bytes, 0, bytes.Length);// This should return 0 at end of file
                                }
                            }
                        }
                        // grab the zipped data from the stream now
                        inputfile_data = mstream.ToArray();
                        // ToArray runs after the gzip stream has been disposed, which writes its
                        // final compressed block. Disposing it also closes mstream, and ToArray
                        // still returns the bytes of a closed MemoryStream.
                        mstream.Close();

                        if (cancelled)
                            throw new TaskCancelled();

                        {
                            // Uses the controller's server proxy and session id, so this task
                            // needs an instance built with a TaskController.
                            ASMApplication app_svc = task_controller.gui.ServerProxy.OpenService<ASMApplication>();
                            details.logger.StatusLineOne = "Loading the data to the server";
                            details.logger.LogStream.WriteLine(details.logger.StatusLineOne);

                            pt = app_svc.LoadOSSnapshotZipped(task_controller.gui.SessionId,
                                                             inputfile_data,
                                                             _cfg.OverwriteExisting,
                                                             _cfg.ExistingOSID,
                                                             _cfg.ImageName,
                                                             _cfg.ImageDescription);
                        }
                    }

                    details.logger.StatusLineOne = "Waiting for the server to process the data";
                    details.logger.LogStream.WriteLine(details.logger.StatusLineOne);
                    // Waits on the server task whose id the upload returned, passing this task to
                    // the helper.
                    ASMMsiLoaderTask.wait_for_server_task(pt.Id, this);

                    details.logger.StatusLineOne = "Completed loading";

                    // And add the result XML
                    XmlDocument owner = details.result.OwnerDocument;
                    XmlNode file_node = owner.CreateElement(name);
                    XmlAttribute attr_node = owner.CreateAttribute("file");
                    attr_node.Value = details.input_file;
                    file_node.Attributes.SetNamedItem(attr_node);

                    if (details.logger.HasWarnings)
                    {
                        attr_node = owner.CreateAttribute("has_warnings");
                        attr_node.Value = "true";
                        file_node.Attributes.Append(attr_node);
                    }

                    file_node.AppendChild(owner.CreateTextNode("\r\n"));

                    // Clearing InnerXml removes the line-break text node added above, so the
                    // element is written with its attributes only.
                    file_node.InnerXml = "";
                    details.result.AppendChild(file_node);
                    details.result.AppendChild(owner.CreateTextNode("\r\n"));
                 }
            } catch (TaskCancelled) {
                throw;
            } catch (Exception e) {
                // Writes a fault element into the result before rethrowing, so the failure shows
                // in the result XML as well as to the caller. Cancellation bypasses this through
                // the catch above.
                set_error_result (e);
                throw;
            } finally {
                CodeAccessPermission.RevertAssert ();
            }
        }

        /// <summary>
        /// Reads every element in the document in order, the root included, and each one must carry
        /// all four attributes, because a missing one makes the Attributes indexer return null.
        /// Later elements overwrite values taken from earlier ones.
        /// </summary>
        public class Config
        {
            private bool _overwriteexisting;
            private int _existingosid;
            private string _imagename;
            private string _imagedescription;

            public bool OverwriteExisting { get { return _overwriteexisting; } set { _overwriteexisting = value; } }
            public int ExistingOSID { get { return _existingosid; } set { _existingosid = value; } }
            public string ImageName { get { return _imagename; } set { _imagename = value; } }
            public string ImageDescription { get { return _imagedescription; } set { _imagedescription = value; } }

            public Config(XmlDocument xml)
            {
                XmlNodeList nodeList = xml.GetElementsByTagName("*");
                for (int index = 0; index < nodeList.Count; index++)
                {
                    string overWrt = nodeList[index].Attributes["OverwriteExisting"].Value;
                    string existingOSID = nodeList[index].Attributes["ExistingOSID"].Value;
                    string name = nodeList[index].Attributes["Name"].Value;
                    string description = nodeList[index].Attributes["Description"].Value;

                    // A blank OverwriteExisting keeps the previous value, which starts as false.
                    // bool.Parse accepts true or false in any letter case and throws on anything
                    // else.
                    if (overWrt.Trim() != "")
                    {
                        _overwriteexisting = bool.Parse(overWrt);
                    }

                    // Unlike OverwriteExisting, a blank ExistingOSID resets to 0. A non-numeric
                    // value makes int.Parse throw.
                    if (existingOSID.Trim() != "")
                    {
                        _existingosid = int.Parse(existingOSID);
                    }
                    else
                    {
                        _existingosid = 0;
                    }

                    // Name and Description are stored as given, blank values included.
                    _imagename = name;
                    _imagedescription = description;
                }
            }
        }
    }
}
