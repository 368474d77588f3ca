/*
 * Lets the user link deployed packages to applications, then save those links through a web
 * service. RefreshData fills two in-memory data sources: a flat list of packages, and a list of
 * applications whose child rows are the packages linked to them. Each link is stored on both
 * sides, as a package row's AppIndex pointing at an application row and a child row's PackageIndex
 * pointing back. Associate and Disassociate keep both sides in step and record touched rows in a
 * FilterRefreshInfo, which PostAssociateUpdate then uses to refresh filters and move the active
 * row. ScoreCalculator rates a package/application pair, and FindMatchesTask runs it in the
 * background, sending each link back to the UI thread. SaveAssociations sends every checked
 * package with its application id and then reloads.
 */
#region --- Using Directives ---

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win;

using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.DataSets;

#endregion // --- Using Directives ---

namespace BriveTor.ASM.Integration
{
    /// <summary>
    /// The form works in one of two matching modes chosen in the combo box; the mode decides which
    /// grid drives activation, where the buttons sit and which score column is shown. Data is
    /// loaded on each Activated call, not in the constructor.
    /// </summary>
    class PackageLinkForm : BaseForm
    {
        #region --- Types ---

        /// <summary>
        /// Adds points for each enabled criterion. For example, an exact name match (10), a
        /// manufacturer that differs only in case (5) and a different version (0) sum to 15, which
        /// is below the threshold of 20 that the designer code sets on numThreshold. With all four
        /// criteria enabled the most a pair can reach is 40.
        /// </summary>
        class ScoreCalculator
        {
            /// <summary>
            /// Bit values let GetScoreCalculator OR together whichever match checkboxes are ticked;
            /// a value of 0 turns every criterion off.
            /// </summary>
            [Flags]
            public enum Flags
            {
                MatchName = 0x01,
                MatchManufacturer = 0x02,
                MatchVersion = 0x04,
                MatchPath = 0x08,
            }

            public ScoreCalculator(Flags flags)
            {
                _flags = flags;
            }

            /// <summary>
            /// Name, manufacturer and version each give 10 for an ordinal match and 5 for a match
            /// that only ignores case. Path gives 10 when the package path equals the directory of
            /// either source file of the application, ignoring case. Cells go through ToString, so
            /// a DBNull cell turns into an empty string, and two blank fields count as an exact
            /// match.
            /// </summary>
            public int Score(UltraDataRow pkg, UltraDataRow app)
            {
                int score = 0;
                if ((_flags & Flags.MatchName) != 0)
                {
                    // The exact test comes first so a case-insensitive match can only add the
                    // lower 5 when the exact one failed.
                    if (string.Equals(pkg["Package"].ToString(), app["Application"].ToString(),
                                      StringComparison.Ordinal))
                    {
                        score += 10;
                    }
                    else if (string.Equals(pkg["Package"].ToString(), app["Application"].ToString(),
                                           StringComparison.OrdinalIgnoreCase))
                    {
                        score += 5;
                    }
                }

                if ((_flags & Flags.MatchManufacturer) != 0)
                {
                    if (string.Equals(pkg["Manufacturer"].ToString(), app["Manufacturer"].ToString(),
                                      StringComparison.Ordinal))
                    {
                        score += 10;
                    }
                    else if (string.Equals(pkg["Manufacturer"].ToString(), app["Manufacturer"].ToString(),
                                           StringComparison.OrdinalIgnoreCase))
                    {
                        score += 5;
                    }
                }

                if ((_flags & Flags.MatchVersion) != 0)
                {
                    if (string.Equals(pkg["Version"].ToString(), app["Version"].ToString(), StringComparison.Ordinal))
                    {
                        score += 10;
                    }
                    else if (string.Equals(pkg["Version"].ToString(), app["Version"].ToString(),
                                           StringComparison.OrdinalIgnoreCase))
                    {
                        score += 5;
                    }
                }

                if ((_flags & Flags.MatchPath) != 0)
                {
                    // The original source file is tried first; the plain source file is only
                    // compared when that fails, and either one adds the same 10.
                    if (string.Equals(pkg["Path"].ToString(), PackageLinkForm.AppPath(app["Original Source File"].ToString()),
                                      StringComparison.OrdinalIgnoreCase))
                    {
                        score += 10;
                    }
                    else if (string.Equals(pkg["Path"].ToString(), PackageLinkForm.AppPath(app["Source File"].ToString()),
                                           StringComparison.OrdinalIgnoreCase))
                    {
                        score += 10;
                    }
                }

                return score;
            }

            /// <summary>
            /// Fixed for the calculator's life; callers build a new one from the checkboxes each
            /// time they score, so checkbox changes take effect at the next scoring.
            /// </summary>
            Flags _flags;
        }

        /// <summary>
        /// Gathers the data-row indexes of packages and applications changed during a batch, so
        /// each grid row has its filters refreshed once afterwards instead of once per change.
        /// </summary>
        class FilterRefreshInfo
        {
            public void AddPackage(UltraDataRow pkg)
            {
                // The dictionary is used as a set, so a row touched several times in one batch is
                // refreshed once.
                _pkgs[pkg.Index] = true;
            }

            public void AddApplication(UltraDataRow app)
            {
                _apps[app.Index] = true;
            }

            /// <summary>
            /// Rows are found by list index because the stored index is the data row's position,
            /// which stays the same however the grid sorts or groups its rows. This touches grid
            /// rows, so it must run on the UI thread.
            /// </summary>
            public void RefreshFilters(UltraGrid pkggrid, UltraGrid appgrid)
            {
                foreach (int index in _pkgs.Keys)
                {
                    pkggrid.Rows.GetRowWithListIndex(index).RefreshFilters();
                }

                foreach (int index in _apps.Keys)
                {
                    appgrid.Rows.GetRowWithListIndex(index).RefreshFilters();
                }
            }

            Dictionary<int, bool> _pkgs = new Dictionary<int, bool>();
            Dictionary<int, bool> _apps = new Dictionary<int, bool>();
        }

        /// <summary>
        /// Scores pairs off the UI thread and hands each association back to the UI thread, so only
        /// the UI thread changes the data sources.
        /// </summary>
        class FindMatchesTask : BackgroundWorker
        {
            /// <summary>
            /// Must be constructed on the UI thread, because the _ui field initializer captures the
            /// current SynchronizationContext when the object is created.
            /// </summary>
            public FindMatchesTask(UltraDataSource pkgs, UltraDataSource apps, ScoreCalculator score_calculator,
                                   int threshold, MatchingModes mode, FilterRefreshInfo refresh)
            {
                // Lets FindMatches call CancelAsync when the wait dialog is cancelled.
                WorkerSupportsCancellation = true;
                
                _pkgs = pkgs;
                _apps = apps;
                _score_calculator = score_calculator;
                _threshold = threshold;
                _mode = mode;
                _refresh = refresh;
            }

            /// <summary>
            /// For every row on the driving side that is still unlinked, every candidate on the
            /// other side is scored and the first highest one kept, since only a strictly greater
            /// score replaces it, so ties go to the earlier row. A best score of 0 links nothing. A
            /// link below the threshold is still made but left unchecked: with threshold 20, a best
            /// score of 15 links the pair with Selected false, so SaveAssociations will not send
            /// it.
            /// </summary>
            protected override void OnDoWork(DoWorkEventArgs e)
            {
                switch (_mode)
                {
                    case MatchingModes.MatchAppsToPkg:
                        foreach (UltraDataRow pkg in _pkgs.Rows)
                        {
                            // Packages that already have an application are left untouched.
                            if (pkg["AppIndex"] != DBNull.Value) continue;

                            int bestscore = -1;
                            UltraDataRow bestapp = null;
                            foreach (UltraDataRow app in _apps.Rows)
                            {
                                // Checked inside the inner loop so cancelling stops within one
                                // comparison; links already made before the cancel stay in place.
                                if (CancellationPending) return;
                                int score = _score_calculator.Score(pkg, app);
                                if (score > bestscore)
                                {
                                    bestscore = score;
                                    bestapp = app;
                                }
                            }

                            if (bestapp != null && bestscore > 0)
                            {
                                // Send blocks until Associate has run on the UI thread, so the
                                // next comparison sees the updated AppIndex values. The threshold
                                // comparison becomes the Selected flag of the new link.
                                _ui.Send(s => PackageLinkForm.Associate(pkg, bestapp, _apps, Int2Score(bestscore), bestscore >= _threshold, _refresh), null);
                            }
                        }
                        break;

                    case MatchingModes.MatchPkgToApps:
                        foreach (UltraDataRow app in _apps.Rows)
                        {
                            // Applications that already have child link rows are skipped.
                            if (app.GetChildRows(0).Count != 0) continue;

                            int bestscore = -1;
                            UltraDataRow bestpkg = null;
                            foreach (UltraDataRow pkg in _pkgs.Rows)
                            {
                                if (CancellationPending) return;
                                int score = _score_calculator.Score(pkg, app);
                                if (score > bestscore)
                                {
                                    bestscore = score;
                                    bestpkg = pkg;
                                }
                            }

                            if (bestpkg != null && bestscore > 0)
                            {
                                // One package can be the best match for several applications in
                                // turn; Associate first unlinks it from its earlier application,
                                // so the last application scanned that picks it keeps it.
                                _ui.Send(s => PackageLinkForm.Associate(bestpkg, app, _apps, Int2Score(bestscore), bestscore >= _threshold, _refresh), null);
                            }
                        }
                        break;
                }
            }

            UltraDataSource _pkgs, _apps;
            ScoreCalculator _score_calculator;
            int _threshold;
            MatchingModes _mode;
            FilterRefreshInfo _refresh;
            /// <summary>
            /// Captured at construction time; this is the context Send uses to reach the UI thread.
            /// </summary>
            System.Threading.SynchronizationContext _ui = System.Threading.SynchronizationContext.Current;
        }
       
        /// <summary>
        /// Values must follow the order of the combo box items, since MatchingMode casts
        /// SelectedIndex straight to this enum.
        /// </summary>
        enum MatchingModes
        {
            MatchAppsToPkg,
            MatchPkgToApps,
        }

        #endregion // --- Types ---


        #region --- Construct & Dispose ---

