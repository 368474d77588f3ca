using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    /// <summary>
    /// Whether the enterprise hosts applications on XenApp, and on which version
    /// </summary>
    public class XenAppSelection : WizardPageBase<FirstRunGlobalData>
    {
        private RadioButton optYes;
        private RadioButton optNo;
        private Label lblSubtitle;
        private GroupBox grpXenApp;
        private RadioButton optXenApp3;
        private RadioButton optXenApp4Above;

        public XenAppSelection() : base("XenApp", "Select your XenApp hosting technology", "Need Help?", HelpMapping.ConfigureModulesWizard)
        {
            InitializeComponent();
        }

        public override string PageTitle
        {
            get { return "XenApp Hosted Applications"; }
        }

        /// <summary>
        /// This reads the live radio button, not Data, so it reflects choices not yet saved.
        /// </summary>
        public bool DoingXenAppHosted
        {
            get { return optYes.Checked; }
        }

        public override void Activate()
        {
            optXenApp3.Checked = Data.XenApp3;
            // With neither flag set, as on a first run, 4.0 and later becomes the default. Both
            // radios share grpXenApp, so checking this one unchecks optXenApp3 if both flags were
            // true.
            optXenApp4Above.Checked = Data.XenApp4Above || !Data.XenApp3;
            optYes.Checked = Data.DoingXenappHosted;
            optNo.Checked = !Data.DoingXenappHosted;

            // CheckedChanged fires only when a value actually changes, so the enabled state is set
            // explicitly here.
            SetControlVisibility();

            base.Activate();
        }

        public override bool OnNext()
        {
            SaveSelection();
            return true;
        }

        public override bool OnPrevious()
        {
            SaveSelection();
            return true;
        }

        private void SaveSelection()
        {
            Data.DoingXenappHosted = optYes.Checked;
            Data.XenApp3 = optXenApp3.Checked;
            Data.XenApp4Above = optXenApp4Above.Checked;
        }

        /// <summary>
        /// The version group is disabled, not hidden. SaveSelection still stores its radios when No
        /// is chosen.
        /// </summary>
        private void SetControlVisibility()
        {
            lblSubtitle.Enabled = optYes.Checked;
            grpXenApp.Enabled = optYes.Checked;
        }

        private void opt_CheckedChanged(object sender, EventArgs e)
        {
            SetControlVisibility();
        }

        private void InitializeComponent()
        {
            this.optYes = new System.Windows.Forms.RadioButton();
            this.optNo = new System.Windows.Forms.RadioButton();
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.grpXenApp = new System.Windows.Forms.GroupBox();
            this.optXenApp3 = new System.Windows.Forms.RadioButton();
            this.optXenApp4Above = new System.Windows.Forms.RadioButton();
            this.grpXenApp.SuspendLayout();
            this.SuspendLayout();
            // 
            // optYes
            // 
            this.optYes.AutoSize = true;
            this.optYes.Location = new System.Drawing.Point(52, 31);
            this.optYes.Name = "optYes";
            this.optYes.TabIndex = 0;
            this.optYes.TabStop = true;
            this.optYes.Text = "My enterprise is working on a XenApp hosted application project";
            this.optYes.UseVisualStyleBackColor = true;
            this.optYes.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.Location = new System.Drawing.Point(76, 61);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(423, 18);
            this.lblSubtitle.TabIndex = 1;
            this.lblSubtitle.Text = "Select the version of XenApp that will host your applications.";
            // 
            // optXenApp3
            // 
            this.optXenApp3.AutoSize = true;
            this.optXenApp3.Location = new System.Drawing.Point(25, 20);
            this.optXenApp3.Name = "optXenApp3";
            this.optXenApp3.TabIndex = 0;
            this.optXenApp3.TabStop = true;
            this.optXenApp3.Text = "Presentation Server 3.0 and earlier";
            this.optXenApp3.UseVisualStyleBackColor = true;
            // 
            // optXenApp4Above
            // 
            this.optXenApp4Above.AutoSize = true;
            this.optXenApp4Above.Location = new System.Drawing.Point(25, 43);
            this.optXenApp4Above.Name = "optXenApp4Above";
            this.optXenApp4Above.TabIndex = 1;
            this.optXenApp4Above.TabStop = true;
            this.optXenApp4Above.Text = "Presentation Server 4.0 and later, XenApp";
            this.optXenApp4Above.UseVisualStyleBackColor = true;
            // 
            // grpXenApp
            // 
            this.grpXenApp.Controls.Add(this.optXenApp3);
            this.grpXenApp.Controls.Add(this.optXenApp4Above);
            this.grpXenApp.Location = new System.Drawing.Point(78, 92);
            this.grpXenApp.Name = "grpXenApp";
            this.grpXenApp.Size = new System.Drawing.Size(402, 72);
            this.grpXenApp.TabIndex = 2;
            this.grpXenApp.TabStop = false;
            this.grpXenApp.Text = "XenApp (hosted)";
            // 
            // optNo
            // 
            this.optNo.AutoSize = true;
            this.optNo.Location = new System.Drawing.Point(52, 280);
            this.optNo.Name = "optNo";
            this.optNo.TabIndex = 3;
            this.optNo.TabStop = true;
            this.optNo.Text = "My enterprise is not working on a XenApp hosted application project at this time";
            this.optNo.UseVisualStyleBackColor = true;
            this.optNo.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
            // 
            // XenAppSelection
            // 
            this.Controls.Add(this.optYes);
            this.Controls.Add(this.lblSubtitle);
            this.Controls.Add(this.grpXenApp);
            this.Controls.Add(this.optNo);
            this.Name = "XenAppSelection";
            this.grpXenApp.ResumeLayout(false);
            this.grpXenApp.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
