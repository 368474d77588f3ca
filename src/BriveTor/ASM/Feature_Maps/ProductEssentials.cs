/*
 * Serves as a start page split into Import, Analyze and Report steps. Most buttons switch the main
 * window to another view through TopParent and then close the form hosting this control; the
 * Overview Summary button opens a report instead. Every link label opens a help page whose context
 * comes from that link's Tag. The Paint handler draws the three coloured banners and three
 * vertical tabs, reusing brushes made once in the constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using BriveTor.ASM.Administration;
using BriveTor.ASM.Import;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using System.IO;
using BriveTor.ASM.Properties;
using System.Diagnostics;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Integration;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Discovery;
using Application = System.Windows.Forms.Application;

namespace BriveTor.ASM.Feature_Maps
{
    /// <summary>
    /// Displays the BriveTor essentials.  These are the top levels needed by the user when starting.
    /// The displays are documented in the help file for the program.
    /// </summary>
    public partial class ProductEssentials : UserControl
    {
        /// <summary>
        /// Made once and kept for the control's lifetime so each repaint reuses them; bluebrush and
        /// greybrush use the same colours as the designer labels' ForeColor values.
        /// </summary>
        private Brush whitebrush, bluebrush, redbrush, greybrush, greenbrush;

        public ProductEssentials()
        {
            InitializeComponent();

            whitebrush = new SolidBrush(Color.White);
            bluebrush = new SolidBrush(Color.FromArgb(0, 102, 153));
            redbrush = new SolidBrush(Color.FromArgb(204, 51, 51));
            greybrush = new SolidBrush(Color.FromArgb(102, 102, 102));
            greenbrush = new SolidBrush(Color.FromArgb(153, 204, 51));

            // ResizeRedraw repaints the whole surface on every resize, and the other two flags
            // paint through an off-screen buffer so the fixed-position banners do not flicker.
            this.SetStyle(ControlStyles.ResizeRedraw |
                          ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// SwitchView runs before Close, so the main window already shows the new view when the
        /// hosting form goes away; the other SwitchView handlers keep this same order.
        /// </summary>
        private void bImportWin_Click(object sender, EventArgs e)
        {
            this.TopParent.SwitchView(typeof(ImportForm), false);
            FindForm().Close();
        }

        private void bImportWeb_Click(object sender, EventArgs e)
        {
            this.TopParent.SwitchView(typeof(ImportWebApplications), false);
            FindForm().Close();
        }

        private void bBeginDiscovering_Click(object sender, EventArgs e)
        {
            this.TopParent.SwitchView(typeof(LakesideApplicationDiscoveryControl), false);
            FindForm().Close();
        }

        private void bAnalyzeApplications_Click(object sender, EventArgs e)
        {
            this.TopParent.SwitchView(typeof(AnalysisForm), false);
            FindForm().Close();
        }

        /// <summary>
        /// Builds a module with the fixed identifier "overview_summary" and stores it and the
        /// identifier in session data before ShowAssessment, so both already point at this report
        /// when it opens.
        /// </summary>
        private void bOverviewSummary_Click(object sender, EventArgs e)
        {
            RuleModule module = new RuleModule();
            module.Identifier = "overview_summary";
            module.Name = "Overview Summary";
            module.ProductName = "Overview Summary";
            UserProfile.Instance.SessionData.CurrentReportIdentifier = module.Identifier;
            UserProfile.Instance.SessionData.CurrentModule = module;
            ReportContextMenu menu = new ReportContextMenu();
            menu.ShowAssessment(new CoreReportData(ReportType.OverviewSummary, module.Identifier), OpenOperation.OPEN);
            FindForm().Close();
        }

        private void bCalculateEffort_Click(object sender, EventArgs e)
        {
            this.TopParent.SwitchView(typeof(AppComplexity), false);
            FindForm().Close();
        }

        private void bExploreOrganisation_Click(object sender, EventArgs e)
        {
            this.TopParent.SwitchView(typeof(AdSccmReportForm), false);
            FindForm().Close();
        }

        private void bImportAD_Click(object sender, EventArgs e)
        {
            this.TopParent.SwitchView(typeof(ConnectedIntegrationImport), false);
            FindForm().Close();
        }

        /// <summary>
        /// The URL is the web-services base plus the link's Tag, e.g. Tag "ReportViewer#org" yields
        /// "...LanroNiaHelp.aspx?context=ReportViewer#org", where "#org" becomes a URL fragment; a
        /// link with a null Tag would throw here.
        /// </summary>
        void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = Path.Combine(WebServiceFactory.WebServicesBaseUrl, "LanroNiaHelp.aspx?context=" + ((LinkLabel)sender).Tag.ToString());

            ProcessStartInfo si = new ProcessStartInfo(url);
            Process.Start(si);
        }


        /// <summary>
        /// Returns the topparent control.
        /// </summary>
        private ASMParent TopParent
        {
            // Takes the first form in Application.OpenForms; if that form is not an ASMParent, the
            // "as" cast returns null and callers of SwitchView throw NullReferenceException.
            get
            {
                return Application.OpenForms[0] as ASMParent;
            }
        }


        /// <summary>
        /// Fonts are created on every paint; the title font is sized in pixels so its 36 px height
        /// fits the 50 px text rectangles.
        /// </summary>
        private void ProductEssentials_Paint(object sender, PaintEventArgs e)
        {
            Font titleFont = new System.Drawing.Font("Segoe UI", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            Font textFont = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // Corners at -1 push the top and left edges just outside the control so anti-aliasing
            // leaves no pale border there; the point at (335, 55) forms the banner's arrow tip.
            e.Graphics.FillPolygon(bluebrush, new PointF[]
                                {
                                    new Point(-1, -1),
                                    new Point(315, -1),
                                    new Point(335, 55),
                                    new Point(315, 110),
                                    new Point(-1, 110)
                                });

            // Titles start at y 8 and subtitles 50 px lower at y 58, each shifted 3 px further
            // right than its title.
            Rectangle r1 = new Rectangle(0 + 29, 0 + 8, 250, 50);
            Rectangle r2 = new Rectangle(0 + 32, 0 + 50 + 8, 250, 50);
            e.Graphics.DrawString("Import", titleFont, whitebrush, r1);
            e.Graphics.DrawString("Load applications and operating systems into the BriveTor database.", textFont, whitebrush, r2);

            // Drawn after blue so it covers any overlap; its left notch sits at (345, 55), 10 px
            // right of blue's tip at 335, leaving a thin gap between the arrow and the notch.
            e.Graphics.FillPolygon(redbrush, new PointF[]
                                {
                                    new Point(325, -1),
                                    new Point(645, -1),
                                    new Point(665, 55),
                                    new Point(645, 110),
                                    new Point(325, 110),
                                    new Point(345, 55),
                                    new Point(325, -1)
                                });

            
            Rectangle r = new Rectangle(0 + 359, 0 + 8, 250, 50);
            Rectangle r3 = new Rectangle(0 + 362, 0 + 50 + 8, 250, 50);
            e.Graphics.DrawString("Analyze", titleFont, whitebrush, r);
            e.Graphics.DrawString("Run algorithms against imported applications.", textFont, whitebrush, r3);

            // Same notch shape at x 675, 10 px beyond red's tip at 665; the right edge is straight
            // at 991.
            e.Graphics.FillPolygon(greenbrush, new PointF[]
                                {
                                    new Point(655, -1),
                                    new Point(991, -1),
                                    new Point(991, 110),
                                    new Point(655, 110),
                                    new Point(675, 55),
                                    new Point(655, -1)
                                });

            Rectangle r4 = new Rectangle(0 + 689, 0 + 8, 250, 50);
            Rectangle r5 = new Rectangle(0 + 692, 0 + 50 + 8, 250, 50);
            e.Graphics.DrawString("Report", titleFont, whitebrush, r4);
            e.Graphics.DrawString("View reports and gain insight into your application portfolio.", textFont, whitebrush, r5);

            // Only this font is inside a using block, so it is disposed when the tabs are done.
            Font vertical = new Font("Segoe UI", 21F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);

            using (vertical)
            {
                // Tabs are 40 by 160 px at x 660, spaced 171 px apart vertically (y 128, 299,
                // 470), which leaves 11 px between them.
                Rectangle ra1 = new Rectangle(0 + 660, 128, 40, 160);
                e.Graphics.FillRectangle(greenbrush, ra1);

                // The text rectangle is the tab moved 6 px right and down, and DirectionVertical
                // turns the localised resource string to run top to bottom.
                ra1 = new Rectangle(0 + 660 + 6, 128 + 6, 40, 160);
                e.Graphics.DrawString(Resources.pws_Overview, vertical, whitebrush, ra1, new StringFormat(StringFormatFlags.DirectionVertical));

                Rectangle ra2 = new Rectangle(0 + 660, 128 + 171, 40, 160);
                e.Graphics.FillRectangle(greenbrush, ra2);

                ra2 = new Rectangle(0 + 660 + 6, 128 + 171 + 6, 40, 160);
                e.Graphics.DrawString(Resources.pws_Effort, vertical, whitebrush, ra2, new StringFormat(StringFormatFlags.DirectionVertical));

                Rectangle ra3 = new Rectangle(0 + 660, 128 + 171 + 171, 40, 160);
                e.Graphics.FillRectangle(greenbrush, ra3);
                ra3 = new Rectangle(0 + 660 + 6, 128 + 171 + 171 + 6, 40, 160);
                e.Graphics.DrawString(Resources.pws_Organisation, vertical, whitebrush, ra3, new StringFormat(StringFormatFlags.DirectionVertical));
            }
        }
    }
}
