using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Settings;

namespace BriveTor.ASM
{
	/// <summary>
	/// The main window of the client: the menu strip and the side menu around the view area, where the
	/// views (BaseForm) are switched to. One view of each type is kept, so a view keeps its state.
	/// </summary>
	public partial class ASMParent : Form
	{
		private readonly ClientSite _site;
		private readonly string _automationXml;
		/// <summary>
		/// Holds one view per type. RefreshView removes entries, and GetView replaces disposed or
		/// reloaded ones.
		/// </summary>
		private readonly Dictionary<Type, BaseForm> _views = new Dictionary<Type, BaseForm>();

		/// <summary>
		/// Opens the main window on the site the user logged in to
		/// </summary>
		/// <param name="site">the site picked at login</param>
		/// <param name="automationXml">the automation file the client was started with, if any</param>
		public ASMParent(ClientSite site, string automationXml)
		{
			InitializeComponent();
			Icon = Images.brivetor;
			_site = site;
			_automationXml = automationXml;
			UsingAWS = site.WebServerType == ClientSite.WebServerTypeEnum.LanroNiaInternal;
			// Falls back to the typed user name when no user info was fetched.
			lblUser.Text = UserProfile.Instance.UserInfo != null ? UserProfile.Instance.UserInfo.LoginName : UserProfile.Instance.Username;
			lblSite.Text = site.Name + " (" + site.Url + ")";
			// A license server that does not answer does not stop the window. An empty licensing
			// is used, and IsLicenseServerAvailable records the failure.
			try
			{
				Platform = LicensingFacade.GetPlatformLicensing();
				IsLicenseServerAvailable = true;
			}
			catch (Exception ex)
			{
				Logger.Exception("ASMParent", ex);
				Platform = new PlatformLicensing();
				IsLicenseServerAvailable = false;
			}
			// InitializeMenus ends by showing the dashboard, so it runs after the labels and
			// licensing are set.
			InitializeMenus();
			// the splash shown while logging in closes once the window shows (views find the window as Application.OpenForms[0])
			Shown += (sender, e) => { if (Program.SplashForm != null) Program.StopSplashScreen(); };
			// started with an automation file: it imports, analyses and exports the reports it names
			if (!string.IsNullOrEmpty(_automationXml))
				Shown += (sender, e) => new LanroNiaAutomation.Automation().Automate(_automationXml, this, (ReportViewer)GetView(typeof(ReportViewer)));
		}

		/// <summary>
		/// Builds the menu strip and the side menu
		/// </summary>
		partial void InitializeMenus();

		/// <summary>
		/// Tells the menus that another view is shown
		/// </summary>
		partial void ViewSwitched();

		/// <summary>
		/// Opens the side menu's reports on the report of the module
		/// </summary>
		/// <param name="moduleIdentifier">identifier of the rule module whose report is shown</param>
		public void ShowReportActiveInSideMenu(string moduleIdentifier)
		{
			NavigateSideMenuToReport(moduleIdentifier);
		}

		/// <summary>
		/// Opens the side menu's reports on the report of the module
		/// </summary>
		partial void NavigateSideMenuToReport(string moduleIdentifier);

		/// <summary>
		/// Whether the site is served by LanroNia's own web server
		/// </summary>
		public bool UsingAWS { get; private set; }

		/// <summary>
		/// Whether the license server answered when the window opened
		/// </summary>
		public bool IsLicenseServerAvailable { get; private set; }

		/// <summary>
		/// The licence of the platform (trial, enterprise, platinum modules)
		/// </summary>
		public PlatformLicensing Platform { get; private set; }

		/// <summary>
		/// The view shown
		/// </summary>
		public BaseForm CurrentView { get; private set; }

		/// <summary>
		/// The view shown before the current one
		/// </summary>
		public BaseForm LastView { get; private set; }

		private Applications.PropertiesForm _applicationPropertiesForm;

		/// <summary>
		/// The dialog of the application properties (attributes, groups) the views open
		/// </summary>
		public Applications.PropertiesForm ApplicationPropertiesForm
		{
			get
			{
				// A disposed form cannot be shown again, so a new one replaces it.
				if (_applicationPropertiesForm == null || _applicationPropertiesForm.IsDisposed)
					_applicationPropertiesForm = new Applications.PropertiesForm();
				return _applicationPropertiesForm;
			}
		}

