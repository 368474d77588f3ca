/*
 * Hosts an editor for Forward Path scenario scripts and the task scripts tied to their outcomes,
 * backed entirely by ReportFacade calls that load, create, update, delete, verify and activate
 * ForwardPathItem records. Two trees list the scenarios and the task scripts; selecting a node
 * routes through TreeNodeSelected, which may first prompt to save the previous item and then loads
 * the chosen item into the Scintilla editor via SetCurrentScript. Edits are tracked by comparing
 * the editor and header labels against the loaded item, and saving writes the editor text back,
 * stores it and compiles or verifies it. A test run saves and activates the current scenario, then
 * fills the output grid from a background worker. An optional detached code editor can stand in
 * for the inline editor, and several methods read from whichever one is active.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BriveTor.ASM.Common.Controls;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.WebServices;
using Infragistics.Shared;
using Infragistics.Win;
using FontStyle = System.Drawing.FontStyle;
using Infragistics.Win.UltraWinGrid;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using ScintillaNet;
using BriveTor.ASM.Administration.Controls;
using BriveTor.ASM.Profiles;
using System.IO;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Common;
using BriveTor.ASM.Properties;
using BriveTor.LanroNia.Scripting;
using System.Diagnostics;
using System.Text;
using BriveTor.ASM.Facades;

namespace BriveTor.ASM.Administration
{
	/// <summary>
	/// Form whose state centres on _currentselecteditem, the item whose source is shown in the
	/// inline or detached editor; most handlers read or replace it, and the tree rebuild in
	/// RefreshScripts runs after nearly every change so the two trees match the store again.
	/// </summary>
	public class ForwardPathLogicEditor : BaseForm
	{
		#region Private Variables

	    /// <summary>
	    /// The item being edited; it is the object taken from a tree node Tag or fetched by name
	    /// from the store, and save methods copy editor text into it before passing it to
	    /// ReportFacade.
	    /// </summary>
	    private ForwardPathItem _currentselecteditem;
        /// <summary>
        /// The item last placed in the side-by-side sample viewer by SetCurrentSample; the
        /// sample-type branches of the set-as-active and set-as-user-defined menu actions use it
        /// instead of the edited item.
        /// </summary>
        private ForwardPathItem _currentsampleselected;
        /// <summary>
        /// Remembered per tab so that switching back to the scenario or task tab in
        /// tabProperties_SelectedIndexChanged reopens the last item picked there.
        /// </summary>
        private ForwardPathItem _lastscenarioselected;
        private ForwardPathItem _lastactionselected;

        private bool _errorGridinitialised;
        private bool _sampleGridinitialised;

        /// <summary>
        /// Dirty flag set by RefreshFileTitle and read by CheckSaveRequired; when no item is loaded
        /// it keeps whatever value it last had.
        /// </summary>
        private bool _saverequired;
        private readonly Image _errorimage = global::BriveTor.ASM.Properties.Images.fail;
        private readonly Image _successimage = global::BriveTor.ASM.Properties.Images.event_information;

        private ScriptType _lasttypeselected;

        private readonly Font _boldFont = new Font("Microsoft Sans Serif", (float)8.25, FontStyle.Bold);
        /// <summary>
        /// Set while a save prompt is being handled and cleared 800 ms after it is answered, so
        /// selections raised by the tree rebuild that a save triggers do not prompt again straight
        /// away.
        /// </summary>
        private bool _quicksavedismissed;
        private Timer _dismisstimer;
        /// <summary>
        /// True while the detached ForwardPathCodeEditor owns the text; save, title and load
        /// methods then read and write that window instead of sciUserEditor.
        /// </summary>
        private bool _separatecodeeditoractive = false;
        private ForwardPathCodeEditor _separatecodeEditor = new ForwardPathCodeEditor();

	    /// <summary>
	    /// Auto-complete words keyed by their upper-case form so duplicates differing only in case
	    /// are stored once, keeping the first spelling as the value.
	    /// </summary>
	    private Dictionary<string, string> _autowordlist = new Dictionary<string, string>();
        /// <summary>
        /// Replaced with a fresh timer on each SetCurrentScript call while the detached editor is
        /// open; its tick raises that window once after 200 ms.
        /// </summary>
        private Timer _bringtofronttimer = new Timer();

        #endregion

        #region Designer Variables

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabEditor;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TabControl tabView;
        private System.Windows.Forms.TabPage tabSampleViewer;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblSampleInfo;
        private System.Windows.Forms.Label lblSampleDescription;
        private System.Windows.Forms.Label lblSampleName;
        private ScintillaNet.Scintilla sciSampleEditor;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TabPage tabErrorView;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridErrorView;
        private System.Windows.Forms.Label lblUserFileTitle;
        private System.Windows.Forms.TabControl tabProperties;
        private System.Windows.Forms.TabPage tabScenarios;
        private System.Windows.Forms.Label lblSavedDescription;
        private System.Windows.Forms.Label lblSavedName;
        private System.Windows.Forms.TreeView tvSavedScripts;
        private System.Windows.Forms.TabPage tabPropertyExplorer;
        private System.Windows.Forms.TreeView tvPropertyExplorer;
        private System.Windows.Forms.TabPage tabOutput;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridSampleoutput;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource errorDataSource;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource sampleDatasource;
        private System.Windows.Forms.ContextMenuStrip tvContextMenu;
        private System.Windows.Forms.ToolStripMenuItem setAsActiveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAsSampleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAsUserDefinedToolStripMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblUserScriptInfo;
        private System.Windows.Forms.Label lblScriptDescription;
        private System.Windows.Forms.Label lblScriptName;
        private ScintillaNet.Scintilla sciUserEditor;
        private System.ComponentModel.BackgroundWorker logicTestWorker;
        private System.Windows.Forms.ImageList tvImagelist;
        private System.Windows.Forms.TabPage tabActionScripts;
        private System.Windows.Forms.Label lblActionscriptdescription;
        private System.Windows.Forms.Label lblActionscriptname;
        private System.Windows.Forms.TreeView tvActionScripts;
        private System.Windows.Forms.Label lblPropertyDescription;
        private System.Windows.Forms.Label lblPropertyName;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lblSeparateCodeEditor;
        private System.Windows.Forms.ToolStripMenuItem newTaskScriptToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewSideBySideToolStripMenuItem;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip1;
        private System.Windows.Forms.ToolStripButton btnAddscenario;
        private System.Windows.Forms.ToolStripButton btnNewaction;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tbtnTestForwardPath;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnExport;
        private System.Windows.Forms.ToolStripButton btnImport;
        private BriveTor.ASM.Common.Controls.GALNORIOToolStrip galnorioToolStrip2;
        private System.Windows.Forms.ToolStripButton btnSaveChanges;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btnProperties;
        private System.Windows.Forms.ToolStripButton btnActionHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton btnToggleLowerPanel;
        private System.Windows.Forms.ToolStripButton btnCodeEditor;
        private System.Windows.Forms.ToolStripMenuItem duplicateToolStripMenuItem;

        #endregion

        #region Constructors

		/// <summary>
		/// Builds the trees before anything is selected: RefreshScripts returns the active item (or
		/// null), which is then opened and remembered as the last scenario.
		/// </summary>
		public ForwardPathLogicEditor() : base(HelpMapping.ForwardPathLogicEditor)
		{
			InitializeComponent();
            
            // Must run before SetCurrentScript below, because it supplies the item to open and
            // fills the tree nodes whose Tags later selections read.
            var firstscriptname = RefreshScripts();
		    // Also feeds every property name into the auto-complete word list, alongside the two
		    // words added by hand below.
		    PopulatePropertyTree();
            InitialiseErrorView();
            InitialiseSampleView();

            SetSampleSourceWindowVisible(false);
            SetUserSourceWindowVisible(false);

            // Gives margin 0 a width of 30 pixels and clears the marker mask of margin 1 on the
            // inline editor.
            sciUserEditor.NativeInterface.SetMarginWidthN(0, 30);
            sciUserEditor.NativeInterface.SetMarginMaskN(1, 0);

            AddAutoCompleteWord("currentApplication");
            AddAutoCompleteWord("myForwardpathresult");

            // With no active item stored, the editor stays hidden behind the guidance label set
            // below.
            if (firstscriptname != null)
            {
                SetCurrentScript(firstscriptname);
                _lastscenarioselected = firstscriptname;
            }

            setAsSampleToolStripMenuItem.Visible = false;
            setAsUserDefinedToolStripMenuItem.Visible = false;

            SetLowerPanelVisible(false);

            lblUserScriptInfo.Text = "To edit Forward Path scripts, use the script browser on the right hand side.\r\n\r\nTo edit a template script, right click on the template script and click 'Set as Script'.";
            lblSampleInfo.Text = "To view Forward Path scripts in this pane, right click on a script and click 'View side by side'.\r\n\r\nThis template script viewer allows you to keep Forward Path scripts in view for easy reference.";
		}

        /// <summary>
        /// Relays a save from the detached editor: its text is first copied into the inline editor,
        /// then the normal save handler runs, which reads the detached editor again while it is
        /// still marked active, so both sources hold the same text.
        /// </summary>
        void _separatecodeEditor_OnSaveButtonClicked()
        {
            sciUserEditor.Text = _separatecodeEditor.SourceCode;
            btnSaveChanges_Click_1(null, null);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Guarded by a flag so the two columns are added once, although DisplayCompileErrors calls
        /// this before every display.
        /// </summary>
        private void InitialiseErrorView()
        {
            if (!_errorGridinitialised)
            {
                errorDataSource.Band.Columns.Add("Type", typeof(Image));
                errorDataSource.Band.Columns.Add("Error Description");
                _errorGridinitialised = true;
            }
        }

        /// <summary>
        /// Adds one string column per public property of ForwardPathSampleApplication, found by
        /// reflection; logicTestWorker_DoWork fills cells by name, so every name it writes, such as
        /// "Cost" or "Customfield20", must be a property of that type.
        /// </summary>
        private void InitialiseSampleView()
        {
            if (!_sampleGridinitialised)
            {
                var fwapp = new ForwardPathSampleApplication();
                var myType = fwapp.GetType();

                var members = myType.GetMembers();

                foreach (var memberinfo in members)
                {
                    if (memberinfo.MemberType == System.Reflection.MemberTypes.Property)
                    {
                        sampleDatasource.Band.Columns.Add(memberinfo.Name);
                    }
                }

                _sampleGridinitialised = true;
            }
        }


        /// <summary>
        /// Replaces the grid contents with either one success row or one row per compile issue,
        /// each with its status image, and brings the error tab forward.
        /// </summary>
        private void DisplayCompileErrors(ForwardPathCompileResult fwresult)
        {
            InitialiseErrorView();
            errorDataSource.Rows.Clear();

            if (fwresult.CompileSuccess)
            {
                var cde = errorDataSource.Rows.Add();
                cde["Type"] = _successimage;
                cde["Error Description"] = "There are no issues to display.";
            }
            else
            {
                foreach (var errorissue in fwresult.CompileIssues)
                {
                    var cde = errorDataSource.Rows.Add();
                    cde["Type"] = _errorimage;
                    cde["Error Description"] = errorissue;
                }                
            }

            tabView.SelectedTab = tabView.TabPages["tabErrorView"];
        }

        /// <summary>
        /// Searches only the direct children of the scenario root and compares names
        /// case-insensitively; nested task script nodes and nodes without a Tag are skipped, and
        /// null is returned when nothing matches.
        /// </summary>
        private TreeNode GetUserDefinedScriptNode(string scriptname)
        {
            var fwNode = tvSavedScripts.Nodes["Forward Path Scripts"];

            if (fwNode != null)
            {
                foreach (var fwscript in fwNode.Nodes)
                {
                    if (((TreeNode)fwscript).Tag != null)
                    {
                        var fwItem = (ForwardPathItem) ((TreeNode) fwscript).Tag;

                        if (fwItem.Name.ToUpper() == scriptname.ToUpper())
                        {
                            return (TreeNode) fwscript;
                        }
                    }
                    
                }
            }
            return null;
        }

        /// <summary>
        /// Callback from NewActionScriptDialog; in edit mode it renames and describes the current
        /// task script, otherwise it creates a new one under the supplied outcome name.
        /// </summary>
        private void newactionscript_OnScriptNameProvided(string ScriptName, string Description, Boolean Editmode)
        {
            if (Editmode)
            {
                if (_currentselecteditem != null)
                {
                    // Names are compared upper-cased, so changing only the case of a name skips
                    // the uniqueness check and just stores the new spelling.
                    if (_currentselecteditem.Name.ToUpper() != ScriptName.ToUpper())
                        //only check if name exists if the user has changed the name
                    {
                        // DoesScriptNameExist checks every stored item, scenarios included, so a
                        // task script cannot take a scenario's name either.
                        if (!DoesScriptNameExist(ScriptName))
                        {
                            _currentselecteditem.Name = ScriptName;
                            _currentselecteditem.Description = Description;
                            UpdateCurrentForwardPathItem();
                        }
                        else
                        {
                            MessageBox.Show(
                                "The outcome '" + ScriptName +                                
                                "' already has an associated task script. Please choose a different Outcome to associate with this task script.",
                                "Outcome in use", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // The reopened dialog is modal, so it finishes before this method
                            // resumes; execution then falls through to the lines below, which
                            // store the new description under the old name.
                            ShowActionPropertiesDialog(true);
                        }

                    }
                    else
                    {
                        _currentselecteditem.Name = ScriptName;
                    }

                    // Runs after every edit-mode branch, so a successful rename is saved twice,
                    // once inside the branch and once here.
                    _currentselecteditem.Description = Description;
                    UpdateCurrentForwardPathItem();
                }
            }
            else
            {
                if (!DoesScriptNameExist(ScriptName))
                {
                    // AddNewActionItem returns the local object it sent to the store; the item is
                    // fetched back by name so the editor holds the instance the store returned.
                    var newitem = AddNewActionItem(ScriptName, Description);
                    if (newitem != null)
                    {
                        var scriptitem = GetForwardPathItem(newitem.Name);
                        SetCurrentScript(scriptitem);
                    }                    
                    // Unlike new scenarios, a new task script is not made active; its tree
                    // placement depends on whether its name is an outcome of the active scenario.
                    RefreshScripts();
                }
                else
                {
                    MessageBox.Show(
                        "The outcome '" + ScriptName + "' already has an associated task script. Please choose a different Outcome to associate with this task script.",
                        "Outcome in use", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ShowActionPropertiesDialog(false);
                }
            }
        }

        /// <summary>
        /// Callback from NewScriptDialog, mirroring the task script callback for scenarios; a newly
        /// created scenario is also made the active one before it is opened.
        /// </summary>
        private void newscript_OnScriptNameProvided(string ScriptName, string Description, Boolean Editmode)
        {
            
            if (Editmode)
            {
                if (_currentselecteditem != null)
                {
                    if (_currentselecteditem.Name.ToUpper() != ScriptName.ToUpper())
                        //only check if name exists if the user has changed the name
                    {
                        if (!DoesScriptNameExist(ScriptName))
                        {
                            _currentselecteditem.Name = ScriptName;
                            _currentselecteditem.Description = Description;
                            UpdateCurrentForwardPathItem();
                        }
                        else
                        {
                            MessageBox.Show(
                                "The scenario '" + ScriptName +
                                "' is already in use. Please choose a different name for this scenario.",
                                "Scenario in use", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            ShowScriptPropertiesDialog(true);
                        }

                    }
                    else
                    {
                        _currentselecteditem.Name = ScriptName;
                    }

                    _currentselecteditem.Description = Description;
                    UpdateCurrentForwardPathItem();
                }
            }
            else
            {
                if (!DoesScriptNameExist(ScriptName))
                {
                    // Creates the scenario with a starter template, then fetches the stored copy
                    // by name so activation and editing act on that instance.
                    var newitem = AddNewForwardPathItem(ScriptName, Description);
                    if (newitem != null)
                    {
                        var scriptitem = GetForwardPathItem(newitem.Name);

                        if (scriptitem != null)
                        {
                            ReportFacade.SetActiveForwardPathScript(scriptitem);
                        }

                        SetCurrentScript(scriptitem);
                    }

                    

                    RefreshScripts();
                    // Switches to the scenarios tab, which raises
                    // tabProperties_SelectedIndexChanged when the tab actually changes and may
                    // reopen the last scenario chosen there.
                    tabProperties.SelectedTab = tabScenarios;
                }
                else
                {
                    MessageBox.Show(
                        "The scenario '" + ScriptName +
                        "' is already in use. Please choose a different name for this scenario.",
                        "Scenario in use", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ShowScriptPropertiesDialog();
                }
            }

            // Runs for every path through this callback so the title reflects any rename or new
            // description.
            RefreshFileTitle();
        }


        /// <summary>
        /// Looks the item up by case-insensitive name in a fresh list from the store, returning the
        /// first match or null when the list is null or has no match.
        /// </summary>
        private ForwardPathItem GetForwardPathItem(string scriptname)
        {
            var items = ReportFacade.RetrieveForwardPathLogicDefinitons();
            if (items != null)
            {
                foreach (var fwitem in items)
                {
                    if (fwitem.Name.ToUpper() == scriptname.ToUpper())
                    {
                        return fwitem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Swaps the read-only sample editor with its help label; hiding it also blanks the sample
        /// name and description labels.
        /// </summary>
        private void SetSampleSourceWindowVisible(bool bVisible)
        {
            lblSampleInfo.Visible = !bVisible;
            sciSampleEditor.Visible = bVisible;

            if (!bVisible)
            {
                lblSampleName.Text = "";
                lblSampleDescription.Text = "";
            }
        }

        /// <summary>
        /// Swaps the inline editor with its help label; the detached editor is not affected.
        /// </summary>
        private void SetUserSourceWindowVisible(bool bVisible)
        {
            lblUserScriptInfo.Visible = !bVisible;
            sciUserEditor.Visible = bVisible;
        }

        /// <summary>
        /// Works out the dirty state: the item counts as changed when the active editor text, name
        /// label or description label differs from the loaded item, which holds the text last
        /// loaded or saved. For a scenario named "Default" with edited text, the title reads
        /// "Forward Path Logic Editor (Default * )".
        /// </summary>
        private void RefreshFileTitle()
        {
            var baseText = "Forward Path Logic Editor";

            if (_currentselecteditem != null)
            {
                if (!_separatecodeeditoractive)
                {
                    if ((sciUserEditor.Text != _currentselecteditem.Sourcecode) ||
                        lblScriptName.Text != _currentselecteditem.Name ||
                        lblScriptDescription.Text != _currentselecteditem.Description)
                    {
                        lblUserFileTitle.Text = baseText + " (" + _currentselecteditem.Name + " * )";
                        _saverequired = true;
                    }
                    else
                    {
                        lblUserFileTitle.Text = baseText + " (" + _currentselecteditem.Name + ")";
                        _saverequired = false;
                    }
                    // Returning here keeps the detached-editor comparison below from running while
                    // the inline editor is in use.
                    return;
                }

                // separate editor active
                if ((_separatecodeEditor.SourceCode != _currentselecteditem.Sourcecode) ||
                    lblScriptName.Text != _currentselecteditem.Name ||
                    lblScriptDescription.Text != _currentselecteditem.Description)
                {
                    lblUserFileTitle.Text = baseText + " (" + _currentselecteditem.Name + " * )";
                    _saverequired = true;
                }
                else
                {
                    lblUserFileTitle.Text = baseText + " (" + _currentselecteditem.Name + ")";
                    _saverequired = false;
                }
            }
                     
        }

        /// <summary>
        /// Case-insensitive test over all stored items; a null list counts as no match.
        /// </summary>
        private bool DoesScriptNameExist(string scriptname)
        {
            var items = new List<ForwardPathItem>();
            items = ReportFacade.RetrieveForwardPathLogicDefinitons();

            if (items != null)
            {
                foreach (var fwitem in items)
                {
                    if (fwitem.Name.ToUpper() == scriptname.ToUpper())
                    {
                        return true;
                    }
                }
            }
            else
            {
                return false;
            }

            return false;
            
        }

        /// <summary>
        /// Collects the task scripts whose names equal, after trimming and upper-casing, any
        /// outcome string found in the scenario's source by the broad match, so one scenario can
        /// list several task scripts.
        /// </summary>
        private List<ForwardPathItem> GetAssociatedTaskScripts(List<ForwardPathItem> allfwitems, ForwardPathItem item)
        {
            var singlelist = new List<string>();
            var outcomes = GetSingleOutcomeList(item, singlelist, false);
            var scriptscollection = new List<ForwardPathItem>();

            foreach (var outcome in outcomes)
            {
                foreach (var fwitem in allfwitems)
                {
                    if (fwitem.Type == ForwardPathType.SampleAction || fwitem.Type == ForwardPathType.UserDefinedAction)
                    {
                        if (outcome.ToUpper().Trim() == fwitem.Name.ToUpper().Trim())
                        {
                            scriptscollection.Add(fwitem);
                        }
                    }
                }
            }

            return scriptscollection;
        }

        /// <summary>
        /// Adds each associated task script under the scenario node, keyed "scenario,task" so the
        /// same task script can appear under several scenarios with distinct keys.
        /// </summary>
        private void AddAssociateTaskScriptsToNode(ForwardPathItem scenarioitem, List<ForwardPathItem> allfwitems, TreeNode currentnode)
        {
            var associatedscripts = GetAssociatedTaskScripts(allfwitems, scenarioitem);

            foreach (var fwaitem in associatedscripts)
            {
                var node = currentnode.Nodes.Add(scenarioitem.Name + "," + fwaitem.Name, fwaitem.Name, 0, 0);
                node.Tag = fwaitem;
            }
        }

        /// <summary>
        /// Rebuilds both trees from the store and returns the item whose Active flag is set, or
        /// null; when several are flagged, the last one in the list is returned. The trees are
        /// hidden during the rebuild so they are not repainted node by node.
        /// </summary>
        private ForwardPathItem RefreshScripts()
        {
            tvSavedScripts.Visible = false;
            tvActionScripts.Visible = false;

            ForwardPathItem activeitem = null;

            tvSavedScripts.Nodes.Clear();
            tvActionScripts.Nodes.Clear();


            var scriptitems = new List<ForwardPathItem>();
            scriptitems = ReportFacade.RetrieveForwardPathLogicDefinitons();

            // Root keys matter: GetUserDefinedScriptNode finds the scenario root by the key
            // "Forward Path Scripts". The numeric arguments are indexes into tvImagelist, named in
            // InitializeComponent.
            var userRoot = tvSavedScripts.Nodes.Add("Forward Path Scripts", "Scripts", 1, 1);
            var actionRoot = tvActionScripts.Nodes.Add("Task Scripts", "Scripts", 1, 1);
            var activeRoot = actionRoot.Nodes.Add("Active", "Active", 9,9);
            var inactiveRoot = actionRoot.Nodes.Add("Inactive", "Inactive", 10,10);

            var activeFound = false;

            // Each item may add one node to the scenario tree (scenario types) or one to the task
            // tree (task types); task scripts also appear beneath each scenario whose outcomes
            // name them.
            foreach (var scriptitem in scriptitems)
            {
                string scriptDescription;

                if (scriptitem.Active)
                {
                    scriptDescription = scriptitem.Name + " (Active)";
                    activeitem = scriptitem;
                    activeFound = true;
                }
                else
                {
                    scriptDescription = scriptitem.Name;
                }

                if (scriptitem.Type == ForwardPathType.UserDefined || scriptitem.Type == ForwardPathType.Sample)
                {
                    // The node key is the display text, so an active scenario is keyed "Name
                    // (Active)" rather than its bare name.
                    var newnode = userRoot.Nodes.Add(scriptDescription, scriptDescription, 8,8);
                    newnode.Tag = scriptitem;
                    if (scriptitem.Active)
                    {
                        newnode.NodeFont = _boldFont;
                    }

                    AddAssociateTaskScriptsToNode(scriptitem, scriptitems, newnode);

                }

                // Put the sample and user defined scripts for action scripts together
                if (scriptitem.Type == ForwardPathType.UserDefinedAction || scriptitem.Type == ForwardPathType.SampleAction)
                {
                    TreeNode newnode;

                    // A task script goes under Active only when its name is an outcome of the
                    // active scenario; otherwise it is listed under Inactive.
                    if (IsActionScriptActive(scriptitems, scriptitem))
                    {
                        newnode = activeRoot.Nodes.Add(scriptitem.Name, scriptitem.Name, 0, 0);                        
                    }
                    else
                    {
                        newnode = inactiveRoot.Nodes.Add(scriptitem.Name, scriptitem.Name, 0, 0);                                            
                    }

                    newnode.Tag = scriptitem;
                }
            }

            // When no item is flagged active, the first stored item is made active in the store;
            // the trees built in this pass and the returned value still reflect the state before
            // that call.
            if (!activeFound)
            {
                if (scriptitems.Count > 0)
                {
                    ReportFacade.SetActiveForwardPathScript(scriptitems[0]);
                }
            }

            tvSavedScripts.ExpandAll();
            tvActionScripts.ExpandAll();

            tvSavedScripts.Visible = true;
            tvActionScripts.Visible = true;

            return activeitem;
        }

        /// <summary>
        /// Builds a task script whose source comes from the embedded text resource, stores it
        /// inactive with no user name, and returns the local object rather than the stored copy.
        /// </summary>
        private ForwardPathItem AddNewActionItem(string Outcomename, string Description)
        {
            var defaultActionScript = Resource.GetStringResource("BriveTor.ASM.Administration.DefaultForwardPathActionScript.txt");
           
            var newActionItem = new ForwardPathItem();
            newActionItem.Name = Outcomename;
            newActionItem.Description = Description;
            newActionItem.Sourcecode = defaultActionScript;
            newActionItem.Username = null;
            newActionItem.Active = false;
            newActionItem.Type = ForwardPathType.UserDefinedAction;

            ReportFacade.CreateNewForwardPathDefinition(newActionItem);

            return newActionItem;
        }

        /// <summary>
        /// Adds the new forward path item.
        /// </summary>
        /// <param name="ScriptName">Name of the script.</param>
        /// <param name="Description">The description.</param>
        /// <returns></returns>
        private ForwardPathItem AddNewForwardPathItem(string ScriptName, string Description)
        {                        
            StringBuilder sb = new StringBuilder();
            sb.Append("Public Function ForwardPath(ByVal currentApplication As Application) As Output" + Environment.NewLine);
            sb.Append("' TODO: Your new Forward Path Logic definition must be defined here." + Environment.NewLine);
            sb.Append("' For Help, please refer to the sample Forward Path scripts which have been provided." + Environment.NewLine);
            sb.Append("\tDim myForwardpathresult As New Output()" + Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("\tmyForwardpathresult.Outcome = \"Sample Outcome\"" + Environment.NewLine);
            sb.Append("\tmyForwardpathresult.Cost = 100" + Environment.NewLine);
            sb.Append("\tmyForwardpathresult.RAG = RAG.Green" + Environment.NewLine);
            sb.Append(Environment.NewLine);
            sb.Append("\tForwardPath = myForwardpathresult" + Environment.NewLine);
            sb.Append("End Function" + Environment.NewLine);

            string newScript = sb.ToString();

            var newItem = new ForwardPathItem();
            newItem.Name = ScriptName;
            newItem.Description = Description;
            newItem.Sourcecode = newScript;
            newItem.Username = null;
            newItem.Active = false;
            newItem.Type = ForwardPathType.UserDefined;

            ReportFacade.CreateNewForwardPathDefinition(newItem);

            return newItem;
        }

        /// <summary>
        /// Keeps the text before the first "(", trimmed, so "Version (string)" becomes "Version";
        /// text without "(" is returned unchanged, and text made only of "(" characters also comes
        /// back unchanged.
        /// </summary>
        private string CleanAutoWord(string inputtext)
        {
            if (inputtext.Contains("("))
            {
                var descriptions = inputtext.Split(new char[]{'('}, StringSplitOptions.RemoveEmptyEntries);
                
                if (descriptions.Length > 0)
                {
                    return descriptions[0].Trim();
                }
                else
                {
                    return inputtext;
                }
            }

            return inputtext;
        }

        /// <summary>
        /// Trims and cleans the word, then adds it only if no entry with the same upper-case key
        /// exists.
        /// </summary>
        private void AddAutoCompleteWord(string wordtext)
        {
            var cleanedReplacementWordText = CleanAutoWord(wordtext.Trim()).Trim();

            if (!_autowordlist.ContainsKey(cleanedReplacementWordText.ToUpper()))
            {
                _autowordlist.Add(cleanedReplacementWordText.ToUpper(), cleanedReplacementWordText);
            }
        }

        /// <summary>
        /// Returns every stored word containing the filter, case-insensitively, joined with a
        /// trailing space after each; with the two built-in words and filter "app" the result is
        /// "currentApplication ".
        /// </summary>
        private string GetAutoWordList(string wordfilter)
        {
            string replacementlist = "";
            foreach (var replacementword in _autowordlist.Values)
            {
                if (replacementword.ToUpper().Contains(wordfilter.ToUpper()))
                {
                    replacementlist = replacementlist + replacementword + " ";
                }
            }

            return replacementlist;
        }

        /// <summary>
        /// Fills the property explorer from the facade with one root node per collection (image 5)
        /// and registers each name for auto-complete; any failure is shown in a themed message box
        /// instead of escaping from the constructor.
        /// </summary>
        private void PopulatePropertyTree()
        {
            try
            {
                var nodecollections = ReportFacade.GetForwardPathPropertyItems();

                if (nodecollections != null)
                {
                    foreach (var rootitem in nodecollections)
                    {
                        var rNode = new TreeNode(rootitem.Name, 5, 5);
                        PopulateNodes(rootitem, rNode);
                        tvPropertyExplorer.Nodes.Add(rNode);
                        AddAutoCompleteWord(rootitem.Name);
                    }
                }
            }
            catch (Exception e)
            {
                var errorMessage = new ThemedMessageBox("Error", "Population of the Forward Path Property explorer failed due to error:", e.Message);
                errorMessage.ShowDialog(this);
            }
        }

        /// <summary>
        /// Recursively adds each item as a child node (image 4) and descends into items that have
        /// children. The child node is looked up by its key, and the collection indexer returns the
        /// first node with that key, so siblings sharing a name all nest under the first of them.
        /// </summary>
        private void PopulateNodes(ForwardPathNodeCollection nodecollection, TreeNode tnode)
        {
            foreach (var item in nodecollection.Items)
            {
                if (tnode != null) 
                {
                    tnode.Nodes.Add(item.Name, item.Name, 4, 4);
                    AddAutoCompleteWord(item.Name);
                    if (item.Items.Length > 0)
                    {
                        PopulateNodes(item, tnode.Nodes[item.Name]);
                        AddAutoCompleteWord(item.Name);
                    }                    
                }
            }
        }

        private void tvActionScripts_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNodeSelected(tvActionScripts.SelectedNode);
        }

        /// <summary>
        /// Handles a selection in either tree: it first offers to save the item being left, then
        /// makes the node's item current, records its kind for the menus and test button, and
        /// updates the name and description labels of the relevant tab.
        /// </summary>
        private void TreeNodeSelected(TreeNode selNode)
        {
            if (selNode != null && selNode.Tag != null)
            {
                if (selNode.Tag.GetType() == typeof (ForwardPathItem))
                {
                    // Must run before _currentselecteditem changes, because a quick save stores
                    // whichever item is current at that moment; the save rebuilds the trees, but
                    // selNode still holds its Tag, so the cast below works.
                    CheckQuickSaveRequired();

                    var item = (ForwardPathItem)selNode.Tag;

                    // Only these four kinds are opened in the editor; nodes with any other Tag
                    // type are ignored, as are nodes without a Tag, such as roots and the Active
                    // or Inactive group nodes.
                    if (item.Type == ForwardPathType.UserDefined ||
                        item.Type == ForwardPathType.UserDefinedAction || 
                        item.Type == ForwardPathType.Sample ||
                        item.Type == ForwardPathType.SampleAction)
                    {
                        _currentselecteditem = item;

                        // Sample scenarios and sample task scripts do not update the per-tab
                        // memory, so switching tabs returns to the last user-defined item of that
                        // kind.
                        if (item.Type == ForwardPathType.UserDefined)
                        {
                            _lastscenarioselected = item;
                        }

                        if (item.Type == ForwardPathType.UserDefinedAction)
                        {
                            _lastactionselected = item;
                        }
                        

                        if (item.Type == ForwardPathType.UserDefined)
                        {
                            _lasttypeselected = ScriptType.UserDefined;
                        }

                        if (item.Type == ForwardPathType.UserDefinedAction)
                        {
                            _lasttypeselected = ScriptType.ActionUserDefined;
                        }

                        if (item.Type == ForwardPathType.Sample)
                        {
                            _lasttypeselected = ScriptType.SampleScript;
                        }

                        if (item.Type == ForwardPathType.SampleAction)
                        {
                            _lasttypeselected = ScriptType.ActionSampleScript;
                        }

                        SetCurrentScript(item);
                    }

                    if (item.Type == ForwardPathType.UserDefined || item.Type == ForwardPathType.Sample)
                    {
                        lblSavedDescription.Text = item.Description;
                        lblSavedName.Text = item.Name;
                    }

                    if (item.Type == ForwardPathType.UserDefinedAction)
                    {
                        lblActionscriptdescription.Text = item.Description;
                        lblActionscriptname.Text = item.Name;
                    }

                    if (item.Type == ForwardPathType.SampleAction)
                    {
                        lblActionscriptdescription.Text = item.Description;
                        lblActionscriptname.Text = item.Name;
                    }
                }
            }

            // Testing is disabled for task scripts because the test run executes the active
            // scenario; the check uses the last recorded kind, so it also runs when the selected
            // node carried no item.
            if (_lasttypeselected == ScriptType.ActionSampleScript ||
                _lasttypeselected == ScriptType.ActionUserDefined)
            {
                tbtnTestForwardPath.Enabled = false;
            }
            else
            {
                tbtnTestForwardPath.Enabled = true;
            }

        }

        private void tvSavedScripts_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNodeSelected(tvSavedScripts.SelectedNode);
        }

        /// <summary>
        /// Makes a click select the whole row, widens the description column to 700 pixels and
        /// gives the Type column the error image as its default cell appearance.
        /// </summary>
        private void gridErrorView_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            gridErrorView.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

            if (gridErrorView.Rows.Band.Columns.Exists("Error Description"))
            {
                gridErrorView.Rows.Band.Columns["Error Description"].Width = 700;

                if (gridErrorView.Rows.Band.Columns.Exists("Type"))
                {
                    gridErrorView.Rows.Band.Columns["Type"].CellAppearance.Image = _errorimage;
                    gridErrorView.Rows.Band.Columns["Type"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
                    gridErrorView.EventManager.AllEventsEnabled = true;
                }

            }

        }

        /// <summary>
        /// Makes the selected scenario active and rebuilds the trees; a user-defined scenario uses
        /// the current item, while a sample passes the sample-viewer item and then the current
        /// item, each when non-null, the current item last. Task script kinds match no branch here.
        /// </summary>
        private void setAsActiveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_lasttypeselected == ScriptType.UserDefined)
            {

                if (_currentselecteditem != null)
                {
                    ReportFacade.SetActiveForwardPathScript(_currentselecteditem);
                    RefreshScripts();
                }
            }

            if (_lasttypeselected == ScriptType.SampleScript)
            {
                if (_currentsampleselected != null)
                {
                    ReportFacade.SetActiveForwardPathScript(_currentsampleselected);
                    RefreshScripts();
                }
            }

            if (_lasttypeselected == ScriptType.SampleScript)
            {
                if (_currentselecteditem != null)
                {
                    ReportFacade.SetActiveForwardPathScript(_currentselecteditem);
                    RefreshScripts();
                }
            }
        }

        /// <summary>
        /// After confirmation, deletes the current item of any kind, clears the current item and
        /// hides the inline editor so nothing shows a deleted script.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_lasttypeselected == ScriptType.UserDefined 
                || _lasttypeselected == ScriptType.ActionUserDefined
                || _lasttypeselected == ScriptType.SampleScript 
                || _lasttypeselected == ScriptType.ActionSampleScript)
            {
                if (_currentselecteditem != null)
                {
                    if (MessageBox.Show("Are you sure you wish to delete the item '" + _currentselecteditem.Name + "' ?", "Are you sure?",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        ReportFacade.DeleteSingleForwardPathItem(_currentselecteditem);
                        _currentselecteditem = null;
                        SetUserSourceWindowVisible(false);
                        RefreshScripts();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the scenario or task script properties dialog in edit mode, chosen by the current
        /// item's type.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_currentselecteditem.Type == ForwardPathType.UserDefined || _currentselecteditem.Type == ForwardPathType.Sample)
            {
                ShowScriptPropertiesDialog(true);
            }

            if (_currentselecteditem.Type == ForwardPathType.UserDefinedAction || _currentselecteditem.Type == ForwardPathType.SampleAction)
            {
                ShowActionPropertiesDialog(true);
            }
        }

        /// <summary>
        /// Converts the current user-defined item to its sample kind, stores it, and moves it from
        /// the editor to the read-only sample viewer.
        /// </summary>
        private void setAsSampleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_currentselecteditem != null)
            {
                if (_currentselecteditem.Type == ForwardPathType.UserDefined)
                {
                    _currentselecteditem.Type = ForwardPathType.Sample;
                }

                if (_currentselecteditem.Type == ForwardPathType.UserDefinedAction)
                {
                    _currentselecteditem.Type = ForwardPathType.SampleAction;
                }

                ReportFacade.UpdateSingleForwardPathItem(_currentselecteditem);
                SetCurrentSample(_currentselecteditem);
                SetUserSourceWindowVisible(false);
                tabView.SelectedTab = tabSampleViewer;

                RefreshScripts();
            }
        }

        /// <summary>
        /// Sample kinds act on the sample-viewer item: it becomes user-defined, is stored and
        /// opened in the editor. For the user-defined kinds the current item is stored with the
        /// type it already has.
        /// </summary>
        private void setAsUserDefinedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_lasttypeselected == ScriptType.SampleScript)
            {
                _currentsampleselected.Type = ForwardPathType.UserDefined;
                ReportFacade.UpdateSingleForwardPathItem(_currentsampleselected);
                SetCurrentScript(_currentsampleselected);
                SetSampleSourceWindowVisible(false);
                RefreshScripts();
            }

            if (_lasttypeselected == ScriptType.ActionSampleScript)
            {
                _currentsampleselected.Type = ForwardPathType.UserDefinedAction;
                ReportFacade.UpdateSingleForwardPathItem(_currentsampleselected);
                SetCurrentScript(_currentsampleselected);
                SetSampleSourceWindowVisible(false);
                RefreshScripts();
            }

            if (_lasttypeselected == ScriptType.UserDefined)
            {
                _currentselecteditem.Type = ForwardPathType.UserDefined;
                ReportFacade.UpdateSingleForwardPathItem(_currentselecteditem);
                RefreshScripts();
            }

            if (_lasttypeselected == ScriptType.ActionUserDefined)
            {
                _currentselecteditem.Type = ForwardPathType.UserDefinedAction;
                ReportFacade.UpdateSingleForwardPathItem(_currentselecteditem);
                RefreshScripts();
            }
        }

        /// <summary>
        /// Right-clicking selects the node first; setting SelectedNode raises AfterSelect, so the
        /// menu then acts on that node's item. New-task-script appears only for scenario items.
        /// </summary>
        private void tvSavedScripts_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.Node.Tag != null)
                {
                    if (e.Node.Tag.GetType() == typeof(ForwardPathItem))
                    {
                        tvSavedScripts.SelectedNode = e.Node;

                        setAsActiveToolStripMenuItem.Visible = true;

                        if (((ForwardPathItem) e.Node.Tag).Type == ForwardPathType.UserDefined)
                        {
                            newTaskScriptToolStripMenuItem.Visible = true;
                        }

                        if (((ForwardPathItem) e.Node.Tag).Type == ForwardPathType.Sample)
                        {
                            newTaskScriptToolStripMenuItem.Visible = true;
                        }

                        if (((ForwardPathItem) e.Node.Tag).Type == ForwardPathType.UserDefinedAction)
                        {
                            newTaskScriptToolStripMenuItem.Visible = false;
                        }

                        if (((ForwardPathItem) e.Node.Tag).Type == ForwardPathType.SampleAction)
                        {
                            newTaskScriptToolStripMenuItem.Visible = false;
                        }

                        tvContextMenu.Show(new System.Drawing.Point(Cursor.Position.X, Cursor.Position.Y));
                    }
                }
            }
        }

        /// <summary>
        /// Task script nodes hide the set-active and new-task-script entries, since activation
        /// applies to scenarios.
        /// </summary>
        private void tvActionScripts_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.Node.Tag != null)
                {
                    if (e.Node.Tag.GetType() == typeof(ForwardPathItem))
                    {
                        tvActionScripts.SelectedNode = e.Node;
                        setAsActiveToolStripMenuItem.Visible = false;
                        newTaskScriptToolStripMenuItem.Visible = false;
                        tvContextMenu.Show(new System.Drawing.Point(Cursor.Position.X, Cursor.Position.Y));
                    }
                }
            }
        }

        /// <summary>
        /// Test runs need a compiled scenario: SaveChanges returns true only when a scenario
        /// compiles, so task scripts and failed compiles stop here. The saved scenario is then made
        /// active and the worker started unless a run is still in progress.
        /// </summary>
        private void tbtnTestForwardPath_Click_1(object sender, EventArgs e)
        {
            try
            {
                // Quiet save with no tree refresh; compile issues still appear in the error grid,
                // since that part does not depend on the quiet flag.
                if (!SaveChanges(true, false))
                {
                    return;
                }
                
                MakeCurrentScriptActive();
                RefreshScripts();

                if (!logicTestWorker.IsBusy)
                {
                    logicTestWorker.RunWorkerAsync();
                }                
            }
            catch (Exception ex)
            {
                var errorMessage = new ThemedMessageBox("Error", new StackFrame(0).GetMethod().Name + " failed due to error:", ex.Message);
                errorMessage.ShowDialog(this);
            }
        }

        private void btnAddscenario_Click_1(object sender, EventArgs e)
        {
            ShowScriptPropertiesDialog();
        }

        /// <summary>
        /// Re-fetches the current item by name before activating it, so the activation uses the
        /// stored copy.
        /// </summary>
        private void MakeCurrentScriptActive()
        {
            if (_currentselecteditem != null)
            {
                var thisscript = GetForwardPathItem(_currentselecteditem.Name);

                if (thisscript != null)
                {
                    ReportFacade.SetActiveForwardPathScript(thisscript);
                }
            }
        }

        /// <summary>
        /// Stores the current item's name and description along with whatever source it already
        /// holds; editor text is not copied in here, so unsaved edits stay in the editor and keep
        /// the title marked.
        /// </summary>
        private void UpdateCurrentForwardPathItem()
        {
            ReportFacade.UpdateSingleForwardPathItem(_currentselecteditem);
            lblScriptName.Text = _currentselecteditem.Name;
            lblScriptDescription.Text = _currentselecteditem.Description;
            RefreshFileTitle();
            RefreshScripts();
        }

        /// <summary>
        /// Task scripts are verified on a separate thread by constructing a ScriptExecutor from the
        /// saved source and disposing it at once; any exception from that becomes the problem
        /// message, and the quiet flag suppresses both outcome boxes.
        /// </summary>
        private void VerifyActionScript(bool quiet)
        {
            if (_currentselecteditem.Type == ForwardPathType.SampleAction || _currentselecteditem.Type == ForwardPathType.UserDefinedAction)
            {
                
                System.Threading.ThreadStart childref = () =>
                {
                    var Compileparams = new ScriptExecutor.CompileParams();
                    Compileparams.Script = _currentselecteditem.Sourcecode;

                    try
                    {
                        using (new ScriptExecutor(Compileparams)) { }
                        if (!quiet)
                        {
                            MessageBox.Show(Resources.ForwardPathLogicEditor_VerifyActionScript_Your_Task_script_has_been_saved__and_no_problems_were_found_, Resources.ForwardPathLogicEditor_VerifyActionScript_Saved_and_Verified, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (!quiet)
                        {
                            MessageBox.Show(Resources.ForwardPathLogicEditor_VerifyActionScript_ + ex.Message, Resources.ForwardPathLogicEditor_VerifyActionScript_Problems_found, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    return;
                };
                var threadref = new System.Threading.Thread(childref);
                threadref.Start();
            }
        }

        /// <summary>
        /// Saves without compiling or verifying, for the save-before-switching prompt; it copies
        /// text from whichever editor is active, stores the item, refreshes labels, title and
        /// trees, and shows any error in a themed box.
        /// </summary>
        private void SaveChangesQuick()
        {
            try
            {

                if (_currentselecteditem != null)
                {
                    if (_separatecodeeditoractive)
                    {
                        _currentselecteditem.Sourcecode = _separatecodeEditor.SourceCode;
                    }
                    else
                    {
                        _currentselecteditem.Sourcecode = sciUserEditor.Text;
                    }
                    
                    ReportFacade.UpdateSingleForwardPathItem(_currentselecteditem);
                    lblScriptName.Text = _currentselecteditem.Name;
                    lblScriptDescription.Text = _currentselecteditem.Description;
                    RefreshFileTitle();
                    RefreshScripts();
                }

            }
            catch (Exception e)
            {
                var errorMessage = new ThemedMessageBox("Error", "Unable to save the changes, due to the error: ", e.Message);
                errorMessage.ShowDialog(this);
            }
        }

        /// <summary>
        /// Copies the active editor's text into the current item, stores it, then checks it.
        /// Returns true only for a scenario that compiles; a failed compile, a null compile result,
        /// a task script (verified in the background) or no current item all return false.
        /// </summary>
        private bool SaveChanges(bool quiet, bool refresh)
        {
            if (_currentselecteditem != null)
            {
                if (_separatecodeeditoractive)
                {
                    _currentselecteditem.Sourcecode = _separatecodeEditor.SourceCode;
                }
                else
                {
                    _currentselecteditem.Sourcecode = sciUserEditor.Text;
                }

                ReportFacade.UpdateSingleForwardPathItem(_currentselecteditem);
                lblScriptName.Text = _currentselecteditem.Name;
                lblScriptDescription.Text = _currentselecteditem.Description;
                RefreshFileTitle();
                // The test button passes false here because it rebuilds the trees itself right
                // after activation.
                if (refresh)
                {
                    RefreshScripts();
                }

                if (_currentselecteditem.Type == ForwardPathType.Sample || _currentselecteditem.Type == ForwardPathType.UserDefined)
                {
                    var compileresult = ReportFacade.VerifyForwardPathLogic(_currentselecteditem);
                    if (compileresult != null)
                    {
                        if (compileresult.CompileSuccess)
                        {
                            DisplayCompileErrors(compileresult);
                            return true;
                        }
                            
                        {
                            DisplayCompileErrors(compileresult);
                            SetLowerPanelVisible(true);
                            tabView.SelectedTab = tabErrorView;

                            // Picks singular or plural wording by issue count; both messages are
                            // shown only when quiet is false.
                            if( compileresult.CompileIssues.Length > 1 )
                            {
                                if (!quiet)
                                {
                                    MessageBox.Show("Your Forward Path script has been saved, but " + compileresult.CompileIssues.Length + " problems were found. You can review the issues found in the Error View window.", Resources.ForwardPathLogicEditor_VerifyActionScript_Problems_found, MessageBoxButtons.OK, MessageBoxIcon.Warning);    
                                }                                
                            }
                            else
                            {
                                if (!quiet)
                                {
                                    MessageBox.Show("Your Forward Path script has been saved, but " + compileresult.CompileIssues.Length + " problem was found. You can review the issue found in the Error View window.", "Problem found", MessageBoxButtons.OK, MessageBoxIcon.Warning);    
                                }
                            }

                            return false;
                        }
                    }
                }
                else
                {
                    if (_currentselecteditem.Type == ForwardPathType.SampleAction || _currentselecteditem.Type == ForwardPathType.UserDefinedAction)
                    {
                        VerifyActionScript(quiet);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Toolbar save: messages are shown and trees refreshed; exceptions from the store or
        /// compile are reported with this method's name.
        /// </summary>
        private void btnSaveChanges_Click_1(object sender, EventArgs e)
        {
            try
            {
                SaveChanges(false, true);
            }
            catch (Exception ex)
            {
                var errorMessage = new ThemedMessageBox("Error", new StackFrame(0).GetMethod().Name + " failed due to error:", ex.Message);
                errorMessage.ShowDialog(this);
            }
        }

        /// <summary>
        /// Loads an item into the editor and header labels. The editor is made writable before its
        /// text is set, because a read-only Scintilla control would reject the new text, and the
        /// read-only state is then chosen by name.
        /// </summary>
        private void SetCurrentScript(ForwardPathItem scriptitem)
        {
            _currentselecteditem = scriptitem;
            if (!_separatecodeeditoractive)
            {
                SetUserSourceWindowVisible(true);
            }
            sciUserEditor.IsReadOnly = false;
            sciUserEditor.Text = scriptitem.Sourcecode;
            lblScriptName.Text = scriptitem.Name;
            lblScriptDescription.Text = scriptitem.Description;

            // The script named "MY ENTERPRISE SELECTIONS", in any case, is shown on grey and
            // cannot be edited; every other script gets a white, writable editor.
            if (scriptitem.Name.ToUpper() == "MY ENTERPRISE SELECTIONS")
            {
                sciUserEditor.UseBackColor = true;
                sciUserEditor.BackColor = Color.LightGray;
                sciUserEditor.Refresh();
                sciUserEditor.IsReadOnly = true;
            }
            else
            {
                sciUserEditor.UseBackColor = true;
                sciUserEditor.BackColor = Color.White;
                sciUserEditor.Refresh();
                sciUserEditor.IsReadOnly = false;
            }

            // Keeps an open detached editor in step with the newly selected item and brings it
            // forward after a short delay.
            if (_separatecodeeditoractive)
            {
                _separatecodeEditor.SourceCode = scriptitem.Sourcecode;
                _separatecodeEditor.ScriptName = scriptitem.Name;
                _separatecodeEditor.ScriptDescription = scriptitem.Description;
                _bringtofronttimer = new Timer();
                _bringtofronttimer.Tick += _bringtofronttimer_Tick;
                _bringtofronttimer.Interval = 200;
                _bringtofronttimer.Enabled = true;
            }

            // Just after loading, the editor text equals the item source, so the title shows no
            // change marker unless the labels differ.
            RefreshFileTitle();
        }

        /// <summary>
        /// One-shot: the timer disables itself before raising the detached editor.
        /// </summary>
        void _bringtofronttimer_Tick(object sender, EventArgs e)
        {
            _bringtofronttimer.Enabled = false;
            _separatecodeEditor.BringToFront();
        }

        /// <summary>
        /// Shows an item read-only in the sample viewer, briefly making it writable so its text can
        /// be replaced.
        /// </summary>
        private void SetCurrentSample(ForwardPathItem scriptitem)
        {
            _currentsampleselected = scriptitem;
            SetSampleSourceWindowVisible(true);
            sciSampleEditor.IsReadOnly = false;
            sciSampleEditor.Text = scriptitem.Sourcecode;
            sciSampleEditor.IsReadOnly = true;
            lblSampleName.Text = scriptitem.Name;
            lblSampleDescription.Text = scriptitem.Description;
        }

        /// <summary>
        /// Replaces every case-insensitive occurrence of the pattern. Tracing original ".Outcome =
        /// \"Done\"" (17 chars) with pattern ".Outcome" and an empty replacement: inc is 2 * -8, so
        /// the buffer stays 17; the match at 0 copies nothing and sets position0 to 8, then the
        /// tail " = \"Done\"" is copied.
        /// </summary>
        private string ReplaceEx(string original,
                string pattern, string replacement)
        {
            int count, position0, position1;
            count = position0 = position1 = 0;
            var upperString = original.ToUpper();
            var upperPattern = pattern.ToUpper();
            // Growth estimate: original length divided by pattern length bounds the match count,
            // times the size change per match; it is clamped at zero, so a shrinking replacement
            // keeps the buffer at the original length.
            var inc = (original.Length / pattern.Length) *
                      (replacement.Length - pattern.Length);
            var chars = new char[original.Length + Math.Max(0, inc)];
            while ((position1 = upperString.IndexOf(upperPattern,
                                              position0)) != -1)
            {
                for (int i = position0; i < position1; ++i)
                    chars[count++] = original[i];
                for (int i = 0; i < replacement.Length; ++i)
                    chars[count++] = replacement[i];
                position0 = position1 + pattern.Length;
            }
            // position0 is still 0 only when nothing matched, so the input is returned as is.
            if (position0 == 0) return original;
            for (int i = position0; i < original.Length; ++i)
                chars[count++] = original[i];
            return new string(chars, 0, count);
        }

        /// <summary>
        /// Returns the first item flagged active; when none is, the out value is a new empty item
        /// and the result is false.
        /// </summary>
        public bool GetActiveForwardPathItem(List<ForwardPathItem> fwitems, out ForwardPathItem resultitem)
        {
            foreach (var fwitem in fwitems)
            {
                if (fwitem.Active)
                {
                    resultitem = fwitem;
                    return true;
                }
            }

            resultitem = new ForwardPathItem();
            return false;
        }


        /// <summary>
        /// Extracts string literals assigned in a script. The strict pattern needs ".Outcome =
        /// \"...\"" and strips the ".Outcome" text; the broad pattern takes any "= \"...\"". Then
        /// every "=" and double quote is removed and the result trimmed, so
        /// myForwardpathresult.Outcome = "Sample Outcome" yields "Sample Outcome".
        /// </summary>
        public List<string> GetSingleOutcomeList(ForwardPathItem fwitem, List<string> referencelist, bool usestrictmatching)
        {
            var returnvalue = new List<string>();

            // A null item gets an informational box and an empty list rather than an exception.
            if( fwitem == null )
            {
                MessageBox.Show("You do not have a Forward Path Scenario selected.", "No Scenario Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return new List<string>();
            }

            var sourcecode = fwitem.Sourcecode;
            MatchCollection matches;
            
            if (usestrictmatching)
            {
                // In this pattern the leading dot is a regex wildcard, and ".*" is greedy within
                // the line, so a line holding two literals yields everything from the first quote
                // to the last.
                matches = Regex.Matches(sourcecode, @".Outcome\s*=\s*"".*""");
            }
            else
            {
                matches = Regex.Matches(sourcecode, "=\\s*\".*\"");
            }

            foreach (Match v in matches)
            {
                if (v.Success)
                {
                    var replacementtext = v.Value;
                    var returntext = replacementtext;
                    if (usestrictmatching)
                    {
                        returntext = ReplaceEx(replacementtext, ".Outcome", "");
                    }
                    returntext = returntext.Replace("=", "");
                    returntext = returntext.Replace("\"", "");
                    returntext = returntext.Trim();

                    // referencelist holds upper-cased values already taken; callers pass a fresh
                    // list, so duplicates are dropped within one call and the first spelling is
                    // kept.
                    if (!referencelist.Contains(returntext.ToUpper()))
                    {
                        referencelist.Add(returntext.ToUpper());
                        returnvalue.Add(returntext);
                    }
                    
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// A task script counts as active when its name equals, ignoring case, an outcome literal
        /// found by the broad match in the active scenario; with no active scenario it is inactive.
        /// </summary>
        private bool IsActionScriptActive(List<ForwardPathItem> allfwitems, ForwardPathItem fwactionitem)
        {
            ForwardPathItem activeitem = new ForwardPathItem();

            if (GetActiveForwardPathItem(allfwitems, out activeitem))
            {
                var singlelist = new List<string>();
                var outcomes = GetSingleOutcomeList(activeitem, singlelist, false);
                

                foreach (var outcome in outcomes)
                {
                    if (String.Compare(fwactionitem.Name, outcome, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
                return false;   
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Fills the task script dialog with outcome names from the current item: strict matches as
        /// the main list and every assigned literal as the extended list. Each extraction gets its
        /// own reference list so the first call's de-duplication does not empty the second.
        /// </summary>
        private void ShowActionPropertiesDialog(bool editmode)
        {
            var dlg = new NewActionScriptDialog();
            var singlelist1 = new List<string>();
            var singlelist2 = new List<string>();
            var outcomes = new List<string>();
            
            var strictOutcomes = new List<string>();
            var otherOutcomes = new List<string>();

            strictOutcomes = GetSingleOutcomeList(_currentselecteditem, singlelist1, true);
            otherOutcomes = GetSingleOutcomeList(_currentselecteditem, singlelist2, false);

            outcomes.AddRange(strictOutcomes);
                
            dlg.EditMode = editmode;
            dlg.OutcomeList = outcomes;
            dlg.ExtensiveOutcomeList = otherOutcomes;

            if (editmode)
            {
                dlg.ScriptName = _currentselecteditem.Name;
                dlg.ScriptDescription = _currentselecteditem.Description;
            }
            
            dlg.OnScriptNameProvided += newactionscript_OnScriptNameProvided;
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Opens the scenario dialog for a new scenario; the callback creates it.
        /// </summary>
        private void ShowScriptPropertiesDialog()
        {
            var dlg = new NewScriptDialog();
            dlg.OnScriptNameProvided += newscript_OnScriptNameProvided;
            dlg.ShowDialog(this);
        }

        /// <summary>
        /// Opens the scenario dialog pre-filled from the current item, which must not be null here.
        /// </summary>
        private void ShowScriptPropertiesDialog(bool editmode)
        {
            var dlg = new NewScriptDialog();
            dlg.OnScriptNameProvided += newscript_OnScriptNameProvided;
            dlg.EditMode = editmode;
            dlg.ScriptName = _currentselecteditem.Name;
            dlg.ScriptDescription = _currentselecteditem.Description;
            dlg.ShowDialog(this);
        }


        private void btnProperties_Click_1(object sender, EventArgs e)
        {
            if (_currentselecteditem != null)
            {
                if (_currentselecteditem.Type == ForwardPathType.UserDefined || _currentselecteditem.Type == ForwardPathType.Sample)
                {
                    ShowScriptPropertiesDialog(true);
                }

                if (_currentselecteditem.Type == ForwardPathType.UserDefinedAction || _currentselecteditem.Type == ForwardPathType.SampleAction)
                {
                    ShowActionPropertiesDialog(true);
                }
            }
            else
            {
                MessageBox.Show("Please ensure you have selected a script before viewing properties.", "No script selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Every keystroke recomputes the dirty marker.
        /// </summary>
        private void sciUserEditor_TextChanged_1(object sender, EventArgs e)
        {
            RefreshFileTitle();
        }
        
        /// <summary>
        /// Runs on the worker thread: the facade call happens there, and the grid is filled inside
        /// Invoke because the data source belongs to the UI thread. Results replace previous rows
        /// only when at least one arrives; a cancelled service call ends the work quietly.
        /// </summary>
        private void logicTestWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var sampleresults = ReportFacade.GenerateSampleForwardPath();

                Invoke((MethodInvoker)delegate
                {
                if (sampleresults != null)
                {
                    if (sampleresults.Length > 0)
                    {
                        sampleDatasource.Rows.Clear();

                        foreach (var fwresult in sampleresults)
                        {
                            var newrow = sampleDatasource.Rows.Add();
                            newrow["Name"] = fwresult.Name;
                            newrow["Manufacturer"] = fwresult.Manufacturer;
                            newrow["Version"] = fwresult.Version;
                            newrow["Sourcepath"] = fwresult.Sourcepath;
                            newrow["Outcome"] = fwresult.Outcome;
                            newrow["Rag"] = fwresult.Rag;
                            newrow["Cost"] = fwresult.Cost;
                            newrow["Description"] = fwresult.Description;

                            newrow["Customfield1"] = fwresult.Customfield1.Value;
                            newrow["Customfield2"] = fwresult.Customfield2.Value;
                            newrow["Customfield3"] = fwresult.Customfield3.Value;
                            newrow["Customfield4"] = fwresult.Customfield4.Value;
                            newrow["Customfield5"] = fwresult.Customfield5.Value;
                            newrow["Customfield6"] = fwresult.Customfield6.Value;
                            newrow["Customfield7"] = fwresult.Customfield7.Value;
                            newrow["Customfield8"] = fwresult.Customfield8.Value;
                            newrow["Customfield9"] = fwresult.Customfield9.Value;
                            newrow["Customfield10"] = fwresult.Customfield10.Value;
                            newrow["Customfield11"] = fwresult.Customfield11.Value;
                            newrow["Customfield12"] = fwresult.Customfield12.Value;
                            newrow["Customfield13"] = fwresult.Customfield13.Value;
                            newrow["Customfield14"] = fwresult.Customfield14.Value;
                            newrow["Customfield15"] = fwresult.Customfield15.Value;
                            newrow["Customfield16"] = fwresult.Customfield16.Value;
                            newrow["Customfield17"] = fwresult.Customfield17.Value;
                            newrow["Customfield18"] = fwresult.Customfield18.Value;
                            newrow["Customfield19"] = fwresult.Customfield19.Value;
                            newrow["Customfield20"] = fwresult.Customfield20.Value;
                        }
                    }
                }                        
                });
            }
            catch (ServiceCallForm.CancelledException)
            {
                return;
            }
        }

        /// <summary>
        /// Runs after DoWork, including after a cancelled call, and switches to the output tab.
        /// </summary>
        private void logicTestWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            tabMain.SelectedTab = tabMain.TabPages["tabOutput"];
        }

        private void btnNewaction_Click(object sender, EventArgs e)
        {
            try
            {
                ShowActionPropertiesDialog(false);
            }
            catch (Exception ex)
            {
                var errorMessage = new ThemedMessageBox("Error", new StackFrame(0).GetMethod().Name + " failed due to error:", ex.Message);
                errorMessage.ShowDialog(this);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                var exportform = new ForwardPathExport();
                exportform.ShowDialog(this);
            }
            catch (Exception ex)
            {
                var errorMessage = new ThemedMessageBox("Error", new StackFrame(0).GetMethod().Name + " failed due to error:", ex.Message);
                errorMessage.ShowDialog(this);
            }
        }

        /// <summary>
        /// The import dialog's event triggers a tree rebuild so imported scenarios appear.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            var importDlg = new ForwardPathImport();
            importDlg.OnScenariosImported += importDlg_OnScenariosImported;
            importDlg.ShowDialog(this);
        }

        void importDlg_OnScenariosImported()
        {
            try
            {
                RefreshScripts();
            }
            catch (Exception ex)
            {
                var errorMessage = new ThemedMessageBox("Error", new StackFrame(0).GetMethod().Name + " failed due to error:", ex.Message);
                errorMessage.ShowDialog(this);
            }
        }

        /// <summary>
        /// Writes the embedded documentation bytes to the user's temp folder, overwriting any
        /// previous copy, closes the file and opens it through the process start, which relies on
        /// the file association.
        /// </summary>
        private void btnActionHelp_Click(object sender, EventArgs e)
        {
            try
            {
                var documentationfilepath = Path.Combine(UserProfile.Instance.FilesTempLocation, "ActionScriptDocumentation.chm");
                var helpfilestream = new FileStream(documentationfilepath, FileMode.Create, FileAccess.Write);
                var writer = new BinaryWriter(helpfilestream);
                writer.Write(global::BriveTor.ASM.Properties.Resources.Documentation);
                helpfilestream.Close();

                var proc = new Process();
                proc.StartInfo.FileName = documentationfilepath;
                proc.Start();
            }
            catch (Exception ex)
            {
                var errorMessage = new ThemedMessageBox("Help Error", "There was a problem launching the Task Script Documentation.", "Error: " + ex.Message);
                errorMessage.ShowDialog(this);
            }
        }

        private void gridErrorView_DoubleClick(object sender, EventArgs e)
        {
            try
            {                
                var errorDescription = gridErrorView.Selected.Rows[0].Cells["Error Description"].Value.ToString();
                var error10 = errorDescription.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                if (error10.Length > 0)
                {
                    var str = error10[0].ToUpper().Replace("LINE NUMBER: ", "").Trim();

                    int i;
                    if ((str != null) && (str != "") && int.TryParse(str, out i))
                    {
                        sciUserEditor.GoTo.Line(i - 1);
                        sciUserEditor.Focus();
                    }
                }
            }
            catch {}
        }

        private void tvPropertyExplorer_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            
        }

        /// <summary>
        /// Shows the picked node's text with a fixed resource description shared by every property.
        /// </summary>
        private void tvPropertyExplorer_AfterSelect(object sender, TreeViewEventArgs e)
        {
            lblPropertyName.Text = e.Node.Text;
            lblPropertyDescription.Text = Resources.ForwardPathLogicEditor_tvPropertyExplorer_AfterSelect_These_properties_can_be_accessed_via_the_currentApplication_object_that_is_passed_into_the_Forward_Path_method_;
        }

        private void CheckQuickSaveRequired()
        {
            CheckSaveRequired(null);
        }

        /// <summary>
        /// Creates a new 800 ms timer each time a prompt is answered; its tick re-enables
        /// prompting.
        /// </summary>
        private void StartDismissTimeout()
        {
            _dismisstimer = new Timer();
            _dismisstimer.Interval = 800;
            _dismisstimer.Tick += dismisstimer_Tick;
            _dismisstimer.Enabled = true;
        }

        void dismisstimer_Tick(object sender, EventArgs e)
        {
            _quicksavedismissed = false;
            if (_dismisstimer != null)
            {
                _dismisstimer.Enabled = false;
            }
        }

        /// <summary>
        /// Asks whether to save when the current item is marked dirty and prompting is not
        /// suppressed; the prompt is owned by the detached editor when that is open. Yes saves
        /// quickly; either answer starts the suppression timeout. The event argument is null when
        /// called from CheckQuickSaveRequired.
        /// </summary>
        private void CheckSaveRequired(TreeViewCancelEventArgs e)
        {
            if (!_quicksavedismissed)
            {
                try
                {

                    if (_saverequired)
                    {
                        // Set before the dialog is shown, so any selection events raised while it
                        // is open cannot stack a second prompt.
                        _quicksavedismissed = true;
                        DialogResult dlgresult;
                        if (_separatecodeeditoractive)
                        {
                            dlgresult = MessageBox.Show(_separatecodeEditor,
                                                                                        Resources.
                                                                                            ForwardPathLogicEditor_CheckSaveRequired_,
                                                                                        Resources.
                                                                                            ForwardPathLogicEditor_CheckSaveRequired_Save_changes,
                                                                                        MessageBoxButtons.YesNo,
                                                                                        MessageBoxIcon.Question);


                        }
                        else
                        {
                            dlgresult = MessageBox.Show(
                                            Resources.
                                                ForwardPathLogicEditor_CheckSaveRequired_,
                                            Resources.
                                                ForwardPathLogicEditor_CheckSaveRequired_Save_changes,
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question);
                        }

                        switch (dlgresult)
                        {
                            case DialogResult.Yes:
                                SaveChangesQuick();
                                StartDismissTimeout();
                                break;
                            case DialogResult.No:
                                StartDismissTimeout();
                                break;
                            case DialogResult.Cancel:
                                StartDismissTimeout();
                                if (e != null)
                                {
                                    e.Cancel = true;
                                }
                                break;
                        }
                    }

                }
                catch (Exception ex)
                {
                    var errorMessage = new ThemedMessageBox("Error", new StackFrame(0).GetMethod().Name + " failed due to error:", ex.Message);
                    errorMessage.ShowDialog(this);
                }
            }
        }

        
        private void tvActionScripts_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
        }

        private void tvSavedScripts_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
        }

        private void sciUserEditor_CharAdded(object sender, CharAddedEventArgs e)
        {
            
        }

        /// <summary>
        /// Switching between the scenario and task tabs reopens that tab's last item after offering
        /// to save, and enables testing only on the scenario tab; the property explorer tab changes
        /// nothing.
        /// </summary>
        private void tabProperties_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabProperties.SelectedTab == tabScenarios)
            {
                if (_lastscenarioselected != null)
                {
                    CheckQuickSaveRequired();
                    SetCurrentScript(_lastscenarioselected);
                    tbtnTestForwardPath.Enabled = true;
                }
            }

            if (tabProperties.SelectedTab == tabActionScripts)
            {
                if (_lastactionselected != null)
                {
                    CheckQuickSaveRequired();
                    SetCurrentScript(_lastactionselected);
                    tbtnTestForwardPath.Enabled = false;
                }
            }
        }

        private void sciUserEditor_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Ctrl+S in the inline editor saves with messages and a tree refresh, the same as the
        /// toolbar button.
        /// </summary>
        private void sciUserEditor_KeyUp(object sender, KeyEventArgs e)
        {
            if ((System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0)
            {
                if (e.KeyCode == Keys.S)
                {
                    try
                    {
                        SaveChanges(false, true);
                    }
                    catch (Exception ex)
                    {
                        var errorMessage = new ThemedMessageBox("Error", "Unable to save changes due to error:", ex.Message);
                        errorMessage.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the test button disabled on the output tab and ties it to the scenario tab on the
        /// editor tab.
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabMain.SelectedTab == tabEditor)
            {
                if (tabProperties.SelectedTab == tabScenarios)
                {
                    tbtnTestForwardPath.Enabled = true;
                }

                if (tabProperties.SelectedTab == tabActionScripts)
                {
                    tbtnTestForwardPath.Enabled = false;
                }
            }
            if (tabMain.SelectedTab == tabOutput)
            {
                tbtnTestForwardPath.Enabled = false;
            }
        }

        /// <summary>
        /// Opens a new detached editor seeded from the inline editor and labels, hides the inline
        /// editor and disables this button until the window closes. The event subscriptions connect
        /// its save, close and change notifications back to this form.
        /// </summary>
        private void btnCodeEditor_Click(object sender, EventArgs e)
        {
            _separatecodeEditor = new ForwardPathCodeEditor();
            _separatecodeEditor.OnSaveButtonClicked += _separatecodeEditor_OnSaveButtonClicked;
            _separatecodeEditor.OnCodeEditorClosing += _separatecodeEditor_OnCodeEditorClosing;
            _separatecodeEditor.OnCodeEditorChanged += _separatecodeEditor_OnCodeEditorChanged;

            _separatecodeEditor.SourceCode = sciUserEditor.Text;
            _separatecodeEditor.ScriptName = lblScriptName.Text;
            _separatecodeEditor.ScriptDescription = lblScriptDescription.Text;
            sciUserEditor.Visible = false;
            btnCodeEditor.Enabled = false;
            lblSeparateCodeEditor.Visible = true;
            _separatecodeeditoractive = true;
            _separatecodeEditor.Show();
        }

        void _separatecodeEditor_OnCodeEditorChanged()
        {
            RefreshFileTitle();
        }

        /// <summary>
        /// Copies the detached text back into the inline editor before switching back to it, so
        /// unsaved edits are not lost; the change of text then triggers a title refresh.
        /// </summary>
        void _separatecodeEditor_OnCodeEditorClosing()
        {
            sciUserEditor.Text = _separatecodeEditor.SourceCode;
            sciUserEditor.Visible = true;
            btnCodeEditor.Enabled = true;
            _separatecodeeditoractive = false;
            lblSeparateCodeEditor.Visible = false;
        }

        private void sciSampleEditor_TextChanged(object sender, EventArgs e)
        {

        }

        private void sciSampleEditor_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void newTaskScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnNewaction_Click(null, null);
        }

        /// <summary>
        /// Collapses or shows the lower panel holding the error and sample tabs; the button image
        /// is swapped to match.
        /// </summary>
        private void SetLowerPanelVisible(bool visible)
        {
            if (visible)
            {
                splitContainer2.Panel2Collapsed = false;
                btnToggleLowerPanel.Image = Images.window;
            }
            else
            {
                splitContainer2.Panel2Collapsed = true;
                btnToggleLowerPanel.Image = Images.window_split_ver;
            }
        }

        private void btnToggleLowerPanel_Click(object sender, EventArgs e)
        {
            if (splitContainer2.Panel2Collapsed)
            {
                SetLowerPanelVisible(true);
            }
            else
            {
                SetLowerPanelVisible(false);
            }
        }

        /// <summary>
        /// Opens the lower panel and shows the current item read-only for reference alongside the
        /// editor.
        /// </summary>
        private void viewSideBySideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLowerPanelVisible(true);
            tabView.SelectedTab = tabSampleViewer;
            SetCurrentSample(_currentselecteditem);

        }

        /// <summary>
        /// Offers "Copy of &lt;name&gt;" as the default duplicate name; if loading existing items
        /// fails, the failure is ignored and the dialog receives no existing items.
        /// </summary>
        private void duplicateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<ForwardPathItem> ScenarioCollection = null;

            try
            {
                ScenarioCollection = ReportFacade.RetrieveForwardPathLogicDefinitons();
            }
            catch (Exception)
            {
            }

            var dlg = new DuplicateScenarioWindow();
            dlg.DuplicateName = "Copy of " + _currentselecteditem.Name;
            if (ScenarioCollection != null)
            {
                dlg.ExistingItems = ScenarioCollection;
            }
            dlg.OnDuplicateNameProvided += dupwindow_OnDuplicateNameProvided;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Stores a copy of the current item under the new name with the same description, source
        /// and type, always inactive, then rebuilds the trees.
        /// </summary>
        void dupwindow_OnDuplicateNameProvided(string newname)
        {
            ReportFacade.CreateNewForwardPathDefinition(new ForwardPathItem
                                                            {
                                                                Name = newname,
                                                                Description = _currentselecteditem.Description, 
                                                                Sourcecode = _currentselecteditem.Sourcecode, 
                                                                Active = false, 
                                                                Type = _currentselecteditem.Type
                                                            });
            RefreshScripts();

        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes designer components such as the data sources, image list and context menu, then
        /// the base form.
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
        /// Creates the controls, applies layout resources and wires every event handler used above.
        /// The tree image list keys set here fix the indexes used elsewhere: 0 gear, 1 user, 4
        /// property, 5 class, 8 forward path, 9 active, 10 inactive.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ForwardPathLogicEditor));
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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.lblUserFileTitle = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblSeparateCodeEditor = new System.Windows.Forms.Label();
            this.lblUserScriptInfo = new System.Windows.Forms.Label();
            this.lblScriptDescription = new System.Windows.Forms.Label();
            this.lblScriptName = new System.Windows.Forms.Label();
            this.sciUserEditor = new ScintillaNet.Scintilla();
            this.galnorioToolStrip2 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnSaveChanges = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnProperties = new System.Windows.Forms.ToolStripButton();
            this.btnActionHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnToggleLowerPanel = new System.Windows.Forms.ToolStripButton();
            this.btnCodeEditor = new System.Windows.Forms.ToolStripButton();
            this.tabView = new System.Windows.Forms.TabControl();
            this.tabErrorView = new System.Windows.Forms.TabPage();
            this.gridErrorView = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.errorDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.tabSampleViewer = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblSampleInfo = new System.Windows.Forms.Label();
            this.lblSampleDescription = new System.Windows.Forms.Label();
            this.lblSampleName = new System.Windows.Forms.Label();
            this.sciSampleEditor = new ScintillaNet.Scintilla();
            this.tabProperties = new System.Windows.Forms.TabControl();
            this.tabScenarios = new System.Windows.Forms.TabPage();
            this.lblSavedDescription = new System.Windows.Forms.Label();
            this.lblSavedName = new System.Windows.Forms.Label();
            this.tvSavedScripts = new System.Windows.Forms.TreeView();
            this.tvImagelist = new System.Windows.Forms.ImageList(this.components);
            this.tabActionScripts = new System.Windows.Forms.TabPage();
            this.lblActionscriptdescription = new System.Windows.Forms.Label();
            this.lblActionscriptname = new System.Windows.Forms.Label();
            this.tvActionScripts = new System.Windows.Forms.TreeView();
            this.tabPropertyExplorer = new System.Windows.Forms.TabPage();
            this.lblPropertyDescription = new System.Windows.Forms.Label();
            this.lblPropertyName = new System.Windows.Forms.Label();
            this.tvPropertyExplorer = new System.Windows.Forms.TreeView();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabEditor = new System.Windows.Forms.TabPage();
            this.tabOutput = new System.Windows.Forms.TabPage();
            this.gridSampleoutput = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.sampleDatasource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.tvContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newTaskScriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSideBySideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsActiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsSampleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsUserDefinedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.duplicateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logicTestWorker = new System.ComponentModel.BackgroundWorker();
            this.panel3 = new System.Windows.Forms.Panel();
            this.galnorioToolStrip1 = new BriveTor.ASM.Common.Controls.GALNORIOToolStrip();
            this.btnAddscenario = new System.Windows.Forms.ToolStripButton();
            this.btnNewaction = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbtnTestForwardPath = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sciUserEditor)).BeginInit();
            this.galnorioToolStrip2.SuspendLayout();
            this.tabView.SuspendLayout();
            this.tabErrorView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridErrorView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorDataSource)).BeginInit();
            this.tabSampleViewer.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sciSampleEditor)).BeginInit();
            this.tabProperties.SuspendLayout();
            this.tabScenarios.SuspendLayout();
            this.tabActionScripts.SuspendLayout();
            this.tabPropertyExplorer.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabEditor.SuspendLayout();
            this.tabOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSampleoutput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleDatasource)).BeginInit();
            this.tvContextMenu.SuspendLayout();
            this.panel3.SuspendLayout();
            this.galnorioToolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.BackColor = System.Drawing.Color.Gainsboro;
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.tabProperties);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.BackColor = System.Drawing.Color.Gainsboro;
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            this.splitContainer2.Panel1.Controls.Add(this.lblUserFileTitle);
            this.splitContainer2.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer2.Panel2
            // 
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            this.splitContainer2.Panel2.Controls.Add(this.tabView);
            // 
            // lblUserFileTitle
            // 
            resources.ApplyResources(this.lblUserFileTitle, "lblUserFileTitle");
            this.lblUserFileTitle.BackColor = System.Drawing.Color.Silver;
            this.lblUserFileTitle.Name = "lblUserFileTitle";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panel1.Controls.Add(this.lblSeparateCodeEditor);
            this.panel1.Controls.Add(this.lblUserScriptInfo);
            this.panel1.Controls.Add(this.lblScriptDescription);
            this.panel1.Controls.Add(this.lblScriptName);
            this.panel1.Controls.Add(this.sciUserEditor);
            this.panel1.Controls.Add(this.galnorioToolStrip2);
            this.panel1.Name = "panel1";
            // 
            // lblSeparateCodeEditor
            // 
            resources.ApplyResources(this.lblSeparateCodeEditor, "lblSeparateCodeEditor");
            this.lblSeparateCodeEditor.Name = "lblSeparateCodeEditor";
            // 
            // lblUserScriptInfo
            // 
            resources.ApplyResources(this.lblUserScriptInfo, "lblUserScriptInfo");
            this.lblUserScriptInfo.Name = "lblUserScriptInfo";
            // 
            // lblScriptDescription
            // 
            resources.ApplyResources(this.lblScriptDescription, "lblScriptDescription");
            this.lblScriptDescription.BackColor = System.Drawing.Color.FromArgb(240, 240, 255);
            this.lblScriptDescription.Name = "lblScriptDescription";
            // 
            // lblScriptName
            // 
            resources.ApplyResources(this.lblScriptName, "lblScriptName");
            this.lblScriptName.BackColor = System.Drawing.Color.FromArgb(240, 240, 255);
            this.lblScriptName.Name = "lblScriptName";
            // 
            // sciUserEditor
            // 
            resources.ApplyResources(this.sciUserEditor, "sciUserEditor");
            this.sciUserEditor.AutoComplete.AutoHide = false;
            this.sciUserEditor.AutoComplete.AutomaticLengthEntered = false;
            this.sciUserEditor.AutoComplete.CancelAtStart = false;
            this.sciUserEditor.AutoComplete.IsCaseSensitive = false;
            this.sciUserEditor.AutoComplete.ListString = "";
            this.sciUserEditor.ConfigurationManager.Language = "vbscript";
            this.sciUserEditor.Name = "sciUserEditor";
            this.sciUserEditor.Styles.BraceBad.FontName = "Verdana";
            this.sciUserEditor.Styles.BraceLight.FontName = "Verdana";
            this.sciUserEditor.Styles.ControlChar.FontName = "Verdana";
            this.sciUserEditor.Styles.Default.FontName = "Verdana";
            this.sciUserEditor.Styles.IndentGuide.FontName = "Verdana";
            this.sciUserEditor.Styles.LastPredefined.FontName = "Verdana";
            this.sciUserEditor.Styles.LineNumber.FontName = "Verdana";
            this.sciUserEditor.Styles.Max.FontName = "Verdana";
            this.sciUserEditor.Zoom = -2;
            this.sciUserEditor.TextChanged += new System.EventHandler<System.EventArgs>(this.sciUserEditor_TextChanged_1);
            this.sciUserEditor.CharAdded += new System.EventHandler<ScintillaNet.CharAddedEventArgs>(this.sciUserEditor_CharAdded);
            this.sciUserEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sciUserEditor_KeyDown);
            this.sciUserEditor.KeyUp += new System.Windows.Forms.KeyEventHandler(this.sciUserEditor_KeyUp);
            // 
            // galnorioToolStrip2
            // 
            resources.ApplyResources(this.galnorioToolStrip2, "galnorioToolStrip2");
            this.galnorioToolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveChanges,
            this.toolStripSeparator3,
            this.btnProperties,
            this.btnActionHelp,
            this.toolStripSeparator4,
            this.btnToggleLowerPanel,
            this.btnCodeEditor});
            this.galnorioToolStrip2.Name = "galnorioToolStrip2";
            // 
            // btnSaveChanges
            // 
            resources.ApplyResources(this.btnSaveChanges, "btnSaveChanges");
            this.btnSaveChanges.Image = global::BriveTor.ASM.Properties.Images.Save;
            this.btnSaveChanges.Name = "btnSaveChanges";
            this.btnSaveChanges.Click += new System.EventHandler(this.btnSaveChanges_Click_1);
            // 
            // toolStripSeparator3
            // 
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // btnProperties
            // 
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.Image = global::BriveTor.ASM.Properties.Images.ico_analyse_24x24;
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click_1);
            // 
            // btnActionHelp
            // 
            resources.ApplyResources(this.btnActionHelp, "btnActionHelp");
            this.btnActionHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnActionHelp.Image = global::BriveTor.ASM.Properties.Images.help;
            this.btnActionHelp.Name = "btnActionHelp";
            this.btnActionHelp.Click += new System.EventHandler(this.btnActionHelp_Click);
            // 
            // toolStripSeparator4
            // 
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // btnToggleLowerPanel
            // 
            resources.ApplyResources(this.btnToggleLowerPanel, "btnToggleLowerPanel");
            this.btnToggleLowerPanel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnToggleLowerPanel.Image = global::BriveTor.ASM.Properties.Images.window;
            this.btnToggleLowerPanel.Name = "btnToggleLowerPanel";
            this.btnToggleLowerPanel.Click += new System.EventHandler(this.btnToggleLowerPanel_Click);
            // 
            // btnCodeEditor
            // 
            resources.ApplyResources(this.btnCodeEditor, "btnCodeEditor");
            this.btnCodeEditor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCodeEditor.Image = global::BriveTor.ASM.Properties.Images.windows;
            this.btnCodeEditor.Name = "btnCodeEditor";
            this.btnCodeEditor.Click += new System.EventHandler(this.btnCodeEditor_Click);
            // 
            // tabView
            // 
            resources.ApplyResources(this.tabView, "tabView");
            this.tabView.Controls.Add(this.tabErrorView);
            this.tabView.Controls.Add(this.tabSampleViewer);
            this.tabView.Name = "tabView";
            this.tabView.SelectedIndex = 0;
            // 
            // tabErrorView
            // 
            resources.ApplyResources(this.tabErrorView, "tabErrorView");
            this.tabErrorView.Controls.Add(this.gridErrorView);
            this.tabErrorView.Name = "tabErrorView";
            this.tabErrorView.UseVisualStyleBackColor = true;
            // 
            // gridErrorView
            // 
            resources.ApplyResources(this.gridErrorView, "gridErrorView");
            this.gridErrorView.DataSource = this.errorDataSource;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance1, "appearance1");
            this.gridErrorView.DisplayLayout.Appearance = appearance1;
            this.gridErrorView.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridErrorView.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance2, "appearance2");
            this.gridErrorView.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance3, "appearance3");
            this.gridErrorView.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.gridErrorView.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance4, "appearance4");
            this.gridErrorView.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.gridErrorView.DisplayLayout.MaxColScrollRegions = 1;
            this.gridErrorView.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance5, "appearance5");
            this.gridErrorView.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(appearance6, "appearance6");
            this.gridErrorView.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.gridErrorView.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.gridErrorView.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.gridErrorView.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.gridErrorView.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridErrorView.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance7, "appearance7");
            this.gridErrorView.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance8, "appearance8");
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridErrorView.DisplayLayout.Override.CellAppearance = appearance8;
            this.gridErrorView.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridErrorView.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance9, "appearance9");
            this.gridErrorView.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            this.gridErrorView.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridErrorView.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance10.BackColor = System.Drawing.SystemColors.Window;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance10, "appearance10");
            this.gridErrorView.DisplayLayout.Override.RowAppearance = appearance10;
            this.gridErrorView.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance11.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance11, "appearance11");
            this.gridErrorView.DisplayLayout.Override.TemplateAddRowAppearance = appearance11;
            this.gridErrorView.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridErrorView.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridErrorView.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridErrorView.Name = "gridErrorView";
            this.gridErrorView.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.gridErrorView_InitializeLayout);
            this.gridErrorView.DoubleClick += new System.EventHandler(this.gridErrorView_DoubleClick);
            // 
            // tabSampleViewer
            // 
            resources.ApplyResources(this.tabSampleViewer, "tabSampleViewer");
            this.tabSampleViewer.Controls.Add(this.label2);
            this.tabSampleViewer.Controls.Add(this.panel2);
            this.tabSampleViewer.Name = "tabSampleViewer";
            this.tabSampleViewer.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BackColor = System.Drawing.Color.Silver;
            this.label2.Name = "label2";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.panel2.Controls.Add(this.lblSampleInfo);
            this.panel2.Controls.Add(this.lblSampleDescription);
            this.panel2.Controls.Add(this.lblSampleName);
            this.panel2.Controls.Add(this.sciSampleEditor);
            this.panel2.Name = "panel2";
            // 
            // lblSampleInfo
            // 
            resources.ApplyResources(this.lblSampleInfo, "lblSampleInfo");
            this.lblSampleInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblSampleInfo.Name = "lblSampleInfo";
            // 
            // lblSampleDescription
            // 
            resources.ApplyResources(this.lblSampleDescription, "lblSampleDescription");
            this.lblSampleDescription.BackColor = System.Drawing.Color.FromArgb(240, 240, 255);
            this.lblSampleDescription.Name = "lblSampleDescription";
            // 
            // lblSampleName
            // 
            resources.ApplyResources(this.lblSampleName, "lblSampleName");
            this.lblSampleName.BackColor = System.Drawing.Color.FromArgb(240, 240, 255);
            this.lblSampleName.Name = "lblSampleName";
            // 
            // sciSampleEditor
            // 
            resources.ApplyResources(this.sciSampleEditor, "sciSampleEditor");
            this.sciSampleEditor.AutoComplete.AutoHide = false;
            this.sciSampleEditor.AutoComplete.CancelAtStart = false;
            this.sciSampleEditor.AutoComplete.IsCaseSensitive = false;
            this.sciSampleEditor.AutoComplete.ListString = "one two three four";
            this.sciSampleEditor.BackColor = System.Drawing.Color.LightGray;
            this.sciSampleEditor.CallTip.BackColor = System.Drawing.Color.LightGray;
            this.sciSampleEditor.ConfigurationManager.Language = "vbscript";
            this.sciSampleEditor.Name = "sciSampleEditor";
            this.sciSampleEditor.Styles.BraceBad.FontName = "Verdana";
            this.sciSampleEditor.Styles.BraceLight.FontName = "Verdana";
            this.sciSampleEditor.Styles.CallTip.BackColor = System.Drawing.Color.LightGray;
            this.sciSampleEditor.Styles.ControlChar.FontName = "Verdana";
            this.sciSampleEditor.Styles.Default.FontName = "Verdana";
            this.sciSampleEditor.Styles.IndentGuide.FontName = "Verdana";
            this.sciSampleEditor.Styles.LastPredefined.FontName = "Verdana";
            this.sciSampleEditor.Styles.LineNumber.FontName = "Verdana";
            this.sciSampleEditor.Styles.Max.FontName = "Verdana";
            this.sciSampleEditor.UseBackColor = true;
            this.sciSampleEditor.Zoom = -2;
            this.sciSampleEditor.TextChanged += new System.EventHandler<System.EventArgs>(this.sciSampleEditor_TextChanged);
            this.sciSampleEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sciSampleEditor_KeyDown);
            // 
            // tabProperties
            // 
            resources.ApplyResources(this.tabProperties, "tabProperties");
            this.tabProperties.Controls.Add(this.tabScenarios);
            this.tabProperties.Controls.Add(this.tabActionScripts);
            this.tabProperties.Controls.Add(this.tabPropertyExplorer);
            this.tabProperties.Name = "tabProperties";
            this.tabProperties.SelectedIndex = 0;
            this.tabProperties.SelectedIndexChanged += new System.EventHandler(this.tabProperties_SelectedIndexChanged);
            // 
            // tabScenarios
            // 
            resources.ApplyResources(this.tabScenarios, "tabScenarios");
            this.tabScenarios.Controls.Add(this.lblSavedDescription);
            this.tabScenarios.Controls.Add(this.lblSavedName);
            this.tabScenarios.Controls.Add(this.tvSavedScripts);
            this.tabScenarios.Name = "tabScenarios";
            this.tabScenarios.UseVisualStyleBackColor = true;
            // 
            // lblSavedDescription
            // 
            resources.ApplyResources(this.lblSavedDescription, "lblSavedDescription");
            this.lblSavedDescription.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblSavedDescription.Name = "lblSavedDescription";
            // 
            // lblSavedName
            // 
            resources.ApplyResources(this.lblSavedName, "lblSavedName");
            this.lblSavedName.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblSavedName.Name = "lblSavedName";
            // 
            // tvSavedScripts
            // 
            resources.ApplyResources(this.tvSavedScripts, "tvSavedScripts");
            this.tvSavedScripts.HideSelection = false;
            this.tvSavedScripts.ImageList = this.tvImagelist;
            this.tvSavedScripts.Name = "tvSavedScripts";
            this.tvSavedScripts.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvSavedScripts_BeforeSelect);
            this.tvSavedScripts.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSavedScripts_AfterSelect);
            this.tvSavedScripts.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvSavedScripts_NodeMouseClick);
            // 
            // tvImagelist
            // 
            this.tvImagelist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("tvImagelist.ImageStream")));
            this.tvImagelist.TransparentColor = System.Drawing.Color.Transparent;
            this.tvImagelist.Images.SetKeyName(0, "gear_run.png");
            this.tvImagelist.Images.SetKeyName(1, "user13.png");
            this.tvImagelist.Images.SetKeyName(2, "brivetor.ico");
            this.tvImagelist.Images.SetKeyName(3, "data_view_16.png");
            this.tvImagelist.Images.SetKeyName(4, "propertyicon.png");
            this.tvImagelist.Images.SetKeyName(5, "classicon.png");
            this.tvImagelist.Images.SetKeyName(6, "methodicon.png");
            this.tvImagelist.Images.SetKeyName(7, "enumicon.png");
            this.tvImagelist.Images.SetKeyName(8, "forwardpath16.png");
            this.tvImagelist.Images.SetKeyName(9, "active.png");
            this.tvImagelist.Images.SetKeyName(10, "inactive.png");
            // 
            // tabActionScripts
            // 
            resources.ApplyResources(this.tabActionScripts, "tabActionScripts");
            this.tabActionScripts.Controls.Add(this.lblActionscriptdescription);
            this.tabActionScripts.Controls.Add(this.lblActionscriptname);
            this.tabActionScripts.Controls.Add(this.tvActionScripts);
            this.tabActionScripts.Name = "tabActionScripts";
            this.tabActionScripts.UseVisualStyleBackColor = true;
            // 
            // lblActionscriptdescription
            // 
            resources.ApplyResources(this.lblActionscriptdescription, "lblActionscriptdescription");
            this.lblActionscriptdescription.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblActionscriptdescription.Name = "lblActionscriptdescription";
            // 
            // lblActionscriptname
            // 
            resources.ApplyResources(this.lblActionscriptname, "lblActionscriptname");
            this.lblActionscriptname.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblActionscriptname.Name = "lblActionscriptname";
            // 
            // tvActionScripts
            // 
            resources.ApplyResources(this.tvActionScripts, "tvActionScripts");
            this.tvActionScripts.HideSelection = false;
            this.tvActionScripts.ImageList = this.tvImagelist;
            this.tvActionScripts.Name = "tvActionScripts";
            this.tvActionScripts.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvActionScripts_BeforeSelect);
            this.tvActionScripts.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvActionScripts_AfterSelect);
            this.tvActionScripts.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvActionScripts_NodeMouseClick);
            // 
            // tabPropertyExplorer
            // 
            resources.ApplyResources(this.tabPropertyExplorer, "tabPropertyExplorer");
            this.tabPropertyExplorer.Controls.Add(this.lblPropertyDescription);
            this.tabPropertyExplorer.Controls.Add(this.lblPropertyName);
            this.tabPropertyExplorer.Controls.Add(this.tvPropertyExplorer);
            this.tabPropertyExplorer.Name = "tabPropertyExplorer";
            this.tabPropertyExplorer.UseVisualStyleBackColor = true;
            // 
            // lblPropertyDescription
            // 
            resources.ApplyResources(this.lblPropertyDescription, "lblPropertyDescription");
            this.lblPropertyDescription.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblPropertyDescription.Name = "lblPropertyDescription";
            // 
            // lblPropertyName
            // 
            resources.ApplyResources(this.lblPropertyName, "lblPropertyName");
            this.lblPropertyName.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblPropertyName.Name = "lblPropertyName";
            // 
            // tvPropertyExplorer
            // 
            resources.ApplyResources(this.tvPropertyExplorer, "tvPropertyExplorer");
            this.tvPropertyExplorer.ImageList = this.tvImagelist;
            this.tvPropertyExplorer.Name = "tvPropertyExplorer";
            this.tvPropertyExplorer.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvPropertyExplorer_AfterSelect);
            this.tvPropertyExplorer.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvPropertyExplorer_NodeMouseClick);
            // 
            // tabMain
            // 
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Controls.Add(this.tabEditor);
            this.tabMain.Controls.Add(this.tabOutput);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // tabEditor
            // 
            resources.ApplyResources(this.tabEditor, "tabEditor");
            this.tabEditor.Controls.Add(this.splitContainer1);
            this.tabEditor.Name = "tabEditor";
            this.tabEditor.UseVisualStyleBackColor = true;
            // 
            // tabOutput
            // 
            resources.ApplyResources(this.tabOutput, "tabOutput");
            this.tabOutput.Controls.Add(this.gridSampleoutput);
            this.tabOutput.Name = "tabOutput";
            this.tabOutput.UseVisualStyleBackColor = true;
            // 
            // gridSampleoutput
            // 
            resources.ApplyResources(this.gridSampleoutput, "gridSampleoutput");
            this.gridSampleoutput.DataSource = this.sampleDatasource;
            appearance12.BackColor = System.Drawing.SystemColors.Window;
            appearance12.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            resources.ApplyResources(appearance12, "appearance12");
            this.gridSampleoutput.DisplayLayout.Appearance = appearance12;
            this.gridSampleoutput.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.gridSampleoutput.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance13.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance13.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance13.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance13, "appearance13");
            this.gridSampleoutput.DisplayLayout.GroupByBox.Appearance = appearance13;
            appearance14.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance14, "appearance14");
            this.gridSampleoutput.DisplayLayout.GroupByBox.BandLabelAppearance = appearance14;
            this.gridSampleoutput.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance15.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance15.BackColor2 = System.Drawing.SystemColors.Control;
            appearance15.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(appearance15, "appearance15");
            this.gridSampleoutput.DisplayLayout.GroupByBox.PromptAppearance = appearance15;
            this.gridSampleoutput.DisplayLayout.MaxColScrollRegions = 1;
            this.gridSampleoutput.DisplayLayout.MaxRowScrollRegions = 1;
            appearance16.BackColor = System.Drawing.SystemColors.Window;
            appearance16.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(appearance16, "appearance16");
            this.gridSampleoutput.DisplayLayout.Override.ActiveCellAppearance = appearance16;
            appearance17.BackColor = System.Drawing.SystemColors.Highlight;
            appearance17.ForeColor = System.Drawing.SystemColors.HighlightText;
            resources.ApplyResources(appearance17, "appearance17");
            this.gridSampleoutput.DisplayLayout.Override.ActiveRowAppearance = appearance17;
            this.gridSampleoutput.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.gridSampleoutput.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.gridSampleoutput.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.gridSampleoutput.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.gridSampleoutput.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance18.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance18, "appearance18");
            this.gridSampleoutput.DisplayLayout.Override.CardAreaAppearance = appearance18;
            appearance19.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance19, "appearance19");
            appearance19.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.gridSampleoutput.DisplayLayout.Override.CellAppearance = appearance19;
            this.gridSampleoutput.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.gridSampleoutput.DisplayLayout.Override.CellPadding = 0;
            appearance20.BackColor = System.Drawing.SystemColors.Control;
            appearance20.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance20.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance20.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance20.BorderColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(appearance20, "appearance20");
            this.gridSampleoutput.DisplayLayout.Override.GroupByRowAppearance = appearance20;
            this.gridSampleoutput.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.gridSampleoutput.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance21.BackColor = System.Drawing.SystemColors.Window;
            appearance21.BorderColor = System.Drawing.Color.Silver;
            resources.ApplyResources(appearance21, "appearance21");
            this.gridSampleoutput.DisplayLayout.Override.RowAppearance = appearance21;
            this.gridSampleoutput.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance22.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(appearance22, "appearance22");
            this.gridSampleoutput.DisplayLayout.Override.TemplateAddRowAppearance = appearance22;
            this.gridSampleoutput.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Both;
            this.gridSampleoutput.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.gridSampleoutput.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.gridSampleoutput.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.gridSampleoutput.Name = "gridSampleoutput";
            // 
            // tvContextMenu
            // 
            resources.ApplyResources(this.tvContextMenu, "tvContextMenu");
            this.tvContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newTaskScriptToolStripMenuItem,
            this.viewSideBySideToolStripMenuItem,
            this.setAsActiveToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.propertiesToolStripMenuItem,
            this.setAsSampleToolStripMenuItem,
            this.setAsUserDefinedToolStripMenuItem,
            this.duplicateToolStripMenuItem});
            this.tvContextMenu.Name = "tvContextMenu";
            // 
            // newTaskScriptToolStripMenuItem
            // 
            resources.ApplyResources(this.newTaskScriptToolStripMenuItem, "newTaskScriptToolStripMenuItem");
            this.newTaskScriptToolStripMenuItem.Name = "newTaskScriptToolStripMenuItem";
            this.newTaskScriptToolStripMenuItem.Click += new System.EventHandler(this.newTaskScriptToolStripMenuItem_Click);
            // 
            // viewSideBySideToolStripMenuItem
            // 
            resources.ApplyResources(this.viewSideBySideToolStripMenuItem, "viewSideBySideToolStripMenuItem");
            this.viewSideBySideToolStripMenuItem.Name = "viewSideBySideToolStripMenuItem";
            this.viewSideBySideToolStripMenuItem.Click += new System.EventHandler(this.viewSideBySideToolStripMenuItem_Click);
            // 
            // setAsActiveToolStripMenuItem
            // 
            resources.ApplyResources(this.setAsActiveToolStripMenuItem, "setAsActiveToolStripMenuItem");
            this.setAsActiveToolStripMenuItem.Name = "setAsActiveToolStripMenuItem";
            this.setAsActiveToolStripMenuItem.Click += new System.EventHandler(this.setAsActiveToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // setAsSampleToolStripMenuItem
            // 
            resources.ApplyResources(this.setAsSampleToolStripMenuItem, "setAsSampleToolStripMenuItem");
            this.setAsSampleToolStripMenuItem.Name = "setAsSampleToolStripMenuItem";
            this.setAsSampleToolStripMenuItem.Click += new System.EventHandler(this.setAsSampleToolStripMenuItem_Click);
            // 
            // setAsUserDefinedToolStripMenuItem
            // 
            resources.ApplyResources(this.setAsUserDefinedToolStripMenuItem, "setAsUserDefinedToolStripMenuItem");
            this.setAsUserDefinedToolStripMenuItem.Name = "setAsUserDefinedToolStripMenuItem";
            this.setAsUserDefinedToolStripMenuItem.Click += new System.EventHandler(this.setAsUserDefinedToolStripMenuItem_Click);
            // 
            // duplicateToolStripMenuItem
            // 
            resources.ApplyResources(this.duplicateToolStripMenuItem, "duplicateToolStripMenuItem");
            this.duplicateToolStripMenuItem.Name = "duplicateToolStripMenuItem";
            this.duplicateToolStripMenuItem.Click += new System.EventHandler(this.duplicateToolStripMenuItem_Click);
            // 
            // logicTestWorker
            // 
            this.logicTestWorker.WorkerReportsProgress = true;
            this.logicTestWorker.WorkerSupportsCancellation = true;
            this.logicTestWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.logicTestWorker_DoWork);
            this.logicTestWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.logicTestWorker_RunWorkerCompleted);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.tabMain);
            this.panel3.Name = "panel3";
            // 
            // galnorioToolStrip1
            // 
            resources.ApplyResources(this.galnorioToolStrip1, "galnorioToolStrip1");
            this.galnorioToolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddscenario,
            this.btnNewaction,
            this.toolStripSeparator2,
            this.tbtnTestForwardPath,
            this.toolStripSeparator1,
            this.btnExport,
            this.btnImport});
            this.galnorioToolStrip1.Name = "galnorioToolStrip1";
            // 
            // btnAddscenario
            // 
            resources.ApplyResources(this.btnAddscenario, "btnAddscenario");
            this.btnAddscenario.Image = global::BriveTor.ASM.Properties.Images.customise_add;
            this.btnAddscenario.Name = "btnAddscenario";
            this.btnAddscenario.Click += new System.EventHandler(this.btnAddscenario_Click_1);
            // 
            // btnNewaction
            // 
            resources.ApplyResources(this.btnNewaction, "btnNewaction");
            this.btnNewaction.Image = global::BriveTor.ASM.Properties.Images.addfwaction24;
            this.btnNewaction.Name = "btnNewaction";
            this.btnNewaction.Click += new System.EventHandler(this.btnNewaction_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // tbtnTestForwardPath
            // 
            resources.ApplyResources(this.tbtnTestForwardPath, "tbtnTestForwardPath");
            this.tbtnTestForwardPath.Image = global::BriveTor.ASM.Properties.Images.test;
            this.tbtnTestForwardPath.Name = "tbtnTestForwardPath";
            this.tbtnTestForwardPath.Click += new System.EventHandler(this.tbtnTestForwardPath_Click_1);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Image = global::BriveTor.ASM.Properties.Images.export;
            this.btnExport.Name = "btnExport";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Image = global::BriveTor.ASM.Properties.Images.import;
            this.btnImport.Name = "btnImport";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // ForwardPathLogicEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.galnorioToolStrip1);
            this.Name = "ForwardPathLogicEditor";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sciUserEditor)).EndInit();
            this.galnorioToolStrip2.ResumeLayout(false);
            this.galnorioToolStrip2.PerformLayout();
            this.tabView.ResumeLayout(false);
            this.tabErrorView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridErrorView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorDataSource)).EndInit();
            this.tabSampleViewer.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sciSampleEditor)).EndInit();
            this.tabProperties.ResumeLayout(false);
            this.tabScenarios.ResumeLayout(false);
            this.tabActionScripts.ResumeLayout(false);
            this.tabPropertyExplorer.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabEditor.ResumeLayout(false);
            this.tabOutput.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridSampleoutput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sampleDatasource)).EndInit();
            this.tvContextMenu.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.galnorioToolStrip1.ResumeLayout(false);
            this.galnorioToolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Kind of item last picked in either tree, recorded in TreeNodeSelected; it selects the
        /// branches of the menu handlers and whether testing is enabled.
        /// </summary>
        private enum ScriptType
        {
            UserDefined = 0,
            SampleScript = 1,
            ActionSampleScript = 2,
            ActionUserDefined = 3
        }

  }
}
