/*
 * Last wizard page: chooses where the new attribute is shown. Activate reads the report-dependent
 * flag set on the first page. When that flag is set, it unchecks and disables the application-list
 * and overview options and labels them with a suffix from resources. OnNext copies the four check
 * boxes into the attribute and returns false. Finishing is handled by the controller, which raises
 * the finished event when Next is pressed on this page.
 */
using BriveTor.ASM.Common.WizardFramework.Classes;

namespace BriveTor.ASM.Settings.Application_Attributes.Pages
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    internal class AttributeCreateDisplay : WizardPageBase
    {
        private CheckBox cbApplicationList;
        private CheckBox cbRemedation;
        private CheckBox cbAssessment;
        private CheckBox cbOverview;
        private Label label1;

        public AttributeCreateDisplay()
            : base(global::BriveTor.ASM.Properties.Resources.Set_display_options, global::BriveTor.ASM.Properties.Resources.Where_do_you_want_to_see_these_attributes, global::BriveTor.ASM.Properties.Resources.What_are_application_attributes, global::BriveTor.ASM.Common.UIHelper.HelpMapping.ApplicationAttributes)
        {
            InitializeComponent();
            // Set after InitializeComponent so these resource strings replace the designer text.
            cbRemedation.Text = Properties.Resources.Reports__Remedation_Actions_and_Remediation_Issues;
            cbAssessment.Text = Properties.Resources.Reports__Application_Actions_and_Issues__Issue_and_Action_View;
        }

        public override void Activate()
        {
            // One value drives all four properties: enabled and checked when not report-dependent,
            // disabled and unchecked otherwise.
            this.cbApplicationList.Enabled = this.cbOverview.Enabled = this.cbOverview.Checked = this.cbApplicationList.Checked = !(this.Data as AttributeData).Attribute.ModuleDependant;

            this.cbApplicationList.Text = string.Format("{0} {1}", Properties.Resources.Application_selection_screen, (this.Data as AttributeData).Attribute.ModuleDependant ? Properties.Resources.Non_report_dependant_only : string.Empty);
            this.cbOverview.Text = string.Format("{0} {1}", Properties.Resources.Report__Overview_Summary, (this.Data as AttributeData).Attribute.ModuleDependant ? Properties.Resources.Non_report_dependant_only : string.Empty);

            base.Activate();
        }

        public override ButtonConfiguration InitialButtonConfiguration
        {
            get { return ButtonConfiguration.BackFinishCancel; }
        }

        public override bool OnNext()
        {
            var attribute = (Data as AttributeData).Attribute;
            // Report-dependent attributes are kept off the application list and overview
            // regardless of the check boxes.
            attribute.ShowInApplist = !attribute.ModuleDependant && this.cbApplicationList.Checked;
            attribute.ShowInOverview = !attribute.ModuleDependant && this.cbOverview.Checked;
            attribute.ShowInIssuesActions = this.cbAssessment.Checked;
            attribute.ShowInRemediation = this.cbRemedation.Checked;

            return false;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AttributeCreateDisplay));
            this.cbApplicationList = new CheckBox();
            this.cbRemedation = new CheckBox();
            this.cbAssessment = new CheckBox();
            this.cbOverview = new CheckBox();
            this.label1 = new Label();
            this.SuspendLayout();

            resources.ApplyResources(this.cbApplicationList, "cbApplicationList");
            this.cbApplicationList.Checked = true;
            this.cbApplicationList.CheckState = CheckState.Checked;
            this.cbApplicationList.Name = "cbApplicationList";
            this.cbApplicationList.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.cbRemedation, "cbRemedation");
            this.cbRemedation.Checked = true;
            this.cbRemedation.CheckState = CheckState.Checked;
            this.cbRemedation.Name = "cbRemedation";
            this.cbRemedation.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.cbAssessment, "cbAssessment");
            this.cbAssessment.Name = "cbAssessment";
            this.cbAssessment.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.cbOverview, "cbOverview");
            this.cbOverview.Name = "cbOverview";
            this.cbOverview.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbOverview);
            this.Controls.Add(this.cbAssessment);
            this.Controls.Add(this.cbRemedation);
            this.Controls.Add(this.cbApplicationList);
            this.Name = "AttributeCreateDisplay";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
