/*
 * Shows rule modules as checkable controls grouped by product in a top-down scrolling flow panel,
 * and lets callers set and read selection and per-module status. AddModules builds one group
 * control per product and then checks the modules whose ids it was given. Groups are appended, so
 * Clear must be called first to replace what is shown. Every query and bulk action walks the group
 * controls held by the flow panel, so the panel's children are the only record of which modules
 * are shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls.InnerControls;

namespace BriveTor.ASM.Controls
{
    public partial class ModuleOverviewPanel : UserControl
    {
        /// <summary>
        /// Applied to all four sides of each group control built in AddGroupModuleControls.
        /// </summary>
        private const int GroupControlMargin = 10;
        
        public ModuleOverviewPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read only when groups are built, so it must be set before AddModules; groups already
        /// shown keep the value they were created with.
        /// </summary>
        public bool ShowStatusMode { get; set; }

        #region Methods

        /// <summary>
        /// moduleDetails is handed to every group as it is built. With showStackCustomReports
        /// false, modules whose Stack flag is set are dropped before grouping.
        /// </summary>
        public void AddModules(List<RuleModule> modules, List<int> selectedModuleIds, Dictionary<int, string> moduleDetails = null, bool showStackCustomReports = true)
        {
            AddGroupModuleControls(modules, moduleDetails, showStackCustomReports);
            SelectModuleControls(selectedModuleIds);
        }

        public List<RuleModule> GetModules()
        {
            return GetGroupControls().SelectMany(g => g.GetModuleControls().Select(mc => mc.Module)).ToList();
        }

        public List<RuleModule> GetSelectedModules()
        {
            return GetGroupControls().SelectMany(g => g.GetSelectedModules()).ToList();
        }

        public void SelectAll()
        {
            SelectGroups();
        }

        public void DeselectAll()
        {
            DeselectGroups();
        }

        public void InvertSelection()
        {
            InvertSelectionInGroups();
        }

        public void Clear()
        {
            moduleGroupPanel.Controls.Clear();
        }

        /// <summary>
        /// Mark the Module with a given ID as completed/done/success
        /// </summary>
        /// <param name="moduleId"></param>
        public void MarkModuleAsCompleted(int moduleId)
        {
            // An id that is not shown is ignored. If an id appears more than once, only the first
            // control in group order is changed.
            ModuleControl module = GetModuleControlById(moduleId);
            if (module != null)
            {
                module.SetCompletedStatus();
            }
        }

        /// <summary>
        /// Mark the Module with a given id as busy
        /// </summary>
        public void SetModuleAsBusy(int moduleId, string statusInfo)
        {
            ModuleControl module = GetModuleControlById(moduleId);
            if (module != null)
            {
                module.SetBusyStatus(statusInfo);
            }
        }

        /// <summary>
        /// Every shown module's details are hidden first, so a module missing from the dictionary
        /// loses any earlier details. The dictionary must not be null, since ContainsKey is called
        /// on it for each module.
        /// </summary>
        public void SetDetailsForModules(Dictionary<int, string> modulesDetails)
        {
            foreach (ModuleControl module in GetAllModuleControls())
            {
                module.ShowDetails = false;
                if (modulesDetails.ContainsKey(module.Module.Id))
                {
                    module.ShowDetails = true;
                    module.DetailsText = modulesDetails[module.Module.Id];
                }
            }
        }

        #endregion

        #region Events

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Lays the groups out again in the flow panel after this control is resized.
            moduleGroupPanel.PerformLayout();
        }

        #endregion

        #region Private

        private void AddGroupModuleControls(List<RuleModule> modules, Dictionary<int, string> moduleDetails, bool showStacks)
        {
            List<RuleModule> modulesToShow = showStacks ? modules : modules.Where(m => !m.Stack).ToList();

            List<List<RuleModule>> groupedModules = GetGroupedModules(modulesToShow);
            foreach (List<RuleModule> modulesInGroup in groupedModules)
            {
                if (modulesInGroup.Any())
                {
                    // The group heading is the product name of its first module; grouping makes
                    // every module in the list share that name.
                    ModuleGroupControl groupControl = new ModuleGroupControl(modulesInGroup[0].ProductName, modulesInGroup, ShowStatusMode, moduleDetails);
                    groupControl.Margin = new Padding(GroupControlMargin);

                    moduleGroupPanel.Controls.Add(groupControl);
                }    
            }
        }

        private void SelectModuleControls(List<int> selectedModuleIds)
        {
            // A null list leaves every checkbox unchanged. Ids are only checked here, never
            // unchecked, so earlier checks remain.
            if (selectedModuleIds == null)
            {
                return;
            }
            IEnumerable<ModuleControl> moduleControls = GetGroupControls().SelectMany(g => g.GetModuleControls());
            foreach (ModuleControl moduleControl in moduleControls)
            {
                int moduleId = moduleControl.Module.Id;
                if (selectedModuleIds.Contains(moduleId))
                {
                    moduleControl.CheckState = CheckState.Checked;
                }
            }
        }

        private List<List<RuleModule>> GetGroupedModules(List<RuleModule> modules)
        {
            List<List<RuleModule>> groupedModules = new List<List<RuleModule>>();
            // Groups are ordered by product name and modules by name within each group. Given
            // (product, name) pairs (Y, "b"), (X, "z") and (Y, "a"), the result is [["z"], ["a",
            // "b"]].
            var modGroups = from m in modules group m by m.ProductName into g orderby g.Key select g;
            foreach (var group in modGroups)
            {
                groupedModules.Add(group.OrderBy(m => m.Name).ToList());
            }
            return groupedModules;
        }

        private void SelectGroups()
        {
            GetGroupControls().ForEach(g => g.SelectAll());
        }

        private void DeselectGroups()
        {
            GetGroupControls().ForEach(g => g.DeselectAll());
        }

        private void InvertSelectionInGroups()
        {
            GetGroupControls().ForEach(g => g.InvertSelection());
        }

        private List<ModuleGroupControl> GetGroupControls()
        {
            // Cast requires every child of the flow panel to be a ModuleGroupControl; any other
            // control added to it makes the next query throw InvalidCastException.
            return moduleGroupPanel.Controls.Cast<ModuleGroupControl>().ToList();
        }

        private ModuleControl GetModuleControlById(int moduleId)
        {
            return GetAllModuleControls().FirstOrDefault(m => m.Module.Id == moduleId);
        }

        private IEnumerable<ModuleControl> GetAllModuleControls()
        {
            return GetGroupControls().SelectMany(g => g.GetModuleControls());
        }

        #endregion
    }
}