		/// <summary>
		/// Returns the view of the type, made the first time it is asked for
		/// </summary>
		/// <param name="viewType">a BaseForm type</param>
		/// <param name="reload">make a new view in place of the one kept</param>
		public BaseForm GetView(Type viewType, bool reload = false)
		{
			BaseForm view;
			// The replaced view is not disposed here. If it is the one shown, SwitchView disposes
			// it on leaving, because the map no longer holds it.
			if (reload || !_views.TryGetValue(viewType, out view) || view.IsDisposed)
			{
				// viewType must derive from BaseForm and have a public parameterless constructor,
				// or this throws.
				view = (BaseForm)Activator.CreateInstance(viewType);
				_views[viewType] = view;
			}
			return view;
		}

		/// <summary>
		/// Shows the view of the type
		/// </summary>
		public void SwitchView(Type viewType, bool reload = false)
		{
			SwitchView(GetView(viewType, reload), reload);
		}

		/// <summary>
		/// Shows the view
		/// </summary>
		/// <param name="view">the view</param>
		/// <param name="reload">activate the view again when it is already shown</param>
		public void SwitchView(BaseForm view, bool reload = false)
		{
			// Switching to the view already shown does nothing unless reload asks to activate it
			// again.
			if (ReferenceEquals(view, CurrentView) && !reload)
				return;
			Cursor = Cursors.WaitCursor;
			try
			{
				if (CurrentView != null && !ReferenceEquals(view, CurrentView))
				{
					CurrentView.Deactivated();
					splitMain.Panel2.Controls.Remove(CurrentView);
					// A view still kept in the map only leaves the panel and becomes LastView. One
					// replaced in the map is disposed.
					if (_views.ContainsValue(CurrentView))
						LastView = CurrentView;
					else
						CurrentView.Dispose();
				}
				CurrentView = view;
				// A reloaded same view is still in the panel, so it is not added twice.
				if (!splitMain.Panel2.Controls.Contains(view))
					splitMain.Panel2.Controls.Add(view);
				view.Activated();
				// ViewSwitched runs after CurrentView is set, because the menus read it to enable
				// their items.
				ViewSwitched();
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Has the view of the type read its data again: the view shown is made anew now, a kept one the
		/// next time it is shown
		/// </summary>
		/// <param name="viewType">a BaseForm type</param>
		/// <param name="show">show the view too</param>
		public void RefreshView(Type viewType, bool show)
		{
			BaseForm view;
			if (CurrentView != null && CurrentView.GetType() == viewType)
			{
				SwitchView(viewType, true);
				return;
			}
			if (_views.TryGetValue(viewType, out view))
			{
				// Removing the entry makes the next GetView build a fresh view.
				_views.Remove(viewType);
				view.Dispose();
			}
			if (show)
				SwitchView(viewType);
		}

		/// <summary>
		/// Shows the title and subtitle of the view
		/// </summary>
		public void OverrideTitles(string title, string subTitle)
		{
			lblTitle.Text = title;
			lblSubTitle.Text = subTitle;
		}

		/// <summary>
		/// Opens the help page of the server on the entry
		/// </summary>
		public void RequestHelp(UIHelper.HelpMapping entry)
		{
			Process.Start(new ProcessStartInfo(WebServiceFactory.WebServicesBaseUrl + "LanroNiaHelp.aspx?context=" + (int)entry));
		}

		/// <summary>
		/// Opens the settings dialog on the page of the context; when the user saves, the view shown is told
		/// </summary>
		/// <returns>whether the settings were saved</returns>
		public bool ShowSettings(SettingsContext context)
		{
			using (SettingsForm settings = new SettingsForm(context))
			{
				// The dialog is disposed before the view is told, so SettingsSaved runs after the
				// dialog is gone.
				if (settings.ShowDialog(this) != DialogResult.OK)
					return false;
			}
			if (CurrentView != null)
				CurrentView.SettingsSaved();
			return true;
		}

		/// <summary>
		/// Whether applications of the kind asked for are imported; if none are, says so
		/// </summary>
		public bool AreApplicationsImported(Func<Common.WebServices.Application, bool> filter)
		{
			bool upToDate = false;
			// Name is this form's name, set to ASMParent in InitializeComponent. upToDate is not
			// read afterwards.
			Common.WebServices.Application[] applications = ApplicationFacade.GetAllApplications(Name, ref upToDate);
			// A null result counts as no applications imported.
			if (applications != null && applications.Any(filter))
				return true;
			MessageBox.Show(this, "There are no applications imported", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return false;
		}

		#region Edit commands on the current view

		/// <summary>
		/// Each edit command does nothing when the current view lacks the interface, and the menus
		/// disable those items then.
		/// </summary>
		public void SelectAll()
		{
			ISelection selection = CurrentView as ISelection;
			if (selection != null)
				selection.SelectAll();
		}

		public void DeselectAll()
		{
			ISelection selection = CurrentView as ISelection;
			if (selection != null)
				selection.DeselectAll();
		}

		public void InvertSelection()
		{
			ISelection selection = CurrentView as ISelection;
			if (selection != null)
				selection.InvertSelection();
		}

		public void MarkSelection()
		{
			ICheckable checkable = CurrentView as ICheckable;
			if (checkable != null)
				checkable.MarkSelection();
		}

		public void UnmarkSelection()
		{
			ICheckable checkable = CurrentView as ICheckable;
			if (checkable != null)
				checkable.UnmarkSelection();
		}

		public void InvertMarked(bool fullSwitch)
		{
			ICheckable checkable = CurrentView as ICheckable;
			if (checkable != null)
				checkable.InvertMarked(fullSwitch);
		}

		#endregion

		private void ASMParent_FormClosing(object sender, FormClosingEventArgs e)
		{
			foreach (BaseForm view in _views.Values)
			{
				// Any kept view can stop the closing. The first one that refuses ends the check,
				// so later views are not asked.
				if (!view.IsDisposed && !view.CanClose())
				{
					e.Cancel = true;
					return;
				}
			}
		}

		private void ASMParent_FormClosed(object sender, FormClosedEventArgs e)
		{
			UserFacade.LogOff();
		}

		#region Windows Form Designer generated code

		private IContainer components = null;
		private Panel pHeader;
		private Label lblTitle;
		private Label lblSubTitle;
		private SplitContainer splitMain;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel lblUser;
		private ToolStripStatusLabel lblSite;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ASMParent));
			pHeader = new Panel();
			lblTitle = new Label();
			lblSubTitle = new Label();
			splitMain = new SplitContainer();
			statusStrip = new StatusStrip();
			lblUser = new ToolStripStatusLabel();
			lblSite = new ToolStripStatusLabel();
			pHeader.SuspendLayout();
			((ISupportInitialize)splitMain).BeginInit();
			splitMain.SuspendLayout();
			statusStrip.SuspendLayout();
			SuspendLayout();
			// 
			// pHeader
			// 
			pHeader.BackColor = Color.White;
			pHeader.Controls.Add(lblSubTitle);
			pHeader.Controls.Add(lblTitle);
			resources.ApplyResources(pHeader, "pHeader");
			pHeader.Name = "pHeader";
			// 
			// lblTitle
			// 
			lblTitle.Font = BriveTorFonts.Title;
			lblTitle.ForeColor = BriveTorColours.TextDark;
			resources.ApplyResources(lblTitle, "lblTitle");
			lblTitle.Name = "lblTitle";
			// 
			// lblSubTitle
			// 
			lblSubTitle.Font = BriveTorFonts.SubTitle;
			lblSubTitle.ForeColor = BriveTorColours.Text;
			resources.ApplyResources(lblSubTitle, "lblSubTitle");
			lblSubTitle.Name = "lblSubTitle";
			// 
			// splitMain
			// 
			resources.ApplyResources(splitMain, "splitMain");
			splitMain.FixedPanel = FixedPanel.Panel1;
			splitMain.Name = "splitMain";
			// 
			// statusStrip
			// 
			statusStrip.Items.AddRange(new ToolStripItem[] { lblUser, lblSite });
			resources.ApplyResources(statusStrip, "statusStrip");
			statusStrip.Name = "statusStrip";
			// 
			// lblUser
			// 
			lblUser.Name = "lblUser";
			resources.ApplyResources(lblUser, "lblUser");
			// 
			// lblSite
			// 
			lblSite.Name = "lblSite";
			resources.ApplyResources(lblSite, "lblSite");
			// 
			// ASMParent
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(splitMain);
			Controls.Add(pHeader);
			Controls.Add(statusStrip);
			Name = "ASMParent";
			FormClosing += ASMParent_FormClosing;
			FormClosed += ASMParent_FormClosed;
			pHeader.ResumeLayout(false);
			((ISupportInitialize)splitMain).EndInit();
			splitMain.ResumeLayout(false);
			statusStrip.ResumeLayout(false);
			statusStrip.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
