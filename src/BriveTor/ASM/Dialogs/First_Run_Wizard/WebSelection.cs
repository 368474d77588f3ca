using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    /// <summary>
    /// Whether the enterprise is moving web applications, and to which browsers
    /// </summary>
    public class WebSelection : WizardPageBase<FirstRunGlobalData>
    {
        private RadioButton optYes;
        private RadioButton optNo;
        private Label lblSubtitle;
        private GroupBox grpIE;
        private CheckBox chkIE732;
        private CheckBox chkIE764;
        private CheckBox chkIE832;
        private CheckBox chkIE864;
        private CheckBox chkIE932;
        private CheckBox chkIE964;
        private CheckBox chkIE1032;
        private CheckBox chkIE1064;
        private CheckBox chkIE1132;
        private CheckBox chkIE1164;
        private GroupBox grpOther;
        private CheckBox chkFireFox;
        private CheckBox chkWebKit;

        public WebSelection() : base("Web", "Select your target browsers", "Need Help?", HelpMapping.ConfigureModulesWizard)
        {
            InitializeComponent();
        }

        public override string PageTitle
        {
            get { return "Web Application Compatibility"; }
        }

        public override void Activate()
        {
            // Stored choices are loaded first so ValidateLicensedModules can clear any that are no
            // longer licensed; the cleared values reach Data on the next SaveSelection.
            chkIE732.Checked = Data.IE732bit;
            chkIE764.Checked = Data.IE764bit;
            chkIE832.Checked = Data.IE832bit;
            chkIE864.Checked = Data.IE864bit;
            chkIE932.Checked = Data.IE932bit;
            chkIE964.Checked = Data.IE964bit;
            chkIE1032.Checked = Data.IE1032bit;
            chkIE1064.Checked = Data.IE1064bit;
            chkIE1132.Checked = Data.IE1132bit;
            chkIE1164.Checked = Data.IE1164bit;
            chkFireFox.Checked = Data.FireFox;
            chkWebKit.Checked = Data.WebKit;
            optYes.Checked = Data.DoingWebApplications;
            optNo.Checked = !Data.DoingWebApplications;

            ValidateLicensedModules();
            // Runs after optYes is set so the groups match the loaded answer.
            SetControlVisibility();

            base.Activate();
        }

        public override bool OnNext()
        {
            // Saves before checking, so the choices stay in Data even when Next is refused.
            SaveSelection();

            // A browser is required only when the project answer is Yes; with No, any checked
            // boxes still pass.
            if (optYes.Checked && !chkIE732.Checked && !chkIE764.Checked && !chkIE832.Checked && !chkIE864.Checked && !chkIE932.Checked && !chkIE964.Checked
                && !chkIE1032.Checked && !chkIE1064.Checked && !chkIE1132.Checked && !chkIE1164.Checked && !chkFireFox.Checked && !chkWebKit.Checked)
            {
                DataDoer.Message = "Please select at least one target browser.";
                return false;
            }
            return true;
        }

        public override bool OnPrevious()
        {
            SaveSelection();
            return true;
        }

        private void SaveSelection()
        {
            Data.DoingWebApplications = optYes.Checked;
            Data.IE732bit = chkIE732.Checked;
            Data.IE764bit = chkIE764.Checked;
            Data.IE832bit = chkIE832.Checked;
            Data.IE864bit = chkIE864.Checked;
            Data.IE932bit = chkIE932.Checked;
            Data.IE964bit = chkIE964.Checked;
            Data.IE1032bit = chkIE1032.Checked;
            Data.IE1064bit = chkIE1064.Checked;
            Data.IE1132bit = chkIE1132.Checked;
            Data.IE1164bit = chkIE1164.Checked;
            Data.FireFox = chkFireFox.Checked;
            Data.WebKit = chkWebKit.Checked;
        }

        /// <summary>
        /// Only the browsers of the licensed modules can be chosen
        /// </summary>
        private void ValidateLicensedModules()
        {
            bool ie = Data.IsModuleLicensed("IEModule");
            // 64-bit boxes need both the IE and the x64 module licences.
            bool x64 = ie && Data.IsModuleLicensed("x64BitModule");

            foreach (CheckBox check in new[] { chkIE732, chkIE832, chkIE932, chkIE1032, chkIE1132 })
                SetLicensed(check, ie);
            foreach (CheckBox check in new[] { chkIE764, chkIE864, chkIE964, chkIE1064, chkIE1164 })
                SetLicensed(check, x64);
            SetLicensed(chkFireFox, Data.IsModuleLicensed("FFModule"));
            SetLicensed(chkWebKit, Data.IsModuleLicensed("WebKitModuleModule"));
        }

        /// <summary>
        /// An unlicensed box is also unchecked, so a disabled box is never saved as selected.
        /// </summary>
        private static void SetLicensed(CheckBox check, bool licensed)
        {
            check.Enabled = licensed;
            if (!licensed)
                check.Checked = false;
        }

        /// <summary>
        /// Disables rather than hides; checkbox states are kept and still saved when No is chosen.
        /// </summary>
        private void SetControlVisibility()
        {
            bool enable = optYes.Checked;

            lblSubtitle.Enabled = enable;
            grpIE.Enabled = enable;
            grpOther.Enabled = enable;
        }

        /// <summary>
        /// Wired to both radio buttons.
        /// </summary>
        private void opt_CheckedChanged(object sender, EventArgs e)
        {
            SetControlVisibility();
        }

        /// <summary>
        /// Two columns by tab index: even goes left at x 25, odd right at x 210, and each pair is a
        /// row 23 apart. Tab index 5 gives (210, 66), which puts 32-bit boxes on the left and
        /// 64-bit on the right.
        /// </summary>
        private CheckBox NewCheckBox(string name, string text, int tabIndex)
        {
            CheckBox check = new CheckBox();
            check.Location = new System.Drawing.Point(tabIndex % 2 == 0 ? 25 : 210, 20 + 23 * (tabIndex / 2));
            check.AutoSize = true;
            check.Name = name;
            check.TabIndex = tabIndex;
            check.Text = text;
            check.UseVisualStyleBackColor = true;
            return check;
        }

        /// <summary>
        /// The grpOther boxes get new locations after NewCheckBox, so WebKit sits at x 200.
        /// </summary>
        private void InitializeComponent()
        {
            this.optYes = new System.Windows.Forms.RadioButton();
            this.optNo = new System.Windows.Forms.RadioButton();
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.grpIE = new System.Windows.Forms.GroupBox();
            this.chkIE732 = NewCheckBox("chkIE732", "Internet Explorer 7 (32-bit)", 0);
            this.chkIE764 = NewCheckBox("chkIE764", "Internet Explorer 7 (64-bit)", 1);
            this.chkIE832 = NewCheckBox("chkIE832", "Internet Explorer 8 (32-bit)", 2);
            this.chkIE864 = NewCheckBox("chkIE864", "Internet Explorer 8 (64-bit)", 3);
            this.chkIE932 = NewCheckBox("chkIE932", "Internet Explorer 9 (32-bit)", 4);
            this.chkIE964 = NewCheckBox("chkIE964", "Internet Explorer 9 (64-bit)", 5);
            this.chkIE1032 = NewCheckBox("chkIE1032", "Internet Explorer 10 (32-bit)", 6);
            this.chkIE1064 = NewCheckBox("chkIE1064", "Internet Explorer 10 (64-bit)", 7);
            this.chkIE1132 = NewCheckBox("chkIE1132", "Internet Explorer 11 (32-bit)", 8);
            this.chkIE1164 = NewCheckBox("chkIE1164", "Internet Explorer 11 (64-bit)", 9);
            this.grpOther = new System.Windows.Forms.GroupBox();
            this.chkFireFox = NewCheckBox("chkFireFox", "Firefox", 0);
            this.chkWebKit = NewCheckBox("chkWebKit", "WebKit (Chrome, Safari)", 1);
            this.grpIE.SuspendLayout();
            this.grpOther.SuspendLayout();
            this.SuspendLayout();
            // 
            // optYes
            // 
            this.optYes.AutoSize = true;
            this.optYes.Location = new System.Drawing.Point(52, 31);
            this.optYes.Name = "optYes";
            this.optYes.TabIndex = 0;
            this.optYes.TabStop = true;
            this.optYes.Text = "My enterprise is working on a web application migration project";
            this.optYes.UseVisualStyleBackColor = true;
            this.optYes.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.Location = new System.Drawing.Point(76, 58);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(423, 18);
            this.lblSubtitle.TabIndex = 1;
            this.lblSubtitle.Text = "Select the browsers for which you want to evaluate web applications.";
            // 
            // grpIE
            // 
            this.grpIE.Controls.AddRange(new Control[] { this.chkIE732, this.chkIE764, this.chkIE832, this.chkIE864, this.chkIE932, this.chkIE964, this.chkIE1032, this.chkIE1064, this.chkIE1132, this.chkIE1164 });
            this.grpIE.Location = new System.Drawing.Point(78, 80);
            this.grpIE.Name = "grpIE";
            this.grpIE.Size = new System.Drawing.Size(402, 134);
            this.grpIE.TabIndex = 2;
            this.grpIE.TabStop = false;
            this.grpIE.Text = "Internet Explorer";
            // 
            // grpOther
            // 
            this.chkFireFox.Location = new System.Drawing.Point(25, 20);
            this.chkWebKit.Location = new System.Drawing.Point(200, 20);
            this.grpOther.Controls.Add(this.chkFireFox);
            this.grpOther.Controls.Add(this.chkWebKit);
            this.grpOther.Location = new System.Drawing.Point(78, 228);
            this.grpOther.Name = "grpOther";
            this.grpOther.Size = new System.Drawing.Size(402, 48);
            this.grpOther.TabIndex = 3;
            this.grpOther.TabStop = false;
            this.grpOther.Text = "Other browsers";
            // 
            // optNo
            // 
            this.optNo.AutoSize = true;
            this.optNo.Location = new System.Drawing.Point(52, 285);
            this.optNo.Name = "optNo";
            this.optNo.TabIndex = 4;
            this.optNo.TabStop = true;
            this.optNo.Text = "My enterprise is not working on a web application migration project at this time";
            this.optNo.UseVisualStyleBackColor = true;
            this.optNo.CheckedChanged += new System.EventHandler(this.opt_CheckedChanged);
            // 
            // WebSelection
            // 
            this.Controls.Add(this.optYes);
            this.Controls.Add(this.lblSubtitle);
            this.Controls.Add(this.grpIE);
            this.Controls.Add(this.grpOther);
            this.Controls.Add(this.optNo);
            this.Name = "WebSelection";
            this.grpIE.ResumeLayout(false);
            this.grpIE.PerformLayout();
            this.grpOther.ResumeLayout(false);
            this.grpOther.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
