using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Modules
{
    /// <summary>
    /// Configure - Modules - Management: the installed licensed modules, each of which can be made active or inactive
    /// </summary>
    public partial class ModulesManagementForm : BaseForm
    {
        public ModulesManagementForm() : base(UIHelper.HelpMapping.ModulesManagementForm)
        {
            InitializeComponent();
        }

        public override void Activated()
        {
            base.Activated();
            LoadModules();
        }

        /// <summary>
        /// Reads the licensed modules
        /// </summary>
        private void LoadModules()
        {
            gridModules.Rows.Clear();
            foreach (RuleModule module in ModuleFacade.GetLicensedModules())
            {
                // Values are given in column order: Active, Module, Product, Version, Description.
                // The row Tag keeps the loaded module so Save can compare against it.
                int index = gridModules.Rows.Add(module.Active, module.Name, module.ProductName, module.Version, module.Description);
                gridModules.Rows[index].Tag = module;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // EndEdit commits a checkbox that is still being edited. Without it, the last click
            // would not be in the cell Value yet.
            gridModules.EndEdit();

            // Only rows whose checkbox differs from the loaded Active flag are sent, keyed by
            // module Id. If an Id repeats, the last row wins.
            var changed = new Dictionary<int, bool>();
            foreach (DataGridViewRow row in gridModules.Rows)
            {
                var module = (RuleModule)row.Tag;
                bool active = Convert.ToBoolean(row.Cells[colActive.Index].Value);
                if (active != module.Active)
                    changed[module.Id] = active;
            }

            // Nothing is sent when no checkbox changed. The grid is reloaded either way, so it
            // shows the stored state.
            if (changed.Count > 0)
                ModuleFacade.SetLicencedActiveModules(changed, true);
            LoadModules();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadModules();
        }
    }
}
