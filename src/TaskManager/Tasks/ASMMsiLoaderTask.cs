/*
 * Imports one MSI package into the server and records the outcome for later tasks. perform reads
 * the per-file XML config and picks the package, which may be a snapshot's renamed copy. It can
 * apply transforms to a temporary copy, then checks the package's tables against a schema that is
 * fetched from the server once per process and kept in a static field. Known tables, unknown
 * tables and summary information are loaded into two DataSets, compressed to temporary files and
 * uploaded. Extra files, runtime analysis, security diff data and group assignments follow; each
 * yields a server task id that is polled by wait_for_server_task only when the server queue is
 * disabled. A result element appended to details.result is what SubsequentTaskHelper reads
 * afterwards, and _cfg is valid only during one perform call.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using ASMServices;
using ASMFileAnalysis = BriveTor.ASM.Common.WebServices.ASMFileAnalysis;
using TaskManager.Properties;
using TaskManager.Tasks;
using BriveTor.ASM.Common;
using BriveTor.MSI;
using System.Net;
using System.Threading;
using System.IO.Compression;

#endregion

namespace TaskManager.Tasks
{
	/// <summary>
	/// Imports an msi file into the asm server
	/// </summary>
	internal partial class ASMMsiLoaderTask: TaskBase
	{
		/// <summary>
		/// Only hands the controller to TaskBase; all per-run state is set up inside perform.
		/// </summary>
		public ASMMsiLoaderTask(ITaskController task_controller) : base(task_controller)
		{
		}

		#region Interface implementations

		/// <summary>
		/// The runtime type name also becomes the result element name in perform, and
		/// SubsequentTaskHelper searches for an "ASMMsiLoaderTask" element, so renaming the class
		/// breaks those lookups.
		/// </summary>
		public override string name
		{
			get
			{
				return GetType().Name;
			}
		}

		/// <summary>
		/// The text comes from the resource file, and description returns the same string.
		/// </summary>
		public override string purpose
		{
			get
			{
				return Resources.ASMMsiLoaderTask_purpose_Loads_MSI_files_to_the_ASM_database;
			}
		}

		public override string description
		{
			get
			{
				return purpose;
			}
		}

		/// <summary>
		/// Only the extension is compared, ignoring case: "Setup.MSI" matches, while
		/// "setup.msi.bak" (extension ".bak") and a name with no extension (empty extension) do
		/// not.
		/// </summary>
		public override bool suits_file(string file)
		{
			return string.Compare(Path.GetExtension(file), ".msi", StringComparison.OrdinalIgnoreCase) == 0;
		}

		/// <summary>
		/// Shared by every instance and thread. It is filled once under the type lock in perform
		/// and is never modified after that; each run works on a Clone so that tables removed by
		/// get_schema_errors and rows added by load_msi_data stay out of the shared copy.
		/// </summary>
		private static DataSet _valid_schema;

		/// <summary>
		/// Parsed from config_params at the start of perform and set back to null in its finally
		/// block, so the instance helpers that read it are only meaningful while perform runs.
		/// </summary>
		private Config _cfg;

		/// <summary>
		/// Instance shortcut for the static overload further down, writing to the same logger
		/// field.
		/// </summary>
		private void set_status_line_one(string text)
		{
			details.logger.StatusLineOne = text;
		}

		public override void perform()
		{
			// The assert covers every file, XML and service call in perform; the finally block
			// reverts it, so any early exit still drops the assertion.
			new SecurityPermission(PermissionState.Unrestricted).Assert();
			
			try
			{
				details.logger.Status = TaskManager.TaskStatus.RUNNING;

				XmlDocument xml = new XmlDocument();
				// config_params must be XML with an ASMMsiLoaderTask root, because the Config
				// constructor selects that node and then reads its children; other input fails
				// here and is reported through set_error_result.
				xml.LoadXml(config_params);
				_cfg = new Config(xml);

				// The default output is the input itself; it is replaced by a temporary copy below
				// only when transforms have to be written.
				details.output_file = details.input_file;

				bool convert_to_temp_file = false;

				if (cancelled)
					throw new TaskCancelled();

				// The source path can carry a trailing " : " suffix, and everything from its first
				// occurrence is cut, e.g. "C:\pkg\app.msi : x" becomes "C:\pkg\app.msi".
				string source_file = VMExecutionTask.SubsequentTaskHelper.GetSourceFile(details);
				if (source_file.Contains(" : "))
				{
					source_file = source_file.Remove(source_file.IndexOf(" : ", StringComparison.Ordinal));
				}

				bool file_from_cache = false;
				// From here on snapped_msi is the file read, logged and reported, and
				// RetrieveBestMsi may already have renamed the package on disk.
				string snapped_msi = RetrieveBestMsi(source_file, ref file_from_cache);

				if (file_from_cache)
				{
					details.logger.LogStream.WriteLine("Determined that the input file was from a snapshotted msi installation, using the captured cached msi");
				}

				details.logger.LogStream.WriteLine("Importing file: " + snapped_msi);

				ASMApplication svc_application = task_controller.gui.ServerProxy.OpenService<ASMApplication>();
				ASMApplicationGroup svc_application_group = task_controller.gui.ServerProxy.OpenService<ASMApplicationGroup>();
				ASMProcessingQueue svc_queue = task_controller.gui.ServerProxy.OpenService<ASMProcessingQueue>();

				// Read once per run; it decides for every upload below whether this task blocks
				// until the server finishes.
				bool queue_enabled = svc_queue.GetQueueEnabled(task_controller.gui.SessionId);

				set_status_line_one("Requesting schema");
				// The lock on the Type object serialises the first schema download between
				// instances, so only one thread calls GetValidSchemaDefinition and all later runs
				// reuse the result.
				lock (GetType())
				{
					if (_valid_schema == null)
					{
						_valid_schema = svc_application.GetValidSchemaDefinition(task_controller.gui.SessionId);

						// Set the table_name column as primary key for the Property table, to make DataSet.Tables.properties_table.Select() much faster
						if (_valid_schema.Tables.Contains("Property") && _valid_schema.Tables["Property"].Columns.Contains("Property"))
						{
							// Besides Select, load_msi_data calls Rows.Find("ProductName") on this
							// table, and DataRowCollection.Find throws when no primary key is set.
							_valid_schema.Tables["Property"].PrimaryKey = new DataColumn[] { _valid_schema.Tables["Property"].Columns["Property"] };
						}    

					}
				}
				// Clone copies tables, columns and extended properties but no rows, giving this
				// run a private schema to prune and fill.
				DataSet schema = _valid_schema.Clone();

                // The signature is checked on the package before any transform is applied to its
                // copy.
                bool is_signed = AuthenticodeSignature.file_has_signature(snapped_msi);

                Database db;
                try
                {
                    string determined_file = snapped_msi;
						
                    // The transform list is looked up by input_file, ignoring case. When it is
                    // non-empty the package is copied to a temporary file with ReadOnly cleared,
                    // because the Transact mode used below has to write to it and the original
                    // must not change.
                    if (_cfg.MSITransforms.ContainsKey(details.input_file) && _cfg.MSITransforms[details.input_file].Count > 0)
                    {
                        determined_file = Path.GetTempFileName();
                        File.Copy(snapped_msi, determined_file, true);
                        File.SetAttributes(determined_file, File.GetAttributes(determined_file) & ~FileAttributes.ReadOnly);
                        details.output_file = determined_file;
                        convert_to_temp_file = true;
                    }

                    // Without transforms the package is opened read-only and is never committed.
                    db = new Database(determined_file, convert_to_temp_file ? Database.PersistModeEnum.Transact : Database.PersistModeEnum.ReadOnly);
                }
                catch (Exception e)
                {
                    throw new ApplicationException(string.Format("Failed to load file: {0} due to error\r\n{1}", snapped_msi, e.Message));
                }

                // This starts as the package path; ApplyTransforms appends " <- name" for each
                // transform, and the result is sent to the server as the file label.
                string file_plus_transforms = snapped_msi;
                DataSet unknown_msi_data = new DataSet();
                // The two tables created here receive whatever load_unknown_table reads from
                // tables that are not in the schema.
                init_unknown_msi_data_dataset(unknown_msi_data);

				try
				{
                    // apply transforms, if any
                    file_plus_transforms = ApplyTransforms(db, _cfg.MSITransforms, details, file_plus_transforms);

                    // Only the Transact-mode copy can be committed; this writes the applied
                    // transforms into the temporary file named in details.output_file.
                    if (convert_to_temp_file)
						db.Commit();

					set_status_line_one("Loading the msi data into memory");

					// This must run before load_msi_data: besides building the error text, it
					// removes from schema every table that is absent or does not match, so the
					// load only reads tables whose columns line up.
					string schema_errors = get_schema_errors(schema, db);
					if (schema_errors.Length > 0)
					{
						details.logger.LogStream.WriteLine("-----------------------------------");
						details.logger.LogStream.WriteLine("The file's schema does not match the server's requirements.\r\nThe data cannot be stored in the server database as it does not conform to the standard msi tables.");
						details.logger.LogStream.WriteLine("-----------------------------------");
						details.logger.LogStream.WriteLine();
						details.logger.LogStream.Write(schema_errors);
						details.logger.LogStream.WriteLine();
						details.logger.LogStream.WriteLine();

						throw new ApplicationException("!!! The file does not conform to the required schema. See the log file for inDetails.");
					}

					// get_file_hashes deletes the hash file it reads, so it is called only once
					// per run.
					load_msi_data(schema, unknown_msi_data, db, get_file_hashes());
				}
				finally
				{
					// Disposing in finally closes the package even when validation or loading
					// throws.
					db.Dispose();
				}

				// True only when file_key starts with the package path, ignoring case, and the
				// config is not a web application. For "C:\a\app.msi" against itself it is true;
				// after RetrieveBestMsi renamed it to "C:\a\app_snapped.msi" the prefix no longer
				// matches and it is false.
				bool root_msi = details.file_key.StartsWith(snapped_msi, StringComparison.InvariantCultureIgnoreCase) && !_cfg.IsWebApp;

				// Binaries are extracted on the server only when a VMExecutionTask or
				// ASMFileSystemToMSITask element for this file_key already exists in the result
				// XML.
				bool extract_binaries = VMExecutionTaskHasRun() || ASMFileSystemToMSITaskHasRun();

				set_status_line_one("Loading the msi data to the server");
				svc_application.Timeout = -1;

				// Carries any fault text recorded earlier by the detail extractor task; it is null
				// when there is none.
				string pe_analysis_error = get_pe_analysis_error();

				int task_id = 0;
                
				// Each DataSet is written as XML with its inline schema to a temporary file. That
				// file is compressed into tmp and deleted when its DeleteOnClose read stream
				// closes, while tmp itself stays until it is reopened for the upload.
				string tmp = Path.GetTempFileName();
				using (var fs = new FileStream(tmp, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					string tmpFile = Path.GetTempFileName();
					using (XmlTextWriter orw = new XmlTextWriter(tmpFile, System.Text.Encoding.UTF8))
						schema.WriteXml(orw, XmlWriteMode.WriteSchema);
					using (var rs = new FileStream(tmpFile, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose | FileOptions.SequentialScan))
						Compression.Compress(rs, fs);
                }
                // Same sequence for the unknown-table data, ending in tmp2.
                string tmp2 = Path.GetTempFileName();
                using (var fs = new FileStream(tmp2, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    string tmpFile = Path.GetTempFileName();
                    using (XmlTextWriter orw = new XmlTextWriter(tmpFile, System.Text.Encoding.UTF8))
                        unknown_msi_data.WriteXml(orw, XmlWriteMode.WriteSchema);
                    using (var rs = new FileStream(tmpFile, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose | FileOptions.SequentialScan))
                        Compression.Compress(rs, fs);
                }


				// The Dictionary indexer throws KeyNotFoundException when the config had no
				// FileSpecificConfig entry for this file_key, which ends the run through the outer
				// catch.
				string application_id = _cfg.ApplicationGUIDs[details.file_key];

				// An installation id is optional and is passed as null when the config omitted
				// installationid.
				long? installationId = null;
				if (_cfg.InstallationIds.ContainsKey(details.file_key))
					installationId = _cfg.InstallationIds[details.file_key];

				// The logical name is file_data when it is non-empty, otherwise file_key; an
				// import manifest entry "Capture:InputFile" overrides both.
				string logical_filename = snapped_msi;
				if (!string.IsNullOrEmpty(details.file_data))
					logical_filename = details.file_data;
				else
					logical_filename = details.file_key;
                
				VMExecutionTask.ImportManifest import_manifest = VMExecutionTask.SubsequentTaskHelper.ImportManifest(details);
				if ((import_manifest != null) && import_manifest.Replaceables.ContainsKey("Capture:InputFile"))
					logical_filename = import_manifest.Replaceables["Capture:InputFile"];

                
                // Reopening with DeleteOnClose makes both compressed files disappear once the
                // upload has read them, whether or not LoadZipped3 succeeds.
                using (var outStream3 = new FileStream(tmp, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose))
                using (var outStream4 = new FileStream(tmp2, FileMode.Open, FileAccess.ReadWrite, FileShare.Read | FileShare.Write | FileShare.Delete, 4096, FileOptions.DeleteOnClose))
                {
				    // For ".appv" or ".sft" logical names the server is given the logical name in
				    // place of the transform chain label.
				    string fileExtension = Path.GetExtension(logical_filename).ToLower();
				    if (fileExtension == ".appv" || fileExtension == ".sft")
					    file_plus_transforms = logical_filename;

				    // MSIAttributes is indexed without a check, so it relies on the same
				    // FileSpecificConfig entry as ApplicationGUIDs. The returned id is what
				    // wait_for_server_task polls.
				    task_id = svc_application.LoadZipped3(task_controller.gui.SessionId, file_plus_transforms, logical_filename,
					    is_signed,
					    new XmlBinaryChunkerOut(outStream3),
					    new XmlBinaryChunkerOut(outStream4), true,
					    pe_analysis_error, false, extract_binaries, root_msi, _cfg.IsWebApp, application_id, installationId, _cfg.MSIAttributes[details.file_key].ToArray());
                }
                
				// With the queue enabled the load is only submitted, and the later uploads are
				// sent without waiting for it to finish.
				if (!queue_enabled)
				{
					wait_for_server_task(task_id, this);
				}

                // Attach an extra file to the application
                List<ExtraFile> extraFileList = new List<ExtraFile>();
                // Extra files come from an earlier ASMSFTToMSITask result; when the list is empty,
                // nothing is attached and attach_taskid stays -1.
                extraFileList.AddRange(ASMSFTToMSITask.SubsequentTaskHelper.ExtraFiles(details));

                int extraTaskId = -1;

                bool extraDataTaskCreated = false;
                foreach (ExtraFile ef in extraFileList)
                {
                    // A missing extra file does not stop the import; it is logged and flags the
                    // run as having warnings, which later adds has_warnings to the result.
                    if (!File.Exists(ef.SourcePath))
                    {
                        details.logger.LogStream.WriteLine(Resources.ASMMsiLoaderTask_perform___Could_not_find_the_extra_file__0__to_load_with_the_application_, ef);
                        details.logger.HasWarnings = true;
                    }
                    else
                    {
                        using (FileStream efs = File.Open(ef.SourcePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            // Each extra file is compressed to its own temporary file and the
                            // whole compressed content is read into memory for AttachExtraData.
                            string tempOutFile = Path.GetTempFileName();

                            try
                            {
                                using (FileStream outFile = File.Create(tempOutFile))
                                    Compression.Compress(efs, outFile);

                                using (var outStream = System.IO.File.OpenRead(tempOutFile))
                                {
                                    byte[] newData = new byte[outStream.Length];
                                    outStream.Read(newData, 0, newData.Length);

                                    // Only the id of the last attachment survives the loop; it is
                                    // reported as attach_taskid.
                                    extraTaskId = svc_application.AttachExtraData(
                                        task_controller.gui.SessionId,
                                        application_id,
                                        ef.Identifier,
                                        ef.Context,
                                        ef.SourcePath,
                                        newData);

                                    extraDataTaskCreated = true;

                                    if (!queue_enabled)
                                    {
                                        wait_for_server_task(extraTaskId, this);
                                    }
                                }
                            }
                            finally
                            {
                                // The temporary file is removed after the attachment whether or
                                // not it succeeded; a failed delete is ignored so it cannot hide
                                // the real outcome.
                                try
                                {
                                    File.Delete(tempOutFile);
                                }
                                catch
                                {
                                    // Explicitly ignore exceptions here
                                }
                            }
                        }
                    }
                }

				// Both loaders search the package's own folder, so analysis XML files have to sit
				// beside the msi to be uploaded.
				load_runtime_analysis(application_id, Path.GetDirectoryName(snapped_msi), queue_enabled);
				load_security_diff(application_id, Path.GetDirectoryName(snapped_msi), queue_enabled);

				// Group ids are parsed to int by the Config, and an empty list skips the group
				// call entirely.
				List<int> applicationGroups = _cfg.GetApplicationGroups(details.file_key);
				int? groupManipulationTaskId = null;
				if (applicationGroups.Count > 0)
				{
					details.logger.LogStream.WriteLine("Assigning the loaded application to the specific application groups");
					groupManipulationTaskId = svc_application_group.AddApplicationsToMultipleGroups(task_controller.gui.SessionId, applicationGroups.ToArray(), new string[] { application_id });

					if (!queue_enabled)
					{
						wait_for_server_task(groupManipulationTaskId.Value, this);
					}
				}

				// With the queue enabled nothing has been confirmed as finished, which is why the
				// status only says the data was sent.
				details.logger.StatusLineOne = !queue_enabled ? "Loading Completed." : "Sent to server";
				details.logger.StatusLineTwo = "";

				// The element is created in the result's own document so it can be appended to
				// details.result.
				XmlDocument doc = details.result.OwnerDocument;
				XmlElement element = doc.CreateElement(name);
				XmlAttribute attrib = doc.CreateAttribute("file");
				attrib.Value = snapped_msi;
				element.Attributes.SetNamedItem(attrib);
				// Written as "1" or "0"; SubsequentTaskHelper.OutputFileIsTemp looks for exactly
				// "1".
				element.SetAttribute("output_file_is_temp", convert_to_temp_file ? "1" : "0");
				if (details.logger.HasWarnings)
				{
					attrib = doc.CreateAttribute("has_warnings");
					attrib.Value = "true";
					element.Attributes.Append(attrib);
				}
				element.AppendChild(doc.CreateTextNode("\r\n"));

				attrib = doc.CreateAttribute("application_id");
				attrib.Value = application_id;
				element.Attributes.Append(attrib);

				attrib = doc.CreateAttribute("load_taskid");
				attrib.Value = task_id.ToString(CultureInfo.InvariantCulture);
				element.Attributes.Append(attrib);

                attrib = doc.CreateAttribute("attach_taskid");
                attrib.Value = extraTaskId.ToString(CultureInfo.InvariantCulture);
                element.Attributes.Append(attrib);

                attrib = doc.CreateAttribute("attach_taskcreated");
                // bool.ToString writes "True" or "False".
                attrib.Value = extraDataTaskCreated.ToString();
                element.Attributes.Append(attrib);

                // group_taskid is only written when groups were assigned.
                if (groupManipulationTaskId != null)
				{
					attrib = doc.CreateAttribute("group_taskid");
					attrib.Value = groupManipulationTaskId.ToString();
					element.Attributes.Append(attrib);
				}
				element.Attributes.Append(attrib);
				element.AppendChild(doc.CreateTextNode("\r\n"));

				// the inner xml is too large for reporting
				element.InnerXml = "";

				details.result.AppendChild(element);
				// Appended to the shared result node, which later tasks query by element name and
				// file attribute.
				details.result.AppendChild(doc.CreateTextNode("\r\n")); // gives the xml file a little spacing
			}
			catch (TaskCancelled)
			{
				// Cancellation is passed on unchanged and skips set_error_result.
				throw;
			}
			catch (Exception e)
			{
				// Any other failure is recorded in the task result and then rethrown to the
				// controller.
				set_error_result(e);
				throw;
			}
            finally
            {
                // Clearing the config ensures a later run cannot see this run's settings if its
                // own parsing fails.
                _cfg = null;
                CodeAccessPermission.RevertAssert();
            }
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Uploads every "runtime_analysis_*.xml" in the package folder, one server task per file,
		/// waiting on each when the queue is disabled. The extended-length prefix "\\?\UNC\" is
		/// rewritten to "\\" first, e.g. "\\?\UNC\server\share\dir" becomes "\\server\share\dir".
		/// </summary>
		void load_runtime_analysis(string guidstring, string directory, bool queue_enabled)
		{
			string[] run_time_analysis_files = Directory.GetFiles(directory.Replace("\\\\?\\UNC\\", "\\\\"), "runtime_analysis_*.xml");

			if (run_time_analysis_files.Length > 0)
				set_status_line_one("Loading the runtime data to the server");
			foreach (var file_name in run_time_analysis_files)
			{
				// A fresh proxy is opened for each file, with the timeout set to -1 before the
				// upload.
				ASMFileAnalysis svc_file_analysis = task_controller.gui.ServerProxy.OpenService<ASMFileAnalysis>();
				svc_file_analysis.Timeout = -1;

				using (MemoryStream stream = new MemoryStream())
				{
					using (var sr = File.Open(file_name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						var srdr = new StreamReader(sr);
						string xml_text = srdr.ReadToEnd();
						srdr.Close();
						sr.Close();
						// The text is re-encoded as UTF-16 (Encoding.Unicode) before compression,
						// whatever encoding the file had on disk.
						var xmlastextarray = System.Text.Encoding.Unicode.GetBytes(xml_text);
						var gzipStream = new GZipStream(stream, CompressionMode.Compress);
						gzipStream.Write(xmlastextarray, 0, xmlastextarray.Length);
						// Closing the GZipStream writes the final compressed block, and ToArray on
						// the MemoryStream still works after this close has also closed it.
						gzipStream.Close();
					}
					GC.Collect();
					byte[] bytes = stream.ToArray();
					string pe_analysis_error = get_pe_analysis_error();
					var task_id = svc_file_analysis.LoadRunTimeAnalysis(task_controller.gui.SessionId, guidstring, bytes);
					if (!queue_enabled)
					{
						wait_for_server_task(task_id, this);
					}
				}
			}
		}

		/// <summary>
		/// Inspects every "*.xml" in the package folder, runtime analysis files included, and
		/// uploads those whose root element is SecurityDiffOutput, named by file name without
		/// extension.
		/// </summary>
		void load_security_diff(string guidstring, string directory, bool queue_enabled)
		{
			foreach (var file_name in Directory.GetFiles(directory.Replace("\\\\?\\UNC\\", "\\\\"), "*.xml"))
			{
				bool securityexists = false;

				try
				{
					// The resolver is cleared so that only the file itself is read. Read moves to
					// the first node, and ReadStartElement skips a leading declaration before
					// requiring SecurityDiffOutput.
					using (var reader = new XmlTextReader(file_name))
					{
						reader.XmlResolver = null;
						reader.Read();
						reader.ReadStartElement("SecurityDiffOutput");
						securityexists = true;
					}
				}
				catch
				{
				}
				if (securityexists)
				{
					set_status_line_one("Loading the security data to the server");
					details.logger.LogStream.WriteLine("Loading the security data to the server");
					details.logger.LogStream.WriteLine(file_name);
					details.logger.LogStream.WriteLine();
					
					ASMFileAnalysis svc_file_analysis = task_controller.gui.ServerProxy.OpenService<ASMFileAnalysis>();
					svc_file_analysis.Timeout = -1;
					using (MemoryStream stream = new MemoryStream())
					{
						using (var sr = File.Open(file_name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						{
							var srdr = new StreamReader(sr);
							string xml_text = srdr.ReadToEnd();
							srdr.Close();
							sr.Close();
							var xmlastextarray = System.Text.Encoding.Unicode.GetBytes(xml_text);
							// Same UTF-16 plus gzip packing as the runtime analysis upload.
							var gzipStream = new GZipStream(stream, CompressionMode.Compress);
							gzipStream.Write(xmlastextarray, 0, xmlastextarray.Length);
							gzipStream.Close();
						}
						GC.Collect();
						byte[] bytes = stream.ToArray();
						int task_id = svc_file_analysis.LoadSecurityData(task_controller.gui.SessionId, guidstring, Path.GetFileNameWithoutExtension(file_name), bytes);
						if (!queue_enabled)
						{
							wait_for_server_task(task_id, this);
						}
					}
				}
			}
		}

		/// <summary>
		/// True when the result XML already holds a VMExecutionTask element whose file attribute
		/// equals this file_key.
		/// </summary>
		private bool VMExecutionTaskHasRun()
		{
			return details.result.SelectSingleNode(String.Format("VMExecutionTask[@file=\"{0}\"]", details.file_key)) != null;
		}

		/// <summary>
		/// Same check for an ASMFileSystemToMSITask element for this file_key.
		/// </summary>
		private bool ASMFileSystemToMSITaskHasRun()
		{
			return (details.result.SelectSingleNode(String.Format("ASMFileSystemToMSITask[@file=\"{0}\"]", details.file_key)) != null);
		}
		
		/// <summary>
		/// Returns the text of the first fault element under any element named after
		/// MsiDetailExtractorTask, or null. An instance is created only to read its name, so the
		/// lookup follows that class's name.
		/// </summary>
		private string get_pe_analysis_error()
		{
			string error = null;
			try
			{
				XmlElement ele = (XmlElement)details.result.SelectSingleNode("//" + new MsiDetailExtractorTask(task_controller).name + "/fault");
				if (ele != null)
					error = ele.InnerText;
			}
			catch
			{
				// failure to retrieve message just means that the error must have been caused by something else
			}
			return error;
		}

		/// <summary>
		/// Polls one server task until it completes, fails or is cancelled, and returns its last
		/// ProcessingTask. COMPLETED stores the task's Data in task.details.data; CANCELLED and
		/// FAILED are logged and thrown as ApplicationException. Any other status keeps the loop
		/// going and updates both status lines.
		/// </summary>
		public static ASMServices.ProcessingTask wait_for_server_task(int id, TaskBase task)
		{
			ASMProcessingTask svc_task = task.task_controller.gui.ServerProxy.OpenService<ASMProcessingTask>();

			ASMServices.ProcessingTask[] tasks = null;

			// start at a 1 second pause, then up the poll time until it is constant at 5 seconds
			TimeSpan timeSpan = new TimeSpan(0, 0, 1);

			var startTime = DateTime.Now;

			// Counts connection-closed and timeout errors over the whole wait and is never reset,
			// so the eleventh such error across all polls stops waiting.
			int comms_fail_count = 0;

			bool working = true;

			while (working)
			{
				try
				{
					// Local cancellation is forwarded to the server before TaskCancelled is
					// thrown, so the server task does not keep running.
					if (task.cancelled)
					{
						svc_task.Cancel(task.task_controller.gui.SessionId, new int[] { id });
						throw new TaskCancelled();
					}

					//increment the timespan if it is still at 1 second and 30 seconds have passed
					if ((timeSpan.TotalSeconds == 1) &&(DateTime.Now - startTime > (new TimeSpan(0, 0, 30))))
					{
						timeSpan = new TimeSpan(0, 0, 5);
					}
					Thread.Sleep(timeSpan);

					tasks = svc_task.Read(task.task_controller.gui.SessionId, new int[] { id });
					// Only a single id is requested, so element 0 is the task being waited for.
					switch (tasks[0].Status)
					{
						case ASMServices.StatusEnum.CANCELLED:
							task.details.logger.LogStream.WriteLine("!! The load task on the server was cancelled: " + tasks[0].Result);
							task.details.logger.LogStream.WriteLine();
							throw new ApplicationException("The load task on the server was cancelled, possibly by another user.");

						case ASMServices.StatusEnum.COMPLETED:
							task.details.logger.LogStream.WriteLine("The load task on the server completed successfully: " + tasks[0].Result);
							task.details.logger.LogStream.WriteLine();
                            task.details.data = tasks[0].Data;
							working = false;
							break;

						case ASMServices.StatusEnum.FAILED:
							task.details.logger.LogStream.WriteLine("!! The load task on the server failed due to error: " + tasks[0].Result);
							task.details.logger.LogStream.WriteLine();
							throw new ApplicationException("The load task on the server failed");
					}
					// This also runs on the COMPLETED pass, so the status lines show the final
					// action before the loop ends.
					task.details.logger.StatusLineOne = "Server Task: " + tasks[0].CurrentAction;
					task.details.logger.StatusLineTwo = tasks[0].CurrentActionDetail;
				}
				catch (WebException e)
				{
					if (e.Status == WebExceptionStatus.ConnectionClosed || e.Status == WebExceptionStatus.Timeout)
					{
						if (++comms_fail_count > 10)
						{
							throw new Exception(string.Format("Failed to retrieve the status of the server task due to error: {0}. It may still be running on the server.", e.Status));
						}

						// After a transient comms error the proxy is reopened and the loop
						// retries; any other WebException is rethrown at once.
						svc_task = task.task_controller.gui.ServerProxy.OpenService<ASMProcessingTask>();
					}
					else
					{
						throw;
					}
				}
			}
			return tasks[0];
		}

		/// <summary>
		/// Compares the package with the schema and prunes schema in place. Every table that is
		/// absent, fails to open or has a mismatched column is removed, so load_msi_data skips it.
		/// The returned text lists mandatory tables or columns that are missing, and type
		/// mismatches only when at least one mandatory problem exists; an empty string lets the
		/// import go on.
		/// </summary>
		private string get_schema_errors(DataSet valid_schema, Database db)
		{
			List<DataTable> extraTables = new List<DataTable>();
			Dictionary<string, StringCollection> missingMandatoryColumns = new Dictionary<string, StringCollection>();
			Dictionary<string, StringCollection> mismatchedColumnTypes = new Dictionary<string, StringCollection>();

			Dictionary<string, string> existingTables = new Dictionary<string, string>();

			// _Tables lists every table stored in the package, which is the set checked against
			// below.
			using (View viewTables = db.OpenView("SELECT `Name` FROM `_Tables`"))
			{
				viewTables.Execute();
				Record recTables = viewTables.Fetch();

				while (recTables != null)
				{
					existingTables.Add(recTables.GetString(0), null);

					recTables.Dispose();
					recTables = viewTables.Fetch();
				}
			}


			foreach (DataTable dt in valid_schema.Tables)
			{
				bool missingTable = !existingTables.ContainsKey(dt.TableName);
				if (missingTable)
				{
					// An empty collection for a table means "the whole table is missing" in the
					// report built at the end.
					if (Convert.ToBoolean(dt.ExtendedProperties["Mandatory"]) && !missingMandatoryColumns.ContainsKey(dt.TableName))
						missingMandatoryColumns.Add(dt.TableName, new StringCollection());
					extraTables.Add(dt);
					continue;
				}

				try
				{
					using (View view = db.OpenView(string.Format("SELECT * FROM `{0}`", dt.TableName)))
					{
						using (Record recNames = view.GetColumnInfo(View.ColumnInfoEnum.Names))
						{
							using (Record recTypes = view.GetColumnInfo(View.ColumnInfoEnum.Types))
							{
								uint fieldCount = recNames.FieldCount;

								uint recordIndex = 0;

								// Columns are matched by position, not by name: schema column n is
								// compared with package column n, so a reordered package column
								// counts as missing even if it exists elsewhere.
								foreach (DataColumn dc in dt.Columns)
								{
									// Schema columns beyond the package's field count only count
									// against the table when they are marked Mandatory; optional
									// trailing columns are allowed.
									if (++recordIndex > fieldCount)
									{
										if (Convert.ToBoolean(dc.ExtendedProperties["Mandatory"]))
										{
											if (!missingMandatoryColumns.ContainsKey(dt.TableName))
												missingMandatoryColumns.Add(dt.TableName, new StringCollection());
											missingMandatoryColumns[dt.TableName].Add(dc.ColumnName);

											missingTable = true;
										}
									}
									else if (dc.ColumnName != recNames.GetString(recordIndex - 1))
									{
										if (!missingMandatoryColumns.ContainsKey(dt.TableName))
											missingMandatoryColumns.Add(dt.TableName, new StringCollection());
										missingMandatoryColumns[dt.TableName].Add(dc.ColumnName);

										missingTable = true;
									}
									else
									{
										bool mismatchedColumnType;

										// Package type codes are compared by first letter only:
										// strings accept "s" or "l", Int32 accepts "i", byte[]
										// accepts "v", and any other schema type always counts as
										// a mismatch.
										if (dc.DataType == typeof(string))
										{
											mismatchedColumnType = !recTypes.GetString(recordIndex - 1).StartsWith("s", StringComparison.InvariantCultureIgnoreCase) &&
												!recTypes.GetString(recordIndex - 1).StartsWith("l", StringComparison.InvariantCultureIgnoreCase);
										}
										else if (dc.DataType == typeof(Int32))
											mismatchedColumnType = !recTypes.GetString(recordIndex - 1).StartsWith("i", StringComparison.InvariantCultureIgnoreCase);
										else if (dc.DataType == typeof(byte[]))
											mismatchedColumnType = !recTypes.GetString(recordIndex - 1).StartsWith("v", StringComparison.InvariantCultureIgnoreCase);
										else
											mismatchedColumnType = true;

										if (mismatchedColumnType)
										{
											details.logger.LogStream.WriteLine("The type of MSI table column {0}.{1} differs from expected", dt.TableName, dc.ColumnName);
											if (!mismatchedColumnTypes.ContainsKey(dt.TableName))
												mismatchedColumnTypes.Add(dt.TableName, new StringCollection());
											mismatchedColumnTypes[dt.TableName].Add(dc.ColumnName);

											missingTable = true;
										}
									}
								}
							}
						}
					}
				}
				catch (Exception)
				{
					// A table that cannot be opened or described is dropped from the load instead
					// of failing the import here.
					missingTable = true;
				}

				if (missingTable)
				{
					// A Mandatory table dropped only for a type mismatch gets an empty collection
					// here and is reported as "mandatory but is missing".
					if (Convert.ToBoolean(dt.ExtendedProperties["Mandatory"]) && !missingMandatoryColumns.ContainsKey(dt.TableName))
						missingMandatoryColumns.Add(dt.TableName, new StringCollection());
					extraTables.Add(dt);
				}
			}

			// Removal waits until after the loop because the Tables collection cannot change while
			// it is being enumerated.
			foreach (DataTable dt in extraTables)
			{
				valid_schema.Tables.Remove(dt);
			}

			{
				string result = "";
				// Type mismatches are only listed inside this branch, so if they are the sole
				// problem the result is empty and the affected tables are just left out of the
				// load.
				if (missingMandatoryColumns.Count > 0)
				{
					foreach (KeyValuePair<string, StringCollection> kvp in missingMandatoryColumns)
					{
						if (kvp.Value.Count == 0)
						{
							result += string.Format("The {0} table is mandatory but is missing\r\n", kvp.Key);
						}
						else
						{
							foreach (string column in kvp.Value)
							{
								result += string.Format("The column {0} in table {1} is mandatory but is missing\r\n", column, kvp.Key);
							}
						}
					}

					foreach (KeyValuePair<string, StringCollection> kvp in mismatchedColumnTypes)
					{
						foreach (string column in kvp.Value)
						{
							result += string.Format("The column {0} in table {1} is not of the expected type.\r\n", column, kvp.Key);
						}
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Loads the data into the supplied dataset, using those tables that are situated within the database as those to acquire data for - it does not use the dataset as the schema
		/// </summary>
		/// <param name="known_msi_data"></param>
		/// <param name="unknown_msi_data"></param>
		/// <param name="db"></param>
		/// <param name="file_hashes"></param>
		private void load_msi_data(DataSet known_msi_data, DataSet unknown_msi_data, Database db, Dictionary<string, string> file_hashes)
		{
			// Holds only the tables still in known_msi_data after pruning, so tables dropped by
			// get_schema_errors are later loaded as unknown tables.
			StringDictionary known_table_names = new StringDictionary();

            // Load the MSI tables with a known schema
            foreach (DataTable dt in known_msi_data.Tables)
            {
                using (View view = db.OpenView("SELECT * FROM `" + dt.TableName + "`"))
                {
                    view.Execute();
                    Record rec = view.Fetch();

                    // inner loop to go through each row in the table
                    while (rec != null)
                    {
                        using (rec)
                        {
                            DataRow row = dt.NewRow();
                            // The row gets at most as many values as the schema has columns; extra
                            // package fields are ignored.
                            row.ItemArray = new object[Math.Min(rec.FieldCount, dt.Columns.Count)];

                            // loops through each column in the datatable in reverse
                            for (uint i = rec.FieldCount; i > 0; i--)
                            {
                                if (dt.Columns.Count >= i)
                                {
                                    DataColumn col = dt.Columns[(int)i - 1];

                                    // Special handling for the File.file_hash: it is looked up in the file hash mapping which already contains
                                    // this data
                                    if (dt.TableName == "File" && col.ColumnName == "File")
                                    {
                                        foreach (DataColumn dc in dt.Columns)
                                        {
                                            if (dc.ColumnName == "file_hash")
                                            {
                                                string file_hash;
                                                if (!file_hashes.TryGetValue(rec.GetString(i - 1), out file_hash))
                                                    break;

                                                row[dc.Ordinal] = file_hash;
                                                break;
                                            }
                                        }
                                    }

                                    // validate the exactness of the data as it goes through.
                                    if (Convert.ToBoolean(col.ExtendedProperties["Included"]))
                                    {
                                        // The length of arguments here are plain restricted by the msi import project
                                        if (col.DataType == typeof(string))
                                        {
													string str = rec.GetString(i - 1) ?? String.Empty;
													// A MaxLength of -1 means unlimited; any longer
													// value aborts the whole import instead of being
													// truncated.
													if (col.MaxLength != -1 && str.Length > col.MaxLength)
													{
														throw new ApplicationException(string.Format("Data in the {0} column of a row in the {1} table is too long. Maximum length is {2}", col.ColumnName, dt.TableName, col.MaxLength));
													}
                                            row[(int)i - 1] = str;
                                        }
                                        else if (col.DataType == typeof(Int32))
										{
                                                int? n = rec.GetInteger(i - 1);
                                            // A null integer is stored as Int32.MinValue, which
                                            // stands for "no value" in the uploaded data.
                                            row[(int)i - 1] = n ?? Int32.MinValue;
                                        }
                                        else if (col.DataType == typeof(byte[]))
                                        {
                                            byte[] b = rec.ReadStream(i - 1);
														if (col.MaxLength != -1 && b.Length > col.MaxLength)
														{
															throw new ApplicationException(string.Format("Data in the {0} column of a row in the {1} table is too long. Maximum length is {2}", col.ColumnName, dt.TableName, col.MaxLength));
														}
                                            row[(int)i - 1] = b;
                                        }
                                    }
                                }
                            }

                            dt.Rows.Add(row);
                        }
                        rec = view.Fetch();
                    }
                    // Test the tables and stop the import if there are no rows selected
                    if (Convert.ToBoolean(dt.ExtendedProperties["Mandatory"]) && dt.Rows.Count == 0)
                        throw new ApplicationException(string.Format("The table {0} must have one or more rows", dt.TableName));
                }

                // register the name of every built in table, even if nothing is registered in it.
                known_table_names[dt.TableName] = null;
            }

            // Find the tables that are unknown
            {
                using (View view = db.OpenView("SELECT `Name` FROM `_Tables`"))
                {
                    view.Execute();
                    Record rec = view.Fetch();
                    while (rec != null)
                    {
                        using (rec)
                        {
                            string table_name = rec.GetString(0);
                            // Every package table not loaded above, including tables pruned as
                            // mismatched, goes to load_unknown_table, which fills
                            // unknown_msi_data.
                            if (!known_table_names.ContainsKey(table_name))
                                load_unknown_table(db, table_name, unknown_msi_data);
                        }
                        rec = view.Fetch();
                    }
                }
            }

            // load the summary information stream
            {
                // Summary property ids 1 to 19 become columns named by their number, skipping 10
                // and 17, which leaves 17 columns. The lists choose Int32 for 1, 14, 15, 16 and
                // 19, DateTime for 11, 12 and 13, and string for the rest.
                int[] integer_fields = new int[] { 1, 14, 15, 16, 19 };
                List<int> integer_list = new List<int>(integer_fields);
                int[] datetime_fields = new int[] { 11, 12, 13 };
                List<int> datetime_list = new List<int>(datetime_fields);

                using (SummaryInfo summ = db.GetSummaryInfo(0))
                {
                    // create the datatable headers
                    DataTable dtSumm = new DataTable("\u0005SummaryInformationStream");
                    for (int i = 1; i < 20; i++)
                    {
                        switch (i)
                        {    // these fields are intentionally left out of the summaryinformationstream
                            case 10:
                            case 17:
                                continue;
                        }

                        if (integer_list.Contains(i))
                        {
                            DataColumn dc = new DataColumn(i.ToString(CultureInfo.InvariantCulture), typeof(Int32));
                            dtSumm.Columns.Add(dc);
                        }
                        else if (datetime_list.Contains(i))
                        {
                            DataColumn dc = new DataColumn(i.ToString(CultureInfo.InvariantCulture), typeof(DateTime));
                            dtSumm.Columns.Add(dc);
                        }
                        else
                        {
                            DataColumn dc = new DataColumn(i.ToString(CultureInfo.InvariantCulture), typeof(string));
                            dtSumm.Columns.Add(dc);
                        }
                    }

                    // The summary table travels with the known tables and is uploaded in the same
                    // compressed DataSet.
                    known_msi_data.Tables.Add(dtSumm);

                    // populate the row
                    DataRow row = dtSumm.NewRow();
                    // 17 matches the number of columns created above.
                    row.ItemArray = new object[17];

                    // j counts only the kept ids, so it falls behind i after each skipped id: i =
                    // 11 gives j = 9, and i = 19 gives j = 16, the last of 17 slots.
                    for (int i = 1, j = 0; i < 20; i++)
                    {
                        switch (i)
                        {    // these fields are intentionally left out of the summaryinformationstream
                            case 10:
                            case 17:
                                continue;
                        }

                        if (integer_list.Contains(i))
                        {
                            int? value = summ.GetInteger((SummaryInfo.PropertyID)i);
                            // As with table data, a missing integer property becomes
                            // Int32.MinValue.
                            if (value == null)
                                value = Int32.MinValue;
                            row[j] = value;
                        }
                        else if (datetime_list.Contains(i))
                        {
                            DateTime? value = null;
                            try
                            {
                                value = summ.GetDateTime((SummaryInfo.PropertyID)i);
                            }
                            catch { }
                            
                            // A missing or unreadable date becomes DateTime.MaxValue, because any
                            // exception from GetDateTime is swallowed.
                            row[j] = value ?? DateTime.MaxValue;
                        }
                        else
                        {
                            string value = summ.GetString((SummaryInfo.PropertyID)i) ?? String.Empty;

                            // some tools leave a placeholder subject, so use the file name instead
                            if (i == 3 && value.StartsWith("Unknown application on "))
                            {
                                value = Path.GetFileName(details.file_key);

                                if (known_msi_data.Tables.Contains("Property"))
                                {
                                    DataRow pn_row = known_msi_data.Tables["Property"].Rows.Find("ProductName");
                                    if (pn_row != null)
                                        pn_row[1] = value;
                                }
                            }
                            row[j] = value;
                        }
                        j++;
                    }
                    dtSumm.Rows.Add(row);
                }
            }
        }

		/// <summary>
		/// Builds the two empty tables that describe unknown tables: one row per column definition,
		/// and one row per cell value as a string. The (table_name, index) key makes a duplicate
		/// column index within one table throw ConstraintException.
		/// </summary>
		private void init_unknown_msi_data_dataset(DataSet unknown_msi_data)
		{
			DataTable cnames_table = new DataTable("msi_any_column");
			cnames_table.Columns.Add("table_name", typeof(string));
			cnames_table.Columns.Add("name", typeof(string));
			cnames_table.Columns.Add("index", typeof(Int32));
			cnames_table.Columns.Add("type", typeof(string));
			cnames_table.Columns.Add("size", typeof(Int32));
			cnames_table.Columns.Add("nullable", typeof(bool));
			cnames_table.Columns.Add("localizable", typeof(bool));
			cnames_table.Columns.Add("temporary", typeof(bool));
			cnames_table.PrimaryKey = new DataColumn[] { cnames_table.Columns["table_name"], cnames_table.Columns["index"] };
			unknown_msi_data.Tables.Add(cnames_table);

			var values_table = new DataTable("msi_any_table_column_value");
			values_table.Columns.Add("table_name", typeof(string));
			values_table.Columns.Add("row_index", typeof(UInt64));
			values_table.Columns.Add("column_index", typeof(Int32));
			values_table.Columns.Add("stringized_value", typeof(string));
			unknown_msi_data.Tables.Add(values_table);
		}


		/// <summary>
		/// Parsed form of one package column definition, filled by get_column_info.
		/// </summary>
		private struct ColumnInfo
		{
			public string type;
			public Int32 size;
			public bool nullable;
			public bool localizable;
			public bool temporary;
		}

		/// <summary>
		/// Parses a package column type string: the first letter gives type and flags, uppercase
		/// means nullable, and the rest is the size. "S72" gives a nullable string of size 72, "i2"
		/// a non-nullable integer of size 2. Letters h, k, m, n and unknown letters leave type
		/// null. An empty string or a non-numeric size becomes an ApplicationException that names
		/// the input.
		/// </summary>
		private ColumnInfo get_column_info(string column_type)
		{
			try
			{
				ColumnInfo ret = new ColumnInfo();
				byte[] chars = Encoding.ASCII.GetBytes(column_type.Substring(0, 1));
				// Codes 97 to 122 are ASCII 'a' to 'z', so any first character outside lowercase
				// letters counts as nullable.
				ret.nullable = ((chars[0] < 97) || (chars[0] > 122));
				switch (column_type.Substring(0, 1).ToLower()[0])
				{
					case 's':
						ret.type = "string";
						break;
					case 'l':
						ret.type = "string";
						ret.localizable = true;
						break;
					case 'i':
						ret.type = "integer";
						break;
					case 'v':
						ret.type = "binary";
						break;
					case 'g':
						ret.type = "string";
						ret.temporary = true;
						break;
					case 'j':
						ret.type = "integer";
						ret.temporary = true;
						break;
					case 'o':
						ret.type = "binary";
						ret.temporary = true;
						break;
					case 'h':
						break;
					case 'k':
						break;
					case 'm':
						break;
					case 'n':
						break;
				}
				ret.size = Int32.Parse(column_type.Substring(1).Trim());
				return ret;
			}
			catch (Exception)
			{
				throw new ApplicationException("Unknown msi column definition string: " + column_type);
			}
		}

		/// <summary>
		/// Returns the target attribute of the first msi_file_extractor_result_file element
		/// anywhere in the result, or an empty string when there is none, since GetAttribute
		/// returns empty for a missing attribute.
		/// </summary>
		private string get_msi_file_extractor_result_file()
		{

			string result = "";
			try
			{
				var node = (XmlElement)details.result.SelectSingleNode("//msi_file_extractor_result_file");

				if (node != null)
					result = node.GetAttribute("target");
			}
			catch (Exception)
			{
				// Dont worry if the xml file is missing, we dont have to have file hashes
			}
			return result;
		}

		/// <summary>
		/// Maps each msi_key to its hash from the file extractor's output and then deletes that
		/// file. Entries missing either attribute are skipped, and a missing or unreadable file
		/// yields an empty map. A duplicate msi_key makes Add throw; the catch keeps the entries
		/// read before it, and the file is not deleted.
		/// </summary>
		private Dictionary<string, string> get_file_hashes()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();

			string file_name = get_msi_file_extractor_result_file();

			if (String.IsNullOrEmpty(file_name))
				return result;

			try
			{
				using (var fs = new FileStream(file_name.Replace("\\\\?\\UNC\\", "\\\\"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					XmlDocument doc = new XmlDocument();
					doc.XmlResolver = null;
					doc.Load(fs);

					XmlNodeList nodes = doc.SelectNodes("/BriveTor/FileLocations/Directory/File");

					foreach (XmlNode node in nodes)
					{
						XmlNode dataKeyNode = node.Attributes.GetNamedItem("msi_key");

						if (dataKeyNode == null)
							continue;

						string dataKey = dataKeyNode.Value;

						XmlNode hashNode = node.Attributes.GetNamedItem("hash");

						if (hashNode == null)
							continue;

						string hash = hashNode.Value;
						result.Add(dataKey, hash);
					}
				}
				System.IO.File.Delete(file_name.Replace("\\\\?\\UNC\\", "\\\\"));
			}
			catch (Exception)
			{
				// Dont worry if the xml file is missing, we dont have to have file hashes
			}

			return result;
		}

		/// <summary>
		/// When a "WindowsFolder\Installer" folder beside the package holds exactly one msi, the
		/// package is renamed with a "_snapped" suffix, the cached msi is copied next to it with a
		/// "_cached" suffix, and the renamed path is returned. For "C:\cap\app.msi" that gives
		/// "C:\cap\app_snapped.msi" and "C:\cap\app_cached.msi". With zero or several cached files,
		/// or on any exception, the input path is returned.
		/// </summary>
		public static string RetrieveBestMsi(string root_msi, ref bool file_from_cache)
		{
			string result = root_msi;
			try
			{
				string cab_location = Path.GetDirectoryName(root_msi.Replace("\\\\?\\UNC\\", "\\\\"));
				string installer_cache_folder = Path.Combine(cab_location.Replace("\\\\?\\UNC\\", "\\\\"), "WindowsFolder\\Installer");
				if (Directory.Exists(installer_cache_folder.Replace("\\\\?\\UNC\\", "\\\\")))
				{
					string[] msiFiles = Directory.GetFiles(installer_cache_folder, "*.msi");
					if (msiFiles.Length == 1)
					{
						// Rename the original file with a _snapped suffix and copy the cached msi next to it with a _cached suffix.
						string original_file_name = System.IO.Path.GetFileNameWithoutExtension(root_msi);
						string snapped_msi = System.IO.Path.Combine(cab_location, original_file_name + "_snapped" + Path.GetExtension(root_msi));
						string cached_msi = System.IO.Path.Combine(cab_location, original_file_name + "_cached" + Path.GetExtension(root_msi));
						System.IO.File.Move(root_msi.Replace("\\\\?\\UNC\\", "\\\\"), snapped_msi);
						System.IO.File.Copy(msiFiles[0], cached_msi);
						result = snapped_msi;
						file_from_cache = false;
					}
				}
			}
			catch 
			{
				// Never fail if something is not right in this function; at worst we are going to treat a snapshotted install
				// as a msi installation (which it looks a bit like).
			}
			
			return result;
		}

        /// <summary>
        /// Applies each configured transform for the input file to db, in list order, and extends
        /// the label: "C:\a\app.msi" with two transforms becomes "C:\a\app.msi &lt;- a.mst &lt;-
        /// b.mst". Without a configured list the label comes back unchanged. The first failing
        /// transform aborts with its path in the message.
        /// </summary>
        private string ApplyTransforms(BriveTor.MSI.Database db, IDictionary<string, List<string>> file_transforms, TaskManager.TaskParams inDetails, string file_plus_transforms)
        {
            List<string> transforms;
            if (file_transforms.TryGetValue(inDetails.input_file, out transforms))
            {
                set_status_line_one(inDetails, "Applying transforms");
                foreach (string transform_path in transforms)
                {
                    try
                    {
                        string log_string = "Applying transform: " + transform_path;
                        inDetails.logger.LogStream.WriteLine(log_string);

                        // The flags name transform conflicts that are tolerated instead of
                        // reported as errors: rows or tables that already exist or are missing,
                        // and a code page change.
                        db.ApplyTransform(transform_path,
                            Database.TransformErrorsEnum.AddExistingRow |
                            Database.TransformErrorsEnum.DelMissingRow |
                            Database.TransformErrorsEnum.AddExistingTable |
                            Database.TransformErrorsEnum.DelMissingTable |
                            Database.TransformErrorsEnum.UpdateMissingRow |
                            Database.TransformErrorsEnum.ChangeCodePage);
                        file_plus_transforms = file_plus_transforms + " <- " + System.IO.Path.GetFileName(transform_path);
                    }
                    catch (Exception e)
                    {
                        throw new ApplicationException(string.Format("Failed to apply the transform file: {0} due to error\r\n{1}", transform_path, e.Message));
                    }
                }
            }
            return file_plus_transforms;
        }

		/// <summary>
		/// Static so code holding only a TaskParams can set the status; it writes the same field as
		/// the instance helper.
		/// </summary>
		public static void set_status_line_one(TaskManager.TaskParams details, string text)
		{
			details.logger.StatusLineOne = text;
		}

		public static void set_status_line_two(TaskManager.TaskParams details, string text)
		{
			details.logger.StatusLineTwo = text;
		}

		#endregion

		#region Classes required for the configuration and use of the task: Config, SubsequentTaskHelper

		/// <summary>
		/// Configuration for the ASMMsiLoaderTask from xml.
		/// </summary>
		public class Config
		{
			/// <summary>
			/// All per-file maps are keyed by the FileSpecificConfig msi attribute and ignore case.
			/// Each entry adds to MSITransforms, MSIAttributes, ApplicationGroups and
			/// ApplicationGUIDs, while InstallationIds only gets entries that had installationid,
			/// and a repeated msi value makes Add throw.
			/// </summary>
			public Dictionary<string, List<string>> MSITransforms = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
			public Dictionary<string, List<string>> ApplicationGroups = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
			public Dictionary<string, string> ApplicationGUIDs = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
			public Dictionary<string, long> InstallationIds = new Dictionary<string, long>(StringComparer.InvariantCultureIgnoreCase);
			public Dictionary<string, List<AttributeValue>> MSIAttributes = new Dictionary<string, List<AttributeValue>>(StringComparer.InvariantCultureIgnoreCase);
			/// <summary>
			/// Cub, validator and log stay empty strings unless an IceLoaderTask element supplies
			/// them.
			/// </summary>
			private string _cub = "";
			private string _validator = "";
			private string _log = "";
			
			public Config(XmlDocument xml)
			{
				XmlNode node = xml.SelectSingleNode("/ASMMsiLoaderTask");

				// settings specific to each file
				foreach (XmlNode ele in node.SelectNodes("FileSpecificConfig"))
				{
					string file = ele.Attributes["msi"].Value;
					// The msi and guididentifier attributes are required; a missing one throws
					// NullReferenceException and stops parsing.
					string guidIdentifier = ele.Attributes["guididentifier"].Value;
					
					if (ele.Attributes["installationid"] != null)
					{
						string installationid = ele.Attributes["installationid"].Value;
						InstallationIds.Add(file, long.Parse(installationid));
					}
					IsWebApp = ele.Attributes["WebApplication"] != null;

					List<string> transforms = new List<string>();

					// retrieve overrides from <Transform> elements
					foreach (XmlNode childNode in ele.SelectNodes("MSITransforms/Transform"))
					{
						transforms.Add(childNode.InnerText);
					}

					List<string> groups = new List<string>();
					foreach (XmlNode childNode in ele.SelectNodes("Groups/Group"))
					{
						string id = childNode.Attributes["id"].Value;
						string usegroup = childNode.Attributes["usegroup"].Value;
						// A group is used when usegroup is "1" or "true" in any case; its id stays
						// a string until GetApplicationGroups parses it.
						if (usegroup == "1" || usegroup.ToUpper() == "TRUE")
							groups.Add(id);
					}

					List<AttributeValue> result = new List<AttributeValue>();
					// Each child element under MSIAttributes becomes one attribute value: the
					// element name is the identifier, datatype is parsed into the enum ignoring
					// case, and each value attribute is converted only when non-empty.
					foreach (XmlElement ele1 in ele.SelectNodes("MSIAttributes/*"))
					{
						AttributeValue attrib = new AttributeValue();
						attrib.UniqueIdentifier = ele1.Name;
						attrib.DataType = (AttributeDataType)Enum.Parse(typeof(AttributeDataType), ele1.Attributes["datatype"].Value, true);
						if(ele1.Attributes["ModuelId"]!=null)
						{
						  attrib.ModuleDependant = true;
					     attrib.ModuleID = Convert.ToInt32(ele1.Attributes["ModuelId"].Value);
						}
						if (!string.IsNullOrEmpty(ele1.Attributes["DateValue"].Value))
						attrib.DateValue = DateTime.Parse(ele1.Attributes["DateValue"].Value,CultureInfo.InvariantCulture);
						if(!string.IsNullOrEmpty(ele1.Attributes["TextValue"].Value))
						attrib.TextValue = ele1.Attributes["TextValue"].Value;
						if(!string.IsNullOrEmpty(ele1.Attributes["RAGValue"].Value))
						attrib.RagValue = Convert.ToInt32(ele1.Attributes["RAGValue"].Value);
						if(!string.IsNullOrEmpty(ele1.Attributes["BoolValue"].Value))
							attrib.BoolValue = Convert.ToBoolean(ele1.Attributes["BoolValue"].Value);
						if(!string.IsNullOrEmpty(ele1.Attributes["FloatValue"].Value))
							attrib.FloatValue = Convert.ToDouble(ele1.Attributes["FloatValue"].Value);
						if(!string.IsNullOrEmpty(ele1.Attributes["PickValueId"].Value))
							attrib.PickValueId = Convert.ToInt32(ele1.Attributes["PickValueId"].Value);
						result.Add(attrib);
					}

					MSITransforms.Add(file, transforms);
					MSIAttributes.Add(file, result);
					ApplicationGroups.Add(file, groups);
					ApplicationGUIDs.Add(file, guidIdentifier);
				}

				node = xml.SelectSingleNode("/IceLoaderTask");
				if (node != null)
				{
					Cub = node.Attributes["cub"].Value;
					Log = node.Attributes["log"].Value;
					Validator = node.Attributes["validator"].Value;
				}
			}

			public string Cub
			{
				get { return _cub; }
				set { _cub = value; }
			}

			public string Validator
			{
				get { return _validator; }
				set { _validator = value; }
			}

			public string Log
			{
				get { return _log; }
				set { _log = value; }
			}

			/// <summary>
			/// Returns the group ids for the file as ints, or an empty list for an unknown file;
			/// int.Parse throws on a non-numeric id.
			/// </summary>
			public List<int> GetApplicationGroups(string file)
			{
				List<int> result = new List<int>();
				if (ApplicationGroups.ContainsKey(file))
				{
					List<string> collectionIds = ApplicationGroups[file];
					foreach (string id in collectionIds)
					{
						result.Add(int.Parse(id));
					}
				}
				return result;
			}

			/// <summary>
			/// Set from the WebApplication attribute as each FileSpecificConfig is read, so its
			/// value comes from the last entry processed.
			/// </summary>
			public bool IsWebApp { get; set; }
		}
		/// <summary>
		/// Provides details of the ASMMsiLoaderTask result from within subsequent tasks by looking at the details.result xml
		/// </summary>
		public static class SubsequentTaskHelper
		{
			/// <summary>
			/// Reads the application_id that perform wrote, returning null when the attribute is
			/// absent or empty; int.Parse throws FormatException when the value is not an integer.
			/// </summary>
			public static int? LoadedAppId(TaskParams details)
			{
				XmlNode node = details.result.SelectSingleNode("ASMMsiLoaderTask/@application_id");
				if (node != null && ! string.IsNullOrEmpty(node.Value))
					return int.Parse(node.Value);
				else
					return null;
			}

			/// <summary>
			/// True only when perform wrote output_file_is_temp="1", meaning details.output_file is
			/// the temporary copy that transforms were written into.
			/// </summary>
			public static bool OutputFileIsTemp(TaskParams details)
			{
				return details.result.SelectSingleNode("ASMMsiLoaderTask[@output_file_is_temp=\"1\"]") !=null;
			}
		}

		#endregion

		/// <summary>
		/// One file to attach to the loaded application: perform skips it with a warning unless
		/// SourcePath exists, and passes Identifier and Context unchanged to AttachExtraData.
		/// </summary>
		internal struct ExtraFile
		{
			public String Identifier;
			public String SourcePath;
			public String Context;
		}
    }
}
