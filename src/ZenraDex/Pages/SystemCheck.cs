/*
 * Wizard page that, on each activation, lists system checks grouped under bold headings, runs them
 * on a thread-pool thread, and then sets the wizard buttons and a fix-all link from the results.
 * Activate clears the panel, leaves only Cancel active, fetches the groups for the current Data
 * and calls CreateSystemCheckControls, which wires each row's fix events and queues PeformChecks.
 * When a row is fixed, OnBeforeFixImplemented locks the buttons and other fixes, and
 * OnFixImplementedHandler unlocks them and recomputes whether errors remain. checkItems is read
 * both on the UI thread and on pool threads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using ZenraDex.Controls;
using ZenraDex.DataClasses;
using ZenraDex.Classes;

namespace ZenraDex.Pages
{
    public class SystemCheck: WizardPageBase<ConfigurationData>
    {
        /// <summary>
        /// Texts shown on the fix-all link; which one appears is set by Activate or by
        /// PeformChecks.
        /// </summary>
        private const string FixAllErrors = "Fix all errors";
        private const string NoFixesAvailable = "No fixes available";
        private const string NoErrorsFound = "No errors found";
        private const string SystemCheckName = "System check";
        private const string PerfromTests = "Performing tests to validate the selected options";
        private const string Help = "Need help?";
        /// <summary>
        /// Check groups for the current configuration, replaced on every Activate; each group
        /// becomes one heading label followed by one row per operation.
        /// </summary>
        List<SystemCheckOperationGroup> checkGroups = new List<SystemCheckOperationGroup>();
        /// <summary>
        /// Rows currently on the page, in creation order; the predicates, the fix handlers and
        /// FixAll all work over this list.
        /// </summary>
        List<SystemCheckItem> checkItems = new List<SystemCheckItem>();
        /// <summary>
        /// Rows whose fix reported failure while fixAllRequested was set; cleared at the start of
        /// each FixAll.
        /// </summary>
        List<SystemCheckItem> failedToFixChecks = new List<SystemCheckItem>();
        /// <summary>
        /// Set by FixAll and never reset in this class, so after one fix-all run, later failed
        /// single fixes are also recorded in failedToFixChecks.
        /// </summary>
        bool fixAllRequested = false;
        /// <summary>
        /// initialize
        /// </summary>
        public SystemCheck() : base(SystemCheckName, PerfromTests, Help, UIHelper.HelpMapping.SystemCheckPage) 
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create a SysteemCheckControl for each entry in checkGroups
        /// So that when the page is activated when Activate() is called, the page is populated with checks
        /// </summary>
        void CreateSystemCheckControls()
        {
            // Unhooks the previous activation's rows before clearing the list, so rows removed
            // from the panel no longer call back into this page.
            checkItems.ForEach(i =>
                {
                    i.OnFixImplemented -= OnFixImplementedHandler;
                    i.OnBeforeFixImplemented -= OnBeforeFixImplemented;
                });
            checkItems.Clear();

            foreach (SystemCheckOperationGroup check in checkGroups)
            {
                // Each control is brought to the front after it is added; with top docking this
                // stacks it below everything added earlier, so headings and rows read top-down in
                // the order of checkGroups.
                var l = new Label() { Font = new Font("Segoe UI", 9F, FontStyle.Bold), Dock = DockStyle.Top, Size = new Size(10,26), TextAlign = ContentAlignment.MiddleLeft, Text = check.Description };
                pContainer.Controls.Add(l);
                l.BringToFront();
                foreach (SystemCheckOperation op in check.Checks)
                {
                    
                    // Each operation gets its own row, wired to both fix events and added to
                    // checkItems so that the predicates and FixAll can find it.
                    var item = new SystemCheckItem(op.CheckDescription, op) { Dock = System.Windows.Forms.DockStyle.Top };
                    item.OnFixImplemented += OnFixImplementedHandler;
                    item.OnBeforeFixImplemented += OnBeforeFixImplemented;
                    pContainer.Controls.Add(item);
                    checkItems.Add(item);
                    item.BringToFront();
                }
            }
            // Refresh paints the new rows before the checks start; the checks then run on a pool
            // thread, so the page is not blocked while each Check call runs.
            Refresh();
            ThreadPool.QueueUserWorkItem(
                (state) => 
                { 
                    PeformChecks(checkItems); 
                });
        }

        /// <summary>
        /// Stop further fixes from being applied, while fix is in progess
        /// </summary>
        /// <param name="item"></param>
        void OnBeforeFixImplemented(SystemCheckItem item)
        {
            // Disabling the fix-all link and all host buttons prevents a second fix or navigation
            // until OnFixImplementedHandler re-enables them.
            UIHelper.SafeInvoke(this, () =>
                {
                    fixAllLabel.Enabled = false;
                });
            //disable host buttons while fix in progress
            UIHelper.SafeInvoke(this, () =>
                {
                    Host.SetButtonStates(ButtonConfiguration.DeActivateAll);
                });

            // Every failed row that still offers a fix is marked unavailable while this fix runs;
            // the same filter re-enables them after the fix completes.
            var errorsWithFix = checkItems.Where((ErrorAndWarningChecksWithFixPredicate)).ToList();
            errorsWithFix.ForEach(f => f.SetFixAvailability(false));
            
        }

        /// <summary>
        /// Matches only rows whose last result is Error; warnings do not count toward
        /// AreSystemCheckErrors.
        /// </summary>
        bool ErrorChecksPredicate(SystemCheckItem ci)
        {
            return ci.Result.Value == SystemCheckResult.Error;
        }

        /// <summary>
        /// Matches rows that ended in Error or Warning and still have a fix; for example, a Warning
        /// row with no fix returns false, as does any row that passed.
        /// </summary>
        bool ErrorAndWarningChecksWithFixPredicate(SystemCheckItem ci)
        {
            if (ci.Result.Value == SystemCheckResult.Error || ci.Result.Value == SystemCheckResult.Warning)
            {
                return ci.IsFixAvailable;
            }
            return false;
        }

        void OnFixImplementedHandler(SystemCheckItem item, bool result)
        {
            // When called off the UI thread, it re-posts itself with BeginInvoke and returns, so
            // the rest runs on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<SystemCheckItem, bool>(OnFixImplementedHandler), item, result);
                return;
            }

            // Both values are recomputed from all rows: the link stays enabled only while some
            // failed row still has a fix, and AreSystemCheckErrors turns false once no row is at
            // Error.
            this.fixAllLabel.Enabled = checkItems.Any(ErrorAndWarningChecksWithFixPredicate);
            this.Data.AreSystemCheckErrors = checkItems.Any(ErrorChecksPredicate);
            // Failures are collected only after FixAll has set fixAllRequested.
            if (!result && fixAllRequested)
            {
                failedToFixChecks.Add(item);
            }
            //reenable host buttons
            UIHelper.SafeInvoke(this, () =>
                {
                    // Only Previous is re-enabled here, not the option-specific button set that
                    // PeformChecks chose.
                    Host.SetButtonStates(ButtonConfiguration.Previous);
                });

            //reenable fixes
            var errorsWithFix = checkItems.Where((ErrorAndWarningChecksWithFixPredicate)).ToList();
            // Reverses the SetFixAvailability(false) from OnBeforeFixImplemented for rows that
            // still fail and have a fix.
            errorsWithFix.ForEach(f => f.SetFixAvailability(true));

        }

        void PeformChecks(List<SystemCheckItem> checkItemsToPerform)
        {
            // Runs each row's Check in order on the calling thread. For example, with one Warning
            // row that has a fix and one passing row, failedChecks becomes true, the link reads
            // FixAllErrors and is enabled, AreSystemCheckErrors stays false, and the buttons
            // follow the configured option.
            bool failedChecks = false;
            bool passiveFailedChecks = false;

            List <SystemCheckItem> failedChecksList = new List<SystemCheckItem>();
            foreach (SystemCheckItem sci in checkItemsToPerform)
            {
                SystemCheckResult result = sci.Check( );

                bool failed = (result == SystemCheckResult.Error || result == SystemCheckResult.Warning);
                if (failed)
                {
                    failedChecksList.Add(sci);
                }
                failedChecks = failedChecks || failed;

                // A failure on a crucial row blocks the wizard: buttons are set to Cancel and the
                // option switch below is skipped.
                passiveFailedChecks = passiveFailedChecks || (failed && sci.IsCrucial);
            }
            // When nothing failed, the link keeps the disabled NoErrorsFound text set by Activate.
            if (failedChecks)
            {
                bool anyFixesAvailable = failedChecksList.Any(ci => ci.IsFixAvailable);
                if (anyFixesAvailable)
                {
                    UIHelper.SafeInvoke(this, () =>
                        {
                            this.fixAllLabel.Text = FixAllErrors;
                            this.fixAllLabel.Enabled = true;
                        });
                }
                else
                {
                    if (failedChecks)
                    {
                        UIHelper.SafeInvoke(this, () =>
                            {
                                this.fixAllLabel.Text = NoFixesAvailable;
                                this.fixAllLabel.Enabled = false;
                            });
                    }
                }
            }

            this.Data.AreSystemCheckErrors = checkItemsToPerform.Any(ErrorChecksPredicate);

            if (passiveFailedChecks)
            {
                Host.SetButtonStates(ButtonConfiguration.Cancel);
                return;
            }

            // Most install options allow Next and Previous, the four BackendServices SQL and
            // service-connect options in the second group allow only Next, remove, restore,
            // upgrade and repair get their own sets, and any other option gets only Previous.
            switch (this.Data.Options.Option)
            {
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationEnvironmentSpecific:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationPersonalClient:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationPersonalIntegration:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationPersonalIntegrationSql:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationEnterpriseClient:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationEnterpriseIntegration:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationEnterpriseIntegrationSql:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationSql:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationEnterpriseClientSql:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationEnterpriseClientSharedSql:
                case CONFIG_WIZARD_OPTION.BackendDataIntegrationWebSSOAzure:
                    Host.SetButtonStates(ButtonConfiguration.NextAndPrevious);
                    break;
                case CONFIG_WIZARD_OPTION.BackendServicesClientSql:
                case CONFIG_WIZARD_OPTION.BackendServicesClientServiceConnect:
                case CONFIG_WIZARD_OPTION.BackendServicesPersonalIntegrationSql:
                case CONFIG_WIZARD_OPTION.BackendServicesEnterpriseCommonSql:
                    Host.SetButtonStates(ButtonConfiguration.Next);
                    break;
                case CONFIG_WIZARD_OPTION.BackendServicesEnvironmentSpecific:
                case CONFIG_WIZARD_OPTION.BackendServicesPersonalClient:
                case CONFIG_WIZARD_OPTION.BackendServicesPersonalIntegration:
                case CONFIG_WIZARD_OPTION.BackendServicesPersonalClientSql:
                case CONFIG_WIZARD_OPTION.BackendServicesEnterpriseClient:
                case CONFIG_WIZARD_OPTION.BackendServicesEnterpriseIntegration:
                case CONFIG_WIZARD_OPTION.BackendServicesEnterpriseIntegrationSql:
                case CONFIG_WIZARD_OPTION.BackendServicesSql:
                case CONFIG_WIZARD_OPTION.BackendServicesEnterpriseClientSql:
                case CONFIG_WIZARD_OPTION.BackendServicesEnterpriseClientSharedSql:
                case CONFIG_WIZARD_OPTION.BackendServicesWebSSOAzure:
                case CONFIG_WIZARD_OPTION.BackendServicesEnterpriseCommon:
                case CONFIG_WIZARD_OPTION.BackendServicesClient:
                    Host.SetButtonStates(ButtonConfiguration.NextAndPrevious);
                    break;
                case CONFIG_WIZARD_OPTION.RemoveBackendServicesIntegrationOrDatabase:
                    Host.SetButtonStates(ButtonConfiguration.Remove);
                    break;
                case CONFIG_WIZARD_OPTION.RemoveBackendDataIntegrationOrDatabase:
                    Host.SetButtonStates(ButtonConfiguration.DataRemove);
                    break;
                case CONFIG_WIZARD_OPTION.Restore:
                    Host.SetButtonStates(ButtonConfiguration.Restore);
                    break;
                case CONFIG_WIZARD_OPTION.Upgrade:
                    Host.SetButtonStates(ButtonConfiguration.Upgrade);
                    break;
                case CONFIG_WIZARD_OPTION.Repair:
                    Host.SetButtonStates(ButtonConfiguration.Repair);
                    break;
                default:
                    Host.SetButtonStates(ButtonConfiguration.Previous);
                    break;
            }
        }

        void fixAllLabel_Click(object sender, EventArgs e)
        {
            // Fixes run on a pool thread so the click returns at once; each row reports back
            // through its fix events.
            ThreadPool.QueueUserWorkItem(
                (state) => 
                { 
                    FixAll();
                });
        }

        void FixAll()
        {
            // Applies the fix of every row that ended in Warning or Error and still has a fix, one
            // after another.
            fixAllRequested = true;
            
            failedToFixChecks.Clear();
            var failedChecksWithFix = checkItems
                .Where(i => i.Result.Value == SystemCheckResult.Warning || i.Result.Value == SystemCheckResult.Error)
                .Where(fc => fc.IsFixAvailable);

            // ToList takes the set of rows once, before any Fix runs, so availability changes
            // raised during a fix do not alter which rows are fixed.
            failedChecksWithFix.ToList().ForEach(fc => fc.Fix());
        }

        /// <summary>
        /// Any data entering or dependencies on data from previous pages should go here
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            // Controls are cleared and the link is reset before the new groups are built, and all
            // buttons except Cancel stay disabled until PeformChecks sets them.
            pContainer.Controls.Clear();
            this.fixAllLabel.Enabled = false;
            this.fixAllLabel.Text = NoErrorsFound;
            Host.SetButtonStates(ButtonConfiguration.DeActivateAllButCancel);
            // Checks are fetched from the current Data on every activation, so choices made on
            // earlier pages are taken into account.
            checkGroups = SystemCheckOperation.GetDefaultChecks(Data);
            CreateSystemCheckControls();
        }

        private void OnWrapperPaint(object sender, PaintEventArgs e)
        {
            // Draws an etched 3D border around the wrapper panel's client area.
            ControlPaint.DrawBorder3D(e.Graphics, pWrapper.ClientRectangle, Border3DStyle.Etched);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pWrapper;
        private System.Windows.Forms.Panel pContainer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.LinkLabel fixAllLabel;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemCheck));
            this.pWrapper = new System.Windows.Forms.Panel();
            this.pContainer = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.fixAllLabel = new System.Windows.Forms.LinkLabel();
            this.pWrapper.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pWrapper
            // 
            resources.ApplyResources(this.pWrapper, "pWrapper");
            this.pWrapper.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pWrapper.Controls.Add(this.pContainer);
            this.pWrapper.Name = "pWrapper";
            this.pWrapper.Paint += new System.Windows.Forms.PaintEventHandler(this.OnWrapperPaint);
            // 
            // pContainer
            // 
            resources.ApplyResources(this.pContainer, "pContainer");
            this.pContainer.Name = "pContainer";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.pWrapper);
            this.panel1.Name = "panel1";
            // 
            // fixAllLabel
            // 
            resources.ApplyResources(this.fixAllLabel, "fixAllLabel");
            this.fixAllLabel.Name = "fixAllLabel";
            this.fixAllLabel.TabStop = true;
            this.fixAllLabel.Click += new System.EventHandler(this.fixAllLabel_Click);
            // 
            // SystemCheck
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.fixAllLabel);
            this.DoubleBuffered = true;
            this.Name = "SystemCheck";
            this.pWrapper.ResumeLayout(false);
            this.pWrapper.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
