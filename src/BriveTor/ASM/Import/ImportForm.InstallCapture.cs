/*
 * Turns externally supplied import tasks into rows of two grids, direct import and install
 * capture, where each row is backed by a ProcessingFile kept in a DataTable row. The
 * PackageImportTask overload splits each task's command line into words to find the package file,
 * the Windows Installer operation and any transforms. It then adds either a direct-import row with
 * resolved transform paths, or an install-capture row whose cloned execution profile has its
 * launch command replaced by a script-writing step and a cscript launch. Both overloads skip paths
 * already in the table they add to, refresh through UpdateGrids, and call SetWizardCompleteStatus
 * only when both grids were empty beforehand. The grid handlers open the log view, the task GUI
 * and the group dialog from cell clicks, and they toggle row selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Shared;

using BriveTor.ASM.Applications;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Tuples.Generic;
using TaskManager.Tasks;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Import.Controls;
using BriveTor.ASM.Import.Controls.EditorControls;
using BriveTor.ASM.Import.Controls.EditorControls.EditorClasses;
using BriveTor.LanroNia.Scripting;
using static BriveTor.ASM.Import.Controls.SelfProvisioning;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Properties;
using BriveTor.MSI;
using BriveTor.ASM.Analysis;

using System.Globalization;

namespace BriveTor.ASM.Import
{
	internal partial class ImportForm : BaseForm, ISelection, ISelfProvImport, IAnalysisContext, ICheckable
	{
		#region ISelfProvImport Members

		/// <summary>
		/// Adds the Self-Prov import tasks.
		/// </summary>
		/// <param name="tasks">The Self-Prov import tasks.</param>
		public void AddImportTasks(IEnumerable<ImportTask> tasks)
		{
			// Row counts are taken before anything is added, so the check at the end can tell
			// whether both grids were empty when this call started.
			int cur_direct_task_count = gridDirectImport.Rows.Count;
			int cur_ic_task_count = gridInstallCapture.Rows.Count;

			// Paths already in the direct-import table are compared case-insensitively, so
			// "C:\A.msi" and "c:\a.msi" count as the same. Each newly added path is also recorded
			// here, which drops duplicates within the same batch too.
			Dictionary<string, bool> dictDirectExisting = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
			foreach (DataRow ti in TableDirect.Rows)
			{
				dictDirectExisting[(string)ti["Path"]] = true;
			}

			ProcessingFile opfile;

			foreach (ImportTask task in tasks)
			{
				//packagefile 2 direct-import/install-capture tasks
				opfile = new ProcessingFile(TasksCount, "")
				{
					Selected = true
				};
				// file_OnTasksProcessed is subscribed to every file created here, the same as in
				// the other overload.
				opfile.OnTasksProcessed += file_OnTasksProcessed;
				opfile.ProgressInfo.ColourMode = ProgressColourModes.None;
				opfile.SelectedGroupText = Resources.ImportForm_btnFindMSIWrappers_Click_None_Selected;
				opfile.FileName = Path.GetFileName(task.OutputFileName);
				opfile.FileFullName = task.OutputFileName;
				opfile.InstallCommand = task.InstallCommand;
				opfile.InstallWrkDir = task.InstallWrkDir;
				opfile.InstallDriveLetter = task.InstallDriveLetter;
				opfile.ImportManifestFileName = task.ImportManifestFileName;
				opfile.ExecutionProfile = task.ExecutionProfile;

				// Only outputs with a non-MSI extension (compared lowercased, so ".MSI" counts as
				// MSI) get the source name appended and lose SetOutputFileToInputFile. For
				// example, output "C:\out\pkg.xyz" from source "setup.exe" is shown as "pkg.xyz
				// (from setup.exe)".
				if (Path.GetExtension(task.OutputFileName).ToLower() != ".msi")
				{
					opfile.FileName += " (from " + Path.GetFileName(task.SourceFileName) + ")";
					opfile.SetOutputFileToInputFile = false;
				}

				// This overload only ever adds direct-import rows, even though InstallCommand and
				// ExecutionProfile were copied onto the file.
				if (!dictDirectExisting.ContainsKey(opfile.FileFullName))
				{
					AddDirectImportRow(opfile, STATUS.STATUS_NOTSTARTED);
					dictDirectExisting[opfile.FileFullName] = true;
				}
			}

			UpdateGrids();

			if (cur_direct_task_count + cur_ic_task_count == 0)
			{
				SetWizardCompleteStatus();
			}
		}

		/// <summary>
		/// Adds the Self-Prov MSI import tasks.
		/// </summary>
		/// <param name="tasks">The Self-Prov MSI tasks.</param>
		/// <param name="execution_profile">The name of the execution profile.</param>
		/// <param name="msi_direct">Whether to create direct-import for MSI rather than install-capture.</param>
		/// <remarks>Know issues:
		/// 1. Only supports native Windows Installer tasks - which excludes ClickOnce, CC, Flash etc
		/// 2. Doesn't suppport patches - only base MSIs (using Install command line parameter)
		/// </remarks>
		/// <exception cref="System.Exception"><para>An execution profile must be supplied for install capture tasks.</para>
		/// <para>-or-</para>
		/// <para>No execution profile by name: xxx</para></exception>
		public void AddImportTasks(IEnumerable<PackageImportTask> tasks, string execution_profile, bool msi_direct)
		{
			firstRunInformation.Visible = false;

			int cur_direct_task_count = gridDirectImport.Rows.Count;
			int cur_ic_task_count = gridInstallCapture.Rows.Count;

			// The profile is matched by exact, case-sensitive name, and a clone is kept so edits
			// to the stored profile do not reach tasks built here. The loop does not stop at a
			// match, so the last profile with that name is the one used.
			VMExecutionProfile profile = null;
			int idx_init_launch_cmd = 0;
			if (execution_profile != null)
			{
				foreach (VMExecutionProfile prof in UserProfile.Instance.PersistentData.ExecutionProfiles)
				{
					if (prof.Name == execution_profile)
					{// just copy the profiles (people could edit the captured ones then and they'd change under the feet)
						profile = (VMExecutionProfile)prof.Clone();
					}
				}

				// An unknown name throws before any row is added. A null name skips the lookup
				// entirely, which only becomes an error later if some task needs install capture.
				if (profile == null)
				{// profile not found !!
					throw new Exception("Invalid execution profile. No execution profile by the name: " + execution_profile);
				}

				// idx_init_launch_cmd ends as the index of the first command named "Launch
				// Command", whose elements are emptied on the clone. For example, [Start, Launch
				// Command, Stop] gives 1. If no command has that name, the count reaches
				// Commands.Count and is turned into -1 below, so no script commands are inserted
				// later.
				foreach (VMExecutionProfile.Command cmd in profile.Commands)
				{
					if (cmd.Name == "Launch Command")
					{
						cmd.Elements.Clear(); //clear all the elements in the capture profile but leave the command !

						break;
					}
					idx_init_launch_cmd++;
				}

				if (idx_init_launch_cmd == profile.Commands.Count)
				{// no launch cmd found
					idx_init_launch_cmd = -1;
				}
			}

			Dictionary<string, bool> dictDirectExisting = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
			foreach (DataRow ti in TableDirect.Rows)
			{
				dictDirectExisting[(string)ti["Path"]] = true;
			}

			// Existing install-capture paths are tracked separately, so the same file can appear
			// once in each grid.
			Dictionary<string, bool> dictICExisting = new Dictionary<string, bool>(StringComparer.InvariantCultureIgnoreCase);
			foreach (DataRow ti in TableInstallCapture.Rows)
			{
				dictICExisting[(string)ti["Path"]] = true;
			}

			ProcessingFile opfile;

			foreach (PackageImportTask task in tasks)
			{//package file 2 direct-import/install-capture tasks
				opfile = new ProcessingFile(TasksCount, "")
				{
					ProductInfo = task.ProductInfo,
					Selected = true
				};
				opfile.OnTasksProcessed += file_OnTasksProcessed;
				opfile.ProgressInfo.ColourMode = ProgressColourModes.None;
				opfile.SelectedGroupText = Resources.ImportForm_btnFindMSIWrappers_Click_None_Selected;
				// The whole command parse below runs once per task and starts in the Filename
				// phase with op NonMsi.
				opfile.InstallationId = task.InstallationID;

				//build the install command line for direct-import/install-capture tasks --
				int pos = 0;
				CmdParsePhase phase = CmdParsePhase.Filename;
				string InCmd = task.Command;

				string fileName = null;
				string transforms = null;
				MsiOp op = MsiOp.NonMsi;

				if (!string.IsNullOrEmpty(InCmd))
				{
					// Leading spaces and tabs are skipped. A word ends at the next space, or at
					// the closing quote when it starts with a quote; if no terminator is found,
					// the rest of the string is the word. For example, msiexec /i "C:\a b\app.msi"
					// TRANSFORMS=t.mst gives the words msiexec, /i, C:\a b\app.msi and
					// TRANSFORMS=t.mst.
					while (pos < InCmd.Length)
					{
						while (pos < InCmd.Length && (InCmd[pos] == ' ' || InCmd[pos] == '\t')) pos++;
						if (pos == InCmd.Length) break;

						//process one word
						int end = InCmd[pos] == '"' ? InCmd.IndexOf('"', ++pos) : InCmd.IndexOf(' ', pos + 1);
						string word = end > 0 ? InCmd.Substring(pos, end - pos) : InCmd.Substring(pos);
						pos = end > 0 ? end + 1 : InCmd.Length;
						string wordLower = word.ToLower();

						switch (phase)
						{
							// The first word is the program. An msiexec program moves to switch
							// parsing; a program ending in .msi is an install of that file;
							// anything else stays NonMsi. In both of the last two cases the
							// remaining words are ignored.
							case CmdParsePhase.Filename://filename
								fileName = word;
								// The text after the last backslash is taken and lowercased, so
								// "C:\Windows\System32\MsiExec.EXE" still matches "msiexec.exe".
								string fullFileName = word.Substring(word.LastIndexOf('\\') + 1).ToLower();
								if (fullFileName == "msiexec" || fullFileName == "msiexec.exe") phase = CmdParsePhase.MsiExec;
								else if (Path.GetExtension(fullFileName) == ".msi")
								{
									op = MsiOp.Install;
									phase = CmdParsePhase.Ignore;
								}
								else phase = CmdParsePhase.Ignore;
								break;

							case CmdParsePhase.MsiExec://msiexec [options] msi [transforms]
								// Switches may start with '-' or '/'. i, x and a accept an
								// attached argument, so "/ic:\app.msi" sets fileName to
								// "c:\app.msi" and parsing stays on switches. A bare switch moves
								// to the Msi phase so that the next word becomes the file.
								if (wordLower.StartsWith("-i") || wordLower.StartsWith("/i"))
								{
									op = MsiOp.Install;
									if (wordLower.Length > 2)
									{
										fileName = word.Substring(2);
										phase = CmdParsePhase.MsiExec;//"-i{Guid}"
									}
									else phase = CmdParsePhase.Msi;// "-i {2349856}"
								}
								else if (wordLower.StartsWith("-j") || wordLower.StartsWith("/j"))
								{
									op = MsiOp.Advertise;
									phase = CmdParsePhase.Msi;
								}
								else if (wordLower.StartsWith("-x") || wordLower.StartsWith("/x"))
								{
									op = MsiOp.Uninstall;
									if (wordLower.Length > 2)
									{
										fileName = word.Substring(2);
										phase = CmdParsePhase.MsiExec;
									}
									else phase = CmdParsePhase.Msi;
								}
								else if (wordLower.StartsWith("-f") || wordLower.StartsWith("/f"))
								{
									op = MsiOp.Repair;
									phase = CmdParsePhase.Msi;
								}
								else if (wordLower.StartsWith("-a") || wordLower.StartsWith("/a"))
								{
									op = MsiOp.AdminInstall;
									if (wordLower.Length > 2)
									{
										fileName = word.Substring(2);
										phase = CmdParsePhase.MsiExec;
									}
									else phase = CmdParsePhase.Msi;
								}
								else if (wordLower.StartsWith("-t") || wordLower.StartsWith("/t"))
								{
									if (wordLower.Length > 2)
									{
										transforms = word.Substring(2);
										phase = CmdParsePhase.MsiExec;
									}
									else phase = CmdParsePhase.Transforms;
								}
								else if (wordLower.StartsWith("transforms="))
								{
									transforms = word.Substring(11);
									phase = CmdParsePhase.MsiExec;
								}
								break;

							case CmdParsePhase.Msi:
								fileName = word;
								phase = CmdParsePhase.MsiExec;
								break;

							case CmdParsePhase.Transforms:
								transforms = word;
								phase = CmdParsePhase.MsiExec;
								break;

							case CmdParsePhase.Ignore:
								break;
						}
					}

					// A command that yields no file name produces no row for the task.
					if (!string.IsNullOrEmpty(fileName))
					{
						// Ending in the Msi phase means the last switch had no word after it, so
						// fileName is still the program name and the task is treated as non-MSI.
						if (phase == ImportForm.CmdParsePhase.Msi)
						{
							//-i {2349856}
							op = ImportForm.MsiOp.NonMsi; // not really installing a MSI
						}

						//convert path to absolute path if required
						string msiName = fileName.Substring(fileName.LastIndexOf('\\') + 1);
						// Names whose second character is not ':' and that are not UNC paths are
						// resolved against task.Path. For example, "app.msi" with task.Path
						// "C:\pkgs" becomes "C:\pkgs\app.msi". A one-character name is left as it
						// is.
						if (fileName.Length > 1 && fileName[1] != ':' && !fileName.StartsWith("\\\\"))
						{
							fileName = Path.Combine(task.Path, fileName);
						}

						bool guid_prefixed_msi_name = false;
						// Only MSI operations whose package name begins with '{' are flagged as
						// GUID-prefixed.
						if (op != ImportForm.MsiOp.NonMsi && msiName.StartsWith("{"))
						{
							try
							{//-i "{3cacab3e}Abc - Edge - 4.0.12.msi"
								guid_prefixed_msi_name = true;
							}
							catch (Exception) { }
						}

						// A direct-import row is made only when msi_direct is set, the operation
						// is an MSI one and the name is not GUID-prefixed; this includes
						// uninstall, repair and advertise operations. Otherwise the task goes to
						// install capture, except when msi_direct is set and the MSI name is
						// GUID-prefixed, in which case neither branch runs and no row is added.
						if (!msi_direct || op == ImportForm.MsiOp.NonMsi || !guid_prefixed_msi_name)
						{//Install Capture
							opfile.FileName = msiName;
							opfile.FileFullName = fileName;

							if (msi_direct && op != ImportForm.MsiOp.NonMsi && !guid_prefixed_msi_name)
							{
								if (!dictDirectExisting.ContainsKey(opfile.FileFullName))
								{//convert to direct-import now
									//handle transforms
									if (transforms != null)
									{
										if (transforms.StartsWith("\""))
										{
											int end = transforms.IndexOf('"', 1);
											transforms = end > 0 ? transforms.Substring(1, end - 1) : transforms.Substring(1);
										}
										if (transforms.StartsWith("@") || transforms.StartsWith("|")) transforms = transforms.Substring(1);

										foreach (string trans in transforms.Split(';'))
										{
											if (!string.IsNullOrEmpty(trans))
											{
												string fullTrans = trans;
												if (!trans.StartsWith(":"))
													fullTrans = Path.Combine(Path.GetDirectoryName(fileName), trans);
												opfile.Transforms.Add(new Pair<string, bool>(fullTrans, true));
											}
										}
									}

									AddDirectImportRow(opfile, STATUS.STATUS_NOTSTARTED);
									dictDirectExisting[opfile.FileFullName] = true;
								}
							}
							else if (!dictICExisting.ContainsKey(opfile.FileFullName))
							{
								// The profile is required only at this point. Throwing here stops
								// the loop, so rows already added for earlier tasks stay, and
								// UpdateGrids is not reached.
								if (profile == null)
									throw new System.Exception("An execution profile must be supplied for install capture tasks.");

								// The raw command line and task.Path are stored on the file; the
								// launch command built below refers to them as
								// $hex(App:InstallCommand) and $(App:InstallWrkDir).
								opfile.InstallCommand = task.Command; //the install command line
								opfile.InstallWrkDir = task.Path; //the install dir
								if (task.DriveLetter != null)
								{
									opfile.InstallDriveLetter = task.DriveLetter.Value.ToString(CultureInfo.InvariantCulture);
								}

								//expand on command, e.g. %temp%\install_package.vbs" $hex(App:InstallCommand) "$(App:InstallWrkDir)"
								opfile.ExecutionProfile = (VMExecutionProfile)profile.Clone();
								opfile.SelectedExecutionProfileName = execution_profile + "*";
								opfile.ExecutionProfile.Name = opfile.SelectedExecutionProfileName; // by default append * to indicate it was selected

								//output to the input characteristic only for msi based capture
								opfile.SetOutputFileToInputFile = (op != ImportForm.MsiOp.NonMsi && !guid_prefixed_msi_name);

								// The builder produces two commands: writing the script file, then
								// the new Launch Command. The first is inserted at the old launch
								// position, which shifts the emptied command to idx+1, where the
								// second then replaces it. For example, [Start, Launch Command,
								// Stop] with idx 1 becomes [Start, write script, new Launch
								// Command, Stop].
								if (idx_init_launch_cmd > -1)
								{
									var builder = new BriveTor.LanroNia.Scripting.ExecutionProfileBuilder(!opfile.ExecutionProfile.Manual);
									builder.AddWriteFile("Writing Install Package Script file", "%temp%\\install_package.vbs", "$(InstallPackageScript)", BriveTor.LanroNia.Scripting.ExpandReplaceablesOptions.Expand);
									builder.AddCommand("Launch Command", "cscript //U \"%temp%\\install_package.vbs\" $hex(App:InstallCommand) \"$(App:InstallWrkDir)\" \"$(App:InstallDriveLetter)\"",
										"", BriveTor.LanroNia.Scripting.WaitOptions.NoWait, BriveTor.LanroNia.Scripting.ShowWindowOptions.Maximized,
										BriveTor.LanroNia.Scripting.CaptureOutputOptions.None, 0);
									VMExecutionProfile p = GetProfile(builder);

									opfile.ExecutionProfile.Commands.Insert(idx_init_launch_cmd, (VMExecutionProfile.Command)p.Commands[0].Clone());
									opfile.ExecutionProfile.Commands[idx_init_launch_cmd + 1] = (VMExecutionProfile.Command)p.Commands[1].Clone();
								}

								opfile.IsInstallCapture = true;
								AddInstallCaptureRow(opfile, STATUS.STATUS_NOTSTARTED);
								dictICExisting[opfile.FileFullName] = true;
							}
						}
					}
				}
			}

			UpdateGrids();

			if (cur_direct_task_count + cur_ic_task_count == 0)
			{
				SetWizardCompleteStatus();
			}
		}

		/// <summary>
		/// Reads the builder's non-public instance field "_profile" through reflection and casts
		/// it. If no such field exists, GetField returns null and the call throws a
		/// NullReferenceException.
		/// </summary>
		internal static VMExecutionProfile GetProfile(BriveTor.LanroNia.Scripting.ExecutionProfileBuilder builder)
		{
			System.Reflection.FieldInfo fi = builder.GetType().GetField("_profile", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			return (VMExecutionProfile) fi.GetValue(builder);
		}

		#endregion

		#region Private Methods

		private void AddInstallCaptureRow(ProcessingFile file, STATUS taskStatusId)
		{
			DataTable table = TableInstallCapture;

			//generate new ID
			int id = (from r in table.Rows.Cast<DataRow>().DefaultIfEmpty() select r == null ? 0 : (int) r["ID"]).Max() + 1;

			DataRow row = table.NewRow();

			row["ID"] = id;
			row[selectedToken] = true;
			// Status, Progress and the hidden processing-file column all hold the same
			// ProcessingFile instance, so the custom editors and the click handlers read live
			// state from it.
			row["Status"] = file;
			row["Filename"] = file.FileName;
			//Library / Group
			row["Group"] = file.SelectedGroupText;
			row["Path"] = file.FileFullName;
			row["Type"] = file.FileExtension;
			row["Progress"] = file;
			row["FullLog"] = ApplicationHelper.GetDocumentInfoImage();
			row["VM"] = false;

			row[processingfileToken] = file;
			row["StatusId"] = (int)taskStatusId;

			table.Rows.Add(row);
			// The row is accepted straight away, so the new row is not left marked as Added.
			row.AcceptChanges();
			table.AcceptChanges();

			//----
			//install capture detail
			DataTable detailTable = importDataSet.Tables["Install Capture Detail"];
			DataRow detailRow = detailTable.NewRow();
			detailRow[0] = new InstallCaptureChild(file, UserProfile.Instance.PersistentData.ExecutionProfiles);
			detailRow[1] = id;
			detailTable.Rows.Add(detailRow);
			detailRow.AcceptChanges();
			detailTable.AcceptChanges();

			UpdateUseAutoClickStatsOnAdd(file.ExecutionProfile);
		}

		/// <summary>
		/// A profile that has the auto-click replaceable increments exactly one of the two
		/// counters, depending on whether its value equals _useAutoClickRepValue. A profile without
		/// it changes neither counter.
		/// </summary>
		void UpdateUseAutoClickStatsOnAdd(VMExecutionProfile profile)
		{
			if (profile.ProfileReplaceables.ContainsKey(_useAutoClickRepName))
			{
				useAutoClickCount += profile.ProfileReplaceables[_useAutoClickRepName] == _useAutoClickRepValue ? 1 : 0;
				notUseAutoClickCount += profile.ProfileReplaceables[_useAutoClickRepName] != _useAutoClickRepValue ? 1 : 0;
			}
		}

		/// <summary>
		/// Mirrors the add side, which runs only from AddInstallCaptureRow, so files that are not
		/// install capture are never subtracted.
		/// </summary>
		void UpdateUseAutoClickStatsOnDelete(VMExecutionProfile profile, bool isInstallCapture)
		{
			if (!isInstallCapture)//early bail-out
				return;

			if (profile.ProfileReplaceables.ContainsKey(_useAutoClickRepName))
			{
				useAutoClickCount -= profile.ProfileReplaceables[_useAutoClickRepName] == _useAutoClickRepValue ? 1 : 0;
				notUseAutoClickCount -= profile.ProfileReplaceables[_useAutoClickRepName] != _useAutoClickRepValue ? 1 : 0;
			}
		}

		#endregion

		#region Private Grid Methods

		#region gridInstallCapture Event Handlers

		private void gridInstallCapture_ClickCell(object sender, ClickCellEventArgs e)
		{
			// Header rows (index -1) and deleted rows are ignored.
			if (e.Cell.Row.Index == -1 || e.Cell.Row.IsDeleted)
				return;

			DataTable table = TableInstallCapture;
			int rowindex = 0;
			if (currentGrid.DisplayLayout.Rows[e.Cell.Row.Index] != null && currentGrid.DisplayLayout.Rows[e.Cell.Row.Index].Cells["Filename"] != null)
			{
				// The DataRow is found by matching ID with a linear scan rather than by grid
				// index. If the scan ends at Rows.Count, no row matched and nothing below runs.
				int _id = (int)e.Cell.Row.Cells["ID"].Value;
				foreach (DataRow row in table.Rows)
				{
					if ((int)row["ID"] == _id)
						break;

					rowindex++;
				}

				if (rowindex < table.Rows.Count)
				{
					DataRow currentRow = table.Rows[rowindex];
					ProcessingFile file = (ProcessingFile)currentRow[processingfileToken];

					// A log cell click calls DisplayLogView, which toggles the log view. A VM cell
					// click opens the task GUI and clears the row's VM flag, which also stops the
					// "Requiring your input" tooltip for that cell.
					if (e.Cell != null && e.Cell.Row.Index > -1 && e.Cell.Column.Key == "FullLog")
					{
						DisplayLogView(file);
					}
					else if (e.Cell != null && e.Cell.Row.Index > -1 && e.Cell.Column.Key == "VM")
					{
						DisplayTaskGui(file);
						currentRow["VM"] = false;
						e.Cell.Refresh();
					}

					// The group dialog is pre-filled from the file. Only OK writes the new text
					// and IDs back to the file and then to the Group cell.
					if (e.Cell.Column.Key == "Group")
					{
						_assigndialog.ApplicationName = file.FileName;
						_assigndialog.SelectedGroupText = file.SelectedGroupText;
						_assigndialog.SelectedGroupIds = file.SelectedGroupIds;
						if (_assigndialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
						{
							file.SelectedGroupText = _assigndialog.SelectedGroupText;
							file.SelectedGroupIds = _assigndialog.SelectedGroupIds;

							currentRow[processingfileToken] = file;
							currentRow.AcceptChanges();
							TableInstallCapture.AcceptChanges();
							currentRow["Group"] = file.SelectedGroupText;
						}
					}
				}
			}
			//--

			//if click on selected column header
			if (e.Cell != null && e.Cell.Column.ToString() == selectedToken)//Selected
			{
				//set row
				DataRow r = TableInstallCapture.Rows.OfType<DataRow>().First(row => (int)row["ID"] == (int)e.Cell.Row.Cells["ID"].Value);

				//check/uncheck
				r[selectedToken] = !(bool)r[selectedToken];

				//set refreshed row 
				e.Cell.Row.Selected = true;
				e.Cell.Row.Activated = true;

				//refresh
				gridInstallCapture.PerformAction(UltraGridAction.ExitEditMode);
				FireSelectionChanged();
			}
			//--
		}

		private void gridInstallCapture_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// The MouseEnterElement subscription is made here, in the layout handler.
			gridInstallCapture.MouseEnterElement += gridInstallCapture_MouseEnterElement;

			e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
			e.Layout.Bands[0].Override.FilterUIType = FilterUIType.FilterRow;
			e.Layout.Override.RowSelectors = DefaultableBoolean.Default;
			e.Layout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.RowIndex;
			e.Layout.Override.RowSelectorAppearance.ImageAlpha = Alpha.Transparent;
            e.Layout.Bands[0].Override.CellSpacing = 0;

			//column widths
			e.Layout.Bands[0].Override.RowSelectorWidth = 35;
			//detail band actions
			e.Layout.Bands[1].Override.CellClickAction = CellClickAction.RowSelect;
			//ID guid
			e.Layout.Bands[0].Columns["ID"].MinWidth = 35;
			e.Layout.Bands[0].Columns["ID"].MaxWidth = 35;
			e.Layout.Bands[0].Columns["ID"].CellAppearance.BackColor = Color.LightGray;
			//Selected
			e.Layout.Bands[0].Columns[selectedToken].MinWidth = 19;
			e.Layout.Bands[0].Columns[selectedToken].MaxWidth = 25;
			e.Layout.Bands[0].Columns[selectedToken].Header.Caption = "";
			//Status
			e.Layout.Bands[0].Columns["Status"].MinWidth = installCaptureStatusCtl1.Width;
			e.Layout.Bands[0].Columns["Status"].MaxWidth = installCaptureStatusCtl1.Width;
			e.Layout.Bands[0].Columns["Status"].CellAppearance.ImageHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["Status"].EditorComponent = installCaptureStatusEditor;
			e.Layout.Bands[0].Columns["Status"].AllowRowFiltering = DefaultableBoolean.False;
			//Filename
			e.Layout.Bands[0].Columns["Filename"].MinWidth = 100;
			e.Layout.Bands[0].Columns["Filename"].MaxWidth = 500;
			//Path
			e.Layout.Bands[0].Columns["Path"].MinWidth = 200;
			e.Layout.Bands[0].Columns["Path"].MaxWidth = 1000;
			//Type
			e.Layout.Bands[0].Columns["Type"].MinWidth = 40;
			e.Layout.Bands[0].Columns["Type"].MaxWidth = 50;
			//Progress
			e.Layout.Bands[0].Columns["Progress"].MinWidth = installCaptureProgressCtl1.Width;
			e.Layout.Bands[0].Columns["Progress"].MaxWidth = installCaptureProgressCtl1.Width;
			e.Layout.Bands[0].Columns["Progress"].EditorComponent = installCaptureProgressEditor;
			e.Layout.Bands[0].Columns["Progress"].AllowRowFiltering = DefaultableBoolean.False;
			//Library / Group
			e.Layout.Bands[0].Columns["Group"].MinWidth = groupCtl1.Width;
			e.Layout.Bands[0].Columns["Group"].MaxWidth = groupCtl1.Width;
			e.Layout.Bands[0].Columns["Group"].EditorComponent = groupEditor;
			e.Layout.Bands[0].Columns["Group"].Layout.BorderStyle = UIElementBorderStyle.Solid;
			e.Layout.Bands[0].Columns["Group"].Layout.BorderStyleCaption = UIElementBorderStyle.Solid;
			e.Layout.Bands[0].Columns["Group"].AllowRowFiltering = DefaultableBoolean.False;
			//FullLog
			e.Layout.Bands[0].Columns["FullLog"].MinWidth = 20;
			e.Layout.Bands[0].Columns["FullLog"].MaxWidth = 35;
			e.Layout.Bands[0].Columns["FullLog"].CellAppearance.ImageHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["FullLog"].Header.Caption = Resources.ImportForm_gridInstallCapture_InitializeLayout_Log;
			e.Layout.Bands[0].Columns["FullLog"].AllowRowFiltering = DefaultableBoolean.False;
			//VM
			e.Layout.Bands[0].Columns["VM"].MinWidth = installCaptureVMStatusCtl1.Width;
			e.Layout.Bands[0].Columns["VM"].MaxWidth = installCaptureVMStatusCtl1.Width;
			e.Layout.Bands[0].Columns["VM"].CellAppearance.ImageHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["VM"].EditorComponent = installCaptureVMStatusEditor;
			e.Layout.Bands[0].Columns["VM"].AllowRowFiltering = DefaultableBoolean.False;
			
			//hidden columns
			e.Layout.Bands[0].Columns["ID"].Hidden = true;
			e.Layout.Bands[0].Columns[processingfileToken].Hidden = true;
			e.Layout.Bands[0].Columns["StatusId"].Hidden = true;

			//cell activation
			e.Layout.Bands[0].Columns["ID"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[0].Columns[selectedToken].CellActivation = Activation.AllowEdit;//editable
			e.Layout.Bands[0].Columns["Status"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[0].Columns["Filename"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[0].Columns["Path"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[0].Columns["Type"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[0].Columns["FullLog"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[0].Columns["VM"].CellActivation = Activation.NoEdit;

			//install capture detail
			e.Layout.Bands["Install Capture_Detail"].Override.RowSelectors = DefaultableBoolean.False;
			e.Layout.Bands["Install Capture_Detail"].Override.RowSelectorNumberStyle = RowSelectorNumberStyle.SequentialNumber;
			e.Layout.Bands["Install Capture_Detail"].ColHeadersVisible = false;
			e.Layout.Bands["Install Capture_Detail"].Columns["InstallCaptureChild"].EditorComponent = installCaptureChildEditor;
			e.Layout.Bands["Install Capture_Detail"].Columns["ID"].Width = 10;
			e.Layout.Bands["Install Capture_Detail"].Columns["ID"].Hidden = true;
			e.Layout.Bands["Install Capture_Detail"].PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows);
			e.Layout.CaptionVisible = DefaultableBoolean.False;
			//autosize
			e.Layout.Override.RowSizing = RowSizing.AutoFixed;
		}

		private void gridInstallCapture_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// The first cell is made read-only and shown grey when selected.
			e.Row.Cells[0].Activation = Activation.NoEdit;
			e.Row.Cells[0].ActiveAppearance = null;
			e.Row.Cells[0].SelectedAppearance.BackColor = Color.LightGray;

			// Path is bold when the file's full path is a key in _source_app_lookup.
			if (e.Row.Cells.Exists(processingfileToken))
			{
				ProcessingFile file = e.Row.Cells[processingfileToken].Value as ProcessingFile;
				e.Row.Cells["Path"].Appearance.FontData.Bold = _source_app_lookup.ContainsKey(file.FileFullName) ? DefaultableBoolean.True : DefaultableBoolean.False;
			}

			//Expand rows when required
			if (e.Row.Band.Index == 0)
				e.Row.ExpandAll();

			e.Row.CollapseAll();
		}

		private void gridInstallCapture_MouseEnterElement(object sender, UIElementEventArgs e)
		{
			UltraGridCell cell = e.Element.GetContext(typeof(UltraGridCell)) as UltraGridCell;

			toolTip1.Active = false;

			// The tooltip appears only over a VM cell of a data row whose VM flag is true.
			if (cell != null && cell.Column.Key == "VM" && cell.Row.Index >= 0 && (bool)((DataRowView)cell.Row.ListObject)["VM"])
			{
				toolTip1.Show("Requiring your input", gridInstallCapture);
				toolTip1.Active = true;
			}

			HandleElementTooltip(e);
		}

		#endregion

		#region LogViewForm Callback Methods

		/// <summary>
		/// Hides the log.
		/// </summary>
		private void HideLog()
		{
			// Clearing CurrentLogRow means the next DisplayLogView for the same file shows the log
			// again instead of hiding it.
			CurrentLogRow = null;

			logViewForm.Hide();
		}

		/// <summary>
		/// Displays the log view.
		/// </summary>
		/// <param name="file">The file.</param>
		private void DisplayLogView(ProcessingFile file)
		{
			// Clicking the log cell of the file already shown hides the log, and so does a null
			// file. Any other file refreshes the content and brings the log window to the front.
			if (file != null && file != CurrentLogRow)
			{
				CurrentLogRow = file;
				RefreshLogContent(file);

				logViewForm.Show();
				logViewForm.Text = file.FileName;
				logViewForm.BringToFront();
			}
			else
			{
				HideLog();
			}
		}

		#endregion

		#endregion
	}
}
