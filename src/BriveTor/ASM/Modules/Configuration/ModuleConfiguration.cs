/*
 * Shows one rule module's rule groups and their rules in a two-band grid. In it the user enables
 * groups and rules, overrides a rule's RAG rating, and picks an action and an action detail for
 * each rule. The constructor loads the module's action info pack, fills the tables behind the two
 * action drop-downs, builds the grid columns and groups (including image columns from the
 * attribute lookup), and adds the rows. Cell edits update the bound Rule, RuleGroup or action
 * choice objects, record them, set dirty flags and raise OnListRuleGroupChanged. SaveEnabled then
 * runs a save step only for each flag that is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

using BriveTor.ASM.Administration;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Modules.Controls;
using BriveTor.ASM.Profiles;

using Action = BriveTor.ASM.Common.WebServices.Action;
using Attribute = BriveTor.ASM.Common.WebServices.Attribute;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Rule = BriveTor.ASM.Common.WebServices.Rule;
using Size = System.Drawing.Size;


namespace BriveTor.ASM.Modules.Configuration
{
    /// <summary>
    /// Pending edits live in the change lists and the four dirty flags. The cell-change handlers
    /// set them, and the matching save steps behind SaveEnabled consume them.
    /// </summary>
    internal class ModuleConfiguration : UserControl, ISaveEnabled
    {
        /// <summary>
        /// Set of action texts checked by ActionExists during a rule cell change; a match adds the
        /// row's rule to SelectedRules.
        /// </summary>
        private readonly HashSet<string> Actions = new HashSet<string>();
        /// <summary>
        /// Editor component for the rules band's Action column; its choices come from the
        /// _ut_actions value list assigned at the end of the constructor.
        /// </summary>
        private readonly UltraComboEditor actionCombo;

        /// <summary>
        /// The '+' buttons are placed inside the drop-downs. Both route to btn_action_admin_Click,
        /// which forwards the context captured when the drop-down opened.
        /// </summary>
        private readonly Button btn_action_admin;
        private readonly Button btn_subaction_admin;

        /// <summary>
        /// Child bands of the data source's root band; index 0 is the rules band whose columns the
        /// constructor defines.
        /// </summary>
        private readonly UltraDataBandsCollection ruleBand;

        /// <summary>
        /// Back the Action and Action Detail drop-downs. CreateActions and CreateSubActions add the
        /// columns and PopulateActions adds the rows, all before the drop-downs are bound.
        /// </summary>
        private readonly DataTable _actions_datatable = new DataTable();
        private readonly DataTable _subactions_datatable = new DataTable();

        /// <summary>
        /// Value lists for the rules band's Action and Action Detail columns. Every row carries
        /// images in its Sel and Sug cells; BeforeDropDown hides them per row to mark the current
        /// and suggested choices.
        /// </summary>
        private readonly UltraDropDownOverride _ut_actions = new UltraDropDownOverride("btn_action_admin");
        private readonly UltraDropDownOverride _ut_subactions = new UltraDropDownOverride("btn_subaction_admin");

        /// <summary>
        /// Holds the module's actions, sub-actions, complexities, suggestions and per-rule choices.
        /// Lookups read it, action edits change its Chosen entries in place, and SaveActions sends
        /// it back.
        /// </summary>
        private ActionInfoPack _actioninfopack;

        /// <summary>
        /// Context of the row whose Action or Action Detail drop-down last opened; a '+' click
        /// passes it to OnActionAdminClick.
        /// </summary>
        private ActionAdminContext _lastactionadmincontext;

        /// <summary>
        /// Image order matters because code picks images by index. Indexes 0-2 are rag_0, rag_5 and
        /// rag_10, 3 is rag_99, 4 and 5 are select_off and select_on, and 6 is address_book2.
        /// </summary>
        private readonly ImageList _imageList = new ImageList();

        /// <summary>
        /// Editor for the Custom RAG column; its item values 0, 1 and 2 line up with
        /// VALUE_GREEN_RAG, VALUE_AMBER_RAG and VALUE_RED_RAG.
        /// </summary>
        private UltraComboEditor customCombo;

        /// <summary>
        /// Signature of OnActionAdminClick: the clicked button and event data, plus the captured
        /// row context and this control's RuleModuleID.
        /// </summary>
        public delegate void ActionAdminClick(object sender, EventArgs e, ActionAdminContext aac, int RuleModuleID);

        /// <summary>
        /// Builds only the designer layout; the grid columns, drop-downs, change lists and action
        /// data are set up by the other constructor.
        /// </summary>
        public ModuleConfiguration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets one RuleExtender per Custom RAG edit, in edit order and possibly several for the
        /// same rule. SaveCustomisations replays them in that order and then starts a new list.
        /// </summary>
        private List<RuleExtender> ChangedRules { get; set; }

        /// <summary>
        /// Rules whose Enabled flag or action text was edited; each rule appears once, and
        /// SaveRules sends the whole list in one call.
        /// </summary>
        public List<Rule> SelectedRules { get; set; }

        /// <summary>
        /// Rule groups whose Enabled flag was edited; SaveGroups saves them one by one.
        /// </summary>
        public List<RuleGroup> ChangedRuleGroups { get; set; }

        /// <summary>
        /// Copied from the module in the constructor; RuleModuleID goes out with OnActionAdminClick
        /// and SaveActions.
        /// </summary>
        public int RuleModuleID { get; private set; }
        public string RuleModuleIdentifier { get; private set; }
        private RuleModule CurrentModule { get; set; }

        /// <summary>
        /// Replacing the pack changes what the lookups and SaveActions use, then repaints the
        /// control. The drop-down tables filled in the constructor are not rebuilt.
        /// </summary>
        public ActionInfoPack ActionInfoPack
        {
            get { return _actioninfopack; }
            set
            {
                _actioninfopack = value;
                Refresh();
            }
        }

        /// <summary>
        /// Dirty flags read by SaveEnabled; SaveCustomisations, SaveGroups and SaveRules each clear
        /// their own flag.
        /// </summary>
        private bool RuleGroupsChanged { get; set; }

        private bool CustomisedChanged { get; set; }

        private bool RulesChanged { get; set; }

        /// <summary>
        /// Outside code can mark the actions as changed, but only this class reads the flag.
        /// </summary>
        public bool ActionsChanged { private get; set; }

        private ReportCustomisation Customisation { get; set; }

        /// <summary>
        /// Order matters here. The action pack must be loaded before PopulateActions reads it, and
        /// the DataTables need their columns before rows are added. Attribute columns must be in
        /// the data source before the grid is bound, parent groups must exist before child columns
        /// move into them, and rows are added only once the layout is complete.
        /// </summary>
        public ModuleConfiguration(RuleModule ruleModule, IEnumerable<RuleGroup> ruleGroups,
            Dictionary<string, List<Rule>> rules_lookup, ReportCustomisation cust, Dictionary<string, List<Attribute>> attributes_lookup)
        {
            InitializeComponent();

            LoadActionPack(ruleModule);
            CreateActions();                                                                          
            CreateSubActions();
            PopulateActions();

            RuleModuleID = ruleModule.Id;
            RuleModuleIdentifier = ruleModule.Identifier;

            // Column keys used below exist only once the table is bound, so SetDataBinding comes
            // before the layout settings. The Sel and Action widths (30 and 190) also decide where
            // AfterColPosChanged puts the '+' button.
            _ut_actions.BeforeDropDown += _ut_actions_BeforeDropDown;
            _ut_actions.SetDataBinding(_actions_datatable, null);
            _ut_actions.ValueMember = "ActionID";
            _ut_actions.DisplayMember = "Action";
            _ut_actions.DisplayLayout.BorderStyle = UIElementBorderStyle.None;
            _ut_actions.AfterColPosChanged += _ut_actions_AfterColPosChanged;
            _ut_actions.DisplayLayout.Bands[0].Columns["Sel"].CellAppearance.ImageHAlign = HAlign.Center;
            _ut_actions.DisplayLayout.Bands[0].Columns["Sel"].Width = 30;
            _ut_actions.DisplayLayout.Bands[0].Columns["Action"].Width = 190;
            _ut_actions.DisplayLayout.Bands[0].Columns["Description"].Width = 250;
            _ut_actions.DisplayLayout.Bands[0].Columns["Description"].CellActivation = Activation.NoEdit;
            _ut_actions.DisplayLayout.Bands[0].Columns["ActionRAG"].Width = 20;
            _ut_actions.DisplayLayout.Bands[0].Columns["ActionID"].Hidden = true;

            // The '+' button is added to the drop-down's own controls, so it shows over the list
            // when the list opens.
            btn_action_admin = new Button { Name = "btn_action_admin", Size = new Size(18, 18), Font = new Font("Rod", 8.25F), Text = "+", Padding = new Padding(1, 0, 0, 0), Margin = new Padding(0) };
            btn_action_admin.Click += btn_action_admin_Click;
            _ut_actions.Controls.Add(btn_action_admin);

            // Same pattern for the sub-action list: bind first, then style by column key. ActionID
            // and SubActionID stay hidden; they serve for filtering and as the stored value.
            _ut_subactions.BeforeDropDown += _ut_subactions_BeforeDropDown;
            _ut_subactions.SetDataBinding(_subactions_datatable, null);
            _ut_subactions.ValueMember = "SubActionID";
            _ut_subactions.DisplayMember = "Detail";
            _ut_subactions.DisplayLayout.Bands[0].Columns["Sel"].CellAppearance.ImageHAlign = HAlign.Center;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Sug"].CellAppearance.ImageHAlign = HAlign.Center;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Action"].CellAppearance.TextTrimming = TextTrimming.Word;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Detail"].CellAppearance.TextTrimming = TextTrimming.Word;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Description"].CellAppearance.TextTrimming = TextTrimming.Word;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Sel"].Width = 30;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Sug"].Width = 30;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Action"].Width = 150;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Detail"].Width = 250;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Description"].Width = 250;
            _ut_subactions.DisplayLayout.Bands[0].Columns["Description"].CellActivation = Activation.NoEdit;
            _ut_subactions.DisplayLayout.Bands[0].Columns["SubActionID"].Hidden = true;
            _ut_subactions.DisplayLayout.Bands[0].Columns["ActionID"].Hidden = true;

            btn_subaction_admin = new Button { Name = "btn_subaction_admin", Size = new Size(18, 18), Font = new Font("Rod", 8.25F), Text = "+", Padding = new Padding(1, 0, 0, 0), Margin = new Padding(0) };
            // The sub-action button shares the handler; what it reports depends on which drop-down
            // last set the context.
            btn_subaction_admin.Click += btn_action_admin_Click;
            _ut_subactions.Controls.Add(btn_subaction_admin);

            _ut_subactions.Refresh();

            // Change tracking starts empty for this module.
            ChangedRules = new List<RuleExtender>();
            ChangedRuleGroups = new List<RuleGroup>();

            Images.rag_0.Tag = "GREEN";
            Images.rag_5.Tag = "AMBER";
            Images.rag_10.Tag = "RED";
            Images.rag_99.Tag = "UNKNOWN";

            SelectedRules = new List<Rule>();

            // Added in the order the index-based lookups expect: 0-3 are the RAG images, 5 marks a
            // set attribute, and 6 is the Log cell image.
            _imageList.Images.Add(Images.rag_0);
            _imageList.Images.Add(Images.rag_5);
            _imageList.Images.Add(Images.rag_10);
            _imageList.Images.Add(Images.rag_99);
            _imageList.Images.Add(Images.select_off);
            _imageList.Images.Add(Images.select_on);
            _imageList.Images.Add(Images.address_book2);

            // Kept for SaveCustomisations, which replaces a null value with a default
            // customisation before merging.
            Customisation = cust;
            CurrentModule = ruleModule;

            // The root band holds one row per rule group; the hidden WSRuleGroup column keeps the
            // RuleGroup object that the row's edits change.
            ultraDataSource1.Band.Key = "Number";
            ultraDataSource1.Band.Columns.Add("Enabled", typeof(bool));
            ultraDataSource1.Band.Columns.Add("Algorithm Group", typeof(string));
            ultraDataSource1.Band.Columns.Add("Description", typeof(string));
            ultraDataSource1.Band.Columns.Add("WSRuleGroup", typeof(RuleGroup));

            // ruleBand[0] is the child band added in InitializeComponent; its rows are the rules
            // of a group.
            ruleBand = ultraDataSource1.Band.ChildBands;

            ruleBand[0].Key = "Name";

            // rule_id feeds the version log lookup. Custom, Original and Changed RAG hold combo
            // indexes 0-3 rather than scores. WSRule holds the Rule object that edits write to.
            ruleBand[0].Columns.Add("rule_id", typeof(int));
            ruleBand[0].Columns.Add("Enabled", typeof(bool));
            ruleBand[0].Columns.Add("Log", typeof(Image));
            ruleBand[0].Columns.Add("Algorithm", typeof(string));
            ruleBand[0].Columns.Add("Description", typeof(string));
            ruleBand[0].Columns.Add("RAG", typeof(Image));
            ruleBand[0].Columns.Add("Custom RAG", typeof(int));
            ruleBand[0].Columns.Add("Action", typeof(string));
            ruleBand[0].Columns.Add("Action Detail", typeof(string));
            ruleBand[0].Columns.Add("Complexity", typeof(string));
            ruleBand[0].Columns.Add("Action RAG", typeof(Image));
            ruleBand[0].Columns.Add("Manifestation", typeof(string));
            ruleBand[0].Columns.Add("Remediation", typeof(string));
            ruleBand[0].Columns.Add("WSRule", typeof(Rule));
            ruleBand[0].Columns.Add("Original RAG", typeof(int));
            ruleBand[0].Columns.Add("Changed RAG", typeof(int));

            // Adds one image column per distinct child attribute name, so the data source has
            // these columns before the grid is bound below.
            AddAttributeColumns(ruleBand[0].Columns, attributes_lookup);

            // Both bands show at once, groups above their rules, and rows are loaded up front.
            ultraGrid1.DisplayLayout.ViewStyle = ViewStyle.MultiBand;
            ultraGrid1.DisplayLayout.LoadStyle = LoadStyle.PreloadRows;
            ultraGrid1.Dock = DockStyle.Fill;

            // Create a utility UltraComboEditor which will be locked and assigned to the correct cell when it is activated
            customCombo = new UltraComboEditor
                              {
                                  Appearance = { ImageVAlign = VAlign.Middle, ImageHAlign = HAlign.Center },
                                  AlwaysInEditMode = true,
                                  Dock = DockStyle.Top
                              };

            // Item values 0, 1 and 2 are the VALUE_ constants; rows whose value is
            // VALUE_UNKNOWN_RAG (3) have no matching item.
            customCombo.Items.Add(0, "Green");
            customCombo.Items.Add(1, "Amber");
            customCombo.Items.Add(2, "Red");

            actionCombo = new UltraComboEditor
            {
                Appearance = { ImageVAlign = VAlign.Middle }
            };

            customCombo.Items[0].Appearance.Image = Images.rag_0;
            customCombo.Items[1].Appearance.Image = Images.rag_5;
            customCombo.Items[2].Appearance.Image = Images.rag_10;

            // set up bands
            ultraGrid1.DataSource = ultraDataSource1;
            // Band 0 holds rule groups and band 1 holds rules. From here on, layout is set per
            // band by column key, which needs the grid already bound.
            ultraGrid1.DisplayLayout.Override.AllowColSizing = AllowColSizing.Synchronized;
            ultraGrid1.DisplayLayout.Override.RowSizing = RowSizing.Free;
            ultraGrid1.DisplayLayout.ScrollStyle = ScrollStyle.Deferred;
            ultraGrid1.DisplayLayout.Bands[0].Columns["Algorithm Group"].Width = 200;
            ultraGrid1.DisplayLayout.Bands[0].Columns["Description"].Width = 400;
            ultraGrid1.DisplayLayout.Bands[0].Columns["Description"].CellActivation = Activation.NoEdit;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Manifestation"].Width = 200;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Description"].Width = 150;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Description"].CellActivation = Activation.NoEdit;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Remediation"].Width = 200;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Algorithm"].Width = 90;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Algorithm"].CellActivation = Activation.NoEdit;
            // Custom RAG edits go through customCombo, so the cell text becomes Green, Amber or
            // Red, which ruleChange converts with textRagTorag.
            ultraGrid1.DisplayLayout.Bands[1].Columns["Custom RAG"].EditorComponent = customCombo;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Custom RAG"].Style = ColumnStyle.DropDownValidate;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Custom RAG"].CellAppearance.ImageVAlign = VAlign.Top;
			// Action shows as a single line with a validating drop-down; the value list assigned
			// at the end of the constructor supplies its choices.
			ultraGrid1.DisplayLayout.Bands[1].Columns["Action"].EditorComponent = actionCombo;
			ultraGrid1.DisplayLayout.Bands[1].Columns["Action"].Style = ColumnStyle.DropDownValidate;
			ultraGrid1.DisplayLayout.Bands[1].Columns["Action"].AutoSizeMode = ColumnAutoSizeMode.None;
			ultraGrid1.DisplayLayout.Bands[1].Columns["Action"].CellMultiLine = DefaultableBoolean.False;

			// Action Detail only accepts values from its list, _ut_subactions, which is assigned
			// at the end of the constructor.
			ultraGrid1.DisplayLayout.Bands[1].Columns["Action Detail"].Style = ColumnStyle.DropDownList;
			ultraGrid1.DisplayLayout.Bands[1].Columns["Action Detail"].AutoSizeMode = ColumnAutoSizeMode.Default;
			ultraGrid1.DisplayLayout.Bands[1].Columns["Action Detail"].CellMultiLine = DefaultableBoolean.False;
			ultraGrid1.DisplayLayout.Bands[1].Columns["Action Detail"].Width = 250;

            UltraGridColumn test1 = ultraGrid1.DisplayLayout.Bands[1].Columns["Custom RAG"];
            test1.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            test1.CellMultiLine = DefaultableBoolean.False;
            customCombo = (UltraComboEditor)test1.EditorComponent;

            UltraGridColumn test2 = ultraGrid1.DisplayLayout.Bands[1].Columns["Action"];
            test2.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            test2.CellMultiLine = DefaultableBoolean.False;
            customCombo = (UltraComboEditor)test2.EditorComponent;

            customCombo.Dock = DockStyle.Top;

            // Rule text columns wrap inside the row and are read-only, since their content comes
            // from the rule definition.
            ultraGrid1.DisplayLayout.Bands[1].Columns["Description"].CellMultiLine = DefaultableBoolean.True;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Manifestation"].CellMultiLine = DefaultableBoolean.True;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Remediation"].CellMultiLine = DefaultableBoolean.True;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Complexity"].CellActivation = Activation.NoEdit;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Description"].CellActivation = Activation.NoEdit;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Manifestation"].CellActivation = Activation.NoEdit;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Remediation"].CellActivation = Activation.NoEdit;

            // These hidden columns hold data for code: rule_id for the log, Original and Changed
            // RAG for highlighting, and WSRule for edits.
            ultraGrid1.DisplayLayout.Bands[1].Columns["rule_id"].Hidden = true;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Original RAG"].Hidden = true;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Changed RAG"].Hidden = true;
            ultraGrid1.DisplayLayout.Bands[1].Columns["WSRule"].Hidden = true;

            // hide the ws Rule Group column
            ultraGrid1.DisplayLayout.Bands[0].Columns["WSRuleGroup"].Hidden = true;

            // Rule check boxes are drawn top-centred to line up with the top-aligned images in the
            // same row.
            var chkEditor = new CheckEditor
                                {
                                    CheckAlign = ContentAlignment.TopCenter
                                };

            ultraGrid1.DisplayLayout.Bands[1].Columns["Enabled"].Editor = chkEditor;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Log"].CellAppearance.ImageVAlign = VAlign.Top;
            ultraGrid1.DisplayLayout.Bands[1].Columns["RAG"].CellAppearance.ImageVAlign = VAlign.Top;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Original RAG"].CellAppearance.ImageVAlign = VAlign.Top;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Action RAG"].CellAppearance.ImageVAlign = VAlign.Top;

            // Band 1 shows its columns in groups. The fixed rule columns go into 'general', and
            // AddParentColumns adds one more group per parent attribute.
            ultraGrid1.DisplayLayout.Bands[1].Groups.Add("general", "");

            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Header.Appearance.BackColor = Color.White;

            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Enabled"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Log"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Algorithm"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Description"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["RAG"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Custom RAG"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Action"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Action Detail"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Complexity"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Action RAG"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Manifestation"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Remediation"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["WSRule"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Original RAG"]);
            ultraGrid1.DisplayLayout.Bands[1].Groups["general"].Columns.Add(
                ultraGrid1.DisplayLayout.Bands[1].Columns["Changed RAG"]);

            // Custom RAG and Action end up as list-only drop-downs with their images aligned to
            // the top of the cell.
            ultraGrid1.DisplayLayout.Bands[1].Columns["Custom RAG"].CellAppearance.ImageVAlign = VAlign.Top;

            // style custom rag column
            ultraGrid1.DisplayLayout.Bands[1].Columns["Custom RAG"].Style = ColumnStyle.DropDownList;

            ultraGrid1.DisplayLayout.Bands[1].Columns["Action"].CellAppearance.ImageVAlign = VAlign.Top;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Action"].Style = ColumnStyle.DropDownList;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Action"].AutoSizeMode = ColumnAutoSizeMode.None;
            ultraGrid1.DisplayLayout.Bands[1].Columns["Action"].CellMultiLine = DefaultableBoolean.False;

            // Columns addressed by position get the same single-line, ellipsis trimming that
            // ultraGrid1_WordWrap switches back to.
            ultraGrid1.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
            ultraGrid1.DisplayLayout.Bands[0].Columns[2].CellMultiLine = DefaultableBoolean.False;

            ultraGrid1.DisplayLayout.Bands[1].Columns[2].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
            ultraGrid1.DisplayLayout.Bands[1].Columns[2].CellMultiLine = DefaultableBoolean.False;

            ultraGrid1.DisplayLayout.Bands[1].Columns[5].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
            ultraGrid1.DisplayLayout.Bands[1].Columns[5].CellMultiLine = DefaultableBoolean.False;

            ultraGrid1.DisplayLayout.Bands[1].Columns[6].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
            ultraGrid1.DisplayLayout.Bands[1].Columns[6].CellMultiLine = DefaultableBoolean.False;

            // make all rows the same height
            ultraGrid1.DisplayLayout.Override.RowSizing = RowSizing.Fixed;

            // Parent groups must exist before SetAttributeColumnProperties moves each child column
            // into its parent's group.
            AddParentColumns(attributes_lookup);

            SetAttributeColumnProperties(attributes_lookup);

            // initialise rows
            InitialiseRows(ruleModule, ruleGroups, rules_lookup, cust, attributes_lookup);

            // Assigned last, after the rows exist. The Action cell stores an ActionID and shows
            // its name; Action Detail stores a SubActionID and shows its detail text.
            this.ultraGrid1.DisplayLayout.Bands[1].Columns["Action"].ValueList = _ut_actions;
            this.ultraGrid1.DisplayLayout.Bands[1].Columns["Action Detail"].ValueList = _ut_subactions;
        }

        /// <summary>
        /// Runs a save step for each set flag, in the order customisations, groups, rules, actions,
        /// with layout suspended while they run. Nothing is saved when no flag is set.
        /// </summary>
        public void SaveEnabled()
        {
            SuspendLayout();

            if (CustomisedChanged) SaveCustomisations();
            if (RuleGroupsChanged) SaveGroups();
            if (RulesChanged) SaveRules();
            if (ActionsChanged) SaveActions();

            ResumeLayout(false);
        }

        private void SaveActions()
        {
            // Sends the whole pack, including the Chosen entries changed by UpdateChosenAction and
            // UpdateSingleSubAction.
            ModuleFacade.SynchroniseActionInfoPack(ParentForm, RuleModuleID, _actioninfopack, false);
        }

        /// <summary>
        /// Raised by RaiseEnabledChanged after every tracked edit, with this control as the sender.
        /// </summary>
        public event AlgorithmGroups.ChangedEnabledHandler OnListRuleGroupChanged;

        public event ActionAdminClick OnActionAdminClick;

        /// <summary>
        /// Filters the sub-action list to the active rule's chosen action and marks rows. A row is
        /// hidden unless its ActionID equals the rule's Action value. Its Sel image shows only for
        /// the rule's current Action Detail, and its Sug image only for sub-actions suggested for
        /// the rule. Example: rule R with Action A1 and detail S2, with suggestions for R naming
        /// S3, leaves only A1's rows, with Sel ticked on S2 and Sug ticked on S3.
        /// </summary>
        private void _ut_subactions_BeforeDropDown(object sender, CancelEventArgs e)
        {
            var row = ultraGrid1.DisplayLayout.ActiveRow;
            var action = row.Cells["Action"].Value.ToString();
            var subAction = row.Cells["Action Detail"].Value.ToString();

            // Captured before the list opens so a '+' click inside it reports this row; no
            // sub-action identifier is set in this context.
            _lastactionadmincontext = new ActionAdminContext { module_identifier = this.CurrentModule.ProductName, report_identifier = this.CurrentModule.Identifier, rule_identifier = row.Cells["Algorithm"].Value.ToString(), action_identifier = row.Cells["Action"].Value.ToString() };

            var suggsub = new HashSet<string>();
            // Suggestions are matched on the rule's Algorithm cell value, which holds the rule
            // identifier.
            foreach (var s in _actioninfopack.Suggestions.Where(sugg => sugg.RuleIdentifier.Equals(row.Cells["Algorithm"].Value))) suggsub.Add(s.SubActionIdentifier);

            foreach (var subrow in _ut_subactions.Rows)
            {
                subrow.Cells["Action"].ToolTipText = subrow.Cells["Action"].Text;
                subrow.Cells["Detail"].ToolTipText = subrow.Cells["Detail"].Text;
                subrow.Cells["Description"].ToolTipText = subrow.Cells["Description"].Text;

                subrow.Cells["Sel"].ToolTipText = "Selected Action";
                subrow.Cells["Sug"].ToolTipText = "Suggested Action";

                // Action cell values are action identifiers, so this filters rows by identifier.
                subrow.Hidden = (subrow.Cells["ActionID"].Text != action);
                // Cells[0] and Cells[1] are Sel and Sug, the first two columns added by
                // CreateSubActions.
                subrow.Cells[0].Hidden = (subrow.Cells["SubActionID"].Value.ToString().Equals(subAction)) == false;
                subrow.Cells[1].Hidden = suggsub.Contains(subrow.Cells["SubActionID"].Value.ToString()) == false;
            }
        }

        private void btn_action_admin_Click(object sender, EventArgs e)
        {
            // Does nothing when nobody subscribes. Passes whatever context the last drop-down
            // opening stored; before any opening it is still null.
            if (OnActionAdminClick != null) OnActionAdminClick(sender, e, _lastactionadmincontext, RuleModuleID);
        }

        /// <summary>
        /// Keeps each '+' button at the right edge of its Action column after a column move or
        /// resize; hidden-state changes are ignored. For the action list, x is Sel + Action -
        /// button width: 30 + 190 - 18 = 202 with the initial widths. For the sub-action list the
        /// Sug width is added: 30 + 30 + 150 - 18 = 192. The top stays at 2 pixels.
        /// </summary>
        private void _ut_actions_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            if (e.PosChanged != Infragistics.Win.UltraWinGrid.PosChanged.HiddenStateChanged)
            {
                var p = sender as UltraDropDownBase;

                // Buttons are found by name among the drop-down's child controls; a name that is
                // not there gives null and is skipped.
                var button = p.Controls["btn_action_admin"] as Button;

                if (button != null)
                {
                    button.Location = new Point(_ut_actions.DisplayLayout.Bands[0].Columns["Sel"].Width + _ut_actions.DisplayLayout.Bands[0].Columns["Action"].Width - button.Size.Width, 2);
                }

                button = p.Controls["btn_subaction_admin"] as Button;

                if (button != null)
                {
                    button.Location = new Point(_ut_subactions.DisplayLayout.Bands[0].Columns["Sel"].Width + _ut_subactions.DisplayLayout.Bands[0].Columns["Sug"].Width + _ut_subactions.DisplayLayout.Bands[0].Columns["Action"].Width - button.Size.Width, 2);
                }
            }
        }

        /// <summary>
        /// Marks the active rule's current action in the action list and sets each row's RAG image
        /// from its ActionRAG score.
        /// </summary>
        private void _ut_actions_BeforeDropDown(object sender, CancelEventArgs e)
        {
            // needed to reposition button after column resize
            btn_action_admin.Location = new Point(200, 2);

            var row = ultraGrid1.DisplayLayout.ActiveRow;
            var action = row.Cells["Action"].Value.ToString();

            // Unlike the context built for the sub-action list, this one also carries the row's
            // current Action Detail.
            _lastactionadmincontext = new ActionAdminContext { module_identifier = this.CurrentModule.ProductName, report_identifier = this.CurrentModule.Identifier, rule_identifier = row.Cells["Algorithm"].Value.ToString(), action_identifier = row.Cells["Action"].Value.ToString(), subaction_identifier = row.Cells["Action Detail"].Value.ToString() };

            foreach (var actionrow in _ut_actions.Rows)
            {
                actionrow.Cells["Sel"].ToolTipText = "Selected Action";
                actionrow.Cells["Action"].ToolTipText = actionrow.Cells["Action"].Text;
                actionrow.Cells["Description"].ToolTipText = actionrow.Cells["Description"].Text;

                // ActionRAG is compared as text. '0', '5' and '10' pick images 0-2; anything else,
                // including an empty cell, picks the unknown image at index 3.
                switch (actionrow.Cells["ActionRAG"].Text)
                {
                    case "0":
                        actionrow.Cells["ActionRAG"].Appearance.Image = _imageList.Images[0];
                        break;
                    case "5":
                        actionrow.Cells["ActionRAG"].Appearance.Image = _imageList.Images[1];
                        break;
                    case "10":
                        actionrow.Cells["ActionRAG"].Appearance.Image = _imageList.Images[2];
                        break;
                    default:
                        actionrow.Cells["ActionRAG"].Appearance.Image = _imageList.Images[3];
                        break;
                }

                // Sel is the first column, so Cells[0] is hidden on every row except the one whose
                // ActionID equals the rule's action. Example: with action 'A2' chosen, only A2's
                // row keeps its tick.
                actionrow.Cells[0].Hidden = (string.Compare(actionrow.Cells["ActionID"].Value.ToString(), action) == 0) == false;
            }
        }

        /// <summary>
        /// Fetches the pack for the module's identifier; PopulateActions, the row setup and the
        /// later lookups all read _actioninfopack.
        /// </summary>
        private void LoadActionPack(RuleModule rulemodule)
        {
            _actioninfopack = ModuleFacade.GetActionInfoPack(ParentForm, rulemodule.Identifier, true);
        }

        /// <summary>
        /// Column order matters: Sel comes first, so BeforeDropDown can hide it as Cells[0].
        /// </summary>
        private void CreateActions()
        {
            _actions_datatable.Columns.Add("Sel", typeof(Image));
            _actions_datatable.Columns.Add(CreateColumn("Action", "System.String"));
            _actions_datatable.Columns.Add(CreateColumn("Complexity", "System.String"));
            _actions_datatable.Columns.Add(CreateColumn("ActionRAG", "System.Int32"));
            _actions_datatable.Columns.Add(CreateColumn("ActionID", "System.String"));
            _actions_datatable.Columns.Add(CreateColumn("Description", "System.String"));
        }

        /// <summary>
        /// Sel and Sug come first so BeforeDropDown can hide them as Cells[0] and Cells[1]. Each
        /// row keeps its parent ActionID so the list can be filtered by the rule's chosen action.
        /// </summary>
        private void CreateSubActions()
        {
            _subactions_datatable.Columns.Add("Sel", typeof(Image));
            _subactions_datatable.Columns.Add("Sug", typeof(Image));
            _subactions_datatable.Columns.Add(CreateColumn("ActionID", "System.String"));
            _subactions_datatable.Columns.Add(CreateColumn("Action", "System.String"));
            _subactions_datatable.Columns.Add(CreateColumn("SubActionID", "System.String"));
            _subactions_datatable.Columns.Add(CreateColumn("Detail", "System.String"));
            _subactions_datatable.Columns.Add(CreateColumn("Description", "System.String"));
        }

        /// <summary>
        /// Adds one row per action and, through PopulateSubActions, one row per sub-action. Every
        /// row gets the tick images, and per-row visibility is handled later by hiding cells. With
        /// a null pack both tables stay empty.
        /// </summary>
        private void PopulateActions()
        {
            if (_actioninfopack != null)
            {
                foreach (var action in _actioninfopack.Actions)
                {
                    var row = _actions_datatable.NewRow();
                    row["Sel"] = _selected_16x16;
                    row["Action"] = action.Name;
                    // Complexity is stored as a name, or as an empty string when the identifier is
                    // not among the pack's complexities.
                    row["Complexity"] = FindActionComplexity(action.ComplexityIdentifier, _actioninfopack);
                    row["ActionRAG"] = action.RAG;
                    row["ActionID"] = action.Identifier;
                    row["Description"] = action.Description;

                    PopulateSubActions(_subactions_datatable, action.Identifier, action.Name, action.SubActions);

                    _actions_datatable.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// Sub-action rows repeat their parent's identifier and name, so the flat list can be
        /// filtered by action and still show which action each row belongs to.
        /// </summary>
        private static void PopulateSubActions(DataTable table, string action_id, string action, IEnumerable<SubAction> sub)
        {
            foreach (var subaction in sub)
            {
                var row = table.NewRow();
                row["Sel"] = _selected_16x16;
                row["Sug"] = _suggested_16x16;
                row["ActionID"] = action_id;
                row["Action"] = action;
                row["SubActionID"] = subaction.Identifier;
                row["Detail"] = subaction.Name;
                row["Description"] = subaction.Description;

                table.Rows.Add(row);
            }
        }

        /// <summary>
        /// Shared tick images put in every Sel and Sug cell.
        /// </summary>
        private static readonly Image _selected_16x16 = Images.tick_on;
        private static readonly Image _suggested_16x16 = Images.tick_off;

        /// <summary>
        /// Returns the name of the first complexity whose Identifier equals id exactly, or an empty
        /// string when none matches.
        /// </summary>
        private static string FindActionComplexity(string id, ActionInfoPack action_info_pack)
        {
            var complexities = action_info_pack.ActionComplexities;
            var first = complexities.FirstOrDefault(comp => comp.Identifier == id);
            if (first == null) return "";
            return first.Name;
        }

        /// <summary>
        /// Type names are resolved with Type.GetType, so they must be full names such as
        /// System.String. Columns stay editable and allow repeated values.
        /// </summary>
        private DataColumn CreateColumn(string name, string type)
        {
            return new DataColumn(name, Type.GetType(type)) { ReadOnly = false, Unique = false };
        }

        /// <summary>
        /// Creates one band-1 group per distinct parent key, captioned with the attribute's
        /// EntityName. The key is the last dot-separated part of a parent attribute's
        /// LongIdentifier. Example: LongIdentifier 'X.P' gives group key 'P', and a second parent
        /// ending in '.P' reuses that group.
        /// </summary>
        private void AddParentColumns(Dictionary<string, List<Attribute>> attributes_lookup)
        {
            foreach (string rule_id in attributes_lookup.Keys)
            {
                if (attributes_lookup.ContainsKey(rule_id))
                {
                    var attributes = attributes_lookup[rule_id].ToArray();

                    foreach (var attribute in attributes)
                    {
                        if (attribute.AttributeType == "parent")
                        {
                            var parts = attribute.LongIdentifier.Split('.');
                            var parentkey = parts[parts.Length - 1];

                            if (!ultraGrid1.DisplayLayout.Bands[1].Groups.Exists(parentkey))
                                ultraGrid1.DisplayLayout.Bands[1].Groups.Add(parentkey, attribute.EntityName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an Image column to the rules band for each distinct child attribute EntityName
        /// across all lookup entries. Names already present are skipped, so rules sharing an
        /// attribute share one column.
        /// </summary>
        private void AddAttributeColumns(UltraDataColumnsCollection cols,
            Dictionary<string, List<Attribute>> attributes_lookup)
        {
            foreach (string rule_id in attributes_lookup.Keys)
            {
                if (attributes_lookup.ContainsKey(rule_id))
                {
                    var attributes = attributes_lookup[rule_id].ToArray();

                    foreach (var attribute in attributes)
                    {
                        if (attribute.AttributeType == "child")
                        {
                            if (!cols.Exists(attribute.EntityName))
                            {
                                cols.Add(attribute.EntityName, typeof(Image));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves each child attribute's column into its parent's group, whose key is the
        /// second-last dot-separated part of the child's LongIdentifier. Example: child 'X.P.C'
        /// goes into group 'P', matching parent 'X.P' from AddParentColumns. A child identifier
        /// with fewer than two parts, or a parent group that was never created, makes this throw.
        /// </summary>
        private void SetAttributeColumnProperties(Dictionary<string, List<Attribute>> attributes_lookup)
        {
            foreach (string rule_id in attributes_lookup.Keys)
            {
                if (attributes_lookup.ContainsKey(rule_id))
                {
                    var attributes = attributes_lookup[rule_id].ToArray();

                    foreach (var attribute in attributes)
                    {
                        var colkey = attribute.EntityName;

                        if (attribute.AttributeType == "child")
                        {
                            var parts = attribute.LongIdentifier.Split('.');
                            var parentkey = parts[parts.Length - 2];

                            ultraGrid1.DisplayLayout.Bands[1].Columns[colkey].CellAppearance.ImageVAlign = VAlign.Top;
                            ultraGrid1.DisplayLayout.Bands[1].Groups[parentkey].Columns.Add(ultraGrid1.DisplayLayout.Bands[1].Columns[colkey]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the select_on image in each attribute column the rule has. The rule's parent
        /// attributes come from the upper-cased rule identifier, and each parent's children from
        /// its LongIdentifier. A child counts only if its Data reads 'yes' in any case and its
        /// EntityName is a band-1 column key; other attribute cells stay empty.
        /// </summary>
        private void AddAttributeValues(UltraDataRow row, Dictionary<string, List<Attribute>> attributes_lookup, ColumnsCollection cols, string ruleIdentifier)
        {
            string rulekey = ruleIdentifier.ToUpper();

            if (attributes_lookup.ContainsKey(rulekey))
            {
                var attributes = attributes_lookup[rulekey].ToArray();

                foreach (var attribute in attributes)
                {
                    if (attribute.AttributeType == "parent")
                    {
                        // Every parent's LongIdentifier must be a key in the lookup, because the
                        // dictionary indexer throws on a missing key.
                        var children = attributes_lookup[attribute.LongIdentifier].ToArray();

                        foreach (var child in children)
                        {
                            var colkey = child.EntityName;

                            foreach (UltraGridColumn col in cols)
                            {
                                if (colkey == col.Key && child.Data.ToLower() == "yes")
                                {
                                    row[colkey] = _imageList.Images[5];
                                }
                            }
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Returns the first choice whose rule identifier matches, ignoring case, or null when the
		/// rule has no choice.
		/// </summary>
		private ActionChoice GetChosenAction(string rule_identifier)
		{
			return _actioninfopack.Chosen.FirstOrDefault(actionchoice => String.Compare(actionchoice.RuleIdentifier, rule_identifier, StringComparison.OrdinalIgnoreCase) == 0);
		}

		/// <summary>
		/// Matches on identifier only, ignoring case; returns null when no action matches.
		/// </summary>
		private Action GetAction(string action_identifier)
		{
			return _actioninfopack.Actions.FirstOrDefault(action => String.Compare(action.Identifier, action_identifier, StringComparison.OrdinalIgnoreCase) == 0);
		}

		/// <summary>
		/// Matches either name or identifier, ignoring case, so both the displayed name and the
		/// stored identifier of the Action cell find the action. Returns null when nothing matches.
		/// </summary>
		private Action GetActionByName(string name)
		{
			return _actioninfopack.Actions.FirstOrDefault(action => String.Compare(action.Name, name, StringComparison.OrdinalIgnoreCase) == 0 || String.Compare(action.Identifier, name, StringComparison.OrdinalIgnoreCase) == 0);
		}

		/// <summary>
		/// Searches every action's sub-actions and returns the first whose name or identifier
		/// equals name, ignoring case. The same name under two actions resolves to the first one;
		/// no match returns null.
		/// </summary>
		private SubAction GetSubActionByName(string name)
		{
			foreach (var action in _actioninfopack.Actions)
			{
				foreach (var subaction in action.SubActions)
				{
            		if (name.ToUpper() == subaction.Name.ToUpper() || subaction.Identifier.ToUpper() == name.ToUpper()) {
            			return subaction;
					}
				}
			}
			return null;			
		}
		
        /// <summary>
        /// Points the rule's existing choice at the new action and marks it as not system-made. A
        /// rule without a choice gets a new ActionChoice; since Chosen is an array, it is copied to
        /// a list, extended and written back.
        /// </summary>
        private void UpdateChosenAction(Action action, Rule rule)
        {
            var chosen = _actioninfopack.Chosen.FirstOrDefault(a => a.RuleIdentifier == rule.Identifier);
            if (chosen != null)
            {
                chosen.ActionIdentifier = action.Identifier;
                chosen.IsSystem = false;
            }
            else                                    // create a new one.
            {
                var choice = new ActionChoice();
                choice.RuleIdentifier = rule.Identifier;
                choice.RuleModuleIdentifier = rule.ModuleIdentifier;
                choice.RuleGroupIdentifier = rule.GroupIdentifier;
                choice.ActionIdentifier = action.Identifier;
                choice.IsSystem = false;

                var chosens = _actioninfopack.Chosen.ToList();
                chosens.Add(choice);
                _actioninfopack.Chosen = chosens.ToArray();
            }
        }

        /// <summary>
        /// Only updates an existing choice; a rule without one is left alone. In the Action edit
        /// this runs after UpdateChosenAction, so the choice exists by then.
        /// </summary>
        private void UpdateSingleSubAction(Rule rule, string subActionID)
        {
            var chosen = _actioninfopack.Chosen.FirstOrDefault(action => action.RuleIdentifier == rule.Identifier);
            if (chosen == null) return;

            chosen.SubActionIdentifier = subActionID;
        }

        /// <summary>
        /// Scans every group's rule rows for the one whose Algorithm equals the rule identifier. It
        /// refreshes that row's Complexity and Action RAG image and stops at the first match. With
        /// a null action nothing changes.
        /// </summary>
        private void UpdateActionRow(Rule localrule, Action latestaction)
        {
            foreach (UltraDataRow u1 in ultraDataSource1.Rows)
            {
                foreach (UltraDataRow u2 in u1.GetChildRows(0))
                {
                    if ((string)u2["Algorithm"] == localrule.Identifier && latestaction != null)
                    {
                        u2["Complexity"] = FindActionComplexity(latestaction.ComplexityIdentifier, _actioninfopack);

                        // Scores 0, 5 and 10 map to the green, amber and red images; any other
                        // score gets rag_99.
                        var x = latestaction.RAG;
                        switch (x)
                        {
                            case SOLUTION_GREEN_RAG:
                                u2["Action RAG"] = Images.rag_0;
                                break;
                            case SOLUTION_AMBER_RAG:
                                u2["Action RAG"] = Images.rag_5;
                                break;
                            case SOLUTION_RED_RAG:
                                u2["Action RAG"] = Images.rag_10;
                                break;
                            default:
                                u2["Action RAG"] = Images.rag_99;
                                break;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one group row per rule group that has an entry in rules_lookup, and one child row
        /// per rule. Each rule row gets its action, RAG values, customised RAG and attribute
        /// images. Rule rows under a disabled group are then disabled. Groups without rules get no
        /// row.
        /// </summary>
        private void InitialiseRows(RuleModule ruleModule, IEnumerable<RuleGroup> ruleGroups, Dictionary<string, List<Rule>> rules_lookup, ReportCustomisation cust, Dictionary<string, List<Attribute>> attributes_lookup)
        {
            ColumnsCollection cols = ultraGrid1.DisplayLayout.Bands[1].Columns;

            // Don't bind rows to the dataset if you want to add attribute columns to the layout
            foreach (var group in ruleGroups)
            {
                // Rules are keyed by the module identifier followed directly by the group
                // identifier; module 'M' and group 'G1' give 'MG1'.
                var key = ruleModule.Identifier + group.Identifier;
                if (rules_lookup.ContainsKey(key))
                {
                    var rules = rules_lookup[key].ToArray();

                    var x = ultraDataSource1.Rows.Add();
                    x["Enabled"] = group.Active;
                    x["Algorithm Group"] = group.Name;
                    // Stored line breaks arrive as <br/> and become Environment.NewLine for
                    // display.
                    string text = group.Description.Replace("<br/>", System.Environment.NewLine);                    
                    if (text.StartsWith("\n")) { text = text.Substring(2).Trim(); }
                    x["Description"] = text; 
                    x["WSRuleGroup"] = group;


                    var xrows = x.GetChildRows(0);
                    // The grid row at the same index belongs to this data row, because group rows
                    // are appended in order.
                    int idx = x.Index;
                    UltraGridRow g = ultraGrid1.Rows[idx];

                    // Add rule rows
                    foreach (var rule in rules)
                    {
                        // Set up rule fields
                        x = xrows.Add();
                        x["rule_id"] = rule.Id;
                        x["Enabled"] = rule.Active;
                        // Every rule shows the address_book2 image in its Log cell; clicking that
                        // cell opens the version log.
                        x["Log"] = _imageList.Images[6];
                        x["Algorithm"] = rule.Identifier;
                        x["Description"] = rule.Name;
                        x["Manifestation"] = FormatDescriptionText(rule.Manifestation);
                        x["Remediation"] = FormatDescriptionText(rule.Remediation);

                        // The action columns are filled only when the pack has a choice for this
                        // rule. Complexity and Action RAG are filled only if that action is also
                        // in the pack.
                        var choice = GetChosenAction(rule.Identifier);

                        if (choice != null)
                        {
                            x["Action"] = choice.ActionIdentifier;
                            x["Action Detail"] = choice.SubActionIdentifier;

                            var a = GetAction(choice.ActionIdentifier);
                            if (a != null)
                            {
                                switch (a.RAG)
                                {
                                    case SOLUTION_GREEN_RAG:
                                        x["Action RAG"] = Images.rag_0;
                                        break;
                                    case SOLUTION_AMBER_RAG:
                                        x["Action RAG"] = Images.rag_5;
                                        break;
                                    case SOLUTION_RED_RAG:
                                        x["Action RAG"] = Images.rag_10;
                                        break;
                                    default:
                                        x["Action RAG"] = Images.rag_99;
                                        break;
                                }
                                
                                x["Complexity"] = FindActionComplexity(a.ComplexityIdentifier, _actioninfopack);
                            }
                        }

                        // The rule's own score sets all three RAG values to the same combo index,
                        // so the row starts unhighlighted. Example: score 5 gives index 1 and the
                        // amber image.
                        switch (rule.RAG)
                        {
                            case SOLUTION_GREEN_RAG:
                                x["Custom RAG"] = VALUE_GREEN_RAG;
                                x["Original RAG"] = VALUE_GREEN_RAG;
                                x["Changed RAG"] = VALUE_GREEN_RAG;
                                x["RAG"] = Images.rag_0;
                                break;
                            case SOLUTION_AMBER_RAG:
                                x["Custom RAG"] = VALUE_AMBER_RAG;
                                x["Original RAG"] = VALUE_AMBER_RAG;
                                x["Changed RAG"] = VALUE_AMBER_RAG;
                                x["RAG"] = Images.rag_5;
                                break;
                            case SOLUTION_RED_RAG:
                                x["Custom RAG"] = VALUE_RED_RAG;
                                x["Original RAG"] = VALUE_RED_RAG;
                                x["Changed RAG"] = VALUE_RED_RAG;
                                x["RAG"] = Images.rag_10;
                                break;
                            default:
                                x["Custom RAG"] = VALUE_UNKNOWN_RAG;
                                x["Original RAG"] = VALUE_UNKNOWN_RAG;
                                x["Changed RAG"] = VALUE_UNKNOWN_RAG;
                                x["RAG"] = Images.rag_99;
                                break;
                        }

                        // Now look into the customisations
                        if (cust != null && cust.RuleCustomisations != null)
                        {
                            // Only the first customisation for the rule is applied, because of the
                            // inner break. It overrides Custom and Changed RAG but leaves
                            // Original, so a different score makes InitializeRow highlight the
                            // row. A null RAG becomes 99, which matches no case and gives
                            // VALUE_UNKNOWN_RAG.
                            foreach (var item in cust.RuleCustomisations)
                            {
                                if (item.RuleIdentifier == rule.Identifier)
                                {
                                    switch (item.RAG ?? 99)
                                    {
                                        case SOLUTION_GREEN_RAG:
                                            x["Custom RAG"] = VALUE_GREEN_RAG;
                                            x["Changed RAG"] = VALUE_GREEN_RAG;
                                            break;
                                        case SOLUTION_AMBER_RAG:
                                            x["Custom RAG"] = VALUE_AMBER_RAG;
                                            x["Changed RAG"] = VALUE_AMBER_RAG;
                                            break;
                                        case SOLUTION_RED_RAG:
                                            x["Custom RAG"] = VALUE_RED_RAG;
                                            x["Changed RAG"] = VALUE_RED_RAG;
                                            break;
                                        default:
                                            x["Custom RAG"] = VALUE_UNKNOWN_RAG;
                                            x["Changed RAG"] = VALUE_UNKNOWN_RAG;
                                            break;
                                    }
                                    break;
                                }
                            }
                        }

                        // for each attribute if the rule has it then set a value in the column
                        AddAttributeValues(x, attributes_lookup, cols, rule.Identifier);

                        // The Rule object itself is stored, so edits in ruleChange can change it
                        // directly.
                        x["WSRule"] = rule;
                    }

                    // Reads the group's Enabled value back from the grid cell text. It then
                    // applies Disabled or AllowEdit to the first child row and each following
                    // sibling.
                    bool ck = Convert.ToBoolean(g.Cells["Enabled"].Text);

                    Activation act = (!ck) ? Activation.Disabled : Activation.AllowEdit;

                    if (g.HasChild())
                    {
                        UltraGridRow childRow = g.GetChild(0);
                        childRow.Activation = act;
                        while ((childRow = childRow.GetSibling(SiblingRow.Next, true, false)) != null)
                            childRow.Activation = act;
                    }

                    // Leaves the flags cleared after loading, so SaveEnabled acts only on later
                    // edits.
                    CustomisedChanged = false;
                    RulesChanged = false;
                }
            }

            // Opens every group so all rules show on load.
            ultraGrid1.Rows.ExpandAll(true);
        }

        /// <summary>
        /// Strips HTML tags from rule text before it is shown in the grid.
        /// </summary>
        private string FormatDescriptionText(string text)
        {
            text = RemoveHtmlTags(text);
            return text;
        }

        /// <summary>
        /// The first pattern removes opening tags with no ?, !, / or &gt; inside, plus any
        /// whitespace after them. The second removes closing tags plus any whitespace before them.
        /// Example: '&lt;b&gt;Note:&lt;/b&gt; see' becomes 'Note: see'. Self-closing tags such as
        /// &lt;br/&gt; contain a slash and match neither pattern. The text must not be null, since
        /// Regex.Replace rejects null input.
        /// </summary>
        private string RemoveHtmlTags(string text)
        {
            text = Regex.Replace(text, @"<[^?!/>]*>\s*", string.Empty);
            text = Regex.Replace(text, @"\s*</[^>]*>", string.Empty);

            return text;
        }

        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void RaiseEnabledChanged(ISaveEnabled sender)
        {
            if (OnListRuleGroupChanged != null)
                OnListRuleGroupChanged(sender);
        }

        /// <summary>
        /// Rule rows sit in the last band and have no child bands, which is how rule edits are told
        /// apart from rule-group edits.
        /// </summary>
        private void ultraGrid1_CellChange(object sender, CellEventArgs e)
        {
            // rule
            if (e.Cell.Row.ChildBands == null)
            {
                ruleChange(e);
            }
                // rule group
            else
            {
                ruleGroupChange(e);
            }
        }

        /// <summary>
        /// Turns Green, Amber or Red, in any case, into the scores 0, 5 and 10. Anything else gives
        /// -1, which ruleChange treats as not a RAG value.
        /// </summary>
        private int textRagTorag(string input)
        {
            int answer = -1;
            switch (input.ToUpper())
            {
                case "GREEN":
                    answer = SOLUTION_GREEN_RAG;
                    break;
                case "AMBER":
                    answer = SOLUTION_AMBER_RAG;
                    break;
                case "RED":
                    answer = SOLUTION_RED_RAG;
                    break;
                case "UNKNOWN":
                default:
                    answer = -1;
                    break;
            }
            return answer;
        }

        /// <summary>
        /// Handles an edit in a rule row by the cell's column and text. An Action edit refreshes
        /// Complexity and Action RAG, points the rule's choice at the action and resets its detail
        /// to the action's first sub-action. An Action Detail edit stores the matching sub-action.
        /// A RAG colour records a RuleExtender, True or False sets the rule's Active flag, and text
        /// found in Actions adds the rule to SelectedRules. Each branch sets its flag and raises
        /// OnListRuleGroupChanged.
        /// </summary>
        private void ruleChange(CellEventArgs e)
        {
            var value = e.Cell.Text;

            if (e.Cell.Column.Key.ToUpper() == "ACTION")
            {
                var action = GetActionByName(value);
                var rule = (Rule)e.Cell.Row.Cells["WSRule"].Value;

                UpdateActionRow(rule, action);
                UpdateChosenAction(action, rule);
                // The chosen action must have at least one sub-action, because its first one
                // becomes the default detail.
                UpdateSingleSubAction(rule, action.SubActions[0].Identifier);

                ActionsChanged = true;
                RaiseEnabledChanged(this);
            }

            if (e.Cell.Column.Key.ToUpper() == "ACTION DETAIL")
            {
                var subaction = GetSubActionByName(value);
                var rule = (Rule)e.Cell.Row.Cells["WSRule"].Value;

                UpdateSingleSubAction(rule, subaction.Identifier);

                ActionsChanged = true;
                RaiseEnabledChanged(this);
            }

            // Custom RAG edits show Green, Amber or Red, which textRagTorag turns into 0, 5 or 10;
            // choosing Amber records the rule with score 5. The return skips the remaining checks.
            if (textRagTorag(value) >= 0)
            {
                var re = new RuleExtender((Rule)e.Cell.Row.Cells["WSRule"].Value, textRagTorag(value));
                ChangedRules.Add(re);
                CustomisedChanged = true;
                RaiseEnabledChanged(this);
                return;
            }

            // Check box edits read True or False; the Rule object is updated in place and kept in
            // SelectedRules only once.
            if (value == "True" || value == "False")
            {
                Rule r = (Rule)e.Cell.Row.Cells["WSRule"].Value;
                r.Active = Convert.ToBoolean(value);

                // Since r is the row's own Rule, removing and re-adding only moves it to the end,
                // leaving a single entry.
                if (SelectedRules.Contains((Rule)e.Cell.Row.Cells["WSRule"].Value))
                {
                    SelectedRules.Remove((Rule)e.Cell.Row.Cells["WSRule"].Value);
                    SelectedRules.Add(r);
                }
                else
                {
                    SelectedRules.Add(r);
                }

                RulesChanged = true;
                RaiseEnabledChanged(this);
                return;
            }



            if (ActionExists(value))
            {
                var r = (Rule)e.Cell.Row.Cells["WSRule"].Value;
                if (SelectedRules.Contains((Rule)e.Cell.Row.Cells["WSRule"].Value))
                {
                    SelectedRules.Remove((Rule)e.Cell.Row.Cells["WSRule"].Value);
                    SelectedRules.Add(r);
                }
                else
                {
                    SelectedRules.Add(r);
                }
                RulesChanged = true;
                RaiseEnabledChanged(this);
            }
        }

        /// <summary>
        /// Exact, case-sensitive lookup in the Actions set.
        /// </summary>
        private bool ActionExists(string text)
        {
            return Actions.Contains(text);
        }

        /// <summary>
        /// Runs on any group-row edit: the rule rows below take Disabled or AllowEdit from the
        /// group's Enabled cell text. Only an Enabled edit updates the RuleGroup object and tracks
        /// it, once, in ChangedRuleGroups.
        /// </summary>
        private void ruleGroupChange(CellEventArgs e)
        {
            var value = e.Cell.Text;
            var enabledStatus = Convert.ToBoolean(e.Cell.Row.Cells["Enabled"].Text);

            UltraGridRow r = e.Cell.Row;

            if (r.ChildBands.HasChildRows && r.ChildBands.GetItem(0) is UltraGridChildBand)
            {
                var c = (r.ChildBands.GetItem(0) as UltraGridChildBand);

                foreach (var child in c.Rows)
                {
                    child.Activation = (!enabledStatus) ? Activation.Disabled : Activation.AllowEdit;
                }
            }

            if (e.Cell.Column.Key == "Enabled")
            {
                RuleGroup rg = (RuleGroup)e.Cell.Row.Cells["WSRuleGroup"].Value;
                rg.Active = Convert.ToBoolean(value);

                if (ChangedRuleGroups.Contains((RuleGroup)e.Cell.Row.Cells["WSRuleGroup"].Value))
                {
                    ChangedRuleGroups.Remove((RuleGroup)e.Cell.Row.Cells["WSRuleGroup"].Value);
                    ChangedRuleGroups.Add(rg);
                }
                else
                {
                    ChangedRuleGroups.Add(rg);
                }
                RuleGroupsChanged = true;
                RaiseEnabledChanged(this);
            }
        }

        /// <summary>
        /// Toggles wrapping. From AutoFixed it returns to single-line cells with ellipsis and a
        /// fixed height. Otherwise it lets the same columns wrap and sizes rows to their content.
        /// Columns are addressed by position within each band.
        /// </summary>
        public void ultraGrid1_WordWrap()
        {
            if (ultraGrid1.DisplayLayout.Override.RowSizing == Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed)
            {
                ultraGrid1.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
                ultraGrid1.DisplayLayout.Bands[0].Columns[2].CellMultiLine = DefaultableBoolean.False;

                ultraGrid1.DisplayLayout.Bands[1].Columns[2].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
                ultraGrid1.DisplayLayout.Bands[1].Columns[2].CellMultiLine = DefaultableBoolean.False;

                ultraGrid1.DisplayLayout.Bands[1].Columns[5].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
                ultraGrid1.DisplayLayout.Bands[1].Columns[5].CellMultiLine = DefaultableBoolean.False;

                ultraGrid1.DisplayLayout.Bands[1].Columns[6].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
                ultraGrid1.DisplayLayout.Bands[1].Columns[6].CellMultiLine = DefaultableBoolean.False;

                ultraGrid1.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Fixed;
            }
            else
            {
                ultraGrid1.DisplayLayout.Bands[0].Columns[2].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
                ultraGrid1.DisplayLayout.Bands[0].Columns[2].CellMultiLine = DefaultableBoolean.True;
                ultraGrid1.DisplayLayout.Bands[1].Columns[2].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
                ultraGrid1.DisplayLayout.Bands[1].Columns[2].CellMultiLine = DefaultableBoolean.True;
                ultraGrid1.DisplayLayout.Bands[1].Columns[5].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
                ultraGrid1.DisplayLayout.Bands[1].Columns[5].CellMultiLine = DefaultableBoolean.True;
                ultraGrid1.DisplayLayout.Bands[1].Columns[6].CellAppearance.TextTrimming = TextTrimming.EllipsisWord;
                ultraGrid1.DisplayLayout.Bands[1].Columns[6].CellMultiLine = DefaultableBoolean.True;
                ultraGrid1.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;

                ultraGrid1.DisplayLayout.Bands[1].Columns["Custom RAG"].CellMultiLine = DefaultableBoolean.False;

                UltraGridColumn test1 = this.ultraGrid1.DisplayLayout.Bands[1].Columns["Custom RAG"];
                test1.ButtonDisplayStyle = ButtonDisplayStyle.Always;
                customCombo = (UltraComboEditor)test1.EditorComponent;
                customCombo.DropDownListAlignment = DropDownListAlignment.Left;

                // reset combo height just in case the Enums used in the combo change 
                customCombo.Height = customCombo.GetItemHeight(0);
            }
        }

        /// <summary>
        /// Uses the first top-level row's state for all rows: if it is collapsed, every row
        /// expands; otherwise every row collapses. The grid needs at least one row.
        /// </summary>
        public void ultragrid1_ExpandCollapse()
        {
            if (!ultraGrid1.Rows[0].Expanded)
            {
                foreach (var row in ultraGrid1.Rows) row.ExpandAll();
            }
            else
            {
                foreach (var row in ultraGrid1.Rows) row.CollapseAll();
            }
        }

        /// <summary>
        /// Merges ChangedRules into the customisation's RuleCustomisations, keyed by rule
        /// identifier, then clears the list and the flag. An existing entry whose Orig_rag equals
        /// the new score is dropped; otherwise its RAG and description are updated. A rule without
        /// an entry gets a new one, with Orig_rag taken from the rule's own score. Example: a rule
        /// scored 5, set to 10 and then back to 5, first adds an entry (RAG 10, Orig_rag 5), then
        /// finds it and drops it.
        /// </summary>
        private void SaveCustomisations()
        {
            if (Customisation == null)
            {
                // Without a customisation, a default one for this module is created before
                // merging.
                Customisation = CustomisationFacade.CreateDefaultCustomisation(CurrentModule.Identifier);
            }

            if (Customisation != null)
            {
                var changedRules = ChangedRules;
                var cust = Customisation;
                // The description records the current user's name.
                cust.Description = "Modified by: " + UserProfile.Instance.Username;

                if (cust.RuleCustomisations == null)
                {
                    cust.RuleCustomisations = new RuleCustomisation[] { };
                }

                // Existing RuleIdentifier values must be unique, since ToDictionary throws on a
                // repeated key.
                var allCsts = cust.RuleCustomisations.ToDictionary(customisation => customisation.RuleIdentifier);

                foreach (var rule in changedRules)
                {
                    if (allCsts.ContainsKey(rule.InnerRule.Identifier))
                    {
                        // already exists in the database
                        var item = allCsts[rule.InnerRule.Identifier];

                        if (item.Orig_rag == rule.CustomRAG)
                        {
                            // to restore it back to db state because
                            // we change back to the original
                            // value, thus no custome action needed
                            allCsts.Remove(rule.InnerRule.Identifier);
                        }
                        else
                        {
                            // update item 
                            item.Description = "Modified in WS.Rule List Screen";
                            item.RAG = rule.CustomRAG;
                        }
                    }
                    else
                    {
                        // add item as new
                        RuleCustomisation newItem = new RuleCustomisation
                        {
                            RuleIdentifier = rule.InnerRule.Identifier,
                            RAG = rule.CustomRAG,
                            Description = "Modified in WS.Rule List Screen",
                            Orig_rag = rule.InnerRule.RAG
                        };

                        allCsts.Add(newItem.RuleIdentifier, newItem);
                    }
                }

                // The dictionary's values, new entries included, become the customisation's array.
                cust.RuleCustomisations = allCsts.Values.ToArray();
            }
            ChangedRules = new List<RuleExtender>();

            CustomisedChanged = false;
        }

        /// <summary>
        /// Saves each tracked group through RuleGroupFacade with the module id, then starts a new
        /// list and clears the flag.
        /// </summary>
        private void SaveGroups()
        {
            if (ChangedRuleGroups.Count > 0)
            {
                foreach (var group in ChangedRuleGroups)
                {
                    RuleGroupFacade.SaveGroup(group, CurrentModule.Id, true);
                }
            }
            ChangedRuleGroups = new List<RuleGroup>();
            RuleGroupsChanged = false;
        }

        /// <summary>
        /// Sends all selected rules in one call when there are any, then clears the flag.
        /// </summary>
        private void SaveRules()
        {
            if (SelectedRules.Count > 0)
                RuleFacade.SaveRules(CurrentModule.Id, SelectedRules.ToArray(), true);
            RulesChanged = false;
        }

        /// <summary>
        /// Stored RAG scores for green, amber and red.
        /// </summary>
        private const int SOLUTION_GREEN_RAG = 0;

        private const int SOLUTION_AMBER_RAG = 5;

        private const int SOLUTION_RED_RAG = 10;

        /// <summary>
        /// Combo indexes for the Custom, Original and Changed RAG columns; 3 marks an unknown score
        /// and has no combo item.
        /// </summary>
        private const int VALUE_GREEN_RAG = 0;

        private const int VALUE_AMBER_RAG = 1;

        private const int VALUE_RED_RAG = 2;

        private const int VALUE_UNKNOWN_RAG = 3;

        /// <summary>
        /// Highlights a rule row whose Custom RAG differs from its Original RAG, using the same
        /// back colour as the active row; group rows are skipped. Example: Original 1 (amber) with
        /// Custom 2 (red) is highlighted, while equal values get the default background.
        /// </summary>
        private void ultraGrid1_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            //if it is the master group then default to normal...master groups cannot be modified
            if (e.Row.Band == ultraGrid1.DisplayLayout.Bands[0])
            {
                return;
            }

            //if the original and custom RAG'S are the same the no need to hightlight...return to normal background color
            if (e.Row.GetCellValue("Original RAG").ToString() == e.Row.GetCellValue("Custom RAG").ToString())
            {
                e.Row.Appearance.BackColor = Color.Empty;
            }

                //if they are different then hightlight the row because it is has been overridden
            else
            {
                e.Row.Appearance.BackColor = Color.FromArgb(253, 229, 137);
            }
        }

        /// <summary>
        /// Disposes the designer's components container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinDataSource.UltraDataBand ultraDataBand1 = new Infragistics.Win.UltraWinDataSource.UltraDataBand("Algorithm");
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.ultraDataSource2 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource2)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.DisplayLayout.MaxRowScrollRegions = 1;
            appearance3.BackColor = System.Drawing.Color.White;
            appearance3.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance3.BorderColor = System.Drawing.Color.Silver;
            this.ultraGrid1.DisplayLayout.Appearance = appearance3;
            this.ultraGrid1.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGrid1.DisplayLayout.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance5.TextHAlignAsString = "Left";
            appearance5.TextVAlignAsString = "Top";
            this.ultraGrid1.DisplayLayout.CaptionAppearance = appearance5;
            this.ultraGrid1.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance7.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid1.DisplayLayout.GroupByBox.Appearance = appearance7;
            appearance8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(230)))), ((int)(((byte)(237)))));
            this.ultraGrid1.DisplayLayout.GroupByBox.BandLabelAppearance = appearance8;
            appearance9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.ultraGrid1.DisplayLayout.GroupByBox.PromptAppearance = appearance9;
            this.ultraGrid1.DisplayLayout.InterBandSpacing = 10;
            appearance10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(229)))), ((int)(((byte)(137)))));
            appearance10.BackColor2 = System.Drawing.Color.White;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance10.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid1.DisplayLayout.Override.ActiveCellAppearance = appearance10;
            appearance11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(229)))), ((int)(((byte)(137)))));
            appearance11.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            appearance11.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid1.DisplayLayout.Override.ActiveRowAppearance = appearance11;
            this.ultraGrid1.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.WithinGroup;
            this.ultraGrid1.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Solid;
            this.ultraGrid1.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance12.BackColor = System.Drawing.Color.Transparent;
            this.ultraGrid1.DisplayLayout.Override.CardAreaAppearance = appearance12;
            appearance13.BackColor = System.Drawing.Color.White;
            appearance13.BackColor2 = System.Drawing.SystemColors.ControlLightLight;
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance13.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance13.BorderColor2 = System.Drawing.Color.Transparent;
            this.ultraGrid1.DisplayLayout.Override.CellAppearance = appearance13;
            this.ultraGrid1.DisplayLayout.Override.CellPadding = 2;
            this.ultraGrid1.DisplayLayout.Override.CellSpacing = 1;
            this.ultraGrid1.DisplayLayout.Override.FilterClearButtonLocation = Infragistics.Win.UltraWinGrid.FilterClearButtonLocation.RowAndCell;
            appearance15.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance15.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance15.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ultraGrid1.DisplayLayout.Override.HeaderAppearance = appearance15;
            appearance16.BorderColor = System.Drawing.SystemColors.ControlDark;
            this.ultraGrid1.DisplayLayout.Override.RowAppearance = appearance16;
            appearance17.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.ultraGrid1.DisplayLayout.Override.RowSelectorAppearance = appearance17;
            this.ultraGrid1.DisplayLayout.Override.RowSpacingAfter = 0;
            this.ultraGrid1.DisplayLayout.Override.RowSpacingBefore = 0;
            appearance18.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance18.BorderColor = System.Drawing.Color.White;
            appearance18.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid1.DisplayLayout.Override.SelectedCellAppearance = appearance18;
            appearance19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(229)))), ((int)(((byte)(137)))));
            appearance19.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(229)))), ((int)(((byte)(137)))));
            appearance19.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance19.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid1.DisplayLayout.Override.SelectedRowAppearance = appearance19;
            this.ultraGrid1.DisplayLayout.RowConnectorColor = System.Drawing.SystemColors.ControlDarkDark;
            this.ultraGrid1.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Dashed;
            this.ultraGrid1.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.Size = new System.Drawing.Size(870, 400);
            this.ultraGrid1.TabIndex = 0;
            this.ultraGrid1.Text = "Relationships";
            this.ultraGrid1.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ultraGrid1_InitializeRow);
            this.ultraGrid1.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.ultraGrid1_CellChange);
            this.ultraGrid1.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.ultraGrid1_ClickCell);
            this.ultraGrid1.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.ultraGrid1_MouseEnterElement);
            // 
            // ultraDataSource1
            // 
            ultraDataBand1.Tag = "Algorithm";
            this.ultraDataSource1.Band.ChildBands.AddRange(new object[] {
            ultraDataBand1});
            this.ultraDataSource1.Band.Key = "Rule Group";
            this.ultraDataSource1.Band.Tag = "Rule Group";
            // 
            // ultraDataSource2
            // 
            this.ultraDataSource2.Band.Key = "CustomRags";
            // 
            // ModuleConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.ultraGrid1);
            this.Name = "ModuleConfiguration";
            this.Size = new System.Drawing.Size(873, 403);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource2)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        /// <summary>
        /// Feeds ultraGrid1: root band rows are rule groups and child band rows are rules.
        /// </summary>
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource1;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource ultraDataSource2;

        #endregion

        /// <summary>
        /// Shows a hand cursor over Log cells and the default cursor everywhere else, including
        /// over elements that are not cells.
        /// </summary>
        private void ultraGrid1_MouseEnterElement(object sender, UIElementEventArgs e)
        {
            var cell = e.Element.GetContext(typeof(UltraGridCell)) as UltraGridCell;  // is the element a cell??
            if (cell == null)
            {
                Cursor = Cursors.Default;
                return;
            }

            var colKey = cell.Column.ToString();	// what column are we in?
            switch (colKey)
            {
                case "Log":
                    Cursor = Cursors.Hand;
                    break;
                default:
                    Cursor = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// A click on a Log cell loads that rule's version log by its hidden rule_id, then shows it
        /// in a RuleVersionLog dialog together with the rule's identifier.
        /// </summary>
        private void ultraGrid1_ClickCell(object sender, ClickCellEventArgs e)
        {
            if (e.Cell.Column.Header.Caption == "Log")
            {
                var log_table = RuleVersionFacade.RetrieveVersionLogDataTable((int)e.Cell.Row.Cells["rule_id"].Value);
                var log_screen = new RuleVersionLog();
                log_screen.ShowDialog(e.Cell.Row.Cells["algorithm"].Value.ToString(), log_table);
            }
        }
    }
}
