using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    /// <summary>
    /// Whether the desktop migration changes language: is the prior and is the new desktop fully localized
    /// </summary>
    public class LanguageSelection : WizardPageBase<FirstRunGlobalData>
    {
        private Label lblSubtitle;
        private CheckBox chkPrevLocalised;
        private CheckBox chkNewLocalised;

        public LanguageSelection() : base("Language", "Select the languages of your Desktop operating systems", "Need Help?", HelpMapping.ConfigureModulesWizard)
        {
            InitializeComponent();
        }

        public override string PageTitle
        {
            get { return "Language Change"; }
        }

        public override void Activate()
        {
            // These are reloaded from Data on every activation, so a return visit shows the ticks
            // saved last.
            chkPrevLocalised.Checked = Data.Language_Prevfullylocalised;
            chkNewLocalised.Checked = Data.Language_Newfullylocalised;

            base.Activate();
        }

        /// <summary>
        /// Both Next and Back store the ticks, so going back to an earlier page does not lose them.
        /// </summary>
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
            Data.Language_Prevfullylocalised = chkPrevLocalised.Checked;
            Data.Language_Newfullylocalised = chkNewLocalised.Checked;
        }

        private void InitializeComponent()
        {
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.chkPrevLocalised = new System.Windows.Forms.CheckBox();
            this.chkNewLocalised = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.Location = new System.Drawing.Point(52, 31);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(430, 32);
            this.lblSubtitle.TabIndex = 0;
            this.lblSubtitle.Text = "Your desktop migration includes a change of language. Select the operating systems that are fully localized (not English with a language pack).";
            // 
            // chkPrevLocalised
            // 
            this.chkPrevLocalised.AutoSize = true;
            this.chkPrevLocalised.Location = new System.Drawing.Point(78, 80);
            this.chkPrevLocalised.Name = "chkPrevLocalised";
            this.chkPrevLocalised.TabIndex = 1;
            this.chkPrevLocalised.Text = "The prior Desktop operating system is fully localized";
            this.chkPrevLocalised.UseVisualStyleBackColor = true;
            // 
            // chkNewLocalised
            // 
            this.chkNewLocalised.AutoSize = true;
            this.chkNewLocalised.Location = new System.Drawing.Point(78, 110);
            this.chkNewLocalised.Name = "chkNewLocalised";
            this.chkNewLocalised.TabIndex = 2;
            this.chkNewLocalised.Text = "The target Desktop operating system is fully localized";
            this.chkNewLocalised.UseVisualStyleBackColor = true;
            // 
            // LanguageSelection
            // 
            this.Controls.Add(this.lblSubtitle);
            this.Controls.Add(this.chkPrevLocalised);
            this.Controls.Add(this.chkNewLocalised);
            this.Name = "LanguageSelection";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
