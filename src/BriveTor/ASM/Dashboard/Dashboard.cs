/*
 * Builds the dashboard view. The constructor restyles the designer-made labels and links. On load,
 * the form counts the applications from ApplicationFacade into the summary labels and shows the
 * evaluation panel only on a trial platform. Activated refreshes the dashboard controls in the
 * left and right panels, and the links switch the parent to other views.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Applications;
using BriveTor.ASM.Common.Controls;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Export;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Import;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Dashboard
{
	internal partial class Dashboard : BaseForm
	{
		public Dashboard()
	: base(HelpMapping.Dashboard)
		{
			this.InitializeComponent();

			linkApplications.LinkColor = linkImportDesktop.LinkColor = linkImportWeb.LinkColor = BriveTorColours.Link;
			linkApplications.Font = linkImportDesktop.Font = linkImportWeb.Font = BriveTorFonts.Text;
			lWebApps.ForeColor = lApps.ForeColor = lApplications.ForeColor = lTitle.ForeColor = BriveTorColours.TextDark;
			lEvalTitle.ForeColor = BriveTorColours.RAGRed;
		}

		public override void Activated()
		{
			base.Activated();

			// Only children that derive from BaseDashboardControl are refreshed; other controls in
			// either panel are skipped.
			foreach (var control in this.pLeft.Controls.OfType<BaseDashboardControl>())
				control.Refresh();

            foreach (var control in this.pRight.Controls.OfType<BaseDashboardControl>())
                control.Refresh();
		}

		public override void Deactivated()
		{
			base.Deactivated();

			// Only the queue overview is told about deactivation; the other dashboard controls get
			// nothing here.
			queueOverview1.Deactivated();
		}

        public override void SettingsSaved()
        {
            TopParent.SwitchView(typeof(Dashboard), true);
        }

		private void Dashboard_Load(object sender, EventArgs e)
		{
			GetApplicationSummary();
			pEval.Visible = TopParent.Platform.IsTrial;
		}


        private void GetApplicationSummary()
        {
            bool online = true;
            BriveTor.ASM.Common.WebServices.Application[] applications = ApplicationFacade.GetAllApplications("", ref online);

            // The total count is put in front of the resource text, so five applications give "5"
            // followed by that text.
            lTitle.Text = applications.Count() + Resources.Dashboard_GetApplicationSummary__Applications;

            // With no applications the link is hidden.
            linkApplications.Visible = applications.Any();

            lWebApps.Text = Resources.Dashboard_GetApplicationSummary_Web_applications__ + applications.Count(o => o.SourceCategory == BriveTor.ASM.Common.WebServices.SourceCategoryEnum.WebApplication);
            // Every category other than WebApplication counts as desktop, so the two counts always
            // add up to the total; with 5 applications and 2 web ones this shows 2 web and 3
            // desktop.
            lApps.Text = Resources.Dashboard_GetApplicationSummary_Desktop_applications__ + applications.Count(o => o.SourceCategory != BriveTor.ASM.Common.WebServices.SourceCategoryEnum.WebApplication);
        }
        
		private void panel1_Paint(object sender, PaintEventArgs e)
		{
		    // The left, top and bottom sides have width 0 and style None, so only the right edge
		    // gets a 1-pixel dotted line in TextLight.
		    ControlPaint.DrawBorder(e.Graphics, panel1.ClientRectangle, Color.Red, 0, ButtonBorderStyle.None, Color.Red, 0, ButtonBorderStyle.None, BriveTorColours.TextLight, 1, ButtonBorderStyle.Dotted, Color.Red, 0, ButtonBorderStyle.None);
		}

        private void linkImportDesktop_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TopParent.SwitchView(typeof(ImportForm), false);    
        }

        private void linkImportWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TopParent.SwitchView(typeof(ImportWebApplications), false);    
        }

        private void linkApplications_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            TopParent.SwitchView(typeof(ApplicationForm), false);
        }
	}
}
