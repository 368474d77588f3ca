/*
 * Builds the application's main menu bar and routes each menu choice to a view switch, dialog or
 * selection command on the hosting ASMParent form. The constructor creates the top-level menus and
 * fills them through AddMenuItem, which also records the items that depend on the license server.
 * Once the strip is on its form, ApplyPermissions drops items the current user may not see and
 * enables or disables the recorded items from the form's license-server state. SetupModules
 * rebuilds the Modules submenu from the licensed active modules. Paint fills the background and
 * draws a grey gradient along the top edge.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Applications;
using BriveTor.ASM.Administration;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Dialogs;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Export;
using BriveTor.ASM.GUI.Fingerprints;
using BriveTor.ASM.Gui.Licensing;
using BriveTor.ASM.Integration;
using BriveTor.ASM.Modules;
using BriveTor.ASM.Plugins;
using BriveTor.ASM.ProcessingTasks;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Security;
using Application = System.Windows.Forms.Application;

namespace BriveTor.ASM.Controls
{
    public sealed class GALNORIOMenuStrip : MenuStrip
    {
        /// <summary>
        /// Resolved on every access by casting FindForm(). A null form yields null and a form of
        /// another type throws InvalidCastException, so handlers work only while the strip is
        /// hosted by an ASMParent.
        /// </summary>
        private ASMParent ASMParent { get { return (ASMParent)FindForm(); } }
        /// <summary>
        /// Holds every item created with the license-server flag set, so ApplyPermissions can
        /// toggle their Enabled state as a group. An item removed later by permission stays in this
        /// list.
        /// </summary>
        private readonly List<ToolStripMenuItem> _dependantOnLicenseServer = new List<ToolStripMenuItem>();
        /// <summary>
        /// Filled by the constructor with Select All, Deselect All, Invert Selection and the
        /// separator after them, so the separator goes with the group.
        /// </summary>
        public List<ToolStripItem> ISelectionItems = new List<ToolStripItem>();
        /// <summary>
        /// Same pattern for the mark commands: mark, unmark, invert marked and their trailing
        /// separator.
        /// </summary>
        public List<ToolStripItem> ICheckableItems = new List<ToolStripItem>();

        /// <summary>
        /// The top-level menus are kept as fields because ApplyPermissions removes items from them
        /// and SetupModules searches configure after construction.
        /// </summary>
        readonly ToolStripMenuItem configure;
        readonly ToolStripMenuItem manager;
        readonly ToolStripMenuItem file;
        readonly ToolStripMenuItem tools;
        readonly ToolStripMenuItem administration;
        readonly ToolStripMenuItem help;
        readonly ToolStripMenuItem edit;

        private System.ComponentModel.IContainer components;

        public GALNORIOMenuStrip()
        {
            // Runs first, so the padding and the Paint handler are set before any menu is built.
            InitializeComponent();

            file = new ToolStripMenuItem(Properties.Resources.strGALNORIOMenuStripMenuFile);

            tools = new ToolStripMenuItem(Properties.Resources.strGALNORIOMenuStripMenuTools);
            configure = new ToolStripMenuItem(Properties.Resources.strGALNORIOMenuStripMenuConfigure);
            manager = new ToolStripMenuItem(Properties.Resources.strGALNORIOMenuStripMenuManage);
            administration = new ToolStripMenuItem(Properties.Resources.strGALNORIOMenuStripMenuAdministration);
            help = new ToolStripMenuItem(Properties.Resources.strGALNORIOMenuStripMenuHelp);
            edit = new ToolStripMenuItem(Properties.Resources.strGALNORIOMenuStripMenuEdit);

            // Shortcut text passed to AddMenuItem is only shown beside the item through
            // ShortcutKeyDisplayString. No ShortcutKeys are assigned, so the menu does not bind
            // the key itself. The final false keeps the item enabled whatever the license-server
            // state.
            AddMenuItem(file, Properties.Resources.strGALNORIOMenuStripMenuExit, Properties.Resources.strGALNORIOMenuStripShortcutCtrlQ, (sender, e) => FindForm().Close(), false);

            // Passing true registers the item in _dependantOnLicenseServer, so ApplyPermissions
            // disables it when the server is unavailable.
            AddMenuItem(tools, Properties.Resources.strGALNORIOMenuStripMenuReportExport, null, ReportExportWizardClick, true);
            AddMenuItem(tools, Properties.Resources.strGALNORIOMenuStripMenuSearchBrowse, null, SearchAndBrowseClick, true);

            AddMenuItem(manager, Properties.Resources.strGALNORIOMenuStripMenuJournals, null, (sender, e) => ASMParent.SwitchView(typeof(JournalView), true), true);
            // The current view is captured before switching and compared by reference afterwards.
            // InitialiseLicenseView therefore runs only when SwitchView actually replaced the
            // view, and a click that leaves the same view in place does not reinitialise it.
            AddMenuItem(manager, Properties.Resources.strGALNORIOMenuStripMenuLicenses, null, (sender, e) =>
                                                                                              {
                                                                                                  var current = ASMParent.CurrentView;
                                                                                                  ASMParent.SwitchView(typeof(LicensingForm), false);
                                                                                                  if (!ReferenceEquals(current, ASMParent.CurrentView))
                                                                                                  {
                                                                                                      var ui = (LicensingForm)ASMParent.CurrentView;
                                                                                                      ui.InitialiseLicenseView();
                                                                                                  }

                                                                                              }, true);
            AddMenuItem(manager, Properties.Resources.strGALNORIOMenuStripMenuGroups, null, (sender, e) => ASMParent.SwitchView(typeof(GroupForm), true), true);
            AddMenuItem(manager, Properties.Resources.strGALNORIOMenuStripMenuSuites, null, (sender, e) => ASMParent.SwitchView(typeof(SuitesForm), true), true);
            AddMenuItem(manager, Properties.Resources.strGALNORIOMenuStripMenuFamilies, null, (sender, e) => ASMParent.SwitchView(typeof(FamiliesForm), true), true);
            // The label is a literal, not a resource, so the item's Name and key are exactly
            // "Attributes".
            AddMenuItem(manager, "Attributes", null, (sender, e) => ASMParent.SwitchView(typeof(AttributeForm), true), true);

            // Has no handler; adding a null handler does nothing. This item is the placeholder
            // that SetupModules finds by its text and refills with module entries.
            AddMenuItem(configure, Properties.Resources.strGALNORIOMenuStripMenuModules, null, null, true);
            AddMenuItem(configure, Properties.Resources.strGALNORIOMenuStripMenuForwardPath, null, (sender, e) => ASMParent.SwitchView(typeof(ForwardPathLogicEditor), false), true);

            // AddMenuItem returns the new item, so it serves as the parent for the three nested
            // entries below.
            var adConfiguration = AddMenuItem(configure, Properties.Resources.strGALNORIOMenuStripMenuADConfigMgr, null, null, true);
            AddMenuItem(adConfiguration, Properties.Resources.strGALNORIOMenuStripMenuLoadData, null, (sender, e) => ASMParent.SwitchView(typeof(ConnectedIntegrationImport), false), true);
            AddMenuItem(adConfiguration, Properties.Resources.strGALNORIOMenuStripMenuManageGroups, null, (sender, e) => ASMParent.SwitchView(typeof(AdSccmGroupsForm), false), true);
            AddMenuItem(adConfiguration, Properties.Resources.strGALNORIOMenuStripMenuLinkManagedApplications, null, (sender, e) => ASMParent.SwitchView(typeof(PackageLinkForm), false), true);
            AddMenuItem(configure, Properties.Resources.strGALNORIOMenuStripMenuExternalData, null, (sender, e) => ASMParent.SwitchView(typeof(ExternDataManagementForm), false), true);
            AddMenuItem(configure, Properties.Resources.strGALNORIOMenuStripMenuCustomReports, null, (sender, e) => ASMParent.SwitchView(typeof(OpenQueryModuleManagementForm), true), true);
            // Read once here. The Solutions submenu is added only when at least one solution is
            // returned, and it is not rebuilt afterwards.
            var solutions = PluginDispatcher.GetSolutions().ToList();
            if (solutions.Any())
            {
                var constructed = typeof (PluginHolderForm<>);
                var solutionsmenu = AddMenuItem(configure, "Solutions", null, null, true);
                foreach (var solution in solutions)
                {
                    // Each solution's runtime type closes PluginHolderForm<>; for example, a
                    // solution of type FooSolution gives PluginHolderForm<FooSolution>. X is
                    // declared inside the loop, so each handler captures its own type.
                    var X = constructed.MakeGenericType(solution.GetType());
                    AddMenuItem(solutionsmenu, solution.Name, null, (s, e) => ASMParent.SwitchView(X, false), true);
                }
            }

            // All Administration items except Action Administration pass false and stay enabled
            // regardless of the license server. Only ApplyPermissions governs whether they are
            // present.
            AddMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuSites, null, (sender, e) => ASMParent.SwitchView(typeof(ClientSiteListForm), false), false);
            AddMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuUsers, null, (sender, e) => ASMParent.SwitchView(typeof(UserManagementForm), false), false);
            AddMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuRoles, null, (sender, e) => ASMParent.SwitchView(typeof(RoleManagementForm), false), false);
            AddMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuActionAdministration, null, (sender, e) => ASMParent.SwitchView(typeof(ActionAdministrationForm), false), true);
            AddMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuFingerprints, null, (sender, e) => ASMParent.SwitchView(typeof(FingerprintForm), false), false);
            AddMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuTasks, null, (sender, e) => ASMParent.SwitchView(typeof(TasksForm), false), false);

            // Each returned item is also recorded in ISelectionItems.
            ISelectionItems.Add(AddMenuItem(edit, Properties.Resources.strGALNORIOMenuStripMenuSelectAll, Properties.Resources.strGALNORIOMenuStripShortcutCtrlA, (sender, e) => ASMParent.SelectAll(), false));
            ISelectionItems.Add(AddMenuItem(edit, Properties.Resources.strGALNORIOMenuStripMenuDeselectAll, Properties.Resources.strGALNORIOMenuStripShortcutCtrlD, (sender, e) => ASMParent.DeselectAll(), false));
            ISelectionItems.Add(AddMenuItem(edit, Properties.Resources.strGALNORIOMenuStripMenuInvertSelection, Properties.Resources.strGALNORIOMenuStripShortcutCtrlI, (sender, e) => ASMParent.InvertSelection(), false));
            // Separators are added straight to DropDownItems because AddMenuItem only creates menu
            // items.
            var separator = new ToolStripSeparator();
            ISelectionItems.Add(separator);
            edit.DropDownItems.Add(separator);
            ICheckableItems.Add(AddMenuItem(edit, Common.Properties.Resources.Mark_selected, Properties.Resources.strGALNORIOMenuStripShortcutCtrlM, (sender, e) => ASMParent.MarkSelection(), false));
            ICheckableItems.Add(AddMenuItem(edit, Common.Properties.Resources.Unmark_selected, Properties.Resources.strGALNORIOMenuStripShortcutCtrlU, (sender, e) => ASMParent.UnmarkSelection(), false));
            ICheckableItems.Add(AddMenuItem(edit, Common.Properties.Resources.Invert_marked, Common.Properties.Resources.Space, (sender, e) => ASMParent.InvertMarked(false), false));
            separator = new ToolStripSeparator();
            ICheckableItems.Add(separator);
            edit.DropDownItems.Add(separator);
            AddMenuItem(edit, Properties.Resources.strGALNORIOMenuStripMenuSettings, null, (sender, e) => ASMParent.ShowSettings(SettingsContext.Reporting), false);

            // Passes the current view's HelpMapping, or HelpMapping.None when no view is shown.
            AddMenuItem(help, Properties.Resources.strGALNORIOMenuStripMenuHelp, Properties.Resources.strGALNORIOMenuStripShortcutF1, (sender, e) => ASMParent.RequestHelp(ASMParent.CurrentView != null ? ASMParent.CurrentView.HelpMapping : HelpMapping.None), false);
            AddMenuItem(help, Properties.Resources.strGALNORIOMenuStripMenuReleaseNotes, null, ReleaseNotesClick, false);
            AddMenuItem(help, Properties.Resources.strGALNORIOMenuStripMenuAbout, null, (sender, e) => new About().ShowDialog(), false);

            // Display order differs from build order: Edit appears second, right after File.
            Items.AddRange(new ToolStripItem[] { file, edit, tools, manager, configure, administration, help });
        }

        /// <summary>
        /// Removal is by key, and AddMenuItem set each item's Name to its display text. A failed
        /// check therefore hides an item only when the resource text used here matches the text the
        /// item was created with, and only among that parent's direct children. Removing a key that
        /// no item has changes nothing.
        /// </summary>
        public void ApplyPermissions()
        {
            // The `as` cast gives null rather than throwing when the hosting form is not an
            // ASMParent.
            var parentForm = FindForm() as ASMParent;

            if (!PermissionHelper.Instance.CanShowControl(GetType(), typeof(ToolStripMenuItem), "linkJournal"))
                RemoveMenuItem(manager, Properties.Resources.strGALNORIOMenuStripMenuJournals);
            if (!PermissionHelper.Instance.CanShowControl(GetType(), typeof(ToolStripMenuItem), "fwpConfig"))
                RemoveMenuItem(configure, Properties.Resources.strGALNORIOMenuStripMenuForwardPath);
            if (!PermissionHelper.Instance.CanShowControl(GetType(), typeof(ToolStripMenuItem), "fwpTasks"))
                RemoveMenuItem(configure, Properties.Resources.strGALNORIOMenuStripMenuForwardPathTasks);
            if (!PermissionHelper.Instance.CanShowControl(GetType(), typeof(ToolStripMenuItem), "linkExternalData"))
                RemoveMenuItem(configure, Properties.Resources.strGALNORIOMenuStripMenuExternalData);
            if (!PermissionHelper.Instance.CanShowControl(GetType(), typeof(ToolStripMenuItem), "linkUsers"))
                RemoveMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuUsers);
            if (!PermissionHelper.Instance.CanShowControl(GetType(), typeof(ToolStripMenuItem), "linkRoles"))
                RemoveMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuRoles);
            if (!PermissionHelper.Instance.CanShowControl(GetType(), typeof(ToolStripMenuItem), "linkLicensing"))
                RemoveMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuApplyLicenses);
            if (!PermissionHelper.Instance.CanShowControl(GetType(), typeof(ToolStripMenuItem), "linkFingerprints"))
                RemoveMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuFingerprints);
            if (!PermissionHelper.Instance.CanShowControl(GetType(), typeof(ToolStripMenuItem), "lnkTasks"))
                RemoveMenuItem(administration, Properties.Resources.strGALNORIOMenuStripMenuTasks);

            // Each recorded item gets Enabled set from the form's IsLicenseServerAvailable. The
            // explanatory tooltip is written only when the server is unavailable.
            foreach (var toolItem in _dependantOnLicenseServer)
            {
                var available = parentForm.IsLicenseServerAvailable;
                toolItem.Enabled = available;
                if (!available)
                    toolItem.ToolTipText = Properties.Resources.strGALNORIOMenuStripDisableDueToLicense;
            }
        }

        /// <summary>
        /// Name is set to the display text because that is the key RemoveMenuItem removes by. The
        /// item is returned so callers can nest children under it or collect it in a group list.
        /// </summary>
        private ToolStripMenuItem AddMenuItem(ToolStripMenuItem parent, string name, string shortcut, EventHandler handler, bool dependsonlicenseserver)
        {
            var item = new ToolStripMenuItem(name) { ShortcutKeyDisplayString = shortcut, Name = name };
            item.Click += handler;
            parent.DropDownItems.Add(item);
            if (dependsonlicenseserver)
                _dependantOnLicenseServer.Add(item);
            return item;
        }

        /// <summary>
        /// Looks only at the given parent's direct dropdown items, not at nested submenus.
        /// </summary>
        private static void RemoveMenuItem(ToolStripMenuItem parent, string item)
        {
            parent.DropDownItems.RemoveByKey(item);
        }

        private void ReleaseNotesClick(object sender, EventArgs e)
        {

            // Release notes use the same help request as F1, with the fixed WhatsNew mapping.
            ASMParent.RequestHelp(HelpMapping.WhatsNew);


        }

        private void ReportExportWizardClick(object sender, EventArgs e)
        {
            // The OpenForms indexer matches on form Name and returns null when nothing matches. A
            // new wizard is shown only when no open form has that Name; otherwise the existing one
            // is brought to the front.
            var open = Application.OpenForms["ExportReportWizard"];
            if (open != null)
                open.BringToFront();
            else
                new BatchExportWizard(ASMParent).Show();
        }

        private void SearchAndBrowseClick(object sender, EventArgs e)
        {
            // CurrentView is cast right after the switch, so the switch must leave a ReportViewer
            // as the current view or the cast throws.
            ASMParent.SwitchView(typeof(ReportViewer), true);
            var ui = (ReportViewer)ASMParent.CurrentView;
            ui.GetSearchandBrowse();
            ui.HideShortcuts();
        }

        /// <summary>
        /// Groups modules by product name, ignoring case, in order of first appearance. For
        /// example, Alpha (product "Core"), Beta ("core") and Gamma ("Extra") give two groups:
        /// "Core" holding Alpha and Beta, and "Extra" holding Gamma. The Modules submenu is cleared
        /// before it is refilled, so repeated calls do not duplicate entries.
        /// </summary>
        public void SetupModules()
        {
            var mis = new List<ToolStripMenuItem>();

            RuleModule[] modules = ModuleFacade.GetLicensedActiveModules(true).ToArray();
            if (modules.Length > 0)
            {
                foreach (RuleModule module in modules)
                {
                    var p = new ToolStripMenuItem(module.ProductName);
                    // A group item is built on every pass, but it is added only when no existing
                    // group has the same text, ignoring case. Otherwise it is discarded.
                    if (mis.Count(el => StringComparer.InvariantCultureIgnoreCase.Compare(el.Text, module.ProductName) == 0) == 0)
                        mis.Add(p);
                    // The Tag carries the module so that item_Click can pick it up.
                    var s = new ToolStripMenuItem(module.Name) { Tag = module };
                    s.Click += item_Click;
                    // Find always succeeds here because a group with this product name was ensured
                    // just above.
                    mis.Find(el => StringComparer.InvariantCultureIgnoreCase.Compare(el.Text, module.ProductName) == 0).DropDownItems.Add(s);
                }
            }

            // The placeholder is found by exact, case-sensitive text. When it is absent, the
            // method returns before touching the menu and the grouped items built above go unused.
            var tsis = configure.DropDownItems
                                .Cast<ToolStripItem>()
                                .Where(tsi => tsi.Text.Equals(Properties.Resources.strGALNORIOMenuStripMenuModules))
                                .ToArray();
            if (tsis.Length <= 0) return;

            var module_management_menu = new ToolStripMenuItem(Properties.Resources.strGALNORIOMenuStripMenuManagement);
            module_management_menu.Click += (sender, e) => { ASMParent.SwitchView(typeof(ModulesManagementForm), false); };
            var mainmenu = (ToolStripMenuItem)tsis[0];
            // Clearing removes entries from any earlier call. The items added below are not
            // registered in _dependantOnLicenseServer.
            mainmenu.DropDownItems.Clear();
            // The Management entry and its separator are added even when no module is licensed.
            mainmenu.DropDownItems.Add(module_management_menu);
            mainmenu.DropDownItems.Add(new ToolStripSeparator());
            mainmenu.DropDownItems.AddRange(mis.ToArray());
            // An exact, case-sensitive comparison of the assigned role's name decides whether the
            // wizard entry is shown.
            if (UserProfile.Instance.UserInfo.AssignedRole.Name == "Administrators")
            {
                mainmenu.DropDownItems.Add(new ToolStripSeparator());
                var firstrunwizard = new ToolStripMenuItem(Properties.Resources.strGALNORIOMenuStripMenuWizard);
                firstrunwizard.Click += firstrunwizard_Click;
                mainmenu.DropDownItems.Add(firstrunwizard);
            }
        }

        void firstrunwizard_Click(object sender, EventArgs e)
        {
            ASMParent.ShowFirstRunDialog();
        }

        private void item_Click(object sender, EventArgs e)
        {
            // The module is stored in session data before the switch, so it is already set when
            // AlgorithmGroups is shown. The Tag cast requires the sender to be a module item from
            // SetupModules.
            UserProfile.Instance.SessionData.CurrentModule = (RuleModule)((ToolStripMenuItem)sender).Tag;
            ASMParent.SwitchView(typeof(AlgorithmGroups), false);
        }

        private void GALNORIOMenuStrip_Paint(object sender, PaintEventArgs e)
        {
            // Paints the whole client area flat grey before the top-edge lines are drawn over it.
            e.Graphics.FillRectangle(new SolidBrush(ColorTranslator.FromHtml("#f0f0f0")), this.ClientRectangle);

            // One pen is reused and only its Color changes per row; the using block disposes it.
            using (Pen galnorioLinePen = new Pen(new SolidBrush(ColorTranslator.FromHtml("#a3a3a3"))))
            {
                // Eleven one-pixel rows, from Top to Top + 10, each lighter than the row above,
                // form a shade that fades downward from the top edge.
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Right, this.ClientRectangle.Top);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#acacac");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 1, this.ClientRectangle.Right, this.ClientRectangle.Top + 1);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#b6b6b6");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 2, this.ClientRectangle.Right, this.ClientRectangle.Top + 2);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#bfbfbf");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 3, this.ClientRectangle.Right, this.ClientRectangle.Top + 3);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#c8c8c8");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 4, this.ClientRectangle.Right, this.ClientRectangle.Top + 4);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#d1d1d1");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 5, this.ClientRectangle.Right, this.ClientRectangle.Top + 5);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#dadada");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 6, this.ClientRectangle.Right, this.ClientRectangle.Top + 6);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#e2e2e2");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 7, this.ClientRectangle.Right, this.ClientRectangle.Top + 7);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#e6e6e6");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 8, this.ClientRectangle.Right, this.ClientRectangle.Top + 8);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#e8e8e8");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 9, this.ClientRectangle.Right, this.ClientRectangle.Top + 9);

                galnorioLinePen.Color = ColorTranslator.FromHtml("#ececec");
                e.Graphics.DrawLine(galnorioLinePen, this.ClientRectangle.Left, this.ClientRectangle.Top + 10, this.ClientRectangle.Right, this.ClientRectangle.Top + 10);
            }
        }

        /// <summary>
        /// Disposes the component container only on explicit disposal and when it exists; the base
        /// class is disposed in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets 7-pixel padding on every side and hooks up the Paint handler, with layout suspended
        /// while doing so.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GALNORIOMenuStrip
            // 
            this.Padding = new System.Windows.Forms.Padding(7, 7, 7, 7);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GALNORIOMenuStrip_Paint);
            this.ResumeLayout(false);

        }
    }
}
