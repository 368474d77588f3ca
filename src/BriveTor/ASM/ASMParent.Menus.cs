using System;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions.Controls;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Controls.SideMenu;
using BriveTor.ASM.Integration;
using BriveTor.ASM.Plugins;

namespace BriveTor.ASM
{
	/// <summary>
	/// The menus of the main window: the menu strip (File, Edit, Tools, Manage, Configure, Administration, Help)
	/// and the side menu (Import and Analyze, Reports, Solutions, Select), each item switching to its view.
	/// </summary>
	public partial class ASMParent
	{
		private GALNORIOMenuStrip menuStrip;
		private GALNORIOMenu sideMenu;

		partial void InitializeMenus()
		{
			menuStrip = new GALNORIOMenuStrip { Dock = DockStyle.Top, Name = "menuStrip" };
			// Setting MainMenuStrip makes this strip the form's main menu for shortcut keys and
			// menu merging.
			MainMenuStrip = menuStrip;
			Controls.Add(menuStrip);

			sideMenu = new GALNORIOMenu { Dock = DockStyle.Fill, Name = "sideMenu" };
			sideMenu.SideMenuClicked += sideMenu_SideMenuClicked;
			sideMenu.SolutionsCreateClicked += sideMenu_SolutionsCreateClicked;
			// The side menu fills the fixed left panel, and the views are switched in Panel2.
			splitMain.Panel1.Controls.Add(sideMenu);

			// Each menu is built before its permissions are applied, so the permissions act on the
			// items just made.
			sideMenu.InitializeMenu();
			sideMenu.ConfigurePermissions();
			menuStrip.SetupModules();
			menuStrip.ApplyPermissions();

			// Home
			SwitchView(typeof(Dashboard.Dashboard));
		}

		partial void ViewSwitched()
		{
			// Edit items act on the current view only, so each is enabled only while that view
			// implements the matching interface.
			foreach (ToolStripItem item in menuStrip.ISelectionItems)
				item.Enabled = CurrentView is ISelection;
			foreach (ToolStripItem item in menuStrip.ICheckableItems)
				item.Enabled = CurrentView is ICheckable;
		}

		/// <summary>
		/// Builds the side menu again (the modules or solutions changed)
		/// </summary>
		public void RefreshSideMenu()
		{
			sideMenu.InitializeMenu();
			sideMenu.ConfigurePermissions();
		}

		/// <summary>
		/// Runs the first run wizard (the modules and settings to start with)
		/// </summary>
		public void ShowFirstRunDialog()
		{
			using (var wizard = new Dialogs.First_Run_Wizard.FirstRunWizardEx(this))
				wizard.ShowDialog(this);
		}

		/// <summary>
		/// Solutions > Configuration: the solutions of every solution template, to make, edit or delete
		/// </summary>
		private void sideMenu_SolutionsCreateClicked(object sender, EventArgs e)
		{
			var templates = PluginDispatcher.GetSolutions().ToList();
			using (var solutions = new SolutionsForm(templates, templates.SelectMany(t => t.Solutions)) { StartPosition = FormStartPosition.CenterParent })
				solutions.ShowDialog(this);
		}

		private void sideMenu_SideMenuClicked(Type formtoload, string customaction, object tag, OpenOperation op)
		{
			// A form type takes precedence over any custom action or tag.
			if (formtoload != null)
			{
				SwitchView(formtoload);
				return;
			}
			if (customaction == "ReportClick" && tag is CoreReportData)
			{
				ReportViewer viewer = (ReportViewer)GetView(typeof(ReportViewer));
				viewer.GetReport((CoreReportData)tag, op);
				SwitchView(viewer);
			}
			else if (customaction != null && customaction.StartsWith("AdSccmReport."))
			{
				// AdSccmReport.<item type> selects, AdSccmReport.<item type>.Report reports
				string[] parts = customaction.Split('.');
				// Enum.Parse throws when the second part names no ReportType. Exactly two parts
				// selects, and more parts reports.
				AdSccmReportForm report = (AdSccmReportForm)GetView(typeof(AdSccmReportForm));
				SwitchView(report);
				report.ShowReport(this, (ReportType)Enum.Parse(typeof(ReportType), parts[1]), parts.Length == 2);
			}
		}
	}
}
