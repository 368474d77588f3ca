using System.Collections.Generic;
using System.Windows.Forms;

using BriveTor.ASM.Common;
using BriveTor.ASM.Common;
using RuleModule = BriveTor.ASM.Common.WebServices.RuleModule;
using System.Windows.Forms.Design;


namespace BriveTor.ASM.Common.Client.Controls
{
    /// <summary>
    /// Hosts a ComboBox in a ToolStrip or StatusStrip. The list holds display strings, and
    /// _ruleModules maps each string back to its RuleModule.
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.StatusStrip | ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripModulesComboBox : ToolStripControlHost
    {
        private RuleModule Overview_summary_module;
        private RuleModule Forward_path_module;
        private RuleModule All_module;
        /// <summary>
        /// Keys are the exact strings placed in the list. Entries are overwritten but never
        /// removed, so keys from earlier loads stay after a refresh.
        /// </summary>
        private Dictionary<string, RuleModule> _ruleModules = new Dictionary<string, RuleModule>();

        // Call the base constructor passing in a ComboBox instance.
        public ToolStripModulesComboBox()
            : base(new ComboBox())
        {
            ComboBox cbo = Control as ComboBox;
            cbo.Format += new ListControlConvertEventHandler(ModulesComboBox_Format);

            // Default to the DropDownList style.
            cbo.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        // Expose specific properties and events (the minimum necessary).
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ComboBox MyComboBox
        {
            get { return Control as ComboBox; }
        }

        public object SelectedItem
        {
            // Returns the RuleModule behind the selected text, not the text itself, and null while
            // nothing is selected.
            get { return MyComboBox.SelectedIndex < 0 ? null : _ruleModules[MyComboBox.Items[MyComboBox.SelectedIndex].ToString()]; }
        }

        public void InitModuleList(bool add_overview, bool add_forward_path, bool add_all, RuleModule[] modules, bool has_forwardpath_manager) {

            // Each special module is built on the first call that asks for it and reused by later
            // calls, even if later flags differ.
            if (Overview_summary_module == null) {
                if (add_overview) {
                    Overview_summary_module = new RuleModule();
                    Overview_summary_module.Identifier = "overview_summary";
                    Overview_summary_module.Name = " Overview Summary";
                    Overview_summary_module.ProductName = " Overview Summary";    // Space at start ensures this module will appear at the top of the list (if sorting takes place)
                }
            }

            if (Forward_path_module == null) {
                if (add_forward_path) {
                    Forward_path_module = new RuleModule();
                    Forward_path_module.Identifier = "forward_path";
                    Forward_path_module.Name = "Forward Path";
                    Forward_path_module.ProductName = Forward_path_module.Name;
                }
            }

            if (All_module == null) {
                if (add_all) {
                    All_module = new RuleModule();
                    All_module.Identifier = "all_modules";
                    // Name is empty, so this entry is shown and keyed by ProductName instead.
                    All_module.Name = "";
                    All_module.ProductName = "All Reports";
                }
            }

            // Clear the items first just in case user has clicked "Refresh" button
            MyComboBox.DataSource = null;
            MyComboBox.Items.Clear();

            if (modules != null) {

                Logger.Info("{0} modules loaded into the system.", modules.Length);

                // An empty array leaves the list empty with no special entries, so SelectedItem
                // stays null.
                if (modules.Length > 0) {

                    #region Ensure custom module(s) appear last
                    this.MyComboBox.Items.Clear();

                    // add all the reports in a list initially
                    foreach (RuleModule module in modules)
                    {
                        // The text must match the dictionary key exactly. Two modules with the
                        // same ProductName and Name add two items but keep only the later module.
                        this.MyComboBox.Items.Add(module.ProductName + ": " + module.Name);
                        _ruleModules[module.ProductName + ": " + module.Name] = module;
                    }

                    // order the list by ascending order
                    this.MyComboBox.Sorted = true;

                    // turn sorting off again so the entries below can be inserted at the top
                    this.MyComboBox.Sorted = false;
                    #endregion

                    // Having sorted the reports, add the Overview Summary, Forward Path and
                    // All Reports entries first. The rest of the reports stay in sorted order

                    int progress = 0;

                    if (add_overview) {
                        // progress counts the entries already placed at the top, keeping the order
                        // Overview, Forward Path, All; with all three, All Reports lands at index
                        // 2.
                        this.MyComboBox.Items.Insert(progress++, Overview_summary_module.Name);
                        _ruleModules[Overview_summary_module.Name] = Overview_summary_module;
                    }

                    try {

                        if (add_forward_path) { 
                         
                            // Forward Path is listed only when a forward path manager exists as
                            // well as the flag being set.
                            if (has_forwardpath_manager) {
                                this.MyComboBox.Items.Insert(progress++, Forward_path_module.Name);
                                _ruleModules[Forward_path_module.Name] = Forward_path_module;
                            }
                        }
                    }
                    catch {}

                    if (add_all) {
                        this.MyComboBox.Items.Insert(progress++, All_module.ProductName);
                        _ruleModules[All_module.ProductName] = All_module;
                    }

                    // Select the first entry in the list
                    this.MyComboBox.SelectedItem = this.MyComboBox.Items[0];
                }
            }
        }

        /// <summary>
        /// Shows a bound RuleModule as "ProductName: Name", the same form used for the list keys.
        /// </summary>
        private void ModulesComboBox_Format(object sender, ListControlConvertEventArgs e) {

            // Change the formatting of the textual display in the combobox
            RuleModule _rm = (RuleModule)e.ListItem;
            if (_rm != null)
            {
                e.Value = _rm.ProductName + ": " + _rm.Name;
            }
        }
    }
}