        /// <summary>
        /// Columns are added in code before the grids are bound, and the layout lookups by column
        /// key below only work after DataSource is set, so these steps must keep this order.
        /// </summary>
        public PackageLinkForm()
            : base(BriveTor.ASM.Common.UIHelper.HelpMapping.PackageLinkForm)
        {
            InitializeComponent();

            // InstallationId is what SaveAssociations sends to the server for each checked
            // package.
            uDataSourcePackages.Band.Columns.Add("InstallationId", typeof(long));
            uDataSourcePackages.Band.Columns.Add("Selected", typeof(bool));
            uDataSourcePackages.Band.Columns.Add("Package", typeof(string));
            uDataSourcePackages.Band.Columns.Add("Installation", typeof(string));
            uDataSourcePackages.Band.Columns.Add("Manufacturer", typeof(string));
            uDataSourcePackages.Band.Columns.Add("Version", typeof(string));
            uDataSourcePackages.Band.Columns.Add("Path", typeof(string));
            uDataSourcePackages.Band.Columns.Add("Command", typeof(string));
            uDataSourcePackages.Band.Columns.Add("Source", typeof(string));
            uDataSourcePackages.Band.Columns.Add("Instance", typeof(string));
            uDataSourcePackages.Band.Columns.Add("Users", typeof(int));
            uDataSourcePackages.Band.Columns.Add("Computers", typeof(int));
            // AppIndex holds the row index of the linked application in uDataSourceApps, or DBNull
            // when unlinked. Score keeps the score of the current link, while MatchScore holds the
            // live score against the active application.
            uDataSourcePackages.Band.Columns.Add("AppIndex", typeof(int));
            uDataSourcePackages.Band.Columns.Add("Application", typeof(string));
            uDataSourcePackages.Band.Columns.Add("Score", typeof(int));
            uDataSourcePackages.Band.Columns.Add("MatchScore", typeof(int));

            // Each item's text is also its Name, which item_CheckedChanged uses as the column key;
            // the bool sets the column's first visibility.
            AddMenuItem(gridPackages, menuPackageColumns, "Application", true);
            AddMenuItem(gridPackages, menuPackageColumns, "Command", false);
            AddMenuItem(gridPackages, menuPackageColumns, "Installation", true);
            AddMenuItem(gridPackages, menuPackageColumns, "Package", true);
            AddMenuItem(gridPackages, menuPackageColumns, "Path", false);
            AddMenuItem(gridPackages, menuPackageColumns, "Manufacturer", true);
            AddMenuItem(gridPackages, menuPackageColumns, "Score", true);
            AddMenuItem(gridPackages, menuPackageColumns, "Source", false);
            AddMenuItem(gridPackages, menuPackageColumns, "Instance", false);
            AddMenuItem(gridPackages, menuPackageColumns, "Computers", false);
            AddMenuItem(gridPackages, menuPackageColumns, "Users", false);
            AddMenuItem(gridPackages, menuPackageColumns, "Version", true);

            // From here on, the band and column layout exists, so columns can be looked up by key.
            gridPackages.DataSource = uDataSourcePackages;
            gridPackages.DisplayLayout.Bands[0].Columns["InstallationId"].Hidden = true;
            gridPackages.DisplayLayout.Bands[0].Columns["Selected"].Header.Caption = "";
            gridPackages.DisplayLayout.Bands[0].Columns["Selected"].MinWidth = 19; // Allows some padding in the column
            gridPackages.DisplayLayout.Bands[0].Columns["Selected"].MaxWidth = 25; // Allows some padding in the column
            gridPackages.DisplayLayout.Bands[0].Columns["Selected"].CellActivation = Activation.AllowEdit;
            gridPackages.DisplayLayout.Bands[0].Columns["Selected"].CellClickAction = CellClickAction.Edit;
            // Add the appropriate hint to the columns that will change.
            gridPackages.DisplayLayout.Bands[0].Columns["MatchScore"].Header.Caption = "Score";
            // AppIndex is bookkeeping only and stays hidden.
            gridPackages.DisplayLayout.Bands[0].Columns["AppIndex"].Hidden = true;
            // A fixed prefix filter on the Source column is applied when the form is built.
            gridPackages.DisplayLayout.Bands[0].ColumnFilters["Source"].FilterConditions.Add(FilterComparisionOperator.StartsWith, "SysTrack");

            chkUnlinkedPackages.Checked = true;
            // The designer already sets this checkbox to checked before its handler is attached,
            // so no CheckedChanged event fires; the filter has to be applied here directly. It
            // keeps only packages whose Application cell is blank, that is unlinked ones.
            SetBlanksFilter(gridPackages.DisplayLayout.Bands[0].ColumnFilters["Application"], chkUnlinkedPackages.Checked);

            // Application data grid
            // Set up root band:
            uDataSourceApps.Band.Columns.Add("StickyApplicationId", typeof(int));
            // The root band holds one row per application; StickyApplicationId is the id sent to
            // the server as the link target.
            uDataSourceApps.Band.Columns.Add("Application", typeof(string));
            uDataSourceApps.Band.Columns.Add("Manufacturer", typeof(string));
            uDataSourceApps.Band.Columns.Add("Version", typeof(string));
            uDataSourceApps.Band.Columns.Add("Source File", typeof(string));
            uDataSourceApps.Band.Columns.Add("Original Source File", typeof(string));
            uDataSourceApps.Band.Columns.Add("Packages", typeof(int));
            uDataSourceApps.Band.Columns.Add("MatchScore", typeof(int));
            // Set up child band:
            uDataSourceApps.Band.ChildBands.Add("PackageBand");
            uDataSourceApps.Band.ChildBands[0].Columns.Add("Selected", typeof(bool));
            uDataSourceApps.Band.ChildBands[0].Columns.Add("Package", typeof(string));
            uDataSourceApps.Band.ChildBands[0].Columns.Add("Installation", typeof(string));
            uDataSourceApps.Band.ChildBands[0].Columns.Add("Score", typeof(int));
            // Hidden columns for expedience of updating:
            uDataSourceApps.Band.ChildBands[0].Columns.Add("PackageIndex", typeof(int));

            AddMenuItem(gridApps, menuAppColumns, "Application", true);
            AddMenuItem(gridApps, menuAppColumns, "Manufacturer", true);
            AddMenuItem(gridApps, menuAppColumns, "Original Source File", false);
            AddMenuItem(gridApps, menuAppColumns, "Packages", true);
            AddMenuItem(gridApps, menuAppColumns, "Score", true);
            // The item keeps the text "Score", but it must be named MatchScore because the
            // application band has no Score column and the handler looks columns up by Name.
            menuAppColumns.DropDownItems["Score"].Name = "MatchScore";
            AddMenuItem(gridApps, menuAppColumns, "Source File", false);
            AddMenuItem(gridApps, menuAppColumns, "Version", true);

            gridApps.DataSource = uDataSourceApps;
            gridApps.DisplayLayout.Bands[0].Columns["StickyApplicationId"].Hidden = true;
            gridApps.DisplayLayout.Bands[1].Columns["Selected"].Header.Caption = "";
            gridApps.DisplayLayout.Bands[1].Columns["Selected"].MinWidth = 19; // Allows some padding in the column
            gridApps.DisplayLayout.Bands[1].Columns["Selected"].MaxWidth = 25; // Allows some padding in the column
            gridApps.DisplayLayout.Bands[1].Columns["Selected"].CellClickAction = CellClickAction.Edit;
            gridApps.DisplayLayout.Bands[1].Columns["Selected"].CellActivation = Activation.AllowEdit;
            // Add the appropriate hint to the columns that will change.
            gridApps.DisplayLayout.Bands[0].Columns["MatchScore"].Header.Caption = "Score";
            // PackageIndex is the package's row index in uDataSourcePackages, used to reach the
            // package from a link row.
            gridApps.DisplayLayout.Bands[1].Columns["PackageIndex"].Hidden = true;
            // Disable filtering on the child bands since they don't have visible cells
            gridApps.DisplayLayout.Bands[1].Override.AllowRowFiltering = DefaultableBoolean.False;
            // Hooked here rather than in the designer code; it keeps the package grid's Selected
            // flag in step with link rows.
            gridApps.CellChange += gridApps_CellChange;

            chkUnlinkedApplications.Checked = true;
            // As with packages, this is applied directly; a blank Packages cell marks an
            // application with no linked packages.
            SetBlanksFilter(gridApps.DisplayLayout.Bands[0].ColumnFilters["Packages"], chkUnlinkedApplications.Checked);

            // The collapsible sections start open; the label click handlers below switch between
            // open and closed.
            pnlMatching.AutoSize = true;
            pnlPackageDetails.AutoSize = true;
            pnlAppDetails.AutoSize = true;

            // Set up the default mode:
            cbMatchingMode.SelectedIndex = 0;
        }


        /// <summary>
        /// Tag carries the grid so a single CheckedChanged handler can serve both column menus.
        /// </summary>
        void AddMenuItem(UltraGrid grid, ToolStripMenuItem menu, string text, bool check)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            item.CheckOnClick = true;
            item.Checked = check;
            item.Name = text;
            item.Tag = grid;
            item.CheckedChanged += item_CheckedChanged;
            menu.DropDownItems.Add(item);
        }

        /// <summary>
        /// Only root-band columns are toggled. Because the column key is the item's Name, renaming
        /// an item, as SetupForm does, changes which column it controls.
        /// </summary>
        void item_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            UltraGrid grid = item.Tag as UltraGrid;
            grid.DisplayLayout.Bands[0].Columns[item.Name].Hidden = !item.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; the base class handles the rest.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion // --- Construct & Dispose ---


        #region --- Methods ---

        /// <summary>
        /// The image key doubles as the open or closed state. Closing sets the height to 0 and
        /// turns autosizing off; opening turns autosizing back on so the panel grows to fit its
        /// contents.
        /// </summary>
        private void lblMatching_Click(object sender, EventArgs e)
        {
            if (lblMatching.ImageKey == "plus")
            {
                lblMatching.ImageKey = "minus";
                pnlMatching.AutoSize = true;
            }
            else
            {
                lblMatching.ImageKey = "plus";
                pnlMatching.Height = 0;
                pnlMatching.AutoSize = false;
            }
        }

        /// <summary>
        /// Same open and close toggle, for the package details panel.
        /// </summary>
        private void lblPackageDetails_Click(object sender, EventArgs e)
        {
            if (lblPackageDetails.ImageKey == "plus")
            {
                lblPackageDetails.ImageKey = "minus";
                pnlPackageDetails.AutoSize = true;
            }
            else
            {
                lblPackageDetails.ImageKey = "plus";
                pnlPackageDetails.Height = 0;
                pnlPackageDetails.AutoSize = false;
            }
        }

        /// <summary>
        /// Same open and close toggle, for the application details panel.
        /// </summary>
        private void lblAppDetails_Click(object sender, EventArgs e)
        {
            if (lblAppDetails.ImageKey == "plus")
            {
                lblAppDetails.ImageKey = "minus";
                pnlAppDetails.AutoSize = true;
            }
            else
            {
                lblAppDetails.ImageKey = "plus";
                pnlAppDetails.Height = 0;
                pnlAppDetails.AutoSize = false;
            }
        }

