/*
 * Shows a borderless popup form of report links for one module. Opening a report either starts a
 * web-services URL built from the report request, or switches the single ASMParent window to its
 * ReportViewer and asks that viewer to load the report. ShowContext stores the report data in
 * _crd, and the link handlers take its module identifier to build a new report of their own type.
 * The form closes itself on deactivate, leave, mouse leave, the close icon, or after any link.
 * When it becomes visible, it grows from zero size in steps of five pixels.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Size = System.Drawing.Size;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM
{
	public class ReportContextMenu : Form
	{
		/// <summary>
		/// Holds the last report data shown or opened; the link handlers read its
		/// RuleModuleIdentifier, so it must be set before a link can be clicked.
		/// </summary>
		CoreReportData _crd;

		private IContainer components = null;
		private LinkLabel lnkByAction;
		private LinkLabel lnkByError;
		private LinkLabel lnkAssessment;
		private LinkLabel lnkQS;
		private PictureBox pctClose;
		private LinkLabel lnkByActionView;

		public ReportContextMenu()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Display the context menu for this card menu
		/// </summary>
		/// <param name="crd"></param>
		public void ShowContext(CoreReportData crd)
		{
			_crd = crd;

			// Application-detail data opens straight away in the main window and never shows the
			// menu.
			if (crd.Type == ReportType.ApplicationDetail)
			{
				SetReport(crd);
			}
			else
			{
				lnkAssessment.Enabled = true;
				lnkByAction.Enabled = true;
				lnkByError.Enabled = true;

				// Places the menu 4 pixels up and left of the computed point so the pointer lands
				// inside it.
				Point mp = this.PointToScreen(Cursor.Position);
				this.Top = mp.Y - 4;
				this.Left = mp.X - 4;
				this.Show();
			}
		}

		/// <summary>
		/// Opens directly with the caller's operation and does not show the menu.
		/// </summary>
		public void ShowAssessment(CoreReportData crd, OpenOperation op)
		{
			SetReport(crd, op);
		}


		/// <summary>
		/// This opens the QuickSurvey report for the module specified in the cardmenu
		/// </summary>
		private void lnkQS_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SetReport(new CoreReportData(ReportType.EstateView, _crd.RuleModuleIdentifier));
			Close();
		}

		/// <summary>
		/// Open this module/application assessment update the list and select the app/module
		/// </summary>
		private void lnkAssessment_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SetReport(_crd);
			Close();
		}

		/// <summary>
		/// This opens the application report by errors
		/// </summary>
		private void lnkByError_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SetReport(new CoreReportData(ReportType.PivotIssues, _crd.RuleModuleIdentifier));
			Close();
		}

		/// <summary>
		/// This opens the application report by actions
		/// </summary>
		private void lnkByAction_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SetReport(new CoreReportData(ReportType.AssessmentAction, _crd.RuleModuleIdentifier));
			Close();
		}

		private void ContextMenu_Leave(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// set the report
		/// </summary>
		/// <param name="crd"></param>
		private void SetReport(CoreReportData crd)
		{
			SetReport(crd, OpenOperation.OPEN);
		}

		/// <summary>
		/// set the report with a open operation
		/// </summary>
		/// <param name="crd"></param>
		/// <param name="op"></param>
		public void SetReport(CoreReportData crd , OpenOperation op )
		{
			try
			{
				_crd = crd;

				// OPEN_WINDOW appends the request string, which carries the user's session, to the
				// web-services base URL and hands it to Process.Start instead of using the in-app
				// viewer.
				if (op == OpenOperation.OPEN_WINDOW)
				{
					string cookieRedirect = ReportHelper.BuildReportRequest(crd, null, null, UserProfile.Instance.Session, "", crd.ReportPage, null);
					Process.Start(WebServiceFactory.WebServicesBaseUrl + cookieRedirect);
				}
				else
				{
					// Single throws unless exactly one ASMParent form is open; that exception is
					// caught below and shown to the user.
					ASMParent asm = System.Windows.Forms.Application.OpenForms.OfType<ASMParent>().Single();

					//Switch to the ReportViewer view if need be
					if (!(asm.CurrentView is ReportViewer))
						asm.SwitchView(typeof(ReportViewer), false);

					asm.ShowReportActiveInSideMenu(crd.RuleModuleIdentifier);

					RuleModule[] modules = ModuleFacade.GetAllModules();
					RuleModule module = modules.FirstOrDefault(o => o.Identifier.Equals(crd.RuleModuleIdentifier));

					// If no module matches the identifier, the session's current module is left
					// unchanged.
					if (module != null)
                        UserProfile.Instance.SessionData.CurrentModule = module;

					((ReportViewer)asm.CurrentView).GetReport(crd, op);
				}				
			}
			catch (Exception ex)
			{
				// Every failure in either path ends here as a message box owned by this form;
				// nothing is rethrown.
				new Common.Controls.ThemedMessageBox("Failed to retrieve the report", "Failed to retrieve the report due to error: ", ex.Message).ShowDialog(this);
			}
		}

		private void ReportContextMenu_MouseLeave(object sender, EventArgs e)
		{
			Close();
		}

		private void pctClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void ReportContextMenu_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible)
			{
				// The target size is saved before zeroing so the loop knows where to stop.
				int h = this.Height;
				int w = this.Width;
				this.Width = 0;
				this.Height = 0;
				this.Show();
				if (h > w)
				{
					// The longer side leads in steps of 5, and the shorter side follows until a
					// step would pass it. For h=205 and w=179, the height goes 1, 6, … 201 and the
					// width stops at 176, so the form ends at 176 by 201.
					for (int i = 1; i <= h; i += 5)
					{
						this.Height = i;
						if (i <= w)
							this.Width = i;
						this.Refresh();
					}
				}
				else
				{
					// Also taken when width equals height; here the width leads and the height
					// follows.
					for (int j = 1; j <= w; j += 5)
					{
						this.Width = j;
						if (j <= h)
							this.Height = j;
						this.Refresh();
					}
				}
			}

		}

		private void ReportContextMenu_Deactivate(object sender, EventArgs e)
		{
			Close();
		}


		private void lnkByActionView_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SetReport(new CoreReportData(ReportType.PivotActions, _crd.RuleModuleIdentifier));
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the links top to bottom (Estate View, Assessment: Applications, Pivot: Actions,
		/// Assessment: Actions, Pivot: Issues) and wires each to its handler. Manual start position
		/// lets ShowContext's Top and Left take effect.
		/// </summary>
		private void InitializeComponent()
		{
			this.lnkByActionView = new LinkLabel();
			this.lnkByAction = new LinkLabel();
			this.lnkByError = new LinkLabel();
			this.lnkAssessment = new LinkLabel();
			this.lnkQS = new LinkLabel();
			this.pctClose = new PictureBox();
			((ISupportInitialize)this.pctClose).BeginInit();
			this.SuspendLayout();

			this.lnkByActionView.AutoSize = true;
			this.lnkByActionView.Location = new Point(24, 98);
			this.lnkByActionView.Name = "lnkByActionView";
			this.lnkByActionView.Size = new Size(72, 13);
			this.lnkByActionView.TabIndex = 14;
			this.lnkByActionView.TabStop = true;
			this.lnkByActionView.Text = "Pivot: Actions";
			this.lnkByActionView.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkByActionView_LinkClicked);

			this.lnkByAction.AutoSize = true;
			this.lnkByAction.Location = new Point(24, 119);
			this.lnkByAction.Name = "lnkByAction";
			this.lnkByAction.Size = new Size(104, 13);
			this.lnkByAction.TabIndex = 4;
			this.lnkByAction.TabStop = true;
			this.lnkByAction.Text = "Assessment: Actions";
			this.lnkByAction.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkByAction_LinkClicked);

			this.lnkByError.AutoSize = true;
			this.lnkByError.Location = new Point(24, 140);
			this.lnkByError.Name = "lnkByError";
			this.lnkByError.Size = new Size(67, 13);
			this.lnkByError.TabIndex = 3;
			this.lnkByError.TabStop = true;
			this.lnkByError.Text = "Pivot: Issues";
			this.lnkByError.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkByError_LinkClicked);

			this.lnkAssessment.AutoSize = true;
			this.lnkAssessment.Location = new Point(24, 77);
			this.lnkAssessment.Name = "lnkAssessment";
			this.lnkAssessment.Size = new Size(126, 13);
			this.lnkAssessment.TabIndex = 2;
			this.lnkAssessment.TabStop = true;
			this.lnkAssessment.Text = "Assessment: Applications";
			this.lnkAssessment.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkAssessment_LinkClicked);

			this.lnkQS.AutoSize = true;
			this.lnkQS.Location = new Point(24, 56);
			this.lnkQS.Name = "lnkQS";
			this.lnkQS.Size = new Size(63, 13);
			this.lnkQS.TabIndex = 2;
			this.lnkQS.TabStop = true;
			this.lnkQS.Text = "Estate View";
			this.lnkQS.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkQS_LinkClicked);

			this.pctClose.BackColor = Color.Transparent;
			this.pctClose.BackgroundImageLayout = ImageLayout.None;
			this.pctClose.BorderStyle = BorderStyle.FixedSingle;
			this.pctClose.Cursor = Cursors.Hand;
			this.pctClose.Image = Images.delete;
			this.pctClose.Location = new Point(27, 12);
			this.pctClose.Name = "pctClose";
			this.pctClose.Size = new Size(22, 22);
			this.pctClose.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pctClose.TabIndex = 12;
			this.pctClose.TabStop = false;
			this.pctClose.Click += new EventHandler(this.pctClose_Click);

			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.LightGray;
			this.ClientSize = new Size(179, 205);
			this.ControlBox = false;
			this.Controls.Add(this.pctClose);
			this.Controls.Add(this.lnkByActionView);
			this.Controls.Add(this.lnkQS);
			this.Controls.Add(this.lnkByAction);
			this.Controls.Add(this.lnkAssessment);
			this.Controls.Add(this.lnkByError);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "ReportContextMenu";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Deactivate += new EventHandler(this.ReportContextMenu_Deactivate);
			this.VisibleChanged += new EventHandler(this.ReportContextMenu_VisibleChanged);
			this.Leave += new EventHandler(this.ContextMenu_Leave);
			this.MouseLeave += new EventHandler(this.ReportContextMenu_MouseLeave);
			((ISupportInitialize)this.pctClose).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
