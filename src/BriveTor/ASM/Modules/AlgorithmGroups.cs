/*
 * Shows and edits which algorithm rule groups and rules are active for the session's current
 * module, either as a grid-style list view built from one ModuleConfiguration control or as a
 * detail view of stacked RuleGroupControl instances inside pnlRuleCategories.
 * ReadServerModuleState fills a set of lookups from ModuleFacade, reloading only when the server
 * hash differs from the stored one or when forced, and PopulateRules and the view toggle build the
 * panel from those lookups. Child controls report edits through ChangedEnabledHandler, which
 * enables Save and queues the control in ChangedRulesAndGroups. SaveChanges re-enables anything a
 * plugin dependency still needs, saves each queued control, then writes every cached report
 * customisation. The form may then switch to the analysis view, handing over the modified module
 * IDs through IAnalysisContext.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Administration;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Modules.Configuration;
using BriveTor.ASM.Modules.Controls;
using BriveTor.ASM.Plugins;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Properties;
using OverriddenListBox;
using Attribute = BriveTor.ASM.Common.WebServices.Attribute;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Modules
{
    internal partial class AlgorithmGroups : BaseForm, IAnalysisContext
    {
        /// <summary>
        /// Active modules only, keyed by ProductName; a MultiDictionary so several modules can
        /// share one product name.
        /// </summary>
        private readonly MultiDictionary<string, RuleModule> _module_lookup = new MultiDictionary<string, RuleModule>();
        /// <summary>
        /// Every module from the last read, active or not, keyed by Identifier; a repeated
        /// identifier from the server would make Dictionary.Add throw.
        /// </summary>
        private readonly Dictionary<string, RuleModule> _rule_module_lookup = new Dictionary<string, RuleModule>();
        /// <summary>
        /// Rule groups grouped by the identifier of the module they belong to.
        /// </summary>
        private readonly Dictionary<string, List<RuleGroup>> _rule_group_lookup = new Dictionary<string, List<RuleGroup>>();
        /// <summary>
        /// Rules keyed by module identifier and group identifier joined with no separator, e.g.
        /// module "M1" and group "G2" give the key "M1G2"; SaveChanges builds the same key to find
        /// a group's rules.
        /// </summary>
        private readonly Dictionary<string, List<Rule>> _rule_lookup = new Dictionary<string, List<Rule>>();
        /// <summary>
        /// Attributes keyed by their parent identifier in upper case; attributes with no parent are
        /// left out.
        /// </summary>
        private readonly Dictionary<string, List<Attribute>> _attribute_lookup = new Dictionary<string, List<Attribute>>();
        /// <summary>
        /// Keyed by the RuleModule instance itself, so lookups must use the instances held in
        /// _rule_module_lookup from the same read.
        /// </summary>
        private readonly Dictionary<RuleModule, ReportCustomisation> _customisation_lookup = new Dictionary<RuleModule, ReportCustomisation>();

        /// <summary>
        /// The list-view control last placed in the panel; the word-wrap and expand/collapse
        /// buttons act on it.
        /// </summary>
        private ModuleConfiguration ruleModuleCtrl;
        /// <summary>
        /// Created fresh on each SaveChanges and read by GetAnalysisContext.
        /// </summary>
        private List<int> modifiedModulesIds;
        /// <summary>
        /// Sync value from the last load; ReadServerModuleState compares it with
        /// ModuleFacade.ModuleCustomisationHash to decide whether to reload.
        /// </summary>
        private string _db_sync;

        public AlgorithmGroups()
            : base(BriveTor.ASM.Common.UIHelper.HelpMapping.AlgorithmGroups)
        {
            // Must run first, since the lines below use the designer-created controls.
            this.InitializeComponent();

            // Kept off until the detail view adds group controls to the panel.
            this.pnlRuleCategories.AutoScroll = false;

            // Save stays disabled until a child control reports a change.
            this.btnSave.Enabled = false;

            // Created here because PopulateRules clears it and the change handler adds to it.
            this.ChangedRulesAndGroups = new List<ISaveEnabled>();

            // Renames the button to a permission-specific name and hooks painting, so the
            // permission helper can decide how the button is shown.
            btnSave.Name = Security.PermissionHelper.Instance.GetName(this.GetType(), btnSave.GetType(), "btnSave");
            this.btnSave.Paint += new PaintEventHandler(Security.PermissionHelper.Instance.ControlShowPermission);

            // Starting index that cbCustomisations_SelectedIndexChanged reverts to when the user
            // declines to save.
            _lastidx = cbCustomisations.SelectedIndex;

            // First load: _db_sync is still null, so any non-null hash from the server triggers a
            // full read.
            this.ReadServerModuleState();
        }

        private void ReadServerModuleState()
        {
            // Unforced: reloads only if the server's hash has changed.
            this.ReadServerModuleState(false);
        }

        private void ReadServerModuleState(bool forced)
        {
            // Taken before the comparison, so a forced call still fetches the current hash.
            string current_sync = ModuleFacade.ModuleCustomisationHash();
            if (forced)
            {
                // A new GUID will not match the server hash, so the comparison below forces a full
                // reload.
                _db_sync = Guid.NewGuid().ToString();
            }

            // Has Data changed since last time we got it?
            if (_db_sync != current_sync)
            {
                // Filled by the single facade call below.
                RuleModule[] modules;
                RuleGroup[] groups;
                Rule[] rules;
                ReportCustomisation[] customisations;
                Attribute[] attributes;

                // Without this, customisations the server no longer returns would stay in the
                // cache.
                _customisation_lookup.Clear(); // This is very important to ensure it always gets updated
                // _db_sync is passed by reference, so the call can replace the stored sync value.
                ModuleFacade.ReadModulesGroupsRulesCustomisations(ref _db_sync, out modules, out groups, out rules, out customisations, out attributes);

                // Repopulate modules lookup where the Active field is true:
                _module_lookup.Clear();
                // Only active modules go into _module_lookup.
                foreach (RuleModule module in modules)
                {
                    if (module.Active)
                    {
                        _module_lookup.Add(module.ProductName,module);
                    }
                }

                // Repopulate rule module lookup
                _rule_module_lookup.Clear();
                // All modules, including inactive ones, so customisations and the current module
                // can be matched to inactive modules as well.
                foreach (RuleModule module in modules)
                {
                    _rule_module_lookup.Add(module.Identifier, module);
                }

                // Repopulate customisations lookup
                foreach (ReportCustomisation customisation in customisations)
                {
                    // A customisation whose module identifier is unknown is dropped.
                    if (_rule_module_lookup.ContainsKey(customisation.RuleModuleIdentifier))
                    {
                        // The indexer lets a later customisation for the same module replace an
                        // earlier one.
                        _customisation_lookup[_rule_module_lookup[customisation.RuleModuleIdentifier]] = customisation;
                    }
                }

                // Add new default customisations for any modules that don't appear to have one already:
                foreach (RuleModule module in modules)
                {
                    // Inactive modules get no default, so PopulateRules can end up with a null
                    // customisation for them.
                    if (module.Active)
                    {
                        if (!_customisation_lookup.ContainsKey(module))
                        {
                            // Default created on the client only; it is written to the server when
                            // SaveChanges updates every customisation.
                            _customisation_lookup.Add(module, CustomisationFacade.CreateDefaultCustomisation(module.Identifier));
                        }
                    }
                }

                // Repopulate rule groups lookup
                _rule_group_lookup.Clear();
                foreach (RuleGroup group in groups)
                {
                    // Groups are bucketed by module identifier; InitRuleGroupsAndRulesList passes
                    // one bucket to ModuleConfiguration.
                    string lkey = group.ModuleIdentifier;

                    if (!_rule_group_lookup.ContainsKey(lkey))
                    {
                        _rule_group_lookup.Add(lkey, new List<RuleGroup>());
                    }

                    _rule_group_lookup[lkey].Add(group);
                }

                // Repopulate rule lookup
                _rule_lookup.Clear();
                foreach (Rule rule in rules)
                {
                    // Same concatenated key SaveChanges uses, e.g. "M1" + "G2" gives "M1G2".
                    string lkey = rule.ModuleIdentifier + rule.GroupIdentifier;

                    if (!_rule_lookup.ContainsKey(lkey))
                    {
                        _rule_lookup.Add(lkey, new List<Rule>());
                    }

                    _rule_lookup[lkey].Add(rule);
                }

                // Repopulate attribute lookup
                _attribute_lookup.Clear();

                foreach (Attribute attribute in attributes)
                {
                    // Attributes with a null parent have no key and are skipped.
                    if (attribute.ParentIdentifier != null)
                    {
                        // Upper-cased so parents differing only in letter case share one list.
                        string lkey = attribute.ParentIdentifier.ToUpper();

                        if (!_attribute_lookup.ContainsKey(lkey))
                        {
                            _attribute_lookup.Add(lkey, new List<Attribute>());
                        }

                        _attribute_lookup[lkey].Add(attribute);
                    }
                }
            }
        }


        /// <summary>
        /// Runs each time this view is shown; the current module from the session is expected to be
        /// set.
        /// </summary>
        public override void Activated()
        {
            // For ProductName "P" and Name "N" the titles become "P : N" and "Manage N
            // algorithms".
            RuleModule current_module = UserProfile.Instance.SessionData.CurrentModule;

            // Set title:
            TopParent.OverrideTitles(current_module.ProductName + " : " + current_module.Name, string.Format("Manage {0} algorithms", current_module.Name));

            // Base activation runs after the titles are set, and before the rules are rebuilt.
            base.Activated();

            // Forced reload, so the view always reflects the server when it is shown.
            PopulateRules(true);
        }


        /// <summary>
        /// Builds the list view: one ModuleConfiguration filling the panel and holding all of the
        /// module's groups and rules.
        /// </summary>
        private void InitRuleGroupsAndRulesList(RuleModule ruleModule, ReportCustomisation report_customisation)
        {
            // Layout is suspended so clearing and re-adding controls is laid out once at
            // ResumeLayout.
            this.SuspendLayout();
            this.pnlRuleCategories.SuspendLayout();
            this.pnlRuleCategories.Controls.Clear();

            // With a null module or a module with no groups the panel stays empty, and
            // ruleModuleCtrl keeps its previous value.
            if (ruleModule != null && _rule_group_lookup.ContainsKey(ruleModule.Identifier))
            {
                // Select all RuleGroups that contain the identifier for the selected RuleModel:
                ruleModuleCtrl = new ModuleConfiguration(ruleModule, _rule_group_lookup[ruleModule.Identifier].ToArray<RuleGroup>(), _rule_lookup, report_customisation, _attribute_lookup);
                // Fill docking makes the grid take the whole panel.
                ruleModuleCtrl.Dock = DockStyle.Fill;
                
                // Grid edits and action-assignment clicks are routed back to this form so they are
                // queued for saving.
                ruleModuleCtrl.OnListRuleGroupChanged += new ChangedEnabledHandler(rulesAndGroupsCtrl_OnRulesAndGroupsChanged);
                ruleModuleCtrl.OnActionAdminClick += new ModuleConfiguration.ActionAdminClick(ruleModuleCtrl_OnActionAdminClick);
                this.pnlRuleCategories.Controls.Add(ruleModuleCtrl);

                // Controls for inactive modules are shown read-only.
                ruleModuleCtrl.Enabled = ruleModule.Active; // This value DOES NOT update the database!
            }

            this.lstRuleCategories.Dock = DockStyle.Fill;
            this.lstRuleCategories.Show();

            this.pnlRuleCategories.ResumeLayout();
            this.ResumeLayout();
        }


        /// <summary>
        /// Opens the action assignment dialog for the module configuration whose RuleModuleID
        /// matches the clicked one.
        /// </summary>
        private void ruleModuleCtrl_OnActionAdminClick(object sender, EventArgs e, ActionAdminContext aac, int RuleModuleID)
        {
            // Make sure we have control over the events which trigger a redraw of
            // the rule module:
            this.Focus();

            // Searches the panel, not ruleModuleCtrl, so the match is by module ID; if several
            // matched, the last one would win.
            ModuleConfiguration currentModelCtrl = null;
            foreach (Control c in this.pnlRuleCategories.Controls)
            {
                if (c is ModuleConfiguration && ((ModuleConfiguration)c).RuleModuleID == RuleModuleID)
                {
                    currentModelCtrl = (ModuleConfiguration)c;
                }
            }

            // No matching control means nothing is opened.
            if (currentModelCtrl != null)
            {
                // The dialog edits the control's ActionInfoPack and returns its result through
                // dlg.ActionInfoPack.
                ActionAdminDialog dlg = new ActionAdminDialog(currentModelCtrl.ActionInfoPack, "Assign Actions to Rules", aac);
                dlg.ShowDialog();

                // Only OK applies the result; any other outcome leaves the control as it was.
                if (dlg.DialogResult == DialogResult.OK)
                {
                    // Flags the control so its saved actions are written, then queues it like any
                    // other change, which enables Save.
                    currentModelCtrl.ActionsChanged = true;
                    currentModelCtrl.ActionInfoPack = dlg.ActionInfoPack;
                    this.Refresh();
                    this.ruleModuleCtrl.Refresh();
                    this.rulesAndGroupsCtrl_OnRulesAndGroupsChanged(currentModelCtrl);
                }
            }
        }

        /// <summary>
        /// Builds the detail view: one RuleGroupControl per group, each fetching its rules from the
        /// server.
        /// </summary>
        private void InitRuleGroupsAndRules(RuleModule rule_module, ReportCustomisation report_customisation)
        {
            this.SuspendLayout();
            this.pnlRuleCategories.SuspendLayout();
            this.pnlRuleCategories.Controls.Clear();
            RuleGroup[] groups;
            RuleGroupControl newRuleGroupControl;
            Rule[] rules;

            // Incremented per group but not read.
            int ypos = 1;

            if (rule_module != null)
            {
                // Groups come from the server by module Id here, not from the cached lookups.
                groups = RuleGroupFacade.GetGroups(rule_module.Id);

                // Add RuleGroupControls to display them
                if (groups != null && groups.Length > 0)
                {
                    // Scrolling is needed because stacked group controls can exceed the panel
                    // height.
                    this.pnlRuleCategories.AutoScroll = true;

                    // Order by name descending and re-add them to get upside down display order
                    foreach (RuleGroup rule_group in from RuleGroup rg in groups orderby rg.Name descending select rg)
                    {
                        // One server call per group to fetch its rules.
                        rules = RuleGroupFacade.GetGroupRules(rule_module.Id, rule_group.Identifier);

                        // Each group control receives the same customisation.
                        newRuleGroupControl = new RuleGroupControl(rule_module, rule_group, rules, report_customisation);

                        // With Dock Top each later-added control is placed above those added
                        // before it, so adding C, B, A shows A, B, C from the top.
                        newRuleGroupControl.Dock = DockStyle.Top;
                        // Group changes go through the same handler as the list view, queuing the
                        // control for SaveChanges.
                        newRuleGroupControl.OnRuleGroupChanged += new ChangedEnabledHandler(rulesAndGroupsCtrl_OnRulesAndGroupsChanged);

                        this.pnlRuleCategories.Controls.Add(newRuleGroupControl);
                        // Controls for inactive modules are shown read-only.
                        newRuleGroupControl.Enabled = rule_module.Active; // This value DOES NOT update the database!
                        ypos++;
                    }
                }
            }

            this.pnlRuleCategories.ResumeLayout();
            this.ResumeLayout();
        }


        #region Save and Cancel Methods
        private void btnBack_Click(object sender, EventArgs e)
        {
            // Leaves the view without saving; queued changes are not written.
            TopParent.SwitchView(typeof(ModulesManagementForm), false);
        }

        /// <summary>
        /// Asks whether to discard, save, or save and analyze, then acts on the answer.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            bool shouldSave;
            bool shouldAnalyze;
            // Both flags are set by the dialog below.
            this.ShowAlgorithmChangesDialog(out shouldSave, out shouldAnalyze);
            if (!shouldSave)
            {
                // Discarding reloads from the server and disables Save.
                this.CancelChanges();
            }
            else
            {
                // SaveChanges disables Save only on success, so a still-enabled Save means it
                // returned early on cancellation or error.
                this.SaveChanges();
                if (this.btnSave.Enabled)
                {
                    // On failure nothing is analyzed or reloaded, and the queued changes stay for
                    // another attempt.
                    return;
                }

                if (shouldAnalyze)
                {
                    // Switches to the analysis view with the IDs of the saved modules.
                    this.AnalyzeChanges();
                }

                // Unforced reload: the panel is rebuilt only if the server hash has changed.
                PopulateRules();
            }
        }

        /// <summary>
        /// Maps the three-button prompt onto the save and analyze flags.
        /// </summary>
        private void ShowAlgorithmChangesDialog(out bool save, out bool analyze)
        {
            // The buttons are relabelled, so the DialogResult values below no longer match their
            // captions.
            ThemedMessageBox mb = new ThemedMessageBox(Resources.ModuleConfigCaptionAnalysisPrompt, Resources.ModuleConfigMessageAnalysisPrompt, string.Empty, MessageBoxButtons.YesNoCancel);
            mb.HideMessageContent = true;
            mb.Width = 500;
            // Stops the box from being shrunk below the widened size.
            mb.MinimumSize = new Size(mb.Width, mb.Height);
            mb.SetOkButtonText("Cancel changes");
            mb.SetCancelButtonText("Save only");
            mb.SetExtraButtonText("Save and Analyze");

            DialogResult dr = mb.ShowDialog();
            // Yes means save and analyze, Cancel means save only, and any other result discards
            // the changes.
            if (dr == DialogResult.Yes)
            {
                save = true;
                analyze = true;
            }
            else if (dr == DialogResult.Cancel)
            {
                save = true;
                analyze = false;
            }
            else
            {
                save = false;
                analyze = false;
            }
        }

        /// <summary>
        /// Discards edits by forcing a reload; PopulateRules also clears the change queue.
        /// </summary>
        private void CancelChanges()
        {
            this.PopulateRules(true);

            this.btnSave.Enabled = false;
        }

        /// <summary>
        /// Saves every queued control, first turning deactivated rules and groups back on where
        /// plugin dependencies still need them, then writes all customisations.
        /// </summary>
        private void SaveChanges()
        {
            this.Cursor = Cursors.WaitCursor;
            // Rebuilt on each save, so only modules saved this time go to analysis.
            modifiedModulesIds = new List<int>();

            // Get the plugin dependencies
            var dependencies = PluginDispatcher.GetDependencies();
            // Collect the identifiers that were turned back on, for the message shown at the end.
            HashSet<string> updatedRules = new HashSet<string>();
            HashSet<string> updatedGroups = new HashSet<string>();

            // Iterates a read-only wrapper over the change queue.
            foreach (ISaveEnabled sender in new System.Collections.ObjectModel.ReadOnlyCollection<ISaveEnabled>(this.ChangedRulesAndGroups))
            {
                if (sender is ModuleConfiguration)
                {
                    ModuleConfiguration rule_module_ctrl = (ModuleConfiguration)sender;
                    // Each module ID is recorded once however often its control was queued.
                    if (!this.modifiedModulesIds.Contains(rule_module_ctrl.RuleModuleID))
                    {
                        this.modifiedModulesIds.Add(rule_module_ctrl.RuleModuleID);
                    }
                    // Only modules with plugin dependencies are checked.
                    if (dependencies.ContainsKey(rule_module_ctrl.RuleModuleIdentifier))
                    {

                        // Example: dependencies {"M1": R1, R2} and a deactivated group G in M1
                        // whose rules under key "M1G" are R2 and R3 share R2, so G is reactivated
                        // and listed.
                        foreach (RuleGroup rule in rule_module_ctrl.ChangedRuleGroups)
                        {
                            if (!rule.Active)
                            {
                                string lkey = rule_module_ctrl.RuleModuleIdentifier + rule.Identifier;
                                if (dependencies.ContainsKey(rule_module_ctrl.RuleModuleIdentifier))
                                {
                                    if (dependencies[rule_module_ctrl.RuleModuleIdentifier].Intersect(
                                        this._rule_lookup[lkey].Select(r => r.Identifier)).Any())
                                    {
                                        // Set before SaveEnabled below, so the group is written as
                                        // active.
                                        rule.Active = true;
                                        updatedGroups.Add(rule.Identifier);
                                    }
                                }
                            }
                        }
                        // Selected rules that are inactive but listed as dependencies of this
                        // module are switched back on.
                        foreach (Rule rule in rule_module_ctrl.SelectedRules)
                        {
                            if (dependencies.ContainsKey(rule_module_ctrl.RuleModuleIdentifier))
                                if (!rule.Active && dependencies[rule_module_ctrl.RuleModuleIdentifier].Contains(rule.Identifier))
                                {
                                    rule.Active = true;
                                    updatedRules.Add(rule.Identifier);
                                }
                        }
                    }
                }

                
                // Performs aditional update to the Rule Modules themselves

                RuleContol ruleControl = sender as RuleContol;
                // For a single rule control, a dependency of any module, not just the current one,
                // keeps it enabled.
                if (ruleControl != null)
                {
                    if (!ruleControl.RuleEnabled)
                    {
                        var values = dependencies.Values;
                        if (values.Any(v => v.Contains(ruleControl.Identifier)))
                        {
                            ruleControl.RuleEnabled = true;
                            updatedRules.Add(ruleControl.Identifier);
                        }
                    }
                }
                RuleGroupControl ruleGroupControl = sender as RuleGroupControl;
                // A group control is re-enabled if any of its rules appears in any module's
                // dependency set.
                if (ruleGroupControl != null)
                {
                    if (!ruleGroupControl.RuleGroup.Active)
                    {
                        var values = dependencies.Values;
                        if (values.Any(v => v.Intersect(
                            ruleGroupControl.Rules.Select(r => r.Identifier)).Any()))
                        {
                            ruleGroupControl.RuleGroupEnabled = true;
                            updatedGroups.Add(ruleGroupControl.RuleGroup.Identifier);
                        }
                    }
                }

                // Writes this control's state, including any re-enabling done above.
                sender.SaveEnabled();
            }

            // The per-control saves above have already run when this step starts.
            try
            {
                // Performs aditional update to the Report Customisations themselves
                foreach (var customisation in this._customisation_lookup)
                {
                    // Every cached customisation is written, for all modules, including defaults
                    // created on the client.
                    CustomisationFacade.UpdateReportCustomisation(customisation.Value, true);
                }
            }
            catch (ServiceCallForm.CancelledException)
            {
                this.Cursor = Cursors.Arrow;
                return;
            }
            catch (Exception ex)
            {
                // Other errors are reported and likewise leave Save enabled, which btnSave_Click
                // treats as a failed save.
                this.Cursor = Cursors.Arrow;
                MessageBox.Show(this, "Failed to Save due to error: " + ex.Message, "Error");
                return;
            }
            // Reached only when all customisations were written.
            this.ChangedRulesAndGroups.Clear();
            if (updatedGroups.Any() || updatedRules.Any())
            {
                // Lists reactivated groups on one line and rules on the next, e.g. "RuleGroups:G"
                // then "Rules: R1".
                new ThemedMessageBox("Depndencies found", "We can't turn off next rules and groups due to existed solutions",
                    (
                        updatedGroups.Any() ? "RuleGroups:" + string.Join(",", updatedGroups) + Environment.NewLine : string.Empty) + (
                        updatedRules.Any() ? "Rules: " + string.Join(",", updatedRules) : string.Empty),
                    MessageBoxButtons.OK)
                .ShowDialog(this);
            }
            // A disabled Save tells btnSave_Click that saving succeeded.
            this.btnSave.Enabled = false;
            this.Cursor = Cursors.Arrow;
        }

        private void AnalyzeChanges()
        {
            // Set before switching so the analysis view can see that analysis was asked for.
            this.AnalysisRequested = true;
            this.TopParent.SwitchView(typeof(AnalysisForm), false);

            // The list is cleared after the view switch.
            this.modifiedModulesIds.Clear();
        }


        #region IAnalysisContext Members

        /// <summary>
        /// Hands the analysis view the module IDs collected by the last SaveChanges; the list is
        /// null until a save has run.
        /// </summary>
        public AnalysisTargetInfo GetAnalysisContext()
        {
            return new AnalysisTargetInfo
            {
                Modules = this.modifiedModulesIds
            };
        }

        /// <summary>
        /// Set to true by AnalyzeChanges before switching to the analysis view.
        /// </summary>
        public bool AnalysisRequested
        {
            get;
            set;
        }

        #endregion // IAnalysisContext Members

        #endregion // Save and Cancel Methods
        #region Control Change handlers
        /// <summary>
        /// Signature of the change events raised by ModuleConfiguration and RuleGroupControl.
        /// </summary>
        public delegate void ChangedEnabledHandler(ISaveEnabled sender);

        /// Summary: Called when a module configuration, rule group or rule changes
        private void rulesAndGroupsCtrl_OnRulesAndGroupsChanged(ISaveEnabled sender)
        {
            // Any reported change enables Save.
            this.btnSave.Enabled = true;
            // A control is queued once, so SaveChanges saves it once however many edits it
            // reported.
            if (!this.ChangedRulesAndGroups.Contains(sender))
            {
                this.ChangedRulesAndGroups.Add(sender);
            }
        }

        /// <summary>
        /// Gets or sets a list of the changed rules in the rule modules these auto update upon any detail view change
        /// </summary>
        private List<ISaveEnabled> ChangedRulesAndGroups { get;  set; }

        #endregion

        #region Menu/Dropdown Handlers

        /// <summary>
        /// Index to revert to when the user declines to save before switching customisations.
        /// </summary>
        private int _lastidx;
        /// Summary: Handles the change of selectioned customisation
        private void cbCustomisations_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no unsaved changes the new selection is simply accepted.
            if (this.btnSave.Enabled)
            {
                DialogResult dr = MessageBox.Show(Resources.Save_changes, Resources.RuleCategoriesForm_cbCustomisations_SelectedIndexChanged_Would_you_like_to_save_your_current_changes__clicking_on__No__will_discard_changes_you_have_made_, MessageBoxButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    // Saving goes through btnSave_Click, so its three-way prompt is shown as well.
                    btnSave_Click(this, null);
                }
                else
                {
                    // Declining restores the previous selection.
                    this.cbCustomisations.SelectedIndex = _lastidx;
                }
                // The remembered index is updated only on this path.
                _lastidx = this.cbCustomisations.SelectedIndex;
            }
        }

        private void cbCustomisations_KeyDown(object sender, KeyEventArgs e)
        {
            // Arrow keys are let through so the list can be browsed.
            if (e.KeyData == Keys.Down || e.KeyData == Keys.Up)
            {
                return;
            }
            // Any other key shows a hint instead of allowing a typed entry.
            new ThemedMessageBox("Create a new profile", "Please click on the 'new' button", "New customisation profiles can be created by click on the New button adjacent.", false).ShowDialog();
        }

        #endregion

        #region Export and Import

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Slashes in the module identifier become spaces, e.g. "A/B" becomes "A B".
            ModuleScreenCommon.ExportCustomisations(new[] { UserProfile.Instance.SessionData.CurrentModule.Identifier.Replace('/', ' ') },
                "Rule Export " + UserProfile.Instance.SessionData.CurrentModule.Name);
        }

        private void brtnImport_Click(object sender, EventArgs e)
        {
            // After importing, Activated forces a server reload so imported settings appear.
            ModuleScreenCommon.ImportCustomisations();
            // Refresh
            this.Activated();
        }
        #endregion
        #region Listview - Grid




        /// <summary>
        /// button that change all selected rule to wordwrap true
        /// </summary>
        private void btnWordWrap_CheckedChanged(object sender, EventArgs e)
        {
            // Acts on the list-view grid held in ruleModuleCtrl.
            this.ruleModuleCtrl.ultraGrid1_WordWrap();
        }

        /// <summary>
        /// Toggles expanding and collapsing of all rules
        /// </summary>
        private void btnExpandCollapse_Click(object sender, EventArgs e)
        {
            // The Tag holds the current state: "in" switches to "out" and the zoom-in icon,
            // anything else back to "in" and the zoom-out icon; the designer starts it at "in".
            if (ButExpandCollapse.Tag.ToString().Contains("in"))
            {
                ButExpandCollapse.Image = Images.zoom_in;
                ButExpandCollapse.Tag = "out";
            }
            else
            {
                ButExpandCollapse.Tag = "in";
                ButExpandCollapse.Image = Images.zoom_out;
            }
            // The grid is toggled whichever branch ran.
            this.ruleModuleCtrl.ultragrid1_ExpandCollapse();
        }

        /// <summary>
        /// Switches between the detail view and the list view
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Unforced reload before rebuilding the panel for the other view.
            this.ReadServerModuleState();
            // The button text names the view it switches to, so it also records the current view;
            // PopulateRules reads it the same way.
            if (toolStripButton1.Text.Equals("Change to Detail View"))
            {
                // Searches the form's own controls for group controls.
                foreach (RuleGroupControl groupControl in this.Controls.OfType<RuleGroupControl>())
                {
                    groupControl.Visible = true;
                }
                // Only modules with a cached customisation are matched, so a module without one
                // gets no panel content.
                foreach (var customisation in this._customisation_lookup)
                {
                    if (customisation.Key.Identifier == UserProfile.Instance.SessionData.CurrentModule.Identifier)
                    {
                        this.InitRuleGroupsAndRules(customisation.Key, customisation.Value);
                    }
                }
                // Now in detail view, so the button offers the list view.
                toolStripButton1.Text = "Change to List View";
            }
            else
            {
                // remove all rulechangeControls and add the UltraGrid
                foreach (RuleGroupControl groupControl in this.Controls.OfType<RuleGroupControl>())
                {
                    groupControl.Visible = false;
                }
                foreach (var customisation in this._customisation_lookup)
                {
                    if (customisation.Key.Identifier == UserProfile.Instance.SessionData.CurrentModule.Identifier)
                    {
                        // Rebuilds the panel as the single grid control for the current module.
                        this.InitRuleGroupsAndRulesList(customisation.Key, customisation.Value);
                    }
                }
                // Now in list view, so the button offers the detail view.
                toolStripButton1.Text = "Change to Detail View";
            }
        }
        #endregion

        private void PopulateRules()
        {
            // Unforced: the lookups are reread only if the server hash changed.
            PopulateRules(false);
        }
        /// <summary>
        /// Rebuilds the panel for the session's current module in whichever view the toggle button
        /// indicates.
        /// </summary>
        private void PopulateRules(bool refresh)
        {
            // Very important to clear any rule change as changes come from the server
            this.ChangedRulesAndGroups.Clear();

            // With refresh true the reload is forced.
            this.ReadServerModuleState(refresh);

            // RuleModules are not created on the client and fully loaded
            // until the Rule Configuration screen is activated:
            string moduleIdentifier = UserProfile.Instance.SessionData.CurrentModule.Identifier;

            // If the current module is not in the lookup, the panel keeps its previous content.
            if (this._rule_module_lookup.ContainsKey(moduleIdentifier))
            {

                RuleModule rule_module = this._rule_module_lookup[moduleIdentifier];
                ReportCustomisation customisation = null;
                // The customisation stays null for an inactive module with none from the server.
                this._customisation_lookup.TryGetValue(rule_module, out customisation);

                // This text means the detail view is showing.
                if (toolStripButton1.Text.Equals("Change to List View"))
                {
                    this.InitRuleGroupsAndRules(rule_module, customisation);
                }
                else
                {
                    this.InitRuleGroupsAndRulesList(rule_module, customisation);
                }
            }
        }

    }
}
