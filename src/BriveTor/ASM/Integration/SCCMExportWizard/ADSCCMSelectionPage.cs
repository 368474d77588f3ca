/*
 * Wizard page where the user picks the import data source: Active Directory, SCCM or an indirect
 * source. Activate adapts the page to the wizard mode. ImportSource maps the checked radio button
 * to an ImportSources value, and OnNext copies it into the shared wizard Data for later pages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Management;
using BriveTor.ASM.Common.WizardFramework.Classes;
using static BriveTor.ASM.Common.UIHelper;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
	public class ADSCCMSelectionPage : WizardPageBase<IntegrationImportGlobalData>
	{
		private System.ComponentModel.IContainer components;
		public ADSCCMSelectionPage() :
			base("Source Selection", "Which data source do you want to extract data from?", "Need help?", HelpMapping.SourceSelection
				) 
		{
			// This call is required by the Windows(TM) Forms Designer.
			InitializeComponent();
		}
		public override string PageTitle
		{
			get
			{
				return "Source Selection";
			}
		}

		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.RadioButton optAD;
		private System.Windows.Forms.RadioButton optSCCM;
		private System.Windows.Forms.RadioButton optIndirect;
		private System.Windows.Forms.Label lblADDescription;
		private System.Windows.Forms.Label lblSCCMDescription;
		private System.Windows.Forms.Label lblIndirectDescription;

        /// <summary>
        /// Standalone shows the indirect option, header and descriptions on a light background, and
        /// External hides them on the normal control colour. Any other mode leaves visibility and
        /// colour as they were.
        /// </summary>
        public override void Activate()
        {
            if (Data.Wizardmode == WizardMode.Standalone)
            {
                optIndirect.Visible = true;
                lblHeader.Visible = true;
                lblADDescription.Visible = true;
                lblSCCMDescription.Visible = true;
                lblIndirectDescription.Visible = true;
            }

            if (Data.Wizardmode == WizardMode.External)
            {
                optIndirect.Visible = false;
                lblHeader.Visible = false;
                lblADDescription.Visible = false;
                lblSCCMDescription.Visible = false;
                lblIndirectDescription.Visible = false;
            }
                // Runs on every activation, so SCCM is selected afresh each time the page is
                // shown, replacing any earlier choice.
                optSCCM.Checked = true;
            if (Data.Wizardmode == WizardMode.Standalone)
            {
                BackColor = SystemColors.ControlLightLight;
                // Both modes enable only the Next button.
                Host.SetButtonStates(ButtonConfiguration.Next);
            }

            if (Data.Wizardmode == WizardMode.External)
            {
                BackColor = SystemColors.Control;
                Host.SetButtonStates(ButtonConfiguration.Next);
            }
            base.Activate();
        }

		#region Import Source
		/// <summary>
		/// Tested in the order AD, SCCM, Indirect, and throws when none is checked.
		/// </summary>
		public ImportSources ImportSource 
		{
			get 
			{
				if (optAD.Checked)
				{
					return ImportSources.ActiveDirectory;
				}
				if (optSCCM.Checked)
				{
					return ImportSources.SCCM;
				}
             
                if (optIndirect.Checked)
                {
                    return ImportSources.Indirect;
                }
                throw new System.Exception("No Import Source selected");
			}
		}
		#endregion

		#region OnNext
		/// <summary>
		/// Always lets the wizard advance once the choice is stored.
		/// </summary>
		public override bool OnNext() 
		{
			Data.ImportSource = ImportSource;
			return true;
		}
		#endregion

		/// <summary>
		/// The components container is disposed only on an explicit dispose, not from a finalizer.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ADSCCMSelectionPage));
			this.lblHeader = new System.Windows.Forms.Label();
			this.optAD = new System.Windows.Forms.RadioButton();
			this.optSCCM = new System.Windows.Forms.RadioButton();
			this.optIndirect = new System.Windows.Forms.RadioButton();
			this.lblADDescription = new System.Windows.Forms.Label();
			this.lblSCCMDescription = new System.Windows.Forms.Label();
			this.lblIndirectDescription = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblHeader
			// 
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.Name = "lblHeader";
			// 
			// optAD
			// 
			resources.ApplyResources(this.optAD, "optAD");
			this.optAD.Name = "optAD";
			this.optAD.TabStop = true;
			this.optAD.UseVisualStyleBackColor = true;
			// 
			// optSCCM
			// 
			resources.ApplyResources(this.optSCCM, "optSCCM");
			this.optSCCM.Name = "optSCCM";
			this.optSCCM.TabStop = true;
			this.optSCCM.UseVisualStyleBackColor = true;
			// 
			// optIndirect
			// 
			resources.ApplyResources(this.optIndirect, "optIndirect");
			this.optIndirect.Name = "optIndirect";
			this.optIndirect.TabStop = true;
			this.optIndirect.UseVisualStyleBackColor = true;
			// 
			// lblADDescription
			// 
			resources.ApplyResources(this.lblADDescription, "lblADDescription");
			this.lblADDescription.ForeColor = System.Drawing.Color.Gray;
			this.lblADDescription.Name = "lblADDescription";
			// 
			// lblSCCMDescription
			// 
			resources.ApplyResources(this.lblSCCMDescription, "lblSCCMDescription");
			this.lblSCCMDescription.ForeColor = System.Drawing.Color.Gray;
			this.lblSCCMDescription.Name = "lblSCCMDescription";
			// 
			// lblIndirectDescription
			// 
			resources.ApplyResources(this.lblIndirectDescription, "lblIndirectDescription");
			this.lblIndirectDescription.ForeColor = System.Drawing.Color.Gray;
			this.lblIndirectDescription.Name = "lblIndirectDescription";
			// 
			// ADSCCMSelectionPage
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.lblIndirectDescription);
			this.Controls.Add(this.lblSCCMDescription);
			this.Controls.Add(this.lblADDescription);
			this.Controls.Add(this.optIndirect);
			this.Controls.Add(this.optSCCM);
			this.Controls.Add(this.optAD);
			this.Controls.Add(this.lblHeader);
			this.Name = "ADSCCMSelectionPage";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
