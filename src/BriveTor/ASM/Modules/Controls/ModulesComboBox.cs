/*
 * A combo box that lists rule modules, each shown as product name and module name. InitModuleList
 * fills it from the licensed active modules in sorted order and can put special entries on top:
 * overview summary, forward path and all reports. InitModuleListForProducts fills it from product
 * descriptions instead. Both end in ControlDisplayInit, which selects the first entry.
 * ShowOnlyModuleofType then removes entries by desktop or web type, and SelectModule and the two
 * properties set or read the selection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Extensions.Analysis;
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Common.Reporting;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Modules.Controls
{
    internal class ModulesComboBox : ComboBox
    {
        /// <summary>
        /// Identifiers of the three special entries; ShowOnlyModuleofType matches them so these
        /// entries are kept for every module type.
        /// </summary>
        private const string IdentifierOverviewSummary = "overview_summary";
        private const string IdentifierForwardPath = "forward_path";
        private const string IdentifierAllModules = "all_modules";
        /// <summary>
        /// Each special entry is created the first time its flag is requested and reused by later
        /// calls to InitModuleList.
        /// </summary>
        private RuleModule Overview_summary_module = null;
        private RuleModule Forward_path_module = null;
        private RuleModule All_module = null;

        public ModulesComboBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Rebuilds the list, and each flag both creates its special entry if needed and inserts
        /// it. With all three flags true the order is Overview Summary, Forward Path, All Reports,
        /// then the licensed modules in sorted order. If no licensed modules come back, the list is
        /// left empty and nothing is selected.
        /// </summary>
        public void InitModuleList(bool add_overview, bool add_forward_path, bool add_all)
        {
            if (Overview_summary_module == null)
            {
                if (add_overview)
                {
                    Overview_summary_module = new RuleModule
                    {
                        Identifier = IdentifierOverviewSummary,
                        Name = " Overview Summary",
                        ProductName = " Overview Summary"
                    };
                }
            }
            if (Forward_path_module == null)
            {
                if (add_forward_path)
                {
                    Forward_path_module = new RuleModule
                    {
                        Identifier = IdentifierForwardPath,
                        Name = "Forward Path"
                    };
                    Forward_path_module.ProductName = Forward_path_module.Name;
                }
            }
            if (All_module == null)
            {
                if (add_all)
                {
                    All_module = new RuleModule
                    {
                        Identifier = IdentifierAllModules,
                        Name = ""
                    };
                    // Name stays empty, so the Format handler shows this entry as "All Reports: ".
                    All_module.ProductName = "All Reports";
                }
            }

            RuleModule[] licensedModules = ModuleFacade.GetLicensedActiveModulesWithStacks().ToArray();
            this.Items.Clear();
            if (licensedModules != null)
            {
                Logger.Info("{0} modules loaded into the system.", licensedModules.Length);

                if (licensedModules.Length > 0)
                {
                    Items.Clear();

                    foreach (RuleModule licensedModule in licensedModules)
                    {
                        this.Items.Add(licensedModule);
                    }
                    // Sorting is switched on once to order the licensed modules. It is then
                    // switched off so the Insert calls below put the special entries at the top
                    // instead of at a sorted position.
                    Sorted = true;
                    Sorted = false; // need to refresh the view in the ComboBox with the correct item position.
                    {
                        // index advances after each insert, so the chosen special entries keep
                        // their fixed order.
                        int index = 0;
                        if (add_overview)
                        {
                            Items.Insert(index++, Overview_summary_module);
                        }
                        try
                        {
                            if (add_forward_path)
                            {
                                Items.Insert(index++, Forward_path_module);
                            }
                        }
                        catch { }
                        if (add_all)
                        {
                            Items.Insert(index++, All_module);
                        }
                        ControlDisplayInit();

                    } 
                }
            }
        }

        /// <summary>
        /// Replaces the items with one entry per product. Each entry's display name comes from the
        /// ReportHelper.UnknownTypeReports entry whose key equals the product id, and First throws
        /// if no entry matches. The first item is selected before Sorted is turned on, so the sort
        /// runs after that selection.
        /// </summary>
        public void InitModuleListForProducts(List<IModuleProductInfo> products)
        {
            Items.Clear();
            foreach (var product in products)
            {
                var ruleModule = new RuleModule
                    {
                        Identifier = product.Id,
                        ProductName = product.Name,
                        Name = ReportHelper.UnknownTypeReports.First(kv => kv.Key == product.Id).Value.ReportTitle
                    };
                Items.Add(ruleModule);
            }

            if (Items.Count > 0)
            {
                ControlDisplayInit();
                Sorted = true;
            }
        }

        /// <summary>
        /// Binds the display to Name and the value to Identifier, then selects the first item; both
        /// callers only reach this when Items is not empty.
        /// </summary>
        private void ControlDisplayInit()
        {
            this.DisplayMember = "Name";
            this.ValueMember = "Identifier";
            SelectedItem = Items[0];
            this.SelectedValue = ((RuleModule)Items[0]).Id;
        }

        /// <summary>
        /// Selects the first item whose Identifier equals the argument; with no match the current
        /// selection is kept.
        /// </summary>
        public void SelectModule(string moduleIdentifier)
        {
            foreach (RuleModule licensedModule in this.Items)
            {
                if (licensedModule.Identifier == moduleIdentifier)
                {
                    SelectedItem = licensedModule;
                    return;
                }
            }
        }
        public string SelectedModuleIdentifier
        {
            get
            {
                return (SelectedModule).Identifier;
            }
            
        }
        /// <summary>
        /// Null when nothing is selected or the selected item is not a RuleModule.
        /// </summary>
        public RuleModule SelectedModule
        {
            get
            {
                return SelectedItem as RuleModule;
            }
        }

        /// <summary>
        /// Removes modules of the other kind. Desktop drops modules whose product is the WebApp
        /// Compatibility Manager, and Web drops all the others. Special entries and modules with
        /// OpenQuery set are always kept, and None or any other type removes nothing.
        /// </summary>
        public void ShowOnlyModuleofType(ModuleType moduleType)
        {
            if (moduleType == ModuleType.None)
            {
                return;
            }
            // The loop walks a copy, so removing from Items does not disturb the enumeration.
            List<RuleModule> moduleList = this.Items.Cast<RuleModule>().ToArray().ToList();
            foreach (RuleModule licensedModule in moduleList)
            {
                if (licensedModule.Identifier != IdentifierAllModules
                    && licensedModule.Identifier != IdentifierForwardPath
                    && licensedModule.Identifier != IdentifierOverviewSummary
                    && licensedModule.OpenQuery == false)
                {
                    bool isWebAppModule = licensedModule.ProductName == "WebApp Compatibility Manager";
                    if ((moduleType == ModuleType.Desktop && isWebAppModule == true)
                        || (moduleType == ModuleType.Web && isWebAppModule == false))
                    {
                        this.Items.Remove(licensedModule);
                    }
                }
            }
            // Make sure we are not left with a null selection!
            if (this.SelectedItem == null && this.Items.Count > 0)
            {
                this.SelectedItem = this.Items[0];
            }
        }


        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.ModulesComboBox_Format);

            this.ResumeLayout(false);

        }

        /// <summary>
        /// Shows each item as "ProductName: Name", for example "Forward Path: Forward Path" for the
        /// forward path entry.
        /// </summary>
        private void ModulesComboBox_Format(object sender, ListControlConvertEventArgs e)
        {
            var module = (RuleModule)e.ListItem;
            if (module != null)
            {
                e.Value = (module.ProductName + ": " + module.Name);
            }
        }

    }
}
