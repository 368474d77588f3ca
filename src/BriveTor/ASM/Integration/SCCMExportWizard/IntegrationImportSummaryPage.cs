/*
 * Wizard page that lists the planned import tasks from ImportTasksInfo. In External mode it asks
 * where to save the extracted file before letting the wizard move on. OnNext blocks navigation
 * until the save dialog's FileOk handler stores the path in ExternalModeSaveFile and calls the
 * controller's OnNext again.
 */
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common.WizardFramework.Controls;
using static BriveTor.ASM.Common.UIHelper;
using System.Collections.Generic;
using System.ComponentModel;
using System;

namespace BriveTor.ASM.Integration.SCCMExportWizard {
	/// <summary>
	/// Shows a summary of the tasks that will be run
	/// </summary>
	public class IntegrationImportSummaryPage : WizardPageBase<IntegrationImportGlobalData> 
    {
        /// <summary>
        /// Set once a save path is chosen and never cleared, so the dialog appears only on the
        /// first successful Next during this page's lifetime.
        /// </summary>
        private bool _filechosen = false;
        private System.ComponentModel.IContainer components = null;
        private Label lblSummary;
        private FlowLayoutPanel flpSummaryitems;
        
        public IntegrationImportSummaryPage() : base("Summary", "Summary of the data to be extracted", "Need help?", HelpMapping.integrationimportwizard_exportsummary){
			InitializeComponent();
		}
		
		/// <summary>
		/// The intro label is shown only in Embedded mode, and the summary rows are rebuilt on
		/// every visit.
		/// </summary>
		public override void Activate(){

            switch (base.Data.Wizardmode)
            {
                case WizardMode.Embedded:
                    lblSummary.Visible = true;

                    break;

                case WizardMode.External:
                    lblSummary.Visible = false;

                    break;

                default:
                    break;
            }

            if (base.Data.Wizardmode == WizardMode.Embedded)
            {
                this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            }

            if (base.Data.Wizardmode == WizardMode.External)
            {
                this.BackColor = System.Drawing.SystemColors.Control;
            }
            
            RefreshSummaryItems();
            base.Activate();
		}

        /// <summary>
        /// Clears and rebuilds one TaskSummaryItem per entry, each as wide as the panel; an empty
        /// list leaves the panel empty.
        /// </summary>
        private void RefreshSummaryItems()
        {
            flpSummaryitems.Controls.Clear();

            List<ImportTaskInformation> items = base.Data.ImportTasksInfo;

           
            foreach (ImportTaskInformation info in items)
            {
                TaskSummaryItem item = new TaskSummaryItem();
                item.Title = info.TaskName;
                item.Summary = info.TaskSummary;
                item.EstimatedTime = info.EstimatedTime;
                item.Width = flpSummaryitems.Width;
                flpSummaryitems.Controls.Add(item);
            }
        }

        /// <summary>
        /// Returning false keeps the wizard on this page while the dialog is shown, and navigation
        /// resumes through xmlsavedialog_FileOk. Cancelling the dialog leaves _filechosen false, so
        /// the next Next shows the dialog again.
        /// </summary>
        public override bool OnNext()
        {
            if (base.Data.Wizardmode == WizardMode.External)
            {
                if (!_filechosen)
                {

                    SaveFileDialog xmlsavedialog = new SaveFileDialog();
                    // The default name embeds the current time with hyphens in place of slashes
                    // and colons, which Windows file names cannot contain.
                    xmlsavedialog.FileName = "ADConfigMgr-data-for-BriveTor-(" + DateTime.Now.ToString("dd-MM-yyyy H-mm-ss") + ").sgz";
                    xmlsavedialog.Filter = "SGZ Compressed Data (*.sgz)|*.sgz";
                    xmlsavedialog.FileOk += new System.ComponentModel.CancelEventHandler(xmlsavedialog_FileOk);
                    xmlsavedialog.ShowDialog();
                    return false;
                }
                return true;
            }
            return true;
        }

        void xmlsavedialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            SaveFileDialog xmlSaveDialog = (SaveFileDialog)sender;

            // A blank name does nothing. Otherwise the path is stored before OnNext is invoked
            // again, and OnNext now returns true.
            if (xmlSaveDialog.FileName.Trim() != "")
            {
                base.Data.ExternalModeSaveFile = xmlSaveDialog.FileName;
                _filechosen = true;
                base.Host.WizardController.OnNext();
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

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(IntegrationImportSummaryPage));
            this.lblSummary = new Label();
            this.flpSummaryitems = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // lblSummary
            // 
            resources.ApplyResources(this.lblSummary, "lblSummary");
            this.lblSummary.Name = "lblSummary";
            // 
            // flpSummaryitems
            // 
            resources.ApplyResources(this.flpSummaryitems, "flpSummaryitems");
            this.flpSummaryitems.Name = "flpSummaryitems";
            // 
            // IntegrationImportSummaryPage
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flpSummaryitems);
            this.Controls.Add(this.lblSummary);
            this.Name = "IntegrationImportSummaryPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