        /// <summary>
        /// Keeps the package row's checkbox in step with the matching link row under its
        /// application, so both grids show the same Selected state.
        /// </summary>
        private void gridPackages_CellChange(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "Selected")
            {
                // The data row is taken before committing the edit; it is the same row object, so
                // it reflects the committed value afterwards.
                UltraDataRow pkg = PkgGrid2Data(e.Cell.Row);

                // CellChange fires while the cell is still being edited, so the edit is committed
                // and the row updated before the new value is used.
                gridPackages.PerformAction(UltraGridAction.ExitEditModeAndAcceptChanges);
                e.Cell.Row.Update();

                // An unlinked package has no link row to mirror.
                if (pkg == null || pkg["AppIndex"] == DBNull.Value) return;
                UltraDataRow app = uDataSourceApps.Rows[(int)pkg["AppIndex"]];
                foreach (UltraDataRow subapp in app.GetChildRows(0))
                {
                    // Only the link row that points back to this package is changed.
                    if ((int)subapp["PackageIndex"] != pkg.Index) continue;
                    subapp["Selected"] = (bool)e.Cell.Value;
                }
            }
        }

        /// <summary>
        /// Only child link rows have a Selected column, so this runs only for them. It copies their
        /// checkbox value to the package row they point to.
        /// </summary>
        private void gridApps_CellChange(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "Selected")
            {
                gridApps.PerformAction(UltraGridAction.ExitEditModeAndAcceptChanges);
                e.Cell.Row.Update();
                // A link row without a package index has nothing to mirror.
                if (e.Cell.Row.Cells["PackageIndex"].Value == DBNull.Value) return;
                UltraDataRow pkg = uDataSourcePackages.Rows[(int)e.Cell.Row.Cells["PackageIndex"].Value];
                pkg["Selected"] = (bool)e.Cell.Value;
            }
        }

        private MatchingModes MatchingMode()
        {
            // Index 0 is MatchAppsToPkg and index 1 is MatchPkgToApps.
            return (MatchingModes)cbMatchingMode.SelectedIndex;
        }

        /// <summary>
        /// Rearranges the form for the current mode. The driving list moves into the first split
        /// panel and receives the Associate and Disassociate buttons. The package menu's Score item
        /// is pointed at the column that matters in this mode: Score for the stored link, or
        /// MatchScore for the live score against the active application. Visibility and sort are
        /// then re-applied, and both activation handlers are run again so scores, details and
        /// buttons match the new mode.
        /// </summary>
        private void SetupForm()
        {
            splitter.SuspendLayout();

            SplitterPanel netpanel = null, connpanel = null;
            switch (MatchingMode())
            {
                case MatchingModes.MatchAppsToPkg:
                    connpanel = splitter.Panel1;
                    netpanel = splitter.Panel2;
                    // The item may still carry its first name, Score, so the rename only happens
                    // when needed.
                    if (menuPackageColumns.DropDownItems.ContainsKey("MatchScore"))
                    {
                        menuPackageColumns.DropDownItems["MatchScore"].Name = "Score";
                    }
                    // Link rows are hidden in this mode, so application rows can't be expanded to
                    // them.
                    gridApps.DisplayLayout.Bands[1].Hidden = true;
                    btnAssociate.Parent = pkgPanel;
                    btnDisassociate.Parent = pkgPanel;
                    break;

                case MatchingModes.MatchPkgToApps:
                    connpanel = splitter.Panel2;
                    netpanel = splitter.Panel1;
                    if (menuPackageColumns.DropDownItems.ContainsKey("Score"))
                    {
                        menuPackageColumns.DropDownItems["Score"].Name = "MatchScore";
                    }
                    gridApps.DisplayLayout.Bands[1].Hidden = false;
                    btnAssociate.Parent = appPanel;
                    btnDisassociate.Parent = appPanel;
                    break;
            }

            pkgPanel.Parent = connpanel;
            appPanel.Parent = netpanel;

            btnAssociate.BringToFront();
            btnDisassociate.BringToFront();

            gridPackages.DisplayLayout.Bands[0].SortedColumns.Clear();
            // Both score columns are hidden first; the loop then shows whichever one the Score
            // item now names, if that item is checked.
            gridPackages.DisplayLayout.Bands[0].Columns["Score"].Hidden = true;
            gridPackages.DisplayLayout.Bands[0].Columns["MatchScore"].Hidden = true;
            foreach (ToolStripMenuItem item in menuPackageColumns.DropDownItems)
            {
                gridPackages.DisplayLayout.Bands[0].Columns[item.Name].Hidden = !item.Checked;
            }
            if (MatchingMode() == MatchingModes.MatchAppsToPkg)
            {
                // Groups packages by Installation in ascending order; the group-by rows this
                // creates are why PostAssociateUpdate skips rows that are not data rows.
                gridPackages.DisplayLayout.Bands[0].SortedColumns.Add("Installation", false, true);
            }

            gridApps.DisplayLayout.Bands[0].SortedColumns.Clear();
            foreach (ToolStripMenuItem item in menuAppColumns.DropDownItems)
            {
                gridApps.DisplayLayout.Bands[0].Columns[item.Name].Hidden = !item.Checked;
            }

            // Null sender and arguments are passed because these handlers read only the grids'
            // active rows.
            gridApps_AfterRowActivate(null, null);
            gridPackages_AfterRowActivate(null, null);

            splitter.ResumeLayout();
        }

        /// <summary>
        /// Reads the checkboxes each call, so a change applies at the next scoring. With none
        /// ticked every score is 0, FindMatches links nothing and MatchScore cells stay blank.
        /// </summary>
        private ScoreCalculator GetScoreCalculator()
        {
            ScoreCalculator.Flags flags = 0;

            if (chkMatchName.Checked) flags |= ScoreCalculator.Flags.MatchName;
            if (chkMatchManufacturer.Checked) flags |= ScoreCalculator.Flags.MatchManufacturer;
            if (chkMatchPath.Checked) flags |= ScoreCalculator.Flags.MatchPath;
            if (chkMatchVersion.Checked) flags |= ScoreCalculator.Flags.MatchVersion;
            
            return new ScoreCalculator(flags);
        }

        /// <summary>
        /// Cuts the text at the first '&lt;' and returns the directory part. For example,
        /// "C:\Apps\Tool\setup.exe &lt;args&gt;" becomes "C:\Apps\Tool\setup.exe" and then
        /// "C:\Apps\Tool". Any exception, such as one from invalid path characters, gives an empty
        /// string.
        /// </summary>
        private static string AppPath(string apppath)
        {
            try
            {
                int pos = apppath.IndexOf('<');
                if (pos > -1)
                {
                    apppath = apppath.Substring(0, pos).Trim();
                }
                return System.IO.Path.GetDirectoryName(apppath);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Does nothing for an unlinked package. Otherwise it clears the package's link fields and
        /// removes the first link row under the application whose PackageIndex points to this
        /// package. Both rows are recorded in refresh so their filters are rechecked.
        /// </summary>
        private static void Disassociate(UltraDataRow pkg, UltraDataSource apps, FilterRefreshInfo refresh)
        {
            if (pkg["AppIndex"] == DBNull.Value) return;

            UltraDataRow app = apps.Rows[(int)pkg["AppIndex"]];
            pkg["Application"] = DBNull.Value;
            pkg["AppIndex"] = DBNull.Value;
            pkg["Score"] = DBNull.Value;
            // Checked so the next save includes this package with a null application id, which
            // sends the unlink to the server.
            pkg["Selected"] = true;
            refresh.AddPackage(pkg);

            UltraDataRowsCollection childs = app.GetChildRows(0);
            foreach (UltraDataRow subapp in childs)
            {
                if ((int)subapp["PackageIndex"] != pkg.Index) continue;

                childs.Remove(subapp);
                break;
            }
            // An empty application gets DBNull instead of 0, so the blank filter for unlinked
            // applications shows it again.
            if (childs.Count == 0)
            {
                app["Packages"] = DBNull.Value;
            }
            else
            {
                app["Packages"] = childs.Count;
            }
            refresh.AddApplication(app);
        }

        /// <summary>
        /// Links a package to an application on both sides. Linking to the application it already
        /// has does nothing, so the existing score and Selected flag are kept. A link to another
        /// application is removed first, so a package never has more than one application. It is
        /// called on the UI thread by the buttons and by FindMatchesTask through Send.
        /// </summary>
        private static void Associate(UltraDataRow pkg, UltraDataRow app, UltraDataSource apps, 
                                     object score, bool select, FilterRefreshInfo refresh)
        {
            if (pkg["AppIndex"] != DBNull.Value)
            {
                if ((int)pkg["AppIndex"] == app.Index)
                {
                    return;
                }
                else
                {
                    Disassociate(pkg, apps, refresh);
                }
            }

            // Row indexes stay meaningful because application rows are removed only by the full
            // reload in RefreshData, which also rebuilds every package row.
            pkg["AppIndex"] = app.Index;
            pkg["Application"] = app["Application"];
            pkg["Score"] = score;
            pkg["Selected"] = select;
            refresh.AddPackage(pkg);

            // The new link row copies the package's display values and points back through
            // PackageIndex.
            UltraDataRow row = app.GetChildRows(0).Add();
            row["Package"] = pkg["Package"];
            row["Installation"] = pkg["Installation"];
            row["Score"] = score;
            row["PackageIndex"] = pkg.Index;
            row["Selected"] = select;

            // The count is written after the row is added, so it includes the new link.
            app["Packages"] = app.GetChildRows(0).Count;
            refresh.AddApplication(app);
        }

        /// <summary>
        /// Builds the task from the current mode, threshold and criteria, then shows a modal wait
        /// dialog that is given the task. If the dialog comes back as Cancel, the task is asked to
        /// stop. The same refresh collector is filled by the task and then applied afterwards, so
        /// every touched row has its filters rechecked in one pass.
        /// </summary>
        private void FindMatches()
        {
            FilterRefreshInfo refresh = new FilterRefreshInfo();

            FindMatchesTask task = new FindMatchesTask(uDataSourcePackages, uDataSourceApps,
                                                       GetScoreCalculator(),
                                                       (int)numThreshold.Value,
                                                       MatchingMode(), refresh);
            task.RunWorkerCompleted += FindMatchesTask_RunWorkerCompleted;
            
            // The wait cursor covers the whole run; it is reset only after the filter refresh.
            Cursor = Cursors.WaitCursor;
            using (ServiceCallForm scf = new ServiceCallForm("Please wait while the matching rules are evaluated.", true))
            {
                if (scf.ShowDialog(ParentForm, task) == DialogResult.Cancel)
                {
                    task.CancelAsync();
                }
            }
            // Runs after the dialog closes, whether the task finished or was cancelled, so partial
            // results are shown as well.
            PostAssociateUpdate(refresh);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Only errors are reported; a completed or cancelled run needs nothing more here.
        /// </summary>
        void FindMatchesTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                Exception ex = WebServiceFactory.unwrap_and_log_exception(e.Error);
                using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while finding matches.", ex.Message))
                {
                    mb.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Fetches packages and applications, then rebuilds both data sources. Packages go in
        /// first, and a map is kept from each application id to the package rows that name it.
        /// Applications follow, each getting link rows for its mapped packages, with the back-links
        /// written into those package rows. Cancelling either fetch returns early and leaves the
        /// grids as they were.
        /// </summary>
        private void RefreshData()
        {
            btnRefresh.Enabled = false;

            try
            {
                DeployedPackage[] packages;
                using (BriveTor.ASM.Facades.ASMMoe asm = new BriveTor.ASM.Facades.ASMMoe())
                {
                    using (ServiceCallForm scf = new ServiceCallForm("Retrieving deployed packages", true))
                    {
                        // The call is started asynchronously; the dialog waits for its completion
                        // callback, and any result other than OK cancels the call.
                        IAsyncResult retval = asm.BeginGetDeployedPackages(UserProfile.Instance.Session, null,
                                                                           scf.ServiceFinished, null);
                        if (scf.ShowDialog(ParentForm, retval) != DialogResult.OK)
                        {
                            asm.CancelAsync(null);
                            btnRefresh.Enabled = true;
                            return;
                        }
                        packages = asm.EndGetDeployedPackages(retval);
                    }
                }

                bool applicationLimitWarning;
                // The facade shows its own progress; a null result ends the refresh with the grids
                // unchanged.
                BriveTor.ASM.Common.WebServices.Application[] apps = ApplicationFacade.GetAllApplicationsWithGui(ParentForm, true, "Retrieving applications",
                    out applicationLimitWarning);
                if (apps == null) { btnRefresh.Enabled = true; return; }

                // Needed because application rows don't exist yet while packages are read. For
                // example, package rows 3 and 7 with application id 42 give linkmap[42] = {3, 7};
                // application 42 later gets Packages = 2 and two link rows.
                Dictionary<int, List<int>> linkmap = new Dictionary<int,List<int>>();

                // Fill the package data grid first
                gridPackages.SuspendLayout();
                // Clearing the packages before the applications keeps row indexes matching the new
                // map.
                uDataSourcePackages.Rows.Clear();
                foreach (DeployedPackage package in packages)
                {
                    UltraDataRow row = uDataSourcePackages.Rows.Add();

                    row["InstallationId"] = package.InstallationId;
                    row["Selected"] = false;
                    row["Package"] = package.Package;
                    row["Installation"] = package.Installation;
                    row["Manufacturer"] = package.Manufacturer;
                    row["Version"] = package.Version;
                    row["Command"] = package.Command;
                    row["Path"] = package.Path;

                    // With an instance and a non-empty source type, the Source cell becomes
                    // "source: instance version"; otherwise it holds the plain source.
                    if (package.Instance != null && package.SourceType != null && package.SourceType.Length > 0)
                    {
                        row["Source"] = string.Format("{0}: {1}", package.Source, package.InstanceVersion);
                    }
                    else
                    {
                        row["Source"] = package.Source;
                    }

                    // The instance text gets the source type added whenever one is present.
                    if (!string.IsNullOrEmpty(package.SourceType))
                    {
                        row["Instance"] = string.Format("{0}: {1}", package.Instance, package.SourceType);
                    }
                    else
                    {
                        row["Instance"] = package.Instance;
                    }
                    if (package.StickyApplicationId.HasValue)
                    {
                        int apid = package.StickyApplicationId.Value;
                        if (!linkmap.ContainsKey(apid))
                        {
                            linkmap[apid] = new List<int>();
                        }
                        // The row index is the key later stored in PackageIndex and used to find
                        // this row.
                        linkmap[apid].Add(row.Index);
                    }

                    row["Users"] = package.TargetedUsers;
                    row["Computers"] = package.TargetedComputers;
                }
                gridPackages.ResumeLayout();

                // Fill the application data grid
                gridApps.SuspendLayout();
                uDataSourceApps.Rows.Clear();
                foreach (BriveTor.ASM.Common.WebServices.Application sticky in apps)
                {
							// Snapshot applications get no row, so packages mapped to them stay
							// unlinked here with AppIndex DBNull.
							if (sticky.SourceCategory != SourceCategoryEnum.Snapshot)
							{
									UltraDataRow row = uDataSourceApps.Rows.Add();

									// Fills in the application data
									row["StickyApplicationId"] = sticky.Id;
									row["Application"] = sticky.Name;
									row["Manufacturer"] = sticky.Manufacturer;
									row["Version"] = sticky.VersionString;
									row["Source File"] = sticky.SourceFile;
									row["Original Source File"] = sticky.OriginalSourceFile;

									// Now fill in the package rows and any linkages
									if (linkmap.ContainsKey(sticky.Id))
									{
											row["Packages"] = linkmap[sticky.Id].Count;
											foreach (int pkgidx in linkmap[sticky.Id])
											{
													UltraDataRow pkg = uDataSourcePackages.Rows[pkgidx];
													
													UltraDataRow subrow = row.GetChildRows(0).Add();
													// The link score uses the checkboxes as they are at
													// load time; a score of 0 is stored as DBNull.
													object score = Int2Score(GetScoreCalculator().Score(pkg, row));
													// Loaded links already exist on the server, so they
													// start unchecked and are not sent again unless
													// changed.
													subrow["Selected"] = false;
													subrow["Package"] = pkg["Package"];
													subrow["Installation"] = pkg["Installation"];
													subrow["PackageIndex"] = pkg.Index;
													subrow["Score"] = score;

													pkg["AppIndex"] = row.Index;
													pkg["Application"] = sticky.Name;
													pkg["Score"] = score;
											}
									}
									else
									{
											// Applications without links are expanded in the grid;
											// the row may not be found, hence the null check.
											UltraGridRow gridrow = gridApps.Rows.GetRowWithListIndex(row.Index);
											if (gridrow != null)
											{
													gridrow.Expanded = true;
											}
									}
							}
                }
                gridApps.ResumeLayout();
            }
            catch (ServiceCallForm.CancelledException)
            {
                // Do nothing. Nothing changed anyway.
            }
            catch (Exception ex)
            {
                // The exception is unwrapped and logged before its message is shown.
                ex = WebServiceFactory.unwrap_and_log_exception(ex);
                using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while retrieving package and application data", ex.Message))
                {
                    mb.ShowDialog(this);
                }
            }

            // Reached after success or a reported error; the early cancel paths re-enable the
            // button themselves.
            btnRefresh.Enabled = true;
            gridPackages.ResumeLayout();
        }

        private void ShowAppDetails(UltraDataRow app)
        {
            // Passing null clears every label; "as string" also turns DBNull cells into null text.
            lblAppApplication.Text = (app == null) ? null : app["Application"] as string;
            lblAppManufacturer.Text = (app == null) ? null : app["Manufacturer"] as string;
            lblAppVersion.Text = (app == null) ? null : app["Version"] as string;
            lblAppSource.Text = (app == null) ? null : app["Source File"] as string;
            lblAppOriginalSource.Text = (app == null) ? null : app["Original Source File"] as string;
        }

        private void ShowPkgDetails(UltraDataRow pkg)
        {
            // Same clearing rule for the package details.
            lblPkgPackage.Text = (pkg == null) ? null : pkg["Package"] as string;
            lblPkgInstallation.Text = (pkg == null) ? null : pkg["Installation"] as string;
            lblPkgManufacturer.Text = (pkg == null) ? null : pkg["Manufacturer"] as string;
            lblPkgVersion.Text = (pkg == null) ? null : pkg["Version"] as string;
            lblPkgPath.Text = (pkg == null) ? null : pkg["Path"] as string;
            lblPkgCommand.Text = (pkg == null) ? null : pkg["Command"] as string;
        }

        /// <summary>
        /// Sends every checked package as two parallel arrays matched by position: installation ids
        /// and application ids, with null for unlinked. For example, checked package A linked to
        /// application id 42 and checked package B unlinked give ids [A, B] and application ids
        /// [42, null]. With nothing checked no call is made and nothing is reloaded; on success the
        /// data is reloaded, which clears all checkmarks.
        /// </summary>
        private void SaveAssociations()
        {
            try
            {
                List<long> ids = new List<long>();
                List<int?> stickyids = new List<int?>();
                foreach (UltraDataRow idvrow in uDataSourcePackages.Rows)
                {
                    // Every package row gets a bool in RefreshData, so this cast does not meet
                    // DBNull for loaded rows.
                    if ((bool)idvrow["Selected"] == false) continue;
                    ids.Add((long)idvrow["InstallationId"]);
                    if (idvrow["AppIndex"] == DBNull.Value)
                    {
                        stickyids.Add(null);
                        continue;
                    }
                    // AppIndex leads to the application row, which holds the id the server
                    // expects.
                    UltraDataRow ioRow = uDataSourceApps.Rows[(int)idvrow["AppIndex"]];
                    stickyids.Add((int)ioRow["StickyApplicationId"]);
                }
                // If no checked rows then do nothing.
                if (ids.Count == 0) return;

                using (BriveTor.ASM.Facades.ASMMoe asm = new BriveTor.ASM.Facades.ASMMoe())
                {
                    using (ServiceCallForm scf = new ServiceCallForm("Saving associations", true))
                    {
                        IAsyncResult retval = asm.BeginLinkInstallationsToApplications(UserProfile.Instance.Session,
                            ids.ToArray(), stickyids.ToArray(), scf.ServiceFinished, null);
                        // A cancelled or failed wait cancels the call and skips the reload.
                        if (scf.ShowDialog(ParentForm, retval) != DialogResult.OK)
                        {
                            asm.CancelAsync(null);
                            btnRefresh.Enabled = true;
                            return;
                        }
                        asm.EndLinkInstallationsToApplications(retval);
                    }
                }
            }
            catch (Exception ex)
            {
                ex = WebServiceFactory.unwrap_and_log_exception(ex);
                using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while associating applications with installations", ex.Message))
                {
                    mb.ShowDialog(this);
                }
                // After an error the form keeps its unsaved state so the user can try again.
                return;
            }

            // Reloads so the grids show what the server now holds.
            RefreshData();
        }

        #endregion // --- Methods ---

        #region Overriden methods
        /// <summary>
        /// Data is loaded before SetupForm, so the activation handlers it calls see the new rows.
        /// </summary>
        public override void Activated()
        {
            base.Activated();
            RefreshData();
            SetupForm();
        }
        #endregion

        #region --- Handlers ---

        #region --- Misc. Helper Functions ---

        /// <summary>
        /// Returns null for a null row or for any grid row that is not backed by a data row.
        /// </summary>
        private UltraDataRow PkgGrid2Data(UltraGridRow pkgrow)
        {
            if (pkgrow == null) return null;
            return pkgrow.ListObject as UltraDataRow;
        }

        /// <summary>
        /// May return a link row from the child band; callers check ParentRow to tell it from an
        /// application row.
        /// </summary>
        private UltraDataRow AppGrid2Data(UltraGridRow approw)
        {
            if (approw == null) return null;
            return approw.ListObject as UltraDataRow;
        }

        #endregion // --- Misc. Helper Functions ---

        #region --- toolsStrip Events ---

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshData();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            SaveAssociations();
        }

        #endregion // --- toolsStrip Events ---

        #region --- Controls Events ---

        /// <summary>
        /// Changing the mode rebuilds the layout and recomputes scores for it.
        /// </summary>
        private void cbMatchingMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetupForm();
        }

        /// <summary>
        /// Active rows that are filtered out count as no selection. An active link row is split
        /// into the link itself and its parent application. In apps-to-package mode, Disassociate
        /// needs a linked package and Associate needs a package and an application it is not
        /// already linked to. In package-to-apps mode, Disassociate needs an active link row and
        /// Associate needs a package not yet among the application's links.
        /// </summary>
        private void SetupButtons()
        {
            UltraDataRow pkg = PkgGrid2Data(gridPackages.ActiveRow);
            if (pkg != null && gridPackages.ActiveRow.IsFilteredOut) pkg = null;

            UltraDataRow subapp = null;
                
            UltraDataRow app = AppGrid2Data(gridApps.ActiveRow);
            if (app != null && gridApps.ActiveRow.IsFilteredOut) app = null;
            if (app != null && app.ParentRow != null)
            {
                subapp = app;
                app = app.ParentRow;
            }

            switch (MatchingMode())
            {
                case MatchingModes.MatchAppsToPkg:
                    int? index = null;
                    if (pkg != null && pkg["AppIndex"] != DBNull.Value) index = (int)pkg["AppIndex"];
                    btnDisassociate.Enabled = index.HasValue;
                    btnAssociate.Enabled = pkg != null && app != null && (!index.HasValue || index.Value != app.Index);
                    break;

                case MatchingModes.MatchPkgToApps:
                    btnDisassociate.Enabled = (subapp != null);
                    bool canassociate = false;
                    if (app != null && pkg != null)
                    {
                        canassociate = true;
                        foreach (UltraDataRow subrow in app.GetChildRows(0))
                        {
                            if ((int)subrow["PackageIndex"] == pkg.Index)
                                canassociate = false;
                        }
                    }
                    btnAssociate.Enabled = canassociate;
                    break;
            }
        }

        /// <summary>
        /// Steps depth-first: into the first non-empty child band, else to the next sibling,
        /// climbing through parents until one has a sibling. After the last row it wraps to the
        /// first row of the top collection, so callers stop when they come back to where they
        /// started. For example, from the last link row of the last application it climbs to that
        /// application, finds no sibling, and returns the first application.
        /// </summary>
        private UltraGridRow NextRow(UltraGridRow row)
        {
            if (row == null) return null;

            // If it's a parent row then go the first child row:
            if (row.ChildBands != null)
            {
                foreach (UltraGridChildBand childband in row.ChildBands)
                {
                    if (childband.Rows.Count > 0)
                    {
                        return childband.Rows[0];
                    }
                }
            }

            // If the row has a next sibling then return it
            UltraGridRow temp;
            // Each pass moves up one level: row is set to the current level, and the next pass
            // starts from its parent.
            for (temp = row; temp != null; temp = row.ParentRow)
            {
                row = temp;
                if (row.Index < row.ParentCollection.Count - 1)
                {
                    return row.ParentCollection[row.Index + 1];
                }
            }

            // Just in case, return either the root row or back to the original row.
            if (row.ParentCollection.Count > 0)
            {
                row = row.ParentCollection[0];
            }
            return row;
        }

        /// <summary>
        /// After links change, filters are refreshed for the touched rows. If that hides the
        /// driving grid's active row, for example a package just linked while only unlinked
        /// packages are shown, activation moves on to the next visible data row. The sort is then
        /// re-applied and the buttons updated.
        /// </summary>
        private void PostAssociateUpdate(FilterRefreshInfo refresh)
        {
            refresh.RefreshFilters(gridPackages, gridApps);
            switch (MatchingMode())
            {
                case MatchingModes.MatchAppsToPkg:
                    UltraGridRow activerow = gridPackages.ActiveRow;
                    if (activerow != null && activerow.IsFilteredOut)
                    {
                        UltraGridRow nextrow = NextRow(activerow);
                        // Group-by rows and hidden rows are passed over; the walk also stops if it
                        // wraps back to the start.
                        while (nextrow != null && nextrow != activerow && (nextrow.IsFilteredOut || !nextrow.IsDataRow))
                        {
                            nextrow = NextRow(nextrow);
                        }
                        if (nextrow != null && nextrow != activerow)
                        {
                            activerow.Selected = false;
                            nextrow.Activate();
                        }
                    }
                    gridPackages.DisplayLayout.Bands[0].SortedColumns.RefreshSort(false);
                    break;

                case MatchingModes.MatchPkgToApps:
                    UltraGridRow activerow2 = gridApps.ActiveRow;
                    if (activerow2 != null && activerow2.IsFilteredOut)
                    {
                        UltraGridRow nextrow2 = NextRow(activerow2);
                        // Link rows count as hidden when their application row is filtered out.
                        while (nextrow2 != null && nextrow2 != activerow2 && 
                            (nextrow2.IsFilteredOut || !nextrow2.IsDataRow || (nextrow2.ParentRow != null && nextrow2.ParentRow.IsFilteredOut)))
                        {
                            nextrow2 = NextRow(nextrow2);
                        }
                        if (nextrow2 != null && nextrow2 != activerow2)
                        {
                            activerow2.Selected = false;
                            nextrow2.Activate();
                            // Expanded so the new active application's links are visible.
                            nextrow2.Expanded = true;
                        }
                    }
                    gridApps.DisplayLayout.Bands[0].SortedColumns.RefreshSort(false);
                    break;
            }

            SetupButtons();
        }

        /// <summary>
        /// In apps-to-package mode, every application is rescored against the active package into
        /// MatchScore, and a row's filters are refreshed only if its score changed. If the package
        /// is linked, its application is made active when visible. Details and buttons are updated
        /// in both modes.
        /// </summary>
        private void gridPackages_AfterRowActivate(object sender, EventArgs e)
        {
            UltraDataRow pkg = PkgGrid2Data(gridPackages.ActiveRow);

            if (pkg != null && MatchingMode() == MatchingModes.MatchAppsToPkg)
            {
                foreach (UltraDataRow row in uDataSourceApps.Rows)
                {
                    // DBNull reads as 0, so a blank cell whose new score is also 0 triggers no
                    // refresh.
                    int oldscore = Score2Int(row["MatchScore"]);
                    
                    int newscore = GetScoreCalculator().Score(pkg, row);
                    if (newscore != oldscore)
                    {
                        row["MatchScore"] = Int2Score(newscore);
                        gridApps.Rows.GetRowWithListIndex(row.Index).RefreshFilters();
                    }
                }
                gridApps.DisplayLayout.Bands[0].SortedColumns.RefreshSort(false);

                if (pkg["AppIndex"] != DBNull.Value)
                {
                    UltraGridRow activerow = gridApps.Rows.GetRowWithListIndex((int)pkg["AppIndex"]);
                    // A hidden application row is not activated; the active row stays where it
                    // was.
                    if (!activerow.IsFilteredOut)
                    {
                        if (gridApps.ActiveRow != null)
                        {
                            gridApps.ActiveRow.Selected = false;
                            gridApps.ActiveRow.Activated = false;
                        }
                        activerow.Activate();
                    }
                }
            }

            ShowPkgDetails(pkg);
            SetupButtons();
        }

        /// <summary>
        /// Mirrors the package handler for package-to-apps mode: packages are rescored against the
        /// active application, or the parent of an active link row. The filter row is refreshed
        /// too, and the package behind an active link row is activated when visible.
        /// </summary>
        private void gridApps_AfterRowActivate(object sender, EventArgs e)
        {
            UltraDataRow app = AppGrid2Data(gridApps.ActiveRow);

            UltraDataRow subapp = null;
            if (app != null && app.ParentRow != null)
            {
                subapp = app;
                app = app.ParentRow;
            }

            if (app != null && MatchingMode() == MatchingModes.MatchPkgToApps)
            {
                foreach (UltraDataRow row in uDataSourcePackages.Rows)
                {
                    int oldscore = Score2Int(row["MatchScore"]);
                    int newscore = GetScoreCalculator().Score(row, app);
                    if (newscore != oldscore)
                    {
                        row["MatchScore"] = Int2Score(newscore);
                        gridPackages.Rows.GetRowWithListIndex(row.Index).RefreshFilters();
                    }
                }
                gridPackages.DisplayLayout.Bands[0].SortedColumns.RefreshSort(false);

                // Make sure we refresh the filter rows
                (gridPackages.Rows.FilterRow as UltraGridRow).RefreshFilters();

                // Only a link row names a single package to activate.
                if (subapp != null)
                {
                    UltraGridRow activerow = gridPackages.Rows.GetRowWithListIndex((int)subapp["PackageIndex"]);
                    if (!activerow.IsFilteredOut)
                    {
                        if (gridPackages.ActiveRow != null) 
                        { 
                            gridPackages.ActiveRow.Selected = false;
                            gridPackages.ActiveRow.Activated = false; 
                        }
                        activerow.Activate();
                    }
                }
            }

            ShowAppDetails(app);
            SetupButtons();
        }

        private void btnFindMatches_Click(object sender, EventArgs e)
        {
            FindMatches();
        }

        /// <summary>
        /// Any value that is not an int, including DBNull, counts as 0.
        /// </summary>
        private int Score2Int(object score)
        {
            if (!(score is int)) return 0;
            return (int)score;
        }

        /// <summary>
        /// Scores of 0 or less become DBNull so they show blank and match the blank filters; for
        /// example 0 gives DBNull and 15 stays 15.
        /// </summary>
        private static object Int2Score(int score)
        {
            if (score <= 0) return DBNull.Value;
            return score;
        }

        /// <summary>
        /// The link gets the live score from the non-driving side, which was computed against the
        /// active row of the driving side, and is checked for saving. An active link row is
        /// replaced by its parent application.
        /// </summary>
        private void btnAssociate_Click(object sender, EventArgs e)
        {
            UltraDataRow pkg = PkgGrid2Data(gridPackages.ActiveRow);

            UltraDataRow app = AppGrid2Data(gridApps.ActiveRow);

            if (pkg == null || app == null) return;
            if (app.ParentRow != null) app = app.ParentRow;

            FilterRefreshInfo refresh = new FilterRefreshInfo();

            switch (MatchingMode())
            {
                case MatchingModes.MatchAppsToPkg:
                    Associate(pkg, app, uDataSourceApps, app["MatchScore"], true, refresh);
                    break;

                case MatchingModes.MatchPkgToApps:
                    Associate(pkg, app, uDataSourceApps, pkg["MatchScore"], true, refresh);
                    break;
            }
            PostAssociateUpdate(refresh);
        }

        /// <summary>
        /// In package-to-apps mode only an active link row names which package to unlink; in the
        /// other mode the active package is unlinked from whatever application it has.
        /// </summary>
        private void btnDisassociate_Click(object sender, EventArgs e)
        {
            FilterRefreshInfo refresh = new FilterRefreshInfo();

            switch (MatchingMode())
            {
                case MatchingModes.MatchAppsToPkg:
                    UltraDataRow pkg = PkgGrid2Data(gridPackages.ActiveRow);
                    if (pkg == null) return;
                    Disassociate(pkg, uDataSourceApps, refresh);
                    break;

                case MatchingModes.MatchPkgToApps:
                    UltraGridRow row = gridApps.ActiveRow;
                    if (row == null) return;
                    // Application rows carry no single package, so nothing is unlinked for them.
                    if (row.ParentRow == null) return;
                    if (row.Cells["PackageIndex"].Value == DBNull.Value) return;
                    Disassociate(uDataSourcePackages.Rows[(int)row.Cells["PackageIndex"].Value],
                                 uDataSourceApps, refresh);
                    break;
            }
            PostAssociateUpdate(refresh);
        }

        /// <summary>
        /// Double-clicking a package links it to the active application, but only in
        /// package-to-apps mode.
        /// </summary>
        private void gridPackages_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            if (MatchingMode() != MatchingModes.MatchPkgToApps) return;

            UltraDataRow pkg = PkgGrid2Data(gridPackages.ActiveRow);

            UltraDataRow app = AppGrid2Data(gridApps.ActiveRow);

            if (pkg == null || app == null) return;
            if (app.ParentRow != null) app = app.ParentRow;

            FilterRefreshInfo refresh = new FilterRefreshInfo();
            Associate(pkg, app, uDataSourceApps, pkg["MatchScore"], true, refresh);
            PostAssociateUpdate(refresh);
        }

        /// <summary>
        /// Double-clicking an application links it to the active package, but only in
        /// apps-to-package mode. No parent lookup is made here because link rows are hidden in that
        /// mode.
        /// </summary>
        private void gridApps_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            if (MatchingMode() != MatchingModes.MatchAppsToPkg) return;

            UltraDataRow pkg = PkgGrid2Data(gridPackages.ActiveRow);

            UltraDataRow app = AppGrid2Data(gridApps.ActiveRow);

            if (pkg == null || app == null) return;

            FilterRefreshInfo refresh = new FilterRefreshInfo();
            Associate(pkg, app, uDataSourceApps, app["MatchScore"], true, refresh);
            PostAssociateUpdate(refresh);
        }

        /// <summary>
        /// Turning it on adds an "equals blank" condition; turning it off removes every "equals
        /// blank" condition from the filter and keeps any other conditions.
        /// </summary>
        private void SetBlanksFilter(ColumnFilter filter, bool apply)
        {
            if (apply)
            {
                filter.FilterConditions.Add(FilterComparisionOperator.Equals, FilterCondition.BlankCellValue);
            }
            else
            {
                foreach (FilterCondition con in filter.FilterConditions)
                {
                    if (con.ComparisionOperator == FilterComparisionOperator.Equals)
                    {
                        if (con.CompareValue == FilterCondition.BlankCellValue)
                        {
                            filter.FilterConditions.Remove(con);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows only applications without links while checked.
        /// </summary>
        private void chkUnlinkedApplications_CheckedChanged(object sender, EventArgs e)
        {
            SetBlanksFilter(gridApps.DisplayLayout.Bands[0].ColumnFilters["Packages"], chkUnlinkedApplications.Checked);
        }

        /// <summary>
        /// Shows only packages without an application while checked.
        /// </summary>
        private void chkUnlinkedPackages_CheckedChanged(object sender, EventArgs e)
        {
            SetBlanksFilter(gridPackages.DisplayLayout.Bands[0].ColumnFilters["Application"], chkUnlinkedPackages.Checked);
        }
        #endregion

        #endregion // --- Handlers ---

        #region --- Components ---

        /// <summary>
        /// Owns the designer components; Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Package rows; their positions are the indexes stored in PackageIndex and recorded by
        /// FilterRefreshInfo.
        /// </summary>
        private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourcePackages;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.SplitContainer splitter;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridPackages;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Label lblPackages;
        private System.Windows.Forms.Panel mainPanel;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridApps;
        private System.Windows.Forms.Label lblApps;
        private System.Windows.Forms.Panel pnlPackageDetails;
        private System.Windows.Forms.Label lblPkgCommand;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label lblPkgPath;
        private System.Windows.Forms.Label lblPkgVersion;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lblPkgManufacturer;
        private System.Windows.Forms.Label lblPkgPackage;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblPackageDetails;
        private System.Windows.Forms.Panel pnlAppDetails;
        private System.Windows.Forms.Label lblAppDetails;
        private System.Windows.Forms.Label lblAppOriginalSource;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label lblAppSource;
        private System.Windows.Forms.Label lblAppVersion;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label lblAppManufacturer;
        private System.Windows.Forms.Label lblAppApplication;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Button btnDisassociate;
        private System.Windows.Forms.Button btnAssociate;
        /// <summary>
        /// Application rows with a child band of link rows; their positions are the values stored
        /// in AppIndex.
        /// </summary>
        private Infragistics.Win.UltraWinDataSource.UltraDataSource uDataSourceApps;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lblPkgInstallation;
        private System.Windows.Forms.Panel pnlMatching;
        /// <summary>
        /// Its value becomes the threshold at or above which FindMatches checks a new link for
        /// saving.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numThreshold;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Item order must follow the MatchingModes values.
        /// </summary>
        private System.Windows.Forms.ComboBox cbMatchingMode;
        private System.Windows.Forms.CheckBox chkMatchName;
        private System.Windows.Forms.CheckBox chkMatchSourceFile;
        private System.Windows.Forms.CheckBox chkMatchPath;
        private System.Windows.Forms.CheckBox chkMatchVersion;
        private System.Windows.Forms.CheckBox chkMatchManufacturer;
        private System.Windows.Forms.Button btnFindMatches;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ImageList imgPlusMinus;
        private System.Windows.Forms.Label lblMatching;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pkgPanel;
        private System.Windows.Forms.Panel appPanel;
        private System.Windows.Forms.MenuStrip menuPackages;
        private System.Windows.Forms.ToolStripMenuItem menuPackageColumns;
        private System.Windows.Forms.MenuStrip menuApps;
        private System.Windows.Forms.ToolStripMenuItem menuAppColumns;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.CheckBox chkUnlinkedPackages;
        private System.Windows.Forms.CheckBox chkUnlinkedApplications;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripButton btnUpdate;

        /// <summary>
        /// Designer code: it builds the controls, applies resources and wires most of the event
        /// handlers, though the application grid's CellChange is hooked in the constructor instead.
        /// All match checkboxes start checked and the threshold starts at 20. It must run before
        /// the constructor's column setup, which uses the data sources and menus created here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PackageLinkForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            this.splitter = new System.Windows.Forms.SplitContainer();
            this.pkgPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chkUnlinkedPackages = new System.Windows.Forms.CheckBox();
            this.menuPackages = new System.Windows.Forms.MenuStrip();
            this.menuPackageColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAssociate = new System.Windows.Forms.Button();
            this.btnDisassociate = new System.Windows.Forms.Button();
            this.gridPackages = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblPackages = new System.Windows.Forms.Label();
            this.lblPackageDetails = new System.Windows.Forms.Label();
            this.imgPlusMinus = new System.Windows.Forms.ImageList(this.components);
            this.pnlPackageDetails = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.lblPkgPackage = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.lblPkgInstallation = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.lblPkgManufacturer = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lblPkgVersion = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.lblPkgPath = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.lblPkgCommand = new System.Windows.Forms.Label();
            this.appPanel = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.chkUnlinkedApplications = new System.Windows.Forms.CheckBox();
            this.menuApps = new System.Windows.Forms.MenuStrip();
            this.menuAppColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.gridApps = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblApps = new System.Windows.Forms.Label();
            this.lblAppDetails = new System.Windows.Forms.Label();
            this.pnlAppDetails = new System.Windows.Forms.Panel();
            this.label29 = new System.Windows.Forms.Label();
            this.lblAppApplication = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.lblAppManufacturer = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.lblAppVersion = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.lblAppSource = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.lblAppOriginalSource = new System.Windows.Forms.Label();
            this.uDataSourcePackages = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.topPanel = new System.Windows.Forms.Panel();
            this.pnlMatching = new System.Windows.Forms.Panel();
            this.numThreshold = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.cbMatchingMode = new System.Windows.Forms.ComboBox();
            this.chkMatchName = new System.Windows.Forms.CheckBox();
            this.chkMatchSourceFile = new System.Windows.Forms.CheckBox();
            this.chkMatchPath = new System.Windows.Forms.CheckBox();
            this.chkMatchVersion = new System.Windows.Forms.CheckBox();
            this.chkMatchManufacturer = new System.Windows.Forms.CheckBox();
            this.btnFindMatches = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.lblMatching = new System.Windows.Forms.Label();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnUpdate = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.uDataSourceApps = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
            this.splitter.Panel1.SuspendLayout();
            this.splitter.Panel2.SuspendLayout();
            this.splitter.SuspendLayout();
            this.pkgPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.menuPackages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackages)).BeginInit();
            this.pnlPackageDetails.SuspendLayout();
            this.appPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.menuApps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridApps)).BeginInit();
            this.pnlAppDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourcePackages)).BeginInit();
            this.topPanel.SuspendLayout();
            this.pnlMatching.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numThreshold)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceApps)).BeginInit();
            this.SuspendLayout();
            // 
            // splitter
            // 
            resources.ApplyResources(this.splitter, "splitter");
            this.splitter.BackColor = System.Drawing.Color.Transparent;
            this.splitter.Name = "splitter";
            // 
            // splitter.Panel1
            // 
            resources.ApplyResources(this.splitter.Panel1, "splitter.Panel1");
            this.splitter.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitter.Panel1.Controls.Add(this.pkgPanel);
            this.toolTip1.SetToolTip(this.splitter.Panel1, resources.GetString("splitter.Panel1.ToolTip"));
            // 
            // splitter.Panel2
            // 
            resources.ApplyResources(this.splitter.Panel2, "splitter.Panel2");
            this.splitter.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitter.Panel2.Controls.Add(this.appPanel);
            this.toolTip1.SetToolTip(this.splitter.Panel2, resources.GetString("splitter.Panel2.ToolTip"));
            this.toolTip1.SetToolTip(this.splitter, resources.GetString("splitter.ToolTip"));
            // 
            // pkgPanel
            // 
            resources.ApplyResources(this.pkgPanel, "pkgPanel");
            this.pkgPanel.BackColor = System.Drawing.Color.Beige;
            this.pkgPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pkgPanel.Controls.Add(this.panel2);
            this.pkgPanel.Controls.Add(this.btnAssociate);
            this.pkgPanel.Controls.Add(this.btnDisassociate);
            this.pkgPanel.Controls.Add(this.gridPackages);
            this.pkgPanel.Controls.Add(this.lblPackages);
            this.pkgPanel.Controls.Add(this.lblPackageDetails);
            this.pkgPanel.Controls.Add(this.pnlPackageDetails);
            this.pkgPanel.Name = "pkgPanel";
            this.toolTip1.SetToolTip(this.pkgPanel, resources.GetString("pkgPanel.ToolTip"));
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.chkUnlinkedPackages);
            this.panel2.Controls.Add(this.menuPackages);
            this.panel2.Name = "panel2";
            this.toolTip1.SetToolTip(this.panel2, resources.GetString("panel2.ToolTip"));
            // 
            // chkUnlinkedPackages
            // 
            resources.ApplyResources(this.chkUnlinkedPackages, "chkUnlinkedPackages");
            this.chkUnlinkedPackages.Checked = true;
            this.chkUnlinkedPackages.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUnlinkedPackages.Name = "chkUnlinkedPackages";
            this.toolTip1.SetToolTip(this.chkUnlinkedPackages, resources.GetString("chkUnlinkedPackages.ToolTip"));
            this.chkUnlinkedPackages.UseVisualStyleBackColor = true;
            this.chkUnlinkedPackages.CheckedChanged += new System.EventHandler(this.chkUnlinkedPackages_CheckedChanged);
            // 
            // menuPackages
            // 
            resources.ApplyResources(this.menuPackages, "menuPackages");
            this.menuPackages.BackColor = System.Drawing.Color.Transparent;
            this.menuPackages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuPackageColumns});
            this.menuPackages.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuPackages.Name = "menuPackages";
            this.menuPackages.ShowItemToolTips = true;
            this.toolTip1.SetToolTip(this.menuPackages, resources.GetString("menuPackages.ToolTip"));
            // 
            // menuPackageColumns
            // 
            resources.ApplyResources(this.menuPackageColumns, "menuPackageColumns");
            this.menuPackageColumns.BackColor = System.Drawing.Color.Transparent;
            this.menuPackageColumns.Name = "menuPackageColumns";
            // 
            // btnAssociate
            // 
            resources.ApplyResources(this.btnAssociate, "btnAssociate");
            this.btnAssociate.BackColor = System.Drawing.Color.Transparent;
            this.btnAssociate.Name = "btnAssociate";
            this.toolTip1.SetToolTip(this.btnAssociate, resources.GetString("btnAssociate.ToolTip"));
            this.btnAssociate.UseVisualStyleBackColor = false;
            this.btnAssociate.Click += new System.EventHandler(this.btnAssociate_Click);
            // 
            // btnDisassociate
            // 
            resources.ApplyResources(this.btnDisassociate, "btnDisassociate");
            this.btnDisassociate.BackColor = System.Drawing.Color.Transparent;
            this.btnDisassociate.Name = "btnDisassociate";
            this.toolTip1.SetToolTip(this.btnDisassociate, resources.GetString("btnDisassociate.ToolTip"));
            this.btnDisassociate.UseVisualStyleBackColor = false;
            this.btnDisassociate.Click += new System.EventHandler(this.btnDisassociate_Click);
            // 
            // gridPackages
            // 
            resources.ApplyResources(this.gridPackages, "gridPackages");
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance1, "appearance1");
            this.gridPackages.DisplayLayout.Appearance = appearance1;
            this.gridPackages.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.gridPackages.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridPackages.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance2, "appearance2");
            this.gridPackages.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance3, "appearance3");
            this.gridPackages.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridPackages.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded4;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(40)))));
            resources.ApplyResources(appearance4, "appearance4");
            this.gridPackages.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridPackages.DisplayLayout.MaxColScrollRegions = 1;
            this.gridPackages.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance5, "appearance5");
            this.gridPackages.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(appearance6, "appearance6");
            this.gridPackages.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridPackages.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.gridPackages.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridPackages.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance7, "appearance7");
            this.gridPackages.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridPackages.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridPackages.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridPackages.DisplayLayout.Override.CellPadding = 0;
            this.gridPackages.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DisplayText;
            this.gridPackages.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.HeaderIcons;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.GlassBottom;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance9, "appearance9");
            this.gridPackages.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            this.gridPackages.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridPackages.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsVista;
            appearance10.BackColor = System.Drawing.SystemColors.Window;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance10, "appearance10");
            this.gridPackages.DisplayLayout.Override.RowAppearance = appearance10;
            this.gridPackages.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
            this.gridPackages.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
            this.gridPackages.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridPackages.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridPackages.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridPackages.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance11.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance11, "appearance11");
            this.gridPackages.DisplayLayout.Override.TemplateAddRowAppearance = appearance11;
            this.gridPackages.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridPackages.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridPackages.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridPackages.Name = "gridPackages";
            this.toolTip1.SetToolTip(this.gridPackages, resources.GetString("gridPackages.ToolTip"));
            this.gridPackages.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.gridPackages.AfterRowActivate += new System.EventHandler(this.gridPackages_AfterRowActivate);
            this.gridPackages.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.gridPackages_CellChange);
            this.gridPackages.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.gridPackages_DoubleClickRow);
            // 
            // lblPackages
            // 
            resources.ApplyResources(this.lblPackages, "lblPackages");
            this.lblPackages.BackColor = System.Drawing.Color.Transparent;
            this.lblPackages.Name = "lblPackages";
            this.toolTip1.SetToolTip(this.lblPackages, resources.GetString("lblPackages.ToolTip"));
            // 
            // lblPackageDetails
            // 
            resources.ApplyResources(this.lblPackageDetails, "lblPackageDetails");
            this.lblPackageDetails.BackColor = System.Drawing.Color.Transparent;
            this.lblPackageDetails.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPackageDetails.ImageList = this.imgPlusMinus;
            this.lblPackageDetails.Name = "lblPackageDetails";
            this.toolTip1.SetToolTip(this.lblPackageDetails, resources.GetString("lblPackageDetails.ToolTip"));
            this.lblPackageDetails.Click += new System.EventHandler(this.lblPackageDetails_Click);
            // 
            // imgPlusMinus
            // 
            this.imgPlusMinus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgPlusMinus.ImageStream")));
            this.imgPlusMinus.TransparentColor = System.Drawing.Color.Transparent;
            this.imgPlusMinus.Images.SetKeyName(0, "plus");
            this.imgPlusMinus.Images.SetKeyName(1, "minus");
            // 
            // pnlPackageDetails
            // 
            resources.ApplyResources(this.pnlPackageDetails, "pnlPackageDetails");
            this.pnlPackageDetails.BackColor = System.Drawing.Color.White;
            this.pnlPackageDetails.Controls.Add(this.label11);
            this.pnlPackageDetails.Controls.Add(this.lblPkgPackage);
            this.pnlPackageDetails.Controls.Add(this.label17);
            this.pnlPackageDetails.Controls.Add(this.lblPkgInstallation);
            this.pnlPackageDetails.Controls.Add(this.label12);
            this.pnlPackageDetails.Controls.Add(this.lblPkgManufacturer);
            this.pnlPackageDetails.Controls.Add(this.label15);
            this.pnlPackageDetails.Controls.Add(this.lblPkgVersion);
            this.pnlPackageDetails.Controls.Add(this.label16);
            this.pnlPackageDetails.Controls.Add(this.lblPkgPath);
            this.pnlPackageDetails.Controls.Add(this.label20);
            this.pnlPackageDetails.Controls.Add(this.lblPkgCommand);
            this.pnlPackageDetails.Name = "pnlPackageDetails";
            this.toolTip1.SetToolTip(this.pnlPackageDetails, resources.GetString("pnlPackageDetails.ToolTip"));
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Name = "label11";
            this.toolTip1.SetToolTip(this.label11, resources.GetString("label11.ToolTip"));
            // 
            // lblPkgPackage
            // 
            resources.ApplyResources(this.lblPkgPackage, "lblPkgPackage");
            this.lblPkgPackage.AutoEllipsis = true;
            this.lblPkgPackage.Name = "lblPkgPackage";
            this.toolTip1.SetToolTip(this.lblPkgPackage, resources.GetString("lblPkgPackage.ToolTip"));
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.toolTip1.SetToolTip(this.label17, resources.GetString("label17.ToolTip"));
            // 
            // lblPkgInstallation
            // 
            resources.ApplyResources(this.lblPkgInstallation, "lblPkgInstallation");
            this.lblPkgInstallation.Name = "lblPkgInstallation";
            this.toolTip1.SetToolTip(this.lblPkgInstallation, resources.GetString("lblPkgInstallation.ToolTip"));
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            this.toolTip1.SetToolTip(this.label12, resources.GetString("label12.ToolTip"));
            // 
            // lblPkgManufacturer
            // 
            resources.ApplyResources(this.lblPkgManufacturer, "lblPkgManufacturer");
            this.lblPkgManufacturer.AutoEllipsis = true;
            this.lblPkgManufacturer.Name = "lblPkgManufacturer";
            this.toolTip1.SetToolTip(this.lblPkgManufacturer, resources.GetString("lblPkgManufacturer.ToolTip"));
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            this.toolTip1.SetToolTip(this.label15, resources.GetString("label15.ToolTip"));
            // 
            // lblPkgVersion
            // 
            resources.ApplyResources(this.lblPkgVersion, "lblPkgVersion");
            this.lblPkgVersion.AutoEllipsis = true;
            this.lblPkgVersion.Name = "lblPkgVersion";
            this.toolTip1.SetToolTip(this.lblPkgVersion, resources.GetString("lblPkgVersion.ToolTip"));
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            this.toolTip1.SetToolTip(this.label16, resources.GetString("label16.ToolTip"));
            // 
            // lblPkgPath
            // 
            resources.ApplyResources(this.lblPkgPath, "lblPkgPath");
            this.lblPkgPath.AutoEllipsis = true;
            this.lblPkgPath.Name = "lblPkgPath";
            this.toolTip1.SetToolTip(this.lblPkgPath, resources.GetString("lblPkgPath.ToolTip"));
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            this.toolTip1.SetToolTip(this.label20, resources.GetString("label20.ToolTip"));
            // 
            // lblPkgCommand
            // 
            resources.ApplyResources(this.lblPkgCommand, "lblPkgCommand");
            this.lblPkgCommand.AutoEllipsis = true;
            this.lblPkgCommand.Name = "lblPkgCommand";
            this.toolTip1.SetToolTip(this.lblPkgCommand, resources.GetString("lblPkgCommand.ToolTip"));
            // 
            // appPanel
            // 
            resources.ApplyResources(this.appPanel, "appPanel");
            this.appPanel.BackColor = System.Drawing.Color.Beige;
            this.appPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.appPanel.Controls.Add(this.panel3);
            this.appPanel.Controls.Add(this.gridApps);
            this.appPanel.Controls.Add(this.lblApps);
            this.appPanel.Controls.Add(this.lblAppDetails);
            this.appPanel.Controls.Add(this.pnlAppDetails);
            this.appPanel.Name = "appPanel";
            this.toolTip1.SetToolTip(this.appPanel, resources.GetString("appPanel.ToolTip"));
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.chkUnlinkedApplications);
            this.panel3.Controls.Add(this.menuApps);
            this.panel3.Name = "panel3";
            this.toolTip1.SetToolTip(this.panel3, resources.GetString("panel3.ToolTip"));
            // 
            // chkUnlinkedApplications
            // 
            resources.ApplyResources(this.chkUnlinkedApplications, "chkUnlinkedApplications");
            this.chkUnlinkedApplications.Checked = true;
            this.chkUnlinkedApplications.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUnlinkedApplications.Name = "chkUnlinkedApplications";
            this.toolTip1.SetToolTip(this.chkUnlinkedApplications, resources.GetString("chkUnlinkedApplications.ToolTip"));
            this.chkUnlinkedApplications.UseVisualStyleBackColor = true;
            this.chkUnlinkedApplications.CheckedChanged += new System.EventHandler(this.chkUnlinkedApplications_CheckedChanged);
            // 
            // menuApps
            // 
            resources.ApplyResources(this.menuApps, "menuApps");
            this.menuApps.BackColor = System.Drawing.Color.Transparent;
            this.menuApps.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAppColumns});
            this.menuApps.Name = "menuApps";
            this.menuApps.ShowItemToolTips = true;
            this.toolTip1.SetToolTip(this.menuApps, resources.GetString("menuApps.ToolTip"));
            // 
            // menuAppColumns
            // 
            resources.ApplyResources(this.menuAppColumns, "menuAppColumns");
            this.menuAppColumns.Name = "menuAppColumns";
            // 
            // gridApps
            // 
            resources.ApplyResources(this.gridApps, "gridApps");
            appearance12.BackColor = System.Drawing.SystemColors.Window;
            appearance12.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance12, "appearance12");
            this.gridApps.DisplayLayout.Appearance = appearance12;
            this.gridApps.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            this.gridApps.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridApps.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance13.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance13, "appearance13");
            this.gridApps.DisplayLayout.GroupByBox.Appearance = appearance13;
            appearance14.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance14, "appearance14");
            this.gridApps.DisplayLayout.GroupByBox.BandLabelAppearance = appearance14;
            this.gridApps.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded4;
            appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(170)))));
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance15.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(40)))));
            resources.ApplyResources(appearance15, "appearance15");
            this.gridApps.DisplayLayout.GroupByBox.PromptAppearance = appearance15;
            this.gridApps.DisplayLayout.MaxColScrollRegions = 1;
            this.gridApps.DisplayLayout.MaxRowScrollRegions = 1;
            appearance16.BackColor = System.Drawing.SystemColors.Window;
            appearance16.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance16, "appearance16");
            this.gridApps.DisplayLayout.Override.ActiveCellAppearance = appearance16;
            appearance17.BackColor = System.Drawing.SystemColors.Highlight;
            appearance17.ForeColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(appearance17, "appearance17");
            this.gridApps.DisplayLayout.Override.ActiveRowAppearance = appearance17;
            this.gridApps.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.gridApps.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridApps.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance18.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance18, "appearance18");
            this.gridApps.DisplayLayout.Override.CardAreaAppearance = appearance18;
            appearance19.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance19, "appearance19");
            appearance19.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridApps.DisplayLayout.Override.CellAppearance = appearance19;
            this.gridApps.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.gridApps.DisplayLayout.Override.CellPadding = 0;
            this.gridApps.DisplayLayout.Override.FilterOperandStyle = Infragistics.Win.UltraWinGrid.FilterOperandStyle.DisplayText;
            this.gridApps.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.HeaderIcons;
            appearance20.BackColor = System.Drawing.SystemColors.Control;
            appearance20.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance20.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.GlassBottom;
            appearance20.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance20, "appearance20");
            this.gridApps.DisplayLayout.Override.GroupByRowAppearance = appearance20;
            this.gridApps.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridApps.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsVista;
            appearance21.BackColor = System.Drawing.SystemColors.Window;
            appearance21.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance21, "appearance21");
            this.gridApps.DisplayLayout.Override.RowAppearance = appearance21;
            this.gridApps.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.ColumnChooserButton;
            this.gridApps.DisplayLayout.Override.RowSelectorNumberStyle = Infragistics.Win.UltraWinGrid.RowSelectorNumberStyle.RowIndex;
            this.gridApps.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.gridApps.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridApps.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.gridApps.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance22.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance22, "appearance22");
            this.gridApps.DisplayLayout.Override.TemplateAddRowAppearance = appearance22;
            this.gridApps.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridApps.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridApps.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridApps.Name = "gridApps";
            this.toolTip1.SetToolTip(this.gridApps, resources.GetString("gridApps.ToolTip"));
            this.gridApps.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.gridApps.AfterRowActivate += new System.EventHandler(this.gridApps_AfterRowActivate);
            this.gridApps.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.gridApps_DoubleClickRow);
            // 
            // lblApps
            // 
            resources.ApplyResources(this.lblApps, "lblApps");
            this.lblApps.BackColor = System.Drawing.Color.Beige;
            this.lblApps.Name = "lblApps";
            this.toolTip1.SetToolTip(this.lblApps, resources.GetString("lblApps.ToolTip"));
            // 
            // lblAppDetails
            // 
            resources.ApplyResources(this.lblAppDetails, "lblAppDetails");
            this.lblAppDetails.BackColor = System.Drawing.Color.Transparent;
            this.lblAppDetails.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAppDetails.ImageList = this.imgPlusMinus;
            this.lblAppDetails.Name = "lblAppDetails";
            this.toolTip1.SetToolTip(this.lblAppDetails, resources.GetString("lblAppDetails.ToolTip"));
            this.lblAppDetails.Click += new System.EventHandler(this.lblAppDetails_Click);
            // 
            // pnlAppDetails
            // 
            resources.ApplyResources(this.pnlAppDetails, "pnlAppDetails");
            this.pnlAppDetails.BackColor = System.Drawing.Color.White;
            this.pnlAppDetails.Controls.Add(this.label29);
            this.pnlAppDetails.Controls.Add(this.lblAppApplication);
            this.pnlAppDetails.Controls.Add(this.label28);
            this.pnlAppDetails.Controls.Add(this.lblAppManufacturer);
            this.pnlAppDetails.Controls.Add(this.label25);
            this.pnlAppDetails.Controls.Add(this.lblAppVersion);
            this.pnlAppDetails.Controls.Add(this.label24);
            this.pnlAppDetails.Controls.Add(this.lblAppSource);
            this.pnlAppDetails.Controls.Add(this.label21);
            this.pnlAppDetails.Controls.Add(this.lblAppOriginalSource);
            this.pnlAppDetails.Name = "pnlAppDetails";
            this.toolTip1.SetToolTip(this.pnlAppDetails, resources.GetString("pnlAppDetails.ToolTip"));
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.BackColor = System.Drawing.Color.Transparent;
            this.label29.Name = "label29";
            this.toolTip1.SetToolTip(this.label29, resources.GetString("label29.ToolTip"));
            // 
            // lblAppApplication
            // 
            resources.ApplyResources(this.lblAppApplication, "lblAppApplication");
            this.lblAppApplication.AutoEllipsis = true;
            this.lblAppApplication.Name = "lblAppApplication";
            this.toolTip1.SetToolTip(this.lblAppApplication, resources.GetString("lblAppApplication.ToolTip"));
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            this.toolTip1.SetToolTip(this.label28, resources.GetString("label28.ToolTip"));
            // 
            // lblAppManufacturer
            // 
            resources.ApplyResources(this.lblAppManufacturer, "lblAppManufacturer");
            this.lblAppManufacturer.AutoEllipsis = true;
            this.lblAppManufacturer.Name = "lblAppManufacturer";
            this.toolTip1.SetToolTip(this.lblAppManufacturer, resources.GetString("lblAppManufacturer.ToolTip"));
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            this.toolTip1.SetToolTip(this.label25, resources.GetString("label25.ToolTip"));
            // 
            // lblAppVersion
            // 
            resources.ApplyResources(this.lblAppVersion, "lblAppVersion");
            this.lblAppVersion.AutoEllipsis = true;
            this.lblAppVersion.Name = "lblAppVersion";
            this.toolTip1.SetToolTip(this.lblAppVersion, resources.GetString("lblAppVersion.ToolTip"));
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            this.toolTip1.SetToolTip(this.label24, resources.GetString("label24.ToolTip"));
            // 
            // lblAppSource
            // 
            resources.ApplyResources(this.lblAppSource, "lblAppSource");
            this.lblAppSource.AutoEllipsis = true;
            this.lblAppSource.Name = "lblAppSource";
            this.toolTip1.SetToolTip(this.lblAppSource, resources.GetString("lblAppSource.ToolTip"));
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            this.toolTip1.SetToolTip(this.label21, resources.GetString("label21.ToolTip"));
            // 
            // lblAppOriginalSource
            // 
            resources.ApplyResources(this.lblAppOriginalSource, "lblAppOriginalSource");
            this.lblAppOriginalSource.AutoEllipsis = true;
            this.lblAppOriginalSource.Name = "lblAppOriginalSource";
            this.toolTip1.SetToolTip(this.lblAppOriginalSource, resources.GetString("lblAppOriginalSource.ToolTip"));
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            this.topPanel.BackColor = System.Drawing.Color.Transparent;
            this.topPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.topPanel.Controls.Add(this.pnlMatching);
            this.topPanel.Controls.Add(this.lblMatching);
            this.topPanel.Name = "topPanel";
            this.toolTip1.SetToolTip(this.topPanel, resources.GetString("topPanel.ToolTip"));
            // 
            // pnlMatching
            // 
            resources.ApplyResources(this.pnlMatching, "pnlMatching");
            this.pnlMatching.Controls.Add(this.numThreshold);
            this.pnlMatching.Controls.Add(this.label1);
            this.pnlMatching.Controls.Add(this.cbMatchingMode);
            this.pnlMatching.Controls.Add(this.chkMatchName);
            this.pnlMatching.Controls.Add(this.chkMatchSourceFile);
            this.pnlMatching.Controls.Add(this.chkMatchPath);
            this.pnlMatching.Controls.Add(this.chkMatchVersion);
            this.pnlMatching.Controls.Add(this.chkMatchManufacturer);
            this.pnlMatching.Controls.Add(this.btnFindMatches);
            this.pnlMatching.Controls.Add(this.label8);
            this.pnlMatching.Name = "pnlMatching";
            this.toolTip1.SetToolTip(this.pnlMatching, resources.GetString("pnlMatching.ToolTip"));
            // 
            // numThreshold
            // 
            resources.ApplyResources(this.numThreshold, "numThreshold");
            this.numThreshold.Name = "numThreshold";
            this.toolTip1.SetToolTip(this.numThreshold, resources.GetString("numThreshold.ToolTip"));
            this.numThreshold.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Name = "label1";
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // cbMatchingMode
            // 
            resources.ApplyResources(this.cbMatchingMode, "cbMatchingMode");
            this.cbMatchingMode.FormattingEnabled = true;
            this.cbMatchingMode.Items.AddRange(new object[] {
            resources.GetString("cbMatchingMode.Items"),
            resources.GetString("cbMatchingMode.Items1")});
            this.cbMatchingMode.Name = "cbMatchingMode";
            this.toolTip1.SetToolTip(this.cbMatchingMode, resources.GetString("cbMatchingMode.ToolTip"));
            this.cbMatchingMode.SelectedIndexChanged += new System.EventHandler(this.cbMatchingMode_SelectedIndexChanged);
            // 
            // chkMatchName
            // 
            resources.ApplyResources(this.chkMatchName, "chkMatchName");
            this.chkMatchName.Checked = true;
            this.chkMatchName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMatchName.Name = "chkMatchName";
            this.toolTip1.SetToolTip(this.chkMatchName, resources.GetString("chkMatchName.ToolTip"));
            this.chkMatchName.UseVisualStyleBackColor = true;
            // 
            // chkMatchSourceFile
            // 
            resources.ApplyResources(this.chkMatchSourceFile, "chkMatchSourceFile");
            this.chkMatchSourceFile.Checked = true;
            this.chkMatchSourceFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMatchSourceFile.Name = "chkMatchSourceFile";
            this.toolTip1.SetToolTip(this.chkMatchSourceFile, resources.GetString("chkMatchSourceFile.ToolTip"));
            this.chkMatchSourceFile.UseVisualStyleBackColor = true;
            // 
            // chkMatchPath
            // 
            resources.ApplyResources(this.chkMatchPath, "chkMatchPath");
            this.chkMatchPath.Checked = true;
            this.chkMatchPath.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMatchPath.Name = "chkMatchPath";
            this.toolTip1.SetToolTip(this.chkMatchPath, resources.GetString("chkMatchPath.ToolTip"));
            this.chkMatchPath.UseVisualStyleBackColor = true;
            // 
            // chkMatchVersion
            // 
            resources.ApplyResources(this.chkMatchVersion, "chkMatchVersion");
            this.chkMatchVersion.Checked = true;
            this.chkMatchVersion.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMatchVersion.Name = "chkMatchVersion";
            this.toolTip1.SetToolTip(this.chkMatchVersion, resources.GetString("chkMatchVersion.ToolTip"));
            this.chkMatchVersion.UseVisualStyleBackColor = true;
            // 
            // chkMatchManufacturer
            // 
            resources.ApplyResources(this.chkMatchManufacturer, "chkMatchManufacturer");
            this.chkMatchManufacturer.Checked = true;
            this.chkMatchManufacturer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMatchManufacturer.Name = "chkMatchManufacturer";
            this.toolTip1.SetToolTip(this.chkMatchManufacturer, resources.GetString("chkMatchManufacturer.ToolTip"));
            this.chkMatchManufacturer.UseVisualStyleBackColor = true;
            // 
            // btnFindMatches
            // 
            resources.ApplyResources(this.btnFindMatches, "btnFindMatches");
            this.btnFindMatches.Name = "btnFindMatches";
            this.toolTip1.SetToolTip(this.btnFindMatches, resources.GetString("btnFindMatches.ToolTip"));
            this.btnFindMatches.UseVisualStyleBackColor = true;
            this.btnFindMatches.Click += new System.EventHandler(this.btnFindMatches_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            this.toolTip1.SetToolTip(this.label8, resources.GetString("label8.ToolTip"));
            // 
            // lblMatching
            // 
            resources.ApplyResources(this.lblMatching, "lblMatching");
            this.lblMatching.BackColor = System.Drawing.Color.Beige;
            this.lblMatching.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblMatching.ImageList = this.imgPlusMinus;
            this.lblMatching.Name = "lblMatching";
            this.toolTip1.SetToolTip(this.lblMatching, resources.GetString("lblMatching.ToolTip"));
            this.lblMatching.Click += new System.EventHandler(this.lblMatching_Click);
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackColor = System.Drawing.Color.Transparent;
            this.mainPanel.Controls.Add(this.splitter);
            this.mainPanel.Controls.Add(this.panel1);
            this.mainPanel.Controls.Add(this.topPanel);
            this.mainPanel.Name = "mainPanel";
            this.toolTip1.SetToolTip(this.mainPanel, resources.GetString("mainPanel.ToolTip"));
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.toolTip1.SetToolTip(this.panel1, resources.GetString("panel1.ToolTip"));
            // 
            // galnorioToolStrip1
            // 
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnUpdate,
            this.btnRefresh});
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            this.toolTip1.SetToolTip(this.galnorioToolStrip1, resources.GetString("galnorioToolStrip1.ToolTip"));
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Image = Images.Save;
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Image = Images.refresh;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // PackageLinkForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.galnorioToolStrip1);
            this.DoubleBuffered = true;
            this.Name = "PackageLinkForm";
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.splitter.Panel1.ResumeLayout(false);
            this.splitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
            this.splitter.ResumeLayout(false);
            this.pkgPanel.ResumeLayout(false);
            this.pkgPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.menuPackages.ResumeLayout(false);
            this.menuPackages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPackages)).EndInit();
            this.pnlPackageDetails.ResumeLayout(false);
            this.pnlPackageDetails.PerformLayout();
            this.appPanel.ResumeLayout(false);
            this.appPanel.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.menuApps.ResumeLayout(false);
            this.menuApps.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridApps)).EndInit();
            this.pnlAppDetails.ResumeLayout(false);
            this.pnlAppDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourcePackages)).EndInit();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.pnlMatching.ResumeLayout(false);
            this.pnlMatching.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numThreshold)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uDataSourceApps)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion // Components
    }
}
