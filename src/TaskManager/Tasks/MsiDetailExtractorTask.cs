/*
 * Runs against an MSI input file: optionally applies configured transforms to a temporary copy,
 * then runs three external tools in sequence to extract the packaged files and dump their PE and
 * .NET details. perform resolves the input, fetches a server-side analysis configuration that is
 * cached for the whole process, builds a per-run Config, calls AnalyseMsi, uploads the gzipped
 * analysis output through load_data and records a result element under the task's result node.
 * AnalyseMsi wires the tools together with Streamer instances and holds a process-wide lock so
 * only one tool run happens at a time. Errors either fail the task or, when configured, are logged
 * as warnings and the task returns normally.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Xml;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.IO;
using System.Xml.Serialization;
using System.Security.Permissions;

using ASMServices;
using ASMFileAnalysis = BriveTor.ASM.Common.WebServices.ASMFileAnalysis;
using ServerCommunication;
using BriveTor.ASM.Common;
using BriveTor.MSI;
using System.IO.Compression;




namespace TaskManager.Tasks
{
    /// <summary>
    /// A task that handles files with an .msi extension; its name is also used as the element name
    /// in the result XML.
    /// </summary>
    class MsiDetailExtractorTask : TaskBase
    {
       
        /// <summary>
        /// Per-run configuration; set in perform, read by AnalyseMsi, and cleared in perform's
        /// finally block.
        /// </summary>
        Config _cfg;

        public MsiDetailExtractorTask(ITaskController task_controller)
            :
            base(task_controller)
        {
        }

        public override string name
        {
            get { return "MsiDetailExtractorTask"; }
        }

        public override string purpose
        {
            get { return "Extracts PE Details from MSI Files"; }
        }

        public override string description
        {
            get { return "Extracts API Import and Export File Details"; }
        }

        /// <summary>
        /// Case-insensitive extension test, so "SETUP.MSI" matches as well as "setup.msi".
        /// </summary>
        public override bool suits_file(string file)
        {
            return (String.Compare(Path.GetExtension(file), ".msi", true) == 0);
        }

        /// <summary>
        /// True only when the result node holds a VMExecutionTask child with load_input_file="1";
        /// then the input path comes from that node instead of the task parameters.
        /// </summary>
        bool LoadVMInputFile()
        {
            return details.result.SelectSingleNode("VMExecutionTask[@load_input_file=\"1\"]") != null;
        }

        /// <summary>
        /// Returns the file attribute of the first VMExecutionTask child, or null when that
        /// attribute is absent.
        /// </summary>
        string VMInputFile()
        {
            XmlAttribute file = details.result.SelectSingleNode("VMExecutionTask").Attributes["file"];
            return file == null ? null : file.Value;
        }

        /// <summary>
        /// Server analysis configuration shared by every instance in the process; fetched once
        /// under the lock on typeof(Config) and reused by all later runs.
        /// </summary>
        static XmlNode _spa_config = null;

        /// <summary>
        /// Order matters: configuration must be loaded before AnalyseMsi reads _cfg, and the upload
        /// needs the stream AnalyseMsi returns.
        /// </summary>
        public override void perform()
        {
            // The unrestricted permission assertion lasts for the whole run and is reverted in the
            // finally block.
            SecurityPermission sec_perm = new SecurityPermission(PermissionState.Unrestricted);
            sec_perm.Assert();
            try
            {
                string sInputFile = details.input_file;
                if (LoadVMInputFile())
                {
                    sInputFile = VMInputFile();
                }

                // Drops everything from the first " : " on, e.g. "C:\pkg\a.msi : extra" becomes
                // "C:\pkg\a.msi".
                if (sInputFile.Contains(" : "))
                    sInputFile = sInputFile.Remove(sInputFile.IndexOf(" : "));

                // The folder containing the MSI is passed to the extractor as the root where the
                // package's source files are looked up.
                string sUnpackedMSIPath = Path.GetDirectoryName(sInputFile);

                // The output file is reported as the input file itself; the real outputs are the
                // files built in AnalyseMsi.
                details.output_file = details.input_file;

                details.logger.StatusLineOne = "Establishing the task configuration";
                //get the config
                ASMFileAnalysis asm_file_analysis;
                try
                {
                    asm_file_analysis = task_controller.gui.ServerProxy.OpenService<ASMFileAnalysis>();

                    details.logger.LogStream.WriteLine("Retrieving the SPA configuration from the server: " + asm_file_analysis.Url);
                    bool lockTaken = false;
                    try
                    {
                        // Double-checked fetch under a lock: concurrent instances wait here, and
                        // only the first one calls the server.
                        Monitor.Enter(typeof(Config), ref lockTaken);
                        if (_spa_config == null)
                        {
                            _spa_config = asm_file_analysis.GetSPAConfiguration(task_controller.gui.SessionId);
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(typeof(Config));
                        }
                    }
                }
                catch (Exception ex)
                {
                    string message = "!!! Failed to retrieve the Static Parameter Analysis configuration";
                    message += Environment.NewLine + "   due to error: " + ex.Message;
                    details.logger.LogStream.WriteLine(message);
                    details.logger.HasWarnings = true;
                    // Rethrowing sends the failure to the outer catch, where continue_after_error
                    // decides whether the task fails.
                    throw ex;
                }

                XmlDocument xml = new XmlDocument();
                xml.LoadXml(config_params);
                // Config parses the task's configuration XML from config_params and keeps only the
                // transforms listed for this file key.
                _cfg = new Config(xml, details.file_key);
                xml = null;

                // file_analysis_config_xml starts empty, so a fetched node named anything other
                // than "Config" is appended to the document itself; a node named "Config" becomes
                // the whole document.
                if (_spa_config != null)
                {
                    XmlNode spa_config = _cfg.file_analysis_config_xml.ImportNode(_spa_config, true);
                    if (spa_config.Name != "Config")
                    {
                        ((XmlNode)_cfg.file_analysis_config_xml.DocumentElement ?? _cfg.file_analysis_config_xml).AppendChild(spa_config);
                    }
                    else
                    {
                        _cfg.file_analysis_config_xml.InnerXml = spa_config.OuterXml;
                    }
                }

                if (cancelled)
                    throw new TaskCancelled();

                details.logger.Status = TaskStatus.RUNNING;

                // Checked on the resolved path, which may come from the VM task node; a non-MSI
                // path skips all work and adds no result element.
                if (suits_file(sInputFile))
                {
                    string sWorkingFile = sInputFile;
                    bool bCleanUpWorkingDir = false;
                    try
                    {
                        List<string> transform_files;
                        // Transforms are applied only when at least one is listed for this file
                        // key, and always to a temporary copy so the input MSI is never modified.
                        if (_cfg.MSITransforms.TryGetValue(details.file_key, out transform_files) && transform_files.Count > 0)
                        {
                            sWorkingFile = Path.GetTempFileName();

                            string mess = String.Format("Copying the input file {0} to {1} to apply transforms", sInputFile, sWorkingFile);
                            details.logger.LogStream.WriteLine(mess);
                            details.logger.StatusLineOne = mess;

                            File.Copy(sInputFile, sWorkingFile, true);
                            FileAttributes crntAttributes = File.GetAttributes(sWorkingFile);
                            // The copy keeps the source's read-only bit, which must be cleared
                            // before the database can be opened for writing.
                            if ((crntAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                            {
                                File.SetAttributes(sWorkingFile, crntAttributes & ~FileAttributes.ReadOnly);
                            }
                            
                            bCleanUpWorkingDir = true;

                            mess = "Applying transforms";
                            details.logger.LogStream.WriteLine(mess);
                            details.logger.StatusLineOne = mess;

                            mess = "Opening the working file: " + sWorkingFile;
                            details.logger.LogStream.WriteLine(mess);
                            details.logger.StatusLineOne = mess;
                            Database db;
                            try
                            {
                                // In Transact mode the applied transforms are only saved by the
                                // Commit call below.
                                db = new Database(sWorkingFile, Database.PersistModeEnum.Transact);
                            }
                            catch (Exception ex)
                            {
                                throw new ApplicationException(string.Format("Failed to load file: {0} due to error\r\n{1}", sWorkingFile, ex.Message));
                            }

                            using (db)
                            {
                                foreach (var transform_file in transform_files)
                                {
                                    try
                                    {
                                        string transform_mess = "Applying transform: " + transform_file;
                                        details.logger.LogStream.WriteLine(transform_mess);
                                        // These flags tell the installer to ignore rows or tables
                                        // that already exist or are missing, and code-page
                                        // changes, so a transform built for a slightly different
                                        // package can still be applied.
                                        db.ApplyTransform(transform_file,
                                            Database.TransformErrorsEnum.AddExistingRow |
                                            Database.TransformErrorsEnum.DelMissingRow |
                                            Database.TransformErrorsEnum.AddExistingTable |
                                            Database.TransformErrorsEnum.DelMissingTable |
                                            Database.TransformErrorsEnum.UpdateMissingRow |
                                            Database.TransformErrorsEnum.ChangeCodePage);
                                    }
                                    catch (Exception ex)
                                    {
                                        throw new ApplicationException(string.Format("Failed to apply the transform file: {0} due to error\r\n{1}", transform_file, ex.Message));
                                    }
                                }
                                db.Commit();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in copying, opening or transforming falls back to analysing
                        // the untransformed original and flags a warning instead of failing the
                        // task.
                        bCleanUpWorkingDir = false;
                        sWorkingFile = sInputFile;
                        string mess = "!!!Applying the transforms failed with error: " + ex.Message;
                        details.logger.LogStream.WriteLine(mess);
                        mess = "   Continuing without the transforms";
                        details.logger.LogStream.WriteLine(mess);
                        details.logger.HasWarnings = true;
                    }

                    string analystConfig;
                    FileStream analysis_output;
                    try
                    {
                        details.logger.LogStream.WriteLine("Analysing file: " + sWorkingFile);
                        AnalyseMsi(sWorkingFile, sUnpackedMSIPath, out analystConfig, out analysis_output);
                    }
                    finally
                    {
                        // The temporary copy is deleted whether or not analysis succeeds; a failed
                        // delete is ignored.
                        if (bCleanUpWorkingDir)
                        {
                            try
                            {
                                File.Delete(sWorkingFile);
                            }
                            catch { }
                        }
                    }

                    details.logger.LogStream.WriteLine("Loading data to server");
                    details.logger.StatusLineOne = "Loading data to server";
                    // Returns the server load task id, which is stored in the result element's
                    // loadtaskid attribute.
                    int load_task_id = load_data(analysis_output, false, this);
                    details.logger.StatusLineOne = "Finished extracting details from the msi";
                    details.logger.StatusLineTwo = "";

                    // Builds <MsiDetailExtractorTask file=".." loadtaskid=".."> containing a
                    // Success element and a msi_file_extractor_result_file element, and appends it
                    // to the task's result node.
                    XmlDocument d = details.result.OwnerDocument;
                    XmlNode elem = d.CreateElement(name);
                    XmlAttribute a = d.CreateAttribute("file");
                    a.Value = sInputFile;
                    elem.Attributes.SetNamedItem(a);

                    XmlAttribute load_task = d.CreateAttribute("loadtaskid");
                    load_task.Value = load_task_id.ToString();
                    elem.Attributes.SetNamedItem(load_task);

                    // Reflects warnings from any step of this run, including transform fallback
                    // and extraction errors.
                    if (details.logger.HasWarnings)
                    {
                        a = d.CreateAttribute("has_warnings");
                        a.Value = "true";
                        elem.Attributes.Append(a);
                    }

                    elem.AppendChild(d.CreateTextNode("\r\n"));
                    elem.AppendChild(d.CreateElement("Success"));

                    XmlElement ConfigElem = d.CreateElement("msi_file_extractor_result_file");
                    // Points at the extracted file list XML produced by AnalyseMsi.
                    ConfigElem.SetAttribute("target", analystConfig);
                    elem.AppendChild(ConfigElem);
                    details.result.AppendChild(elem);
                    details.result.AppendChild(d.CreateTextNode("\r\n"));
                }
            }
            catch (TaskCancelled)
            {
                throw;
            }
            catch (Exception ex)
            {
                // _cfg is null when the failure happened before the configuration was built; the
                // default is then to fail the task.
                bool continue_after_error = _cfg != null && _cfg.continue_after_error;
                set_error_result(ex, continue_after_error);
                if (continue_after_error)
                {
                    details.logger.StatusLineOne = "Task Failed";
                    details.logger.StatusLineTwo = "Continuing to next task";
                    details.logger.LogStream.WriteLine("!! Failed to complete Extraction of details due to error: " + ex.Message);
                    details.logger.LogStream.WriteLine("Continuing to next task");
                    details.logger.HasWarnings = true;
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // Clears the per-run configuration so a later run cannot use stale settings.
                _cfg = null;
                SecurityPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Runs three stages: MsiFileExtractor writes a file list, PeDumper reads that list on
        /// standard input, and PeDotNumper reads PeDumper's output. It then deletes the extracted
        /// files flagged for removal and returns the file list path and a readable stream over the
        /// final analysis.
        /// </summary>
        void AnalyseMsi(string working_msi, string file_source_root, out string file_list, out FileStream analysis_output_file)
        {
            string exeLocation = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string msiFileExtractor = Path.Combine(exeLocation, "MsiFileExtractor.exe");
            string peDumper = Path.Combine(exeLocation, "PeDumper.exe");
            string peDotNumper = Path.Combine(exeLocation, "PeDotNumper.exe");
            

            // All three names share the batch signature and base name, differing only in
            // extension; each avoids overwriting existing files unless overwrite is set.
            file_list = details.build_output_file_name(".extracted_file_list.xml");
            string file_analysis = details.build_output_file_name(".extracted_files_pe_details.xml");
            string msi_analysis = details.build_output_file_name(".extracted_files_pe_dotnet_details.xml");
            // Created before the lock is taken, so the analysis file exists even while waiting for
            // another run.
            analysis_output_file = new FileStream(msi_analysis.Replace(@"\\?\UNC\", @"\\"), FileMode.Create, FileAccess.Write, FileShare.Read);

            if (cancelled)
                throw new TaskCancelled();

            details.logger.StatusLineOne = "Waiting for another " + name + " to complete";

            // Locks on a private type, so extractor and dumper runs are serialized across every
            // instance in the process.
            lock (typeof(LockForTools))
            {
                try
                {
                    details.logger.LogStream.WriteLine("Extracting the files from the msi");
                    details.logger.StatusLineOne = "Extracting the files from the msi";

                    if (cancelled)
                        throw new TaskCancelled();

                    // PeDumper output is kept on disk only when save_logs is set; otherwise it is
                    // written to Stream.Null.
                    using (TextWriter output_file = new StreamWriter(_cfg.save_logs ? File.OpenWrite(file_analysis.Replace(@"\\?\UNC\", @"\\")) : Stream.Null))
                    using (var list_file = new FileStream(file_list.Replace(@"\\?\UNC\", @"\\"), FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                    using (TextWriter list_writer = new StreamWriter(list_file))
                    {
                        // The extractor's standard output goes through this processor, which is
                        // given a pattern for the root tag and a replacement that follows it with
                        // the analysis configuration XML.
                        ProcessOutputWithSubstitution post_processor = new ProcessOutputWithSubstitution(list_writer, new Regex("<BriveTor>"), "<BriveTor>" + Environment.NewLine + _cfg.file_analysis_config_xml.InnerXml + Environment.NewLine, true);
                        using (Process msix_extractor = new Process())
                        {
                            msix_extractor.StartInfo.UseShellExecute = false;
                            msix_extractor.StartInfo.RedirectStandardOutput = true;
                            msix_extractor.StartInfo.RedirectStandardError = true;
                            msix_extractor.StartInfo.CreateNoWindow = true;
                            msix_extractor.StartInfo.FileName = msiFileExtractor;
                            msix_extractor.StartInfo.StandardOutputEncoding = Encoding.UTF8;
                            // "/p" followed by the working MSI path and the source root folder.
                            msix_extractor.StartInfo.Arguments = "/p \"" + working_msi + "\" \"" + file_source_root + "\"";
                            msix_extractor.OutputDataReceived += new DataReceivedEventHandler(post_processor.ProcessOutputHandler);

                            msix_extractor.Start();
                            msix_extractor.BeginOutputReadLine();
                            // Standard error is read to the end before waiting for exit, while
                            // standard output is consumed asynchronously by the post processor.
                            string InitialError = msix_extractor.StandardError.ReadToEnd();
                            msix_extractor.WaitForExit();

                            // Both writer and stream must be flushed before the file is re-read
                            // from disk by file_extraction_encountered_errors.
                            list_writer.Flush();
                            list_file.Flush();

                            if (msix_extractor.ExitCode != 0)
                            {
                                details.logger.LogStream.WriteLine("!!! File extraction failed\r\n" + InitialError);
                                details.logger.HasWarnings = true;
                                throw new ApplicationException("File extraction failed");
                            }
                            // A non-zero exit fails the stage, but errors recorded inside the list
                            // only add a warning.
                            if (file_extraction_encountered_errors(file_list))
                                details.logger.HasWarnings = true;


                            if (cancelled)
                                throw new TaskCancelled();

                            details.logger.LogStream.WriteLine("Analysing the extracted files");
                            details.logger.StatusLineOne = "Analysing the extracted files";

                            var InitRunner = new DataReceivedAccumulator();
                            // Rewinds so the whole file list is fed to PeDumper.
                            list_file.Position = 0;
                            using (var InitialProcess = new Process())
                            {
                                InitialProcess.StartInfo.UseShellExecute = false;
                                InitialProcess.StartInfo.StandardOutputEncoding = Encoding.UTF8;
                                InitialProcess.StartInfo.RedirectStandardInput = true;
                                InitialProcess.StartInfo.RedirectStandardOutput = true;
                                InitialProcess.StartInfo.RedirectStandardError = true;
                                InitialProcess.StartInfo.CreateNoWindow = true;
                                InitialProcess.StartInfo.FileName = peDumper;
                                // Standard error is collected line by line so its text can be
                                // logged if the process exits with a non-zero code.
                                InitialProcess.ErrorDataReceived += new DataReceivedEventHandler(InitRunner.DataReceivedHandler);

                                var SecondaryRunner = new DataReceivedAccumulator();
                                using (var SecondaryProcess = new Process())
                                {
                                    SecondaryProcess.StartInfo.UseShellExecute = false;
                                    SecondaryProcess.StartInfo.StandardOutputEncoding = Encoding.UTF8;
                                    SecondaryProcess.StartInfo.RedirectStandardInput = true;
                                    SecondaryProcess.StartInfo.RedirectStandardOutput = true;
                                    SecondaryProcess.StartInfo.RedirectStandardError = true;
                                    SecondaryProcess.StartInfo.CreateNoWindow = true;
                                    SecondaryProcess.StartInfo.FileName = peDotNumper;
                                    SecondaryProcess.ErrorDataReceived += new DataReceivedEventHandler(SecondaryRunner.DataReceivedHandler);
                                    SecondaryProcess.StartInfo.Arguments = "- verbose";
                                    InitialProcess.Start();
                                    InitialProcess.BeginErrorReadLine();

                                    SecondaryProcess.Start();
                                    SecondaryProcess.BeginErrorReadLine();

                                    // Pipeline: file list into PeDumper's input; PeDumper's output
                                    // copied both to the log file and into PeDotNumper's input;
                                    // PeDotNumper's output into the analysis file.
                                    var ListStreamer = new Streamer(new StreamReader(list_file), new TextWriter[]{InitialProcess.StandardInput});
                                    var InitStreamer = new Streamer(InitialProcess.StandardOutput, new TextWriter[] { output_file, SecondaryProcess.StandardInput });
                                    var SecondaryStreamer = new Streamer(SecondaryProcess.StandardOutput, new TextWriter[] { new StreamWriter(analysis_output_file) });
                                    ListStreamer.BeginStreaming();
                                    InitStreamer.BeginStreaming();
                                    SecondaryStreamer.BeginStreaming();
                                    // Each stage is awaited in pipeline order, and its error is
                                    // checked before closing the next input.
                                    ListStreamer.CompleteEvent.WaitOne();
                                    if (ListStreamer.Error != null)
                                    {
                                        details.logger.LogStream.WriteLine("!!!PE Dumper analysis failed to write file list file to standard input: " + ListStreamer.Error);
                                        details.logger.HasWarnings = true;
                                        throw new ApplicationException("PE Dumper analysis failed");
                                    }
                                    InitialProcess.StandardInput.Flush();
                                    // Closing PeDumper's input signals end of the list, so it can
                                    // finish and close its output, which completes InitStreamer.
                                    InitialProcess.StandardInput.Close();
                                    InitStreamer.CompleteEvent.WaitOne();
                                    if (InitStreamer.Error != null)
                                    {
                                        details.logger.LogStream.WriteLine("!!!PE Dumper analysis failed to stream between processes: " + InitStreamer.Error);
                                        details.logger.HasWarnings = true;
                                        throw new ApplicationException("PE Dumper analysis failed");
                                    }
                                    InitialProcess.WaitForExit();
                                    if (InitialProcess.ExitCode != 0)
                                    {
                                        
                                        // Waits for the stderr stream's final null event so the
                                        // logged message is complete.
                                        InitRunner.WaitForEndOfStream();
                                        details.logger.LogStream.WriteLine("!!!PE Dumper analysis failed: " + InitRunner.data);
                                        details.logger.HasWarnings = true;
                                        throw new ApplicationException("PE Dumper analysis failed");
                                    }
                                    SecondaryProcess.StandardInput.Flush();
                                    // PeDotNumper's input is closed only after all of PeDumper's
                                    // output has been forwarded.
                                    SecondaryProcess.StandardInput.Close();

                                    SecondaryStreamer.CompleteEvent.WaitOne();
                                    if (SecondaryStreamer.Error != null)
                                    {
                                        details.logger.LogStream.WriteLine("!!!PEDotNumper analysis failed to stream to output: " + SecondaryStreamer.Error);
                                        details.logger.HasWarnings = true;
                                        throw new ApplicationException("PE Dumper analysis failed");
                                    }
                                    SecondaryProcess.WaitForExit();
                                    if (SecondaryProcess.ExitCode != 0)
                                    {
                                        SecondaryRunner.WaitForEndOfStream();
                                        details.logger.LogStream.WriteLine("!!!PE DotNumper file analysis failed: " + SecondaryRunner.data);
                                        details.logger.HasWarnings = true;
                                        throw new ApplicationException("PE DotNumper file analysis failed");
                                    }


                                    // Second pass over the file list to delete extracted files
                                    // marked remove="1" and find the temporary extraction folder.
                                    list_file.Position = 0;
                                    StreamReader SR = new StreamReader(list_file);

                                    string CurrDir = null, CurrFile = null, TempDir = null;
                                    string sLn = SR.ReadLine();
                                    while (sLn != null)
                                    {
                                        try
                                        {
                                            // For a line like <FileLocations tmp_root="C:\t">, the
                                            // +1 skips the opening quote and the substring runs to
                                            // the closing quote, giving C:\t. Parse failures are
                                            // ignored.
                                            int index = sLn.IndexOf("<FileLocations");
                                            if (index >= 0)
                                            {
                                                string sPath = "tmp_root=";
                                                index = sLn.IndexOf(sPath, index) + sPath.Length + 1;
                                                TempDir = sLn.Substring(index, sLn.IndexOf('"', index) - index);
                                            }
                                        }
                                        catch { }

                                        // Assumes each Directory line ends with three characters
                                        // after the path, as in <Directory path="C:\d"/>: start
                                        // lands after path=" and the value is "C:\d". Every later
                                        // File line is resolved against this folder.
                                        int start = sLn.IndexOf("<Directory");
                                        if (start >= 0)
                                        {
                                            start = sLn.IndexOf("path=", start) + 6;
                                            CurrDir = sLn.Substring(start, sLn.Length - start - 3);
                                        }
                                        else if ((start = sLn.IndexOf("<File")) >= 0)
                                        {
                                            // Only File lines whose name attribute is followed by
                                            // remove="1" are deleted; the captured name is joined
                                            // to the current directory.
                                            var PowerRegex = new Regex("name=[\"']([^\"']+)[\"'].+\\s+remove=[\"']1[\"']", RegexOptions.IgnoreCase);
                                            var tempRes = PowerRegex.Match(sLn);
                                            if (tempRes.Success)
                                            {
                                                CurrFile = tempRes.Groups[1].Value;
                                                string FullPath = Path.Combine(CurrDir, CurrFile);
                                                // Undoes the two XML entity escapes that can appear
                                                // in the raw line text.
                                                FullPath = FullPath.Replace("&apos;", "'");
                                                FullPath = FullPath.Replace("&amp;", "&");
                                                try
                                                {
                                                    var fileAttrs = 
                                                        FileAttributes.ReadOnly |
                                                        FileAttributes.Hidden |
                                                        FileAttributes.System |
                                                        FileAttributes.Archive |
                                                        FileAttributes.Normal |
                                                        FileAttributes.Temporary |
                                                        FileAttributes.Offline |
                                                        FileAttributes.NotContentIndexed;
                                                    var origAttributes = File.GetAttributes(FullPath);
                                                    // Keeps only the listed attribute bits, then clears
                                                    // read-only, hidden and system so the delete is not
                                                    // refused; a failure is logged as a warning and the
                                                    // loop continues.
                                                    origAttributes &= fileAttrs;
                                                    origAttributes &= ~(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System);
                                                    File.SetAttributes(FullPath, origAttributes);
                                                    File.Delete(FullPath);
                                                }
                                                catch (Exception ex)
                                                {
                                                    details.logger.LogStream.WriteLine(String.Format("Warning: failed to delete file [{0}]", FullPath));
                                                    details.logger.LogStream.WriteLine(String.Format("  due to error: {0}", ex.Message));
                                                    details.logger.HasWarnings = true;
                                                }
                                            }
                                        }
                                        sLn = SR.ReadLine();
                                    }

                                    try
                                    {
                                        // Removes the extractor's temporary folder and its
                                        // contents; failures are ignored.
                                        if (!String.IsNullOrEmpty(TempDir) && Directory.Exists(TempDir))
                                        {
                                            Directory.Delete(TempDir, true);
                                        }
                                    }
                                    catch { }

                                    if (cancelled)
                                        throw new TaskCancelled();

                                    analysis_output_file.Close();
                                    // Reopened for reading from the start for the upload; when
                                    // logs are not kept, the file is removed once this stream is
                                    // closed.
                                    analysis_output_file = new FileStream(msi_analysis.Replace(@"\\?\UNC\", @"\\"), FileMode.Open, FileAccess.Read, FileShare.Read, 4096, _cfg.save_logs ? FileOptions.None : FileOptions.DeleteOnClose);
                                }
                            }

                        }
                    }
                }
                catch (TaskCancelled)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Any non-cancellation failure is wrapped with a message prefix, keeping the
                    // original as the inner exception.
                    throw new ApplicationException("  Failed to analyse the msi's PE Files: " + ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Parses the file list as XML and reports true when it contains a /BriveTor/Errors
        /// element, logging that element's text.
        /// </summary>
        bool file_extraction_encountered_errors(string list_file)
        {
            bool result = false;
            // FileShare.ReadWrite is needed because AnalyseMsi still holds the same file open for
            // writing.
            using (var stream = File.Open(list_file.Replace(@"\\?\UNC\", @"\\"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                var doc = new XmlDocument();
                doc.Load(stream);
                XmlNode n = doc.SelectSingleNode("/BriveTor/Errors");
                if (n != null)
                {
                    result = true;
                    details.logger.LogStream.WriteLine("!!! File extraction encountered errors but continued in permissive mode:\r\n" + n.InnerText);
                }
            }
            return result;
        }

        
        #region DataReceivedAccumulator
        /// <summary>
        /// Collects a process's redirected lines; the null line the process class sends at stream
        /// end sets the event, so WaitForEndOfStream returns only after all text has arrived.
        /// </summary>
        class DataReceivedAccumulator
        {
            public string data
            {
                get { return _data.ToString(); }
            }

            public void WaitForEndOfStream()
            {
                _endOfStream.WaitOne();
            }

            public void DataReceivedHandler(object process, DataReceivedEventArgs line)
            {
                if (line.Data != null)
                {
                    _data.Append(line.Data).Append(Environment.NewLine);
                }
                else
                {
                    _endOfStream.Set();
                }
            }

            StringBuilder _data = new StringBuilder();
            ManualResetEvent _endOfStream = new ManualResetEvent(false);

        }

        #endregion

        #region Server calls

        class ModuleParams : TaskParams
        {
            private ModuleParams():base(null){ }
        }

        class ACMServices
        {
            CamelotServer _server;
            public ACMServices(CamelotServer server)
            {
                _server = server;
            }
        }

        /// <summary>
        /// Gzips in_str from its current position to its end into out_str. Closing the GZipStream
        /// also closes out_str.
        /// </summary>
        public static void compress_stream(Stream in_str, Stream out_str)
        {
            GZipStream gz = new GZipStream(out_str, CompressionMode.Compress);

            byte[] buff = new byte[4096];
            while (in_str.Position < in_str.Length)
            {
                int count = in_str.Read(buff, 0, 4096);
                gz.Write(buff, 0, count);
            }
            gz.Close();
        }

        /// <summary>
        /// Compresses the analysis into a temporary file, uploads it to the file analysis service
        /// and returns the server's load task id. It waits for that server task when asked to, or
        /// when the processing queue is disabled.
        /// </summary>
        public static int load_data(Stream analysis_output, bool os_snap, TaskBase task, bool wait_for_server_task = false)
        {
            if (task.cancelled)
                throw new TaskCancelled();

            try
            {
                string wd_path = Path.GetTempFileName();
                try
                {
                    using (var wd_org = File.Open(wd_path, FileMode.Open, FileAccess.ReadWrite))
                    {
                        compress_stream(analysis_output, wd_org);
                    }
                    // Reopened with DeleteOnClose because compress_stream closed the first handle.
                    using (var wd = new FileStream(wd_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 4096, FileOptions.DeleteOnClose))
                    {
                        var asm_file = task.task_controller.gui.ServerProxy.OpenService<ASMFileAnalysis>();
                        var asm_queue = task.task_controller.gui.ServerProxy.OpenService<ASMProcessingQueue>();
                        // The compressed file is sent through XmlBinaryChunkerOut; os_snap is
                        // passed through to the server unchanged.
                        int res_id = asm_file.LoadZipped2(task.task_controller.gui.SessionId, new XmlBinaryChunkerOut(wd), os_snap);

                        if (wait_for_server_task || !asm_queue.GetQueueEnabled(task.task_controller.gui.SessionId))
                        {
                            wait_for_sever_task(res_id, task);
                        }
                        return res_id;
                    }
                }
                finally
                {
                    try
                    {
                        // Second cleanup attempt for the temporary file; an error here is ignored,
                        // as the file may already have gone with DeleteOnClose.
                        File.Delete(wd_path);
                    }
                    catch { }
                }
            }
            catch (TaskCancelled)
            {
                throw;
            }
            catch (ServerCommunication.ServerException ex)
            {
                // Server errors report the server's description; other failures report the
                // exception message, and both are wrapped as ApplicationException.
                throw new ApplicationException("Failed to load the analysis results to the server due to a server error: " + ex.description);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Failed to load the analysis results to the server due to error: " + ex.Message);
            }
        }

        static void wait_for_sever_task(int task_id, TaskBase task)
        {
            ASMMsiLoaderTask.wait_for_server_task(task_id, task);
        }

        class LockForDownload
        {
        }

        /// <summary>
        /// Empty type used only as the lock object for tool runs in AnalyseMsi.
        /// </summary>
        class LockForTools
        {
        }
        #endregion


        /// <summary>
        /// Settings read from the /MsiDetailExtractorTask element of the task configuration, plus
        /// the document that receives the server analysis configuration.
        /// </summary>
        internal class Config
        {
            public Dictionary<string, List<string>> MSITransforms = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
            public bool continue_after_error;
            public XmlDocument file_analysis_config_xml;
            public bool save_logs;

            /// <summary>
            /// Defaults are continue_after_error false and save_logs true when the attributes are
            /// missing or empty.
            /// </summary>
            public Config(XmlDocument xml, string file_key)
            {
                continue_after_error = false;
                save_logs = true;

                XmlNode xRel = xml.SelectSingleNode("/MsiDetailExtractorTask");
                if (xRel.Attributes["continue_after_error"] != null &&
                    !String.IsNullOrEmpty(xRel.Attributes["continue_after_error"].Value))
                {
                    // "1" means true and "0" means false; any other text goes through bool.Parse,
                    // so "True" works but an unparsable value throws.
                    if (xRel.Attributes["continue_after_error"].Value == "1" ||
                        (xRel.Attributes["continue_after_error"].Value != "0" &&
                        bool.Parse(xRel.Attributes["continue_after_error"].Value)))
                    {
                        continue_after_error = true;
                    }
                }
                if (xRel.Attributes["save_logs"] != null &&
                    !String.IsNullOrEmpty(xRel.Attributes["save_logs"].Value))
                {
                    // "0" turns logs off and "1" keeps them; any other text is parsed as a bool,
                    // and only a false value turns logs off.
                    if (xRel.Attributes["save_logs"].Value == "0" ||
                        (xRel.Attributes["save_logs"].Value != "1" &&
                        !bool.Parse(xRel.Attributes["save_logs"].Value)))
                    {
                        save_logs = false;
                    }
                }

                // Starts empty; perform fills it from the server configuration before AnalyseMsi
                // embeds it in the file list.
                file_analysis_config_xml = new XmlDocument();
                xRel = xml.SelectSingleNode("/MsiDetailExtractorTask/MSITransforms");
                if (xRel != null)
                {
                    foreach (XmlNode xms in xRel.SelectNodes("MSITransformData"))
                    {
                        string msi = xms.Attributes["msi"].Value;
                        // Only MSITransformData entries whose msi attribute exactly equals this
                        // run's file key are kept, each with its Transform paths in document
                        // order.
                        if (msi == file_key)
                        {
                            List<string> transform_list = new List<string>();
                            foreach (XmlNode xms_item in xms.SelectNodes("Transform"))
                            {
                                transform_list.Add(xms_item.InnerText);
                            }
                            MSITransforms.Add(msi, transform_list);
                        }
                    }
                }
            }
        }



    }
}
