/*
 * Wizard page where the user names and describes a solution before moving on. Activate makes sure
 * a solution object exists, collects the names of the other solutions and loads the current name
 * and description into the text boxes. OnNext validates the name, then writes the text back and
 * assigns a unique identifier and a default target platform when either is missing.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

#endregion

namespace BriveTor.ASM.Solutions.Xen.Client.Common.Configuration
{
    public class EditSolutionNamePage : WizardPageBase
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox tbDescription;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label lblShortTitle;

        /// <summary>
        /// Names of every other solution, filled on Activate and used by Validate for the duplicate
        /// check.
        /// </summary>
        private List<String> existingSolutions = new List<string>();


        public EditSolutionNamePage(String pageHeader)
            : base(pageHeader, Strings.SolutionNameDescription, Strings.LearnMore, UIHelper.HelpMapping.EditSolutionName)
        {
            InitializeComponent();
        }

        #region Properties

        private ConfigurationData ConfigData
        {
            get { return (ConfigurationData)Data; }
        }

        /// <summary>
        /// Only Next is offered when the page first appears.
        /// </summary>
        public override ButtonConfiguration InitialButtonConfiguration
        {
            get
            {
                return ButtonConfiguration.Next;
            }
        }

        #endregion

        #region Wizard Page Overrides

        public override void Activate()
        {
            base.Activate();

            // Fills the label's format placeholder with "upgrade" or "adoption", chosen by an
            // exact, case-sensitive match on the template name.
            lblShortTitle.Text = String.Format(lblShortTitle.Text, ConfigData.SolutionTemplate.Name == "XenDesktop 7 Upgrade" ? "upgrade" : "adoption");

            // The current solution's own name is left out so that keeping it is not a duplicate;
            // for example, with solutions A and B and A being edited, the list holds only B.
            if(((ConfigurationData)Data).AllSolutions.Any())
            existingSolutions = (((ConfigurationData) Data).AllSolutions.Select(s => s.Name).Except(ConfigData.SolutionConfig != null ? new string[] {ConfigData.SolutionConfig.Name} : new string[0]).ToList());
            else
            {
                existingSolutions = new List<string>();
            }

            if (ConfigData.SolutionConfig == null)
            {
                // A default solution is created when none exists yet, so the code below can read
                // its name and description.
                ConfigData.SolutionConfig = XenClientCommon.CreateDefaultSolution(null);
                ConfigData.SolutionConfig.SolutionTemplate = ((ConfigurationData) Data).SolutionTemplate;
            }

            if (((ConfigurationWizard) this.Host).Mode == ConfigurationWizardMode.CreateSolution && ((ConfigurationData) Data).SolutionConfig == null)
            {
                ((ConfigurationData) Data).SolutionConfig = XenClientCommon.CreateDefaultSolution(null);
                ((ConfigurationData) Data).SolutionConfig.SolutionTemplate = ((ConfigurationData) Data).SolutionTemplate;
            }
            else
            {
                // Loads the stored name and description so the user edits the existing values.
                ConfigurationData data = Data as ConfigurationData;
                tbName.Text = data.SolutionConfig.Name;
                tbDescription.Text = data.SolutionConfig.Description;
            }

            ConfigData.SetInitialPoint(false);
        }


        /// <summary>
        /// Checks run in order and stop at the first failure, each showing an error box: an empty
        /// name, a name over 512 characters, or one that matches another solution ignoring case, so
        /// "Prod" clashes with an existing "prod".
        /// </summary>
        private bool Validate()
        {
            if (String.IsNullOrEmpty(tbName.Text))
            {
                MessageBox.Show(Strings.EmptySolutionName, Strings.Error, MessageBoxButtons.OK);
                return false;
            }

            if (tbName.Text.Length > 512)
            {
                MessageBox.Show(Strings.EditSolutionNamePage_Validate_Validate_the_solution_name_you_ve_specified_exceeds_512_characters_in_length__You_must_provide_a_shorter_name_, Strings.Error, MessageBoxButtons.OK);
                return false;
            }

            if (existingSolutions.Contains(tbName.Text, StringComparer.InvariantCultureIgnoreCase))
            {
                MessageBox.Show(String.Format(Strings.SolutionExists, tbName.Text), Strings.Error, MessageBoxButtons.OK);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Draws new GUIDs until one matches no identifier among all solutions, the current one
        /// included.
        /// </summary>
        private String GenerateSolutionIdentifier()
        {
            String newId = null;

            List<String> existingIds =
                ((ConfigurationData) Data).AllSolutions.Select(s => s.Identifier).ToList();

            do
            {
                newId = XenUpgradeUtilities.GenerateSafeGuid();
            } while (existingIds.Contains(newId));

            return newId;
        }

        private void SaveDataToConfig()
        {
            ConfigData.SolutionConfig.Name = tbName.Text;
            ConfigData.SolutionConfig.Description = tbDescription.Text;

            // An identifier is generated only when it is missing, so a solution keeps its id when
            // it is renamed.
            if (String.IsNullOrEmpty(ConfigData.SolutionConfig.Identifier))
            {
                ConfigData.SolutionConfig.Identifier = GenerateSolutionIdentifier();
            }

            // A missing target platform is built from the template; the lambda takes the first
            // default image id for a product, and First throws if that product has no default
            // images.
            if (ConfigData.SolutionConfig.TargetPlatform == null)
            {
                ConfigData.SolutionConfig.TargetPlatform =
                    SolutionPlatform.GetDefaultTargetPlatform(
                        (s) => OsHelper.GetDefaultImagesForProduct(s).First().Imageid, ConfigData.SolutionConfig.SolutionTemplate,
                                                              new SolutionDataRetriever(
                                                                  ConfigData.SolutionConfig.SolutionTemplate.
                                                                      AnalysisDataPovider));
            }
        }

        public override bool OnNext()
        {
            // Failed validation returns false without saving or calling base.OnNext.
            if (Validate())
            {
                SaveDataToConfig();
                return base.OnNext();
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Dispose/Component Stuff

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditSolutionNamePage));
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.tbName = new System.Windows.Forms.TextBox();
            this.lblShortTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // tbDescription
            // 
            resources.ApplyResources(this.tbDescription, "tbDescription");
            this.tbDescription.Name = "tbDescription";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // lblShortTitle
            // 
            resources.ApplyResources(this.lblShortTitle, "lblShortTitle");
            this.lblShortTitle.Name = "lblShortTitle";
            // 
            // EditSolutionNamePage
            // 
            this.Controls.Add(this.lblShortTitle);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbDescription);
            this.Controls.Add(this.tbName);
            this.Name = "EditSolutionNamePage";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion

    }
}
