/*
 * Runs the last page of an analysis wizard: it offers a report picker and shows either a grid of
 * completed rules or an up-to-date label. Each time the page is shown, it fills the module combo
 * from the analysis target's own products or, if there are none, from platform licensing, and
 * records which path it took in customProducts. On finish it stores the chosen report in the user
 * profile, saves the selected applications as a selection, and builds report data from the chosen
 * module and customProducts. It then opens that data in the hosting form's report viewer. Errors
 * while building the list or opening the report are shown in dialogs.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using System.Windows.Forms;
using System.Data;
using BriveTor.ASM.Common.Reporting;
using System.Linq;
using BriveTor.ASM.Common.Extensions;
using System.Drawing;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Common.Client.Controls;
using Infragistics.Win.UltraWinChart;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common.WMIWrapper;
using BriveTor.ASM.Security;
using Infragistics.Win.UltraWinGrid;
using BriveTor.ASM.Modules;
using BriveTor.ASM.Common.WizardFramework.Controls;

namespace BriveTor.ASM.Analysis
{
    public class PostAnalysisWizardPage : DesignableAnalysisWizardPage
    {
        private ASMParent _topParent;
        /// <summary>
        /// Looks up the hosting form as ASMParent lazily and caches it. Only a non-null result is
        /// kept, so while the page sits on no such form the lookup repeats on every get.
        /// </summary>
        public ASMParent TopParent
        {
            get
            {
                if (_topParent == null)
                    _topParent = FindForm() as ASMParent;
                
                return _topParent;
            }
        }

        private System.ComponentModel.IContainer components = null;
        private BriveTor.ASM.Modules.Controls.ModulesComboBox cbModules;
        private BriveTor.ASM.Common.Client.Controls.CompletedRulesDisplay completedRulesDisplay1;
        private System.Windows.Forms.Label lbApplicationsUpToDate;
        private System.Windows.Forms.Panel panel1;
        private BriveTor.ASM.Common.Controls.BriveTorTitleLabel briveTorTitleLabel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private BriveTor.ASM.Common.Controls.BriveTorTitleLabel briveTorTitleLabel1;

        public PostAnalysisWizardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every show because the report list is rebuilt each time. The rules grid and the
        /// up-to-date label are shown one at a time, depending on whether the display holds any
        /// rules after refreshing from the started task ids.
        /// </summary>
        public override void OnShown(AnalysisWizardData data)
        {
            this.InitReportControl(data);
            this.cbModules.ShowOnlyModuleofType(data.Info.ModuleType);
            this.completedRulesDisplay1.RefreshCompletedRules(data.Tasks.StartedTaskIds);
            this.completedRulesDisplay1.ShowFriendlyTotalTime(data.ElapsedTime);
            if (this.completedRulesDisplay1.AnyRules)
            {
                this.completedRulesDisplay1.Visible = true;
                this.lbApplicationsUpToDate.Visible = false;
            }
            else
            {
                this.completedRulesDisplay1.Visible = false;
                this.lbApplicationsUpToDate.Visible = true;                
            }
        }

        public override void OnFinish(AnalysisWizardData data)
        {
            ShowReport(data.Info); 
        }

        /// <summary>
        /// The chosen report identifier is stored first, so it is remembered even when opening
        /// fails. The selection is also stored when no viewer or no report matches.
        /// </summary>
        private void ShowReport(AnalysisTargetInfo info)
        {
            try
            {
                UserProfile.Instance.AnalysisSelectedReport = this.cbModules.SelectedModuleIdentifier;
                if (info.Guids != null && info.Guids.Count > 0)
                {
                    ApplicationFacade.ConvertGUIDListToApplicationSids(info.Guids);
                }

                // Now open the report
                if (this.TopParent != null)
                {
                    ReportViewer reportViewer = this.TopParent.GetView(typeof(ReportViewer), false) as ReportViewer;

                    CoreReportData reportData = GetReportDataForModule();
                    int? selectionID = UserFacade.SetSelection(info.GetAllSelectedApplications(), Selection.Analysys);                        
                    if (reportViewer != null && reportData != null)
                    {
                        reportViewer.GetReport(reportData, OpenOperation.OPEN,null, selectionID);                            
                        TopParent.SwitchView(reportViewer, false);
                    }                    
                }
            }
            catch (Exception ex)
            {
                new ThemedMessageBox(Properties.Resources.AnalysisMessageCaptionReportError, Properties.Resources.AnalysisMessageReportError, ex.Message, false).ShowDialog();
            }
        }

        

        /// <summary>
        /// Returns null when nothing matches. It relies on customProducts from the last
        /// InitReportControl, so OnShown must run before OnFinish. In custom mode the identifier is
        /// looked up among unknown-type reports, and the first match wins. Otherwise every
        /// identifier except overview_summary and forward_path resolves to app_group_summary:
        /// choosing module X gives CoreReportData(key of app_group_summary, X).
        /// </summary>
        private CoreReportData GetReportDataForModule()
        {
            if (customProducts)
            {
                var reportData = ReportHelper.UnknownTypeReports.Where(r => r.Key == cbModules.SelectedModuleIdentifier);
                if (!reportData.Any())
                    return null;

                return reportData.First().Value;
            }
            else
            {
                String resolution = "app_group_summary";

                if (cbModules.SelectedModuleIdentifier == "overview_summary" || cbModules.SelectedModuleIdentifier == "forward_path")
                    resolution = cbModules.SelectedModuleIdentifier;

                var reportRepresentative = ReportHelper.ReportRepresentatives.Where(r => r.Value.Identifier.Equals(resolution));

                if (!reportRepresentative.Any())
                    return null;

                return new CoreReportData(reportRepresentative.First().Key, cbModules.SelectedModuleIdentifier);
            }
        }

        /// <summary>
        /// Written by InitReportControl on each show and read by GetReportDataForModule. True means
        /// the list came from the target's products.
        /// </summary>
        bool customProducts = false;
        private void InitReportControl(AnalysisWizardData data) // Initialises the Report control - has to be done here as report lists are created each time the form is shown
        {
            try
            {
                cbModules.Name = PermissionHelper.Instance.GetName(this.GetType(), cbModules.GetType(), "cbModules");
                cbModules.Paint += new PaintEventHandler(PermissionHelper.Instance.ControlShowPermission);
                List<IModuleProductInfo> infoSelectedProducts = data.Info.GetModuleTargetProducts();
                // Initialise the module list either with standard or via the custom list

                if (infoSelectedProducts.Any())
                {
                    cbModules.InitModuleListForProducts(infoSelectedProducts);
                    customProducts = true;
                }
                else
                {
                    // If fetching licensing fails, the default object is kept, so
                    // IsEnterpriseLicensed is read from it without throwing.
                    PlatformLicensing pm = new PlatformLicensing();

                    try
                    {
                        pm = LicensingFacade.GetPlatformLicensing();
                    }
                    catch
                    { 
                    }
                    cbModules.InitModuleList(true, pm.IsEnterpriseLicensed, false);
                    customProducts = false;
                }
               
                // Restores the report last stored on finish.
                cbModules.SelectModule(UserProfile.Instance.AnalysisSelectedReport);
            }
            catch (Exception ex)
            {
                // A failure here leaves customProducts at its previous value when it happens
                // before the flag is set.
                ErrorForm ef = new ErrorForm();
                ef.Message = ex.Message;
                ef.Technical = ex.ToString();
                ef.ShowDialog(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Two table rows take 25% and 75% and a third is fixed at 20 pixels. The top row holds the
        /// title and combo, the lower row the results. The rules display and the label both start
        /// hidden until OnShown picks one.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.briveTorTitleLabel2 = new BriveTor.ASM.Common.Controls.BriveTorTitleLabel();
            this.cbModules = new BriveTor.ASM.Modules.Controls.ModulesComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.completedRulesDisplay1 = new BriveTor.ASM.Common.Client.Controls.CompletedRulesDisplay();
            this.lbApplicationsUpToDate = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.briveTorTitleLabel1 = new BriveTor.ASM.Common.Controls.BriveTorTitleLabel();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.briveTorTitleLabel2);
            this.panel1.Controls.Add(this.cbModules);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(7);
            this.panel1.Size = new System.Drawing.Size(622, 177);
            this.panel1.TabIndex = 182;
            // 
            // briveTorTitleLabel2
            // 
            this.briveTorTitleLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.briveTorTitleLabel2.Location = new System.Drawing.Point(7, 7);
            this.briveTorTitleLabel2.Name = "briveTorTitleLabel2";
            this.briveTorTitleLabel2.TabIndex = 14;
            this.briveTorTitleLabel2.Text = "Which report would you like to view?";
            // 
            // cbModules
            // 
            this.cbModules.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbModules.FormattingEnabled = true;
            this.cbModules.Location = new System.Drawing.Point(36, 70);
            this.cbModules.Name = "cbModules";
            this.cbModules.Size = new System.Drawing.Size(336, 21);
            this.cbModules.Sorted = true;
            this.cbModules.TabIndex = 19;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 75F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(628, 753);
            this.tableLayoutPanel1.TabIndex = 184;
            // 
            // completedRulesDisplay1
            // 
            this.completedRulesDisplay1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.completedRulesDisplay1.Location = new System.Drawing.Point(7, 67);
            this.completedRulesDisplay1.Name = "completedRulesDisplay1";
            this.completedRulesDisplay1.RulesGridVisible = true;
            this.completedRulesDisplay1.Size = new System.Drawing.Size(608, 469);
            this.completedRulesDisplay1.TabIndex = 180;
            this.completedRulesDisplay1.Visible = false;
            // 
            // lbApplicationsUpToDate
            // 
            this.lbApplicationsUpToDate.Visible = false;
            this.lbApplicationsUpToDate.Location = new System.Drawing.Point(7, 67);
            this.lbApplicationsUpToDate.Name = "lbApplicationsUpToDate";
            this.lbApplicationsUpToDate.AutoSize = true;
            this.lbApplicationsUpToDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbApplicationsUpToDate.Text = "All applications are up to date";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.completedRulesDisplay1);
            this.panel2.Controls.Add(this.briveTorTitleLabel1);
            this.panel2.Controls.Add(this.lbApplicationsUpToDate);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 186);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(7);
            this.panel2.Size = new System.Drawing.Size(622, 543);
            this.panel2.TabIndex = 20;
            // 
            // briveTorTitleLabel1
            // 
            this.briveTorTitleLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.briveTorTitleLabel1.Location = new System.Drawing.Point(7, 7);
            this.briveTorTitleLabel1.Name = "briveTorTitleLabel1";
            this.briveTorTitleLabel1.TabIndex = 181;
            this.briveTorTitleLabel1.Text = "Analysis results";
            // 
            // PostAnalysisWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ReportControl";
            this.Size = new System.Drawing.Size(628, 753);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
