using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    /// <summary>
    /// The operating systems of the servers hosting XenApp, asked when the enterprise hosts applications on XenApp
    /// </summary>
    public class XenAppHostedOSSelection : WizardPageBase<FirstRunGlobalData>
    {
        private Label lblSubtitle;
        private GroupBox grpServer;
        private CheckBox chkServer2003;
        private CheckBox chkServer2008;
        private CheckBox chkServer2008R2;
        private CheckBox chkServer2012;

        public XenAppHostedOSSelection() : base("XenApp OS", "Select the operating systems of your XenApp servers", "Need Help?", HelpMapping.ConfigureModulesWizard)
        {
            InitializeComponent();
        }

        public override string PageTitle
        {
            get { return "XenApp Server Operating Systems"; }
        }

        public override void Activate()
        {
            // Every visit reloads the boxes from Data. SaveSelection keeps Data current on both
            // Next and Previous.
            chkServer2003.Checked = Data.Hostos_Server2003;
            chkServer2008.Checked = Data.Hostos_Server2008;
            chkServer2008R2.Checked = Data.Hostos_Server2008R2;
            chkServer2012.Checked = Data.Hostos_Server2012;

            base.Activate();
        }

        public override bool OnNext()
        {
            // The ticks are saved before the check, so a refused Next still keeps them in Data.
            SaveSelection();

            // At least one server OS is required. The message goes to DataDoer, and false is
            // returned.
            if (!chkServer2003.Checked && !chkServer2008.Checked && !chkServer2008R2.Checked && !chkServer2012.Checked)
            {
                DataDoer.Message = "Please select at least one operating system for your XenApp servers.";
                return false;
            }
            return true;
        }

        public override bool OnPrevious()
        {
            // Previous never validates, so going back with nothing ticked is allowed and stored.
            SaveSelection();
            return true;
        }

        private void SaveSelection()
        {
            Data.Hostos_Server2003 = chkServer2003.Checked;
            Data.Hostos_Server2008 = chkServer2008.Checked;
            Data.Hostos_Server2008R2 = chkServer2008R2.Checked;
            Data.Hostos_Server2012 = chkServer2012.Checked;
        }

        /// <summary>
        /// All boxes sit at x = 25 inside the group. Callers space them 23 px apart (20, 43, 66,
        /// 89), and their tab indexes follow that order.
        /// </summary>
        private static CheckBox NewCheckBox(string name, string text, int top, int tabIndex)
        {
            CheckBox check = new CheckBox();
            check.AutoSize = true;
            check.Location = new System.Drawing.Point(25, top);
            check.Name = name;
            check.TabIndex = tabIndex;
            check.Text = text;
            check.UseVisualStyleBackColor = true;
            return check;
        }

        private void InitializeComponent()
        {
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.grpServer = new System.Windows.Forms.GroupBox();
            this.chkServer2003 = NewCheckBox("chkServer2003", "Windows Server 2003", 20, 0);
            this.chkServer2008 = NewCheckBox("chkServer2008", "Windows Server 2008", 43, 1);
            this.chkServer2008R2 = NewCheckBox("chkServer2008R2", "Windows Server 2008 R2", 66, 2);
            this.chkServer2012 = NewCheckBox("chkServer2012", "Windows Server 2012", 89, 3);
            this.grpServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.Location = new System.Drawing.Point(52, 31);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(430, 32);
            this.lblSubtitle.TabIndex = 0;
            this.lblSubtitle.Text = "Select the operating systems of the servers on which XenApp will host your applications.";
            // 
            // grpServer
            // 
            this.grpServer.Controls.AddRange(new Control[] { this.chkServer2003, this.chkServer2008, this.chkServer2008R2, this.chkServer2012 });
            this.grpServer.Location = new System.Drawing.Point(78, 72);
            this.grpServer.Name = "grpServer";
            this.grpServer.Size = new System.Drawing.Size(300, 120);
            this.grpServer.TabIndex = 1;
            this.grpServer.TabStop = false;
            this.grpServer.Text = "XenApp server";
            // 
            // XenAppHostedOSSelection
            // 
            this.Controls.Add(this.lblSubtitle);
            this.Controls.Add(this.grpServer);
            this.Name = "XenAppHostedOSSelection";
            this.grpServer.ResumeLayout(false);
            this.grpServer.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
