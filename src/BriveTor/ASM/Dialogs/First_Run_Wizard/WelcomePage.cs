using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    /// <summary>
    /// First page of the configure modules wizard: what the wizard is for
    /// </summary>
    public class WelcomePage : WizardPageBase<FirstRunGlobalData>
    {
        private Label lblWelcome;

        public WelcomePage() : base("Welcome", "Welcome to the Configure Modules Wizard", "Need Help?", HelpMapping.ConfigureModulesWizard)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the base button setup because this page opens the wizard.
        /// </summary>
        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.NOBackNextCancel; }
        }

        private void InitializeComponent()
        {
            this.lblWelcome = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            this.lblWelcome.Location = new System.Drawing.Point(52, 31);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(430, 120);
            this.lblWelcome.TabIndex = 0;
            this.lblWelcome.Text = "This wizard configures the modules and algorithms to match the migration projects of your enterprise.\r\n\r\n" +
                "Answer the questions on the following pages about your desktop, server, application virtualization, web and XenApp projects. " +
                "The wizard then turns on the modules and algorithms you need, turns off those you don't, and creates a forward path scenario for your selections.";
            // 
            // WelcomePage
            // 
            this.Controls.Add(this.lblWelcome);
            this.Name = "WelcomePage";
            this.ResumeLayout(false);
        }
    }
}
