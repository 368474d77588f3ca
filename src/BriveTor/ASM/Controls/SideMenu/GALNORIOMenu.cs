/*
 * Builds a two-level side menu of parent buttons, each holding a list of child buttons. Clicking a
 * parent shows its children in an inner scrolling panel, and clicking a child raises
 * SideMenuClicked with the child's form type, custom action string, tag and an open mode. On Load,
 * InitializeMenu rebuilds the parents, pulling report modules from ModuleFacade and solution
 * plugins from PluginDispatcher. ConfigurePermissions then hides what the user may not see and
 * selects the first visible parent. Expandable report buttons insert a block of report links at
 * their own child index and remove them on the next click. CurrentMenuItem and _currentindex carry
 * that selection state between calls.
 */
namespace BriveTor.ASM.Controls.SideMenu
{
    using BriveTor.ASM.Administration;
    using BriveTor.ASM.Analysis;
    using BriveTor.ASM.Applications;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.Common.Controls;
    using BriveTor.ASM.Common.Controls.SideMenu;
    using BriveTor.ASM.Common.Extensions;
    using BriveTor.ASM.Common.Reporting;
    using BriveTor.ASM.Common.WebServices;
    using BriveTor.ASM.Common.WebServices.Security;
    using BriveTor.ASM.Discovery;
    using BriveTor.ASM.Facades;
    using BriveTor.ASM.Import;
    using BriveTor.ASM.Import.OS;
    using BriveTor.ASM.Integration;
    using BriveTor.ASM.Plugins;
    using BriveTor.ASM.Properties;
    using BriveTor.ASM.Security;
    using BriveTor.ASM.Utilities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using Images = BriveTor.ASM.Images;
    using Size = System.Drawing.Size;

    /// <summary>
    /// Parent buttons are added straight to this control's Controls. The children of the selected
    /// parent go into pSubItems, which is docked inside pSubItemsHolder.
    /// </summary>
    public class GALNORIOMenu : UserControl
    {
        
        #region Private Variables

        /// <summary>
        /// The parent whose children are currently shown; its Text is drawn as the title in the
        /// paint handler. The constructor sets it to a placeholder ParentButton that is never in
        /// ParentButtons, so the first selection has something to unhighlight.
        /// </summary>
        private ParentButton CurrentMenuItem;

        private IContainer components;
        private ToolTip toolTip1;
        /// <summary>
        /// Paints the title band and border. Its top padding of 34 keeps pSubItems clear of the
        /// 30-pixel title strip.
        /// </summary>
        private Panel pSubItemsHolder;
        /// <summary>
        /// Holds the visible child buttons and scrolls when they overflow; it is emptied and
        /// refilled on every parent selection.
        /// </summary>
        private Panel pSubItems;

        #endregion

        #region Accessors

        /// <summary>
        /// Read once when the control is constructed; used as the label of the first parent button.
        /// </summary>
        private readonly string import_btn_name = Resources.strGALNORIOMenuBtnImportAnalyze;
        private readonly string discover_btn_name = Resources.strGALNORIOMenuBtnDiscoverApplications;

