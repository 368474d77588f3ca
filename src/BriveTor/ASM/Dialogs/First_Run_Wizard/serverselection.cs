/*
 * Drives the wizard page where the user says whether a server migration is under way and ticks the
 * operating systems to move from and to. Activate copies saved choices from the shared
 * FirstRunGlobalData into the checkboxes, applies module licences, then reruns the target rules
 * and the yes/no enabling. OnNext and OnPrevious copy the boxes back into the same data object.
 * Ticking a 'from' box runs UpdateValidTargets, which clears, ticks or disables 'to' boxes, while
 * ticking a 'to' box only clears the red warning colours. ValidateControls and
 * SelectedTargetsAreValid decide whether Next succeeds and paint offending pairs red.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WizardFramework;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    public partial class ServerSelection : WizardPageBase<FirstRunGlobalData>
    {
        /// <summary>
        /// InitializeComponent builds the controls and hooks up their CheckedChanged handlers, so
        /// it has to run before Activate touches any checkbox.
        /// </summary>
        public ServerSelection() : base("Server", "Select your Server operating systems", "Need Help?", UIHelper.HelpMapping.ConfigureModulesWizard) 
        {
            InitializeComponent();
        }

        #region Overrides

        public override void Activate()
        {
            // Setting Checked raises CheckedChanged whenever the value changes, so each legacy box
            // below already runs UpdateValidTargets, which may tick or clear target boxes. The
            // stored targets are written after that, so they override those automatic changes
            // until UpdateValidTargets runs again near the end.
            FirstRunGlobalData data = this.Data;
            chkWin2000.Checked = data.Server_Legacy_Server2000;
            chkServer2003.Checked = data.Server_Legacy_Server2003;
            chkServer2008.Checked = data.Server_Legacy_Server2008;
            chkServer2008R2.Checked = data.Server_Legacy_Server2008R2;

            chkServer2008R2Target.Checked = data.Server_Target_Server2008r2;
            // Both radios are set so they match the stored flag, and each change raises a handler
            // that reruns SetControlVisibility.
            optYes.Checked = data.DoingServerMigration;
            optNo.Checked = !data.DoingServerMigration;

            this.ValidateLicensedModules();

            this.ResetWarnings();
            // Order matters here. UpdateValidTargets reapplies the from/to rules to the loaded
            // values, and SetControlVisibility runs last, so its Enabled values replace the
            // licence-based ones on every checkbox it touches. Example: a stored legacy 2008 with
            // a stored 2008 64-bit target ends with the 64-bit box cleared and the 2008 R2 target
            // ticked.
            this.UpdateValidTargets();
            this.SetControlVisibility();

            base.Activate();
        }

        /// <summary>
        /// Enables each checkbox only if its module is licensed, and loads a stored target only
        /// when that target is licensed, so an unlicensed target keeps its current Checked value.
        /// The 64-bit target needs both the 2008 and the 64-bit modules, and Windows 2000 has no
        /// licence check. Server Core reporting is enabled only if a 2008 R2 or 2012 target is
        /// ticked at this moment, but its Checked state is loaded from the data in every case.
        /// </summary>
        private void ValidateLicensedModules()
        {
            var data = this.Data;

            bool canWin64 = data.IsModuleLicensed("x64BitModule");
            bool canWin2003 = data.IsModuleLicensed("Win2003RuleModule");
            bool canWin2008 = data.IsModuleLicensed("Win2008RuleModule");
            bool canWin2008R2 = data.IsModuleLicensed("Win2008R2Module");
            bool canWin2012 = data.IsModuleLicensed("Win2012Module"); 
            
            chkServer2003.Enabled = canWin2003;
            chkServer2008.Enabled = canWin2008;
            chkServer200832Target.Enabled = canWin2008;
            chkServer200864Target.Enabled = canWin2008 && canWin64;
            chkServer2008R2.Enabled = canWin2008R2;
            chkServer2008R2Target.Enabled = canWin2008R2;

            chkServer2012Target.Enabled = canWin2012; 

            if (canWin2008)
                chkServer200832Target.Checked = data.Server_Target_Server200832bit;

            if (canWin2008 && canWin64)
                chkServer200864Target.Checked = data.Server_Target_Server200864bit;
            
            if (canWin2012)
                chkServer2012Target.Checked = data.Server_Target_Server2012;

            chkReportServerCore.Enabled = ( chkServer2012Target.Checked || chkServer2008R2Target.Checked );
            chkReportServerCore.Checked = data.Server_ReportServerCore; 
            
        }

        /// <summary>
        /// Read live from the radio button rather than the stored data, so it reflects the user's
        /// current choice before OnNext saves it.
        /// </summary>
        public bool DoingServerMigration
        {
            get { return optYes.Checked; }
        }


        /// <summary>
        /// Enables the group boxes, the subtitle and every checkbox only when the 'yes' radio is
        /// checked. It never changes a Checked value, so ticks made earlier stay in place while
        /// their boxes are disabled.
        /// </summary>
        void SetControlVisibility()
        {
            bool yesSelected = optYes.Checked;
            this.grpLegacy.Enabled = yesSelected;
            this.grpTarget.Enabled = yesSelected;
            this.lblSubtitle.Enabled = yesSelected;
            this.chkServer2003.Enabled = yesSelected;
            this.chkServer2008.Enabled = yesSelected;
            this.chkServer200832Target.Enabled = yesSelected;
            this.chkServer200864Target.Enabled = yesSelected;
            this.chkServer2008R2.Enabled = yesSelected; 
            this.chkServer2008R2Target.Enabled = yesSelected;
            this.chkWin2000.Enabled = yesSelected;
            this.chkServer2012Target.Enabled = yesSelected;
            this.chkReportServerCore.Enabled = yesSelected;

        }

        /// <summary>
        /// Counts the ticked boxes on each side. The two count checks apply only when 'yes' is
        /// checked, and the target check comes first, so with nothing ticked the target message is
        /// shown. SelectedTargetsAreValid runs whatever the radio state, using the current Checked
        /// values, including those of disabled boxes. Each failure leaves its text in
        /// DataDoer.Message and returns false at once.
        /// </summary>
        private bool ValidateControls()
        {
            int noOfTargetsSelected = 0;
            int noOfLegacySelected = 0;
            if (this.chkServer2003.Checked) noOfLegacySelected++;
            if (this.chkServer2008.Checked) noOfLegacySelected++;
            if (this.chkServer200832Target.Checked)noOfTargetsSelected++;
            if (this.chkServer200864Target.Checked) noOfTargetsSelected++;
            if (this.chkServer2008R2.Checked) noOfLegacySelected++ ;
            if (this.chkServer2008R2Target.Checked) noOfTargetsSelected++;
            if (this.chkWin2000.Checked) noOfLegacySelected++;
            if (this.chkServer2012Target.Checked)noOfTargetsSelected++;
            
            if (noOfTargetsSelected == 0 && this.optYes.Checked)
            {
                this.DataDoer.Message = "Please select at least one target Server Operating System.";
                return false;
            }

            if (noOfLegacySelected == 0 && this.optYes.Checked)
            {
                this.DataDoer.Message = "Please select at least one prior Server Operating System.";
                return false;
            }

            if (!SelectedTargetsAreValid())
            {
                this.DataDoer.Message = "This is an invalid combination of operating systems – the 'To' operating system must be later than the 'From' operating system.";
                return false;
            }
            
            return true;
        }
        
        public override bool OnNext()
        {
            // Validation runs before saving so that the red marks are painted, but the fields
            // below are written even when it fails. The result is only returned at the end.
            var result = this.ValidateControls();
            FirstRunGlobalData data = this.Data;

            data.DoingServerMigration = optYes.Checked;
            data.Server_Target_Server2012 = this.chkServer2012Target.Checked;
            data.Server_Target_Server2008r2 = this.chkServer2008R2Target.Checked;
            data.Server_Target_Server200832bit = this.chkServer200832Target.Checked;
            data.Server_Target_Server200864bit = this.chkServer200864Target.Checked;
            data.Server_Legacy_Server2008R2 = this.chkServer2008R2.Checked;
            data.Server_Legacy_Server2008 = this.chkServer2008.Checked;
            data.Server_Legacy_Server2003 = this.chkServer2003.Checked;
            data.Server_Legacy_Server2000 = this.chkWin2000.Checked;
            // Server Core reporting is saved as true only when its box is both ticked and enabled,
            // so a leftover tick on a disabled box is stored as false.
            data.Server_ReportServerCore = ( chkReportServerCore.Checked && chkReportServerCore.Enabled ); 


            return result;
        }

        public override bool OnPrevious()
        {
            // Saves the same fields as OnNext but skips validation and always returns true, so
            // moving backwards keeps unfinished or invalid choices in the data.
            FirstRunGlobalData data = this.Data;

            data.DoingServerMigration = optYes.Checked;
            data.Server_Target_Server2012 = this.chkServer2012Target.Checked;
            data.Server_Target_Server2008r2 = this.chkServer2008R2Target.Checked;
            data.Server_Target_Server200832bit = this.chkServer200832Target.Checked;
            data.Server_Target_Server200864bit = this.chkServer200864Target.Checked;
            data.Server_Legacy_Server2008R2 = this.chkServer2008R2.Checked;
            data.Server_Legacy_Server2008 = this.chkServer2008.Checked;
            data.Server_Legacy_Server2003 = this.chkServer2003.Checked;
            data.Server_Legacy_Server2000 = this.chkWin2000.Checked;
            data.Server_ReportServerCore = (chkReportServerCore.Checked && chkReportServerCore.Enabled);

            return true;
        }

      
        #endregion

        #region Methods

        /// <summary>
        /// A pair is invalid when legacy 2008 is ticked with either 2008 target, or legacy 2008 R2
        /// with either 2008 target or the 2008 R2 target. There is no early return, so every bad
        /// pair is painted red. Example: legacy 2008 and 2008 R2 with the 64-bit target ticked
        /// turns all three boxes red and returns false. Windows 2000, 2003 and the 2012 target
        /// never fail.
        /// </summary>
        private bool SelectedTargetsAreValid()
        {
            bool noInvalidSelectedTargets = true;

            if (this.chkServer2008.Checked)
            {
                if (this.chkServer200832Target.Checked)
                {
                    this.chkServer2008.ForeColor = System.Drawing.Color.Red;
                    this.chkServer200832Target.ForeColor = System.Drawing.Color.Red;
                    noInvalidSelectedTargets = false;
                }
                if (this.chkServer200864Target.Checked)
                {
                    this.chkServer2008.ForeColor = System.Drawing.Color.Red;
                    this.chkServer200864Target.ForeColor = System.Drawing.Color.Red;
                    noInvalidSelectedTargets = false;
                }
            }

            if (this.chkServer2008R2.Checked)
            {
                if (this.chkServer200832Target.Checked)
                {
                    this.chkServer2008R2.ForeColor = System.Drawing.Color.Red;
                    this.chkServer200832Target.ForeColor = System.Drawing.Color.Red;
                    noInvalidSelectedTargets = false;
                }
                if (this.chkServer200864Target.Checked)
                {
                    this.chkServer2008R2.ForeColor = System.Drawing.Color.Red;
                    this.chkServer200864Target.ForeColor = System.Drawing.Color.Red;
                    noInvalidSelectedTargets = false;
                }
                if (this.chkServer2008R2Target.Checked)
                {
                    this.chkServer2008R2.ForeColor = System.Drawing.Color.Red;
                    this.chkServer2008R2Target.ForeColor = System.Drawing.Color.Red;
                    noInvalidSelectedTargets = false;
                }
            }
      
        
            return noInvalidSelectedTargets;
        }

        /// <summary>
        /// Paints black the five boxes that SelectedTargetsAreValid can turn red. Every target
        /// change calls this, so a warning disappears once the user edits a target.
        /// </summary>
        void ResetWarnings()
        {
            chkServer2008.ForeColor = System.Drawing.Color.Black;
            chkServer200832Target.ForeColor = System.Drawing.Color.Black;
            chkServer200864Target.ForeColor = System.Drawing.Color.Black;
            chkServer2008R2.ForeColor = System.Drawing.Color.Black;
            chkServer2008R2Target.ForeColor = System.Drawing.Color.Black;
        }
        
        /// <summary>
        /// Applies the rules in a fixed order, and each later block overrides the earlier ones.
        /// With no legacy box ticked, all targets are cleared and disabled. Windows 2000 or 2003
        /// enables all four targets, even ones disabled earlier for licensing. Legacy 2008 clears
        /// the 2008 targets and ticks 2008 R2, then legacy 2008 R2 clears the 2008 R2 target too.
        /// Example: legacy 2003 and 2008 R2 ticked leaves only the 2012 target enabled. Changing
        /// Checked here fires the target handlers, which reset the colours again.
        /// </summary>
        private void UpdateValidTargets()
        {
            this.ResetWarnings();

            if (!chkWin2000.Checked && !chkServer2008R2.Checked && !chkServer2008.Checked && !chkServer2003.Checked)
            {
                chkServer200832Target.Checked = false;
                chkServer200864Target.Checked = false;
                chkServer2008R2Target.Checked = false;
                chkServer2012Target.Checked = false;

                chkServer200832Target.Enabled = false;
                chkServer200864Target.Enabled = false;
                chkServer2008R2Target.Enabled = false;
                chkServer2012Target.Enabled= false;

                grpTarget.Enabled = false;
            }
            else
            {
                grpTarget.Enabled = true;
                
            }

            if (this.chkServer2003.Checked || this.chkWin2000.Checked)
            {
                this.chkServer200832Target.Enabled = true;
                this.chkServer200864Target.Enabled = true;
                this.chkServer2008R2Target.Enabled = true;
                this.chkServer2012Target.Enabled = true;
            }

            if (this.chkServer2008.Checked)
            {
                chkServer200832Target.Checked = false;
                chkServer200832Target.Enabled = false;
                chkServer200864Target.Checked = false;
                chkServer200864Target.Enabled = false;
                chkServer2008R2Target.Checked = true;
                chkServer2008R2Target.Enabled = true;
                this.chkServer2012Target.Enabled = true;
            }
            if (this.chkServer2008R2.Checked)
            {
                chkServer200832Target.Checked = false;
                chkServer200832Target.Enabled = false;
                chkServer200864Target.Checked = false;
                chkServer200864Target.Enabled = false;
                chkServer2008R2Target.Checked = false;
                chkServer2008R2Target.Enabled = false;
                this.chkServer2012Target.Enabled = true;
            }
        }
        
        #endregion
        
        #region Events

        /// <summary>
        /// Selecting one radio clears the other, and either change must re-enable or disable the
        /// whole selection area.
        /// </summary>
        private void optYes_CheckedChanged(object sender, EventArgs e)
        {
            SetControlVisibility();
        }

        private void optNo_CheckedChanged(object sender, EventArgs e)
        {
            SetControlVisibility();
        }

        /// <summary>
        /// Every 'from' box reruns the target rules, so the 'to' choices follow each change
        /// immediately.
        /// </summary>
        private void chkWin2000_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateValidTargets();
        }

        private void chkServer2003_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateValidTargets();
        }

        private void chkServer2008_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateValidTargets();
        }

        private void chkServer2008R2_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateValidTargets();
        }
        

        /// <summary>
        /// Target edits only clear the warning colours. Validity is checked again by
        /// ValidateControls when OnNext runs.
        /// </summary>
        private void chkServer2008R2Target_CheckedChanged(object sender, EventArgs e)
        {
            this.ResetWarnings();
            this.InvalidateServerCoreOption();
        }

        private void chkServer200832Target_CheckedChanged(object sender, EventArgs e)
        {
            this.ResetWarnings();
        }

        private void chkServer200864Target_CheckedChanged(object sender, EventArgs e)
        {
            this.ResetWarnings();
        }

        private void chkServer2012Target_CheckedChanged(object sender, EventArgs e)
        {
            this.ResetWarnings();
            this.InvalidateServerCoreOption();
        }
        
        
        private void InvalidateServerCoreOption()
        {
        }
        #endregion
    }
}
