// ReSharper disable InconsistentNaming
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Administration.Controls;
using BriveTor.ASM.Applications.Selection;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Dialogs;
using BriveTor.ASM.Facades;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Security;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Properties;
using System.Linq;
using System.Data;
using System.IO;
using Infragistics.Win.UltraWinChart;
using Infragistics.UltraChart.Resources;
using Infragistics.UltraChart.Shared.Styles;
using System.Drawing;
using Size = System.Drawing.Size;


namespace BriveTor.ASM.Administration
{
    public partial class AppComplexity : BaseForm
    {        
        /// <summary>
        /// The two customer-label constants are used only in the export, where every occurrence of
        /// the first text in the serialised report XML is replaced by the second before the
        /// transform runs.
        /// </summary>
        private const string BRIVETOR_CUSTOMER = "BriveTor Customer";
        private const string OBROTRO_CUSTOMER = "Obrotro Customer";

        /// <summary>
        /// Holds the state shared by the two pages and the export. Activated creates it fresh,
        /// LoadData fills the application and module lists, and OnNext adds thresholds and
        /// complexity counts. Every handler reads it, so none of them may run before Activated has
        /// created it.
        /// </summary>
        private PassData PassData { get; set; }

        /// <summary>
        /// Re-entry guard for the export handler; it is set before any work starts and cleared in
        /// the finally block, so a second click while the report is being built returns at once.
        /// </summary>
        private bool _wordExportInProgress = false;
        
        public ComplexityModel complexityVars;

        /// <summary>
        /// Tracks which page is showing; GoToModuleSelection and OnNext set it, and the thresholds
        /// handler checks it to decide whether the effort page must be rebuilt.
        /// </summary>
        public UserControl CurrentPage { get; set; }
		

        public AppComplexity()
            : base (HelpMapping.AppComplexity) 
        {
            // The designer controls must exist before the handlers below can be attached to them,
            // so InitializeComponent has to stay first.
            InitializeComponent();
            prevNextButtons.OnWordExport += new PrevNextButtons.WordExport(prevNextButtons_OnWordExport);
            prevNextButtons.OnSave += new PrevNextButtons.SaveSettings(prevNextButtons_OnSave);
            prevNextButtons.OnChangeSelection += new PrevNextButtons.ChangeSelection(prevNextButtons_OnChangeSelection);
            prevNextButtons.OnChangeThesholds += new PrevNextButtons.ChangeThesholds(prevNextButtons_OnChangeThesholds);
            prevNextButtons.OnNext += new PrevNextButtons.PreviousNext(prevNextButtons_OnNext);
            prevNextButtons.OnBack += new PrevNextButtons.PreviousNext(prevNextButtons_OnBack);
            // The module selection page reports how many applications are selected, and the
            // handler below uses that count to switch the Next button on or off.
            moduleSelection.SelectedAppsChanged += SelectedAppsChanged;
        }

        private void SelectedAppsChanged(object sender, DataEventArgs<int> data)
        {
            // With a count of 0 the user cannot move on to the effort page; any positive count
            // enables Next.
            prevNextButtons.NextEnabled = data.Data > 0;
        }

        /// <summary>
        /// Builds the application lists in PassData, loads the licensed active modules and shows
        /// the module selection page. With allApps true, every application is selected. Otherwise
        /// the selection is rebuilt from the application list stored in the user's persistent
        /// profile data. The full application list is always fetched as well, for the export count
        /// and the selection dialog.
        /// </summary>
        public void LoadData(bool allApps)
        {
            var selApps = new List<BriveTor.ASM.Common.WebServices.Application>();
            bool fromCache = false;

            if (allApps == false)
            {
                // Each stored entry is resolved to a full application object one at a time through
                // the facade, so the selection keeps the stored order.
                selApps.AddRange(UserProfile.Instance.PersistentData.RetrieveAppList().Select(app => ApplicationFacade.GetApplication(app)));
            }
            else
            {
                // Both branches fill selApps, and the same call is made again just below to fill
                // the all-applications list, so with allApps true both lists hold the full set.
                selApps = ApplicationFacade.GetAllApplications("appcomplexitylist", ref fromCache).ToList();
            }
            // cache all apps
            PassData.AllApplications = ApplicationFacade.GetAllApplications("appcomplexitylist", ref fromCache).ToList();

            // get active applicable modules (use default order at this stage)
            PassData.Modules = ModuleFacade.GetLicensedActiveModules(true);
            // With no modules the method stops here, before SelectedApplications is set and before
            // the page is refreshed, so the module page keeps whatever it last showed.
            if (!PassData.Modules.Any())
            {
                // no modules please return
                MessageBox.Show(this, "There are no active modules", "Error");
                // AllApplications has already been replaced at this point, while the selected
                // lists keep their earlier values.
                return;
            }
            
            // set applications...
            PassData.SelectedApplications = selApps;
            // Original and current selections start as the same list instance; the selection
            // dialog later compares the original's count with the full list to decide whether all
            // apps are selected.
            PassData.OriginalSelectedApplications = selApps;
            // This matches SelectedAppsChanged: Next is enabled only when at least one application
            // is selected.
            prevNextButtons.NextEnabled = selApps.Count > 0 ? true : false;

            // Every load ends on the module selection page, even if the effort page was showing,
            // because the page is refreshed from the new PassData.
            GoToModuleSelection();
        }	

        /// <summary>
        /// Runs each time the form becomes active and resets it to its starting state: a new
        /// PassData, the module page current, Back disabled, and Save and Export hidden.
        /// </summary>
        public override void Activated()
        {
            try
            {          
                base.Activated();
                
                // A new instance each time throws away thresholds, counts and selections from any
                // earlier visit, so the first load always starts from empty shared state.
                PassData = new PassData();

                CurrentPage = moduleSelection;

                // The button bar gets the same page reference the form uses, so both agree on
                // which page is current.
                prevNextButtons.CurrentPage = CurrentPage;
                prevNextButtons.ExportButtonVisible = false;
                prevNextButtons.SaveButtonVisible = false;
                prevNextButtons.NextEnabled = true;
                prevNextButtons.PrevEnabled = false;
                
                // The first load on activation always selects every application; the persisted
                // list is used only after the selection or thresholds dialogs.
                LoadData(true);               
            }
            catch (ServiceCallForm.CancelledException)
            {
                // do nothing 
            }
            catch (Exception ex)
            {
                // Any other failure during start-up is shown to the user instead of being thrown,
                // and the form stays with whatever state had been built up to that point.
                MessageBox.Show(this, string.Format("Failed to initialise due to error: {0}", ex.Message), "Error");
            }
        }

