using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Administration
{
    /// <summary>
    /// A panel listing rule modules under their product (group) headings, one radio button or
    /// check box per module (named after the module's identifier, tagged with the module).
    /// </summary>
    public class ModuleGroupControl : UserControl
    {
        public delegate void RadClick(object sender, EventArgs e);

        /// <summary>
        /// Raised when a module's radio button becomes checked
        /// </summary>
        public event RadClick OnRadClick;

        /// <summary>
        /// Orders modules by product, then by name
        /// </summary>
        public static readonly Comparison<RuleModule> ModuleGroupComparer = delegate(RuleModule a, RuleModule b)
        {
            // Comparison is case-insensitive in the current culture; string.Compare orders a null
            // product or name before any string.
            int byGroup = string.Compare(a.ProductName, b.ProductName, StringComparison.CurrentCultureIgnoreCase);
            return byGroup != 0 ? byGroup : string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase);
        };

        private readonly FlowLayoutPanel pnlContext = new FlowLayoutPanel();
        private readonly List<ButtonBase> contextControls = new List<ButtonBase>();

        public ModuleGroupControl()
        {
            pnlContext.Dock = DockStyle.Fill;
            pnlContext.FlowDirection = FlowDirection.TopDown;
            pnlContext.WrapContents = false;
            pnlContext.AutoScroll = true;
            Controls.Add(pnlContext);
        }

        /// <summary>
        /// The modules sorted by product, then by name
        /// </summary>
        public static List<RuleModule> SortModulesByGroup(List<RuleModule> modules)
        {
            // Sorting a copy leaves the caller's list in its order; List.Sort is unstable, so
            // modules equal by product and name may come in any order.
            List<RuleModule> sorted = new List<RuleModule>(modules);
            sorted.Sort(ModuleGroupComparer);
            return sorted;
        }

        public void ClearControls()
        {
            pnlContext.Controls.Clear();
            contextControls.Clear();
        }

        /// <summary>
        /// Adds a control of the given type (RadioButton or CheckBox) for each module, under its product's heading
        /// </summary>
        public void CreateContext(List<RuleModule> modules, bool selected, Type controlType, bool showGroups)
        {
            // Controls are appended, not replaced; call ClearControls first to rebuild the list.
            AddModules(SortModulesByGroup(modules), selected, controlType, showGroups);
        }

        /// <summary>
        /// Replaces the controls with a check box for each module, in the order given
        /// </summary>
        public void CreateContextUnsorted(IEnumerable<RuleModule> modules, bool selected)
        {
            ClearControls();
            AddModules(modules, selected, typeof(CheckBox), true);
        }

        public IEnumerable<Control> GetContextControlEnumerator()
        {
            return contextControls.Cast<Control>();
        }

        /// <summary>
        /// The first module control that is checked, or the first one if none is
        /// </summary>
        public Control GetInitialCheckedControl()
        {
            // Null when no module controls have been added.
            return contextControls.FirstOrDefault(IsChecked) ?? contextControls.FirstOrDefault();
        }

        public RuleModule[] GetSelectedModules()
        {
            // Every module control's Tag holds its RuleModule, set in AddModules.
            return contextControls.Where(IsChecked).Select(c => (RuleModule)c.Tag).ToArray();
        }

        public void SelectAll()
        {
            // Only check boxes are changed; radio buttons keep their state.
            contextControls.OfType<CheckBox>().ToList().ForEach(c => c.Checked = true);
        }

        public void DeselectAll()
        {
            contextControls.OfType<CheckBox>().ToList().ForEach(c => c.Checked = false);
        }

        /// <summary>
        /// Checks the control of the module with the given identifier
        /// </summary>
        public void SelectModule(string identifier)
        {
            // Controls are named after the module identifier, so every control with that
            // identifier is checked, and an unknown one changes nothing.
            contextControls.OfType<CheckBox>().Where(c => c.Name == identifier).ToList().ForEach(c => c.Checked = true);
        }

        public void InvertSelection()
        {
            contextControls.OfType<CheckBox>().ToList().ForEach(c => c.Checked = !c.Checked);
        }

        private void AddModules(IEnumerable<RuleModule> modules, bool selected, Type controlType, bool showGroups)
        {
            string group = null;
            foreach (RuleModule module in modules)
            {
                // A heading starts each run of modules with the same product, so only input sorted
                // by product gets one heading per product.
                if (showGroups && (group == null || module.ProductName != group))
                {
                    group = module.ProductName ?? string.Empty;
                    // Headings go only into the panel, never into contextControls, so selection
                    // and enumeration see module controls alone.
                    pnlContext.Controls.Add(new Label { Text = group, AutoSize = true, Font = new Font(Font, System.Drawing.FontStyle.Bold), Margin = new Padding(3, 8, 3, 3) });
                }

                // controlType must be a ButtonBase with a public parameterless constructor; a type
                // that is neither RadioButton nor CheckBox never counts as checked.
                ButtonBase control = (ButtonBase)Activator.CreateInstance(controlType);
                control.Name = module.Identifier;
                control.Text = module.Name;
                control.Tag = module;
                control.AutoSize = true;
                RadioButton radio = control as RadioButton;
                if (radio != null)
                {
                    radio.Checked = selected;
                    // Subscribing after the initial Checked is set keeps the initial selection
                    // from raising OnRadClick.
                    radio.CheckedChanged += Radio_CheckedChanged;
                }
                CheckBox check = control as CheckBox;
                if (check != null)
                {
                    check.Checked = selected;
                }
                contextControls.Add(control);
                pnlContext.Controls.Add(control);
            }
        }

        private void Radio_CheckedChanged(object sender, EventArgs e)
        {
            // Only the button that becomes checked raises OnRadClick, not the one that is
            // unchecked.
            if (((RadioButton)sender).Checked && OnRadClick != null)
            {
                OnRadClick(sender, e);
            }
        }

        private static bool IsChecked(ButtonBase control)
        {
            RadioButton radio = control as RadioButton;
            CheckBox check = control as CheckBox;
            return (radio != null && radio.Checked) || (check != null && check.Checked);
        }
    }
}
