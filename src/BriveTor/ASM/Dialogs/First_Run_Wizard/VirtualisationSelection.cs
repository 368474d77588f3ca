/*
 * Drives a first-run wizard page that asks whether a virtualisation project is underway and, if
 * so, which versions of two technology families to evaluate. On each Activate it first works out
 * which versions the chosen server and desktop targets allow. It then reads module licences to
 * enable the two groups and restore earlier choices from the shared FirstRunGlobalData. The
 * checkbox and radio handlers keep a version button enabled only while its family is ticked and
 * the version is allowed, and they preselect a default when nothing is restored. OnNext and
 * OnPrevious both write the choices back to Data, but only OnNext validates them and can block the
 * move.
 */
using System;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    public class VirtualisationSelection : WizardPageBase
    {
        #region Private Vars
        //---- Private Vars -------------------
        private const int FirstRunWizardHelpId = 16024;
        // Show controls depending on wether these are licensed
        private bool _appvlicensed;
        private bool _xenappstreamedlicensed;
        /// <summary>
        /// CheckAvailableVersions recomputes these availability flags on every Activate. They only
        /// decide which version buttons can be enabled or preselected, and they are never stored in
        /// Data.
        /// </summary>
        private bool _appV5Available;
        private bool _appV46Availabe;
        private bool _appV45Available;
        /// <summary>
        /// The three _xen flags copy App-V flags: _xen5available follows _appV45Available, and both
        /// other flags follow _appV46Availabe.
        /// </summary>
        private bool _xen5available;
        private bool _xen6available;
        private bool _xen65available;
        #endregion Private Vars
        private System.ComponentModel.IContainer components;
        private RadioButton optNo;
        private RadioButton optYes;
        private Label lblSubtitle;
        private GroupBox grpAppV;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton optAppV46SP1;
        private RadioButton optAppV45;
        private CheckBox chkAppV;
        private GroupBox grpXenAppStreamed;
        private FlowLayoutPanel flowLayoutPanel2;
        private RadioButton optXenAppStreamed5;
        private RadioButton optXenAppStreamed65;
        private RadioButton optXenAppStreamed6;
        private CheckBox chkXenApp;
        private RadioButton optAppV5;
        

        /// <summary>
        /// Casts the base page's data to FirstRunGlobalData, and every read and write on this page
        /// goes through it. A base Data of another type makes the cast throw InvalidCastException.
        /// </summary>
        public FirstRunGlobalData Data
        {
            get { return (FirstRunGlobalData)base.Data; }
            set { base.Data = value; }
        }
        /// <summary>
        /// Passes the title, subtitle and help link text to the base page, along with help id 16024
        /// cast to HelpMapping.
        /// </summary>
        public VirtualisationSelection() : base("Virtualization", "Select your virtualization technology", "Need Help?", (Common.UIHelper.HelpMapping)FirstRunWizardHelpId)
        {
            InitializeComponent();
        }

        public override string PageTitle
        {
            get { return "Application Virtualization"; }
        }
        public override void Activate()
        {
            // Availability must be computed before licences are applied, because
            // ValidateLicensedModules runs the checkbox handlers, which enable and preselect
            // version buttons from these flags.
            CheckAvailableVersions();
            ValidateLicensedModules();

            base.Activate();
        }

        /// <summary>
        /// Validate wether the selected OS target options can be used with the available virtualisation versions.
        /// </summary>
        private void CheckAvailableVersions()
        {
          
            // Each local is true only when its migration kind is on and one of its listed targets
            // is chosen.
            bool appv5Available_Server = Data.DoingServerMigration && (( Data.Server_Target_Server200832bit || Data.Server_Target_Server200864bit));
           
            bool appv46Available_Server = Data.DoingServerMigration && Data.Server_Target_Server2008r2;
            bool appv46Available_Server2012 = Data.DoingServerMigration && Data.Server_Target_Server2012;
            
            
            bool appv5Available_Desktop = Data.DoingDesktopMigration && (Data.Desktop_Target_Windows732bit || Data.Desktop_Target_Windows764bit);
            
            bool appv46Available_Desktop32 = Data.DoingDesktopMigration && (Data.Desktop_Target_Windows832bit || Data.Desktop_Target_Windows864bit);

            // Without any selected target all versions are offered
            bool noTargetSelected = !appv5Available_Server && !appv46Available_Server && !appv46Available_Server2012 &&
                !appv5Available_Desktop && !appv46Available_Desktop32;

            // Example: a desktop migration targeting only Windows 8 64-bit sets
            // appv46Available_Desktop32 alone, so only _appV5Available is true and the 4.6 SP1 and
            // 4.5 buttons stay disabled.
            _appV5Available = appv5Available_Desktop || appv46Available_Desktop32 || appv46Available_Server || appv46Available_Server2012 || noTargetSelected;
            _appV46Availabe = appv5Available_Desktop || appv5Available_Server || appv46Available_Server || noTargetSelected;
            // Example: a Windows 7 desktop target sets appv5Available_Desktop, which makes all
            // three flags true.
            _appV45Available = appv5Available_Desktop || appv5Available_Server || noTargetSelected;

            _xen5available = _appV45Available ;
            _xen6available = _appV46Availabe;
            _xen65available = _appV46Availabe;   
                        
        }

        /// <summary>
        /// Set BriveTor product properties depending on the purchased modules
        /// </summary>
        private void ValidateLicensedModules()
        {
           
            // Licences are looked up by module name strings on Data.
            _appvlicensed =  Data.IsModuleLicensed("VirtualisationRuleModule");
            _xenappstreamedlicensed = Data.IsModuleLicensed("ObrotroAppStreamModule");

            // Groups and checkboxes are enabled only when the module is licensed and Data already
            // marks a virtualisation migration. optYes_CheckedChanged later overwrites these
            // Enabled values with optYes.Checked alone.
            grpAppV.Enabled = _appvlicensed && Data.DoingVirtualisationMigration;
            chkAppV.Enabled = _appvlicensed && Data.DoingVirtualisationMigration;
            grpXenAppStreamed.Enabled = _xenappstreamedlicensed && Data.DoingVirtualisationMigration;
            chkXenApp.Enabled = _xenappstreamedlicensed && Data.DoingVirtualisationMigration;

            // Earlier choices in Data are restored into the checkboxes and the yes/no buttons only
            // when both modules are licensed. Otherwise those controls keep their current state,
            // except where the blocks below force it.
            if (_appvlicensed && _xenappstreamedlicensed)
            { 
                 chkAppV.Checked = Data.AppV45 || Data.AppV46SP1 || Data.AppV5;
                 chkXenApp.Checked = Data.XenappStreaming5 || Data.XenappStreaming65 || Data.XenappStreaming6;
                 // Assigning a changed value raises CheckedChanged, which reruns
                 // SetControlVisibility and writes the same value back to Data.
                 optYes.Checked =  Data.DoingVirtualisationMigration;
                 optNo.Checked = !Data.DoingVirtualisationMigration;
                 
            }
            if(!_xenappstreamedlicensed){
                chkXenApp.Checked = false;
            }

            if (!_appvlicensed)
            {
                chkAppV.Checked = false;
            }

            if (_appvlicensed)
            {
                // Called directly because assigning Checked raises CheckedChanged only on a
                // change. Calling it still re-gates and preselects the version buttons when the
                // checkbox state was already set.
                chkAppV_CheckedChanged(this, EventArgs.Empty);
            }
            if (_xenappstreamedlicensed)
            {
                chkXenApp_CheckedChanged(this, EventArgs.Empty);
            }

            // With neither module licensed, the page can only answer no.
            if (!_appvlicensed && !_xenappstreamedlicensed)
            {
                optNo.Checked = true;
            }

        }

        /// <summary>
        /// Control visibility depending on radiobutton selection
        /// </summary>
        private void SetControlVisibility(bool visibility)
        {

            // Show all controls if visible is true;
            lblSubtitle.Enabled = visibility;
            // Only Enabled changes here, so the controls stay visible.
            grpAppV.Enabled = visibility;
            grpXenAppStreamed.Enabled = visibility;

            chkAppV.Enabled = visibility;
            chkXenApp.Enabled = visibility;
  
            // The version buttons are then re-gated by their own checkbox, so choosing yes does
            // not enable the versions of an unticked family.
            SetAppVVisibility(chkAppV.Checked);
            SetXenAppVisibility(chkXenApp.Checked);
            
        }

        /// <summary>
        /// Control visibillity depending on selected checkbox and licensinginformation
        /// </summary>
        private void SetAppVVisibility(bool visibility)
        {
            // A version button needs both a ticked family checkbox and availability from
            // CheckAvailableVersions. Disabling a button does not uncheck it.
            optAppV45.Enabled = visibility && _appV45Available;
            optAppV46SP1.Enabled = visibility && _appV46Availabe;
            optAppV5.Enabled = visibility && _appV5Available;

            
        }
        /// <summary>
        /// Control visibility depending on selected checkbox and licensinginformation
        /// </summary>
        private void SetXenAppVisibility(bool visibility)
        {
            // _xen6available and _xen65available always hold the same value, so pairing them with
            // the 6.5 and 6 buttons gives the same result either way.
            optXenAppStreamed5.Enabled =   visibility && _xen5available;
            optXenAppStreamed65.Enabled =  visibility && _xen6available;

            optXenAppStreamed6.Enabled =   visibility && _xen65available;
        }

        /// <summary>
        /// Invalidate page and show error MessageBox if erroneous input is detected
        /// </summary>
        /// <returns></returns>
        private bool ValidateControls()
        {
            // Selected versions count only when their family checkbox is ticked and the module is
            // licensed. Radio buttons sharing one flow panel uncheck each other, so each count
            // normally ends at 0 or 1.
            int selectedAppVTargets = 0;
            int selectedXenAppVTargets = 0;
            if(chkAppV.Checked && _appvlicensed){
                if(optAppV46SP1.Checked){selectedAppVTargets ++;}
                if (optAppV45.Checked) { selectedAppVTargets++; }
                if (optAppV5.Checked) { selectedAppVTargets++; }
            }
            
            if(chkXenApp.Checked && _xenappstreamedlicensed){
                if(optXenAppStreamed5.Checked){selectedXenAppVTargets++;}
                if (optXenAppStreamed65.Checked){selectedXenAppVTargets++;}
                if (optXenAppStreamed6.Checked) { selectedXenAppVTargets++; }
            }

            // The checks run in this order. The first failure leaves its text in DataDoer.Message
            // and returns false, and when optNo is chosen every check passes.
            if (optYes.Checked && _appvlicensed && chkAppV.Checked && selectedAppVTargets == 0)
            {
                DataDoer.Message = "Please select at least one App-V version.";
                return false;
            }
            if (optYes.Checked && _xenappstreamedlicensed && chkXenApp.Checked &&  selectedXenAppVTargets == 0)
            {
                DataDoer.Message = "Please select at least one XenApp version.";
                return false;
            }
            // Example: choosing yes while both family checkboxes are cleared fails here.
            if (optYes.Checked && !chkAppV.Checked && !chkXenApp.Checked)
            {
                DataDoer.Message = "Please select at least one virtualization technology.";
                return false;
            }

            return true;
        }

        public override bool OnNext()
        {
            // Data is written before validation, so it holds the current choices even when
            // validation fails and the page does not advance.
            Data.DoingVirtualisationMigration = optYes.Checked;

            // A version is saved as true only when its family is also ticked, so a version left
            // checked under an unticked family is saved as false.
            Data.AppV5 = optAppV5.Checked && chkAppV.Checked;
            Data.AppV46SP1 = optAppV46SP1.Checked && chkAppV.Checked; ;
            Data.AppV45 = optAppV45.Checked && chkAppV.Checked; ;

            Data.XenappStreaming6 = optXenAppStreamed6.Checked && chkXenApp.Checked;
            Data.XenappStreaming65 = optXenAppStreamed65.Checked && chkXenApp.Checked;
            Data.XenappStreaming5 = optXenAppStreamed5.Checked && chkXenApp.Checked;

            return ValidateControls();
        }
        public override bool OnPrevious()
        {
            // Saves the same values as OnNext but always returns true, so incomplete choices never
            // block going back.
            Data.DoingVirtualisationMigration = optYes.Checked;

            Data.AppV5 = optAppV5.Checked && chkAppV.Checked;
            Data.AppV46SP1 = optAppV46SP1.Checked && chkAppV.Checked; ;
            Data.AppV45 = optAppV45.Checked && chkAppV.Checked; ;

            Data.XenappStreaming6 = optXenAppStreamed6.Checked && chkXenApp.Checked;
            Data.XenappStreaming65 = optXenAppStreamed65.Checked && chkXenApp.Checked;
            Data.XenappStreaming5 = optXenAppStreamed5.Checked && chkXenApp.Checked;

            return true;
        }

        private void optYes_CheckedChanged(object sender, EventArgs e)
        {
            // Both handlers read optYes.Checked, so they leave the same state whichever one fires.
            // Switching between the pair raises one event per button.
            SetControlVisibility(optYes.Checked);
            Data.DoingVirtualisationMigration   = optYes.Checked;
        }

        private void optNo_CheckedChanged(object sender, EventArgs e)
        {
            SetControlVisibility(optYes.Checked);
            Data.DoingVirtualisationMigration   = optYes.Checked;
        }

        /// <summary>
        /// Toggle control visibility
        /// </summary>
        private void chkAppV_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing the checkbox only disables the version buttons and leaves their Checked
            // state as it was.
            SetAppVVisibility(chkAppV.Checked);
            if (chkAppV.Checked)
            {
                // Restores the saved versions, dropping any that the current targets no longer
                // allow.
                optAppV45.Checked = Data.AppV45 && this._appV45Available;
                optAppV46SP1.Checked = Data.AppV46SP1 && this._appV46Availabe;
                optAppV5.Checked = Data.AppV5 && this._appV5Available;


                // When nothing survives, the first available version is picked in the order
                // optAppV5, optAppV46SP1, optAppV45. Example: a server target of 2008 32-bit only
                // leaves _appV5Available false and _appV46Availabe true, so optAppV46SP1 is
                // chosen.
                if (!optAppV45.Checked  && !optAppV46SP1.Checked && !optAppV5.Checked)
                {
                    if (_appV5Available)
                    {
                        optAppV5.Checked = true;
                    }else if (_appV46Availabe)
                    {
                        optAppV46SP1.Checked = true;

                    }else
                    {
                        optAppV45.Checked = true;
                    }

                   
                }
            }
        }

        /// <summary>
        /// Toggle control visibility
        /// </summary>
        private void chkXenApp_CheckedChanged(object sender, EventArgs e)
        {
            SetXenAppVisibility(chkXenApp.Checked);
            if (chkXenApp.Checked)
            {
                // Restores the saved XenApp versions, keeping each only while its availability
                // flag allows it.
                optXenAppStreamed5.Checked  =   Data.XenappStreaming5 && this._xen5available;
                optXenAppStreamed65.Checked =   Data.XenappStreaming65 && this._xen65available;

                optXenAppStreamed6.Checked =    Data.XenappStreaming6 && this._xen6available;

                // When nothing survives, the default is chosen in the order optXenAppStreamed6,
                // optXenAppStreamed65, optXenAppStreamed5. Example: a Windows 7 desktop target
                // makes every flag true, so optXenAppStreamed6 is chosen.
                if (!optXenAppStreamed5.Checked && !optXenAppStreamed65.Checked && !optXenAppStreamed6.Checked)
                {
                    if (_xen6available)
                    {
                        optXenAppStreamed6.Checked = true;
                    }
                    else if (_xen65available)
                    {
                        optXenAppStreamed65.Checked = true;
                    }
                    else
                    {
                        optXenAppStreamed5.Checked = true;
                    }
                }
            }
        }

        #region designer code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on explicit disposal and only when it
            // exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base page is disposed afterwards in every case, whatever the value of disposing.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.optNo = new System.Windows.Forms.RadioButton();
            this.optYes = new System.Windows.Forms.RadioButton();
            this.lblSubtitle = new System.Windows.Forms.Label();
            this.grpAppV = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.optAppV45 = new System.Windows.Forms.RadioButton();
            this.optAppV5 = new System.Windows.Forms.RadioButton();
            this.optAppV46SP1 = new System.Windows.Forms.RadioButton();
            this.chkAppV = new System.Windows.Forms.CheckBox();
            this.grpXenAppStreamed = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.optXenAppStreamed5 = new System.Windows.Forms.RadioButton();
            this.optXenAppStreamed65 = new System.Windows.Forms.RadioButton();
            this.optXenAppStreamed6 = new System.Windows.Forms.RadioButton();
            this.chkXenApp = new System.Windows.Forms.CheckBox();
            this.grpAppV.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.grpXenAppStreamed.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // optNo
            // 
            this.optNo.AutoSize = true;
            this.optNo.Location = new System.Drawing.Point(52, 280);
            this.optNo.Name = "optNo";
            this.optNo.Size = new System.Drawing.Size(436, 17);
            this.optNo.TabIndex = 11;
            this.optNo.TabStop = true;
            this.optNo.Text = "My enterprise is not working on an application virtualization project at this tim" +
                "e";
            this.optNo.UseVisualStyleBackColor = true;
            this.optNo.CheckedChanged += new System.EventHandler(this.optNo_CheckedChanged);
            // 
            // optYes
            // 
            this.optYes.AutoSize = true;
            this.optYes.Location = new System.Drawing.Point(52, 31);
            this.optYes.Name = "optYes";
            this.optYes.Size = new System.Drawing.Size(355, 17);
            this.optYes.TabIndex = 10;
            this.optYes.TabStop = true;
            this.optYes.Text = "My enterprise is working on an application virtualization project";
            this.optYes.UseVisualStyleBackColor = true;
            this.optYes.CheckedChanged += new System.EventHandler(this.optYes_CheckedChanged);
            // 
            // lblSubtitle
            // 
            this.lblSubtitle.Location = new System.Drawing.Point(76, 61);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new System.Drawing.Size(423, 18);
            this.lblSubtitle.TabIndex = 12;
            this.lblSubtitle.Text = "Select the technologies and versions for which you want to evaluate applications." +
                "\r\n";
            // 
            // grpAppV
            // 
            this.grpAppV.Controls.Add(this.flowLayoutPanel1);
            this.grpAppV.Controls.Add(this.chkAppV);
            this.grpAppV.Location = new System.Drawing.Point(78, 92);
            this.grpAppV.Name = "grpAppV";
            this.grpAppV.Size = new System.Drawing.Size(402, 68);
            this.grpAppV.TabIndex = 13;
            this.grpAppV.TabStop = false;
            this.grpAppV.Text = "       App-V";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.optAppV45);
            this.flowLayoutPanel1.Controls.Add(this.optAppV5);
            this.flowLayoutPanel1.Controls.Add(this.optAppV46SP1);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(25, 14);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(341, 49);
            this.flowLayoutPanel1.TabIndex = 15;
            // 
            // optAppV45
            // 
            this.optAppV45.AutoSize = true;
            this.optAppV45.Location = new System.Drawing.Point(3, 3);
            this.optAppV45.Name = "optAppV45";
            this.optAppV45.Size = new System.Drawing.Size(75, 17);
            this.optAppV45.TabIndex = 1;
            this.optAppV45.TabStop = true;
            this.optAppV45.Text = "App-V 4.5";
            this.optAppV45.UseVisualStyleBackColor = true;
            // 
            // optAppV5
            // 
            this.optAppV5.AutoSize = true;
            this.optAppV5.Location = new System.Drawing.Point(3, 26);
            this.optAppV5.Name = "optAppV5";
            this.optAppV5.Size = new System.Drawing.Size(66, 17);
            this.optAppV5.TabIndex = 1;
            this.optAppV5.TabStop = true;
            this.optAppV5.Text = "App-V 5";
            this.optAppV5.UseVisualStyleBackColor = true;
            // 
            // optAppV46SP1
            // 
            this.optAppV46SP1.AutoSize = true;
            this.optAppV46SP1.Location = new System.Drawing.Point(84, 3);
            this.optAppV46SP1.Name = "optAppV46SP1";
            this.optAppV46SP1.Size = new System.Drawing.Size(96, 17);
            this.optAppV46SP1.TabIndex = 0;
            this.optAppV46SP1.TabStop = true;
            this.optAppV46SP1.Text = "App-V 4.6 SP1";
            this.optAppV46SP1.UseVisualStyleBackColor = true;
            // 
            // chkAppV
            // 
            this.chkAppV.AutoSize = true;
            this.chkAppV.Location = new System.Drawing.Point(12, 0);
            this.chkAppV.Name = "chkAppV";
            this.chkAppV.Size = new System.Drawing.Size(15, 14);
            this.chkAppV.TabIndex = 14;
            this.chkAppV.UseVisualStyleBackColor = true;
            this.chkAppV.CheckedChanged += new System.EventHandler(this.chkAppV_CheckedChanged);
            // 
            // grpXenAppStreamed
            // 
            this.grpXenAppStreamed.Controls.Add(this.flowLayoutPanel2);
            this.grpXenAppStreamed.Controls.Add(this.chkXenApp);
            this.grpXenAppStreamed.Location = new System.Drawing.Point(79, 180);
            this.grpXenAppStreamed.Name = "grpXenAppStreamed";
            this.grpXenAppStreamed.Size = new System.Drawing.Size(402, 68);
            this.grpXenAppStreamed.TabIndex = 14;
            this.grpXenAppStreamed.TabStop = false;
            this.grpXenAppStreamed.Text = "       XenApp (streamed)";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.optXenAppStreamed5);
            this.flowLayoutPanel2.Controls.Add(this.optXenAppStreamed65);
            this.flowLayoutPanel2.Controls.Add(this.optXenAppStreamed6);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(25, 14);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(341, 49);
            this.flowLayoutPanel2.TabIndex = 15;
            // 
            // optXenAppStreamed5
            // 
            this.optXenAppStreamed5.AutoSize = true;
            this.optXenAppStreamed5.Location = new System.Drawing.Point(3, 3);
            this.optXenAppStreamed5.Name = "optXenAppStreamed5";
            this.optXenAppStreamed5.Size = new System.Drawing.Size(130, 17);
            this.optXenAppStreamed5.TabIndex = 0;
            this.optXenAppStreamed5.TabStop = true;
            this.optXenAppStreamed5.Text = "XenApp 5 (streamed)";
            this.optXenAppStreamed5.UseVisualStyleBackColor = true;
            // 
            // optXenAppStreamed65
            // 
            this.optXenAppStreamed65.AutoSize = true;
            this.optXenAppStreamed65.Location = new System.Drawing.Point(3, 26);
            this.optXenAppStreamed65.Name = "optXenAppStreamed65";
            this.optXenAppStreamed65.Size = new System.Drawing.Size(139, 17);
            this.optXenAppStreamed65.TabIndex = 1;
            this.optXenAppStreamed65.TabStop = true;
            this.optXenAppStreamed65.Text = "XenApp 6.5 (streamed)";
            this.optXenAppStreamed65.UseVisualStyleBackColor = true;
            // 
            // optXenAppStreamed6
            // 
            this.optXenAppStreamed6.AutoSize = true;
            this.optXenAppStreamed6.Location = new System.Drawing.Point(148, 3);
            this.optXenAppStreamed6.Name = "optXenAppStreamed6";
            this.optXenAppStreamed6.Size = new System.Drawing.Size(130, 17);
            this.optXenAppStreamed6.TabIndex = 2;
            this.optXenAppStreamed6.TabStop = true;
            this.optXenAppStreamed6.Text = "XenApp 6 (streamed)";
            this.optXenAppStreamed6.UseVisualStyleBackColor = true;
            // 
            // chkXenApp
            // 
            this.chkXenApp.AutoSize = true;
            this.chkXenApp.Location = new System.Drawing.Point(12, 0);
            this.chkXenApp.Name = "chkXenApp";
            this.chkXenApp.Size = new System.Drawing.Size(15, 14);
            this.chkXenApp.TabIndex = 14;
            this.chkXenApp.UseVisualStyleBackColor = true;
            this.chkXenApp.CheckedChanged += new System.EventHandler(this.chkXenApp_CheckedChanged);
            // 
            // VirtualisationSelection
            // 
            this.Controls.Add(this.grpXenAppStreamed);
            this.Controls.Add(this.grpAppV);
            this.Controls.Add(this.lblSubtitle);
            this.Controls.Add(this.optNo);
            this.Controls.Add(this.optYes);
            this.Name = "VirtualisationSelection";
            this.grpAppV.ResumeLayout(false);
            this.grpAppV.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.grpXenAppStreamed.ResumeLayout(false);
            this.grpXenAppStreamed.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion designer code
    }
}