        /// <summary>
        /// Saving applies only to the effort calculator's values; on the module page, or before the
        /// calculator has been created, the button does nothing.
        /// </summary>
        void prevNextButtons_OnSave(object sender)
        {
            if (effortCalculator != null && effortCalculator.Visible == true)
            {                
                effortCalculator.SaveEffortVars();
            }
        }

        /// <summary>
        /// After the thresholds dialog is accepted, data is reloaded from the persisted application
        /// list. Because LoadData always returns to the module page, the effort page is rebuilt by
        /// calling OnNext if it was showing.
        /// </summary>
        void prevNextButtons_OnChangeThesholds(object sender)
        {
            var dlg = new ThresholdsDialog();
            // A cancelled dialog leaves all data and the current page unchanged.
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // refresh all completed modules
                LoadData(false);                

                // CurrentPage is read here before it is changed, but LoadData has already switched
                // the visible page back, so OnNext recalculates and shows the effort page again.
                if (this.CurrentPage is AppComplexityEffortCalculator)
                {
                    // refresh the cost benefit analysis
                    prevNextButtons_OnNext(this, moduleSelection);
                }
            }
        }

        /// <summary>
        /// Opens the application selection dialog and, if OK is chosen, reloads from the persisted
        /// application list, which puts the user back on the module selection page.
        /// </summary>
        void prevNextButtons_OnChangeSelection(object sender)
        {
            var dlg = new SelectionDialog();           
            // The dialog starts in select-all mode when the original selection has as many entries
            // as the full list, for example 40 of 40; with 39 of 40 it starts in partial mode.
            dlg.SelectAllApps = PassData.AllApplications.Count == PassData.OriginalSelectedApplications.Count ? true : false;
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                LoadData(false);                
            }
        }


        #region Word Export Methods

        /// <summary>
        /// Renders a two-bar chart (with and without) as a PNG and returns it as Base64 for the
        /// report. The values are scaled so the X axis always spans ten units, and a custom label
        /// renderer multiplies each tick back by the same ratio so the labels show real months.
        /// </summary>
        private static string CreateWithWithoutLanroNiaChart(decimal monthswith, decimal monthswithout)
        {
            var ultraChart1 = new UltraChart();

            ultraChart1.ChartType = ChartType.BarChart;
            // The ratio is taken from the larger of the two values so that both bars share one
            // scale.
            var monthLargest = Math.Max(monthswith, monthswithout);
            var ratio = new decimal(1);
            int targetHorizontalSegments = 10;
            var hash = new Hashtable();

            // When the largest value is 0 the ratio stays 1 and no division by zero happens. For a
            // largest value of 60 the ratio is 60 / 10 = 6; for a largest value of 5 it is 10 / 5
            // = 2.
            ratio = monthLargest == 0 ? ratio : Math.Max(monthLargest, targetHorizontalSegments) / Math.Min(monthLargest, targetHorizontalSegments);
            // For a largest value under 1, such as 0.5, the ratio from above is 10 / 0.5 = 20 and
            // it is inverted here to 0.05, so the bar is divided up to 10 and the labels are
            // multiplied back down.
            if (monthLargest < 1)
            {
                ratio = 1 / ratio;
            }
            // The largest value is multiplied by the axis tickmark percentage. If that result is
            // under one month, the labels get one decimal place so that small tick values do not
            // all round to the same whole number.
            double percent = (Convert.ToDouble(monthLargest) * ultraChart1.Axis.X.TickmarkPercentage) / 100;
            bool isDecimal = percent < 1;

            // The renderer receives the same ratio that divides the bar values below, so every
            // label multiplies back by it: with ratio 6 a tick at 5 shows 30.
            hash.Add("MY_VALUE", new MyLabelRenderer(ratio, isDecimal));
            // Dividing by the ratio puts the data in axis units: 30 and 60 months with ratio 6
            // become bars of 5 and 10.
            monthswith = monthswith / ratio;
            monthswithout = monthswithout / ratio;

            // From here on the axis is set from the fixed ten-segment width and not from the data.
            monthLargest = targetHorizontalSegments;

            // The extent comes from the segment count (10) and not from the data.
            ultraChart1.Axis.X.Extent = Convert.ToInt32(monthLargest);
            ultraChart1.Axis.X.RangeType = AxisRangeType.Custom;
            ultraChart1.Axis.X.RangeMin = 0;
            // The range is fixed at 0 to 10 so that the scaled bars and the ratio-based labels
            // line up; a range taken from the data would no longer match the renderer.
            ultraChart1.Axis.X.RangeMax = Convert.ToInt32(targetHorizontalSegments);
            ultraChart1.Axis.X.NumericAxisType = NumericAxisType.Linear;

            ultraChart1.Axis.X.MajorGridLines.Color = Color.DarkGray;
            ultraChart1.Axis.Y.MajorGridLines.Color = Color.White;

            ultraChart1.Axis.X.Labels.Orientation = TextOrientation.VerticalRightFacing;
            ultraChart1.Axis.X.Labels.ItemFormat = AxisItemLabelFormat.Custom;

            // The label hash links the MY_VALUE token in the format string below to the custom
            // renderer, which is what turns scaled tick values into real months.
            ultraChart1.LabelHash = hash;
            ultraChart1.Axis.X.Labels.ItemFormatString = "<MY_VALUE>";
            
            ultraChart1.TitleBottom.Text = "Time in months";
            ultraChart1.Border.Color = System.Drawing.Color.White;
            ultraChart1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            ultraChart1.ColorModel.ColorBegin = System.Drawing.Color.FromArgb(228, 108, 10);
            ultraChart1.ColorModel.ColorEnd = System.Drawing.Color.FromArgb(228, 108, 10);
            ultraChart1.ColorModel.ModelStyle = Infragistics.UltraChart.Shared.Styles.ColorModels.CustomLinear;
            ultraChart1.ColorModel.AlphaLevel = 255;

            ultraChart1.BarChart.BarSpacing = 1;
            ultraChart1.BarChart.SeriesSpacing = 1;
                       
            // The chart is never shown on screen; it is given a fixed size here so that SaveTo
            // renders it at 500 by 110 pixels.
            ultraChart1.Size = new Size(500, 110);


            // One row with one column per series gives the bar chart its two bars, in the column
            // order shown.
            DataTable chartData = new DataTable("BriveTorSaving");
            chartData.Columns.Add("With BriveTor", typeof(Decimal));
            chartData.Columns.Add("Without BriveTor", typeof(Decimal));
            
            // Both scaled values go into a single row, so the chart gets one data row holding both
            // series.
            DataRow dr = chartData.NewRow();            
            dr["With BriveTor"] = monthswith;
            dr["Without BriveTor"] = monthswithout;
            chartData.Rows.Add(dr);
            chartData.AcceptChanges();            
            
            ultraChart1.DataSource = chartData;
            ultraChart1.DataBind();

            // The PNG is written to memory and not to disk, and the stream is disposed before the
            // bytes are encoded.
            byte[] bytes = null;
            using (var ms = new MemoryStream())
            {
                ultraChart1.SaveTo(ms, System.Drawing.Imaging.ImageFormat.Png);
                bytes = ms.ToArray();
            }

            // The report object stores images as Base64 strings, which is how this chart reaches
            // the XML that the transform turns into the document.
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Removes files matching a wildcard pattern from one folder. A file that cannot be
        /// deleted, for example because it is still open, is skipped quietly so the export can go
        /// on.
        /// </summary>
        private static void DeleteFilesBySearchPattern(string strPath, string strSearchpattern)
        {
            // Only the given folder is searched, not its subfolders, and the pattern uses the file
            // system's own wildcard matching.
            string[] strAllFiles = Directory.GetFiles(strPath, strSearchpattern);

            foreach (string strFile in strAllFiles)
            {
                // The try sits inside the loop, so a failure on one file does not stop the others
                // from being deleted.
                try
                {
                    File.Delete(strFile);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Adds group separators to a numeric string for the report. Input with a dot keeps two
        /// decimals: "1234567.5" becomes "1,234,567.50". Input without a dot has no decimals:
        /// "1234567" becomes "1,234,567". Text that cannot be parsed is returned as it was.
        /// </summary>
        private static string FormatLargeNumber(string strNumber)
        {
            try
            {
                double doubleValue = Convert.ToDouble(strNumber);
                // Whether decimals are kept depends on a literal dot in the input string, not on
                // the parsed value, so "12.00" still formats as "12.00".
                if (strNumber.Contains("."))
                {
                    // With the "#" placeholder a value under 1 has no integer digits, so 0.5
                    // formats as ".50".
                    return doubleValue.ToString("#,#.00");
                }

                // "#,#" suppresses insignificant zeros, so a value of 0 produces an empty string.
                return doubleValue.ToString("#,#");
            }
            catch (Exception)
            {
                // Text that is not numeric, such as an empty or already formatted label, is passed
                // through unchanged.
                return strNumber;
            }
        }

        /// <summary>
        /// Builds the report from the module selection page and the effort calculator, serialises
        /// it to XML, turns it into a .doc file with an XSLT transform, and opens it. This needs
        /// the effort calculator, which exists only after OnNext; the Export button is made visible
        /// only in OnNext.
        /// </summary>
        void prevNextButtons_OnWordExport(object sender)
        {
            // problem with double clicking...
            if (_wordExportInProgress == true)
                return;

            // The flag is set before the try, so the finally block below always clears it,
            // including when an exception is thrown from the report steps.
            _wordExportInProgress = true;
            try
            {

            // An empty full application list ends the export before any files are deleted or
            // created.
            if (PassData.AllApplications.Count == 0)
            {
                _wordExportInProgress = false;
                MessageBox.Show("There is no data to export in this report");
                return;
            }
            // The popup is closed at the end of the successful path.
            TimedMessagePopup popup = new TimedMessagePopup("Microsoft Word Report Creation.", "Microsoft Word Report is being created, please wait...", 0);

            // Self Service
            DeleteFilesBySearchPattern(UserProfile.Instance.FilesTempLocation, "BriveTor-LanroNia_Effort*");
            // Old files from earlier exports are removed from the temporary folder by prefix
            // before new ones are created, which keeps each export's timestamped files from piling
            // up.
            DeleteFilesBySearchPattern(UserProfile.Instance.FilesTempLocation, "LanroNiaWordReport*");
            DeleteFilesBySearchPattern(UserProfile.Instance.FilesTempLocation, "LanroNiaWordReportSerialisedXml*");

            // BriveTor
            DeleteFilesBySearchPattern(UserProfile.Instance.FilesTempLocation, "BriveTor-BriveTor_Effort*");
            DeleteFilesBySearchPattern(UserProfile.Instance.FilesTempLocation, "BriveTorWordReport*");
            DeleteFilesBySearchPattern(UserProfile.Instance.FilesTempLocation, "BriveTorWordReportSerialisedXml*");

            // Legacy
            DeleteFilesBySearchPattern(UserProfile.Instance.FilesTempLocation, "WordReportTransform*");


            // The action effort data is read for the application identifiers held in the
            // persistent profile and the current report identifier in the session; it is attached
            // unchanged to the report module near the end.
            ActionEffortData actionEffortData = ReportFacade.GetActionEffortData(UserProfile.Instance.PersistentData.ApplicationSIDs, UserProfile.Instance.SessionData.CurrentReportIdentifier);
            // SelectedModule is read from PassData; it is set by code outside this class.
            RuleModule ruleModule = PassData.SelectedModule;

            // The module's identifier selects which rule groups are listed as compatibility checks
            // at the end of the report.
            int moduleSID = ruleModule.Id;
            RuleGroup[] ruleGroup = RuleGroupFacade.GetGroups(moduleSID);
            
            // Create Report object that will be serialised into xml and transformed.
            WordReport report = new WordReport();
           
            // Overrides
            report.NumApplications = PassData.AllApplications.Count;
            ReportRuleModule reportRuleModule = new ReportRuleModule();
            reportRuleModule.ModuleName = ruleModule.Name;
            report.ModuleName = ruleModule.Name;

            // The customised report cover is fetched for the current session as a Base64 string.
            string reportCoverBase64 = WebServiceFactory.ASMReportCustomisation.RetrieveReportCover(UserProfile.Instance.Session);
            // Anything of ten characters or fewer is treated as no custom cover and the default
            // cover is used; longer content is taken to be a custom cover image.
            if (reportCoverBase64.Length > 10)
            {
                report.UseDefaultCover = false;
                report.ReportCoverImage = reportCoverBase64;
            }
            else
            {
                report.UseDefaultCover = true;
            }

            // The date uses the default DateTime string format of the current culture.
            report.tagDate = DateTime.Now.ToString();

            // Serialise all of the data from the Complexity variables into the Report object.
            report.tagClient = effortCalculator.ECClientName;
            // Most report tags are copied as the calculator's display strings, so their formatting
            // comes from that page and not from here.
            report.tagNumApplicationsInScope = effortCalculator.ECTePortfolio;

            report.tagNewTimeToCompleteMonths = effortCalculator.ECLblPortWithAppMonths;
            report.tagProjectReductionTime = effortCalculator.ECultraLabel52;
            
            // Decimal.Parse throws on an empty or non-numeric license cost, which would end the
            // export. A positive cost adds the license clause to the saving sentence, and the
            // currency placeholder {1} is used twice.
            if (Decimal.Parse(effortCalculator.ECLanroNiaLicenseCost) > 0)
            {
                report.tagProjectSavingCost = String.Format("This represents a saving of {0} {1}, which includes an BriveTor license cost of {2} {1}", 
                    FormatLargeNumber(effortCalculator.ECultraLabel53),
                    effortCalculator.ECTeCurrency,
                    effortCalculator.ECLanroNiaLicenseCost);
            }
            else
            {
                report.tagProjectSavingCost = String.Format("This represents a saving of {0} {1}", FormatLargeNumber(effortCalculator.ECultraLabel53), effortCalculator.ECTeCurrency);
            }


            reportRuleModule.tagLanroNiaLicenseCost = effortCalculator.ECLanroNiaLicenseCost;
            report.tagLanroNiaLicenseCost = effortCalculator.ECLanroNiaLicenseCost;

            // The team size is the sum of the two team-size fields: 3 and 2 give "5".
            report.tagProjectTeamNumPeople = Convert.ToString(Decimal.Parse(effortCalculator.ECTeSizeRemTeam) + Decimal.Parse(effortCalculator.ECTeSizeTestingTeam));

            // Cost tags are formatted with separators and given the currency suffix, for example
            // "12,500.00 EUR" from "12500.00".
            report.tagReductionCostPerApp = FormatLargeNumber(effortCalculator.ECLblResTotalCostPerApp) + " " + effortCalculator.ECTeCurrency;
            report.tagReductionTimePerApp = effortCalculator.ECLblResTotalDurationPerApp;

            report.tagRemedyProcessNumDays = effortCalculator.ECultraLabel267;
            // The total time is the portfolio-with-tool months plus the reduction months, for
            // example 4 + 8 = "12".
            report.tagTimeToCompleteMonths = (Decimal.Parse(effortCalculator.ECLblPortWithAppMonths) + Decimal.Parse(effortCalculator.ECultraLabel52)).ToString();;
            report.tagSampleNumApplications = effortCalculator.ECLblWOSampleApps;
            report.tagProductNumApps = effortCalculator.ECTePortfolio;

            // Test Charts
            report.charttagLanroniaAutomationChart = CreateWithWithoutLanroNiaChart(Decimal.Parse(effortCalculator.ECLblPortWithAppMonths),
                                                                                        Decimal.Parse(effortCalculator.ECLblPortWOAppMonths));
            // The current cost per application uses the same separator and currency formatting as
            // the reduction cost above.
            report.tagCurrentCostPerApp = FormatLargeNumber(effortCalculator.ECultraLabel269) + " " + effortCalculator.ECTeCurrency;

            // The threshold text uses the values that GetThresholds stored in PassData during the
            // last OnNext, not a new read.
            report.tagProductFileThreshold = "Medium: " + PassData.FileCountMedium + ", Complex: " + PassData.FileCountComplex;
            report.tagProductRegistryThreshold = "Medium: " + PassData.RegistryCountMedium + ", Complex: " + PassData.RegistryCountComplex;
            report.tagProductVersion = System.Windows.Forms.Application.ProductVersion;
            report.tagProductGroupName = PassData.SelectedGroupName;


            // The before-remedy figures come from the module selection page, while the
            // after-remedy figures further down come from the effort calculator.
            reportRuleModule.tagBeforeRemedyRedNumApps = moduleSelection.TotalRedApps.ToString();
            reportRuleModule.tagBeforeRemedyRedPercent = moduleSelection.StandardRedPercent;

            reportRuleModule.tagBeforeRemedyAmberNumApps = moduleSelection.TotalAmberApps.ToString();
            reportRuleModule.tagBeforeRemedyAmberPercent = moduleSelection.StandardAmberPercent;

            reportRuleModule.tagBeforeRemedyGreenNumApps = moduleSelection.TotalGreenApps.ToString();
            reportRuleModule.tagBeforeRemedyGreenPercent = moduleSelection.StandardGreenPercent;

            reportRuleModule.tagBeforeRemedyUndefinedNumApps = moduleSelection.TotalUnknownApps.ToString();
            reportRuleModule.tagBeforeRemedyUndefinedPercent = moduleSelection.StandardUndefPercent;

            // The total before remedy adds all four groups, undefined included: 5 red, 10 amber,
            // 20 green and 2 unknown give 37.
            reportRuleModule.tagBeforeRemedyTotalApps = (moduleSelection.TotalRedApps
                                                        + moduleSelection.TotalAmberApps
                                                        + moduleSelection.TotalGreenApps
                                                        + moduleSelection.TotalUnknownApps).ToString();


            // After-remedy counts and percentages are copied as strings, and a percent sign is
            // added to each percentage.
            reportRuleModule.tagAfterRemedyRedNumApps = effortCalculator.REDNumAppsAfterRemedy;
            reportRuleModule.tagAfterRemedyRedPercent = effortCalculator.REDPercentOfTotalAfterRemedy + "%";

            reportRuleModule.tagAfterRemedyAmberNumApps = effortCalculator.AMBERNumAppsAfterRemedy; 
            reportRuleModule.tagAfterRemedyAmberPercent = effortCalculator.AMBERPercentAfterRemedy + "%";

            reportRuleModule.tagAfterRemedyGreenNumApps = effortCalculator.GREENNumAppsAfterRemedy;
            reportRuleModule.tagAfterRemedyGreenPercent = effortCalculator.GREENPercentOfTotalAfterRemedy + "%";

            // TryParse leaves a value at 0 when its string cannot be parsed, so a blank count adds
            // nothing to the total instead of ending the export.
            int redNumAfter = 0, ambNumAfter =0, greenNumAfter = 0;
            // The after-remedy total has only three groups (red, amber and green); unlike the
            // before-remedy total, no undefined group is included.
            Int32.TryParse(effortCalculator.REDNumAppsAfterRemedy, out redNumAfter);
            Int32.TryParse(effortCalculator.AMBERNumAppsAfterRemedy, out ambNumAfter);
            Int32.TryParse(effortCalculator.GREENNumAppsAfterRemedy, out greenNumAfter);
            reportRuleModule.tagAfterRemedyTotalApps = (redNumAfter + ambNumAfter + greenNumAfter).ToString();

            // The complexity pie chart is drawn from the simple, normal and complex counts that
            // OnNext stored in PassData.
            report.tagAppComplexChart = GetChartImage();
            // Complex, normal and simple are the red, amber and green customised counts copied in
            // OnNext.
            report.tagAppComplexComplex = PassData.ComplexAppCountBefore.ToString();
            report.tagAppComplexNormal = PassData.NormalAppCountBefore.ToString();
            report.tagAppComplexSimple = PassData.SimpleAppCountBefore.ToString();

            report.tagFileCountMedium = PassData.FileCountMedium.ToString();
            report.tagFileCountComplex = PassData.FileCountComplex.ToString();
            report.tagRegCountMedium = PassData.RegistryCountMedium.ToString();
            report.tagRegCountComplex = PassData.RegistryCountComplex.ToString();

            // The total covers only the three complexity classes.
            decimal total = (PassData.ComplexAppCountBefore + PassData.NormalAppCountBefore + PassData.SimpleAppCountBefore);

            // Percentages are scaled to 100 before dividing so that decimal division keeps
            // precision: 3 complex out of 10 gives 30. A zero total gives 0 for every class and no
            // division by zero.
            decimal complex = total == 0 ? 0 : (decimal)PassData.ComplexAppCountBefore * 100 / total;
            decimal normal = total == 0 ? 0 : (decimal)PassData.NormalAppCountBefore * 100 / total;
            decimal simple = total == 0 ? 0 : (decimal)PassData.SimpleAppCountBefore * 100 / total;

            // One decimal place: 1 out of 3 gives "33.3%".
            report.tagAppComplexComplexPercent = complex.ToString("0.0") + "%";
            report.tagAppComplexNormalPercent = normal.ToString("0.0") + "%";
            report.tagAppComplexSimplePercent = simple.ToString("0.0") + "%";
            report.tagAppComplexTotal = total.ToString();

            // Each chart image is read in its own try, so a chart that fails to render leaves an
            // empty tag while the rest of the report still gets built.
            try { reportRuleModule.tagBeforeRemedyChart = moduleSelection.RAGPieChartBase64Image; }
            catch (Exception) { reportRuleModule.tagBeforeRemedyChart = ""; }

            // This pie chart image comes from the effort calculator's after-remedy chart.
            try { reportRuleModule.tagAfterRemedyChart = effortCalculator.AfterPieChartBase64; }
            catch (Exception) { reportRuleModule.tagAfterRemedyChart = ""; }

            // The issue distribution chart is built for the same application and report
            // identifiers as the action effort data; if the call fails or the bytes cannot be
            // encoded, the tag is left empty.
            try
            {
                byte[] byteImage = ChartFacade.GetIssueDistributionBarChart(UserProfile.Instance.PersistentData.ApplicationSIDs, UserProfile.Instance.SessionData.CurrentReportIdentifier);
                string base64Image = Convert.ToBase64String(byteImage);
                reportRuleModule.charttagIssueDistribution = base64Image;
            }
            catch (Exception) { reportRuleModule.charttagIssueDistribution = ""; }



            // The lines below copy the calculator's displayed values one-to-one into report-module
            // properties with matching names, for the transform to pick up.
            reportRuleModule.ultraLabel225 = effortCalculator.ECultraLabel225;
            reportRuleModule.ultraLabel221 = effortCalculator.ECultraLabel221;
            reportRuleModule.LblSampleWithAppMonths = effortCalculator.ECLblSampleWithAppMonths;
            reportRuleModule.LblSampleWithAppCost = effortCalculator.ECLblSampleWithAppCost;
            reportRuleModule.LblSampleWOAppMonths = effortCalculator.ECLblSampleWOAppMonths;
            reportRuleModule.LblSampleWOAppCost = effortCalculator.ECLblSampleWOAppCost;
            reportRuleModule.LblSampleTimeSavings = effortCalculator.ECLblSampleTimeSavings;
            reportRuleModule.LblSampleCostSavings = effortCalculator.ECLblSampleCostSavings;
            reportRuleModule.LblPortWithAppMonths = effortCalculator.ECLblPortWithAppMonths;
            reportRuleModule.LblPortWOAppMonths = effortCalculator.ECLblPortWOAppMonths;
            reportRuleModule.LblPortSavingsMonth = effortCalculator.ECLblPortSavingsMonth;
            reportRuleModule.LblPortWithAppCost = effortCalculator.ECLblPortWithAppCost;
            reportRuleModule.LblPortWOAppCost = effortCalculator.ECLblPortWOAppCost;
            reportRuleModule.LblPortCostSavings = effortCalculator.ECLblPortCostSavings;
            reportRuleModule.ultraLabel211 = effortCalculator.ECultraLabel211;
            reportRuleModule.LblResGreen = effortCalculator.ECLblResGreen;
            reportRuleModule.LblResGreenStaging = effortCalculator.ECLblResGreenStaging;
            reportRuleModule.LblResGreenEffort = effortCalculator.ECLblResGreenEffort;
            reportRuleModule.LblResAmber = effortCalculator.ECLblResAmber;
            reportRuleModule.LblResAmberStaging = effortCalculator.ECLblResAmberStaging;
            reportRuleModule.LblResAdditionalEffort = effortCalculator.ECLblResAdditionalEffort;
            reportRuleModule.LblResGreenAfter = effortCalculator.ECLblResGreenAfter;
            reportRuleModule.LblResGreenAfterStaging = effortCalculator.ECLblResGreenAfterStaging;
            reportRuleModule.LblResRemediationTestingEffort = effortCalculator.ECLblResRemediationTestingEffort;
            reportRuleModule.LblResGreenAfterRemediation = effortCalculator.ECLblResGreenAfterRemediation;
            reportRuleModule.LblResTotal = effortCalculator.ECLblResTotal;
            reportRuleModule.LblResStagingTotal = effortCalculator.ECLblResStagingTotal;
            reportRuleModule.LblResTestingTotal = effortCalculator.ECLblResTestingTotal;
            reportRuleModule.LblResRemediationTotal = effortCalculator.ECLblResRemediationTotal;
            reportRuleModule.LblResTotalStagingManDays = effortCalculator.ECLblResTotalStagingManDays;
            reportRuleModule.LblResTotalTestingManDays = effortCalculator.ECLblResTotalTestingManDays;
            reportRuleModule.LblResTotalRemediationManDays = effortCalculator.ECLblResTotalRemediationManDays;
            reportRuleModule.LblResTotalStagingCost = effortCalculator.ECLblResTotalStagingCost;
            reportRuleModule.LblResTotalTestingCost = effortCalculator.ECLblResTotalTestingCost;
            reportRuleModule.LblResTotalRemediationCost = effortCalculator.ECLblResTotalRemediationCost;
            reportRuleModule.LblResTotalStagingDays = effortCalculator.ECLblResTotalStagingDays;
            reportRuleModule.LblResTotalTestingDays = effortCalculator.ECLblResTotalTestingDays;
            reportRuleModule.LblResTotalRemediationDays = effortCalculator.ECLblResTotalRemediationDays;
            reportRuleModule.ultraLabel215 = effortCalculator.ECultraLabel215;
            reportRuleModule.LblResGreenPort = effortCalculator.ECLblResGreenPort;
            reportRuleModule.LblResGreenStagingPort = effortCalculator.ECLblResGreenStagingPort;
            reportRuleModule.LblResGreenEffortPort = effortCalculator.ECLblResGreenEffortPort;
            reportRuleModule.LblResAmberPort = effortCalculator.ECLblResAmberPort;
            reportRuleModule.LblResAmberStagingPort = effortCalculator.ECLblResAmberStagingPort;
            reportRuleModule.LblResAdditionalEffortPort = effortCalculator.ECLblResAdditionalEffortPort;
            reportRuleModule.LblResGreenAfterPort = effortCalculator.ECLblResGreenAfterPort;
            reportRuleModule.LblResGreenAfterStagingPort = effortCalculator.ECLblResGreenAfterStagingPort;
            reportRuleModule.LblResRemediationTestingEffortPort = effortCalculator.ECLblResRemediationTestingEffortPort;
            reportRuleModule.LblResGreenAfterRemediationPort = effortCalculator.ECLblResGreenAfterRemediationPort;
            reportRuleModule.ultraLabel217 = effortCalculator.ECultraLabel217;
            reportRuleModule.LblResStagingTotalPort = effortCalculator.ECLblResStagingTotalPort;
            reportRuleModule.LblResTestingTotalPort = effortCalculator.ECLblResTestingTotalPort;
            reportRuleModule.LblResRemediationTotalPort = effortCalculator.ECLblResRemediationTotalPort;
            reportRuleModule.LblResTotalStagingManDaysPort = effortCalculator.ECLblResTotalStagingManDaysPort;
            reportRuleModule.LblResTotalTestingManDaysPort = effortCalculator.ECLblResTotalTestingManDaysPort;
            reportRuleModule.LblResTotalRemediationManDaysPort = effortCalculator.ECLblResTotalRemediationManDaysPort;
            reportRuleModule.LblResTotalStagingCostPort = effortCalculator.ECLblResTotalStagingCostPort;
            reportRuleModule.LblResTotalTestingCostPort = effortCalculator.ECLblResTotalTestingCostPort;
            reportRuleModule.LblResTotalRemediationCostPort = effortCalculator.ECLblResTotalRemediationCostPort;
            reportRuleModule.LblResTotalStagingDaysPort = effortCalculator.ECLblResTotalStagingDaysPort;
            reportRuleModule.LblResTotalTestingDaysPort = effortCalculator.ECLblResTotalTestingDaysPort;
            reportRuleModule.LblResTotalRemediationDaysPort = effortCalculator.ECLblResTotalRemediationDaysPort;
            reportRuleModule.LblResTotalExcutionTime = effortCalculator.ECLblResTotalExcutionTime;
            reportRuleModule.LblResTotalExcutionTimePort = effortCalculator.ECLblResTotalExcutionTimePort;
            reportRuleModule.LblResTotalProjManCost = effortCalculator.ECLblResTotalProjManCost;
            reportRuleModule.LblResTotalProjManCostPort = effortCalculator.ECLblResTotalProjManCostPort;
            reportRuleModule.LblResTotalCost = effortCalculator.ECLblResTotalCost;
            reportRuleModule.LblResPortTotalCost = effortCalculator.ECLblResPortTotalCost;
            reportRuleModule.LblResTotalCostPerApp = effortCalculator.ECLblResTotalCostPerApp;
            reportRuleModule.LblResTotalDurationPerApp = effortCalculator.ECLblResTotalDurationPerApp;
            reportRuleModule.LblWOSampleApps = effortCalculator.ECLblWOSampleApps;
            reportRuleModule.ultraLabel37 = effortCalculator.ECultraLabel37;
            reportRuleModule.LblWOSampleStageApps = effortCalculator.ECLblWOSampleStageApps;
            reportRuleModule.LblWOSampleStageHr = effortCalculator.ECLblWOSampleStageHr;
            reportRuleModule.ultraLabel39 = effortCalculator.ECultraLabel39;
            reportRuleModule.LblWOSampleTestingApps = effortCalculator.ECLblWOSampleTestingApps;
            reportRuleModule.LblWOSampleTestingHr = effortCalculator.ECLblWOSampleTestingHr;
            reportRuleModule.LblResWOIdFixSamplePercent = effortCalculator.ECLblResWOIdFixSamplePercent;
            reportRuleModule.LblResWOAppsTotal = effortCalculator.ECLblResWOAppsTotal;
            reportRuleModule.LblWOSampleTestingHrTotal = effortCalculator.ECLblWOSampleTestingHrTotal;
            reportRuleModule.LblWOStagingDays = effortCalculator.ECLblWOStagingDays;
            reportRuleModule.LblWOTestingDays = effortCalculator.ECLblWOTestingDays;
            reportRuleModule.LblWOFixID = effortCalculator.ECLblWOFixID;
            reportRuleModule.LblWOStagingCost = effortCalculator.ECLblWOStagingCost;
            reportRuleModule.LblWOStagingTesting = effortCalculator.ECLblWOStagingTesting;
            reportRuleModule.LblWOFixIdTotal = effortCalculator.ECLblWOFixIdTotal;
            reportRuleModule.LblWOPortApps = effortCalculator.ECLblWOPortApps;
            reportRuleModule.ultraLabel209 = effortCalculator.ECultraLabel209;
            reportRuleModule.LblWOPortStageApps = effortCalculator.ECLblWOPortStageApps;
            reportRuleModule.LblWOPortStageHr = effortCalculator.ECLblWOPortStageHr;
            reportRuleModule.ultraLabel219 = effortCalculator.ECultraLabel219;
            reportRuleModule.LblWOPortTestingApps = effortCalculator.ECLblWOPortTestingApps;
            reportRuleModule.LblWOPortTestingHr = effortCalculator.ECLblWOPortTestingHr;
            reportRuleModule.LblResWOIdFixPortPercent = effortCalculator.ECLblResWOIdFixPortPercent;
            reportRuleModule.LblResWOPortAppsTotal = effortCalculator.ECLblResWOPortAppsTotal;
            reportRuleModule.LblWOPortTestingHrTotal = effortCalculator.ECLblWOPortTestingHrTotal;
            reportRuleModule.LblWOPortStagingDays = effortCalculator.ECLblWOPortStagingDays;
            reportRuleModule.LblWOPortTestingDays = effortCalculator.ECLblWOPortTestingDays;
            reportRuleModule.LblWOPortFixID = effortCalculator.ECLblWOPortFixID;
            reportRuleModule.LblWOPortStagingCost = effortCalculator.ECLblWOPortStagingCost;
            reportRuleModule.LblWOPortStagingTesting = effortCalculator.ECLblWOPortStagingTesting;
            reportRuleModule.LblWOPortFixIdTotal = effortCalculator.ECLblWOPortFixIdTotal;
            reportRuleModule.LblWOSampleTotalTime = effortCalculator.ECLblWOSampleTotalTime;
            reportRuleModule.LblWOPortTotalTime = effortCalculator.ECLblWOPortTotalTime;
            reportRuleModule.LblWOSampleTotalPMCost = effortCalculator.ECLblWOSampleTotalPMCost;
            reportRuleModule.LblWOPortTotalPMCost = effortCalculator.ECLblWOPortTotalPMCost;
            reportRuleModule.LblWOSampleTotalCost = effortCalculator.ECLblWOSampleTotalCost;
            reportRuleModule.LblWOPortTotalCost = effortCalculator.ECLblWOPortTotalCost;
            reportRuleModule.ultraLabel269 = effortCalculator.ECultraLabel269;
            reportRuleModule.ultraLabel267 = effortCalculator.ECultraLabel267;
            reportRuleModule.TePortfolio = effortCalculator.ECTePortfolio;
            reportRuleModule.TePercentageMSIPort = effortCalculator.ECTePercentageMSIPort;
            reportRuleModule.TePercExpectedIssues = effortCalculator.ECTePercExpectedIssues;
            reportRuleModule.TePercExpectedExceptions = effortCalculator.ECTePercExpectedExceptions;
            reportRuleModule.TeHourToID = effortCalculator.ECTeHourToID;
            reportRuleModule.TeWorkingHoursPerDay = effortCalculator.ECTeWorkingHoursPerDay;
            reportRuleModule.TeDaysPerMonth = effortCalculator.ECTeDaysPerMonth;
            reportRuleModule.TeCurrency = effortCalculator.ECTeCurrency;
            
            // The action effort data read at the start goes into the report module as it is.
            reportRuleModule.ActionEffortData = actionEffortData;

            // Every rule group of the selected module becomes one compatibility-check entry, in
            // the order the facade returns them.
            for (int index = 0; index < ruleGroup.Length; index++)
            {
                ReportRuleGroup reportRuleGroup = new ReportRuleGroup();
                reportRuleGroup.GroupName = ruleGroup[index].Name;
                // Tabs are removed, and newlines become a literal <br/> marker. Serialisation
                // escapes that marker, and after the transform it is replaced with real paragraph
                // breaks.
                reportRuleGroup.GroupDescription = ruleGroup[index].Description.Replace("\t", "");
                // The description is assumed to be non-null; Replace on a null description would
                // throw and end the export.
                reportRuleGroup.GroupDescription = reportRuleGroup.GroupDescription.Replace("\n", "<br/>");
                reportRuleModule.CompatibilityChecks.Add(reportRuleGroup);
            }

            // The report holds a single module entry, built from the module selected in PassData.
            report.ReportRuleModules.Add(reportRuleModule);
            
            // Serialise the report object into xml.

            string sourcefile = UserProfile.Instance.FilesTempLocation + "\\BriveTorWordReportSerialisedXml" + System.DateTime.Now.ToString("dMMyyyyHHmmss") + ".xml";

            // The serializer is built from the report's runtime type, so its whole object graph is
            // written, including the Base64 image strings.
            System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(report.GetType());
            using (TextWriter sw = new StreamWriter(sourcefile))
            {
                writer.Serialize(sw, report);
            }

            // The file is read back as UTF-8 and changed as text before the transform is run.
            string fileContent = File.ReadAllText(sourcefile, System.Text.Encoding.UTF8);
            // Removing the default namespace declaration lets the XSLT match elements by plain
            // names.
            fileContent = fileContent.Replace("xmlns=\"http://brivetor.com/ASM/\"", "");
            // Every occurrence of the first customer label in the XML is replaced, whichever tag
            // it sits in.
            fileContent = fileContent.Replace(BRIVETOR_CUSTOMER, OBROTRO_CUSTOMER);
            File.WriteAllBytes(sourcefile, System.Text.Encoding.UTF8.GetBytes(fileContent));

            // Use an xslt transform onto the xml to produce the output Word Xml.           
            var conv = new ConvertXmltoWordML();
            // The transform ships as an embedded resource and is written to a timestamped file,
            // because the converter takes file names and not content.
            string transformfile = UserProfile.Instance.FilesTempLocation + "\\WordReportTransform" + System.DateTime.Now.ToString("dMMyyyyHHmmss") + ".xslt";
            // The "WordReportTransform*" pattern deleted at the start of the export matches this
            // file.
            File.WriteAllBytes(transformfile, Resources.WordReportTransform);

            // The converter is driven entirely by file names: the XML and XSLT inputs, and the
            // output path set next.
            conv.XmlFilename = sourcefile;
            conv.XsltFilename = transformfile;
            // The output name includes a timestamp with second precision, and its prefix matches
            // one of the patterns removed at the start of the next export.
            conv.WordMlFilename = UserProfile.Instance.FilesTempLocation + "\\BriveTor-BriveTor_EffortCalculatorReport_" + System.DateTime.Now.ToString("dMMyyyyHHmmss") + ".doc";
            // After the transform, the output file must exist at WordMlFilename, because it is
            // read back straight away.
            conv.TransformXmltoWordML();

            // Read the resulting Word file and open it.
            string resultFileContent = File.ReadAllText(conv.WordMlFilename, System.Text.Encoding.UTF8);
            // The escaped line-break markers written by the rule-group loop become a closing run
            // and paragraph followed by a new paragraph in the page-text style, so each
            // description line becomes its own paragraph.
            resultFileContent = resultFileContent.Replace("&lt;br/&gt;", "</w:t></w:r></w:p><w:p><w:pPr><w:pStyle w:val=\"BriveTorPageText\"/></w:pPr><w:r><w:t>");
            File.WriteAllBytes(conv.WordMlFilename, System.Text.Encoding.UTF8.GetBytes(resultFileContent));

            // The .doc file is started through the shell, so it opens in whatever application is
            // registered for that extension.
            System.Diagnostics.Process wordProcess = new System.Diagnostics.Process();
            wordProcess.StartInfo.FileName = conv.WordMlFilename;
            wordProcess.Start();

            // The popup is only closed here, at the end of the successful path.
            popup.Closer();
            }
            finally
            {
                // Clearing the flag in finally lets a new export start even after one has failed.
                _wordExportInProgress = false;
            }
            
            _wordExportInProgress = false;
        }

        #endregion

        /// <summary>
        /// Builds the application complexity pie chart in memory and returns it as a Base64 image
        /// for the export; it is never added to the visible pages.
        /// </summary>
        private string GetChartImage()
        {
            // The constructor takes the counts in simple, normal, complex order, which is the
            // reverse of the order used for the report tags.
            var chart = new GenericPieChartPanel(PassData.SimpleAppCountBefore, PassData.NormalAppCountBefore, PassData.ComplexAppCountBefore);

            // The panel is parented to the form and docked to fill, which gives it a real size
            // before it is converted to an image.
            chart.Parent = this;
            chart.Dock = DockStyle.Fill;
            // The panel goes through the same permission naming and paint hook as other controls.
            chart.Name = PermissionHelper.Instance.GetName(GetType(), chart.GetType(), "pnlModuleInfo");
            chart.Paint += PermissionHelper.Instance.ControlShowPermission;
            chart.lblTitle.Text = "Application Complexity";
            // The bytes come from the panel's own image conversion.
            byte[] bytes = chart.ConvertImageToBytes();

            return Convert.ToBase64String(bytes);

        }

        /// <summary>
        /// Back always returns to module selection, whichever page raised it.
        /// </summary>
        void prevNextButtons_OnBack(object sender, UserControl page)
        {
            GoToModuleSelection();
        }

        /// <summary>
        /// Shows the module selection page, refreshed from the current PassData, and hides the
        /// effort calculator if it has been created. The Save and Export buttons are hidden because
        /// they only apply to the effort page.
        /// </summary>
        private void GoToModuleSelection()
        {
            // The page refreshes from PassData before it is made visible.
            moduleSelection.Refresh(PassData);
            moduleSelection.Visible = true;
            // The effort calculator is created lazily on the first Next, so it may still be null
            // here.
            if(effortCalculator != null)
                effortCalculator.Visible = false;
            prevNextButtons.ExportButtonVisible = false;
            prevNextButtons.SaveButtonVisible = false;
            // Next and Back are not changed here; Next follows the selection count through
            // SelectedAppsChanged and LoadData.
            CurrentPage = moduleSelection;            
        }

        /// <summary>
        /// Moves to the effort calculator. It first stores the latest thresholds and the red, amber
        /// and green counts in PassData, then creates the calculator if needed, copies the
        /// remediation summary into it and refreshes it. The order matters, because the calculator
        /// reads PassData as it refreshes.
        /// </summary>
        void prevNextButtons_OnNext(object sender, UserControl page)
        {
            //Get the latest data for threshold, and Red Amber Green Counts
            GetThresholds(PassData);

            // Green is stored as simple, amber as normal and red as complex; the export and the
            // pie chart use these same fields.
            PassData.SimpleAppCountBefore = moduleSelection.RAGModuleSummaryPanel.CustomisedGreen;
            PassData.NormalAppCountBefore = moduleSelection.RAGModuleSummaryPanel.CustomisedAmber;
            PassData.ComplexAppCountBefore = moduleSelection.RAGModuleSummaryPanel.CustomisedRed;

            // create new effort calculator if required
            if (effortCalculator == null)
            {
                // The calculator is built on the first Next and then reused, keeping its entered
                // values across later visits.
                InitEffortCalcPage();
            }

            // The remediation summary is cloned from the module page, so both pages show the same
            // summary without sharing one control.
            effortCalculator.projectRemediationSummary.RefreshFromClone(moduleSelection.projectRemediationSummary);
            // The refresh comes after the counts and thresholds are stored, so the calculator
            // works with current values.
            effortCalculator.Refresh(PassData);


            // Only one page is visible at a time inside the shared panel.
            moduleSelection.Visible = false;
            effortCalculator.Visible = true;
            prevNextButtons.SaveButtonVisible = true;
            // The effort page is the last step, so Next is disabled there and Back is enabled;
            // Save and Export become available.
            prevNextButtons.NextEnabled = false;
            prevNextButtons.PrevEnabled = true;
            prevNextButtons.ExportButtonVisible = true;
            CurrentPage = effortCalculator;
        }

        
        /// <summary>
        /// Creates the effort calculator page and adds it to the same scrolling panel as the module
        /// page, hidden until OnNext shows it.
        /// </summary>
        private void InitEffortCalcPage()
        {
            effortCalculator = new AppComplexityEffortCalculator();
            // Because it is docked to fill the same panel, the location and size set below are
            // overridden by the layout.
            panel1.Controls.Add(effortCalculator);
            effortCalculator.AutoScroll = true;
            effortCalculator.AutoSize = true;
            effortCalculator.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            effortCalculator.BackColor = System.Drawing.Color.White;
            effortCalculator.Dock = DockStyle.Fill;
            effortCalculator.Location = new System.Drawing.Point(612, 24);
            effortCalculator.ModuleStartPoint = new System.Drawing.Point(0, 0);
            effortCalculator.Name = "effortCalculator";
            effortCalculator.Size = new System.Drawing.Size(989, 881);
            effortCalculator.TabIndex = 4;
            // The page stays hidden until OnNext has refreshed it with data.
            effortCalculator.Visible = false;
        }

        /// <summary>
        /// Reads the complexity thresholds and stores the medium and complex limits in PassData.
        /// The array needs at least two entries: index 0 holds the file-count limits and index 1
        /// the registry-count limits.
        /// </summary>
        private static void GetThresholds(PassData passData)
        {
            Threshold[] complexityThresholds = ModuleFacade.ReadComplexityThresholds();
            // Threshold.Amber == medium, Threshold.Red == complex
            passData.FileCountMedium = complexityThresholds[0].Amber;
            // Red, the complex level, is read from the same entry as amber, the medium level.
            passData.FileCountComplex = complexityThresholds[0].Red;
            passData.RegistryCountMedium = complexityThresholds[1].Amber;
            passData.RegistryCountComplex = complexityThresholds[1].Red;
        }

        /// <summary>
        /// Chart label renderer that turns scaled axis values back into real months by multiplying
        /// each one by the ratio that CreateWithWithoutLanroNiaChart divided the bars by.
        /// </summary>
        public class MyLabelRenderer : IRenderLabel
        {
            /// <summary>
            /// The ratio is stored as a double, since the chart supplies tick values as doubles.
            /// </summary>
            double _ratio = 0;
            bool _isDecimal = false;
            /// <summary>
            /// isDecimal selects one decimal place for axes whose ticks stand for less than a
            /// month.
            /// </summary>
            public MyLabelRenderer(decimal ratio, bool isDecimal)
            {
                _ratio = Convert.ToDouble(ratio);
                _isDecimal = isDecimal;
            }

            /// <summary>
            /// Called by the chart for each axis label; the hashtable carries the tick value under
            /// DATA_VALUE.
            /// </summary>
            public string ToString(Hashtable context)
            {
                // The cast assumes the chart boxes DATA_VALUE as a double; another boxed type
                // would throw here.
                double val = (double)context["DATA_VALUE"];

                // A tick at 5 with ratio 6 gives 30; a tick at 10 with ratio 0.05 gives 0.5.
                double valRatio = (val * _ratio) ;
                // "#0" rounds to whole months, for example 29.6 becomes "30", and "#0.0" keeps one
                // decimal, for example 0.5 becomes "0.5"; the leading 0 keeps a zero tick as "0".
                return valRatio.ToString(_isDecimal ? "#0.0" : "#0");

                
            }
        }
    }    
}
