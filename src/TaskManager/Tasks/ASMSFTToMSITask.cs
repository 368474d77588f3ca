/*
 * Converts an App-V .sft package into an intermediate MSI and collects the companion files that
 * sit beside it for later loading. perform reads the task configuration from config_params, calls
 * extract_msi_from_sft, sets output_file to "msi path : file_key" and records a result element
 * holding Success and one extra_file child for each companion. extract_msi_from_sft stores the
 * folder it chose in _cfg, so perform_post can delete that folder when the configured folder was
 * empty and a temp folder was used. SubsequentTaskHelper lets later tasks read the extra_file
 * entries back from details.result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Web;
using BriveTor.MSI;
using ASMMsiLoaderTask = TaskManager.Tasks.ASMMsiLoaderTask;

namespace TaskManager.Tasks
{
	class ASMSFTToMSITask : TaskBase
	{
		public ASMSFTToMSITask(TaskController task_controller) : base(task_controller)
		{}

		public override string name {
			get { return "ASMSFTToMSITask"; }
		}
		
		public override string purpose {
			get {
				return "Generates information for loading App-V projects";
			}
		}

		public override string description {
			get { return purpose; }
		}
		
		public override bool suits_file(string file)
		{ return string.Compare(Path.GetExtension(file), ".sft", true) == 0; }
	
		/// <summary>
		/// Expects a root element named after the task class, e.g. &lt;ASMSFTToMSITask
		/// SFTToMSIOutputFolder="..."/&gt;. When the attribute is empty, a temp folder is used and
		/// marked for removal; output_folder is filled in later by extract_msi_from_sft.
		/// </summary>
		internal class Config
		{
			public string SFTToMSIOutputFolder;
			public bool remove_output;
			public string output_folder;

			public Config(XmlDocument xml, string task_name) 
			{
				XmlElement config = (XmlElement)xml.SelectSingleNode("/" + task_name);
				this.SFTToMSIOutputFolder = config.GetAttribute("SFTToMSIOutputFolder");
				if (String.IsNullOrEmpty(this.SFTToMSIOutputFolder))
				{
					remove_output = true;
					this.SFTToMSIOutputFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lanronia_tmp\\SFTImport");
				}
			}
		}
		Config _cfg;

		public override void perform()
		{
			new System.Security.Permissions.SecurityPermission(System.Security.Permissions.PermissionState.Unrestricted).Assert();
			try
			{
				string input_file = this.details.input_file;

				this.details.logger.StatusLineOne = "Establishing the task configuration";
				XmlDocument xml_config = new XmlDocument();
				xml_config.LoadXml(this.config_params);
				// GetType().Name makes the expected root element match the class name.
				this._cfg = new Config(xml_config, this.GetType().Name);

				if (this.cancelled) throw new TaskCancelled();
				this.details.logger.Status = TaskStatus.RUNNING;

				// Input that is not .sft produces nothing, and output_file stays as it was.
				if (this.suits_file(input_file))
				{
					this.details.logger.LogStream.WriteLine("Determined that the input file is an AppV sft file. Extracting data from the sft.");
					this.details.logger.StatusLineOne = "Extracting data from SFT";

					List<string> extra_files;
					// The " : file_key" suffix is the one ASMSFTRenameTask strips off again.
					this.details.output_file = this.extract_msi_from_sft(input_file,out extra_files) + " : " + this.details.file_key;

					XmlDocument output_owner = this.details.result.OwnerDocument;
					XmlNode result_node = output_owner.CreateElement(this.name);
					XmlAttribute a = output_owner.CreateAttribute("file");
					a.Value = input_file;
					result_node.Attributes.SetNamedItem(a);

					// HasWarnings may have been set during extraction by a failed serialisation or
					// an unreadable .sprj.
					if (this.details.logger.HasWarnings)
					{
						a = output_owner.CreateAttribute("has_warnings");
						a.Value = "true";
						result_node.Attributes.Append(a);
					}


					result_node.AppendChild(output_owner.CreateTextNode("\r\n"));
					result_node.AppendChild(output_owner.CreateElement("Success"));

					foreach (string file in extra_files) 
					{ 
						XmlElement extra = output_owner.CreateElement("extra_file");
						extra.SetAttribute("path", file);
						extra.SetAttribute("context", "App-V:" + Path.GetExtension(file));
						result_node.AppendChild(extra);
					}

					this.details.result.AppendChild(result_node);
					this.details.result.AppendChild(output_owner.CreateTextNode("\r\n"));

				}
			}
			catch (TaskCancelled) { throw; }
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Deletes only the per-package subfolder created by extract_msi_from_sft, and only when
		/// the temp default was used.
		/// </summary>
		public override void perform_post()
		{
			// remove output if this was created in the temp directory...
			if (this._cfg != null && this._cfg.remove_output && !string.IsNullOrEmpty(this._cfg.output_folder))
				DeleteTree(this._cfg.output_folder);
		}

		/// <summary>
		/// Works depth-first: subfolders first, then files with read-only cleared, then the folder
		/// itself. Every failure is ignored, so the call may return with part of the tree still
		/// present.
		/// </summary>
		public static void DeleteTree(string folder)
		{
			// Note: This is dangerous code, so need to be extra careful
			try
			{
				DirectoryInfo di = new DirectoryInfo(folder);
				foreach (DirectoryInfo d in di.GetDirectories())
				{
					DeleteTree(d.FullName);
				}

				foreach (FileInfo fi in di.GetFiles())
				{
					try
					{
						fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
						fi.Delete();
					}
					catch
					{
						// Fail silently
					}
				}
				di.Attributes = di.Attributes & ~FileAttributes.ReadOnly;
				di.Delete();
			}
			catch
			{
				// Fail silently
			}
		}


		private string extract_msi_from_sft(string src_file, out List<string> extra_files)
		{
			// One base name serves as both the subfolder and the MSI name; with base "Foo" the MSI
			// goes to <folder>\Foo\Foo.msi.
			string output_file = Path.GetFileName(this.details.build_output_file_name2(""));
			this._cfg.output_folder = Path.Combine(_cfg.SFTToMSIOutputFolder, output_file);
			
			try { Directory.CreateDirectory(this._cfg.output_folder); }
			catch(Exception e) { throw new ApplicationException(string.Format("Failed to create directory {0} due to error: {1}", this._cfg.output_folder, e.Message)); }

			output_file = Path.Combine(this._cfg.output_folder, output_file +".msi");
			this.details.logger.LogStream.WriteLine(string.Format("Intermediate MSI location: {0}",output_file));
			
			extra_files = new List<string>();
			// Serialising the SFT object to .sft_xml is best effort: a failure is logged as a
			// warning and extraction still succeeds.
			using (SFTExtractor.SFT sft = new SFTExtractor.SFT(src_file))
			{
				sft.ExtractToMsi(output_file);

				try
				{
					System.Xml.Serialization.XmlSerializer xs_sft = new System.Xml.Serialization.XmlSerializer(sft.GetType());
					string sft_xml = Path.Combine(this._cfg.output_folder, Path.GetFileNameWithoutExtension(output_file)) + ".sft_xml";
					using (FileStream fs_sft_xml = File.Create(sft_xml))
					{
						xs_sft.Serialize(fs_sft_xml, sft);
						extra_files.Add(sft_xml);
					}
				}
				catch(Exception e)
				{ 
					this.details.logger.LogStream.WriteLine("!!Failed to serialize the sft xml due to error: " + e.ToString());
					this.details.logger.HasWarnings = true;
				}
			}

			/// .SPRJ and OSD files can be used to override basic properties
			foreach (string f in Directory.GetFiles(Path.GetDirectoryName(src_file), "*.sprj"))
			{
				try
				{
					XmlDocument xml_sprj = new XmlDocument();
					xml_sprj.Load(f);
					XmlElement package_file_node = (XmlElement)xml_sprj.SelectSingleNode("/SEQUENCERPROJECT/PACKAGEFILE");
					string pf = package_file_node.GetAttribute("Path");
					if (String.Compare(Path.GetFileName(pf), Path.GetFileName(src_file), true) == 0)
					{
						extra_files.Add(f);

						XmlNodeList osd_nodes = xml_sprj.SelectNodes("/SEQUENCERPROJECT/SHORTCUTS/SHORTCUT");
						foreach (XmlElement osd_node in osd_nodes)
						{
							string osd = Path.Combine(Path.GetDirectoryName(src_file), osd_node.GetAttribute("Path"));
							if (File.Exists(osd))
								extra_files.Add(osd);
						}
						break;
					}
				}
				catch (Exception e)
				{
					this.details.logger.LogStream.WriteLine(string.Format("Failed to parse sprj file {0} due to error: {1}", f, e.Message));
					this.details.logger.HasWarnings = true;
				}
			}

			return output_file;
		}

		internal class SubsequentTaskHelper
		{
			/// <summary>
			/// Get extra files that should be processed
			/// </summary>
			public static List<ASMMsiLoaderTask.ExtraFile> ExtraFiles(TaskParams details)
			{
				// Entries with an empty path are skipped, and the path serves as both identifier
				// and source.
				List<ASMMsiLoaderTask.ExtraFile> ef = new List<ASMMsiLoaderTask.ExtraFile>();
				foreach(XmlElement xn in details.result.SelectNodes("ASMSFTToMSITask/extra_file")) {
					string path = xn.GetAttribute("path");
					if(!string.IsNullOrEmpty(path)) {
						ASMMsiLoaderTask.ExtraFile eef = new ASMMsiLoaderTask.ExtraFile();
						eef.Identifier = path;
						eef.SourcePath = path;
						eef.Context = xn.GetAttribute("context");
						ef.Add(eef);
					}
				}
				return ef;
			}
		}
	}
}
