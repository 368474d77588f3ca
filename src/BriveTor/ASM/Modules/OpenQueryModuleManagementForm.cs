/*
 * Lets the user build custom reports: one tree lists the catalogue of rule modules with their
 * groups and rules, and the other holds modules whose OpenQuery flag is set, which the user fills
 * by dragging groups or rules across, through creation dialogs, or by importing export files.
 * InitModuleTreeEx loads the module, group, rule and customisation arrays through ModuleFacade,
 * and InitOpenQueryTreeEx then builds the second tree from those same arrays, so it must run after
 * them. Every edit goes straight to RuleFacade, after which RefreshModules rebuilds both trees
 * while keeping node expansion, and SetSaveRequired raises the flag that Save checks before
 * calling ModuleFacade.ApplyOpenQueryChanges. Ids of edited modules collect in modifiedModulesIds,
 * which GetAnalysisContext and the analysis prompt shown on leaving the control both read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win;
using Infragistics.Win.AppStyling;

using System.ComponentModel;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Modules.Controls;
using BriveTor.ASM.Applications;
using BriveTor.ASM.Applications.Selection;
using BriveTor.ASM.Analysis;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Dialogs;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Plugins;
using BriveTor.ASM.Profiles;
using Images = BriveTor.ASM.Properties.Resources;
using BaseResources = BriveTor.ASM.Common.Properties.Resources;
using Rule = BriveTor.ASM.Common.WebServices.Rule;
using UltraTree_Drag_and_Drop_CS;
using DropLinePositionEnum = UltraTree_Drag_and_Drop_CS.DropLinePositionEnum;

namespace BriveTor.ASM.Modules
{
	/// <summary>
	/// Implements IAnalysisContext so the analysis side can ask which module ids to analyse; the
	/// answer comes from GetAnalysisContext.
	/// </summary>
	public class OpenQueryModuleManagementForm : BaseForm, IAnalysisContext
	{
		/// <summary>
		/// Hash of the module customisation state from the last load; InitModuleTreeEx compares it
		/// with a fresh hash to skip reloading, and the load call updates it by ref. It starts as
		/// null.
		/// </summary>
		private string _db_sync = null;
		private Point lastMouseDownPoint = Point.Empty;
		/// <summary>
		/// Node under the last click in the custom report tree; the context menu, delete,
		/// properties and double-click handlers act on it. It starts as an empty node with no Tag,
		/// so handlers that test Tag for null return early before any click.
		/// </summary>
		private UltraTreeNode nodeSelected = new UltraTreeNode();
		/// <summary>
		/// Node under the last mouse down or click in the catalogue tree, used by its double-click
		/// handler to show rule details.
		/// </summary>
		private UltraTreeNode brivetorNodeSelected = new UltraTreeNode();
		/// <summary>
		/// Placeholder label placed inside the custom report tree while it has no nodes;
		/// OpenQueryModuleManagementForm_Load replaces this instance.
		/// </summary>
		private Label _noreportslabel = new Label();
		/// <summary>
		/// Snapshot arrays from the last load; both tree builders, export, cloning and the
		/// linked-identifier lookup during import all read them.
		/// </summary>
		private RuleModule[] all_modules;
		private RuleGroup[] all_groups;
		private Rule[] all_rules;
		private ReportCustomisation[] all_customisations;
		private Common.WebServices.Attribute[] all_attributes;
		/// <summary>
		/// Flat list of every node added to the custom report tree in build order; used for
		/// expand-state backup and for the check that enables Analyse.
		/// </summary>
		private List<UltraTreeNode> _oqnodelist = new List<UltraTreeNode>();
		/// <summary>
		/// Catalogue tree nodes in depth-first order; the same list is stored in uTreeModules.Tag,
		/// which is how FindNext and FindPrev reach it through the control passed in.
		/// </summary>
		private List<UltraTreeNode> _search_list = new List<UltraTreeNode>();
		private List<UltraTreeNode> _modulenodelist = new List<UltraTreeNode>();
		/// <summary>
		/// Expanded state per node Key, saved just before a rebuild and applied just after; one
		/// dictionary per tree.
		/// </summary>
		private Dictionary<string, bool> _expandstates = new Dictionary<string, bool>();
		private Dictionary<string, bool> _moduleexpandstates = new Dictionary<string, bool>();
		/// <summary>
		/// Ids of modules changed since the last analysis; duplicates are prevented by
		/// MarkModuleAsModified.
		/// </summary>
		private readonly List<int> modifiedModulesIds = new List<int>();
		/// <summary>
		/// Draw filter that paints the drop highlight in the custom report tree during drag-over.
		/// </summary>
		private readonly UltraTree_DropHighlight_DrawFilter_Class UltraTree_DropHighLight_DropFilter = new UltraTree_DropHighlight_DrawFilter_Class();
		/// <summary>
		/// True while FindNext or FindPrev select a node, so uTreeModules_AfterSelect does not move
		/// the search position.
		/// </summary>
		private bool _searchinprogress = false;
		/// <summary>
		/// Raised after each edit and cleared by Save, which only calls the back end while it is
		/// set.
		/// </summary>
		private bool _saverequired = false;
		/// <summary>
		/// Module and group chosen from the context menu, kept between the file dialog callback and
		/// the import dialog callback that need them.
		/// </summary>
		private RuleModule _selectedrulemodule = null;
		private RuleGroup _selectedrulegroup = null;
		/// <summary>
		/// Set when the control gains focus and cleared when Analyse is pressed; AnalysisPrompt
		/// only prompts while it is true.
		/// </summary>
		private bool analysisPrompt;
		/// <summary>
		/// Current position in the search list; static, so every instance of this form shares one
		/// value.
		/// </summary>
		private static int _last_idx;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem createNewModuleToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem createNewGroupToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newAlgorithmToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editSQLToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
		private GALNORIOToolStrip galnorioToolStrip1;
		private System.Windows.Forms.ToolStripButton btnNewModule;
		private System.Windows.Forms.ToolStripButton btnSearch;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton btnSave;
		private System.Windows.Forms.ToolStripButton btnDeleteModule;
		private System.Windows.Forms.ToolStripButton tsImportButton;
		private System.Windows.Forms.ToolStripButton tsExportButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem copyToToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importGroupsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem importRulesToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton btnAnalyse;
		private Infragistics.Win.UltraWinTree.UltraTree uTreeOpenQuery;
		private Infragistics.Win.UltraWinTree.UltraTree uTreeModules;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolStripButton tsButtonTest;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton tsImagesButton;

		public OpenQueryModuleManagementForm()
			: base(Common.UIHelper.HelpMapping.OpenQueryModuleManagementForm)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Restricts the drop highlight to the node itself, never the lines between nodes.
		/// </summary>
		void UltraTree_DropHighLight_DropFilter_QueryStateAllowedForNode(object sender, UltraTree_DropHighlight_DrawFilter_Class.QueryStateAllowedForNodeEventArgs e)
		{
			e.StatesAllowed = DropLinePositionEnum.OnNode;
		}

		/// <summary>
		/// Repaints the custom report tree when the draw filter asks, so the highlight appears or
		/// clears.
		/// </summary>
		void UltraTree_DropHighLight_DropFilter_Invalidate(object sender, EventArgs e)
		{
			uTreeOpenQuery.Invalidate();
		}

		private void SetSaveRequired()
		{
			_saverequired = true;
		}

		/// <summary>
		/// Persists any pending changes when the host window closes.
		/// </summary>
		public void NotifyWindowClosing()
		{
			Save();
		}

		/// <summary>
		/// Rebuilds the custom report tree from the loaded arrays: plain custom reports sit at the
		/// root, while stacked ones go under a template node and then a solution node when their
		/// solution is found. Each module gets its groups and each group its rules, with rule icons
		/// chosen by RAG value; the toolbar buttons are then enabled to match what was built.
		/// </summary>
		public void InitOpenQueryTreeEx()
		{
            // The images button is re-enabled later only by selection, and Analyse only by the
            // validity check at the end.
            tsImagesButton.Enabled = false;
			btnAnalyse.Enabled = false;
			uTreeOpenQuery.Nodes.Clear();
			_oqnodelist.Clear();
            // Maps each solution template to its list of solutions, so a stacked module can be
            // placed by its stored solution id.
            var templates = PluginDispatcher.GetSolutions().ToDictionary(t => t, t => t.Solutions.ToList());
			// OrderBy on a bool puts Stack false before true, so plain custom reports come first,
			// each set in name order.
			foreach (RuleModule rule_module in all_modules.Where(rm => rm.OpenQuery).OrderBy(m => m.Stack).ThenBy(x => x.Name))
			{
				// SingleOrDefault throws if more than one customisation other than "SETTINGWIZARD"
				// matches the module.
				ReportCustomisation customisation = all_customisations.SingleOrDefault(x => x.RuleModuleIdentifier == rule_module.Identifier && x.Name != "SETTINGWIZARD");
				UltraTreeNode rule_module_node;
				if (rule_module.Stack)
				{
				    string solutionId = ModuleFacade.ReadRuleModuleSetting(rule_module.Identifier, "Solution.Id");
                    // Finds the one template whose solutions include the stored id;
                    // SingleOrDefault throws if two templates both contain it, and gives null when
                    // none does.
                    var item = templates.Where(t => t.Value.Any(s => s.Identifier == solutionId)).Select(t => new { Template = t.Key, Solutions = t.Value }).SingleOrDefault();
				    if (item != null)
				    {
				        var template = item.Template;
				        var solutions = item.Solutions;
				        var solution = solutions.Single(s => s.Identifier == solutionId);

                        // Template and solution nodes are created once and then reused, keyed by
                        // template Id and solution Identifier; they carry no Tag.
                        if(_oqnodelist.All(n => n.Key != template.Id))
                            _oqnodelist.Add(uTreeOpenQuery.Nodes.Add(template.Id, template.Name));
                        
                        if (_oqnodelist.Single(n => n.Key == template.Id).Nodes.OfType<UltraTreeNode>().All(n => n.Key != solution.Identifier))
                            _oqnodelist.Single(n => n.Key == template.Id).Nodes.Add(solution.Identifier, solution.Name);

					    // The module node ends three levels deep: template, then solution, then
					    // module.
					    rule_module_node = _oqnodelist.Single(n => n.Key == template.Id).Nodes.OfType<UltraTreeNode>().Single(n => n.Key == solution.Identifier).Nodes.Add(rule_module.Identifier, rule_module.Name);
				    }
				    else
				    {
                        // A stacked module whose solution is not found is placed at the root like
                        // a plain one.
                        rule_module_node = uTreeOpenQuery.Nodes.Add(rule_module.Identifier, rule_module.Name);
                        _oqnodelist.Add(rule_module_node);
				    }
				}
				else
				{
                    rule_module_node = uTreeOpenQuery.Nodes.Add(rule_module.Identifier, rule_module.Name);
				    _oqnodelist.Add(rule_module_node);
				}

                // Tag holds the domain object; every handler in this form decides what to do from
                // the Tag's type.
                rule_module_node.Tag = rule_module;
				rule_module_node.Override.NodeAppearance.Image = ImageHelper.ResizeImage(Images.ico_reports, 16, 15);
				
				foreach (RuleGroup rule_group in all_groups.Where(rg => rg.ModuleId == rule_module.Id))
				{
					// The "GROUP" and "RULE" key prefixes keep group, rule and module keys from
					// clashing; BackupNodeExpandStates adds keys with Dictionary.Add, which throws
					// on a repeated key.
					UltraTreeNode rule_group_node = rule_module_node.Nodes.Add("GROUP" + rule_group.Identifier, rule_group.Name);
					rule_group_node.Tag = rule_group;
					_oqnodelist.Add(rule_group_node);
					rule_group_node.Override.NodeAppearance.Image = ImageHelper.ResizeImage(Images.ico_groups_16x16, 16, 16);

					// Rules are matched to groups by group identifier, not by numeric id.
					foreach (Rule rule in all_rules.Where(rule => rule.GroupIdentifier == rule_group.Identifier))
					{
						UltraTreeNode rule_node = rule_group_node.Nodes.Add("RULE" + rule.Identifier,
							rule.Identifier + " - " + rule.Name);
						rule_node.Tag = rule;
						_oqnodelist.Add(rule_node);
						// A rule customisation overrides the rule's RAG by writing into the shared
						// Rule object from all_rules, so the override persists for later builds.
						// For example, a rule with RAG 10 whose customisation says 5 shows the
						// rag_5 image; any value other than 0, 5 or 10 leaves the node without an
						// image.
						RuleCustomisation rule_customisation = customisation == null ? null : customisation.RuleCustomisations.SingleOrDefault(rc => rc.RuleIdentifier == rule.Identifier);
						if (rule_customisation != null)
						{
							rule.RAG = rule_customisation.RAG.Value;
						}
						if (rule.RAG == 0)
							rule_node.Override.NodeAppearance.Image = ImageHelper.ResizeImage(Images.rag_0, 16, 16);
						if (rule.RAG == 5)
							rule_node.Override.NodeAppearance.Image = ImageHelper.ResizeImage(Images.rag_5, 16, 16);
						if (rule.RAG == 10)
							rule_node.Override.NodeAppearance.Image = ImageHelper.ResizeImage(Images.rag_10, 16, 16);
					}
				}
			}
			// An empty tree shows the placeholder label and disables the buttons that need a
			// selection or a report.
			if (_oqnodelist.Count == 0)
			{
				uTreeOpenQuery.Controls.Add(_noreportslabel);
				btnSearch.Enabled = false;
				btnSave.Enabled = false;
				btnDeleteModule.Enabled = false;
				tsExportButton.Enabled = false;
				tsButtonTest.Enabled = false;
			}
			else
			{
				if (_oqnodelist.Count>0)
				{
					if(uTreeOpenQuery.Controls.Contains(_noreportslabel))
						uTreeOpenQuery.Controls.Remove(_noreportslabel);

					// The catalogue tree is re-enabled once at least one custom report exists.
					if (!uTreeModules.Enabled)
						uTreeModules.Enabled = true;
				}

				// Analyse is enabled only if some non-stacked module has a group holding at least
				// one rule; a module with groups but no rules leaves it disabled.
				var is_valid = _oqnodelist.Where(n => n.Tag is RuleModule && !((RuleModule)n.Tag).Stack)
									.Any(n => n.Nodes.OfType<UltraTreeNode>().SelectMany(cn => cn.Nodes.OfType<UltraTreeNode>()).Any(cn => cn.Tag is Rule));

				btnAnalyse.Enabled = is_valid;
				btnSearch.Enabled = true;
				btnSave.Enabled = true;
				btnDeleteModule.Enabled = true;
				tsExportButton.Enabled = true;
				tsButtonTest.Enabled = true;
			}
		}
		
		/// <summary>
		/// Returns the modified module ids when there are any; otherwise it returns the ids of
		/// every root node whose Tag is a RuleModule. Stacked modules placed under a template node
		/// are not roots, so they are left out, while stacked modules placed at the root are
		/// included.
		/// </summary>
		public AnalysisTargetInfo GetAnalysisContext()
		{
			var analysisTargetInfo = new AnalysisTargetInfo
			{
				Modules = modifiedModulesIds.Any() ? modifiedModulesIds : uTreeOpenQuery.Nodes.OfType<UltraTreeNode>().Select(n => n.Tag).OfType<RuleModule>().Select(m => m.Id).ToList(),
				AnalyseSelectedApps = true
			};

			return analysisTargetInfo;
		}

		/// <summary>
		/// Set to true by AnalysisGo before the application selection dialog opens.
		/// </summary>
		public bool AnalysisRequested
		{
			get;
			set;
		}

		/// <summary>
		/// Case-insensitive name match against the root nodes only; modules nested under template
		/// nodes are not compared, and template nodes with a null Tag are skipped.
		/// </summary>
		private bool DoesOQRuleModuleExist(string modulename)
		{
			foreach (UltraTreeNode node in uTreeOpenQuery.Nodes)
			{
				RuleModule oq_rule_module = (RuleModule)node.Tag;

				if (oq_rule_module != null && oq_rule_module.Name.ToUpper() == modulename.ToUpper())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Appends the first free number to a name that is taken: if "Audit" and "Audit 1" exist,
		/// the result is "Audit 2". A free name comes back unchanged.
		/// </summary>
		private string SuggestOQModuleName(string proposedname)
		{
			if (DoesOQRuleModuleExist(proposedname))
			{
				int i = 1;
				string modifiedname = proposedname + " " + i.ToString();
				while (DoesOQRuleModuleExist(modifiedname))
				{
					i = i + 1;
					modifiedname = proposedname + " " + i.ToString();
				}
				return (modifiedname);
			}
			else
			{
				return (proposedname);
			}
		}

		/// <summary>
		/// Reloads all modules, groups, rules and customisations when the back-end hash has
		/// changed, then rebuilds the catalogue tree with the non-open-query, non-stacked modules.
		/// Each module node is enabled only if the licence allows it.
		/// </summary>
		public void InitModuleTreeEx()
		{
			// No need to do anything if there are no changes in the DB
			string db_sync = ModuleFacade.ModuleCustomisationHash();
			if (_db_sync == db_sync)
				return;

			// Get all Custom Reports that have not been created by open query.
			int licensed_limit = 0;
			int licensed_hidden_limit = 0;
			LicenseEntitlement[] entitlements = LicensingFacade.AllEntitlements();
			LicenseEntitlement custom_reports_entitlement = entitlements.FirstOrDefault(le => le.Module == "Custom Reports");
			if (custom_reports_entitlement != null)
				licensed_limit = custom_reports_entitlement.UsageLimit;
			custom_reports_entitlement = entitlements.FirstOrDefault(le => le.Module == "Custom Reports (non-Platinum) (hidden)");
			if (custom_reports_entitlement != null)
				licensed_hidden_limit = custom_reports_entitlement.UsageLimit;

			// Load all custom reports, groups and rules
			ModuleFacade.ReadModulesGroupsRulesCustomisations(ref _db_sync, out all_modules, out all_groups, out all_rules, out all_customisations, out all_attributes);

			// The search list goes on the tree's Tag so the search callbacks can find it from the
			// control alone.
			uTreeModules.Tag = _search_list;
			uTreeModules.Nodes.Clear();
			_search_list.Clear();
			_modulenodelist.Clear();
			// With no modules the catalogue tree is left empty and the arrays keep what the load
			// returned.
			if (all_modules == null)
				return;

			// The explicit cast throws InvalidCastException if the parent form is of another type.
			ASMParent parent = (ASMParent)ParentForm;
			// The String.Compare call with true ignores case, so any casing of "OPENQUERYMODULE"
			// is excluded.
			foreach (RuleModule rule_module in all_modules.Where(rm => !rm.OpenQuery && !rm.Stack && String.Compare(rm.Identifier, "OPENQUERYMODULE", true) != 0))
			{
				// A module is creatable only when an entitlement exists for its ProductName and
				// that entitlement's limit is at least the Custom Reports limit (for platinum
				// modules) or the hidden limit (otherwise). For example, a platinum module with
				// limit 3 against a Custom Reports limit of 5 gives 3 >= 5, which is false, so the
				// node is disabled. A module with no entitlement is always disabled.
				bool can_be_created = false;
				LicenseEntitlement license_feature = entitlements.FirstOrDefault(lf => lf.Module == rule_module.ProductName);
				if (license_feature != null)
				{
					int available_limit = license_feature.UsageLimit;
					if (parent.Platform.PlatinumModules != null && parent.Platform.PlatinumModules.Contains(rule_module.ProductName))
						can_be_created = (available_limit >= licensed_limit);
					else
						can_be_created = (available_limit >= licensed_hidden_limit);
				}				

				ReportCustomisation customisation = all_customisations.SingleOrDefault(x => x.RuleModuleIdentifier == rule_module.Identifier && x.Name != "SETTINGWIZARD");
				UltraTreeNode rule_module_node = uTreeModules.Nodes.Add(rule_module.Identifier, rule_module.Name);
				rule_module_node.Tag = rule_module;
				rule_module_node.Enabled = can_be_created;
				_search_list.Add(rule_module_node);
				_modulenodelist.Add(rule_module_node);
				System.ComponentModel.TypeConverter converter;
				Bitmap oBmp;
				Bitmap oBmpsmall;
				// Converts the module's Image value to a Bitmap through the Bitmap type converter,
				// then shrinks it to 16x16.
				converter = TypeDescriptor.GetConverter(typeof(Bitmap));
				oBmp = (Bitmap)converter.ConvertFrom(rule_module.Image);
				oBmpsmall = ImageHelper.ResizeImage(oBmp, 16, 16);
				rule_module_node.Override.NodeAppearance.Image = oBmpsmall;
				
				foreach (RuleGroup rule_group in all_groups.Where(rg => rg.ModuleId == rule_module.Id))
				{
					// A new Guid prefix keeps keys unique when the same group or rule identifier
					// appears in several modules. Because the prefix changes on every rebuild,
					// saved expand states only match module nodes, which are keyed by Identifier
					// alone.
					UltraTreeNode rule_group_node = rule_module_node.Nodes.Add(Guid.NewGuid().ToString() + rule_group.Identifier, rule_group.Name);
					rule_group_node.Tag = rule_group;
					_search_list.Add(rule_group_node);
					_modulenodelist.Add(rule_group_node);
					rule_group_node.Override.NodeAppearance.Image = Images.ico_groups_16x16;

					foreach (Rule rule in all_rules.Where(rule => rule.GroupIdentifier == rule_group.Identifier))
					{
						UltraTreeNode rule_node = rule_group_node.Nodes.Add(Guid.NewGuid().ToString() + rule.Identifier, rule.Identifier + " - " + rule.Name);
						rule_node.Tag = rule;
						_search_list.Add(rule_node);
						_modulenodelist.Add(rule_node);
						// Applies the same customisation RAG override as the custom report tree.
						RuleCustomisation rule_customisation = customisation == null ? null : customisation.RuleCustomisations.SingleOrDefault(rc => rc.RuleIdentifier == rule.Identifier);
						if (rule_customisation != null)
							rule.RAG = rule_customisation.RAG.Value;
						Image ruleImage = null;
						// Values other than 0, 5 and 10 leave ruleImage null, so the node keeps no
						// image.
						switch (rule.RAG)
						{
							case 0:
								ruleImage = Images.rag_0;
								break;
							case 5:
								ruleImage = Images.rag_5;
								break;
							case 10:
								ruleImage = Images.rag_10;
								break;
						}
						if (ruleImage != null)
							rule_node.Override.NodeAppearance.Image = ImageHelper.ResizeImage(ruleImage, 16, 16);
					}					
				}
			}
		}

		private void uTreeModules_BeforeExpand(object sender, CancelableNodeEventArgs e)
		{

		}

		private void uTreeOpenQuery_BeforeExpand(object sender, CancelableNodeEventArgs e)
		{
		}

		/// <summary>
		/// Records the node under the pointer at mouse down, before any selection changes.
		/// </summary>
		private void uTreeModules_MouseDown(object sender, MouseEventArgs e)
		{
			UltraTree tree = sender as UltraTree;
			brivetorNodeSelected = tree.GetNodeFromPoint(e.Location);
			lastMouseDownPoint = new Point(e.X, e.Y);
		}

		private void uTreeModules_MouseMove(object sender, MouseEventArgs e)
		{

		}

		/// <summary>
		/// Handles a drop from the catalogue tree: a group dropped on a custom report module is
		/// copied in as a templated group, and a rule dropped on a group under a module is copied
		/// in as a templated rule. Both trees are refreshed once after all dragged nodes are
		/// processed.
		/// </summary>
		private void uTreeOpenQuery_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				UltraTree control = sender as UltraTree;
				// DragEventArgs gives screen coordinates, so they are turned into tree coordinates
				// before the hit test.
				Point point = control.PointToClient(new Point(e.X, e.Y));
				UltraTreeNode droptarget = control.GetNodeFromPoint(point);
				if (droptarget == null)
					return;
				// The payload is the SelectedNodesCollection that uTreeModules_SelectionDragStart
				// passes to DoDragDrop.
				var nodes = e.Data.GetData(typeof(SelectedNodesCollection)) as SelectedNodesCollection;
				if (nodes == null)
					return;
				foreach (UltraTreeNode draggednode in nodes)
				{
					if (draggednode.Tag.GetType() == typeof(RuleGroup) && droptarget.Tag.GetType() == typeof(RuleModule))
					{
						// Adding group into OQ Module
						int rule_group_id = ((RuleGroup)draggednode.Tag).Id;
						int rule_module_id = ((RuleModule)droptarget.Tag).Id;
						var result = RuleFacade.CreateTemplatedRuleGroup(rule_group_id, rule_module_id);
				        // The result holds one entry per created rule. Error lines come only from
				        // the first 11 entries (i from 0 to 10), and each later entry adds "..."
				        // instead. For example, 15 results give up to 11 error lines followed by
				        // "...." repeated four times.
				        if (result.Length > 0 )
				        {
				            var bb = new StringBuilder();
				            var i=0;
				            var is_error = false;
				            foreach (var t in result)
				            {
                                if(i<=10)
                                { 
                                    if (t.IsError)
                                    {
                                        is_error = true;
                                        bb.AppendLine(string.Format(t.IntendedRuleModuleName + " : " + t.IntendedRuleIdentifier));
                                    }
                                }
                                else
                                {
                                    bb.Append("...");                                    
                                }
                                i++;
				            }
                            if (is_error)
                            {
                                // The heading uses the image-dependent module name from the first
                                // result entry.
                                var ruleErrorMessage = string.Format(BaseResources.OpenQueryModuleManagementForm_uTreeOpenQuery_DragDrop_, result[0].ThisCustomReportImageDependantRuleModuleName);
                                MessageBox.Show(ruleErrorMessage + "\n\n" + bb.ToString(),BaseResources.Adding_Image_dependent_algorithms);
                            }
				        }
				        // The target module is marked modified whether or not any entry failed.
				        MarkModuleAsModified(rule_module_id);
					}
					// Unlike DragOver, this also requires the target group's parent node to be a
					// module.
					if (draggednode.Tag.GetType() == typeof(Rule) && droptarget.Tag.GetType() == typeof(RuleGroup) && droptarget.Parent.Tag.GetType() == typeof(RuleModule))
					{
						//Adding rule into OQ Rule Group
						int rule_group_id = ((RuleGroup)droptarget.Tag).Id;
						int rule_module_id = ((RuleModule)droptarget.Parent.Tag).Id;
						int rule_id = ((Rule)draggednode.Tag).Id;
						
						// Addition of image dependent rule to be treated in a different manner.
						var result = RuleFacade.CreateTemplatedOQRule(rule_id, rule_group_id, rule_module_id);
                        CheckForFailures(result);

						MarkModuleAsModified(rule_module_id);
					}
				}
				// Refresh and save flag run once after the whole batch, not per node.
				RefreshModules();
				SetSaveRequired();
			}
			catch (Exception ex)
			{
				ThemedMessageBox messageBox = new ThemedMessageBox("Error", "Unable to perform operation ", ex.Message);
				messageBox.ShowDialog();
			}
		}

	    /// <summary>
	    /// Shows a single-line failure message when the creation result is flagged as an error;
	    /// successful results show nothing.
	    /// </summary>
	    private static void CheckForFailures(CustomReportRuleCreationResult result)
	    {
	        if (result.IsError)
	        {
	            var bb = new StringBuilder();
                bb.AppendLine(string.Format(result.IntendedRuleModuleName + " : " + result.IntendedRuleIdentifier));
                var ruleErrorMessage = string.Format(BaseResources.OpenQueryModuleManagementForm_uTreeOpenQuery_DragDrop_, result.ThisCustomReportImageDependantRuleModuleName);
	            MessageBox.Show(ruleErrorMessage + "\n\n" + bb, BaseResources.Adding_Image_dependent_algorithms);
	        }
	    }

	    /// <summary>
	    /// Sets the drag effect to Copy only for a rule over a group or a group over a module,
	    /// otherwise None. The highlight is drawn for any node under the pointer and cleared when
	    /// there is no node or no payload.
	    /// </summary>
	    private void uTreeOpenQuery_DragOver(object sender, DragEventArgs e)
		{
			if (sender.GetType() == typeof(UltraTree))
			{
				var uTree = (UltraTree)sender;
				UltraTreeNode activeNode = uTree.ActiveNode;
			}

			Point point = uTreeOpenQuery.PointToClient(new Point(e.X, e.Y));
			UltraTreeNode DropNode = uTreeOpenQuery.GetNodeFromPoint(point);
			if (DropNode == null)
			{
				e.Effect = DragDropEffects.None;
				this.UltraTree_DropHighLight_DropFilter.ClearDropHighlight();
				return;
			}
			else 
			{
				if (DropNode != null)
				{
					var data = e.Data.GetData(typeof(SelectedNodesCollection)) as SelectedNodesCollection;
					if (data == null || data.Count == 0)
					{
						e.Effect = DragDropEffects.None;
						this.UltraTree_DropHighLight_DropFilter.ClearDropHighlight();
						return;
					}
					// Only the first dragged node decides the effect; the catalogue tree's
					// override sets single selection.
					var draggeditem = data[0].Tag;
					var droppeditem = DropNode.Tag;
					if ((draggeditem is Rule && droppeditem is RuleGroup) || (draggeditem is RuleGroup && droppeditem is RuleModule))
					{
						e.Effect = DragDropEffects.Copy;
					}
					else
					{
						e.Effect = DragDropEffects.None;
					}
					this.UltraTree_DropHighLight_DropFilter.SetDropHighlightNode(DropNode, point);
				}
			}
		}

		/// <summary>
		/// Saves on request; a ServiceCallForm.CancelledException ends the save silently, and any
		/// other exception is shown in a dialog.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
		    try
		    {
		        Save();
		    }
		    catch (ServiceCallForm.CancelledException)
		    {
		    }
		    catch (Exception ex)
		    {
		        var messageBox = new ThemedMessageBox("Error", "Error saving Custom Report ", ex.Message);
		        messageBox.ShowDialog(this);
		    }
		}

		/// <summary>
		/// Builds the placeholder label, then loads the catalogue first because that call fills the
		/// arrays the custom report tree is built from. It then hooks the highlight draw filter and
		/// enables multi-select with auto drag on the custom report tree.
		/// </summary>
		private void OpenQueryModuleManagementForm_Load(object sender, EventArgs e)
		{
			_noreportslabel = new Label();
			_noreportslabel.Text = "Click 'New' to create a Custom Report";
			_noreportslabel.AutoSize = true;
			_noreportslabel.Parent = splitContainer1.Panel1;
			_noreportslabel.Location = new Point(10, 10);
			_noreportslabel.Anchor = AnchorStyles.Top;
			_noreportslabel.Anchor = AnchorStyles.Left;
			InitModuleTreeEx();
			InitOpenQueryTreeEx();
			this.UltraTree_DropHighLight_DropFilter.Invalidate += new EventHandler(UltraTree_DropHighLight_DropFilter_Invalidate);
			this.UltraTree_DropHighLight_DropFilter.QueryStateAllowedForNode += new UltraTree_DropHighlight_DrawFilter_Class.QueryStateAllowedForNodeEventHandler(UltraTree_DropHighLight_DropFilter_QueryStateAllowedForNode);
			uTreeOpenQuery.DrawFilter = UltraTree_DropHighLight_DropFilter;
			uTreeOpenQuery.Override.SelectionType = SelectType.ExtendedAutoDrag;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			// this.Parent must already be set when the handle is created, or the following call
			// throws NullReferenceException; the parent is left suspended again afterwards.
			base.OnHandleCreated(e);
			this.Parent.ResumeLayout();
			this.Parent.PerformLayout();
			//Force all layouts for customized controls to be happening now
			//http://msdn.microsoft.com/en-us/library/system.windows.forms.control.performlayout.aspx
			this.Parent.SuspendLayout();
		}


		/// <summary>
		/// Records the clicked node; on right-click it also adjusts the selection and shows the
		/// context menu with items matched to the node's Tag type.
		/// </summary>
		private void uTreeOpenQuery_MouseClick(object sender, MouseEventArgs e)
		{
			UltraTree tree = sender as UltraTree;
			this.nodeSelected = tree.GetNodeFromPoint(e.Location);
			if(nodeSelected == null)
				return;
			if (e.Button == MouseButtons.Right)
			{
				// Right-clicking inside an existing multi-selection keeps it; right-clicking
				// elsewhere selects only the clicked node.
				if (!this.nodeSelected.Selected)
				{
					tree.SelectedNodes.OfType<UltraTreeNode>().ToList().ForEach(n => n.Selected = false);
					this.nodeSelected.Selected = true;
				}
				// Nodes without a Tag, such as template and solution nodes, get no menu.
				if (nodeSelected.Tag != null)
				{
					if (nodeSelected.Tag.GetType() == typeof(RuleModule))
					{						
						createNewModuleToolStripMenuItem.Visible = true;
						createNewGroupToolStripMenuItem.Visible = true;
						newAlgorithmToolStripMenuItem.Visible = false;
						editSQLToolStripMenuItem.Visible = false;
						propertiesToolStripMenuItem.Visible = true;
						copyToToolStripMenuItem.Visible = false;
						importGroupsToolStripMenuItem.Visible = true;
						importRulesToolStripMenuItem.Visible = false;
					}
					if (nodeSelected.Tag.GetType() == typeof(RuleGroup))
					{
						createNewModuleToolStripMenuItem.Visible = false;
						createNewGroupToolStripMenuItem.Visible = false;
						newAlgorithmToolStripMenuItem.Visible = true;
						editSQLToolStripMenuItem.Visible = false;
						propertiesToolStripMenuItem.Visible = true;
						copyToToolStripMenuItem.Visible = false;
						importGroupsToolStripMenuItem.Visible = false;
						importRulesToolStripMenuItem.Visible = true;
					}
					if (nodeSelected.Tag.GetType() == typeof(Rule))
					{
						createNewModuleToolStripMenuItem.Visible = false;
						createNewGroupToolStripMenuItem.Visible = false;
						newAlgorithmToolStripMenuItem.Visible = false;
						importGroupsToolStripMenuItem.Visible = false;
						importRulesToolStripMenuItem.Visible = false;
						var rule = (Rule)nodeSelected.Tag;
                        if (rule.Algorithm != null)
						{
							propertiesToolStripMenuItem.Visible = true;
							string sqlscript = rule.Algorithm;
							// An encrypted algorithm hides Edit SQL and Copy To, leaving only
							// Properties.
							if (!TokenStore.IsEncrypted(sqlscript))
							{
								editSQLToolStripMenuItem.Visible = true;
								copyToToolStripMenuItem.Visible = true;
							}
							else
							{
								editSQLToolStripMenuItem.Visible = false;
								copyToToolStripMenuItem.Visible = false;
							}
						}
						else
						{
							copyToToolStripMenuItem.Visible = false;
							editSQLToolStripMenuItem.Visible = false;
							propertiesToolStripMenuItem.Visible = false;
						}
					}
					contextMenuStrip1.Show(this, new Point(e.X, e.Y));
				}
			}
		}

		/// <summary>
		/// btnNewModule_Click ignores its arguments, so passing nulls is enough.
		/// </summary>
		private void createNewModuleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// to treat new modules creation in a comprehensive manner
			btnNewModule_Click(null, null);
		}

		/// <summary>
		/// Deletes the selected modules, groups or rules after confirmation, each kind through one
		/// RuleFacade call. The kind is taken from the last clicked node, so selected nodes of
		/// other kinds are ignored: with a module and a group selected and the module clicked, only
		/// the module is deleted.
		/// </summary>
		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    try
		    {
		        if (nodeSelected == null)
		            return;
		        // IsNotStackRelated requires every selected node to be a non-stacked module, a
		        // group or a rule; selecting a template node therefore brings up this message.
		        if (uTreeOpenQuery.SelectedNodes.Count == 0 || !IsNotStackRelated(uTreeOpenQuery.SelectedNodes.OfType<UltraTreeNode>()))
		        {
		            MessageBox.Show("You do not have any Custom Reports selected", "Select the custom report you wish to delete",
		                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
		        }
		        if (nodeSelected.Tag == null)
		            return;
		        if (nodeSelected.Tag.GetType() == typeof(RuleModule))
		        {
		            string rulemodulenames = "";
		            foreach (UltraTreeNode t in uTreeOpenQuery.SelectedNodes)
		            {
		                if (t.Tag != null && t.Tag.GetType() == typeof(RuleModule) && !((RuleModule)t.Tag).Stack)
		                    rulemodulenames = rulemodulenames + ((RuleModule)t.Tag).Name + Environment.NewLine;
		            }
		            if (
		                MessageBox.Show("Are you sure you wish to delete the following Custom Reports?  " + Environment.NewLine +
		                                rulemodulenames, "Are you sure?",
		                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		            {
		                foreach (UltraTreeNode t in uTreeOpenQuery.SelectedNodes)
		                {
		                    if (t.Tag != null && t.Tag.GetType() == typeof(RuleModule) && !((RuleModule)t.Tag).Stack)
		                    {
		                        var rule_module = t.Tag as RuleModule;
                                RuleFacade.DeleteOQRuleModule(rule_module.Identifier);
		                        // The deleted module's mark is removed so analysis is not asked
		                        // for a module that no longer exists.
		                        RemoveModuleModifiedMark(rule_module.Id);
		                    }
		                }
		                RefreshModules();
		                SetSaveRequired();
		            }
		        }
		        else if (nodeSelected.Tag.GetType() == typeof(RuleGroup))
		        {
		            string rulegroupnames = "";
		            foreach (UltraTreeNode t in uTreeOpenQuery.SelectedNodes)
		            {
		                if (t.Tag != null && t.Tag.GetType() == typeof(RuleGroup))
		                    rulegroupnames = rulegroupnames + ((RuleGroup)t.Tag).Name + Environment.NewLine;
		            }
		            if (
		                MessageBox.Show("Are you sure you wish to delete the following Groups? " + Environment.NewLine +
		                                rulegroupnames, "Are you sure?",
		                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		            {
		                var rule_group_ids = new List<int>();
		                foreach (UltraTreeNode t in uTreeOpenQuery.SelectedNodes)
		                {
		                    if (t.Tag != null && t.Tag.GetType() == typeof(RuleGroup))
		                    {
		                        var rule_group = t.Tag as RuleGroup;
		                        // Deleting a group marks its owning module, so the change is
		                        // picked up by analysis.
		                        MarkModuleAsModified(rule_group.ModuleId);
		                        rule_group_ids.Add(rule_group.Id);
		                    }
		                }
		                RuleFacade.DeleteOQRuleGroup(rule_group_ids.ToArray());
		                RefreshModules();
		                SetSaveRequired();
		            }
		        }
		        else if (nodeSelected.Tag.GetType() == typeof(Rule))
		        {
		            string rulenames = "";
		            foreach (UltraTreeNode t in uTreeOpenQuery.SelectedNodes)
		            {
		                if (t.Tag != null && t.Tag.GetType() == typeof(Rule))
		                    rulenames = rulenames + ((Rule)t.Tag).Name + Environment.NewLine;
		            }
		            if (
		                MessageBox.Show("Are you sure you wish to delete the following Algorithms? " + rulenames,
		                                "Are you sure?",
		                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		            {
		                var rule_ids = new List<int>();
		                foreach (UltraTreeNode t in uTreeOpenQuery.SelectedNodes)
		                {
		                    if (t.Tag != null && t.Tag.GetType() == typeof(Rule))
		                    {
		                        var rule = t.Tag as Rule;
		                        // GetModuleIdForRule returns 0 when no group node matches, and 0
		                        // is then marked.
		                        MarkModuleAsModified(GetModuleIdForRule(rule));
		                        rule_ids.Add(rule.Id);
		                    }
		                }
		                RuleFacade.DeleteOQRule(rule_ids.ToArray());
		                RefreshModules();
		                SetSaveRequired();
		            }
		        }
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to Delete", "Unable to Delete", ex.Message);
                messageBox.ShowDialog();
		    }
		}

		/// <summary>
		/// Opens the new group dialog for the clicked module; NewGroupForm raises the details event
		/// handled by newgroupform_OnGroupDetailsProvided.
		/// </summary>
		private void createNewGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// To treat creation of new group in comprehensive manner
			if (nodeSelected.Tag == null)
				return;
			if (nodeSelected.Tag.GetType() == typeof(RuleModule))
			{
				int module_id = ((RuleModule)nodeSelected.Tag).Id;
				NewGroupForm newgroupform = new NewGroupForm(module_id);
				newgroupform.OnGroupDetailsProvided += new NewGroupForm.GroupDetailsProvided(newgroupform_OnGroupDetailsProvided);
				newgroupform.ShowDialog();
			}
			else
			{
				MessageBox.Show("Groups must be created at the Report level.", "Cannot create a group here.",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Replaces each listed character with an underscore, for example "My Group (v2)" becomes
		/// "My_Group__v2_"; characters not in the list, such as "/" or "#", pass through.
		/// </summary>
		private string MakeSQLCompliant(string inputstring)
		{
			List<string> invalidstrings = new List<string>{"!"," ","~","%","^","&","(",")","-","{","}","'",".","\\","`"};
			
			var result = inputstring;
			foreach (string s in invalidstrings)
			{
				result = result.Replace(s, "_");
			}
			return result;
		}

		/// <summary>
		/// Only the identifier is sanitised; the name and description are stored as typed.
		/// </summary>
		private void newgroupform_OnGroupDetailsProvided(int module_id, string identifier, string name, string description)
		{
		    try
		    {
		        RuleGroup rule_group = new RuleGroup();
		        rule_group.ModuleId = module_id;
		        rule_group.Identifier = MakeSQLCompliant(identifier);
		        rule_group.GroupName = name;
		        rule_group.Description = description;
		        RuleFacade.CreateOQRuleGroup(rule_group);
		        RefreshModules();
		        SetSaveRequired();
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to create a Group", "Unable to create a Group", ex.Message);
                messageBox.ShowDialog();
		    }
		}

		/// <summary>
		/// Passes the selected nodes collection itself as drag data, matching the type DragOver and
		/// DragDrop ask for.
		/// </summary>
		private void uTreeModules_SelectionDragStart(object sender, EventArgs e)
		{
			uTreeModules.DoDragDrop(uTreeModules.SelectedNodes, DragDropEffects.Copy | DragDropEffects.Move);
		}

		private void uTreeOpenQuery_DragLeave(object sender, EventArgs e)
		{
			this.UltraTree_DropHighLight_DropFilter.ClearDropHighlight();
		}

		/// <summary>
		/// The search dialog receives the catalogue tree and the two callbacks, which read the
		/// search list from the tree's Tag.
		/// </summary>
		private void btnSearch_Click(object sender, EventArgs e)
		{
			SearchForText sft = new SearchForText(uTreeModules, FindNext, FindPrev);
			sft.Show();
		}

		/// <summary>
		/// Scans forward from the entry after _last_idx for a case-insensitive substring match and
		/// selects the first hit. When the end is reached, _last_idx is reset to 0 and a message is
		/// shown, so the next call starts again near the top.
		/// </summary>
		public void FindNext(Control ctrl, string text)
		{
			UltraTree tree = (UltraTree)ctrl;
			List<UltraTreeNode> searchresults = (List<UltraTreeNode>)ctrl.Tag;

			_searchinprogress = true;
			for (int i = _last_idx + 1; i < searchresults.Count; i++)
			{
				_last_idx = i;
				if (searchresults[i].Text.ToLower().Contains(text.ToLower()))
				{
					tree.SelectedNodes.Clear();
					tree.ActiveNode = searchresults[i];
					tree.ActiveNode.Selected = true;
					tree.Select();
					tree.Focus();
					
					_searchinprogress = false;
					return;
				}
			}
			_searchinprogress = false;
			_last_idx = 0;

			ThemedMessageBox message = new ThemedMessageBox("Searching Complete", "No more matches found", "No more matches found");
			message.ShowDialog();
		}

		/// <summary>
		/// Scans backward from the entry before _last_idx while i stays above 0; after no match it
		/// resets _last_idx to 0 and shows a message.
		/// </summary>
		public void FindPrev(Control ctrl, string text)
		{
			UltraTree tree = (UltraTree)ctrl;
			List<UltraTreeNode> searchresults = (List<UltraTreeNode>)ctrl.Tag;

			_searchinprogress = true;
			for (int i = _last_idx - 1; i > 0; i--)
			{
				_last_idx = i;
				if (searchresults[i].Text.ToLower().Contains(text.ToLower()))
				{
					tree.SelectedNodes.Clear();
					tree.ActiveNode = searchresults[i];
					tree.ActiveNode.Selected = true;
					tree.Select();
					tree.Focus();

					_searchinprogress = false;
					return;
				}
			}
			_searchinprogress = false;
			_last_idx = 0;
			ThemedMessageBox message = new ThemedMessageBox("Searching Complete", "No more matches found", "No more matches found");
			message.ShowDialog();
		}

		/// <summary>
		/// A selection made by the user moves the search position, so the next search continues
		/// from the clicked node.
		/// </summary>
		private void uTreeModules_AfterSelect(object sender, Infragistics.Win.UltraWinTree.SelectEventArgs e)
		{
			if (_searchinprogress)
				return;

			if (e.NewSelections.Count > 0)
			{
				UltraTreeNode node = e.NewSelections[0] as UltraTreeNode;
				FindSearchIndex(node);
			}
		}

		/// <summary>
		/// Compares by reference; a node not in the list leaves _last_idx unchanged.
		/// </summary>
		private void FindSearchIndex(UltraTreeNode node)
		{
			for (int i = 0; i < _search_list.Count; i++)
			{
				if (_search_list[i] == node)
				{
					_last_idx = i;
					return;
				}
			}
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException if two listed nodes share a Key.
		/// </summary>
		private void BackupNodeExpandStates()
		{
			_expandstates.Clear();
			foreach (UltraTreeNode node in _oqnodelist)
			{
				_expandstates.Add(node.Key, node.Expanded);
			}
		}

		private void BackupModuleNodeExpandStates()
		{
			_moduleexpandstates.Clear();
			foreach (UltraTreeNode node in _modulenodelist)
			{
				_moduleexpandstates.Add(node.Key, node.Expanded);
			}
		}

		/// <summary>
		/// Only keys seen before the rebuild are restored; new nodes keep the tree's default
		/// expansion.
		/// </summary>
		private void RestoreNodeExpandStates()
		{
			foreach (UltraTreeNode node in _oqnodelist)
			{
				if (_expandstates.ContainsKey(node.Key))
					node.Expanded = _expandstates[node.Key];
			}
		}

		private void RestoreModuleNodeExpandStates()
		{
			foreach (UltraTreeNode node in _modulenodelist)
			{
				if (_moduleexpandstates.ContainsKey(node.Key))
					node.Expanded = _moduleexpandstates[node.Key];
			}
		}

		/// <summary>
		/// Expansion is saved before each rebuild because the Init methods clear the node lists.
		/// InitModuleTreeEx returns early when the hash is unchanged, and in that case the arrays
		/// from the previous load are reused for the custom report tree.
		/// </summary>
		private void RefreshModules()
		{
			BackupModuleNodeExpandStates();
			InitModuleTreeEx();
			RestoreModuleNodeExpandStates();

			BackupNodeExpandStates();
			InitOpenQueryTreeEx();
			RestoreNodeExpandStates();

			// Needs a three-level parent chain; the side menu is refreshed only when that ancestor
			// is exactly ASMParent.
			if (this.Parent.Parent.Parent.GetType() == typeof(ASMParent))
			{
				ASMParent parent = (ASMParent)this.Parent.Parent.Parent;
				parent.RefreshSideMenu();
			}
		}

		/// <summary>
		/// Passes the names of the root custom report modules to the dialog; NewModuleForm raises
		/// the details event handled by newModule_OnModuleDetailsProvided.
		/// </summary>
		private void btnNewModule_Click(object sender, EventArgs e)
		{
			var existingmodules = new List<string>();
			foreach (UltraTreeNode node in uTreeOpenQuery.Nodes)
			{
				if (node.Tag is RuleModule)
				{
					RuleModule rule_module = (RuleModule)node.Tag;
					existingmodules.Add(rule_module.Name);
				}
			}
			NewModuleForm newModuleForm = new NewModuleForm();
			newModuleForm.StartPosition = FormStartPosition.CenterScreen;
			newModuleForm.ExistingModuleNames = existingmodules;
			newModuleForm.OnModuleDetailsProvided += new NewModuleForm.ModuleDetailsProvided(newModule_OnModuleDetailsProvided);
			newModuleForm.ShowDialog();
		}
        
        /// <summary>
        /// Removes only "!", for example "Audit!" becomes "Audit".
        /// </summary>
        private string FilterInvalidChars(string inputstring)
        {
            List<string> invalidstrings = new List<string> { "!" };

            var result = inputstring;
            foreach (var s in invalidstrings)
            {
                result = result.Replace(s, "");
            }
            return result;
        }
		private void newModule_OnModuleDetailsProvided(string modulename, string moduledescription)
		{
			try
			{
			    // Checks the filtered name because CreateNewModule stores the filtered name.
			    if (!DoesOQRuleModuleExist(FilterInvalidChars(modulename)))
			    {
			        CreateNewModule(modulename, moduledescription);
			        RefreshModules();
			        SetSaveRequired();
			    }
			    else
			    {
			        MessageBox.Show("You already have a Custom Report named '" + modulename + "'. Please use a different name.",
			                        "Custom Report exists", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			    }
			}
			catch (Exception ex)
			{
                var messageBox = new ThemedMessageBox("Unable to create a new Custom Report", "Unable to create a new Custom Report", ex.Message);
                messageBox.ShowDialog();
			}
		}

		/// <summary>
		/// Creates the module with the filtered name, reads it back by id to get its Identifier,
		/// and gives it a default customisation; the import path also uses this.
		/// </summary>
		private int CreateNewModule(string name, string description)
		{
            var rule_module_id = RuleFacade.CreateOQRuleModule(FilterInvalidChars(name), description, false);
			var rule_module = ModuleFacade.GetModuleById(rule_module_id);
			CustomisationFacade.CreateDefaultCustomisation(rule_module.Identifier);
			return rule_module_id;
		}

		/// <summary>
		/// Reuses the context menu handler, so it acts on the last clicked node and the current
		/// selection.
		/// </summary>
		private void btnDeleteModule_Click(object sender, EventArgs e)
		{
			deleteToolStripMenuItem_Click(sender, e);
		}

		private void newAlgorithmToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (nodeSelected.Tag == null)
				return;
			if (nodeSelected.Tag.GetType() == typeof(RuleGroup))
			{
				int rule_group_id = ((RuleGroup)nodeSelected.Tag).Id;
				string rule_module_identifier = "";
				// The module identifier stays empty when the group's parent node is not a module.
				if (nodeSelected.Parent.Tag.GetType() == typeof(RuleModule))
				{
					rule_module_identifier = ((RuleModule)nodeSelected.Parent.Tag).Identifier;
				}
				NewRuleWizardForm newrulewizard = new NewRuleWizardForm(rule_group_id, rule_module_identifier);
				newrulewizard.OnRuleDetailsProvided += new NewRuleWizardForm.RuleDetailsProvided(newrulewizard_OnRuleDetailsProvided);
				newrulewizard.ShowDialog();
			}
			else
			{
				MessageBox.Show("New Algorithms must be created at the Group level. Please select the group for the new Algorithm", "Group required.",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		private void newrulewizard_OnRuleDetailsProvided(Rule newrule, string actionidentifier, string subactionidentifier, bool usingsqlonlyimplementation)
		{
		    try
		    {
		        var rule = newrule;
		        // rule and newrule are the same object, so the SQL editor below also receives the
		        // sanitised identifier.
		        rule.Identifier = MakeSQLCompliant(newrule.Identifier);
                RuleFacade.CreateOQRule(rule, actionidentifier, subactionidentifier);
		        RefreshModules();
		        SetSaveRequired();
                // Runs after the refresh; the module is found through the group node in the custom
                // report tree.
                MarkModuleAsModifiedByRule(rule);
		        if (usingsqlonlyimplementation)
		        {
		            RuleSQLEditor sqleditor = new RuleSQLEditor();
		            sqleditor.OnRuleImplementationProvided += new RuleSQLEditor.RuleImplementationProvided(sqleditor_OnRuleImplementationProvided);
		            sqleditor.SQLScript = newrule.Algorithm;
		            sqleditor.RuleIdentifier = newrule.Identifier;
		            sqleditor.ShowDialog();
		        }
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to create new Algorithm", "Unable to create new Algorithm", ex.Message);
                messageBox.ShowDialog();
		    }
		}

		/// <summary>
		/// Stores the edited script for the rule identifier and rebuilds the trees.
		/// </summary>
		private void sqleditor_OnRuleImplementationProvided(string sqlscript, string ruleidentifier)
		{
		    try
		    {
		        RuleFacade.UpdateOQAlgorithm(ruleidentifier, sqlscript);
		        RefreshModules();
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to update Algorithm", "Unable to update Algorithm", ex.Message);
                messageBox.ShowDialog();
		    }
		}

		private void editSQLToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (nodeSelected.Tag == null)
				return;
			// The cast relies on the menu item being shown only for rule nodes.
			Rule rule = (Rule)nodeSelected.Tag;
			RuleSQLEditor sqleditor = new RuleSQLEditor();
			sqleditor.OnRuleImplementationProvided += new RuleSQLEditor.RuleImplementationProvided(sqleditor_OnRuleImplementationProvided);
			sqleditor.SQLScript = rule.Algorithm;
			sqleditor.RuleIdentifier = rule.Identifier;
			sqleditor.ShowDialog();
		}

		/// <summary>
		/// Opens a properties dialog for the clicked node: a module dialog in edit and read-only
		/// mode, a group dialog with its current values, or the rule wizard in edit mode. Each
		/// dialog raises an update event handled below.
		/// </summary>
		private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (nodeSelected.Tag == null)
				return;

			#region selection is a module
			if (nodeSelected.Tag.GetType() == typeof(RuleModule))
			{
				RuleModule rule_module = (RuleModule)nodeSelected.Tag;
				var newModuleForm = new NewModuleForm
				                       {
				                           Text = $"\"{rule_module.Name}\" properties",
				                           StartPosition = FormStartPosition.CenterScreen,
				                           ModuleID = rule_module.Id,
				                           ModuleName = rule_module.Name,
				                           ModuleDescription = rule_module.Description,
				                           EditMode = true,
				                           ReadOnly = true
				                       };
			    newModuleForm.OnModuleDetailsUpdated += new NewModuleForm.ModuleDetailsUpdated(existingModule_OnModuleDetailsUpdated);
				newModuleForm.ShowDialog();
			}
			#endregion
			#region selection is a group
			if (nodeSelected.Tag.GetType() == typeof(RuleGroup))
			{
				RuleGroup rule_group = (RuleGroup)nodeSelected.Tag;
				var newGroupForm = new NewGroupForm(rule_group.ModuleId)
				                      {
				                          Text = $"\"{rule_group.Name}\" properties",
				                          EditMode = true,
				                          RuleGroupID = rule_group.Id,
				                          GroupIdentifier = rule_group.Identifier,
				                          GroupName = rule_group.Name,
				                          GroupDescription = rule_group.Description
				                      };

			    newGroupForm.OnGroupDetailsUpdated += new NewGroupForm.GroupDetailsUpdated(existingGroup_OnGroupDetailsUpdated);
				newGroupForm.ShowDialog();
			}
			#endregion
			#region selection is a rule
			if (nodeSelected.Tag.GetType() == typeof(Rule))
			{
				Rule rule = (Rule)nodeSelected.Tag;
				string rulemodule_identifier = "";
				// A rule's module is two levels up: the rule sits under a group, which sits under
				// a module.
				if (nodeSelected.Parent.Parent.Tag.GetType() == typeof(RuleModule))
				{
					rulemodule_identifier = ((RuleModule)nodeSelected.Parent.Parent.Tag).Identifier;
				}
				var newRuleWizardForm = new NewRuleWizardForm(rule.RuleGroupID, rulemodule_identifier)
				                           {
				                               Text = $"\"{rule.Name}\" properties",
				                               EditMode = true,
				                               ExistingRule = rule
				                           };
                newRuleWizardForm.OnRuleDetailsUpdated += new NewRuleWizardForm.RuleDetailsUpdated(updaterulewizard_OnRuleDetailsUpdated);
				newRuleWizardForm.ShowDialog();
			}
			#endregion
		}

		private void updaterulewizard_OnRuleDetailsUpdated(Rule updatedrule, bool usingsqlonlyimplementation, string actionidentifier, string subactionidentifier)
		{
		    try
		    {
                // The module is marked before the refresh, while the rule's group node is still
                // present.
                RuleFacade.UpdateOQRule(updatedrule.Id, updatedrule, actionidentifier, subactionidentifier);
                MarkModuleAsModifiedByRule(updatedrule);
		        RefreshModules();
		        SetSaveRequired();
		        if (usingsqlonlyimplementation)
		        {
		            RuleSQLEditor sqleditor = new RuleSQLEditor();
		            sqleditor.OnRuleImplementationProvided += new RuleSQLEditor.RuleImplementationProvided(sqleditor_OnRuleImplementationProvided);
		            sqleditor.SQLScript = updatedrule.Algorithm;
		            sqleditor.RuleIdentifier = updatedrule.Identifier;
		            sqleditor.ShowDialog();
		        }
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to update Algorithm", "Unable to update Algorithm", ex.Message);
                messageBox.ShowDialog();
		    }
		}
		
		private void existingGroup_OnGroupDetailsUpdated(int rule_group_id, int module_id, string identifier, string name, string description)
		{
		    try
		    {
		        RuleFacade.UpdateOQRuleGroup(rule_group_id, identifier, name, description);
		        RefreshModules();
		        SetSaveRequired();
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to update Group", "Unable to update Group", ex.Message);
                messageBox.ShowDialog();
		    }
		}

		private void existingModule_OnModuleDetailsUpdated(int module_id, string modulename, string moduledescription)
		{
		    try
		    {
		        RuleFacade.UpdateOQRuleModule(module_id, modulename, moduledescription);
		        RefreshModules();
		        SetSaveRequired();
                MarkModuleAsModified(module_id);
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to update Module", "Unable to update Module", ex.Message);
                messageBox.ShowDialog();
		    }
		}

		/// <summary>
		/// Shows details only for rule nodes; null nodes and module or group nodes are ignored.
		/// </summary>
		private void ShowRuleDetails(UltraTreeNode selectedNode)
		{
			if (selectedNode == null || selectedNode.Tag == null)
				return;
			if (selectedNode != null && selectedNode.Tag != null && selectedNode.Tag.GetType() == typeof(Rule))
			{
				Rule rule = (Rule)selectedNode.Tag;
				AlgorithmDetails details_form = new AlgorithmDetails();
				details_form.RuleIdentifier = rule.Identifier;
				details_form.RuleName = rule.Name;
				details_form.RuleManifestation = rule.Manifestation;
				details_form.RuleRemediation = rule.Remediation;
				details_form.RAG = rule.RAG;
				details_form.ShowDialog();
			}
		}

		/// <summary>
		/// Uses the node recorded by the last MouseClick, not the node under the pointer at the
		/// double-click.
		/// </summary>
		private void uTreeOpenQuery_DoubleClick(object sender, EventArgs e)
		{
			ShowRuleDetails(nodeSelected);
		}

		private void uTreeModules_MouseClick(object sender, MouseEventArgs e)
		{
			UltraTree tree = sender as UltraTree;
			this.brivetorNodeSelected = tree.GetNodeFromPoint(e.Location);
		}

		private void uTreeModules_DoubleClick_1(object sender, EventArgs e)
		{
			ShowRuleDetails(brivetorNodeSelected);
		}

		/// <summary>
		/// The chain runs from the file dialog to the import dialog in Module mode and ends in
		/// importdialog_OnImportModule.
		/// </summary>
		private void tsImportButton_Click(object sender, System.EventArgs e)
		{	
			OpenQueryImportFilename filenamedialog = new OpenQueryImportFilename();
			filenamedialog.OnFilePathOk += new OpenQueryImportFilename.FilePathOk(filenamedialog_OnFilePathOk);
			filenamedialog.ShowDialog();
		}

		private void filenamedialog_OnFilePathOk(string filepath)
		{
			OpenQueryImport importdialog = new OpenQueryImport();
			importdialog.OnImportModule += new OpenQueryImport.ImportModule(importdialog_OnImportModule);
			importdialog.OQImportMode = OpenQueryImport.ImportMode.Module;
			importdialog.InitialiseFromExportFile(filepath);
			importdialog.ShowDialog();
		}

		/// <summary>
		/// Invariant, case-insensitive match over all loaded rules; 0 means not found, and callers
		/// treat it as a removed system algorithm.
		/// </summary>
		private int GetRuleIDFromLinkedIdentifier(string rule_identifier)
		{
			foreach (Rule rule in all_rules)
			{
				if (string.Equals(rule.Identifier, rule_identifier, StringComparison.InvariantCultureIgnoreCase))
					return rule.Id;
			}
			return 0;
		}

		/// <summary>
		/// Warns once, before anything is created, about each imported module whose name is already
		/// taken and gives the name it will get.
		/// </summary>
		private void ValidateModuleImport(List<ModuleItem> importedmoduleitems)
		{
			string modulerenameinfo = "";
			int renamedmodulecount = 0;
			foreach (ModuleItem moduleitem in importedmoduleitems)
			{
				if (DoesOQRuleModuleExist(moduleitem.Name))
				{
                    modulerenameinfo = modulerenameinfo + "You already have a module named '" + moduleitem.Name + "' therefore the imported module will be renamed to '" + (SuggestOQModuleName(moduleitem.Name)) + "'" + Environment.NewLine;
					renamedmodulecount++;
				}
			}
			if (renamedmodulecount > 0)
			{
				MessageBox.Show(modulerenameinfo, "Import Notice", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Maps 0 to Red, 5 to Amber and 10 to Green; any other value throws.
		/// </summary>
		public  RuleRag GetRuleRAG(int rag)
		{
			switch (rag)
			{
				case 0:
					return RuleRag.Red;
				case 5:
					return RuleRag.Amber;
				case 10:
					return RuleRag.Green;
				default:
					throw new Exception("GetRuleRAG was unable to translate the RAG value of " + rag.ToString() + " into an valid RAG.");
			}
		}

		/// <summary>
		/// Creates each imported module with its groups and rules. Rules with a linked identifier
		/// are copied from the existing rule by templated creation, while the others are built from
		/// the file fields. An exception in one module stops that module only: parts already
		/// created stay, and the error is collected for the summary.
		/// </summary>
		private void importdialog_OnImportModule(List<ModuleItem> importedmoduleitems)
		{
			ValidateModuleImport(importedmoduleitems);

			int errorcount = 0;
			List<string> errorinfo = new List<string>();

			// The popup is given 0 and is closed by Closer once all modules are processed.
			var importingnowform = new TimedMessagePopup(Properties.Resources.OpenQueryModuleManagementForm_importdialog_OnImportModule_Importing___, "Importing and creating custom report(s), please wait...", 0);
			var transientError = false;
			List<string> failedLinks = new List<string>();
			foreach (ModuleItem moduleitem in importedmoduleitems)
			{
				string modulename = "";
				// Because the trees are refreshed after every module, a second imported module
				// with the same name sees the first and is renamed.
				if (DoesOQRuleModuleExist(moduleitem.Name))
				{
					modulename = SuggestOQModuleName(moduleitem.Name);
				}
				else
				{
					modulename = moduleitem.Name;
				}
				try //Create the new custom report and check for duplication
				{
					int module_id = CreateNewModule(modulename, moduleitem.Description);
					foreach (GroupItem groupitem in moduleitem.Groups)
					{
						//Create group and check for duplication
						RuleGroup newgroup = new RuleGroup();
						newgroup.ModuleId = module_id;
                        newgroup.Identifier = RuleFacade.SuggestOQGroupIdentifier(groupitem.Identifier);
						newgroup.GroupName = groupitem.Name;
						newgroup.Description = groupitem.Description;
						int new_group_id = RuleFacade.CreateOQRuleGroup(newgroup);

						foreach (RuleItem ruleitem in groupitem.Rules)
						{
							// Marking is repeated for each rule but has no effect after the first
							// time.
							MarkModuleAsModified(module_id);
							if (ruleitem.LinkedIdentifier != null)
							{
								int linked_rule_id = GetRuleIDFromLinkedIdentifier(ruleitem.LinkedIdentifier);
								// A missing linked rule is skipped and its identifier recorded
								// once for the summary dialog.
								if (linked_rule_id == 0)
								{
									transientError = true;
									if (!failedLinks.Contains(ruleitem.LinkedIdentifier))
									{
										failedLinks.Add(ruleitem.LinkedIdentifier);	
									}
                                    
								}
								else
								{
									// Calling new implementation to take care of image dependent rules.
								    var createTemplatedOQRuleResult = RuleFacade.CreateTemplatedOQRule(linked_rule_id, new_group_id, module_id);
								    if (createTemplatedOQRuleResult.IsError)
								    {
                                        var flagDescription = string.Format("The algorithym {0} is an image dependent algorithym which belongs to the Report {1} and cannot be added to custom report {2} as it already is associated with report {3}." +
                                                                            "Only image dependent rules from report {4} can be added to this custom report.",
                                                                            createTemplatedOQRuleResult.IntendedRuleName,createTemplatedOQRuleResult.IntendedRuleModuleName, createTemplatedOQRuleResult.ThisCustomReportName,  
                                                                            createTemplatedOQRuleResult.ThisCustomReportImageDependantRuleModuleName, createTemplatedOQRuleResult.ThisCustomReportImageDependantRuleModuleName);

                                        MessageBox.Show(flagDescription);
								    }
								}
							}
							else
							{
								Rule rule = new Rule();
								rule.RuleGroupID = new_group_id;
                                rule.Identifier = RuleFacade.SuggestOQRuleIdentifier(ruleitem.Identifier);
								rule.Name = ruleitem.Name;
								rule.Manifestation = ruleitem.Manifestation;
								rule.Remediation = ruleitem.Remediation;
								rule.Algorithm = ruleitem.Algorithm;
								int rag;
								// A RAG that fails to parse becomes 0 and maps to Red; a parsed
								// value such as 7 makes GetRuleRAG throw, which abandons the rest
								// of this module.
								Int32.TryParse(ruleitem.RAG, out rag);
								rule.OpenQueryRAG = GetRuleRAG(rag);
								RuleFacade.CreateOQRule(rule, ruleitem.ActionIdentifier, ruleitem.SubActionIdentifier);
							}
						}
					}
				}
				catch (Exception ex)
				{
					errorcount = errorcount + 1;
					errorinfo.Add("Unable to Create the new Rule Module with name '" + modulename + "' due to the following exception: " + ex.Message);
				}
				// Runs after every module, including failed ones.
				SetSaveRequired();
				RefreshModules();
			}
			if (transientError)
			{
				ReportObsoleteAlgorithms(failedLinks);
			}
			importingnowform.Closer();
			// When any module failed, only the error summary is shown and the success message is
			// skipped.
			if (errorcount > 0)
			{
				string error_string = "";
				foreach (string ss in errorinfo)
				{
					error_string = error_string + ss + Environment.NewLine;
				}
				var messageBox = new ThemedMessageBox("There were errors importing the custom reports", "Custom Report Import Error", error_string);
				messageBox.ShowDialog();
                return;
			}
            if (importedmoduleitems.Count > 0)
            {
                // Adds an "s" for more than one module: 1 gives "1 Custom Report.", 3 gives "3
                // Custom Reports.".
                string s = string.Format("You have imported {0} Custom Report{1}.", importedmoduleitems.Count, importedmoduleitems.Count() > 1
                                                                                                                     ? "s"
                                                                                                                     : string.Empty);
                MessageBox.Show(s, "Custom Report Import",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
		}

		/// <summary>
		/// The export dialog receives the full loaded arrays.
		/// </summary>
		private void tsExportButton_Click(object sender, System.EventArgs e)
		{
			OpenQueryExport oqexportform = new OpenQueryExport();
			oqexportform.InitialiseExportForm(all_modules, all_groups,all_rules);
			oqexportform.ShowDialog();
		}

		/// <summary>
		/// Refreshes only the host's side menu; nothing happens unless a node has been clicked.
		/// </summary>
		private void tsButtonTest_Click(object sender, EventArgs e)
		{
			if (nodeSelected == null)
				return;

			if (this.Parent.Parent.Parent.GetType() == typeof(ASMParent))
			{
				ASMParent parent = (ASMParent)this.Parent.Parent.Parent;
				parent.RefreshSideMenu();
			}
		}


		private void uTreeOpenQuery_AfterActivate(object sender, NodeEventArgs e)
		{

		}

		/// <summary>
		/// Opens the clone window for the clicked rule, giving it the module two levels up and a
		/// suggested free identifier.
		/// </summary>
		private void copyToToolStripMenuItem_Click(object sender, EventArgs e)
		{
		    try
		    {
		        if (nodeSelected.Tag != null && nodeSelected.Tag.GetType() == typeof(Rule))
		        {
		            var rule = (Rule)nodeSelected.Tag;
		            var rule_module = (RuleModule)nodeSelected.Parent.Parent.Tag;
		            var cloningwindow = new CloneAlgorithmWindow();
		            cloningwindow.OnClonedRuleProvided += new CloneAlgorithmWindow.ClonedRuleProvided(clonewindow_OnClonedRuleProvided);
                    cloningwindow.Initialise(all_modules, all_groups, rule.Name, RuleFacade.SuggestOQRuleIdentifier(rule.Identifier), rule_module.Identifier, rule.Identifier, rule);
		            cloningwindow.ShowDialog();	
		        }
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to clone the Algorithm", "Unable to clone the Algorithm", ex.Message);
                messageBox.ShowDialog();
            }
		}

		/// <summary>
		/// Sanitises the identifier like the other creation paths, then creates the copy and
		/// refreshes.
		/// </summary>
		private void clonewindow_OnClonedRuleProvided(Rule newrule, string actionidentifier, string subactionidentifier)
		{
		    try
		    {
		        var rule = newrule;
		        rule.Identifier = MakeSQLCompliant(newrule.Identifier);
                RuleFacade.CreateOQRule(rule, actionidentifier, subactionidentifier);
		        RefreshModules();
		        SetSaveRequired();
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to clone the Algorithm", "Unable to clone the Algorithm", ex.Message);
                messageBox.ShowDialog();
            }
		}

		/// <summary>
		/// Remembers the module so groupimportfilenamedialog_OnFilePathOk can pass its id to the
		/// import dialog.
		/// </summary>
		private void importGroupsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (nodeSelected.Tag != null && nodeSelected.Tag.GetType() == typeof(RuleModule))
			{
				RuleModule module = (RuleModule)nodeSelected.Tag;
				_selectedrulemodule = module;
				OpenQueryImportFilename filenamedialog = new OpenQueryImportFilename();
				filenamedialog.OnFilePathOk += new OpenQueryImportFilename.FilePathOk(groupimportfilenamedialog_OnFilePathOk);
				filenamedialog.ShowDialog();
			}
		}

		private void groupimportfilenamedialog_OnFilePathOk(string filepath)
		{
			OpenQueryImport importdialog = new OpenQueryImport();
			importdialog.OnImportIntoModule += new OpenQueryImport.ImportIntoModule(groupimportdialog_OnImportIntoModule);
			importdialog.OQImportMode = OpenQueryImport.ImportMode.Group;
			importdialog.SelectedModuleID = _selectedrulemodule.Id;
			importdialog.InitialiseFromExportFile(filepath);
			importdialog.ShowDialog();
		}

		/// <summary>
		/// Imports groups into an existing module in the same way as the module import. The whole
		/// batch runs in one try, so an exception stops the remaining groups and skips the refresh,
		/// while groups already created stay.
		/// </summary>
		private void groupimportdialog_OnImportIntoModule(int moduleid, List<GroupItem> importedgroupitems)
		{
		    try
		    {
		        var transientError = false;
		        var failedLinks = new List<string>();
		        foreach (GroupItem groupitem in importedgroupitems)
		        {
		            //Create group and check for duplication
		            RuleGroup newgroup = new RuleGroup();
		            newgroup.ModuleId = moduleid;
                    newgroup.Identifier = RuleFacade.SuggestOQGroupIdentifier(groupitem.Identifier);
		            newgroup.GroupName = groupitem.Name;
		            newgroup.Description = groupitem.Description;
		            int new_group_id = RuleFacade.CreateOQRuleGroup(newgroup);
		            foreach (RuleItem ruleitem in groupitem.Rules)
		            {
		                MarkModuleAsModified(moduleid);
		                if (ruleitem.LinkedIdentifier != null)
		                {
		                    int linked_rule_id = GetRuleIDFromLinkedIdentifier(ruleitem.LinkedIdentifier);
		                    if (linked_rule_id == 0)
		                    {
		                        transientError = true;
		                        if (!failedLinks.Contains(ruleitem.LinkedIdentifier))
		                        {
		                            failedLinks.Add(ruleitem.LinkedIdentifier);	
		                        }
		                    }
		                    else
		                    {
		                        // Calling new implementation to take care of image dependent rules.
		                        var createTemplatedOQRuleResult = RuleFacade.CreateTemplatedOQRule(linked_rule_id, new_group_id, moduleid);
		                        if (createTemplatedOQRuleResult.IsError)
		                        {
		                            var flagDescription = string.Format("The algorithym {0} is an image dependent algorithym which belongs to the Report {1} and cannot be added to custom report {2} as it already is associated with report {3}." +
		                                                                "Only image dependent rules from report {4} can be added to this custom report.",
		                                                                createTemplatedOQRuleResult.IntendedRuleName, createTemplatedOQRuleResult.IntendedRuleModuleName, createTemplatedOQRuleResult.ThisCustomReportName,
		                                                                createTemplatedOQRuleResult.ThisCustomReportImageDependantRuleModuleName, createTemplatedOQRuleResult.ThisCustomReportImageDependantRuleModuleName);

		                            MessageBox.Show(flagDescription);
		                        }

		                    }
		                }
		                else
		                {
		                    Rule rule = new Rule();
		                    rule.RuleGroupID = new_group_id;
                            rule.Identifier = RuleFacade.SuggestOQRuleIdentifier(ruleitem.Identifier);
		                    rule.Name = ruleitem.Name;
		                    rule.Manifestation = ruleitem.Manifestation;
		                    rule.Remediation = ruleitem.Remediation;
		                    rule.Algorithm = ruleitem.Algorithm;
		                    int rag;
		                    Int32.TryParse(ruleitem.RAG, out rag);
		                    rule.OpenQueryRAG = GetRuleRAG(rag);
		                    RuleFacade.CreateOQRule(rule, ruleitem.ActionIdentifier, ruleitem.SubActionIdentifier);
		                }
		            }
		        }
		        if (transientError)
		        {
		            ReportObsoleteAlgorithms(failedLinks);
		        }
		        SetSaveRequired();
		        RefreshModules();
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to import into the selected Report", "Unable to import into the selected Report", ex.Message);
                messageBox.ShowDialog();
		    }
		}

        /// <summary>
        /// Joins the missing identifiers with commas into a single dialog.
        /// </summary>
        private static void ReportObsoleteAlgorithms(List<string> any_failed_rules)
        {
            string failureMessage = string.Format("One or more of the selected algorithms have not be imported because they are based on the following system algorithms that have been removed:  {0}", string.Join(",", any_failed_rules.ToArray()));
            var messageBox = new ThemedMessageBox(Properties.Resources.OpenQueryModuleManagementForm_ReportObsoleteAlgorithms_Please_note, "Some algorithms have been skipped", failureMessage);
            messageBox.ShowDialog();
        }

		/// <summary>
		/// Remembers both the group and its parent module: the group id goes to the import dialog,
		/// and the module id is used for marking and templated rule creation.
		/// </summary>
		private void importRulesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (nodeSelected.Tag != null && nodeSelected.Tag.GetType() == typeof(RuleGroup))
			{
				RuleGroup rulegroup = (RuleGroup)nodeSelected.Tag;
				_selectedrulegroup = rulegroup;
				_selectedrulemodule = (RuleModule)nodeSelected.Parent.Tag;
				OpenQueryImportFilename filenamedialog = new OpenQueryImportFilename();
				filenamedialog.OnFilePathOk += new OpenQueryImportFilename.FilePathOk(ruleimportfilenamedialog_OnFilePathOk);
				filenamedialog.ShowDialog();
			}
		}

		private void ruleimportfilenamedialog_OnFilePathOk(string filepath)
		{
			OpenQueryImport importdialog = new OpenQueryImport();
			importdialog.OnImportIntoGroup += new OpenQueryImport.ImportIntoGroup(ruleimportdialog_OnImportIntoGroup);
			importdialog.OQImportMode = OpenQueryImport.ImportMode.Rule;
			importdialog.SelectedGroupID = _selectedrulegroup.Id;
			importdialog.InitialiseFromExportFile(filepath);
			importdialog.ShowDialog();
		}

		/// <summary>
		/// Imports rules into the dialog's group id; linked rules are copied with the remembered
		/// module's id, and the rest are created from file fields. An exception stops the remaining
		/// rules and skips the refresh.
		/// </summary>
		private void ruleimportdialog_OnImportIntoGroup(int groupid, List<RuleItem> importedruleitems)
		{
		    try
		    {
		        var transientError = false;
		        var failedLinks = new List<string>();
		        foreach (RuleItem ruleitem in importedruleitems)
		        {
		            MarkModuleAsModified(_selectedrulemodule.Id);
		            if (ruleitem.LinkedIdentifier != null)
		            {
		                int linked_rule_id = GetRuleIDFromLinkedIdentifier(ruleitem.LinkedIdentifier);
		                if (linked_rule_id == 0)
		                {
		                    transientError = true;
		                    if (!failedLinks.Contains(ruleitem.LinkedIdentifier))
		                    {
		                        failedLinks.Add(ruleitem.LinkedIdentifier); 
		                    }
		                }
		                else
		                {
		                    // Calling new implementation to take care of image dependent rules.
		                    var createTemplatedOQRuleResult = RuleFacade.CreateTemplatedOQRule(linked_rule_id, groupid, _selectedrulemodule.Id);
		                    if (createTemplatedOQRuleResult.IsError)
		                    {
		                        var flagDescription = string.Format("The algorithym {0} is an image dependent algorithym which belongs to the Report {1} and cannot be added to custom report {2} as it already is associated with report {3}." +
		                                                            "Only image dependent rules from report {4} can be added to this custom report.",
		                                                            createTemplatedOQRuleResult.IntendedRuleName, createTemplatedOQRuleResult.IntendedRuleModuleName, createTemplatedOQRuleResult.ThisCustomReportName,
		                                                            createTemplatedOQRuleResult.ThisCustomReportImageDependantRuleModuleName, createTemplatedOQRuleResult.ThisCustomReportImageDependantRuleModuleName);

		                        MessageBox.Show(flagDescription);
		                    }

		                }
		            }
		            else
		            {
		                Rule rule = new Rule();
		                rule.RuleGroupID = groupid;

                        rule.Identifier = RuleFacade.SuggestOQRuleIdentifier(ruleitem.Identifier);
		                rule.Name = ruleitem.Name;
		                rule.Manifestation = ruleitem.Manifestation;
		                rule.Remediation = ruleitem.Remediation;
		                rule.Algorithm = ruleitem.Algorithm;
		                int rag;
		                Int32.TryParse(ruleitem.RAG, out rag);
		                rule.OpenQueryRAG = GetRuleRAG(rag);
                        RuleFacade.CreateOQRule(rule, ruleitem.ActionIdentifier, ruleitem.SubActionIdentifier);
		            }
		        }
		        if (transientError)
		        {
		            ReportObsoleteAlgorithms(failedLinks);
		        }
		        SetSaveRequired();
		        RefreshModules();
		    }
		    catch (Exception ex)
		    {
                var messageBox = new ThemedMessageBox("Unable to import into the selected Groip", "Unable to import into the selected Group", ex.Message);
                messageBox.ShowDialog();
		    }
		}

		/// <summary>
		/// Finds the rule's module through the custom report tree, then marks it.
		/// </summary>
		private void MarkModuleAsModifiedByRule(Rule rule)
		{
			var moduleId = GetModuleIdForRule(rule);
			MarkModuleAsModified(moduleId);
		}

		/// <summary>
		/// Keeps each id once, so marking repeatedly is harmless.
		/// </summary>
		private void MarkModuleAsModified(int moduleId)
		{
			if (!modifiedModulesIds.Contains(moduleId))
				modifiedModulesIds.Add(moduleId);
		}

		private void RemoveModuleModifiedMark(int moduleId)
		{
			if (modifiedModulesIds.Contains(moduleId))
				modifiedModulesIds.Remove(moduleId);
		}

		/// <summary>
		/// Returns the module of the first group node, in tree order, whose identifier equals the
		/// rule's GroupIdentifier, or 0 when none is found. If two modules hold groups with the
		/// same identifier, the first one found wins.
		/// </summary>
		private int GetModuleIdForRule(Rule rule)
		{
			var ruleNode = FindNode(n => n.Tag is RuleGroup && (n.Tag as RuleGroup).Identifier == rule.GroupIdentifier, uTreeOpenQuery.Nodes);
			if (ruleNode != null)
				return (ruleNode.Parent.Tag as RuleModule).Id;
			return 0;
		}

        /// <summary>
        /// Pre-order depth-first search: a node is tested before its children, and the first match
        /// is returned.
        /// </summary>
        private static UltraTreeNode FindNode(Predicate<UltraTreeNode> condition, TreeNodesCollection nodes)
		{
			foreach (UltraTreeNode node in nodes)
			{
				if (condition(node))
				{
					return node;
				}
				UltraTreeNode found = FindNode(condition, node.Nodes);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// The flag is cleared before the back-end call, so if ApplyOpenQueryChanges throws, later
		/// saves do nothing until another edit raises the flag.
		/// </summary>
		private void Save()
		{
			if (_saverequired)
			{
				_saverequired = false;
				ModuleFacade.ApplyOpenQueryChanges(true);
			}
		}

		private void OpenQueryModuleManagementForm_Enter(object sender, EventArgs e)
		{
			analysisPrompt = true;
		}

		/// <summary>
		/// Leaving the control saves pending edits and then may offer to run analysis.
		/// </summary>
		private void OpenQueryModuleManagementForm_Leave(object sender, EventArgs e)
		{
			Save();
			AnalysisPrompt();
		}

		/// <summary>
		/// Clears analysisPrompt so leaving the control afterwards does not prompt again, and saves
		/// first so the analysis sees the changes.
		/// </summary>
		private void btnWizardGoToAnalyse_Click(object sender, EventArgs e)
		{
			analysisPrompt = false;
			Save();
			AnalysisGo();
		}

		/// <summary>
		/// Switches to the analysis view only when the selection dialog returns OK; the modified
		/// marks are cleared only then, so cancelling keeps them.
		/// </summary>
		private void AnalysisGo()
		{
			AnalysisRequested = true;
			SelectionDialog windowSelectApplicationsSet = new SelectionDialog();
			if (windowSelectApplicationsSet.ShowDialog() == DialogResult.OK)
			{
				TopParent.SwitchView(typeof(AnalysisForm), false);
				modifiedModulesIds.Clear();
			}
		}

		/// <summary>
		/// Prompts only when some module is marked, analysisPrompt is set and the profile flag
		/// CustomReportAnalysisPrompt is true. Yes starts the analysis, and the flag is then set to
		/// the opposite of the Don't Show Again choice.
		/// </summary>
		private void AnalysisPrompt()
		{
			if (!modifiedModulesIds.Any() || !analysisPrompt)
				return;
			var skipPrompt = UserProfile.Instance.CustomReportAnalysisPrompt;
			if (!skipPrompt)
				return;

				var messageBox = new ThemedMessageBox(Properties.Resources.OpenQueryCaptionAnalysisPrompt, Properties.Resources.OpenQueryMessageAnalysisPrompt, string.Empty, MessageBoxButtons.YesNo) { DontShowAgainVisible = !skipPrompt, HideMessageContent = true, ControlBox = false, FormBorderStyle = FormBorderStyle.Fixed3D };
			if (messageBox.ShowDialog() == DialogResult.Yes)
			{
				AnalysisGo();
			}
			UserProfile.Instance.CustomReportAnalysisPrompt = !messageBox.DontShowAgain;
		}

        /// <summary>
        /// Requires exactly one selected node, and acts on the last clicked node when it is a
        /// module.
        /// </summary>
        private void tsImagesButton_Click(object sender, EventArgs e)
        {
            if (uTreeOpenQuery.SelectedNodes.Count != 1)
                return;

            if (nodeSelected.Tag is RuleModule)
            {
                var module = (RuleModule)nodeSelected.Tag;
                var dialog = new Settings.Default_Image_Configuration.ImageConfigurationDialog(module) {BackColor = BackColor};
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Only an exact type match with T counts; a subclass of T does not.
        /// </summary>
        private static T FindForm<T>(UserControl form) where T : Form
        {
            var parent = form.FindForm();
            if (parent == null)
                return null;
            if (parent.GetType() != typeof(T))
                return FindForm<T>(parent);
            return (T)parent;
        }

        private static T FindForm<T>(Form form) where T : Form
        {
            var parent = form.FindForm();
            if (parent == null)
                return null;
            if (parent.GetType() != typeof(T))
                return FindForm<T>(parent);
            return (T)parent;
        }

        /// <summary>
        /// The images button needs at least one module in the selection. Delete and properties need
        /// every selected node to be a non-stacked module, a group or a rule, so selecting a
        /// template node disables them.
        /// </summary>
        private void uTreeOpenQuery_AfterSelect(object sender, SelectEventArgs e)
        {
            var nodes = uTreeOpenQuery.SelectedNodes.OfType<UltraTreeNode>().ToList();
            tsImagesButton.Enabled = nodes.Select(x => x.Tag).OfType<RuleModule>().Any();
            deleteToolStripMenuItem.Enabled = IsNotStackRelated(nodes);
            btnDeleteModule.Enabled = deleteToolStripMenuItem.Enabled;
            propertiesToolStripMenuItem.Enabled = deleteToolStripMenuItem.Enabled;
        }

        private static bool IsNotStackRelated(UltraTreeNode selectedNode)
        {
            return IsNotStackRelated(new List<UltraTreeNode>{selectedNode});
        }

        /// <summary>
        /// An empty selection makes All return true.
        /// </summary>
        private static bool IsNotStackRelated(IEnumerable<UltraTreeNode> selectedNodes)
        {
            var nodes = selectedNodes as IList<UltraTreeNode> ?? selectedNodes.ToList();
            return nodes.All(x => (x.Tag is RuleModule && !((RuleModule) x.Tag).Stack) || x.Tag is RuleGroup || x.Tag is Rule);
        }

		/// <summary>
		/// Disposes the designer components container before the base disposal.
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
		/// Designer-generated setup: the custom report tree accepts drops and is wired to the drag,
		/// click and selection handlers, while the catalogue tree uses single selection that is
		/// applied on mouse up. The Analyse button is wired to btnWizardGoToAnalyse_Click, and
		/// layout values come from the form's resources.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenQueryModuleManagementForm));
			Infragistics.Win.UltraWinTree.Override _override1 = new Infragistics.Win.UltraWinTree.Override();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.uTreeOpenQuery = new Infragistics.Win.UltraWinTree.UltraTree();
			this.uTreeModules = new Infragistics.Win.UltraWinTree.UltraTree();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.createNewModuleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.createNewGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newAlgorithmToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editSQLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.copyToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.importRulesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.galnorioToolStrip1 = new GALNORIOToolStrip();
			this.btnSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.btnNewModule = new System.Windows.Forms.ToolStripButton();
			this.btnDeleteModule = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnSearch = new System.Windows.Forms.ToolStripButton();
			this.tsImportButton = new System.Windows.Forms.ToolStripButton();
			this.tsExportButton = new System.Windows.Forms.ToolStripButton();
			this.tsButtonTest = new System.Windows.Forms.ToolStripButton();
			this.btnAnalyse = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsImagesButton = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uTreeOpenQuery)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uTreeModules)).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.galnorioToolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			resources.ApplyResources(this.splitContainer1, "splitContainer1");
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.uTreeOpenQuery);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.uTreeModules);
			// 
			// uTreeOpenQuery
			// 
			this.uTreeOpenQuery.AllowDrop = true;
			resources.ApplyResources(this.uTreeOpenQuery, "uTreeOpenQuery");
			this.uTreeOpenQuery.Name = "uTreeOpenQuery";
			this.uTreeOpenQuery.AfterActivate += new Infragistics.Win.UltraWinTree.AfterNodeChangedEventHandler(this.uTreeOpenQuery_AfterActivate);
			this.uTreeOpenQuery.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.uTreeOpenQuery_AfterSelect);
			this.uTreeOpenQuery.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.uTreeOpenQuery_BeforeExpand);
			this.uTreeOpenQuery.DragDrop += new System.Windows.Forms.DragEventHandler(this.uTreeOpenQuery_DragDrop);
			this.uTreeOpenQuery.DragOver += new System.Windows.Forms.DragEventHandler(this.uTreeOpenQuery_DragOver);
			this.uTreeOpenQuery.DragLeave += new System.EventHandler(this.uTreeOpenQuery_DragLeave);
			this.uTreeOpenQuery.DoubleClick += new System.EventHandler(this.uTreeOpenQuery_DoubleClick);
			this.uTreeOpenQuery.MouseClick += new System.Windows.Forms.MouseEventHandler(this.uTreeOpenQuery_MouseClick);
			// 
			// uTreeModules
			// 
			this.uTreeModules.AllowDrop = true;
			resources.ApplyResources(this.uTreeModules, "uTreeModules");
			this.uTreeModules.DrawsFocusRect = Infragistics.Win.DefaultableBoolean.False;
			this.uTreeModules.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.uTreeModules.Name = "uTreeModules";
			this.uTreeModules.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
			_override1.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Single;
			this.uTreeModules.Override = _override1;
			this.uTreeModules.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.uTreeModules_AfterSelect);
			this.uTreeModules.BeforeExpand += new Infragistics.Win.UltraWinTree.BeforeNodeChangedEventHandler(this.uTreeModules_BeforeExpand);
			this.uTreeModules.SelectionDragStart += new System.EventHandler(this.uTreeModules_SelectionDragStart);
			this.uTreeModules.SelectionBehavior = Infragistics.Win.UltraWinTree.SelectionBehavior.SelectOnMouseUp;
			this.uTreeModules.DoubleClick += new System.EventHandler(this.uTreeModules_DoubleClick_1);
			this.uTreeModules.MouseClick += new System.Windows.Forms.MouseEventHandler(this.uTreeModules_MouseClick);
			this.uTreeModules.MouseDown += new System.Windows.Forms.MouseEventHandler(this.uTreeModules_MouseDown);
			this.uTreeModules.MouseMove += new System.Windows.Forms.MouseEventHandler(this.uTreeModules_MouseMove);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.createNewModuleToolStripMenuItem,
			this.createNewGroupToolStripMenuItem,
			this.newAlgorithmToolStripMenuItem,
			this.deleteToolStripMenuItem,
			this.editSQLToolStripMenuItem,
			this.copyToToolStripMenuItem,
			this.propertiesToolStripMenuItem,
			this.importGroupsToolStripMenuItem,
			this.importRulesToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
			// 
			// createNewModuleToolStripMenuItem
			// 
			this.createNewModuleToolStripMenuItem.Name = "createNewModuleToolStripMenuItem";
			resources.ApplyResources(this.createNewModuleToolStripMenuItem, "createNewModuleToolStripMenuItem");
			this.createNewModuleToolStripMenuItem.Click += new System.EventHandler(this.createNewModuleToolStripMenuItem_Click);
			// 
			// createNewGroupToolStripMenuItem
			// 
			this.createNewGroupToolStripMenuItem.Name = "createNewGroupToolStripMenuItem";
			resources.ApplyResources(this.createNewGroupToolStripMenuItem, "createNewGroupToolStripMenuItem");
			this.createNewGroupToolStripMenuItem.Click += new System.EventHandler(this.createNewGroupToolStripMenuItem_Click);
			// 
			// newAlgorithmToolStripMenuItem
			// 
			this.newAlgorithmToolStripMenuItem.Name = "newAlgorithmToolStripMenuItem";
			resources.ApplyResources(this.newAlgorithmToolStripMenuItem, "newAlgorithmToolStripMenuItem");
			this.newAlgorithmToolStripMenuItem.Click += new System.EventHandler(this.newAlgorithmToolStripMenuItem_Click);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// editSQLToolStripMenuItem
			// 
			this.editSQLToolStripMenuItem.Name = "editSQLToolStripMenuItem";
			resources.ApplyResources(this.editSQLToolStripMenuItem, "editSQLToolStripMenuItem");
			this.editSQLToolStripMenuItem.Click += new System.EventHandler(this.editSQLToolStripMenuItem_Click);
			// 
			// copyToToolStripMenuItem
			// 
			this.copyToToolStripMenuItem.Name = "copyToToolStripMenuItem";
			resources.ApplyResources(this.copyToToolStripMenuItem, "copyToToolStripMenuItem");
			this.copyToToolStripMenuItem.Click += new System.EventHandler(this.copyToToolStripMenuItem_Click);
			// 
			// propertiesToolStripMenuItem
			// 
			this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
			resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
			this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
			// 
			// importGroupsToolStripMenuItem
			// 
			this.importGroupsToolStripMenuItem.Name = "importGroupsToolStripMenuItem";
			resources.ApplyResources(this.importGroupsToolStripMenuItem, "importGroupsToolStripMenuItem");
			this.importGroupsToolStripMenuItem.Click += new System.EventHandler(this.importGroupsToolStripMenuItem_Click);
			// 
			// importRulesToolStripMenuItem
			// 
			this.importRulesToolStripMenuItem.Name = "importRulesToolStripMenuItem";
			resources.ApplyResources(this.importRulesToolStripMenuItem, "importRulesToolStripMenuItem");
			this.importRulesToolStripMenuItem.Click += new System.EventHandler(this.importRulesToolStripMenuItem_Click);
			// 
			// galnorioToolStrip1
			// 
			this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnSave,
			this.toolStripSeparator2,
			this.btnNewModule,
			this.btnDeleteModule,
			this.toolStripSeparator1,
			this.btnSearch,
			this.tsImportButton,
			this.tsExportButton,
			this.tsButtonTest,
			this.btnAnalyse,
			this.toolStripSeparator3,
			this.tsImagesButton});
			resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
			this.galnorioToolStrip1.Name = "galnorioToolStrip1";
			// 
			// btnSave
			// 
			this.btnSave.Image = Images.Save;
			this.btnSave.Name = "btnSave";
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// btnNewModule
			// 
			this.btnNewModule.Image = Images.@add;
			this.btnNewModule.Name = "btnNewModule";
			resources.ApplyResources(this.btnNewModule, "btnNewModule");
			this.btnNewModule.Click += new System.EventHandler(this.btnNewModule_Click);
			// 
			// btnDeleteModule
			// 
			this.btnDeleteModule.Image = Images.delete;
			this.btnDeleteModule.Name = "btnDeleteModule";
			resources.ApplyResources(this.btnDeleteModule, "btnDeleteModule");
			this.btnDeleteModule.Click += new System.EventHandler(this.btnDeleteModule_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// btnSearch
			// 
			this.btnSearch.Image = Images.search;
			this.btnSearch.Name = "btnSearch";
			resources.ApplyResources(this.btnSearch, "btnSearch");
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// tsImportButton
			// 
			this.tsImportButton.Image = Images.import;
			this.tsImportButton.Name = "tsImportButton";
			resources.ApplyResources(this.tsImportButton, "tsImportButton");
			this.tsImportButton.Click += new System.EventHandler(this.tsImportButton_Click);
			// 
			// tsExportButton
			// 
			this.tsExportButton.Image = Images.export;
			this.tsExportButton.Name = "tsExportButton";
			resources.ApplyResources(this.tsExportButton, "tsExportButton");
			this.tsExportButton.Click += new System.EventHandler(this.tsExportButton_Click);
			// 
			// tsButtonTest
			// 
			this.tsButtonTest.Image = Images.export;
			this.tsButtonTest.Name = "tsButtonTest";
			resources.ApplyResources(this.tsButtonTest, "tsButtonTest");
			this.tsButtonTest.Click += new System.EventHandler(this.tsButtonTest_Click);
			// 
			// btnAnalyse
			// 
			this.btnAnalyse.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			resources.ApplyResources(this.btnAnalyse, "btnAnalyse");
			this.btnAnalyse.Image = Images.next;
			this.btnAnalyse.Name = "btnAnalyse";
			this.btnAnalyse.Click += new System.EventHandler(this.btnWizardGoToAnalyse_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// tsImagesButton
			// 
			this.tsImagesButton.Image = Images.cog;
			this.tsImagesButton.Name = "tsImagesButton";
			resources.ApplyResources(this.tsImagesButton, "tsImagesButton");
			this.tsImagesButton.Click += new System.EventHandler(this.tsImagesButton_Click);
			// 
			// OpenQueryModuleManagementForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.galnorioToolStrip1);
			this.Name = "OpenQueryModuleManagementForm";
			this.Load += new System.EventHandler(this.OpenQueryModuleManagementForm_Load);
			this.Enter += new System.EventHandler(this.OpenQueryModuleManagementForm_Enter);
			this.Leave += new System.EventHandler(this.OpenQueryModuleManagementForm_Leave);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uTreeOpenQuery)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uTreeModules)).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.galnorioToolStrip1.ResumeLayout(false);
			this.galnorioToolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    }
}
