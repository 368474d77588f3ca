/*
 * Exports a batch of reports to disk as one step of a wizard, with a live progress display. On
 * activation a background worker turns the wizard's chosen modules, report levels, applications
 * and formats into a flat list of ReportInfo jobs. It then exports the jobs one by one as PDF, CSV
 * or MHT files through the reporting web services and facades. Each job is reported back to the UI
 * thread, which logs it and advances the progress bar and counter while a timer shows elapsed
 * time. Per-job failures are kept on the job and become the worker's result, so the completion
 * handler can show an error count.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Applications;
using BriveTor.ASM.Properties;

using Application = BriveTor.ASM.Common.WebServices.Application;
using Action = System.Action;

namespace BriveTor.ASM.Export
{
	public class BatchExportProgressPage : WizardPageBase
	{
		/// <summary>
		/// Snapshot of the modules being exported. It is refilled at the start of each DoWork and
		/// read only by GetModuleName to turn an identifier into a display name.
		/// </summary>
		private List<RuleModule> _ruleModules = new List<RuleModule>();
		/// <summary>
		/// Passed by reference to LicensingFacade.ReadUses on every preparation, so whatever value
		/// that call leaves here is carried into the next run.
		/// </summary>
		private string _lastLicenseHash = string.Empty;

		/// <summary>
		/// Values sent as FRMKEY_RESOLUTION by ExportCSVtoPath; the two summary values are used
		/// only when its is_summary argument is true.
		/// </summary>
		const string REPORT_SUMMARY_CSV = "app_group_summary_csv";
		const string REPORT_ISSUE_DETAIL_CSV = "app_detail_csv";
		const string REPORT_ACTION_DETAIL_CSV = "action_detail_csv";
		const string REPORT_ACTION_SUMMARY_CSV = "action_summary_csv";

		/// <summary>
		/// Time of day when the run started; timer_Tick subtracts it from the current time of day
		/// to show elapsed time.
		/// </summary>
		TimeSpan _startTime;

		private IContainer components;
		private BackgroundWorker backgroundReportExporter;
		private ProgressBar progressBar;
		private TextBox txtLog;
		private Label lblElapsedTime;
		private Label lblExportedReports;
		private Label lblCountExportedReports;
		private Label lblCountElapsedTime;
		private System.Windows.Forms.Timer timer;

		public BatchExportProgressPage()
			: base(Resources.Progress,
						 Resources.ExportingReports,
						 Resources.LearnAboutReportExport,
						 UIHelper.HelpMapping.IDD_BATCH_EXPORT_EXPORT_PROGRESS)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Typed view of the base Data, cast to BatchExportGlobalData; the getter throws
		/// InvalidCastException if Data holds another type.
		/// </summary>
		public BatchExportGlobalData DAta
		{
			get { return (BatchExportGlobalData)Data; }
			set { Data = value; }
		}

		public override void Activate()
		{
			// RunWorkerAsync throws if the worker is already running, so re-entering the page
			// during an export only re-attaches the host handlers and does not start a second run.
			if (!this.backgroundReportExporter.IsBusy)
			{
				this.timer.Stop();
				this.timer.Start();
				this.lblCountElapsedTime.Text = "0";
				// Elapsed-time state is reset before the worker starts so the first tick measures
				// from this run.
				this._startTime = DateTime.Now.TimeOfDay;
				// The worker receives Data as e.Argument, so DoWork reads its input without
				// touching the page's properties.
				backgroundReportExporter.RunWorkerAsync(Data);
			}
			this.Host.OnCancelled += new Action(this.Host_OnCancelled);
			this.Host.OnFinished += new Action(this.Host_OnFinished);
			base.Activate();
		}

		/// <summary>
		/// While an export runs, finishing only requests cancellation; the worker stops after the
		/// job in progress.
		/// </summary>
		void Host_OnFinished()
		{
			if (this.backgroundReportExporter.IsBusy)
			{
				this.backgroundReportExporter.CancelAsync();
			}
		}

		/// <summary>
		/// The first cancel during a run only requests a stop and leaves the form open; a cancel
		/// once the worker is idle closes the parent form.
		/// </summary>
		void Host_OnCancelled()
		{
			if (this.backgroundReportExporter.IsBusy)
			{
				this.backgroundReportExporter.CancelAsync();
				return;
			}
			if (ParentForm != null)
			{
				ParentForm.Close();
			}
		}

		/// <summary>
		/// One export job: a report level, a module, a format and, for per-application levels, the
		/// application. Exception is set when exporting the job throws.
		/// </summary>
		private class ReportInfo
		{
			public ReportType ReportType { get; set; }
			public RuleModule Module { get; set; }
			public string Application { get; set; }
			public int? ApplicationId { get; set; }
			public string ApplicationVersion { get; set; }

			public string Path { get; set; }
			public ExportType ExportType { get; set; }

			public Exception Exception { get; set; }
		}

		public override ButtonConfiguration InitialButtonConfiguration
		{
			// Only Cancel is offered while exporting; the completion handler switches the host to
			// Close.
			get { return ButtonConfiguration.Cancel; }
		}

		/// <summary>
		/// Runs on the UI thread after DoWork ends. The result holds one entry per job, null for a
		/// success, or a single exception if preparation failed. For example, 5 jobs with 2
		/// failures log the "with X errors" message with 2.
		/// </summary>
		private void backgroundReportExporter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			var host = (WizardHostWorkFlowForm)Host;
			if (!e.Cancelled)
			{
				var data = e.Result as List<Exception>;
				if (data != null && data.Any(x => x != null))
				{
					UpdateLog("\r\n" + "------------" + "\r\n" + string.Format(Resources.ReportExportCompletedAtTimeWithXErrors, DateTime.Now.ToString(), data.Count(x => x != null)));
				}
				else
				{
					UpdateLog("\r\n" + "------------" + "\r\n" + string.Format(Resources.ReportExportCompletedAtTime, DateTime.Now.ToString()));
				}
			}
			else
			{
				// RunWorkerCompletedEventArgs.Result throws when the run was cancelled, so this
				// branch does not read it.
				UpdateLog("\r\n" + "------------" + "\r\n" + string.Format("Cancelled. " + Resources.ReportExportCompletedAtTime, DateTime.Now.ToString()));
			}
			timer.Stop();
			// The bar is filled whatever the outcome, and ForceClose lets the host close the form
			// without further checks.
			progressBar.Value = progressBar.Maximum;
			host.SetButtonStates(ButtonConfiguration.Close);
			host.ForceClose = true;
		}

		/// <summary>
		/// Called both from the UI thread and from worker code such as ExportSummaryPdf; Invoke
		/// marshals the append onto the UI thread when needed.
		/// </summary>
		private void UpdateLog(string message)
		{
			if (txtLog.InvokeRequired)
			{
				txtLog.Invoke(new MethodInvoker(() => txtLog.AppendText(message + Environment.NewLine)));
			}
			else
			{
				txtLog.AppendText(message + Environment.NewLine);
			}
		}

		/// <summary>
		/// Runs on the UI thread. A string state is logged as it is. A ReportInfo state is logged
		/// as an error if its Exception is set; otherwise the job is logged and the bar moves one
		/// step, with the label showing value/maximum, e.g. "3/10".
		/// </summary>
		private void backgroundReportExporter_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (e.UserState is string)
			{
				UpdateLog(e.UserState.ToString());
			}

			if (e.UserState is ReportInfo)
			{
				// Export posts the same ReportInfo object before and after a failure, so this
				// handler sees whatever Exception holds at the moment the message is handled.
				var report = (ReportInfo)e.UserState;
				string entryLog = "";
				entryLog += string.IsNullOrWhiteSpace(report.Application) ? "" : report.Application + ", ";
				entryLog += report.Module != null ? report.Module.Name + ", " : "";
				entryLog += ReportHelper.ReportRepresentatives[report.ReportType].Name + ", ";
				entryLog += report.ExportType;
				if (report.Exception != null)
				{
					UpdateLog(report.Exception.Message);
					UpdateLog("Unable to export " + report.ExportType + " into : " + report.Path + ". The following error occurred: " + report.Exception.Message);
				}
				else
				{
					UpdateLog("Exporting : " + entryLog);
					progressBar.Increment(1);
					lblCountExportedReports.Text = progressBar.Value + "/" + progressBar.Maximum;
				}
			}
		}

		/// <summary>
		/// Runs on the worker thread. The module cache is filled before anything else so
		/// GetModuleName can resolve names during the export. If preparation throws, for example
		/// because no licensing details exist, the exception is logged with progress 100 and
		/// becomes the only entry of the result.
		/// </summary>
		private void backgroundReportExporter_DoWork(object sender, DoWorkEventArgs e)
		{
			List<Exception> exceptions = new List<Exception>();

			var passData = (BatchExportGlobalData)e.Argument;
			UpdateReportModulesCache(passData.Modules);
			try
			{
				var reportsToExport = PrepareReportsToExport(passData);

				// Controls belong to the UI thread, so the bar maximum and the counter label are
				// set through Invoke, which waits until each update is done.
				progressBar.Invoke(new MethodInvoker(() => { progressBar.Maximum = reportsToExport.Count; }));

				lblCountExportedReports.Invoke(new MethodInvoker(() => lblCountExportedReports.Text = string.Format("{0}/{1}", 0, reportsToExport.Count)));
				backgroundReportExporter.ReportProgress(0, "Reports to export: " + reportsToExport.Count);
				// Cancellation is checked once after preparation, so a stop requested while jobs
				// are being built ends the run before any file is written.
				if (backgroundReportExporter.CancellationPending)
				{
					e.Cancel = true;
					return;
				}

				Export(reportsToExport, passData, e);

				// The result holds one entry per job, in job order, with null for each success.
				exceptions = reportsToExport.Select(r => r.Exception).ToList();
			}
			catch (Exception ex)
			{
				exceptions.Add(ex);
				backgroundReportExporter.ReportProgress(100, ex.Message);
			}

			e.Result = exceptions;
		}


		/// <summary>
		/// Runs jobs one after another. Each job is announced with its list index as the progress
		/// value, although the handler ignores that value. A failing job is caught here, so the
		/// remaining jobs still run. Cancellation is checked only after each job finishes.
		/// </summary>
		private void Export(List<ReportInfo> reportsToExport, BatchExportGlobalData passData, DoWorkEventArgs e)
		{
			foreach (ReportInfo r in reportsToExport)
			{
				try
				{
					backgroundReportExporter.ReportProgress(reportsToExport.IndexOf(r), r);
					ExportReport(r, passData.BatchExportDir, passData.SelectionId);
				}
				catch (Exception ex)
				{
					r.Exception = ex;
					backgroundReportExporter.ReportProgress(0, r);
				}
				if (backgroundReportExporter.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
			}
		}

		private void ExportReport(ReportInfo report, string dir, int selectionId)
		{
			// The session's current report identifier is set to this job's module before any
			// export call is made.
			UserProfile.Instance.SessionData.CurrentReportIdentifier = report.Module.Identifier;

			string folder = PathFor(report, dir);

			if (!Directory.Exists(folder))
				Directory.CreateDirectory(folder);

			// The extension is "csv" for PlainText and otherwise the enum name, so a Pdf job gets
			// ".Pdf" and an Mht job gets ".Mht". Invalid file-name characters in the parts are
			// replaced first.
			string reportName = ReportExportNames.GetReportName(report.ReportType, CleanFileString(report.Module.Name), CleanFileString(report.Application), CleanFileString(report.ApplicationVersion))
				+ "." + ((report.ExportType == ExportType.PlainText) ? "csv" : report.ExportType.ToString());

			if (report.ExportType == ExportType.Pdf)
			{
				ExportSummaryPdf(Path.Combine(folder, reportName), report.Module.Identifier, selectionId);
			}

			if (report.ExportType == ExportType.PlainText)
			{
				SafeExportCSV(folder,reportName, report.Module.Identifier, report.ReportType, selectionId, report.ApplicationId);
			}

			if (report.ExportType == ExportType.Mht)
			{
				SafeExportMHT(Path.Combine(folder, reportName),report.ApplicationId, report.ReportType, report.Module, selectionId);
			}
		}

		/// <summary>
		/// Overview, Summary and App levels download CSV text straight from the report URL. Every
		/// other level goes through ExportCSVtoPath, which asks the report facade for a CSV file.
		/// </summary>
		private void SafeExportCSV(string folder, string filename, string reportIdentifier, ReportType level, int selectionId, int? applicationid)
		{
			switch (level)
			{
				case ReportType.OverviewSummary:
				case ReportType.Summary:
				case ReportType.App:
					{
						ModuleImageConfiguration imageDependenciesforProfileModuleByName = null;
						string reportKey = ReportHelper.ReportRepresentatives[level].Identifier;
						int? imageIdInt = null;
						int? preImageIdInt = null;

						// The overview keeps the representative identifier as its key and sends no
						// image IDs. Other levels use the module identifier and the image IDs from
						// the "default" profile configuration.
						if (level != ReportType.OverviewSummary)
						{
							imageDependenciesforProfileModuleByName = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", reportIdentifier);
							reportKey = reportIdentifier;

							if (imageDependenciesforProfileModuleByName != null)
							{
								if (imageDependenciesforProfileModuleByName.Image != null)
									imageIdInt = imageDependenciesforProfileModuleByName.Image.Imageid;

								if (imageDependenciesforProfileModuleByName.PreImage != null)
									preImageIdInt = imageDependenciesforProfileModuleByName.PreImage.Imageid;
							}
						}
						var coreReportData = new CoreReportData(level, reportKey);
						var url = WebServiceFactory.WebServicesBaseUrl + ReportHelper.BuildReportRequest(coreReportData, imageIdInt, preImageIdInt, UserProfile.Instance.Session, "", null, null);
						var urlExt = new UriExt(url);
						// UpdateQueryPair sets the export type and selection on the built request
						// URL.
						urlExt.UpdateQueryPair("FRMKEY_EXPORT_TYPE", ExportType.PlainText);
						urlExt.UpdateQueryPair("FRMKEY_SELECTION", selectionId);

						var csvText = HtmlHelper.DownloadString(urlExt.Url);

						// The file is written as UTF-8 and replaces any existing file of that
						// name.
						File.WriteAllText(Path.Combine(folder, filename), csvText, System.Text.Encoding.UTF8);
					}
					break;
				default:
					// omit is passed as is_summary, so the detail resolution is chosen:
					// ModuleReport gets the issue detail value and other levels get the action
					// detail value.
					bool omit = false;
					bool is_issue_export = level == ReportType.ModuleReport;
					ExportCSVtoPath(folder, filename, is_issue_export, omit, reportIdentifier, applicationid);
					break;
			}
		}

		/// <summary>
		/// The query always carries the module identifier plus one resolution value. In the detail
		/// branch, nothing is written unless the session's current module is licensed.
		/// </summary>
		private void ExportCSVtoPath(string folder, string filename, bool is_issue_export, bool is_summary, string reportIdentifier, int? applicationid)
		{
			Directory.CreateDirectory(folder);

			NameValueCollection query = new NameValueCollection();
			query.Add("FRMKEY_MODULE_ID", reportIdentifier);

			if (is_summary)
			{
				if (reportIdentifier == "overview_summary")
				{
					query.Add("FRMKEY_RESOLUTION", "overview");
				}
				else
				{
					query.Add("FRMKEY_RESOLUTION", is_issue_export ? REPORT_SUMMARY_CSV : REPORT_ACTION_SUMMARY_CSV);
				}
				ExportCsvRaw(query, 0, Path.Combine(folder, filename), reportIdentifier, applicationid);
			}
			else
			{
				query.Add("FRMKEY_RESOLUTION", is_issue_export ? REPORT_ISSUE_DETAIL_CSV : REPORT_ACTION_DETAIL_CSV);

				if (UserProfile.Instance.SessionData.CurrentModule.Licensed)
				{
					ExportCsvRaw(query, 0, Path.Combine(folder, filename), reportIdentifier, applicationid);
				}
			}
		}

		/// <summary>
		/// A maxApps of 0 means GetApplications never asks about the number of applications. When
		/// an application id is given only that application is requested, but GetApplications must
		/// still return a non-null list or no file is produced.
		/// </summary>
		private void ExportCsvRaw(NameValueCollection query, int maxApps, string destinationFile, string reportIdentifier, int? applicationid)
		{
			int? preImageID;
			int? postImageID;
			GetOsImageIds(reportIdentifier, out preImageID, out postImageID);

			var appIDs = GetApplications(maxApps);

			if (appIDs != null)
			{
				string csvPath = "";
				if (applicationid != null)
					csvPath = ReportFacade.GetCsvReportNonUi(new List<int> { applicationid.Value }, query, preImageID, postImageID);
				else
					csvPath = ReportFacade.GetCsvReportNonUi(appIDs, query, preImageID, postImageID);

				if (csvPath != null)
					HtmlHelper.DownloadFileAsync(csvPath, destinationFile);
			}
		}

		/// <summary>
		/// Clears both outputs first, so the values come only from the profile's image
		/// configuration.
		/// </summary>
		private static void GetOsImageIds(string reportIdentifier, out int? preImageID, out int? postImageID)
		{
			preImageID = null;
			postImageID = null;

			GetOSImageIDs(reportIdentifier, ref preImageID, ref postImageID);
		}

		/// <summary>
		/// Fills only values that are still unset: PreImage gives the pre ID and Image gives the
		/// post ID. A missing configuration leaves both unchanged.
		/// </summary>
		private static void GetOSImageIDs(string reportIdentifier, ref int? preImageID, ref int? postImageID)
		{
			ModuleImageConfiguration imageDependenciesforProfileModuleByName = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", reportIdentifier);
			if (imageDependenciesforProfileModuleByName == null) return;
			if (!preImageID.HasValue && imageDependenciesforProfileModuleByName.PreImage != null)
				preImageID = imageDependenciesforProfileModuleByName.PreImage.Imageid;
			if (!postImageID.HasValue && imageDependenciesforProfileModuleByName.Image != null)
				postImageID = imageDependenciesforProfileModuleByName.Image.Imageid;
		}

		/// <summary>
		/// Uses the user's default selection when it has any entries. Otherwise it takes all
		/// "reportviewer" applications. If maxApps is non-zero and there are more applications than
		/// that, the user is asked first; answering No switches view and returns null. For example,
		/// 60000 applications against a cap of 50000 prompts, while a cap of 0 never prompts.
		/// </summary>
		private List<int> GetApplications(int maxApps)
		{
			List<int> appIDs = null;

			List<int> sel = UserFacade.GetSelection(Selection.Default);
			if (sel.Any())
			{
				appIDs = new List<int>(sel);
			}
			else
			{
				bool licensed = false;
				Application[] applications = ApplicationFacade.GetAllApplications("reportviewer", ref licensed);
				if (applications != null && applications.Length > 0)
				{
                    if (maxApps != 0 && applications.Length > maxApps)
                    {
                        DialogResult dr = MessageBox.Show(string.Format("There are no selected applications, would you like to create a report for all existing {0} applications?", applications.Length), "Applications Selection", MessageBoxButtons.YesNo);
                        if (dr == System.Windows.Forms.DialogResult.Yes)
                        {
                            appIDs = applications.Select(app => app.Id).ToList();
                        }
                        else
                        {
                            ((ASMParent)Parent).SwitchView(typeof(ApplicationForm), false);
                            return null;
                        }
                    }
                    else
				        appIDs = applications.Select(app => app.Id).ToList();
                }
				else
				{
					// With no "reportviewer" applications, "relationship1" applications decide
					// what happens next: none gives a warning and null. Otherwise the user may
					// export the stale analysed applications; choosing Cancel leaves the result
					// null.
					licensed = false;
					applications = ApplicationFacade.GetAllApplications("relationship1", ref licensed);
					if (applications.Length == 0)
					{
						MessageBox.Show("There are no applications imported", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return null;
					}

					DialogResult result = MessageBox.Show("There are no selected applications and the current report is Stale, would you like to create a report for all existing applications", "Warning",
						MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

					if (result == DialogResult.OK)
					{
						var aps = ApplicationFacade.GetAllStaleAnalysedApplicationsWithGui(this.ParentForm, false, "reportviewerstale", out licensed);
						appIDs = aps.Select(app => app.Id).ToList();
					}
				}
			}
			return appIDs;
		}

		/// <summary>
		/// Linear search of the cached modules; returns the identifier itself when no module
		/// matches.
		/// </summary>
		private string GetModuleName(string moduleID)
		{
			foreach (var module in _ruleModules)
			{
				if (module.Identifier == moduleID)
					return module.Name;
			}

			return moduleID;
		}

		/// <summary>
		/// Builds a PDF summary for up to 50000 applications and writes the returned bytes to the
		/// given path. With an empty path, the file goes under the application-data folder and is
		/// named from the module name and a friendly id. Write errors are logged and rethrown, so
		/// Export records them on the job.
		/// </summary>
		private void ExportSummaryPdf(string path, string reportIdentifier, int selectionId)
		{
			int? preImageID;
			int? postImageID;
			GetOsImageIds(reportIdentifier, out preImageID, out postImageID);
			var appIDs = GetApplications(50000);

            if (appIDs != null)
            {
				FileStream file = null;
				BinaryWriter binaryWriter = null;

				var query = new NameValueCollection()
                    {
                        {"FRMKEY_MODULE_ID", reportIdentifier},
                        {"FRMKEY_RESOLUTION", "pdf_summary"},
                        {"FRMKEY_PAGE", 0.ToString()},
                        {"FRMKEY_SELECTION", selectionId.ToString()},
                        {"Time", DateTime.Now.ToString()}
                    };

                var pdfReport = ReportFacade.GetPdfReport(ParentForm, appIDs, query, preImageID, postImageID, false, true);

                if (pdfReport != null)
                {
					string module;
					try
					{
						module = GetModuleName(reportIdentifier);
					}
					catch (Exception)
					{
						module = string.Empty;
					}

                    string pdfPath;
                    if (!string.IsNullOrEmpty(path))
                    {
                        pdfPath = path;
                    }
                    else
                    {
                        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                  "BriveTor\\LanroNia");
                        Directory.CreateDirectory(folder);
                        var fileName = string.Format("BriveTor Profile Report for " + module.Replace("/", "_") + " {0}.pdf",
                                                     ExportHelper.GetFriendlyFileId());
						pdfPath = Path.Combine(folder, fileName);
                    }
                    try
                    {
                        // FileMode.Create replaces any existing file at this path.
                        file = new FileStream(pdfPath, FileMode.Create, FileAccess.Write);
                        binaryWriter = new BinaryWriter(file);
                        binaryWriter.Write(pdfReport);
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception("ReportViewer encountered an error while saving a pdf file", ex);
                        throw;
                    }
                    finally
                    {
                        if (file != null)
                        {
                            file.Close();
                        }
                        if (binaryWriter != null)
                        {
                            binaryWriter.Close();
                        }
					}
					// The missing-file warning appears only when the default folder was used.
					if (!File.Exists(pdfPath) && path == string.Empty)
					{
						UpdateLog("The was a problem creating the PDF output file check folder permissions.");
					}
				}
			}
		}

		/// <summary>
		/// Updates the cached rule modules.
		/// </summary>
		/// <param name="modules">The rule modules to cache.</param>
		private void UpdateReportModulesCache(IEnumerable<RuleModule> modules)
		{
			// ToList builds a new list, so the cache holds the modules as they were when the run
			// started.
			_ruleModules = modules.ToList();
		}

		/// <summary>
		/// Replaces each character that Path.GetInvalidFileNameChars reports with '_' and turns
		/// null into an empty string. For example, on Windows "A/B:C" becomes "A_B_C".
		/// </summary>
		private static string CleanFileString(string input)
		{
			if (input == null) return string.Empty;
			string clean = input;
			foreach (var invalidChar in Path.GetInvalidFileNameChars())
			{
				clean = clean.Replace(invalidChar, '_');
			}
			return clean;
		}

		/// <summary>
		/// The overview goes in the export root. Summary and App go in a subfolder named after the
		/// module. AppReport and ModuleReport go one level deeper in "Applications Reports". Any
		/// other level, such as Action, goes in the root.
		/// </summary>
		private string PathFor(ReportInfo report, string dir)
		{
			if (report.ReportType == ReportType.OverviewSummary)
				return dir;

			if ((report.ReportType == ReportType.Summary || report.ReportType == ReportType.App))
				return Path.Combine(dir, report.Module.Name);

			if (report.ReportType == ReportType.AppReport || report.ReportType == ReportType.ModuleReport)
				return Path.Combine(Path.Combine(dir, report.Module.Name), "Applications Reports");

			return dir;
		}

		/// <summary>
		/// Exports one report as MHT. For a per-application report, it returns without writing
		/// anything if the application has no "analyzed_date" attribute for this module. The page
		/// size is set to the largest int so the whole report comes back as one HTML page. That
		/// HTML is then packed into the MHT file, with a file in the user's temp location as the
		/// working copy.
		/// </summary>
		private static void SafeExportMHT(string pathToMht, int? appSID, ReportType reportType, RuleModule module, int selectionId)
		{
			// if exporting for an application that has not been analysed for this module, do nothing
			if (appSID != null && (reportType == ReportType.ModuleReport || reportType == ReportType.AppReport))
			{
				var attributes = ApplicationFacade.GetAttributeValuesForApplication(appSID.Value);
				if (attributes.FirstOrDefault(a => a.UniqueIdentifier == "analyzed_date" && a.ModuleID == module.Id) == null)
					return;
			}

			UserProfile.Instance.SessionData.CurrentReportIdentifier = module.Identifier;

			var coreReportData = new CoreReportData(reportType, module.Identifier);

			var imageDependenciesforProfileModuleByName = PlatformFacade.GetImageDependenciesforProfileModuleByName("default", coreReportData.RuleModuleIdentifier);
			int? imageIdInt = null;
			int? preImageIdInt = null;

			if (imageDependenciesforProfileModuleByName != null)
			{
				if (imageDependenciesforProfileModuleByName.Image != null)
					imageIdInt = imageDependenciesforProfileModuleByName.Image.Imageid;

				if (imageDependenciesforProfileModuleByName.PreImage != null)
					preImageIdInt = imageDependenciesforProfileModuleByName.PreImage.Imageid;
			}

			var url = ReportHelper.BuildReportRequest(coreReportData, imageIdInt,
				preImageIdInt, UserProfile.Instance.Session, "", null, null);

			var urlExt = new UriExt(WebServiceFactory.WebServicesBaseUrl + url);

			// A per-application request without a customisation key gets Int32.MinValue as its
			// customisation value.
			if (appSID != null && !url.Contains("FRMKEY_CUSTOMISATION"))
				urlExt.AddQueryPair("FRMKEY_CUSTOMISATION", Int32.MinValue.ToString());

			urlExt.AddQueryPair("FRMKEY_PAGE_SIZE", Int32.MaxValue).AddQueryPair("FRMKEY_EXPORT_TYPE", ExportType.Html);
			urlExt.AddQueryPair("FRMKEY_SELECTION", selectionId);
			if (appSID != null)
				urlExt.AddQueryPair("FRMKEY_APP_SID", appSID.Value);

			var contents = HtmlHelper.DownloadString(urlExt.Url);

			var fileName = string.Format("BriveTor MHT Export Report [{0}].htm", ExportHelper.GetFriendlyFileId());
			var fullpath = Path.Combine(UserProfile.Instance.FilesTempLocation, fileName);
			ExportHelper.ExportToMHT(contents, urlExt.Url, pathToMht, fullpath);
		}

		/// <summary>
		/// Prepares global export data to be exported.
		/// </summary>
		private List<ReportInfo> PrepareReportsToExport(BatchExportGlobalData passData)
		{
			// check licenses
			var uses = BriveTor.ASM.Facades.LicensingFacade.ReadUses(null, ref _lastLicenseHash);
			if (uses == null)
			{
				// Thrown before any job is built; DoWork catches it and reports it as the run's
				// only error.
				throw new Exception("Licensing details have not been provided.");
			}

			// An application counts as licensed for a module when any license use pairs its id
			// with the module's product name.
			Func<int, string, bool> isAppLicensed = delegate(int appSid, string productIdentifier)
			{
				foreach (var use in uses)
				{
					if (use.AppSID == appSid && use.ProductIdentifier == productIdentifier)
						return true;
				}

				return false;
			};

			var reportsToExport = new List<ReportInfo>();

			// Format is treated as a flags value and split into its individual members.
			var exportFormats = ExtractExportFormats(passData.Format);

			if (passData.ReportLevels.Contains(ReportType.OverviewSummary))
			{
				foreach (ExportType export in exportFormats)
				{
					if (export == ExportType.Mht || export == ExportType.PlainText)
					{
						reportsToExport.Add(new ReportInfo() { ExportType = export, ReportType = ReportType.OverviewSummary, Module = new RuleModule { Identifier = "overview_suammry", Name = BriveTor.ASM.Common.Reporting.ReportExportNames.Constants.Overview } });
					}
				}
			}

			foreach (var module in passData.Modules)
			{
				foreach (var rl in passData.ReportLevels)
				{
					if (rl != ReportType.OverviewSummary)
					{
						if (rl == ReportType.Action)
						{
							reportsToExport.Add(new ReportInfo()
							{
								ExportType = ExportType.Mht,
								ReportType = rl,
								Module = module,
							});
						}
						if (rl == ReportType.Summary || rl == ReportType.App)
						{
							foreach (ExportType export in exportFormats)
							{
								if (export == ExportType.Mht || export == ExportType.PlainText || (export == ExportType.Pdf && rl == ReportType.App))
								{
									reportsToExport.Add(new ReportInfo()
									{
										ExportType = export,
										ReportType = rl,
										Module = module,
									});
								}
							}
						}
						if (rl == ReportType.AppReport || rl == ReportType.ModuleReport)
						{
							foreach (var app in passData.Applications)
							{
								if (isAppLicensed(app.Id, module.ProductName))
								{
									foreach (ExportType export in exportFormats)
									{
										if (export == ExportType.Mht || export == ExportType.PlainText)
										{
											reportsToExport.Add(new ReportInfo()
											{
												ExportType = export,
												ReportType = rl,
												Module = module,
												Application = app.Name,
												ApplicationId = app.Id,
												ApplicationVersion = app.VersionString,
											});
										}
									}
								}
							}
						}
					}
				}
			}

			return reportsToExport;
		}

		/// <summary>
		/// Returns each defined enum value whose flag is set in formats. Contains keeps out a value
		/// that two member names share. A member equal to zero is always included, because HasFlag
		/// of zero is true.
		/// </summary>
		private List<Enum> ExtractExportFormats(Enum formats)
		{
			List<Enum> rst = new List<Enum>();
			foreach (Enum val in Enum.GetValues(formats.GetType()))
			{
				if (formats.HasFlag(val) && !rst.Contains(val))
				{
					rst.Add(val);
				}
			}
			return rst;
		}

		void timer_Tick(object sender, EventArgs e)
		{
			// Shown as days.hours:minutes:seconds, so 65 seconds appears as "0.00:01:05".
			lblCountElapsedTime.Text = ((DateTime.Now.TimeOfDay) - this._startTime).ToString("d\\.hh\\:mm\\:ss");
		}

		protected override void Dispose(bool disposing)
		{
			// components owns the timer, so disposing it stops and releases the timer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(BatchExportProgressPage));
			this.backgroundReportExporter = new BackgroundWorker();
			this.progressBar = new ProgressBar();
			this.txtLog = new TextBox();
			this.lblElapsedTime = new Label();
			this.lblExportedReports = new Label();
			this.lblCountExportedReports = new Label();
			this.lblCountElapsedTime = new Label();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// backgroundReportExporter
			// 
			this.backgroundReportExporter.WorkerReportsProgress = true;
			this.backgroundReportExporter.WorkerSupportsCancellation = true;
			this.backgroundReportExporter.DoWork += new DoWorkEventHandler(this.backgroundReportExporter_DoWork);
			this.backgroundReportExporter.ProgressChanged += new ProgressChangedEventHandler(this.backgroundReportExporter_ProgressChanged);
			this.backgroundReportExporter.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundReportExporter_RunWorkerCompleted);
			// 
			// progressBar
			// 
			resources.ApplyResources(this.progressBar, "progressBar");
			this.progressBar.Name = "progressBar";
			// 
			// txtLog
			// 
			this.txtLog.BackColor = System.Drawing.SystemColors.ControlLightLight;
			resources.ApplyResources(this.txtLog, "txtLog");
			this.txtLog.Name = "txtLog";
			this.txtLog.ReadOnly = true;
			// 
			// lblElapsedTime
			// 
			resources.ApplyResources(this.lblElapsedTime, "lblElapsedTime");
			this.lblElapsedTime.Name = "lblElapsedTime";
			// 
			// lblExportedReports
			// 
			resources.ApplyResources(this.lblExportedReports, "lblExportedReports");
			this.lblExportedReports.Name = "lblExportedReports";
			// 
			// lblCountExportedReports
			// 
			resources.ApplyResources(this.lblCountExportedReports, "lblCountExportedReports");
			this.lblCountExportedReports.Name = "lblCountExportedReports";
			// 
			// lblCountElapsedTime
			// 
			resources.ApplyResources(this.lblCountElapsedTime, "lblCountElapsedTime");
			this.lblCountElapsedTime.Name = "lblCountElapsedTime";
			// 
			// timer
			// 
			this.timer.Tick += new EventHandler(this.timer_Tick);
			// 
			// BatchExportProgressPage
			// 
			this.Controls.Add(this.lblCountElapsedTime);
			this.Controls.Add(this.lblCountExportedReports);
			this.Controls.Add(this.lblExportedReports);
			this.Controls.Add(this.lblElapsedTime);
			this.Controls.Add(this.txtLog);
			this.Controls.Add(this.progressBar);
			this.Name = "BatchExportProgressPage";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
