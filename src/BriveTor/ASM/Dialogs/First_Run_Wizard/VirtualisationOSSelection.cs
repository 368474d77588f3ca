using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    /// <summary>
    /// The operating systems the virtualized applications run on, asked when the enterprise virtualizes
    /// applications without migrating its desktops or servers
    /// </summary>
    public class VirtualisationOSSelection : WizardPageBase<FirstRunGlobalData>
    {
        private Label lblSubtitle;
        private GroupBox grpDesktop;
        private CheckBox chkWinXP;
        private CheckBox chkWinVista;
        private CheckBox chkWin7;
        private CheckBox chkWin8;
        private GroupBox grpServer;
        private CheckBox chkServer2003;
        private CheckBox chkServer2008;
        private CheckBox chkServer2008R2;
        private CheckBox chkServer2012;

        public VirtualisationOSSelection() : base("Virtualization OS", "Select the operating systems of your virtualized applications", "Need Help?", HelpMapping.ConfigureModulesWizard)
        {
            InitializeComponent();
        }

        public override string PageTitle
        {
            get { return "Application Virtualization Operating Systems"; }
        }

        public override void Activate()
        {
            // Each box is reloaded from Data every time the page is shown, so coming back to this
            // page shows the saved choice.
            SetLicensed(chkWinXP, Data.Virtos_WinXP, "XPRuleModule");
            SetLicensed(chkWinVista, Data.Virtos_WinVista, "VistaRuleModule");
            SetLicensed(chkWin7, Data.Virtos_Win7, "Win7Module");
            SetLicensed(chkWin8, Data.Virtos_Win8, "Win8Module");
            SetLicensed(chkServer2003, Data.Virtos_Server2003, "Win2003RuleModule");
            SetLicensed(chkServer2008, Data.Virtos_Server2008, "Win2008RuleModule");
            SetLicensed(chkServer2008R2, Data.Virtos_Server2008R2, "Win2008R2Module");
            SetLicensed(chkServer2012, Data.Virtos_Server2012, "Win2012Module");

            base.Activate();
        }

        /// <summary>
        /// An operating system can be chosen only when its module is licensed
        /// </summary>
        private void SetLicensed(CheckBox check, bool value, string moduleIdentifier)
        {
            // An unlicensed box is disabled and cleared whatever the stored value. SaveSelection
            // then writes false for it, so an unlicensed OS never stays selected once the page is
            // left.
            bool licensed = Data.IsModuleLicensed(moduleIdentifier);
            check.Enabled = licensed;
            check.Checked = licensed && value;
        }

        public override bool OnNext()
        {
            // Saving comes before the check so the choices are kept in Data even when the page
            // refuses to advance.
            SaveSelection();

            if (!chkWinXP.Checked && !chkWinVista.Checked && !chkWin7.Checked && !chkWin8.Checked
                && !chkServer2003.Checked && !chkServer2008.Checked && !chkServer2008R2.Checked && !chkServer2012.Checked)
            {
                DataDoer.Message = "Please select at least one operating system for your virtualized applications.";
                return false;
            }
            return true;
        }

        public override bool OnPrevious()
        {
            // Going back saves without validation, so an empty selection never blocks the way
            // back.
            SaveSelection();
            return true;
        }

        private void SaveSelection()
        {
            Data.Virtos_WinXP = chkWinXP.Checked;
            Data.Virtos_WinVista = chkWinVista.Checked;
            Data.Virtos_Win7 = chkWin7.Checked;
            Data.Virtos_Win8 = chkWin8.Checked;
            Data.Virtos_Server2003 = chkServer2003.Checked;
            Data.Virtos_Server2008 = chkServer2008.Checked;
            Data.Virtos_Server2008R2 = chkServer2008R2.Checked;
            Data.Virtos_Server2012 = chkServer2012.Checked;
        }

        private static CheckBox NewCheckBox(string name, string text, int top, int tabIndex)
        {
            CheckBox check = new CheckBox();
            check.AutoSize = true;
            // Boxes sit 25 pixels in from their group's edge. Callers space them 23 pixels apart,
            // at 20, 43, 66 and 89.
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
            this.grpDesktop = new System.Windows.Forms.GroupBox();
            this.chkWinXP = NewCheckBox("chkWinXP", "Windows XP", 20, 0);
            this.chkWinVista = NewCheckBox("chkWinVista", "Windows Vista", 43, 1);
            this.chkWin7 = NewCheckBox("chkWin7", "Windows 7", 66, 2);
            this.chkWin8 = NewCheckBox("chkWin8", "Windows 8", 89, 3);
            this.grpServer = new System.Windows.Forms.GroupBox();
            this.chkServer2003 = NewCheckBox("chkServer2003", "Windows Server 2003", 20, 0);
            this.chkServer2008 = NewCheckBox("chkServer2008", "Windows Server 2008", 43, 1);
            this.chkServer2008R2 = NewCheckBox("chkServer2008R2", "Windows Server 2008 R2", 66, 2);
            this.chkServer2012 = NewCheckBox("chkServer2012", "Windows Server 2012", 89, 3);
            this.grpDesktop.SuspendLayout();
            this.grpServer.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.Location = new System.Drawing.Point(52, 31);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(430, 32);
            this.lblSubtitle.TabIndex = 0;
            this.lblSubtitle.Text = "Select the operating systems on which your virtualized applications will run.";
            // 
            // grpDesktop
            // 
            this.grpDesktop.Controls.AddRange(new Control[] { this.chkWinXP, this.chkWinVista, this.chkWin7, this.chkWin8 });
            this.grpDesktop.Location = new System.Drawing.Point(78, 72);
            this.grpDesktop.Name = "grpDesktop";
            this.grpDesktop.Size = new System.Drawing.Size(190, 120);
            this.grpDesktop.TabIndex = 1;
            this.grpDesktop.TabStop = false;
            this.grpDesktop.Text = "Desktop";
            // 
            // grpServer
            // 
            this.grpServer.Controls.AddRange(new Control[] { this.chkServer2003, this.chkServer2008, this.chkServer2008R2, this.chkServer2012 });
            this.grpServer.Location = new System.Drawing.Point(287, 72);
            this.grpServer.Name = "grpServer";
            this.grpServer.Size = new System.Drawing.Size(190, 120);
            this.grpServer.TabIndex = 2;
            this.grpServer.TabStop = false;
            this.grpServer.Text = "Server";
            // 
            // VirtualisationOSSelection
            // 
            this.Controls.Add(this.lblSubtitle);
            this.Controls.Add(this.grpDesktop);
            this.Controls.Add(this.grpServer);
            this.Name = "VirtualisationOSSelection";
            this.grpDesktop.ResumeLayout(false);
            this.grpDesktop.PerformLayout();
            this.grpServer.ResumeLayout(false);
            this.grpServer.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
