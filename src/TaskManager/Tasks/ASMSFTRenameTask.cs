/*
 * Renames an App-V sequencer package, meaning its .sft file and the .sprj project, manifest XML
 * and OSD shortcut files beside it, to a name built from the source MSI's ProductName. perform
 * reads the import manifest left by VMExecutionTask, takes SftRenameLevel and the captured output
 * path, finds the MSI, sanitises its product name, then calls RenameSprj and RenameManifest, which
 * share FixupOsd for XML edits. Each outcome is recorded as attributes on one result element under
 * details.result. Errors end as a "Failed" status with warnings instead of escaping, while
 * cancellation is rethrown. When the SFT moves, the manifest's Capture:OutputFile is updated and
 * saved so later tasks see the new path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Security;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using VMExecutionTask = TaskManager.Tasks.VMExecutionTask;

namespace TaskManager.Tasks
{
	class ASMSFTRenameTask : TaskBase
	{
		public ASMSFTRenameTask(ITaskController task_controller) : base(task_controller) {}
		public override string name
		{ get { return "ASMSFTRenameTask"; } }
		
		public override string purpose
		{
			get
			{
				return "Renames App-V sequencer output files based on ARP or shortcut details to provide a more meaningful name";
			}
		}

		public override string description
		{ get { return purpose; } }
		
		/// <summary>
		/// The comparison ignores case; perform also uses this check on the manifest's captured
		/// output file.
		/// </summary>
		public override bool suits_file(string file)
		{ return (String.Compare(Path.GetExtension(file), ".sft", true) == 0); }

		/// <summary>
		/// A bare file name is joined to dir with a backslash, and anything that already has a
		/// directory part, relative or absolute, is returned unchanged; e.g. ("C:\pkg", "App.sprj")
		/// gives "C:\pkg\App.sprj".
		/// </summary>
		string MakeAbsolutePath(string dir, string file)
		{
			if(Path.GetDirectoryName(file).Length == 0)
				return string.Format("{0}\\{1}", dir, file);
			else return file;
		}
		
		/// <summary>
		/// Level 2 and above rewrites the package NAME attribute; level 3 and above also swaps the
		/// file part of the CODEBASE HREF, so ".../Old.sft" becomes ".../NEW.sft".
		/// </summary>
		void FixupOsd(XmlDocument xml, string new_name, int level)
		{
			if(level > 1) {
				XmlNode package_name = xml.SelectSingleNode("SOFTPKG/PACKAGE/@NAME");
				if(package_name != null)
					package_name.Value = new_name;
			}
					
			if(level > 2) {
				XmlNode codebasehref = xml.SelectSingleNode("SOFTPKG/IMPLEMENTATION/CODEBASE/@HREF");
				if(codebasehref != null) {
					// An HREF with no slash, or whose only slash is its first character, is left
					// as it is.
					int last_slash = codebasehref.Value.LastIndexOf('/');
					if(last_slash > 0)
						codebasehref.Value = codebasehref.Value.Substring(0, last_slash+1) + new_name + ".sft";
				}
			}
		}
		
		/// <summary>
		/// Rename .SPRJ file
		/// </summary>
		string RenameSprj(string sprj_file, string new_name, int level)
		{
			// Returns the new SFT path only when level 3 or higher moves the file, and null
			// otherwise, which perform reads as "SFT not moved".
			string rv = null;
			
			if(level == 0) return rv;
			
			string dir = Path.GetDirectoryName(sprj_file);
			string new_sprj_file = MakeAbsolutePath(dir, new_name + ".sprj");
			details.logger.LogStream.WriteLine(string.Format("Renaming SPRJ file '{0}' to '{1}'", sprj_file, new_sprj_file));

			// Level 1 only copies the project under the new name, leaving its content and the
			// original file untouched.
			if(level == 1) {
				File.Copy(sprj_file, new_sprj_file);
				return rv;
			}
				
			XmlDocument xml  = new XmlDocument();
			xml.Load(sprj_file);
				
			// The SFT named by PACKAGEFILE must exist; the project then points at the bare new
			// name, which is resolved against dir for the move.
			if(level > 2) {
				XmlNode package_file_path = xml.SelectSingleNode("/SEQUENCERPROJECT/PACKAGEFILE/@Path");
				if(package_file_path == null)
					throw new Exception("Unable to determine package file path");
				string old_sft_file = MakeAbsolutePath(dir, package_file_path.Value);
				if(!File.Exists(old_sft_file))
					throw new Exception("Unable to access SFT file: " + old_sft_file);
				package_file_path.Value = new_name + ".sft";
				rv = MakeAbsolutePath(dir, package_file_path.Value);
				details.logger.LogStream.WriteLine(string.Format("Renaming SFT file '{0}' to '{1}'", old_sft_file, rv));
				// rv already has a directory part, so MakeAbsolutePath returns it unchanged.
				File.Move(old_sft_file, MakeAbsolutePath(dir, rv));
			}

			// Each OSD is edited in place; the .orig backup is made only when none exists, so
			// reruns keep the first original.
			foreach(XmlNode shortcut_path_node in xml.SelectNodes("/SEQUENCERPROJECT/SHORTCUTS/SHORTCUT/@Path")) {
				XmlDocument osd_xml = new XmlDocument();
				string src_path = MakeAbsolutePath(dir, shortcut_path_node.Value);
				string src_orig_path = src_path + ".orig";
				if(!File.Exists(src_orig_path))
					File.Copy(src_path, src_path + ".orig");
				
				osd_xml.Load(src_path);
				FixupOsd(osd_xml, new_name, level);
				osd_xml.Save(src_path);
			}
			
				
			// DEFAULTOSD holds a whole OSD document as text, so it is parsed, fixed and written
			// back as text.
			XmlNode default_osd = xml.SelectSingleNode("/SEQUENCERPROJECT/DEFAULTOSD");
			if(default_osd != null) {
				XmlDocument default_osd_xml = new XmlDocument();
				default_osd_xml.LoadXml(default_osd.InnerText);
					
				FixupOsd(default_osd_xml, new_name, level);
				default_osd.InnerText = default_osd_xml.InnerXml;
			}
			
			// The edited project is saved under the new name, and the original .sprj stays where
			// it was.
			xml.Save(new_sprj_file);
			return rv;
		}
		
		void RenameManifest(string manifest_file, string new_name, int level)
		{
			if(level == 0) return;
				
			string dir = Path.GetDirectoryName(manifest_file);
			string new_manifest_file = MakeAbsolutePath(dir, new_name + "_manifest.xml");
			details.logger.LogStream.WriteLine(string.Format("Renaming manifest file '{0}' to '{1}'", manifest_file, new_manifest_file));
			
			if(level == 1) {
				File.Copy(manifest_file, new_manifest_file);
				return;
			}

			XmlDocument manifest_xml = new XmlDocument();
			manifest_xml.Load(manifest_file);
			
			XmlNode package_name = manifest_xml.SelectSingleNode("/PACKAGE/@NAME");
			if(package_name != null)
				package_name.Value = new_name;

			manifest_xml.Save(new_manifest_file);
		}
		
		/// <summary>
		/// Runs of whitespace become one underscore, then the listed punctuation is removed; "Acme
		/// Tools, v2.0 (x64)" becomes "Acme_Tools_v20_x64". A name made only of removed characters
		/// comes out empty.
		/// </summary>
		static string SanitiseName(string name)
		{
			Regex r = new Regex(@"\s+");
			name = r.Replace(name, "_");
			r = new Regex(@"[\\/:*?<>|\[\]`~!@#$%^&()\-+={};',.""]");
			name = r.Replace(name, "");
			return name;
		}
			
		public override void perform()
		{
			// The unrestricted assert covers the file and MSI access below and is reverted in the
			// finally block.
			new SecurityPermission(PermissionState.Unrestricted).Assert();
			details.logger.Status = TaskStatus.RUNNING;
			
			XmlDocument result_doc = details.result.OwnerDocument;

			XmlNode result_node = result_doc.CreateElement(name);
			details.result.AppendChild(result_node);
			XmlAttribute attr = null;
			
			try {
				attr = result_doc.CreateAttribute("input_file");
				attr.Value = details.input_file;
				result_node.Attributes.SetNamedItem(attr);
				
				attr = result_doc.CreateAttribute("output_file");
				attr.Value = details.output_file;
				result_node.Attributes.SetNamedItem(attr);
				
				// Cancellation is checked only here, before any file is touched.
				if(cancelled)
					throw new TaskCancelled();

				// The input passes through unchanged as this task's output.
				details.output_file = details.input_file;
				VMExecutionTask.ImportManifest manifest = VMExecutionTask.SubsequentTaskHelper.ImportManifest(details);
				if(manifest == null) {
					attr = result_doc.CreateAttribute("status");
					attr.Value = "NoAction";
					result_node.Attributes.SetNamedItem(attr);
					details.logger.LogStream.WriteLine("No SFT rename required (no import manifest supplied)");
					return;
				}

				// SftRenameLevel 1	- create NAME.sprj file
				// SftRenameLevel 2	- modify NAME.sprj and manifest to new name
				// SftRenameLevel 3	- also rename package/source/NAME.sft
				int? rename_level = null;
				int rl;
				// A missing or non-numeric SftRenameLevel means no rename, and values above 3 act
				// like 3 because the level checks use "> 2".
				if(manifest.Replaceables.ContainsKey("SftRenameLevel") &&
					   Int32.TryParse(manifest.Replaceables["SftRenameLevel"], out rl))
					rename_level = rl;

				attr = result_doc.CreateAttribute("rename_level");
				attr.Value = rename_level == null ? null : rename_level.ToString();
				result_node.Attributes.SetNamedItem(attr);

				if(rename_level == null || rename_level.Value < 1) {
					attr = result_doc.CreateAttribute("status");
					attr.Value = "NoAction";
					result_node.Attributes.SetNamedItem(attr);
					details.logger.LogStream.WriteLine("No SFT rename required (SFTRenameLevel < 1)");
					return;
				}
				
				string sft_file = null;
				if(manifest.Replaceables.ContainsKey("Capture:OutputFile"))
					sft_file = manifest.Replaceables["Capture:OutputFile"];

				attr = result_doc.CreateAttribute("sft_file");
				attr.Value = sft_file;
				result_node.Attributes.SetNamedItem(attr);
					
				// A non-.sft output is a normal no-op, but a .sft path that does not exist is
				// treated as a failure.
				if(string.IsNullOrEmpty(sft_file) || !suits_file(sft_file)) {
					attr = result_doc.CreateAttribute("status");
					attr.Value = "NoAction";
					result_node.Attributes.SetNamedItem(attr);
					details.logger.LogStream.WriteLine("No SFT rename required (import manifest output file is not SFT)");
					return;
				} else if(!File.Exists(sft_file))
					throw new Exception("No SFT rename possible (output file inaccessible): " + sft_file);
				details.logger.LogStream.WriteLine("Determined that the execution profile run by VMExecutionTask has created an SFT package that should be renamed.");
				
				/// Next get/establish the source msi path
				string msi_path = null;
				// The MSI comes from Capture:InputFile, then from GetSourceFile, and only if
				// LoadVMInputFile succeeds; otherwise input_file is used.
				if(VMExecutionTask.SubsequentTaskHelper.LoadVMInputFile(details)) {
					if(manifest.Replaceables.ContainsKey("Capture:InputFile"))
						msi_path = manifest.Replaceables["Capture:InputFile"];
					if(string.IsNullOrEmpty(msi_path))
						msi_path = VMExecutionTask.SubsequentTaskHelper.GetSourceFile(details);
				}
				if(string.IsNullOrEmpty(msi_path) || string.Compare(Path.GetExtension(msi_path).ToLower(), ".msi", true) != 0) {
					msi_path = details.input_file;
					// Strips the " : file_key" suffix that ASMSFTToMSITask appends, so
					// "C:\x\app.msi : key" becomes "C:\x\app.msi".
					if(msi_path.Contains(" : "))
						msi_path = msi_path.Remove(msi_path.IndexOf(" : "));
					if(string.Compare(Path.GetExtension(msi_path).ToLower(), ".msi", true) != 0)
						throw new Exception("SFT unable to be renamed. No MSI available to base the rename on.");
				}
				
				attr = result_doc.CreateAttribute("msi_file");
				attr.Value = msi_path;
				result_node.Attributes.SetNamedItem(attr);

				string package_product_name;
				// The MSI is opened read-only, and only the ProductName property row is read.
				using (BriveTor.MSI.Database msi = new BriveTor.MSI.Database(msi_path, BriveTor.MSI.Database.PersistModeEnum.ReadOnly))
				{
					using (BriveTor.MSI.View productNameView = msi.OpenView("Select Value from Property where Property = 'ProductName'"))
					{
						productNameView.Execute();
						using (BriveTor.MSI.Record r = productNameView.Fetch())
						{
							package_product_name = r.GetString(0);
						}
					}
				}
							
				if(string.IsNullOrEmpty(package_product_name))
					throw new Exception("Failed to read ProductName from MSI");

				attr = result_doc.CreateAttribute("product_name");
				attr.Value = package_product_name;
				result_node.Attributes.SetNamedItem(attr);

				package_product_name = SanitiseName(package_product_name);
					
				attr = result_doc.CreateAttribute("new_name");
				attr.Value = package_product_name;
				result_node.Attributes.SetNamedItem(attr);
				
				/// Next establish the other files in the sequencer project if present
				string dir = Path.GetDirectoryName(sft_file);
				// Companion files are found by name only: PACKAGE.sprj and PACKAGE_manifest.xml in
				// the SFT's folder.
				string package_name = Path.GetFileNameWithoutExtension(sft_file);
				string new_sft_file = sft_file;
				
				string sprj_file = MakeAbsolutePath(dir, package_name + ".sprj");
				string manifest_file = MakeAbsolutePath(dir, package_name + "_manifest.xml");

				if(File.Exists(sprj_file)) {
					attr = result_doc.CreateAttribute("sprj_file");
					attr.Value = sprj_file;
					result_node.Attributes.SetNamedItem(attr);
					
					// Below level 3 this returns null, which the later check treats as "SFT not
					// moved".
					new_sft_file = RenameSprj(sprj_file, package_product_name, rename_level.Value);
				} else if(rename_level.Value > 2) {
					new_sft_file = MakeAbsolutePath(dir, package_product_name + ".sft");
					details.logger.LogStream.WriteLine(string.Format("Renaming SFT file '{0}' to '{1}'", sft_file, new_sft_file));
					File.Move(sft_file, new_sft_file);
				}

				if(File.Exists(manifest_file))
					RenameManifest(manifest_file, package_product_name, rename_level.Value);

				attr = result_doc.CreateAttribute("new_sft_file");
				attr.Value = new_sft_file;
				result_node.Attributes.SetNamedItem(attr);
				
				// The import manifest is rewritten only when the SFT path actually changed.
				if(!string.IsNullOrEmpty(new_sft_file) && new_sft_file != sft_file) {
					manifest.Replaceables["Capture:OutputFile"] = new_sft_file;
					manifest.Save();
				}
			}
			catch(TaskCancelled) {
				// The status is recorded before rethrowing, so the controller still sees the
				// cancellation.
				attr = result_doc.CreateAttribute("status");
				attr.Value = "Cancelled";
				result_node.Attributes.SetNamedItem(attr);
				throw;
			}
			catch(Exception se) {
				// Other errors are absorbed and the task ends as Failed with warnings; renames
				// already done before the error are kept.
				details.logger.LogStream.WriteLine("SFT Rename failed: " + se.ToString());
				details.logger.HasWarnings = true;
				attr = result_doc.CreateAttribute("status");
				attr.Value = "Failed";
				result_node.Attributes.SetNamedItem(attr);
				attr = result_doc.CreateAttribute("has_warnings");
				attr.Value = "true";
				result_node.Attributes.Append(attr);
				attr = result_doc.CreateAttribute("error");
				attr.Value = se.ToString();
				result_node.Attributes.Append(attr);
			}
			finally {
				CodeAccessPermission.RevertAssert();
			}
		}
	}
}
