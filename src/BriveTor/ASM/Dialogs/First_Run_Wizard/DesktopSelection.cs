/*
 * Loads the desktop migration choices from the shared wizard data into the page's check boxes and
 * radio buttons, then adjusts which controls are enabled. The adjustment uses module licenses, the
 * 'From' and 'To' selections, and whether the migration option is chosen. Changing a check box or
 * radio button fires its handler, which re-runs one of the enable or colour helpers, so setting a
 * control in code has the same side effects as a user click. OnNext validates the page and writes
 * every control back to the data; OnPrevious writes the same values without validating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.Modules;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    public partial class DesktopSelection : WizardPageBase<FirstRunGlobalData>
    {
        /// <summary>
        /// Filled in by ValidateLicensedModules each time the page is activated.
        /// </summary>
        bool _win7licensed;
        bool _win8licensed;
        bool _x64licensed;

        public DesktopSelection() : base("Desktop", "Select your Desktop operating systems", "Need Help?", HelpMapping.ConfigureModulesWizard)
        {
            InitializeComponent();
        }

        public override string PageTitle
        {
            get { return "Desktop Compatibility"; }
        }

        /// <summary>
        /// Inverse of the check box: ticking "English versions only" means no language change.
        /// </summary>
        public bool DoingLanguageChange
        {
            get { return !this.chkLanguageChange.Checked; }
        }

        public bool DoingDesktopMigration
        {
            get { return (optYes.Checked ); }
        }

         /// <summary>
         /// Setting a legacy box here fires its handler and runs UpdateValidTargets, but only when
         /// the value actually changes. SetControlVisibility runs last, so the enabled state it
         /// sets based on optYes overrides the license and target rules applied just before it.
         /// </summary>
         public override void Activate()
        {
            this.chkWinXP.Checked = Data.Desktop_Legacy_Windowsxp;
            this.chkWin2000.Checked = Data.Desktop_Legacy_Windows2000;
            this.chkVista.Checked = Data.Desktop_Legacy_WindowsVista;
            this.chkWin7.Checked = Data.Desktop_Legacy_Windows7;
            // The stored flag is inverted for the same reason as the DoingLanguageChange property.
            this.chkLanguageChange.Checked = !Data.DoingLanguageChange;

            SetLanguageVisibility();
            ValidateLicensedModules();
            UpdateValidTargets ();
            SetControlVisibility();

            base.Activate();
        }

         /// <summary>
         /// Enables the target boxes according to the Windows 7, Windows 8 and x64 licenses, then
         /// restores their saved values and the migration radio buttons. The Windows 8 block runs
         /// after the Windows 7 block and sets the radio buttons again, so its result decides them.
         /// For example, with Windows 7 licensed and Windows 8 not, optNo ends up checked.
         /// </summary>
         private void ValidateLicensedModules()
         {
            _win7licensed =Data.IsModuleLicensed (ModuleIdentifiers.Windows7);
            _win8licensed = Data.IsModuleLicensed(ModuleIdentifiers.Windows8);
            _x64licensed = Data.IsModuleLicensed(ModuleIdentifiers.x64);

            this.chkWin764Target.Enabled = _win7licensed && _x64licensed;
            this.chkWin732Target.Enabled = _win7licensed;
            this.chkWin864Target.Enabled = _win8licensed && _x64licensed;
            this.chkWin832Target.Enabled = _win8licensed;                       

            if (_win7licensed)
                this.chkWin732Target.Checked = Data.Desktop_Target_Windows732bit;
            if (_win7licensed && _x64licensed)
                this.chkWin764Target.Checked = Data.Desktop_Target_Windows764bit;
            // Both radio buttons sit in the same container, so checking one clears the other, and
            // each change fires SetControlVisibility.
            if (!_win7licensed)
                this.optNo.Checked = true;
            else
            {
                this.optYes.Checked = Data.DoingDesktopMigration;
                this.optNo.Checked = !Data.DoingDesktopMigration;
            }

            //Windows 8:
            if (_win8licensed)
                this.chkWin832Target.Checked = Data.Desktop_Target_Windows832bit;
            if (_win8licensed && _x64licensed)
                this.chkWin864Target.Checked = Data.Desktop_Target_Windows864bit;
            if (!_win8licensed)
                this.optNo.Checked = true;
            else
            {
                this.optYes.Checked = Data.DoingDesktopMigration;
                this.optNo.Checked = !Data.DoingDesktopMigration;
            }
         }

        /// <summary>
        /// The data is written even when validation fails. The return value decides whether the
        /// wizard moves on, and the user's edits are kept either way.
        /// </summary>
        public override bool OnNext()
        {
            bool ok = ValidateControls();

            Data.DoingDesktopMigration = this.optYes.Checked;
            Data.Desktop_Target_Windows732bit = this.chkWin732Target.Checked;
            Data.Desktop_Target_Windows764bit = this.chkWin764Target.Checked;
            Data.Desktop_Target_Windows832bit = this.chkWin832Target.Checked;
            Data.Desktop_Target_Windows864bit = this.chkWin864Target.Checked;
            Data.Desktop_Legacy_WindowsVista = this.chkVista.Checked;
            Data.Desktop_Legacy_Windowsxp = this.chkWinXP.Checked;
            Data.Desktop_Legacy_Windows2000 = this.chkWin2000.Checked;
            Data.Desktop_Legacy_Windows7 = this.chkWin7.Checked;
            // Stored inverted to match the check box's meaning.
            Data.DoingLanguageChange = !chkLanguageChange.Checked;
            
            return ok;
        }

        /// <summary>
        /// Saves the page's state without validating, so going back is never blocked.
        /// </summary>
        public override bool OnPrevious()
        {
            Data.DoingDesktopMigration = this.optYes.Checked;
            Data.Desktop_Target_Windows732bit = this.chkWin732Target.Checked;
            Data.Desktop_Target_Windows764bit = this.chkWin764Target.Checked;
            Data.Desktop_Target_Windows832bit = this.chkWin832Target.Checked;
            Data.Desktop_Target_Windows864bit = this.chkWin864Target.Checked;
            Data.Desktop_Legacy_WindowsVista = this.chkVista.Checked;
            Data.Desktop_Legacy_Windowsxp = this.chkWinXP.Checked;
            Data.Desktop_Legacy_Windows2000 = this.chkWin2000.Checked;
            Data.Desktop_Legacy_Windows7 = this.chkWin7.Checked;
            Data.DoingLanguageChange = !chkLanguageChange.Checked;
            return true;
        }

        /// <summary>
        /// Counts the four legacy and four target boxes. The count checks only apply when optYes is
        /// selected, but the 'From'/'To' combination check always runs. The target check comes
        /// first, so with nothing selected the user sees the target message.
        /// </summary>
        private bool ValidateControls()
        {
            int targets = 0, froms = 0;
           
            if ( chkVista.Checked)
                froms++;
            if ( chkWin2000.Checked)
                froms++;
            if ( chkWin7.Checked )
                froms++;
            if ( chkWin732Target.Checked)
                targets++;
            if ( chkWin764Target.Checked)
                targets++;
            if ( chkWin832Target.Checked)
                targets++;
            if ( chkWin864Target.Checked)
                targets++;
            if ( chkWinXP.Checked)
                froms++;

            if (targets == 0 && optYes.Checked == true)
            {
                DataDoer.Message = "Please select at least one target Desktop Operating System.";
                return false;
            }

            if (froms == 0 && optYes.Checked == true)
            {
                DataDoer.Message = "Please select at least one prior Desktop Operating System.";
                return false;
            }

            if (!SelectedTargetsAreValid() )
            {
                // SelectedTargetsAreValid also colours the conflicting boxes red before this
                // message is shown.
                DataDoer.Message = "This is an invalid combination of operating systems – the 'To' operating system must be later than the 'From' operating system.";
                return false;
            }

            return true;
        }


        /// <summary>
        /// Turns every selection control on or off according to optYes. It also clears any red
        /// warning colours.
        /// </summary>
        private void SetControlVisibility()
        {
            bool enable = this.optYes.Checked;
            ResetWarnings();

            grpLegacy.Enabled = enable;
            grpTarget.Enabled = enable;
            lblSubtitle.Enabled = enable;
            this.chkLanguageChange.Enabled = enable;
            this.chkVista.Enabled = enable;
            this.chkWin2000.Enabled = enable;
            this.chkWin7.Enabled = enable;
            this.chkWin732Target.Enabled = enable;
            this.chkWin764Target.Enabled = enable;
            this.chkWin832Target.Enabled = enable;
            this.chkWin864Target.Enabled = enable;
            this.chkWinXP.Enabled = enable;
        }

        /// <summary>
        /// Runs when a legacy box changes. The later blocks override the earlier ones. For example,
        /// with both XP and Windows 7 ticked, the second block enables all four targets, then the
        /// Windows 7 block clears and disables the two Windows 7 targets.
        /// </summary>
        private void UpdateValidTargets()
        {
            ResetWarnings();

            // With no 'From' system selected, every target is cleared and disabled, and so is the
            // whole 'To' group.
            if (!chkWin2000.Checked && !chkWinXP.Checked && !chkVista.Checked && !chkWin7.Checked)
            {
                this.chkWin732Target.Checked = false;
                this.chkWin764Target.Checked = false;
                this.chkWin832Target.Checked = false;
                this.chkWin864Target.Checked = false;

                this.chkWin732Target.Enabled = false;
                this.chkWin764Target.Enabled = false;
                this.chkWin832Target.Enabled = false;
                this.chkWin864Target.Enabled = false;
                grpTarget.Enabled = false;

            }            
            else
            {
                grpTarget.Enabled = true;
            }

            
            if ( chkWin2000.Checked || chkWinXP.Checked || chkVista.Checked )
            {
                this.chkWin732Target.Enabled = true;
                this.chkWin764Target.Enabled = true;
                this.chkWin832Target.Enabled = true;
                this.chkWin864Target.Enabled = true;
            }

            // A Windows 7 source cannot target Windows 7, so only the Windows 8 targets stay
            // available. Unchecking the Windows 7 targets fires their handlers, which run
            // SetLanguageVisibility.
            if (chkWin7.Checked)
            {
                this.chkWin732Target.Checked = false;
                this.chkWin732Target.Enabled = false;
                this.chkWin764Target.Checked = false;
                this.chkWin764Target.Enabled = false;
                this.chkWin832Target.Enabled = true;
                this.chkWin864Target.Enabled = true;
            }

        }

        /// <summary>
        /// Fails when Windows 7 is both a 'From' and a 'To' system. It colours the offending boxes
        /// red, and the colour stays until ResetWarnings runs.
        /// </summary>
        private bool SelectedTargetsAreValid()
        {
            bool ok = true;

            if (chkWin7.Checked)
            {
                if (chkWin732Target.Checked)
                {
                    this.chkWin7.ForeColor = Color.Red;
                    this.chkWin732Target.ForeColor = Color.Red;
                    ok = false;
                }

                if (chkWin764Target.Checked)
                {
                    this.chkWin7.ForeColor = Color.Red;
                    this.chkWin764Target.ForeColor = Color.Red;
                    ok = false;
                }
            } 
           

            return ok;
        }

        /// <summary>
        /// Resets only the three controls that SelectedTargetsAreValid can turn red.
        /// </summary>
        private void ResetWarnings()
        {
            this.chkWin7.ForeColor = Color.Black;
            this.chkWin732Target.ForeColor = Color.Black;
            this.chkWin764Target.ForeColor = Color.Black;         
        }

        /// <summary>
        /// The language option is enabled only while at least one target is ticked.
        /// </summary>
        private void SetLanguageVisibility()
        {
            ResetWarnings();

            chkLanguageChange.Enabled = chkWin764Target.Checked == true || chkWin732Target.Checked == true || chkWin864Target.Checked == true || chkWin832Target.Checked == true;
        }

        #region Event Handlers


        /// <summary>
        /// Each target box re-evaluates whether the language option applies.
        /// </summary>
        private void chkWin764_CheckedChanged(object sender, EventArgs e)
        {
            SetLanguageVisibility();
        }

        private void chkWin732_CheckedChanged(object sender, EventArgs e)
        {
            SetLanguageVisibility();
        }

        private void chkWin864_CheckedChanged(object sender, EventArgs e)
        {
            SetLanguageVisibility();
        }

        private void chkWin832_CheckedChanged(object sender, EventArgs e)
        {
            SetLanguageVisibility();
        }

        /// <summary>
        /// Both radio buttons fire on every switch, because one becomes checked and the other
        /// unchecked.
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
        /// Each legacy box recalculates which targets are allowed.
        /// </summary>
        private void chkWin7_CheckedChanged(object sender, EventArgs e)
        {
            UpdateValidTargets();
        }

        private void chkVista_CheckedChanged(object sender, EventArgs e)
        {
            UpdateValidTargets();
        }
        private void chkWinXP_CheckedChanged(object sender, EventArgs e)
        {
            UpdateValidTargets();
        }

        private void chkWin2000_CheckedChanged(object sender, EventArgs e)
        {
            UpdateValidTargets();
        }
        #endregion
    }
}
