/*
 * Wizard page that shows the target platform and the current platforms held in the shared
 * ConfigurationData, and lets the user add, edit or delete current platforms and edit the target.
 * Add and edit do not edit in place: they store the platform in ConfigData.ActivePlatform, set
 * WizardFlowType and advance the wizard, so a following page does the editing. When this page is
 * activated again, Activate adds a pending new platform, resets the flow type to Normal and
 * rebuilds both stacks from SolutionConfig. Next is refused while there are no current platforms.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Solutions.Xen.Client.Common.Controls;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

// ReSharper disable LocalizableElement
namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public class ConfigureSolutionPlatformsPage : WizardPageBase
    {
        private System.ComponentModel.IContainer components = null;
        private StackOfPlatforms targetPlatforms;
        private StackOfPlatforms currentPlatforms;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ImageList imageList1;
        private TextBox tbTo;
        private TextBox tbFrom;

        public ConfigureSolutionPlatformsPage()
            : base(Strings.SolutionPlatforms, Strings.SolutionPlatformsDescription, Strings.LearnMore, BriveTor.ASM.Common.UIHelper.HelpMapping.Solutions)
        {
            InitializeComponent();
            // Only the current stack gets delete and create handlers; the target stack supports
            // edit only, since its delete and create actions are disabled.
            currentPlatforms.OnPlatformDelete += OnPlatformDeleteHandler;
            currentPlatforms.OnPlatformEdit += OnPlatformEditHandler;
            currentPlatforms.OnPlatformNew += AddCurrentPlatformHandler;
            targetPlatforms.OnPlatformEdit += OnPlatformEditHandler;
            targetPlatforms.DisableCRUDDeleteAndCreate();
        }

        private void OnPlatformEditHandler(SolutionPlatform solutionPlatform)
        {
            // The flow type tells the editing page and this page's Activate which kind of edit is
            // in progress. In these flow types Validate accepts the page even when the current
            // list is empty.
            ConfigData.WizardFlowType = solutionPlatform.IsTarget ? WizardFlowType.EditTargetPlatform : WizardFlowType.EditCurrentPlatform;
            ConfigData.ActivePlatform = solutionPlatform;
            Host.WizardController.OnNext();
        }

        private void OnPlatformDeleteHandler(SolutionPlatform solutionPlatform)
        {
            // Answering No leaves the configuration untouched. Otherwise the platform is first
            // recorded in RemovedPlatforms and then taken out of CurrentPlatforms.
            if(MessageBox.Show(this, "Are you sure you want to delete the platform \"" + solutionPlatform.Name + "\"", "Delete platform", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            ConfigData.SolutionConfig.RemovedPlatforms.Add(solutionPlatform);
            ConfigData.SolutionConfig.CurrentPlatforms.Remove(solutionPlatform);
        }

        private ConfigurationData ConfigData
        {
            get { return (ConfigurationData) Data; }
        }

        public override void Activate()
        {
            base.Activate();
            // The designer text is used as a format string, and its placeholder gets "upgrade"
            // only for an exact template-name match, otherwise "adopt".
            tbTo.Text = string.Format(tbTo.Text, ConfigData.SolutionTemplate.Name == "XenDesktop 7 Upgrade" ? "upgrade" : "adopt");
            tbFrom.Text = string.Format(tbFrom.Text, ConfigData.SolutionTemplate.Name == "XenDesktop 7 Upgrade" ? "upgrade" : "adopt");

            if(ConfigData.WizardFlowType == WizardFlowType.AddCurrentPlatform)
            {
                // The match is by Identifier, not by reference. If a platform with the same
                // Identifier is already listed, nothing is added.
                if(ConfigData.SolutionConfig.CurrentPlatforms.All(cp => ConfigData.ActivePlatform.Identifier != cp.Identifier))
                {
                    ConfigData.SolutionConfig.CurrentPlatforms.Add(ConfigData.ActivePlatform);
                }

                ConfigData.WizardFlowType = WizardFlowType.Normal;
            }
            // An edit changes ActivePlatform, so nothing is committed here; the flow type is only
            // reset so that Validate applies the empty-list check again.
            if(ConfigData.WizardFlowType == WizardFlowType.EditCurrentPlatform || ConfigData.WizardFlowType == WizardFlowType.EditTargetPlatform)
            {
                ConfigData.WizardFlowType = WizardFlowType.Normal;
            }


            // Both stacks are cleared and refilled on every activation, so they reflect
            // SolutionConfig after adds and edits made on other pages.
            targetPlatforms.DeleteAllPlatforms();
            if(ConfigData.SolutionConfig.TargetPlatform != null)
            {
                targetPlatforms.AddPlatform(ConfigData.SolutionConfig.TargetPlatform);
            }

            currentPlatforms.DeleteAllPlatforms();
            if(ConfigData.SolutionConfig.CurrentPlatforms.Any())
            {
                var cp = ConfigData.SolutionConfig.CurrentPlatforms.ToList();
                currentPlatforms.AddPlatforms(cp);
            }
        }

        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.NextOnly; }
        }

        private void AddCurrentPlatformHandler()
        {
            // The new platform gets a fresh Identifier but is not yet in CurrentPlatforms.
            // Activate adds it when the wizard returns here while the flow type is still
            // AddCurrentPlatform.
            ConfigData.ActivePlatform = new SolutionPlatform { IsTarget = false, Identifier = XenUpgradeUtilities.GenerateSafeGuid() };
            ConfigData.WizardFlowType = WizardFlowType.AddCurrentPlatform;
            Host.WizardController.OnNext();
        }

        private bool Validate()
        {
            // Edit and add flows skip the empty-list check. For example, with zero current
            // platforms and flow Normal the check fails, but with AddCurrentPlatform it passes.
            if((ConfigData.WizardFlowType == WizardFlowType.EditCurrentPlatform || ConfigData.WizardFlowType == WizardFlowType.EditTargetPlatform))
            {
                return true;
            }
            if (!ConfigData.SolutionConfig.CurrentPlatforms.Any() && (ConfigData.WizardFlowType != WizardFlowType.AddCurrentPlatform))
            {
                MessageBox.Show(Strings.PleaseAddCurrentPlatforms, Strings.Error, MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        public override bool OnNext()
        {
            // The && operator short-circuits, so base.OnNext is not called when validation fails.
            return Validate() && base.OnNext();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout is designer-generated and positions come from resources. Current platforms
        /// sit in column 0 and target platforms in column 1, with the read-only text boxes in the
        /// row beneath them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigureSolutionPlatformsPage));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tbTo = new System.Windows.Forms.TextBox();
            this.currentPlatforms = new BriveTor.ASM.Solutions.Xen.Client.Common.Controls.StackOfPlatforms();
            this.targetPlatforms = new BriveTor.ASM.Solutions.Xen.Client.Common.Controls.StackOfPlatforms();
            this.tbFrom = new System.Windows.Forms.TextBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tbTo, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.currentPlatforms, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.targetPlatforms, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbFrom, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tbTo
            // 
            this.tbTo.BackColor = System.Drawing.SystemColors.Control;
            this.tbTo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbTo, "tbTo");
            this.tbTo.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.tbTo.Name = "tbTo";
            this.tbTo.ReadOnly = true;
            this.tbTo.TabStop = false;
            // 
            // currentPlatforms
            // 
            resources.ApplyResources(this.currentPlatforms, "currentPlatforms");
            this.currentPlatforms.Header = "Current platforms";
            this.currentPlatforms.Name = "currentPlatforms";
            // 
            // targetPlatforms
            // 
            resources.ApplyResources(this.targetPlatforms, "targetPlatforms");
            this.targetPlatforms.Header = "Target platforms";
            this.targetPlatforms.Name = "targetPlatforms";
            // 
            // tbFrom
            // 
            this.tbFrom.BackColor = System.Drawing.SystemColors.Control;
            this.tbFrom.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbFrom, "tbFrom");
            this.tbFrom.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.tbFrom.Name = "tbFrom";
            this.tbFrom.ReadOnly = true;
            this.tbFrom.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "platform_server.png");
            // 
            // ConfigureSolutionPlatformsPage
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ConfigureSolutionPlatformsPage";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
// ReSharper restore LocalizableElement