        /// <summary>
        /// CURRENTLY IN USE TO POINT TO FUNCTIONALITY > DO NOT DELETE
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public List<ParentButton> ParentButtons { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first because every later step relies on the panels it
        /// creates.
        /// </summary>
        public GALNORIOMenu()
        {
            this.InitializeComponent();

            this.CurrentMenuItem = new ParentButton(Resources.strGALNORIOMenuBtnBriveTorMenu);

            // User painting with optimized double buffering and redraw-on-resize lets the custom
            // title band repaint whole on each size change.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion

        #region Events

        /// <summary>
        /// Side menu click
        /// </summary>
        public event SideMenuClickedHandler SideMenuClicked;

        /// <summary>
        /// Side menu minimized
        /// </summary>
        public event SideMenuMinimizedHandler SideMenuMinimized;

        /// <summary>
        /// Solutions configuration clicked
        /// </summary>
        public event EventHandler SolutionsCreateClicked;

        #endregion

        #region Private Helpers

        /// <summary>
        /// Cached result of FindForm. Once a form of type ASMParent is found it is kept; while none
        /// is found the field stays null and the lookup is repeated on each access.
        /// </summary>
        private ASMParent _parent;
        /// <summary>
        /// Returns the head of the window. This returns null at design time.
        /// </summary>
        private ASMParent TopParent
        {
            get
            {
                // FindForm returns null until the control sits on a form, and the cast yields null
                // for any form that is not an ASMParent.
                return _parent ?? (_parent = this.FindForm() as ASMParent);
            }
        }

        /// <summary>
        /// Returns a list of child buttons for reports that this user has access to.
        /// </summary>
        private List<ChildButton> ReportChildButtons()
        {
            // Without a parent form no facade is called, so the menu can be built at design time
            // or before the control is placed on a form.
            if (this.ParentForm == null)
                return new List<ChildButton>();

            List<ChildButton> buttons = new List<ChildButton>();

            // Main Reports
            string moduleName = String.Empty;
            List<RuleModule> licensedModules = ModuleFacade.GetLicensedActiveModules(true);
            // The loop below adds a group header each time ProductName changes. Modules with the
            // same ProductName therefore share one header only if this ordering places them next
            // to each other.
            List<RuleModule> sortedLicensedModules = ModuleGroupControl.SortModulesByGroup(licensedModules);

            // Effort Calculator
            if (RoleFacade.CheckRolePermission(UIPrivileges.Actions_Administer, UIPrivileges.Actions_Read))
            {
                // The effort calculator entry is added only when RoleFacade.CheckRolePermission
                // passes for the two privileges given. It opens the AppComplexity form type rather
                // than raising a custom action.
                RuleModule effortCalcModule = new RuleModule
                {
                    Identifier = ReportHelper.ReportRepresentatives[ReportType.EffortCalculator].Identifier,
                    Name = "Effort Calculator",
                };
                new ButtonContext(ButtonContextType.EffortCalculator, effortCalcModule.Identifier);
                buttons.Add(new ChildButton(Resources.strGALNORIOMenuBtnEffortCalc, Images.reports_16x16_32, typeof(AppComplexity), true));
            }

            // Forward Path
            RuleModule forwardPathModule = new RuleModule
            {
                Identifier =
                    ReportHelper.ReportRepresentatives[ReportType.ForwardPath].Identifier,
                Name = "Forward Path",
            };
            // The Forward Path entry is built locally from the identifier registered for
            // ReportType.ForwardPath in ReportHelper.ReportRepresentatives rather than taken from
            // the licensed module list.
            forwardPathModule.ProductName = forwardPathModule.Name;
            ButtonContext forwardPathContext
                = new ButtonContext(ButtonContextType.Forwardpath, forwardPathModule.Identifier);
            // Its ButtonContext (Forwardpath plus module identifier) is what
            // NavigateToReportButton matches on. The Tag and the "ReportClick" action are what
            // SideMenuClicked receives, and AddPopup adds the right-click open choices.
            ChildButton forwardpath =
                new ChildButton(Resources.strGALNORIOMenuBtnForwardPath, Images.forwardpath, null, forwardPathContext, true) { Tag = new CoreReportData(ReportType.ForwardPath, forwardPathModule.Identifier), CustomAction = "ReportClick" };
            AddPopup(forwardpath);
            buttons.Add(forwardpath);

            // Overview Summary
            RuleModule overviewSummaryModule = new RuleModule
            {
                Identifier =
                    ReportHelper.ReportRepresentatives[ReportType.OverviewSummary].Identifier,
                Name = "Overview Summary"
            };
            overviewSummaryModule.ProductName = overviewSummaryModule.Name;
            ButtonContext overviewSummaryContext
                = new ButtonContext(ButtonContextType.ModuleSummary, overviewSummaryModule.Identifier);
            // Built the same way as Forward Path, but with a ModuleSummary context, so
            // NavigateToReportButton can also find it by identifier.
            ChildButton osbtn =
                new ChildButton(Resources.strGALNORIOMenuBtnOverView, Images.overviewsummary, null, overviewSummaryContext, true) { Tag = new CoreReportData(ReportType.OverviewSummary, overviewSummaryModule.Identifier), CustomAction = "ReportClick" };
            AddPopup(osbtn);
            buttons.Add(osbtn);

            // Per App Overviews
            foreach (RuleModule rm in sortedLicensedModules)
            {
                // moduleName starts empty, so the first module gets a header unless its
                // ProductName is empty. Example: products A, A, B give header A, module 1, module
                // 2, header B, module 3.
                if (!rm.ProductName.Equals(moduleName))
                {
                    moduleName = rm.ProductName;
                    buttons.Add(new ChildButton(rm.ProductName, null, null, true) { Group = true });
                }

                // Every licensed module gets an expandable button, whose expansion is handled by
                // cb_ExpandClicked.
                ChildButton cb = ReportButton(rm);
                buttons.Add(cb);
            }

            return buttons;
        }

        /// <summary>
        /// Creates the button to open up a Module
        /// </summary>
        private ChildButton ReportButton(RuleModule module)
        {
            // The Module context carries the identifier that NavigateToReportButton compares. The
            // Overview Tag is the single CoreReportData from which cb_ExpandClicked builds the
            // five report links. UseMnemonic is off so an ampersand in a module name shows
            // literally, and AutoEllipsis shortens long names.
            ButtonContext invalidModuleContext = new ButtonContext(ButtonContextType.Module, module.Identifier);
            ChildButton cb = new ChildButton(module.Name, Utilities.Imaging.GetImageFromBytes(module.Icon), null, invalidModuleContext, true)
            {
                CustomAction = "ReportClick",
                Tag = new CoreReportData(ReportType.Overview, module.Identifier),
                UseMnemonic = false,
                IsExpandable = true,
                AutoEllipsis = true,
            };
            // Expanding this button inserts or removes its report links through cb_ExpandClicked.
            cb.ExpandClicked += new ChildButton.ExpandClickedHandler(cb_ExpandClicked);
            return cb;
        }

        /// <summary>
        /// Refreshes the menu by removing all menu items and re-getting the data from the server.
        /// </summary>
        public void InitializeMenu()
        {
            // Remove old controls, if any..
            foreach (ParentButton cm in this.Controls.OfType<ParentButton>().ToList())
                this.Controls.Remove(cm);
            
            // The old parent buttons are removed from Controls first, so calling this again does
            // not stack duplicates. The list is replaced outright, so any reference to the
            // previous list no longer reflects the menu.
            ParentButtons = new List<ParentButton>();

            // Initialize GALNORIO Tasks
            var galnorioTaskButton =
                new ParentButton(this.import_btn_name)
                {
                    PermissionCredential = "mpImport",
                    ChildButtons = new List<ChildButton>()
                {
                    new ChildButton(this.discover_btn_name,null,typeof(LakesideApplicationDiscoveryControl),false),

                    // Import
                    new ChildButton(Resources.strGALNORIOMenuBtnImport, null, null, false) { Group = true },
                    new ChildButton(Resources.strGALNORIOMenuBtnApplications, null, typeof(ImportForm), false) { Indented = true },
                    new ChildButton(Resources.strGALNORIOMenuBtnWebApplications, null, typeof(ImportWebApplications), true) { Indented = true },
                    new ChildButton(Resources.strGALNORIOMenuBtnOS, null, typeof(ImportOSForm), false) { Indented = true },
                    new ChildButton(Resources.strGALNORIOMenuBtnManagedApps, null, typeof(PackageImportForm), false) { Indented = true, Enabled = true },

                    // Analyze
                    new ChildButton(Resources.strGALNORIOMenuBtnAnalyze, null, null, false) { Group = true },
                    new ChildButton(Resources.strGALNORIOMenuBtnAnalyze, null, typeof(AnalysisForm), true) { Indented = true },
                }
                };
            // The whole parent carries the credential "mpImport", which ConfigurePermissions
            // checks to hide it. The Group entries have no form type, and the Indented entries
            // that follow them each open a form type.
            ParentButtons.Add(galnorioTaskButton);

            // Initialize Reports/Applications
            var reportsAppButton =
                new ParentButton(Resources.strGALNORIOMenuBtnReportsApps)
                {
                    ChildButtons = this.ReportChildButtons(),
                };
            // Its children come from ReportChildButtons, so building this parent queries
            // ModuleFacade and RoleFacade each time.
            ParentButtons.Add(reportsAppButton);

            // These children have no form type; each one passes its CustomAction string to
            // SideMenuClicked. They get no AddPopup context menu.
            var reportsOrgButton =
                new ParentButton(Resources.strGALNORIOMenuBtnReportsYourOrg)
                {
                    ChildButtons = new List<ChildButton>()
                {
                    new ChildButton(Resources.strGALNORIOMenuBtnDevices,Images.devices,null,true) { CustomAction = "AdSccmReport.Computer.Report" },
                    new ChildButton(Resources.strGALNORIOMenuBtnUsers,Images.users,null,true) { CustomAction = "AdSccmReport.User.Report" },
                    new ChildButton(Resources.strGALNORIOMenuBtnConfigMgr,Images.groups,null,true) { CustomAction = "AdSccmReport.SccmCollection.Report" },
                    new ChildButton(Resources.strGALNORIOMenuBtnGroups,Images.groups,null,true) { CustomAction = "AdSccmReport.AdGroup.Report" },
                    new ChildButton(Resources.strGALNORIOMenuBtnOrgUnits,Images.groups,null,true) { CustomAction = "AdSccmReport.AdSom.Report" },
                }
                };
            ParentButtons.Add(reportsOrgButton);

            //Solutions
            var sols = new ParentButton(Resources.strSolutions)
            {
                ChildButtons = new List<ChildButton>()
            };

            // PluginsReportButton adds the Configuration entry before any plugin entries, so the
            // Solutions parent is added whenever that call returns normally.
            this.PluginsReportButton(sols);

            if (sols.ChildButtons.Any())
            {
                ParentButtons.Add(sols);
            }

            // Selections
            var selectButton =
                new ParentButton(Resources.strGALNORIOMenuBtnSelect)
                {
                    ChildButtons = new List<ChildButton>()
                {
                    new ChildButton(Resources.strGALNORIOMenuBtnAllApps,null,typeof(ApplicationForm),false) { PermissionCredential = "linkApplicationList"},
                    new ChildButton(Resources.strGALNORIOMenuBtnYourOrg, null, null, false) { Group = true },
                    new ChildButton(Resources.strGALNORIOMenuBtnDevices,null,null,false) { CustomAction = "AdSccmReport.Computer", Indented = true, Enabled=true },
                    new ChildButton(Resources.strGALNORIOMenuBtnUsers,null,null,false) { CustomAction = "AdSccmReport.User", Indented = true, Enabled=true },
                    new ChildButton(Resources.strGALNORIOMenuBtnConfigMgr,null,null,false) { CustomAction = "AdSccmReport.SccmCollection", Indented = true, Enabled=true },
                    new ChildButton(Resources.strGALNORIOMenuBtnGroups,null,null,false) { CustomAction = "AdSccmReport.AdGroup", Indented = true, Enabled=true },
                    new ChildButton(Resources.strGALNORIOMenuBtnOrgUnits,null,null,false) { CustomAction = "AdSccmReport.AdSom",Indented=true, Enabled=true },
                }
                };
            // Within this parent only the All Apps entry carries a PermissionCredential, so it is
            // the only child here that ConfigurePermissions can hide.
            ParentButtons.Add(selectButton);
            
            // Add heights to the parent buttons, and the events for when we select one
            foreach (ParentButton cm in ParentButtons)
            {
                // Each parent is wired to the selection handler and added to this control, not to
                // pSubItems. Nothing is selected until ConfigurePermissions runs or a parent is
                // clicked.
                cm.Click += this.MenuParentItem_Clicked;
                this.Controls.Add(cm);
            }
        }

        /// <summary>
        /// Fills a parent with a Configuration entry that forwards to SolutionsCreateClicked, then
        /// with a header and report buttons for each solution template from PluginDispatcher. Each
        /// template is tied to a PluginHolderForm&lt;T&gt; view obtained from TopParent.GetView, so
        /// TopParent must be non-null when this runs.
        /// </summary>
        private void PluginsReportButton(ParentButton button)
        {
            ChildButton config = new ChildButton("Configuration", Images.cog, null, true);
            // The Configuration entry has no form type or custom action; it only raises
            // SolutionsCreateClicked with the button and its args when someone has subscribed.
            config.Navigate += (sender, args) =>
            {
                if (this.SolutionsCreateClicked != null)
                {
                    this.SolutionsCreateClicked(sender, args);
                }
            };
            button.ChildButtons.Add(config);

            // Reports
            foreach (ISolutionTemplate solutionTemplate in PluginDispatcher.GetSolutions())
            {
                // get/create the template form and associate with the solution template
                var holderType = typeof(PluginHolderForm<>);
                // Closes PluginHolderForm<> over the template's runtime type, so each template
                // type maps to its own holder view type.
                var ofThisSolutionTemplate = holderType.MakeGenericType(solutionTemplate.GetType());
                var holder = (IPluginHolder)TopParent.GetView(ofThisSolutionTemplate, false);
                // The first time a holder is seen it is bound to this template instance, given
                // itself as PluginHolder and instantiated. Later calls reuse the stored template
                // to repopulate the menu, and the fresh instance from GetSolutions is not
                // instantiated.
                if (holder.SolutionTemplate == null)
                {
                    holder.SolutionTemplate = solutionTemplate;
                    holder.PluginHolder = (UserControl)holder;
                    solutionTemplate.Instantiate(holder);
                    solutionTemplate.PopulateMenu(button);
                }
                else
                {
                    holder.SolutionTemplate.PopulateMenu(button);
                }

                // ReportItems is read from the parent after PopulateMenu has been called with it.
                // When it is null or empty, the template adds neither a header nor report buttons.
                if (button.ReportItems != null && button.ReportItems.Any())
                {
                    // The header entry is named after the template and carries the holder type as
                    // its form type.
                    var te = button.AddMenuItem(solutionTemplate.Name, ofThisSolutionTemplate, null, true);
                    te.Cursor = Cursors.Hand;

                    foreach (ReportItem ri in button.ReportItems)
                    {
                        // Set row data
                        if (ri.ReportData.Count > 1)
                        {
                            // A report item with more than one CoreReportData becomes an
                            // expandable button whose Tag is the whole list. cb_ExpandClicked then
                            // inserts one link per entry.
                            ButtonContext multiReportButtonContext =
                                new ButtonContext(ButtonContextType.MultiplePluginReports, null);
                            ChildButton multiReportchildButton =
                                new ChildButton(ri.Name, solutionTemplate.GetIcon(), null, multiReportButtonContext, true);
                            multiReportchildButton.IsExpandable = true;
                            multiReportchildButton.UseMnemonic = false;
                            multiReportchildButton.Tag = ri.ReportData.Select(d => new CoreReportData(d)).ToList();
                            multiReportchildButton.ExpandClicked += new ChildButton.ExpandClickedHandler(cb_ExpandClicked);
                            button.ChildButtons.Add(multiReportchildButton);
                        }
                        else
                        {
                            // Single needs exactly one entry and throws InvalidOperationException
                            // when ReportData is empty.
                            CoreReportData reportData = ri.ReportData.Single();
                            ChildButton pluginButton =
                                new ChildButton(ri.Name, solutionTemplate.GetIcon(), null, true);
                            pluginButton.AutoEllipsis = true;
                            pluginButton.ImageAlign = ContentAlignment.TopLeft;
                            pluginButton.CustomAction = "ReportClick";
                            // The Tag is rebuilt as a SolutionTemplateReport that keeps the module
                            // identifier, title and page. Navigation and the right-click menu are
                            // wired directly here.
                            pluginButton.Tag = new CoreReportData(ReportType.SolutionTemplateReport, reportData.RuleModuleIdentifier, reportData.ReportTitle, reportData.ReportPage);
                            pluginButton.Navigate += new ChildButton.NavigateHandler(MenuSubItem_Navigate);
                            this.AddPopup(pluginButton);
                            button.ChildButtons.Add(pluginButton);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Configures permissions for this control
        /// </summary>
        public void ConfigurePermissions()
        {
            // Holds the first parent that stays visible; that parent becomes the selected one.
            ParentButton genericButton = null;
            // Without an ASMParent form, for example at design time, nothing is hidden and no
            // parent is selected.
            if (this.TopParent == null)
                return;

            // Permissions
            foreach (ParentButton parent in this.ParentButtons)
            {
                foreach (ChildButton child in parent.ChildButtons)
                {
                    // A child is hidden only when it has a credential and PermissionHelper denies
                    // it; children without a credential are always left visible.
                    if (!string.IsNullOrEmpty(child.PermissionCredential) &&
                        !PermissionHelper.Instance.CanShowControl(this.GetType(), typeof(ChildButton), child.PermissionCredential))
                    {
                        child.Hide();
                    }

                    // This is reassigned on every call, so a later call enables these children
                    // again once the license server becomes available.
                    if (child.DependantOnLicenseServer)
                    {
                        child.Enabled = this.TopParent.IsLicenseServerAvailable;
                    }
                }

                // Parents are checked with the same ChildButton type argument as children. A
                // hidden parent keeps its child list.
                if (!string.IsNullOrEmpty(parent.PermissionCredential) &&
                    !PermissionHelper.Instance.CanShowControl(this.GetType(), typeof(ChildButton), parent.PermissionCredential))
                {
                    parent.Hide();
                }

                // Else, lets keep a reference to larger buttons for a futher step
                else if (genericButton == null)
                {
                    genericButton = parent;
                }
            }

            // Selects the first visible parent through the same handler a click uses, which shows
            // its children and highlights it.
            this.MenuParentItem_Clicked(genericButton, new EventArgs());
            this.CurrentMenuItem = genericButton;
        }

        /// <summary>
        /// Matches the parent's Text exactly and case-sensitively; when nothing matches, nothing
        /// changes.
        /// </summary>
        public void NavigateToParentButton(string exactString)
        {
            var button = this.ParentButtons.FirstOrDefault(el => el.Text.Equals(exactString));
            if(button != null)
            {
                this.MenuParentItem_Clicked(button, null);
            }
        }

        /// <summary>
        /// Searches every parent's children for a button whose context type has the Module,
        /// ModuleSummary, EffortCalculator or Forwardpath flag set and whose ContextTag equals
        /// reportIdentifier. It then selects that button's parent and expands the button when it is
        /// expandable.
        /// </summary>
        public void NavigateToReportButton(string reportIdentifier)
        {
            foreach (ParentButton parent in this.ParentButtons)
            {
                foreach (ChildButton child in parent.ChildButtons)
                {
                    // Each test is true only when all bits of that flag are present in the context
                    // type.
                    bool result1 = (((int)child.ButtonUseContext.Type & (int)ButtonContextType.Module) == (int)ButtonContextType.Module); // Reports way
                    bool result2 = (((int)child.ButtonUseContext.Type & (int)ButtonContextType.ModuleSummary) == (int)ButtonContextType.ModuleSummary); // Summary
                    bool result3 = (((int)child.ButtonUseContext.Type & (int)ButtonContextType.EffortCalculator) == (int)ButtonContextType.EffortCalculator); // Effort calculator

                    bool b3 = result1 || result2 || result3;
                    bool bA = (((int)child.ButtonUseContext.Type & (int)ButtonContextType.Forwardpath) == (int)ButtonContextType.Forwardpath); // Forwardpath

                    bool b = b3 || bA;
                    if (b)
                    {
                        // The cast is to string, so == compares values, not references.
                        string module_id = (string)child.ButtonUseContext.ContextTag; 
                        if (module_id == reportIdentifier)
                        {
                            this.NavigateToParentButton(parent.Text);

                            // break leaves only the inner loop, so later parents are still
                            // searched, and a later match would select its own parent.
                            if (!child.IsExpandable) break;
                            
                            ChildButton cb2 = child as ChildButton;
                            // realClick is false so an index that is already expanded is
                            // re-expanded rather than toggled closed.
                            cb_ExpandClicked(cb2, false);

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Display the relevent sub items for the menu that has been clicked.
        /// </summary>
        private void MenuParentItem_Clicked(object sender, EventArgs e)
        {
            // sender must be a ParentButton, because of the cast that follows.
            if (this.CurrentMenuItem != null)
                this.CurrentMenuItem.Highlighted = false;

            // pSubItems is cleared below, which removes the old children without disposing them,
            // so the same button objects can be shown again later.
            this.CurrentMenuItem = (ParentButton)sender;

            this.CurrentMenuItem.Highlighted = true;

            // Remove the current links
            this.pSubItems.Controls.Clear();

            if (this.CurrentMenuItem.ChildButtons != null)
            {
                foreach (ChildButton cm in this.CurrentMenuItem.ChildButtons)
                {
                    // Removing before adding keeps exactly one Navigate subscription, even though
                    // this runs on every selection and plugin buttons were already subscribed when
                    // they were built.
                    cm.Navigate -= MenuSubItem_Navigate;
                    cm.Navigate += MenuSubItem_Navigate;
                    this.pSubItems.Controls.Add(cm);

                    // BringToFront moves each added button to child index 0, so the order of the
                    // child indices is the reverse of the list order. cb_ExpandClicked inserts
                    // links using these indices.
                    cm.BringToFront();
                }
            }

            // Repaint to update the colours
            this.pSubItems.Invalidate();
            // The holder repaint redraws the title band with the new parent's Text.
            this.pSubItemsHolder.Invalidate();
        }

        /// <summary>
        /// Rebuilds the Solutions parent's children by running PluginsReportButton again; templates
        /// whose holders already exist simply repopulate. pSubItems is then refilled from
        /// CurrentMenuItem's children, so the rebuilt list is shown only when Solutions is the
        /// selected parent.
        /// </summary>
        public void TriggerSolutionParentButton()
        {
            foreach (var button in this.ParentButtons)
            {
                if (button != null && button.Text == Resources.strSolutions)
                {
                    button.ChildButtons = new List<ChildButton>();
                    this.PluginsReportButton(button);

                    this.pSubItems.Controls.Clear();

                    if (button.ChildButtons != null)
                    {
                        foreach (ChildButton cm in this.CurrentMenuItem.ChildButtons)
                        {
                            cm.Navigate -= MenuSubItem_Navigate;
                            cm.Navigate += MenuSubItem_Navigate;
                            this.pSubItems.Controls.Add(cm);

                            cm.BringToFront();
                        }
                    }

                    // Repaint to update the colours
                    this.pSubItems.Invalidate();
                    this.pSubItemsHolder.Invalidate();
                }
            }
        }

        /// <summary>
        /// Looks the parent up by a different resource string from the label InitializeMenu gives
        /// it, so it finds the parent only when the two strings are equal. It refills pSubItems
        /// from CurrentMenuItem, like the Solutions version.
        /// </summary>
        public void TriggerReportParentButton()
        {
            foreach (var button in this.ParentButtons)
            {
                if (button != null && button.Text == Resources.GALNORIOMenu_TriggerReportParentButton_Reports__Applications)
                {
                    button.ChildButtons = ReportChildButtons();

                    this.pSubItems.Controls.Clear();

                    if (button.ChildButtons != null)
                    {
                        foreach (ChildButton cm in this.CurrentMenuItem.ChildButtons)
                        {
                            cm.Navigate -= MenuSubItem_Navigate;
                            cm.Navigate += MenuSubItem_Navigate;
                            this.pSubItems.Controls.Add(cm);

                            cm.BringToFront();
                        }
                    }

                    // Repaint to update the colours
                    this.pSubItems.Invalidate();
                    this.pSubItemsHolder.Invalidate();
                }
            }
        }

        /// <summary>
        /// Sub item has been clicked, show the associated from indicated.
        /// </summary>
        private void MenuSubItem_Navigate(object sender, EventArgs e)
        {
            // Only mouse activation proceeds; any other EventArgs is ignored.
            if (!(e is MouseEventArgs))
                return;

            ChildButton cb = (ChildButton)sender;

            // Only the left button opens; the right button is left to the ContextMenuStrip that
            // AddPopup attaches.
            if (((MouseEventArgs)e).Button == MouseButtons.Left)
            {
                this.SideMenuClicked(cb.ChildForm, cb.CustomAction, cb.Tag, OpenOperation.OPEN);
            }
        }

        /// <summary>
        /// Paint over the main canvas
        /// </summary>
        private void pSubItems_Paint(object sender, PaintEventArgs e)
        {
            // The parent button
            BriveTorGradient g = BriveTorGradients.Light;
            // Wired to pSubItemsHolder.Paint, so it draws in holder coordinates: a 30-pixel title
            // band as wide as the holder, shaded at a 90 degree angle.
            Rectangle titleRectangle = new Rectangle(0, 0,
                pSubItemsHolder.ClientRectangle.Width, 30);

            using (LinearGradientBrush b = new LinearGradientBrush(titleRectangle, g.From, g.To, 90, false))
            {
                e.Graphics.FillRectangle(b, titleRectangle);
            }

            ControlPaint.DrawBorder3D(e.Graphics, titleRectangle, Border3DStyle.Etched, Border3DSide.Bottom);
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            // The selected parent's Text is drawn at (10, 5) inside the band.
            e.Graphics.DrawString(this.CurrentMenuItem.Text,
                BriveTorFonts.Title,
                new SolidBrush(BriveTorColours.TextDark),
                10,
                5);

            // Uses this control's width, which includes its left padding of 3. With a width of
            // 333, x is 313 and the triangle has corners at (313,14), (318,9) and (318,19).
            int x = this.ClientRectangle.Width - 20;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.FillPolygon(
                new SolidBrush(Color.Black),
                new[] { new Point(x, 14), new Point(x + 5, 9), new Point(x + 5, 19) }
            );


            // Draws an etched frame around the holder's whole client area.
            ControlPaint.DrawBorder3D(e.Graphics, this.pSubItemsHolder.ClientRectangle, Border3DStyle.Etched);
        }

        /// <summary>
        /// ReportChildButton is the type cb_ExpandClicked removes, so every link made here is
        /// cleared on the next expansion. The identifier is null when the type is not registered in
        /// ReportRepresentatives. The Tag keeps the module identifier, title and page of crd with
        /// the given type.
        /// </summary>
        private ChildButton ReportLink(CoreReportData crd, ReportType type, String title)
        {
            ReportChildButton child = new ReportChildButton(title, ReportHelper.ReportRepresentatives.ContainsKey(type) ? ReportHelper.ReportRepresentatives[type].Identifier : null, true) { Tag = new CoreReportData(type, crd.RuleModuleIdentifier, crd.ReportTitle, crd.ReportPage), Indented = true, CustomAction="ReportClick"};
            child.Navigate += MenuSubItem_Navigate;

            this.AddPopup(child);

            return child;
        }

        /// <summary>
        /// Each of the three items stores the button in its Tag, and its handler reads the button's
        /// CustomAction and Tag at click time, so later changes to them are honoured. The form type
        /// passed to SideMenuClicked is null.
        /// </summary>
        private void AddPopup(ChildButton cb)
        {
            ToolStripMenuItem openInCurrent = new ToolStripMenuItem("Open in Current Tab") { Tag = cb };
            openInCurrent.Click += (sender, e) =>
                                       {
                                           ChildButton child = (ChildButton)((ToolStripMenuItem)sender).Tag;
                                           this.SideMenuClicked(null, child.CustomAction, child.Tag, OpenOperation.OPEN);
                                       };

            ToolStripMenuItem openInTab = new ToolStripMenuItem("Open in New Tab") { Tag = cb };
            openInTab.Click += (sender, e) =>
            {
                ChildButton child = (ChildButton)((ToolStripMenuItem)sender).Tag;

                this.SideMenuClicked(null, child.CustomAction, child.Tag, OpenOperation.OPEN_TAB);
            };

            ToolStripMenuItem openInWindow = new ToolStripMenuItem("Open in New Window") { Tag = cb };
            openInWindow.Click += (sender, e) =>
                                      {
                                          ChildButton child = (ChildButton)((ToolStripMenuItem)sender).Tag;
                                          this.SideMenuClicked(null, child.CustomAction, child.Tag, OpenOperation.OPEN_WINDOW);
                                      };

            cb.ContextMenuStrip = new ContextMenuStrip();
            cb.ContextMenuStrip.Items.AddRange(new ToolStripItem[] { openInCurrent, openInTab, openInWindow });
        }

        /// <summary>
        /// Each link goes to the same index, pushing earlier ones down. For a button at index 4,
        /// the five links end at indices 4 to 8 in reverse order (Action View first, Estate View
        /// last), followed by the button at index 9.
        /// </summary>
        private void AddReportLink(int index, CoreReportData crd, ReportType type, string title)
        {
            ChildButton link = ReportLink(crd, type, title);
            link.Show();
            this.pSubItems.Controls.Add(link);
            this.pSubItems.Controls.SetChildIndex(link, index);
        }

        /// <summary>
        /// Resize the side menu
        /// </summary>
        private void GALNORIOMenu_Resize(object sender, EventArgs e)
        {
            // Refresh repaints at once, because the title width and the triangle position depend
            // on the control's size.
            this.pSubItemsHolder.Refresh();
        }

        /// <summary>
        /// Child index of the button whose links are shown, or null when none are expanded.
        /// </summary>
        private int? _currentindex = null;

        /// <summary>
        /// Insert the reports..
        /// </summary>
        void cb_ExpandClicked(ChildButton sender, bool realClick)
        {
            // All current links are removed first, so at most one button's links are present at a
            // time.
            List<Control> rcbs = this.pSubItems.Controls.OfType<ReportChildButton>().Cast<Control>().ToList();
            foreach (Control c in rcbs) this.pSubItems.Controls.Remove(c);

            // Add the new ones..
            var pos = this.pSubItems.Controls.GetChildIndex(sender);

            // The comparison is by index, not by button. Example: links for the button at index 4
            // are removed, pos becomes 4 again, and a real click clears the state and leaves the
            // links collapsed.
            if (_currentindex.HasValue && realClick)
            {
                if (_currentindex.Value.Equals(pos)) { _currentindex = null; return; }
            }

            // Population for Modules or Plugins..
            CoreReportData data = (sender.Tag is CoreReportData)
              ? (CoreReportData)sender.Tag
              : ((List<CoreReportData>)sender.Tag).First();

            // data is the Tag itself or, for a list, its first entry. Anything other than a plugin
            // report gets the five fixed module views.
            if (data.Type != ReportType.SolutionTemplateReport)
            {
                AddReportLink(pos, data, ReportType.Overview, "Estate View");
                AddReportLink(pos, data, ReportType.ApplicationIssues, "Application Issues");
                AddReportLink(pos, data, ReportType.ApplicationActions, "Application Actions");
                AddReportLink(pos, data, ReportType.Issue, "Issue View");
                AddReportLink(pos, data, ReportType.Action, "Action View");
            }

            // A list Tag adds one SolutionTemplateReport link per entry, titled from that entry.
            var crdCollection = sender.Tag as List<CoreReportData>;
            if (crdCollection != null)
            {
                foreach (var crd in crdCollection)
                {
                    AddReportLink(pos, crd, ReportType.SolutionTemplateReport, crd.ReportTitle);
                }
            }

            // Recorded after the removal, so the index matches the button's position once no links
            // remain.
            _currentindex = pos;
        }

        /// <summary>
        /// Wired to the holder's Click, so a click anywhere on the holder that is not on a child
        /// raises SideMenuMinimized.
        /// </summary>
        private void chevron1_Click(object sender, EventArgs e)
        {
            this.SideMenuMinimized();
        }
        #endregion

        /// <summary>
        /// ConfigurePermissions walks ParentButtons and selects one, so it must come after
        /// InitializeMenu.
        /// </summary>
        private void GALNORIOMenu_Load(object sender, EventArgs e)
        {
            this.InitializeMenu();
            this.ConfigurePermissions();
        }

        #region Component Designer generated code

        /// <summary>
        /// components holds only the tooltip; the panels are child controls and are disposed by the
        /// base class.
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
        /// Lays out the holder to fill this control with padding of 6, 34, 7, 7 and pSubItems to
        /// fill the holder with auto-scroll. It also wires Load, Resize, the holder's Click and its
        /// Paint.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip1 = new ToolTip(this.components);
            this.pSubItemsHolder = new Panel();
            this.pSubItems = new Panel();
            this.pSubItemsHolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // pSubItemsHolder
            // 
            this.pSubItemsHolder.BackColor = SystemColors.ControlLightLight;
            this.pSubItemsHolder.Controls.Add(this.pSubItems);
            this.pSubItemsHolder.Dock = DockStyle.Fill;
            this.pSubItemsHolder.Location = new Point(3, 3);
            this.pSubItemsHolder.Name = "pSubItemsHolder";
            this.pSubItemsHolder.Padding = new Padding(6, 34, 7, 7);
            this.pSubItemsHolder.Size = new Size(330, 453);
            this.pSubItemsHolder.TabIndex = 1;
            this.pSubItemsHolder.Click += new EventHandler(this.chevron1_Click);
            this.pSubItemsHolder.Paint += new PaintEventHandler(this.pSubItems_Paint);
            // 
            // pSubItems
            // 
            this.pSubItems.AutoScroll = true;
            this.pSubItems.AutoSize = true;
            this.pSubItems.Dock = DockStyle.Fill;
            this.pSubItems.Location = new Point(6, 34);
            this.pSubItems.Name = "pSubItems";
            this.pSubItems.Padding = new Padding(6);
            this.pSubItems.Size = new Size(317, 412);
            this.pSubItems.TabIndex = 0;
            // 
            // GALNORIOMenu
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pSubItemsHolder);
            this.Name = "GALNORIOMenu";
            this.Padding = new Padding(3, 3, 0, 3);
            this.Size = new Size(333, 459);
            this.Load += new EventHandler(this.GALNORIOMenu_Load);
            this.Resize += new EventHandler(this.GALNORIOMenu_Resize);
            this.pSubItemsHolder.ResumeLayout(false);
            this.pSubItemsHolder.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// formtoload is the child's form type for left clicks and null for the context menu items;
        /// op selects the current tab, a new tab or a new window.
        /// </summary>
        public delegate void SideMenuClickedHandler(Type formtoload, string customactionm, object tag, OpenOperation op);

        /// <summary>
        /// Raised with no arguments when the holder is clicked.
        /// </summary>
        public delegate void SideMenuMinimizedHandler();
    }
}
