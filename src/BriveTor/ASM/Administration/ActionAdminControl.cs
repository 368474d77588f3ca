/*
 * Lets a user edit a working copy of an ActionInfoPack: adding, editing and deleting actions and
 * their subactions, and ticking in a tree which products, modules, groups and rules each
 * action/subaction pair is suggested for. The constructor deep-copies the given pack into
 * PostActionInfoPack and starts a BackgroundWorker that reads modules, groups and rules through
 * ModuleFacade. When the load completes, a self-related DataTable is built and bound to the
 * UltraTree, and the tree is walked down to the node named by the ActionAdminContext. UpdateDialog
 * refills the two combos and sets which controls are enabled. Checkbox edits ripple down to
 * children and up to parents and set a dirty flag. Before any selection change or button action,
 * PreserveSuggestions turns the checked rule nodes into ActionSuggestion entries for the pair that
 * was shown, so saving the old state must come before loading the new selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.WebServices;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using BriveTor.ASM.Common;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Properties;
using Action = BriveTor.ASM.Common.WebServices.Action;
using Attribute = BriveTor.ASM.Common.WebServices.Attribute;
using Rule = BriveTor.ASM.Common.WebServices.Rule;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Administration
{
    public partial class ActionAdminControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Joins the segments of tree keys (product, module, group, rule) and of suggestion keys
        /// (action, subaction). PreserveSuggestionsFunctor splits node keys on it again, so it must
        /// not occur inside any identifier.
        /// </summary>
        private const char   KEY_SEPARATOR = '¬';
        /// <summary>
        /// Key of the top-level Global tree row, and the suggestion key ActionSuggestionKey returns
        /// when no action identifier is given.
        /// </summary>
        private const string _global_key = "global";

        /// <summary>
        /// Backing field of PostActionInfoPack; CleanUpInfoPack writes through it directly.
        /// </summary>
        private ActionInfoPack _post_action_info_pack;
        /// <summary>
        /// The pack as passed to the constructor; here it is only read, to build the working copy.
        /// </summary>
        public ActionInfoPack       PreActionInfoPack { get; private set; }
        /// <summary>
        /// Working copy that every edit in this control changes. CopyActionInfoPack builds it, so
        /// changes to actions, subactions, suggestions and visibility entries do not reach
        /// PreActionInfoPack.
        /// </summary>
        public ActionInfoPack       PostActionInfoPack{get { return _post_action_info_pack; } private set { _post_action_info_pack = value; }}
        /// <summary>
        /// Complexity lookup by identifier, filled once in the constructor. UpdateDialog indexes it
        /// with the selected action's ComplexityIdentifier, which throws KeyNotFoundException for
        /// an unknown identifier.
        /// </summary>
        private readonly Dictionary<string, ActionComplexity> _action_complexities = new Dictionary<string, ActionComplexity>();
        /// <summary>
        /// Suggestions from the copied pack, grouped by ActionSuggestionKey. It is filled only in
        /// CopyActionInfoPack and is used to disable subaction deletion for pairs that had
        /// suggestions when the control was built.
        /// </summary>
        private readonly MultiDictionary<string, ActionSuggestion> _action_subaction_to_suggestion = new MultiDictionary<string, ActionSuggestion>();
        /// <summary>
        /// Names the action, subaction, module, report, group and rule to preselect; read by
        /// UpdateDialog and when the tree is first filled.
        /// </summary>
        private readonly ActionAdminContext _action_admin_context;
        /// <summary>
        /// Loads modules, groups and rules off the UI thread; started once from the constructor.
        /// </summary>
        private readonly BackgroundWorker _background_worker;
        /// <summary>
        /// Passed by ref to ModuleFacade.ReadModulesGroupsRulesCustomisations; it is null on the
        /// first call.
        /// </summary>
        private string            _hash;
        /// <summary>
        /// These three arrays are written by the worker in DoWork and read in RunWorkerCompleted to
        /// build the tree rows.
        /// </summary>
        private RuleModule[]      _modules;
        private RuleGroup[]       _groups;
        private Rule []           _rules;
        /// <summary>
        /// Chosen entries keyed by subaction identifier. A subaction listed here cannot be deleted,
        /// and neither can an action that owns one.
        /// </summary>
        private MultiDictionary<string, ActionChoice> _subaction_is_choice;
        /// <summary>
        /// Maps a module identifier to its product name, so the product segment of a key can be
        /// rebuilt from a module alone. It is static and therefore shared by all instances, and it
        /// is cleared and refilled each time a tree is built.
        /// </summary>
        private static readonly Dictionary<string, string> _module_to_product = new Dictionary<string, string>();
        // Controls
        DataColumn                _data_table_checked_column;
        /// <summary>
        /// OK button of the hosting dialog. UpdateDialog enables it only when both combos are
        /// enabled and each has a selection.
        /// </summary>
        private readonly Button _btn_ok;
        /// <summary>
        /// The action/subaction pair whose suggestions the tree currently shows. UpdateDialog
        /// records them at its end, and PreserveSuggestions writes the tree's checks back for this
        /// pair before the display moves on.
        /// </summary>
        private Action            _previous_action;
        private SubAction         _previous_subaction;
        /// <summary>
        /// Ordinals of the tree table's columns, set in RunWorkerCompleted: key 0, parent 1,
        /// checked 2, icon 3, rag 4, name 5, desc 6. They are static, so all instances share them,
        /// and they are zero until the first table is built.
        /// </summary>
        internal static int       _column_key    = 0;
        private static int _column_parent;
        private static int _column_checked;
        private static int _column_icon;
        private static int _column_rag;
        private static int _column_name;
        private static int _column_desc;
        /// <summary>
        /// Set whenever a tree checkbox changes. Every selection handler and button checks it and
        /// calls PreserveSuggestions first, so unsaved checks are not lost when the tree is reset.
        /// </summary>
        private bool _suggestions_changed;
        /// <summary>
        /// Identifier of a subaction just created by btn_subaction_add_Click. While it is non-null,
        /// UpdateDialog selects that subaction when it refills the combo.
        /// </summary>
        private string _added_sub_action;


        /// <summary>
        /// Takes the host's OK button, the pack to edit and the preselection context; the tree
        /// stays empty until the background load completes.
        /// </summary>
        public ActionAdminControl(Button btn_ok,ActionInfoPack action_info_pack,ActionAdminContext action_admin_context )
        {
            _btn_ok             = btn_ok;
            PreActionInfoPack   = action_info_pack;
            // Must come first: CopyActionInfoPack also fills _action_subaction_to_suggestion and
            // _subaction_is_choice, which later code relies on.
            PostActionInfoPack  = CopyActionInfoPack( PreActionInfoPack );
            _action_admin_context = action_admin_context;

            InitializeComponent();

            // Dictionary.Add throws ArgumentException if two complexities share an identifier.
            foreach( ActionComplexity action_complexity in PostActionInfoPack.ActionComplexities )
            {
                _action_complexities.Add( action_complexity.Identifier, action_complexity );
            }

            // Combos stay disabled until RunWorkerCompleted has built the tree, because their
            // handlers cast ultra_tree.DataSource to a DataTable and walk its rows.
            combo_actions.Enabled = combo_subactions.Enabled = false;

            // DoWork runs on a thread-pool thread and touches only data fields. RunWorkerCompleted
            // is raised through the synchronization context captured by RunWorkerAsync, so
            // building the tree happens back on the UI thread.
            _background_worker = new BackgroundWorker();
            _background_worker.DoWork                                           += _background_worker_DoWork;
            _background_worker.RunWorkerCompleted                               += _background_worker_RunWorkerCompleted;
            _background_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs UpdateDialog to fill the combos, then disables the combos and the tree again,
        /// because UpdateDialog may enable them before the tree data exists.
        /// </summary>
        private void ActionAdminControl_Load( object sender, EventArgs e )
        {
            ultra_tree.Enabled = false;
            UpdateDialog( true,true );
            combo_actions.Enabled = combo_subactions.Enabled = false;
        }

        /// <summary>
        /// Refills the action combo (when repopulate_actions is set) and the subaction combo. It
        /// then shows the selected action's name, complexity and RAG image and the subaction's
        /// description and cost, and sets which controls are enabled. When no action is selected it
        /// returns early and leaves all enable states unchanged.
        /// </summary>
        private void UpdateDialog( bool repopulate_actions, bool repopulate_subactions )
        {
            // Pending tree checks are saved against _previous_action/_previous_subaction before
            // the selections change.
            if( _suggestions_changed )
            {
                PreserveSuggestions();
            }

            if( repopulate_actions )
            {
                // Kept so the selection can be restored after the combo is cleared. The matching
                // below compares Tag references, so it still works after a rename.
                ValueListItem selected_action = combo_actions.SelectedItem;
                combo_actions.Clear();
                combo_actions.Items.Clear();

                foreach( Action action in PostActionInfoPack.Actions )
                {
                    ValueListItem item1 = new ValueListItem( action.Name ) { Tag = action };

                    combo_actions.Items.Add( item1 );

                    // With no previous selection, the action whose Identifier ordinally equals the
                    // context's action_identifier is chosen.
                    if( selected_action == null && string.Compare( action.Identifier, _action_admin_context.action_identifier, StringComparison.Ordinal ) == 0)
                    {
                        selected_action = item1;
                        continue;
                    }

                    // Attempt to reselect an the action we were previously in the middle of editing
                    if (selected_action != null && selected_action.Tag == item1.Tag)
                    {
                        // Reselects by reference. Tags are the same Action objects held in
                        // PostActionInfoPack.Actions, so the new item holding that action takes
                        // the place of the stale one.
                        selected_action = item1;
                    }
                }

                combo_actions.SelectedItem = selected_action;
            }

            // The cast relies on every item's Tag being an Action, as set above and in the add and
            // edit handlers.
            Action selected_action1 = combo_actions.SelectedIndex == -1 ? null : (Action)combo_actions.SelectedItem.Tag;
            if( selected_action1 == null )
                return;
            SubAction selected_subaction = combo_subactions.SelectedIndex == -1 ? null : (SubAction)combo_subactions.SelectedItem.Tag;

            // Subactions are rebuilt when asked, or when the combo is empty, for example just
            // after the action combo was refilled.
            if( repopulate_subactions || combo_subactions.Items.Count == 0)
            {
                if( selected_action1.SubActions != null && selected_action1.SubActions.Length > 0 )
                {
                    combo_subactions.Clear();
                    combo_subactions.Items.Clear();
                    ValueListItem selected_item = null;


                    foreach( var sub_action in ( (Action)combo_actions.SelectedItem.Tag ).SubActions )
                    {
                        var item2 = new ValueListItem( sub_action.Name ) { Tag = sub_action };

                        combo_subactions.Items.Add( item2 );

                        // Matches the newly added subaction, the previously selected one, or the
                        // context's subaction; later matches in the list overwrite earlier ones.
                        if( _added_sub_action == sub_action.Identifier || ( selected_subaction != null && string.Compare( sub_action.Identifier, selected_subaction.Identifier, StringComparison.Ordinal ) == 0 ) || string.Compare(sub_action.Identifier,_action_admin_context.subaction_identifier,StringComparison.Ordinal) == 0 )
                        {
                            selected_item = item2;
                            selected_subaction = sub_action;
                        }
                    }

                    if( selected_item != null )
                    {
                        combo_subactions.SelectedItem = selected_item;
                    }
                    else
                    {
                        // Falls back to the first item when nothing matched.
                        if( combo_subactions.Items.Count > 0 )
                            combo_subactions.SelectedIndex = 0;
                    }

                }
            }

            // An action without subactions, such as one just added, leaves the subaction combo
            // empty.
            if( selected_action1.SubActions == null || selected_action1.SubActions.Length == 0 )
            {
                combo_subactions.Clear();
                combo_subactions.Items.Clear();
            }

            // Read again after the refill so the text boxes and _previous_subaction reflect what
            // is actually selected.
            selected_subaction = combo_subactions.Items.Count > 0 && combo_subactions.SelectedItem != null ? (SubAction)combo_subactions.SelectedItem.Tag : null;

            edit_action_description.Text = selected_action1.Name;
            // Throws KeyNotFoundException if the action's ComplexityIdentifier is not among the
            // pack's complexities.
            edit_action_complexity.Text = _action_complexities[selected_action1.ComplexityIdentifier].Name;
            // Only RAG values 0, 5 and 10 have images; any other value leaves the previous picture
            // in place.
            switch( selected_action1.RAG )
            {
                case 0:  picture_action_rag.Image = Images.rag_0;   break;
                case 5:  picture_action_rag.Image = Images.rag_5;   break;
                case 10: picture_action_rag.Image = Images.rag_10;  break;
            }
            edit_subaction_description.Text = (object)selected_subaction != null ? selected_subaction.Description : null;
            edit_subaction_cost.Text = (object)selected_subaction != null ? selected_subaction.Cost.ToString() : null;

            // Example: an action with no subactions gives an empty combo. That disables the
            // subaction combo, and in turn the action combo, the action buttons, subaction edit,
            // the tree and OK.
            combo_subactions.Enabled = selected_action1.SubActions != null && selected_action1.SubActions.Length > 0 && combo_subactions.Items.Count > 0;
            combo_actions.Enabled                       = combo_actions.SelectedItem != null && combo_subactions.Enabled;
            btn_action_add.Enabled                      = btn_action_edit.Enabled = btn_action_delete.Enabled = btn_subaction_edit.Enabled = ultra_tree.Enabled = combo_actions.SelectedItem != null && combo_subactions.SelectedItem != null;
            // OK requires both combos enabled with a selection in each.
            _btn_ok.Enabled                             = combo_actions.Enabled && combo_subactions.Enabled && combo_actions.SelectedItem != null && combo_subactions.SelectedItem != null;

            // Deletion is blocked for a pair that had suggestions in the copied pack. The key is
            // built the way ActionSuggestionKey builds it, e.g. "A1¬S1".
            btn_subaction_delete.Enabled                = (object)selected_action1 != null && (object)selected_subaction != null && !_action_subaction_to_suggestion.ContainsKey( ActionSuggestionKey( selected_action1.Identifier, selected_subaction.Identifier ) );

            // Recorded last, so the next PreserveSuggestions saves the tree under the pair now
            // shown.
            _previous_action = selected_action1;
            _previous_subaction = selected_subaction;
        }

        /// <summary>
        /// Runs off the UI thread. It fills _hash, _modules, _groups and _rules and discards the
        /// report customisations and custom attributes.
        /// </summary>
        private void _background_worker_DoWork( object sender, DoWorkEventArgs e )
        {
            ReportCustomisation[] report_customisations;
            Attribute[] custom_attrs;

            ModuleFacade.ReadModulesGroupsRulesCustomisations( ref _hash,
                                                                                          out _modules,
                                                                                          out _groups,
                                                                                          out _rules,
                                                                                          out report_customisations,
                                                                                          out custom_attrs );
        }

        /// <summary>
        /// Runs on the UI thread after the load. It builds a seven-column table with one row for
        /// the global entry and one per product, module, group and rule, and links the rows by a
        /// key-to-parent relation. It then binds the table to the tree, applies the current pair's
        /// checks, and expands and selects the node named by the context.
        /// </summary>
        private void _background_worker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable( "data" );
            ds.Tables.Add( dt );
            dt.Columns.Add( "key", typeof( string ) );
            dt.Columns.Add( "parent", typeof( string ) );
            dt.Columns.Add( "checked", typeof( bool ) );
            dt.Columns.Add( "icon", typeof( Image ) );
            dt.Columns.Add( "rag", typeof( Image ) );
            dt.Columns.Add( "name", typeof( string ) );
            dt.Columns.Add( "desc", typeof( string ) );
            // Ordinals are cached in statics so cell access elsewhere can use indexes; given the
            // Add order above they are 0 to 6.
            _column_key = dt.Columns["key"   ].Ordinal;
            _column_parent = dt.Columns["parent"].Ordinal;
            _column_checked = dt.Columns["checked"].Ordinal;
            _column_icon = dt.Columns["icon"].Ordinal;
            _column_rag = dt.Columns["rag"].Ordinal;
            _column_name = dt.Columns["name"].Ordinal;
            _column_desc = dt.Columns["desc"].Ordinal;
            _data_table_checked_column = dt.Columns["checked"];
            // This self-relation gives the tree its hierarchy: a row whose parent equals another
            // row's key appears under that row.
            ds.Relations.Add( new DataRelation( "hierarchy", dt.Columns["key"],dt.Columns["parent"] ) );

            // Handlers are attached before DataSource is set. Dispose detaches these same four.
            ultra_tree.ColumnSetGenerated                                    += ultra_tree_ColumnSetGenerated;
            ultra_tree.InitializeDataNode                                    += ultra_tree_InitializeDataNode;
            ultra_tree.Override.NodeStyle                                     = NodeStyle.CheckBox;
            ultra_tree.Override.CellClickAction                               = CellClickAction.EditCell;
            ultra_tree.BeforeCellEnterEditMode                               += ultra_tree_BeforeCellEnterEditMode;
            ultra_tree.CellValueChanged                                      += ultra_tree_CellValueChanged;

            // A product row is added only when the product name differs from the previous
            // module's, so one product row is shared only by modules that follow each other.
            string current_product_row = "";
            // Global row: it is top-level and has no RAG image, so its checkbox gets three states.
            AddTreeSetRow( dt, _global_key, null, Images.product2, null, "Global", "The action will be suggested everywhere" );

            // The static map is reset so entries from an earlier load or another instance do not
            // remain. Add throws on a repeated module identifier.
            _module_to_product.Clear();
            foreach( RuleModule module1 in _modules )
            {
                var product_row = ModuleGroupRuleKey( module1.ProductName,null, null, null);
                if( current_product_row != product_row )
                {
                    current_product_row = product_row;
                    AddTreeSetRow( dt, current_product_row, null, Images.product2, null, module1.ProductName, null );
                }

                _module_to_product.Add( module1.Identifier, module1.ProductName );

                // A module key is product¬module, e.g. "P¬M1", and its parent is the product row.
                AddTreeSetRow( dt, ModuleGroupRuleKey( module1.ProductName, module1.Identifier, null, null ), current_product_row, Images.ico_modules, null, module1.Name, null );
            }

            foreach( RuleGroup group in _groups )
            {
                // Groups hang under their module. Looking up the product throws
                // KeyNotFoundException if a group names a module that is not in _modules.
                AddTreeSetRow( dt, ModuleGroupRuleKey( _module_to_product[group.ModuleIdentifier], group.ModuleIdentifier, group.Identifier, null ), ModuleGroupRuleKey( _module_to_product[group.ModuleIdentifier], group.ModuleIdentifier, null, null ), Images.groups_16x16_32, null, group.Identifier, group.Name );
            }

            foreach( Rule rule in _rules)
            {
                // Rules with a RAG other than 0, 5 or 10 get rag_99. Because every rule row has a
                // RAG image, rule checkboxes are two-state, unlike the rows above them.
                Image rag_image = Images.rag_99;
                switch( rule.RAG )
                {
                    case 0: rag_image = Images.rag_0; break;
                    case 5: rag_image = Images.rag_5; break;
                    case 10: rag_image = Images.rag_10; break;
                }
                // A rule key has all four segments, product¬module¬group¬rule; only such keys are
                // turned into suggestions by PreserveSuggestionsFunctor.
                AddTreeSetRow( dt, ModuleGroupRuleKey( _module_to_product[rule.ModuleIdentifier], rule.ModuleIdentifier, rule.GroupIdentifier, rule.Identifier ), ModuleGroupRuleKey( _module_to_product[rule.ModuleIdentifier], rule.ModuleIdentifier, rule.GroupIdentifier, null), Images.ico_analyse_24x24, rag_image, rule.Identifier, rule.Name );
            }

            ultra_tree.DataSource = dt;

            UltraTreeNode expanded_node         = null;

            // Applies the checks of the currently selected pair now that the table exists;
            // UpdateDialog runs first inside this call.
            combo_actions_SelectionChangeCommitted( combo_actions, null );

            // Walks down from the top-level nodes, extending the key one segment at a time with
            // KEY_SEPARATOR. module_identifier is compared with the top-level keys,
            // report_identifier with the second level, then the group and rule. Each level that is
            // found is expanded and remembered in expanded_node.
            if( _action_admin_context != null && _action_admin_context.module_identifier != null )
            {
                var key = new StringBuilder();
                key.Append( _action_admin_context.module_identifier );
                UltraTreeNode module_node       = null;
                foreach( UltraTreeNode node in ultra_tree.Nodes )
                {
                    if( string.CompareOrdinal( key.ToString(), (string)node.Cells[_column_key].Value ) == 0 )
                    {
                        expanded_node = module_node = node;
                        module_node.Expanded = true;
                        break;
                    }
                }
                if( module_node != null )
                {
                    // For example "X" becomes "X¬Y" for report "Y", the form of a second-level
                    // key.
                    key.Append( KEY_SEPARATOR );
                    key.Append( _action_admin_context.report_identifier );
                    UltraTreeNode report_node   = null;
                    foreach( UltraTreeNode node in module_node.Nodes )
                    {
                        if( string.CompareOrdinal( key.ToString(), (string)node.Cells[_column_key].Value ) == 0 )
                        {
                            expanded_node = report_node = node;
                            report_node.Expanded        = true;
                            break;
                        }
                    }
                    if( report_node != null )
                    {
                        key.Append( KEY_SEPARATOR );
                        // When a group is given, the rule is matched exactly under it; without a
                        // group, the rule is searched for under every group with a regular
                        // expression.
                        if( !string.IsNullOrEmpty( _action_admin_context.group_identifier ) )
                        {
                            key.Append( _action_admin_context.group_identifier );
                            foreach( UltraTreeNode node in report_node.Nodes )
                            {
                                if( string.CompareOrdinal( key.ToString(), (string)node.Cells[_column_key].Value ) == 0 )
                                {
                                    // The group node itself is selected and expanded even if the
                                    // rule is not found beneath it.
                                    node.Selected = node.Expanded = true;
                                    key.Append( KEY_SEPARATOR );
                                    key.Append( _action_admin_context.rule_identifier );
                                    foreach( UltraTreeNode child in node.Nodes )
                                    {
                                        if( string.CompareOrdinal( key.ToString(), (string)child.Cells[_column_key].Value ) == 0 )
                                        {
                                            expanded_node       = child;
                                            child.Expanded      = true;
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        else if( !string.IsNullOrEmpty( _action_admin_context.rule_identifier ) )
                        {
                            // The pattern is the key so far, then any group segment without a
                            // separator, a separator, and the rule id. For key "X¬Y¬" and rule "R"
                            // it is "X¬Y¬[^¬]+¬R".
                            var regex = new Regex(
                                string.Format( "{0}[^{1}]+{1}{2}", key, KEY_SEPARATOR, _action_admin_context.rule_identifier )
                            );
                            foreach( UltraTreeNode node in report_node.Nodes )
                            {
                                foreach( UltraTreeNode child in node.Nodes )
                                {
                                    var match = regex.Match( (string) child.Cells[_column_key].Value );
                                    if( match.Success )
                                    {
                                        expanded_node = child;
                                        child.Expanded = node.Expanded = report_node.Expanded = module_node.Expanded = true;
                                        // break leaves only the inner loop, so later groups are
                                        // still scanned and a later match replaces expanded_node.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                } 
            }


            // The tree is enabled only now that its data and handlers are in place.
            ultra_tree.Enabled = true;

            // Selecting the node and calling BringIntoView scrolls the deepest node found into
            // sight.
            if( expanded_node != null )
            {
                expanded_node.Selected = true;
                expanded_node.BringIntoView();
            }

            // Each combo is enabled only if it has items, overriding the disabling done in Load.
            combo_subactions.Enabled = combo_subactions.Items.Count > 0;
            combo_actions.Enabled = combo_actions.Items.Count > 0;
        }

        /// <summary>
        /// Appends one unchecked row. A null parent makes it a top-level row, and a null rag gives
        /// it a three-state checkbox in InitializeDataNode.
        /// </summary>
        private void AddTreeSetRow( DataTable table, string key, string parent, Image image, Image rag, string name, string description )
        {
            DataRow row = table.NewRow();
            row[_column_key     ] = key;
            row[_column_parent  ] = parent;
            row[_column_checked] = false;
            row[_column_icon    ] = image;
            row[_column_rag     ] = rag;
            row[_column_name    ] = name;
            row[_column_desc    ] = description;
            table.Rows.Add( row );
        }

        /// <summary>
        /// Hides the key and parent columns and sets widths: 16 pixels for the checkbox, icon and
        /// RAG cells, 200 for the name and 400 for the description. Heights come from columns 2 and
        /// 3, and labels are turned off.
        /// </summary>
        private void ultra_tree_ColumnSetGenerated( object sender, ColumnSetGeneratedEventArgs e )
        {
            e.ColumnSet.Columns[_column_key    ].Visible = false;
            e.ColumnSet.Columns[_column_parent ].Visible = false;
            e.ColumnSet.Columns[_column_checked].LayoutInfo.PreferredCellSize = new Size( 16, e.ColumnSet.Columns[2].LayoutInfo.PreferredCellSize.Height);
            e.ColumnSet.Columns[_column_icon   ].LayoutInfo.PreferredCellSize = new Size( 16, e.ColumnSet.Columns[3].LayoutInfo.PreferredCellSize.Height);
            e.ColumnSet.Columns[_column_rag    ].LayoutInfo.PreferredCellSize = new Size( 16, e.ColumnSet.Columns[3].LayoutInfo.PreferredCellSize.Height);
            e.ColumnSet.Columns[_column_name   ].LayoutInfo.PreferredCellSize = new Size( 200, e.ColumnSet.Columns[3].LayoutInfo.PreferredCellSize.Height);
            e.ColumnSet.Columns[_column_desc   ].LayoutInfo.PreferredCellSize = new Size( 400, e.ColumnSet.Columns[3].LayoutInfo.PreferredCellSize.Height);
            e.ColumnSet.ColumnSettings.LabelPosition = NodeLayoutLabelPosition.None;

            e.ColumnSet.ColumnSettings.CellAppearance.BackColor = Color.Transparent;
            e.ColumnSet.ColumnSettings.CellAppearance.BorderColor = Color.Transparent;


            foreach(UltraTreeNodeColumn column in e.ColumnSet.Columns)
            {
                // Only index 2, the checked column, gets the no-editor-ops edit mode.
                // BeforeCellEnterEditMode still cancels edit mode on every other column despite
                // their Full setting.
                column.AllowCellEdit = ( column.Index == 2) ? AllowCellEdit.AllowWhenRowIsActiveOrSelectedNoEditorOps : AllowCellEdit.Full;
            }
        }

        private void ultra_tree_InitializeDataNode( object sender, InitializeDataNodeEventArgs e )
        {
            // A top-level node is shown only when its parent cell (index 1) is DBNull, and all
            // deeper nodes are shown. So rows with a parent appear only at deeper levels, and the
            // global and product rows form the visible roots.
            e.Node.Visible = e.Node.Level == 0 && e.Node.Cells[1].Value is DBNull || e.Node.Level > 0;
            // Tag holds the key string, which PreserveSuggestionsFunctor later splits into
            // segments.
            e.Node.Tag = e.Node.Cells[0].Value;

            e.Node.Cells[_column_checked].AllowEdit = AllowCellEdit.AllowWhenRowIsActiveOrSelectedNoEditorOps;
            // Rows without a RAG image (global, product, module, group) get a three-state editor
            // so they can show a mixed state; rule rows are two-state. A new editor is created for
            // each node.
            var check_editor = new UltraCheckEditor { ThreeState = e.Node.Cells[_column_rag].Value == DBNull.Value };
            e.Node.Cells[_column_checked].EditorComponent = check_editor;
        }

        private void ultra_tree_BeforeCellEnterEditMode( object sender, BeforeCellEnterEditModeEventArgs e )
        {
            // Cancels edit mode on every column except index 2, the checkbox.
            e.Cancel = !( e.Cell.Column.Index == 2 );
        }

        /// <summary>
        /// Propagates one checkbox change through the tree and marks the suggestions as changed.
        /// </summary>
        private void ultra_tree_CellValueChanged( object sender, CellValueChangedEventArgs e )
        {
            _suggestions_changed = true;
            // Detached while this handler writes other cells itself, so those writes do not
            // re-enter it; it is reattached at the end.
            ultra_tree.CellValueChanged -= ultra_tree_CellValueChanged;
            var new_value = e.CurrentValue;
            // Only a node with children pushes its value down, and RippleCheckboxState may replace
            // an indeterminate value with the inverse of the children's common state.
            if( e.Node.Nodes.Count > 0 )
            {
                RippleCheckboxState( e.Node, true, ref new_value );
            }

            // The editor state is set explicitly to match the value, with DBNull shown as
            // Indeterminate.
            var editor = (UltraCheckEditor)e.Node.Cells[_column_checked].EditorComponent;
            if( new_value is DBNull )
            {
                editor.CheckState = CheckState.Indeterminate;
            }
            else
            {
                editor.CheckState = ( (bool)new_value ) ? CheckState.Checked : CheckState.Unchecked;
            }

            // Stores the value, possibly changed above. Example: if a click leaves a group
            // indeterminate while all its rules are checked, false is stored and the rules are
            // unchecked.
            e.Node.Cells[_column_checked].Value = new_value;
            // A node with a parent then has each ancestor recomputed from its siblings.
            if( e.Node.Parent != null )
            {
                RippleCheckboxState( e.Node, false, ref new_value );
            }
            ultra_tree.CellValueChanged += ultra_tree_CellValueChanged;
        }

        /// <summary>
        /// With down=true, new_value is copied onto every descendant. With down=false, the parent's
        /// value is recomputed from the node's siblings, and this repeats toward the root.
        /// new_value is passed by ref so the downward pass can hand back a resolved value.
        /// </summary>
        private void RippleCheckboxState( UltraTreeNode root, bool down, ref object new_value )
        {
            if( down )
            {
                // Indeterminate on a parent is resolved to the opposite of its children's common
                // state: all checked gives false, all unchecked gives true. Mixed children keep
                // DBNull, and the subtree is left untouched.
                if (new_value is DBNull && root.Nodes.Count>0)
                {
                    var summary = SummarySiblingState( root.Nodes );
                    if( summary is bool )
                        new_value = !(bool)summary;
                }
                // Each child is set and then recursed into, so the value reaches the whole
                // subtree.
                if( new_value != DBNull.Value )
                {
                    foreach( UltraTreeNode child in root.Nodes )
                    {
                        child.Cells[_column_checked].Value = new_value;
                        RippleCheckboxState( child, true, ref new_value );
                    }
                }
            }
            else
            {
                if( root.Parent != null )
                {
                    // Example: siblings [true, true] set the parent to true, and [true, false] set
                    // it to DBNull; the recursion then continues upward with that summary.
                    var summary = SummarySiblingState( root.Parent.Nodes );
                    root.Parent.Cells[_column_checked].Value = summary;
                    if( root.Parent != null )
                    {
                        RippleCheckboxState( root.Parent, false, ref summary );
                    }
                }
            }
        }

        /// <summary>
        /// Three-state value used while folding sibling values together.
        /// </summary>
        private enum SummarySiblingStateResult { all_unchecked, all_checked, mixed }
        /// <summary>
        /// Folds sibling checkbox values into true (all checked), false (all unchecked) or
        /// DBNull.Value (mixed). It reads siblings[0], so it needs at least one sibling; the
        /// callers pass only non-empty collections.
        /// </summary>
        private object SummarySiblingState( TreeNodesCollection siblings )
        {
            // Seeded from the first sibling. A DBNull first sibling seeds mixed, and mixed never
            // changes back.
            var summary_result = ( siblings[0].Cells[_column_checked].Value is DBNull ) ? SummarySiblingStateResult.mixed :((bool) siblings[0].Cells[_column_checked].Value ) ? SummarySiblingStateResult.all_checked : SummarySiblingStateResult.all_unchecked;
            foreach( UltraTreeNode node in siblings )
            {
                var value = node.Cells[_column_checked].Value;
                // Non-bool values (DBNull) are skipped inside the loop and count only through the
                // seed.
                if (value is bool)
                {
                    if ((bool)value && summary_result == SummarySiblingStateResult.all_checked)
                    {
                        summary_result = SummarySiblingStateResult.all_checked;
                    }
                    else if (!(bool) value && summary_result == SummarySiblingStateResult.all_unchecked)
                    {
                        summary_result = SummarySiblingStateResult.all_unchecked;
                    }
                    else
                    {
                        summary_result = SummarySiblingStateResult.mixed;
                    }
                }
            }
            // The boxed result matches the cell's storage: a bool or DBNull.Value.
            switch( summary_result )
            {
                case SummarySiblingStateResult.all_checked: return true;
                case SummarySiblingStateResult.all_unchecked: return false;
                default: return DBNull.Value;
            }
        }

        /// <summary>
        /// Builds keys for _action_subaction_to_suggestion: "global" when there is no action
        /// identifier, otherwise action¬subaction. ("A","S") gives "A¬S", and (null,"S") gives
        /// "global".
        /// </summary>
        private static string ActionSuggestionKey(string action_identifier, string subaction_identifier)
        {
            // Capacity is one separator plus both lengths, with null counted as empty.
            var key = new StringBuilder(1 + (action_identifier ?? string.Empty).Length + (subaction_identifier ?? string.Empty).Length);
            if (string.IsNullOrEmpty(action_identifier))
            {
                key.Append(_global_key);
            }
            else
            {
                key.Append(action_identifier);
                key.Append(KEY_SEPARATOR);
                key.Append(subaction_identifier);
            }
            return key.ToString();
        }

        /// <summary>
        /// Builds the tree key for a suggestion. It throws KeyNotFoundException if the suggestion's
        /// module is not in _module_to_product, as happens before any tree has been loaded.
        /// </summary>
        internal static string ModuleGroupRuleKey(ActionSuggestion action_suggestion)
        {
            return ModuleGroupRuleKey(_module_to_product[action_suggestion.RuleModuleIdentifier], action_suggestion.RuleModuleIdentifier, action_suggestion.RuleGroupIdentifier, action_suggestion.RuleIdentifier);
        }

        /// <summary>
        /// Joins product, module, group and rule with KEY_SEPARATOR, stopping at the first empty
        /// segment. ("P","M","G",null) gives "P¬M¬G", and ("P",null,"G","R") gives "P", because a
        /// missing module drops everything after it.
        /// </summary>
        internal static string ModuleGroupRuleKey(string product_name, string module_identifier, string group_identifier, string rule_identifier)
        {
            // At most three separators, plus the lengths of the non-empty parts.
            var capacity = 3
                + (!string.IsNullOrEmpty(product_name) ? product_name.Length : 0)
                + (!string.IsNullOrEmpty(module_identifier)   ? module_identifier.Length : 0)
                + (!string.IsNullOrEmpty(group_identifier)    ? group_identifier.Length  : 0)
                + (!string.IsNullOrEmpty(rule_identifier)     ? rule_identifier.Length   : 0);
            
            var key = new StringBuilder( capacity );
            // The product is always appended; a null product adds nothing.
            key.Append( product_name );
            if( !string.IsNullOrEmpty( module_identifier ) )
            {
                key.Append( KEY_SEPARATOR );
                key.Append( module_identifier );
                if( !string.IsNullOrEmpty( group_identifier ) )
                {
                    key.Append( KEY_SEPARATOR );
                    key.Append( group_identifier );
                    if( !string.IsNullOrEmpty( rule_identifier ) )
                    {
                        key.Append( KEY_SEPARATOR );
                        key.Append( rule_identifier );
                    }
                }
            }

            return key.ToString();
        }

        /// <summary>
        /// Deep-copies actions, subactions, suggestions and visibility entries so that edits do not
        /// reach src; the ActionComplexities, AppsXRules and Chosen arrays are shared. As side
        /// effects it fills _action_subaction_to_suggestion and rebuilds _subaction_is_choice from
        /// src.Chosen.
        /// </summary>
        private ActionInfoPack CopyActionInfoPack( ActionInfoPack src )
        {
            var res = new ActionInfoPack
                          {
                              Actions          = new Action[ src.Actions.Length ],
                              Suggestions      = new ActionSuggestion[ src.Suggestions.Length ],
                              Visibility       = new ActionVisibility[ src.Visibility.Length ],
                              ActionComplexities = src.ActionComplexities,
                              AppsXRules       = src.AppsXRules,
                              Chosen           = src.Chosen
                          };
            // Reused as the write position for each copied array in turn.
            var index = 0;
            foreach(var src_action in src.Actions)
            {
                var action = new Action
                                 {
                                     Identifier           = src_action.Identifier,
                                     Name                 = src_action.Name,
                                     Description          = src_action.Description,
                                     ComplexityIdentifier = src_action.ComplexityIdentifier,
                                     RAG                  = src_action.RAG,
                                     IsSystem             = src_action.IsSystem,
                                     SubActions           = new SubAction[ src_action.SubActions.Length ]
                                 };
                var sub_index = 0;
                foreach( var src_subaction in src_action.SubActions )
                {
                    var subaction = new SubAction
                                        {
                                            Identifier = src_subaction.Identifier,
                                            Name =  src_subaction.Name,
                                            Description = src_subaction.Description,
                                            IsSystem = src_subaction.IsSystem,
                                            Cost = src_subaction.Cost
                                        };
                    action.SubActions[ sub_index++ ] = subaction;
                }
                res.Actions[ index++ ] = action;
            }

            index = 0;
            res.Suggestions = new ActionSuggestion[ src.Suggestions.Length ];
            foreach( var src_action_suggestion in src.Suggestions )
            {
                var action_suggestion = new ActionSuggestion
                                            {
                                                ActionIdentifier = src_action_suggestion.ActionIdentifier,
                                                SubActionIdentifier = src_action_suggestion.SubActionIdentifier,
                                                RuleModuleIdentifier = src_action_suggestion.RuleModuleIdentifier,
                                                RuleGroupIdentifier = src_action_suggestion.RuleGroupIdentifier,
                                                RuleIdentifier = src_action_suggestion.RuleIdentifier
                                            };
                res.Suggestions[ index++ ] = action_suggestion;
                // Indexes the original suggestions; this map is not updated when suggestions
                // change later.
                _action_subaction_to_suggestion.Add( ActionSuggestionKey( action_suggestion.ActionIdentifier, action_suggestion.SubActionIdentifier ), action_suggestion );
            }

            index = 0;
            res.Visibility = new ActionVisibility[ src.Visibility.Length ];
            foreach( ActionVisibility src_action_visibility in src.Visibility )
            {
                var action_visibility = new ActionVisibility
                                            {
                                                ActionIdentifier = src_action_visibility.ActionIdentifier,
                                                RuleModuleIdentifier = src_action_visibility.RuleModuleIdentifier,
                                                IsSystem = src_action_visibility.IsSystem,
                                                Invisible = src_action_visibility.Invisible
                                            };
                res.Visibility[ index++ ] = action_visibility;
            }

            // Keyed by subaction identifier; only ContainsKey is used, to block deletions.
            _subaction_is_choice = new MultiDictionary<string, ActionChoice>();
            foreach( var choice in src.Chosen )
            {
                _subaction_is_choice.Add( choice.SubActionIdentifier, choice );
            }

            return res;
        }

        /// <summary>
        /// Changing the action saves pending checks, refills the subaction list for the new action,
        /// then reloads the tree checks for the resulting pair.
        /// </summary>
        private void combo_actions_SelectionChangeCommitted( object sender, EventArgs e )
        {
            UpdateDialog( false,true );

            // UpdateDialog has already saved the checks and cleared _suggestions_changed, so the
            // handler below goes straight to reloading.
            combo_subactions_SelectionChangeCommitted( sender, e );
        }

        /// <summary>
        /// Saves pending checks, clears every row's checkbox, and checks the rule rows whose keys
        /// match suggestions for the selected action/subaction; parents are then recomputed and
        /// expanded.
        /// </summary>
        private void combo_subactions_SelectionChangeCommitted( object sender, EventArgs e )
        {
            // Runs before the combos are read, so checks are stored under
            // _previous_action/_previous_subaction, the pair they were made for.
            if( _suggestions_changed )
            {
                PreserveSuggestions();
            }

            // An empty subaction list disables the combo and leaves the tree as it is.
            if( combo_subactions.Items.Count == 0 )
            {
                combo_subactions.Enabled = false;
                return;
            }

            Cursor = Cursors.WaitCursor;

            var selected_subaction = (SubAction)combo_subactions.SelectedItem.Tag;
            var action_identifier = ( (Action)combo_actions.SelectedItem.Tag ).Identifier;
            var subaction_identifier = selected_subaction.Identifier;
            edit_subaction_description.Text = selected_subaction.Description;
            edit_subaction_cost.Text = selected_subaction.Cost.ToString();

            // Works on the bound DataTable rows rather than on tree nodes, and collapses the tree
            // first.
            var table = (DataTable)ultra_tree.DataSource;
            ultra_tree.CollapseAll();
            foreach( DataRow row in table.Rows )
            {
                row[_data_table_checked_column] = false;
            }

            // Action and subaction identifiers are compared with ==, which is ordinal string
            // equality.
            List<ActionSuggestion> suggestions = PostActionInfoPack.Suggestions.Where( s => s.ActionIdentifier == action_identifier && s.SubActionIdentifier == subaction_identifier ).ToList();
            // With no suggestions the tree stays collapsed with every box unchecked.
            if( suggestions.Count > 0 )
            {
                foreach( var suggestion in suggestions )
                {
                    var key = ModuleGroupRuleKey(_module_to_product[suggestion.RuleModuleIdentifier],suggestion.RuleModuleIdentifier,suggestion.RuleGroupIdentifier,suggestion.RuleIdentifier);
                    // Single quotes are doubled for DataTable.Select, so a key "P¬M¬G¬O'R" becomes
                    // the filter key='P¬M¬G¬O''R'.
                    var row_filter = string.Format( "key='{0}'", key.Replace( "'", "''" ) );
                    foreach( var row in table.Select( row_filter ) )
                    {
                        row[_column_checked] = true;
                    }
                }
                // Postfix order evaluates children before parents, so each parent's state comes
                // from final child values; checked or mixed parents are then expanded.
                TraverseNodes( ultra_tree.Nodes, ExecutionTiming.Postfix, ExpandNodesWithCheckedChildren );
            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Rewrites PostActionInfoPack.Suggestions for _previous_action/_previous_subaction from
        /// the tree. It removes that pair's old entries, adds one entry per checked four-segment
        /// node, and clears the dirty flag. Both previous fields must be non-null.
        /// </summary>
        public void PreserveSuggestions()
        {
            // Delete old suggestions (current selections).
            var suggestions = new List< ActionSuggestion >( );
            // Suggestions for every other pair are kept unchanged.
            foreach( var suggestion in PostActionInfoPack.Suggestions )
            {
                if( suggestion.ActionIdentifier != _previous_action.Identifier || suggestion.SubActionIdentifier != _previous_subaction.Identifier )
                {
                    suggestions.Add( suggestion );
                }
            }

            // Prefix order lets an unchecked node prune its whole subtree before any of its
            // children is visited.
            TraverseNodes( ultra_tree.Nodes, ExecutionTiming.Prefix, new PreserveSuggestionsFunctor( suggestions,_previous_action,_previous_subaction ).NodeVisitor );
            PostActionInfoPack.Suggestions = suggestions.ToArray();
            // Cleared so that repeated calls with no new edits do nothing.
            _suggestions_changed = false;
        }

        /// <summary>
        /// Visitor holding the list being built and the pair whose suggestions are written.
        /// </summary>
        private class PreserveSuggestionsFunctor
        {
            private readonly List< ActionSuggestion > _suggestions;
            private readonly Action _selected_action;
            private readonly SubAction _selected_subaction;

            public PreserveSuggestionsFunctor( List< ActionSuggestion > suggestions, Action selected_action, SubAction selected_subaction )
            {
                _suggestions            = suggestions;
                _selected_action        = selected_action;
                _selected_subaction     = selected_subaction;
            }
            /// <summary>
            /// Adds a suggestion for a checked node whose key has all four segments. It returns
            /// skip_children for unchecked nodes and resume in every other case.
            /// </summary>
            public TreeNodeVisitorResult NodeVisitor( UltraTreeNode node )
            {
                TreeNodeVisitorResult result = TreeNodeVisitorResult.resume;

                // Mixed nodes are descended into because some of their descendants may be checked.
                if( node.Cells[ _column_checked ].Value == DBNull.Value )
                {
                    return TreeNodeVisitorResult.resume;
                }
                // The subtree of an unchecked node is skipped.
                if( !(bool) node.Cells[ _column_checked ].Value )
                {
                    return TreeNodeVisitorResult.skip_children;
                }

                // Tag holds the key set in InitializeDataNode; "P¬M¬G¬R" splits into product,
                // module, group and rule.
                var keys = ( (string)node.Tag ).Split(KEY_SEPARATOR);
                if (keys.Length == 1 && keys[0] != _global_key)
                {
                    return TreeNodeVisitorResult.resume;
                }
                // Any key that does not split into exactly four parts, including the global and
                // product rows, adds nothing and lets traversal continue into the children.
                if( keys.Length != 4 )
                {
                    return TreeNodeVisitorResult.resume;
                }

                // keys[1] is the module, keys[2] the group and keys[3] the rule; the product
                // segment keys[0] is not stored.
                var suggestion = new ActionSuggestion
                {
                    ActionIdentifier = _selected_action.Identifier,
                    SubActionIdentifier = _selected_subaction.Identifier,
                    RuleModuleIdentifier = keys[1]
                };

                if( keys.Length == 2 )
                {
                    result = TreeNodeVisitorResult.skip_children;
                }
                else
                {
                    suggestion.RuleGroupIdentifier = keys[ 2 ];
                    if( keys.Length == 3 )
                    {
                        result = TreeNodeVisitorResult.skip_children;
                    }
                    else
                    {
                        suggestion.RuleIdentifier = keys[ 3 ];
                    }
                }
                // Appended to the list that PreserveSuggestions turns into the new array.
                _suggestions.Add( suggestion );

                return result;
            }
        }

        /// <summary>
        /// Order in which TraverseNodes calls the visitor: before, between or after a node's
        /// children.
        /// </summary>
        private enum ExecutionTiming
        {
            Prefix,
            Infix,
            Postfix
        }
        /// <summary>
        /// Flags, so several results can be OR-ed into combined_result and tested by mask.
        /// </summary>
        [Flags]
        private enum TreeNodeVisitorResult { resume=1, skip_children=2, skip_following_siblings = 4 };
        private delegate TreeNodeVisitorResult TreeNodeVisitor(UltraTreeNode node);
        /// <summary>
        /// Walks a node collection recursively, calling the visitor in the chosen order, and
        /// returns the combined results. Prefix and infix OR the results together; postfix keeps
        /// only the latest. It shows the wait cursor and resets it to Arrow in finally, which also
        /// happens at the end of each nested call.
        /// </summary>
        private TreeNodeVisitorResult TraverseNodes( TreeNodesCollection nodes, ExecutionTiming execution_timing, TreeNodeVisitor tree_node_visitor )
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                TreeNodeVisitorResult combined_result = TreeNodeVisitorResult.resume;
                switch( execution_timing )
                {
                    case ExecutionTiming.Prefix:
                    {
                        foreach( UltraTreeNode node in nodes )
                        {
                            TreeNodeVisitorResult node_result = tree_node_visitor( node );
                            combined_result |= node_result;
                            // Descends unless the node asked to skip its children.
                            // skip_following_siblings in the combined flags is tested only for
                            // nodes that also asked to skip their children.
                            if( ( node_result & TreeNodeVisitorResult.skip_children ) != TreeNodeVisitorResult.skip_children )
                            {
                                if( node.Nodes.Count > 0 )
                                {
                                    TraverseNodes( node.Nodes, execution_timing, tree_node_visitor );
                                }
                            }
                            else if( ( combined_result & TreeNodeVisitorResult.skip_following_siblings ) == TreeNodeVisitorResult.skip_following_siblings )
                            {
                                break;
                            }
                        }
                    }
                        break;
                    // Recurses into a node's children unless skip_children has already been
                    // combined, and calls the visitor only once skip_following_siblings has been
                    // combined.
                    case ExecutionTiming.Infix:
                    {
                        foreach( UltraTreeNode node in nodes )
                        {
                            if( ( combined_result & TreeNodeVisitorResult.skip_children ) != TreeNodeVisitorResult.skip_children )
                            {
                                if( node.Nodes.Count > 0 )
                                {
                                    combined_result |= TraverseNodes( node.Nodes, execution_timing, tree_node_visitor );
                                }
                            }
                            if( ( combined_result & TreeNodeVisitorResult.skip_following_siblings ) == TreeNodeVisitorResult.skip_following_siblings )
                            {
                                combined_result |= tree_node_visitor( node );
                            }
                        }
                    }
                        break;
                    // Handles every child subtree of this level first, then visits each node of
                    // this level in order, so every descendant is visited before its ancestors.
                    case ExecutionTiming.Postfix:
                    {
                        foreach( UltraTreeNode node in nodes )
                        {
                            if( node.Nodes.Count > 0 )
                            {
                                // Assigned rather than OR-ed, so only the latest subtree's result
                                // decides whether to stop.
                                combined_result = TraverseNodes( node.Nodes, execution_timing, tree_node_visitor );
                            }
                            if( ( combined_result & TreeNodeVisitorResult.skip_following_siblings ) == TreeNodeVisitorResult.skip_following_siblings )
                            {
                                break;
                            }
                        }
                        // Nodes of this level are visited only if no subtree asked for
                        // skip_following_siblings.
                        if( ( combined_result & TreeNodeVisitorResult.skip_following_siblings ) != TreeNodeVisitorResult.skip_following_siblings )
                        {
                            foreach( UltraTreeNode node in nodes )
                            {
                                combined_result = tree_node_visitor( node );
                                if( ( combined_result & TreeNodeVisitorResult.skip_following_siblings ) == TreeNodeVisitorResult.skip_following_siblings )
                                {
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }
                return combined_result;
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Postfix visitor: a parent's box becomes the summary of its children, a leaf keeps its
        /// value, and a checked or mixed node is expanded. A group with rules [true, false] becomes
        /// DBNull and expands; one with [false, false] becomes false and stays collapsed.
        /// </summary>
        private TreeNodeVisitorResult ExpandNodesWithCheckedChildren( UltraTreeNode node )
        {
            object new_value = node.Cells[_column_checked].Value;
            if( node.Nodes.Count > 0 )
            {
                var summary = SummarySiblingState( node.Nodes );
                new_value = summary;
            }
            node.Cells[_column_checked].Value = new_value;
            node.Expanded = new_value is DBNull || (bool)new_value;

            return TreeNodeVisitorResult.resume;
        }

        /// <summary>
        /// Adds a new action once the dialog returns OK, then selects it.
        /// </summary>
        private void btn_action_add_Click( object sender, EventArgs e )
        {
            if( _suggestions_changed )
            {
                PreserveSuggestions();
            }
            var dialog = new ActionEditDialog( ActionEditDialog.Operation.Add, ActionEditDialog.Entity.Action, PostActionInfoPack );
            SetDialogContext( dialog, null, null );
            if( dialog.ShowDialog() == DialogResult.OK )
            {
                // Arrays are replaced, not resized: the actions are copied into a longer array
                // with the new action last.
                var actions = new Action[ PostActionInfoPack.Actions.Length + 1 ];
                Array.Copy( PostActionInfoPack.Actions, actions, PostActionInfoPack.Actions.Length );
                var action = new Action();
                // id comes from the entered name via ToLegalSqlColumnName; the identifier is its
                // upper-case form.
                var id = dialog.EntityName.ToLegalSqlColumnName();
                var identifier = id.ToUpper();
                var count = 1;
                // Appends a counter until the identifier is unused: if "ABC" exists it tries
                // "ABC_2", then "ABC_3", since count starts at 1 and is incremented first. The
                // comparison is case-sensitive ==.
                while( PostActionInfoPack.Actions.FirstOrDefault( action1 => action1.Identifier == identifier ) != null )
                {
                    count += 1;
                    identifier = string.Format( "{0}_{1}", id, count.ToString( CultureInfo.InvariantCulture ) ).ToUpper();
                }
                action.Identifier = identifier;
                action.Name = dialog.EntityName;
                action.Description = dialog.EntityDescription;
                action.ComplexityIdentifier = dialog.ActionComplexityIdentifier;
                // A new action starts with no subactions. UpdateDialog then leaves the action
                // combo, the action buttons, subaction edit, the tree and OK disabled until a
                // subaction is added.
                action.SubActions = null;
                action.RAG = dialog.ActionRAG;
                actions[ actions.Length - 1 ] = action;
                PostActionInfoPack.Actions = actions;

                // The item is added and selected before UpdateDialog, so its reselect-by-Tag step
                // keeps the new action selected after the refill.
                var item = new ValueListItem( action.Name ) { Tag = action };

                combo_actions.Items.Add( item );

                combo_actions.SelectedItem = item;
                
                UpdateDialog( true, true );
            }
        }

        /// <summary>
        /// Edits the selected action in place after OK.
        /// </summary>
        private void btn_action_edit_Click( object sender, EventArgs e )
        {
            if( _suggestions_changed )
            {
                PreserveSuggestions();
            }
            var action = combo_actions.SelectedIndex == -1 ? null : (Action)combo_actions.SelectedItem.Tag;
            var dialog = new ActionEditDialog( ActionEditDialog.Operation.Edit, ActionEditDialog.Entity.Action, PostActionInfoPack );
            SetDialogContext( dialog, action, null );
            if( dialog.ShowDialog() == DialogResult.OK )
            {
                // The item is replaced so the combo shows the new name. The Action object is the
                // one in PostActionInfoPack.Actions, so the pack changes with it, and its
                // Identifier is kept so its suggestions stay linked.
                combo_actions.Items.Remove( combo_actions.SelectedItem );

                action.Name = dialog.EntityName;
                action.Description = dialog.EntityDescription;
                action.RAG = dialog.ActionRAG;
                action.ComplexityIdentifier = dialog.ActionComplexityIdentifier;
                var item = new ValueListItem( action.Name ) { Tag = action };

                combo_actions.Items.Add( item );
                combo_actions.SelectedItem = item;

                UpdateDialog( true, true );
            }
        }

        /// <summary>
        /// Deletes the selected action, together with its suggestions, after the checks and
        /// confirmation.
        /// </summary>
        private void btn_action_delete_Click( object sender, EventArgs e )
        {
            if( _suggestions_changed )
            {
                PreserveSuggestions();
            }

            var dialog = new ActionEditDialog( ActionEditDialog.Operation.Delete, ActionEditDialog.Entity.Action, PostActionInfoPack );
            var action = (Action)combo_actions.SelectedItem.Tag;

            // Perform some checks for reasons we _can't_ delete.
            foreach( var sub_action in action.SubActions )
            {
                // Any subaction listed in Chosen blocks deleting the whole action; a message is
                // shown and nothing changes.
                if( _subaction_is_choice.ContainsKey( sub_action.Identifier ) )
                {
                    MessageBox.Show( this, Resources.ActionAdminControl_btn_action_delete_Click_, Resources.ActionAdminControl_btn_action_delete_Click_Can_t_delete_Action, MessageBoxButtons.OK );
                    return;
                }
            }
            SetDialogContext( dialog, action, null );
            if( dialog.ShowDialog() == DialogResult.OK )
            {
                // Removal is by reference, so only this object is dropped even if another shares
                // its identifier.
                var actions = new List<Action>( PostActionInfoPack.Actions.Length - 1 );
                foreach( var action1 in PostActionInfoPack.Actions )
                {
                    if( (object)action1 != action )
                    {
                        actions.Add( action1 );
                    }
                }
                PostActionInfoPack.Actions = actions.ToArray();
                combo_actions.Items.Remove( combo_actions.SelectedItem );

                // Selects the first remaining action so UpdateDialog has a selection to rebuild
                // around.
                if( combo_actions.Items.Count > 0 )
                    combo_actions.SelectedIndex = 0;

                // Drops the suggestions for the deleted action identifier and leaves other
                // actions' entries alone.
                CleanUpInfoPack( action.Identifier, null );
                UpdateDialog( true, true );
            }
        }

        /// <summary>
        /// Preloads the dialog. A new entity gets blanks and RAG 0; an action edit gets the
        /// action's fields; a subaction edit gets the subaction's fields and cost. Complexity is
        /// set whenever an action is given.
        /// </summary>
        private void SetDialogContext(ActionEditDialog dialog,Action action,SubAction subaction)
        {
            if( action == null )
            {
                dialog.EntityName = "";
                dialog.EntityDescription = "";
                dialog.ActionRAG = 0;
                return;
            }

            if( subaction == null )
            {
                dialog.EntityName = action.Name;
                dialog.EntityDescription = action.Description;
                dialog.ActionRAG = action.RAG;
            }
            else
            {
                dialog.EntityName = subaction.Name;
                dialog.EntityDescription = subaction.Description;
                // Convert.ToUInt32 throws OverflowException for a negative Cost.
                dialog.Cost = Convert.ToUInt32( subaction.Cost );
            }
            dialog.ActionComplexityIdentifier = action.ComplexityIdentifier;
        }

        /// <summary>
        /// Appends a new subaction to the selected action after OK, selects it, and loads its tree
        /// checks.
        /// </summary>
        private void btn_subaction_add_Click( object sender, EventArgs e )
        {
            if( _suggestions_changed )
            {
                PreserveSuggestions();
            }
            var action = combo_actions.SelectedIndex == -1 ? null : (Action)combo_actions.SelectedItem.Tag;
            var dialog = new ActionEditDialog( ActionEditDialog.Operation.Add, ActionEditDialog.Entity.SubAction, PostActionInfoPack );
            SetDialogContext( dialog, null, null );
            if( dialog.ShowDialog() == DialogResult.OK )
            {
                // A null SubActions array counts as empty, so the first subaction produces a
                // one-element array.
                var subactions = new SubAction[ 1 + ( action.SubActions == null ? 0 : action.SubActions.Length ) ];
                if( action.SubActions != null )
                {
                    Array.Copy( action.SubActions, subactions, action.SubActions.Length );
                }
                // The identifier is a fresh GUID in hyphenated "D" format, so a repeated name
                // still gets a distinct identifier.
                var subaction = new SubAction
                                    {
                                        Identifier = Guid.NewGuid().ToString("D"),
                                        Name = dialog.EntityName,
                                        Description = dialog.EntityDescription,
                                        IsSystem = false,
                                        Cost =  Convert.ToInt32( dialog.Cost )
                                    };
                subactions[ subactions.Length - 1 ] = subaction;
                action.SubActions = subactions;

                // Set only for this UpdateDialog call so the refill selects the new subaction,
                // then cleared so later refills do not.
                _added_sub_action = subaction.Identifier;
                UpdateDialog(false,true);
                _added_sub_action = null;
                edit_subaction_description.Text = subaction.Description;
                edit_subaction_cost.Text = subaction.Cost.ToString();
                combo_subactions.Enabled = true;
                // Clears the tree and applies the new pair's suggestions, of which there are
                // normally none yet.
                combo_subactions_SelectionChangeCommitted( sender, e );
            }
        }

        /// <summary>
        /// Updates the selected subaction's name, description and cost in place after OK. Its
        /// Identifier is kept, so its suggestions stay attached.
        /// </summary>
        private void btn_subaction_edit_Click( object sender, EventArgs e )
        {
            if( _suggestions_changed )
            {
                PreserveSuggestions();
            }
            var action = combo_actions.SelectedIndex == -1 ? null : (Action)combo_actions.SelectedItem.Tag;
            var subaction = combo_subactions.SelectedIndex == -1 ? null : (SubAction)combo_subactions.SelectedItem.Tag;
            var dialog = new ActionEditDialog( ActionEditDialog.Operation.Edit, ActionEditDialog.Entity.SubAction, PostActionInfoPack );
            SetDialogContext( dialog, action, subaction );

            if( dialog.ShowDialog() == DialogResult.OK )
            {
                subaction.Name = dialog.EntityName;
                subaction.Description = dialog.EntityDescription;
                subaction.Cost = Convert.ToInt32(  dialog.Cost );
                // Refills the subaction combo, reselecting by Identifier, so the new name shows.
                UpdateDialog(false,true);
            }
        }

        /// <summary>
        /// Deletes the selected subaction unless it appears in Chosen, then drops its suggestions.
        /// </summary>
        private void btn_subaction_delete_Click( object sender,EventArgs e )
        {
            if( _suggestions_changed )
            {
                PreserveSuggestions();
            }
            var action = combo_actions.SelectedIndex == -1 ? null : (Action)combo_actions.SelectedItem.Tag;
            var subaction = combo_subactions.SelectedIndex == -1 ? null : (SubAction)combo_subactions.SelectedItem.Tag;

            // This check runs before the dialog, so no confirmation is shown for a subaction that
            // is a choice.
            if( _subaction_is_choice.ContainsKey( subaction.Identifier ) )
            {
                System.Windows.Forms.MessageBox.Show( this, Resources.ActionAdminControl_btn_subaction_delete_Click_, Resources.ActionAdminControl_btn_subaction_delete_Click_Can_t_delete_Action_Detail, MessageBoxButtons.OK );
                return;
            }

            // The dialog is filled directly here instead of through SetDialogContext.
            var dialog = new ActionEditDialog( ActionEditDialog.Operation.Delete, ActionEditDialog.Entity.SubAction, PostActionInfoPack )
            {
                EntityName = subaction.Name,
                EntityDescription = subaction.Description
            };

            if( dialog.ShowDialog() == DialogResult.OK )
            {
                // Rebuilds the array without this object, using reference comparison.
                var subactions = new List<SubAction>( action.SubActions.Length - 1 );
                foreach( SubAction action1 in action.SubActions )
                {
                    if( (object)action1 != subaction )
                    {
                        subactions.Add(action1);
                    }
                }
                action.SubActions = subactions.ToArray();
                // Suggestions are removed by subaction identifier alone, under whichever action
                // they belong to.
                CleanUpInfoPack( null, subaction.Identifier );
                UpdateDialog(false,true);
            }
        }

        /// <summary>
        /// Rebuilds the working suggestions without those matching the deleted action identifier or
        /// subaction identifier; a null or empty argument filters nothing on that field.
        /// </summary>
        private void CleanUpInfoPack(string deleted_action_identifier, string deleted_sub_action_identifier)
        {
            var suggestions = new List<ActionSuggestion>( );
            foreach (var suggestion in _post_action_info_pack.Suggestions)
            {
                if( !string.IsNullOrEmpty( deleted_action_identifier ) && suggestion.ActionIdentifier == deleted_action_identifier )
                    continue;
                if( !string.IsNullOrEmpty( deleted_sub_action_identifier ) && suggestion.SubActionIdentifier == deleted_sub_action_identifier )
                    continue;
                suggestions.Add( suggestion );
            }
            // Writes the field behind PostActionInfoPack. _action_subaction_to_suggestion is not
            // changed, so it still holds the pairs from construction.
            _post_action_info_pack.Suggestions = suggestions.ToArray();
        }
    }
}
