/*
 * Runs an external MSI validator on the input .msi, gzip-compresses the report it writes, and
 * uploads that report to the server under the application id left by an earlier loader task. Its
 * settings come from config_params through the nested Config class. perform builds the validator's
 * argument string from a template, starts the validator hidden and polls it so a cancel request is
 * noticed. An empty report means nothing is uploaded and the application id attribute is written
 * blank. The finally block reverts the security assert made at the start.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.XPath;
using System.Diagnostics;
using System.Threading;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WMIWrapper;
using VMRCClientControlLib;

namespace TaskManager.Tasks
{
    class IceLoaderTask : TaskBase
    {
        private Config _cfg;

        public IceLoaderTask(TaskController task_controller) : base(task_controller) {}

        public override string name { get { return this.GetType().Name; } }
        public override string purpose { get { return "Loads ICE data for an MSI into the database"; } }
        public override string description { get { return purpose; } }

        /// <summary>
        /// Matching is case-insensitive and looks at the extension only: "Setup.MSI" is accepted,
        /// while "setup.msp" or a name with no extension is not.
        /// </summary>
        public override bool suits_file(string file)
        {
            return String.Compare(Path.GetExtension(file), ".msi", true) == 0;
        }

        /// <summary>
        /// Parses the task settings; the root element must be IceLoaderTask and carry the cub,
        /// validator and parameters attributes.
        /// </summary>
        private class Config
        {
            public string Cub;
            public string ValidatorPath;
            public string prams;

            public Config(XmlDocument xml)
            {
                XmlNode node = xml.SelectSingleNode("/IceLoaderTask");

                // This message covers only a missing root or a root with no attributes; each of
                // the three attributes read below must still be present.
                if (node == null || node.Attributes.Count == 0)
                {
                    throw new ApplicationException("No config specified for the IceLoaderTask");
                }

                this.Cub = node.Attributes["cub"].Value;
                this.ValidatorPath = node.Attributes["validator"].Value;
                this.prams = node.Attributes["parameters"].Value;
            }
        }

        public override void perform()
        {
            // The assert stays in force for all of perform. The RevertAssert in the finally block
            // undoes it, and it has to run in this same method frame.
            new System.Security.Permissions.SecurityPermission(System.Security.Permissions.PermissionState.Unrestricted).Assert();

            try
            {
                XmlDocument cfg_xml = new XmlDocument();
                // Attempt to load the configuration parameters
                cfg_xml.LoadXml(this.config_params);
                _cfg = new Config(cfg_xml);

                if (cancelled) throw new TaskCancelled();

                details.logger.Status = TaskStatus.RUNNING;

                string input_file = details.input_file;
                // GetTempFileName creates the file empty, so if the validator writes nothing, the
                // read below returns zero bytes.
                string output_file = Path.GetTempFileName();

                // Each placeholder is replaced in its all-lower and all-upper forms, while a mixed
                // form such as {Msi} is left as it is. For example, "{cub} /o {output} {msi}"
                // becomes the cub path, /o, the temp file path and the input path.
                string pram_string = _cfg.prams;
                pram_string = pram_string.Replace("{cub}", _cfg.Cub);
                pram_string = pram_string.Replace("{output}", output_file);
                pram_string = pram_string.Replace("{msi}", input_file);
                pram_string = pram_string.Replace("{CUB}", _cfg.Cub);
                pram_string = pram_string.Replace("{OUTPUT}", output_file);
                pram_string = pram_string.Replace("{MSI}", input_file);

                if (!File.Exists(_cfg.ValidatorPath))
                {
                    throw new ApplicationException(String.Format("Please ensure you have installed the relevant validator {0}. In most instances this will be MSIVAL2 which is available as part of the platform SDK.", _cfg.ValidatorPath));
                }

                string log_line = String.Format("Launching the validator: \"{0}\" {1}", _cfg.ValidatorPath, pram_string);
                details.logger.StatusLineOne = "Launching the validator";
                details.logger.LogStream.WriteLine(log_line);

                // Setup the start info for the process to execute.
                ProcessStartInfo start_info = new ProcessStartInfo(_cfg.ValidatorPath, pram_string);
                start_info.WindowStyle = ProcessWindowStyle.Hidden;

                // Start up the external process
                Process p = Process.Start(start_info);
                {
                    // Now wait for up to thirty minutes for the MsiVal2 to complete.
                    int waited = 0;
                    const int increment = 5000;
                    // The wait runs in 5000 ms slices rather than one long wait, so a cancel is
                    // noticed within about five seconds. 1800000 ms allows 360 slices, which is
                    // thirty minutes.
                    while (waited < 1800000)
                    {
                        if (p.WaitForExit(increment)) break;
                        if (cancelled)
                        {
                            try { p.Kill(); } catch { }
                            throw new TaskCancelled();
                        }
                        waited += increment;
                    }

                    // This is reached when the slices ran out before the process exited; the
                    // process is killed before the timeout is reported.
                    if (!p.HasExited)
                    {
                        try { p.Kill(); } catch { }
                        throw new ApplicationException(String.Format("The Validator took more than 30 minutes to validate"));
                    }

                    if (p.ExitCode != 0 && p.ExitCode != -1) // 0 = NO_Error, -1 = Has Warnings
                    {
                        throw new ApplicationException(String.Format("The Validator failed with exit code {0}", p.ExitCode));
                    }

                    details.logger.StatusLineOne = "Loading the ice data to the server";
                    details.logger.LogStream.WriteLine("Loading the ice data to the server");

                    // Stays null when the report is empty, which later yields application_id="".
                    int? app_id = null;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        byte[] buf = File.ReadAllBytes(output_file);

                        // If the validator found no issues then there will be no ICE file
                        // and the result will be an empty array;
                        if (buf.Length > 0)
                        {
                            try
                            {
                                File.Delete(output_file);
                            }
                            catch { }

                            // Closing the gzip stream flushes its last block and footer into ms
                            // before ToArray copies the bytes. ToArray still works after the
                            // memory stream is closed along with it.
                            GZipStream gzs = new GZipStream(ms, CompressionMode.Compress);
                            gzs.Write(buf, 0, buf.Length);
                            buf = null;
                            gzs.Close();
                            byte[] zip = ms.ToArray();
                            ms.Close();

                            ASMServices.ASMApplication asm = task_controller.gui.ServerProxy.OpenService<ASMServices.ASMApplication>();
                            asm.Timeout = -1;


                            // The id is read from the details left by an earlier loader task;
                            // without it the report cannot be tied to an application, so the task
                            // fails.
                            app_id = ASMMsiLoaderTask.SubsequentTaskHelper.LoadedAppId(details);

                            if (!app_id.HasValue) 
                            {
                                throw new ApplicationException("Failed to load the ICE results because no application id was available");
                            }
                            // asm is of type ASMServices.ASMApplication
                            ASMServices.ProcessingTask server_task = asm.LoadZippedICE(task_controller.gui.SessionId, app_id.Value, _cfg.Cub, "", zip);

                            ASMMsiLoaderTask.wait_for_server_task(server_task.Id, this);
                        }
                    }
                    

                    details.logger.StatusLineOne = "Completed loading";
                    details.logger.StatusLineTwo = "";
                    details.logger.LogStream.WriteLine("Completed loading");

                    details.output_file = details.input_file;

                    // Add result to the XML
                    XmlDocument result_doc = details.result.OwnerDocument;
                    // The element is named after the class, for example <IceLoaderTask file="..."
                    // application_id="...">, with has_warnings="true" only when the logger
                    // recorded warnings.
                    XmlNode node = result_doc.CreateElement(this.name);
                    XmlAttribute attrib = result_doc.CreateAttribute("file");
                    attrib.Value = input_file;
                    node.Attributes.SetNamedItem(attrib);
                    if (details.logger.HasWarnings)
                    {
                        attrib = result_doc.CreateAttribute("has_warnings");
                        attrib.Value = "true";
                        node.Attributes.Append(attrib);
                    }
                    node.AppendChild(result_doc.CreateTextNode("\r\n"));

                    attrib = result_doc.CreateAttribute("application_id");
                    attrib.Value = app_id.HasValue ? app_id.Value.ToString() : "";
                    node.Attributes.Append(attrib);
                    node.AppendChild(result_doc.CreateTextNode("\r\n"));

                    // Append the perform istaller result to the task manager result. 
                    node.InnerXml = "";
                    details.result.AppendChild(node);
                    details.result.AppendChild(result_doc.CreateTextNode("\r\n"));
                }
            }
            catch (TaskCancelled)
            {
                // Cancellation is rethrown without set_error_result, so it is not recorded as a
                // task error.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing validator, a timeout or an exit code other
                // than 0 or -1, goes to set_error_result and is then rethrown.
                set_error_result(ex);
                throw;
            }
            finally
            {
                try
                {
                    // The input MSI is deleted only when the helper reports it as a temporary file
                    // made upstream, and errors from the delete are ignored.
                    if (ASMMsiLoaderTask.SubsequentTaskHelper.OutputFileIsTemp(details))
                    {
                        File.Delete(details.input_file);
                    }
                }
                catch { }

                System.Security.CodeAccessPermission.RevertAssert();
            }

        }
    }
}
