/*
 * Final page of the OS image import wizard. When the page is shown it records the image id, lists
 * the completed import tasks and works out which licensed report modules need a new analysis. If
 * any modules need one, the Finish button is relabelled "Analyze" and the module list and prompt
 * are shown. On Finish the page raises AnalysisRequest with those module ids and the chosen module
 * type. OnShown has to run before OnFinish, because the analysis fields are only filled there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.EmbeddedWizard;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Modules;
using FontStyle = System.Drawing.FontStyle;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Import.OS
{
    public class OSFinishWizardPage : DesignableImportOSWizardPage
    {
        /// <summary>
        /// Null until SetAnalysisModules runs during OnShown, which is why OnFinish checks for null
        /// before using it.
        /// </summary>
        private List<RuleModule> analysisModules;
        private int imageId;
        /// <summary>
        /// Only set when applications exist; in the no-application branch only the module list is
        /// reset.
        /// </summary>
        private ModuleType analysisModuleType;

        private System.ComponentModel.IContainer components;
        private Panel pnlTop;
        private Panel pnlContent;
        private BriveTorTitleLabel briveTorTitleLabel1;
        private Label lblNameCompletedTasks;
        private Label lblCompletedTasks;
        private TableLayoutPanel pnlInfo;
        private Label lblNameModulesForAnalysis;
        private Label lblModulesForAnalysis;
        private Panel pnlAnalysisPrompt;
        private Label label2;
        private Label label1;

        public event EventHandler<AnalysisTargetInfoEventArgs> AnalysisRequest;

        #region Constructor 

        public OSFinishWizardPage()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        public override void OnShown(ImportOSData data)
        {
            // Uses the overwritten image's id when there is one. CalculateAnalysisNeed then finds
            // the modules tied to that image, so this assignment must come before the call below.
            this.imageId = data.Info.ExistingImage != null ? data.Info.ExistingImage.Imageid : data.Info.ImageId; // if we have to overwrite an image - get its imageId

            this.SetWizardButtonText(WizardButtonType.Previous, "Back to Operating Systems");

            this.DisplayProcessedTasks(data.ProcessedTaskNames);

            this.CalculateAnalysisNeed(data);

        }

        public override void OnPrevious(ImportOSData data)
        {
            this.RaiseRequestBack();
        }

        public override void OnFinish(ImportOSData data)
        {
            // When no module needs analysis, Finish raises no event.
            if (this.analysisModules != null && this.analysisModules.Count > 0) { this.RaiseAnalysisRequest(); }
        }

        private void DisplayProcessedTasks(List<string> taskNames)
        {
            // if nothing happened, we still display a message
            if (taskNames.Count == 0)
            {
                this.lblCompletedTasks.Text = Resources.OSImportMessageNoTaskNeeded;
                return;
            }

            StringBuilder taskMessage = new StringBuilder();
            // Each item already ends with a newline and AppendLine adds another, so items are
            // separated by a blank line. For example, ["A","B"] becomes "•  A", a blank line, "•
            // B", then a blank line.
            foreach (string taskName in taskNames) { taskMessage.AppendLine(this.GetFormattedListItem(taskName)); }

            this.lblCompletedTasks.Text = taskMessage.ToString();
        }



        private string GetFormattedListItem(string itemName)
        {
            return "•  " + itemName + Environment.NewLine; // simulate a list view
        }

        private void CalculateAnalysisNeed(ImportOSData data)
        {
            // The comparer merges modules affected by the new relationships with those affected by
            // the old ones, so the same item is not counted twice.
            IEnumerable<ModuleOSDependancyItem> affectedModules = OSImageHelper.GetModulesAffectedByRelationships(data.NewOSRelationships).Union(data.ModulesAffectedByOldRelationships, new ModuleOSDependancyItemEqualityComparer());

            if (!string.IsNullOrEmpty(data.Info.MsiPath)) // if image is being deleted, we don't need that check
            {
                // Adds modules that already depend on the image id chosen in OnShown.
                affectedModules = affectedModules.Union(OSImageHelper.GetModulesForImageId(this.imageId), new ModuleOSDependancyItemEqualityComparer());
            }

            this.SetAnalysisModules(affectedModules);

            // With an empty list, the labels and prompt keep their hidden designer defaults and
            // Finish keeps its normal text.
            if (this.analysisModules.Count > 0)
            {
                this.SetWizardButtonText(WizardButtonType.Finish, "Analyze");
                StringBuilder moduleNameMessage = new StringBuilder();
                // Sorting is for display only. analysisModules keeps the join order, and that
                // order is what RaiseAnalysisRequest sends.
                foreach (string moduleName in this.analysisModules.Select(m => m.Name).OrderBy(n => n)) 
                { 
                    moduleNameMessage.AppendLine(this.GetFormattedListItem(moduleName)); 
                }

                this.lblModulesForAnalysis.Text = moduleNameMessage.ToString();
                this.lblNameModulesForAnalysis.Visible = true;
                this.lblModulesForAnalysis.Visible = true;
                this.pnlAnalysisPrompt.Visible = true;
            }
        }

        private void RaiseAnalysisRequest()
        {
            if (this.AnalysisRequest != null)
            {
                // Only module ids travel with the request, together with the module type picked in
                // SetAnalysisModules.
                AnalysisTargetInfo ati = new AnalysisTargetInfo { Modules = this.analysisModules.Select(m => m.Id).ToList(), ModuleType = this.analysisModuleType };
                this.AnalysisRequest(this, new AnalysisTargetInfoEventArgs(ati));
            }
        }

        private void SetAnalysisModules(IEnumerable<ModuleOSDependancyItem> affectedModules)
        {
            bool isOnline = false;
            var licensedModules = ModuleFacade.GetLicensedActiveModules(true);
            var apps = ApplicationFacade.GetAllApplications(string.Empty, ref isOnline);

            // The join keeps only affected modules whose identifier matches a licensed, active
            // module; unmatched ones are dropped.
            var allModules = from af in affectedModules
                             join rm in licensedModules on af.ModuleIdentifier equals rm.Identifier
                             select rm;

            // The application categories decide the scope. If every application is web, only
            // modules with that product name are kept. If none are web, all other modules are
            // kept. If the applications are mixed, every matched module is kept with
            // ModuleType.All.
            if (apps.Any()) // only then we need to display more specific messages
            {
                if (apps.All(a => a.SourceCategory == SourceCategoryEnum.WebApplication)) // if only web modules apply
                {
                    this.analysisModuleType = ModuleType.Web;
                    this.analysisModules = allModules.Where(r => r.ProductName == "WebApp Compatibility Manager").ToList();
                }
                else if (apps.All(a => a.SourceCategory != SourceCategoryEnum.WebApplication))
                {
                    this.analysisModuleType = ModuleType.Desktop;
                    this.analysisModules = allModules.Where(r => r.ProductName != "WebApp Compatibility Manager").ToList();
                }
                else // mixed
                {
                    this.analysisModuleType = ModuleType.All;
                    this.analysisModules = allModules.ToList();
                }
            }
            else
            {
                // With no applications, an empty list means no analysis is offered and Finish
                // raises nothing.
                this.analysisModules = new List<RuleModule>();
            }
        }
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pnlInfo stacks five rows. The analysis heading, module list and prompt start hidden, and
        /// CalculateAnalysisNeed reveals them. The bold label2 sits at x=30 over the blank gap in
        /// label1's text, so the prompt reads as one sentence.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTop = new Panel();
            this.briveTorTitleLabel1 = new BriveTorTitleLabel();
            this.pnlContent = new Panel();
            this.pnlInfo = new TableLayoutPanel();
            this.lblNameCompletedTasks = new Label();
            this.lblCompletedTasks = new Label();
            this.lblNameModulesForAnalysis = new Label();
            this.lblModulesForAnalysis = new Label();
            this.pnlAnalysisPrompt = new Panel();
            this.label2 = new Label();
            this.label1 = new Label();
            this.pnlTop.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlInfo.SuspendLayout();
            this.pnlAnalysisPrompt.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.briveTorTitleLabel1);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new Size(640, 53);
            this.pnlTop.TabIndex = 0;
            // 
            // briveTorTitleLabel1
            // 
            this.briveTorTitleLabel1.Dock = DockStyle.Top;
            this.briveTorTitleLabel1.Location = new Point(0, 0);
            this.briveTorTitleLabel1.Name = "briveTorTitleLabel1";
            this.briveTorTitleLabel1.TabIndex = 195;
            this.briveTorTitleLabel1.Text = "OS image import results";
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.pnlInfo);
            this.pnlContent.Dock = DockStyle.Fill;
            this.pnlContent.Location = new Point(0, 53);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new Size(640, 374);
            this.pnlContent.TabIndex = 1;
            // 
            // pnlInfo
            // 
            this.pnlInfo.ColumnCount = 1;
            this.pnlInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 640F));
            this.pnlInfo.Controls.Add(this.lblNameCompletedTasks, 0, 0);
            this.pnlInfo.Controls.Add(this.lblCompletedTasks, 0, 1);
            this.pnlInfo.Controls.Add(this.lblNameModulesForAnalysis, 0, 2);
            this.pnlInfo.Controls.Add(this.lblModulesForAnalysis, 0, 3);
            this.pnlInfo.Controls.Add(this.pnlAnalysisPrompt, 0, 4);
            this.pnlInfo.Dock = DockStyle.Fill;
            this.pnlInfo.Location = new Point(0, 0);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.RowCount = 5;
            this.pnlInfo.RowStyles.Add(new RowStyle());
            this.pnlInfo.RowStyles.Add(new RowStyle());
            this.pnlInfo.RowStyles.Add(new RowStyle());
            this.pnlInfo.RowStyles.Add(new RowStyle());
            this.pnlInfo.RowStyles.Add(new RowStyle());
            this.pnlInfo.Size = new Size(640, 374);
            this.pnlInfo.TabIndex = 2;
            // 
            // lblNameCompletedTasks
            // 
            this.lblNameCompletedTasks.AutoSize = true;
            this.lblNameCompletedTasks.Location = new Point(20, 20);
            this.lblNameCompletedTasks.Margin = new Padding(20, 20, 0, 0);
            this.lblNameCompletedTasks.Name = "lblNameCompletedTasks";
            this.lblNameCompletedTasks.Size = new Size(213, 13);
            this.lblNameCompletedTasks.TabIndex = 0;
            this.lblNameCompletedTasks.Text = "The following tasks completed successfully:";
            // 
            // lblCompletedTasks
            // 
            this.lblCompletedTasks.AutoSize = true;
            this.lblCompletedTasks.Location = new Point(50, 43);
            this.lblCompletedTasks.Margin = new Padding(50, 10, 0, 0);
            this.lblCompletedTasks.Name = "lblCompletedTasks";
            this.lblCompletedTasks.Size = new Size(0, 13);
            this.lblCompletedTasks.TabIndex = 1;
            // 
            // lblNameModulesForAnalysis
            // 
            this.lblNameModulesForAnalysis.AutoSize = true;
            this.lblNameModulesForAnalysis.Location = new Point(20, 106);
            this.lblNameModulesForAnalysis.Margin = new Padding(20, 50, 0, 0);
            this.lblNameModulesForAnalysis.Name = "lblNameModulesForAnalysis";
            this.lblNameModulesForAnalysis.Size = new Size(239, 13);
            this.lblNameModulesForAnalysis.TabIndex = 2;
            this.lblNameModulesForAnalysis.Text = "The analysis must be run for the following reports:";
            this.lblNameModulesForAnalysis.Visible = false;
            // 
            // lblModulesForAnalysis
            // 
            this.lblModulesForAnalysis.AutoSize = true;
            this.lblModulesForAnalysis.Location = new Point(50, 129);
            this.lblModulesForAnalysis.Margin = new Padding(50, 10, 0, 0);
            this.lblModulesForAnalysis.Name = "lblModulesForAnalysis";
            this.lblModulesForAnalysis.Size = new Size(0, 13);
            this.lblModulesForAnalysis.TabIndex = 3;
            this.lblModulesForAnalysis.Visible = false;
            // 
            // pnlAnalysisPrompt
            // 
            this.pnlAnalysisPrompt.Controls.Add(this.label2);
            this.pnlAnalysisPrompt.Controls.Add(this.label1);
            this.pnlAnalysisPrompt.Location = new Point(20, 192);
            this.pnlAnalysisPrompt.Margin = new Padding(20, 50, 0, 0);
            this.pnlAnalysisPrompt.Name = "pnlAnalysisPrompt";
            this.pnlAnalysisPrompt.Size = new Size(579, 34);
            this.pnlAnalysisPrompt.TabIndex = 4;
            this.pnlAnalysisPrompt.Visible = false;
            // 
            // label2
            // 
            this.label2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(30, 0);
            this.label2.Margin = new Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(51, 14);
            this.label2.TabIndex = 1;
            this.label2.Text = "Analyze";
            // 
            // label1
            // 
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(479, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Click                  to run the analysis for the affected reports.";
            // 
            // OSFinishWizardPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.pnlTop);
            this.Name = "OSFinishWizardPage";
            this.Size = new Size(640, 427);
            this.pnlTop.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.pnlAnalysisPrompt.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
