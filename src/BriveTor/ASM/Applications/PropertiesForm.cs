/*
 * Builds a dialog that edits custom attribute values and group memberships for one or more
 * applications. The constructor fetches picklists, licensed modules, attributes and groups, then
 * builds one attribute control per attribute plus a locked Source control, and a checkbox tree of
 * groups. A caller then fills the form through one of the Load overloads and reads AttributeValues
 * and GroupIds, or calls Save with the application ids to write changes back. The group tree,
 * AfterCheck handler, Save and ClearValues share the dirty-group state, so only groups the user
 * toggled are written. Closing without OK clears every value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Utilities;
using Application = BriveTor.ASM.Common.WebServices.Application;
using DataGridViewTextBoxColumn = System.Windows.Forms.DataGridViewTextBoxColumn;
using Label = System.Windows.Forms.Label;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Applications
{
    public partial class PropertiesForm: Form
    {
        #region Fields
        /// <summary>
        /// Holds every attribute control in creation order, including the injected Source control;
        /// lookups by UniqueIdentifier take the first match.
        /// </summary>
        private readonly List<AttributeControl> _attributeControls = new List<AttributeControl>();

        /// <summary>
        /// Forms for module-dependent attributes, matched to incoming values by UniqueIdentifier
        /// during Load.
        /// </summary>
        private readonly List<ModuleAttributesForm> _moduleAttributeForms = new List<ModuleAttributesForm>();

        /// <summary>
        /// Picklist values keyed by picklist id, filled once in the constructor so each list is
        /// fetched from the server only once.
        /// </summary>
        private readonly Dictionary<int, List<AttributeListValue>> _picklists = new Dictionary<int, List<AttributeListValue>>();

        /// <summary>
        /// Identifiers whose controls are shown but left out of AttributeValues, so they are never
        /// saved.
        /// </summary>
        private readonly List<string> att_injected_exceptions = new List<string>() { SourceAttributeToken, ModuleAttributesForm.SETALL_UNIQUE_ID };

        public static string SourceAttributeToken = "static_original_source";
        /// <summary>
        /// The single control is needed in order to add an alias name for the application if needed
        /// </summary>
        public ApplicationSingleControl SingleAttributeDetails;

        /// <summary>
        /// In order for the multi form to populate the name textbox
        /// </summary>
        private ApplicationMultipleControl _multipleAttributeDetails;


        /// <summary>
        /// Module icons keyed by module id; values whose module is not in this map get no preview.
        /// </summary>
        private Dictionary<int, Image> _ruleModuleImages;

        /// <summary>
        /// Static, so it is shared by all instances and rebuilt each time a form is constructed.
        /// </summary>
        public static Dictionary<int, string> _ruleModuleNames;

        /// <summary>
        /// We have to put this cached collection here to save a lot of server calls
        /// </summary>
        private ApplicationGroup[] _groups;

        /// <summary>
        /// Flag to know if it is necessary to set groups during save operation
        /// </summary>
        private bool _isGroupsDirty;

        /// <summary>
        /// Ids of the groups whose check state was changed by the user
        /// </summary>
        private readonly HashSet<int> _dirtyGroupIds = new HashSet<int>();
        #endregion
        #region Initiation
        public PropertiesForm()
        {
            // Designer controls must exist before the panels are emptied and filled below.
            this.InitializeComponent();
            pAttributeContainer.Controls.Clear();
            pContainer.Controls.Clear();
            this.InitiateAttributes();
            this.InitiateGroups();

            // Resets the shared session flag once this form has read the current attribute set.
            UserProfile.Instance.SessionData.AttributeCollectionDirty = false;
        }

        private void InitiateAttributes()
        {
            //get all picklists (saving them in a dictionary so the server doesn't need to be hit every time we get a picklist)
            foreach (var picklist in ApplicationFacade.GetAllAttributePickLists())
            {
                // Guards against a repeated picklist id; the first occurrence is kept and fetched
                // once.
                if (!this._picklists.ContainsKey(picklist.PicklistID))
                {
                    this._picklists.Add(picklist.PicklistID, ApplicationFacade.GetAttributeListValues(picklist.PicklistID));
                }
            }

            List<RuleModule> rulemodules = UserProfile.Instance.SessionData.LicensedModules;
            // Rebuilt per form from the session's licensed modules; Dictionary.Add throws if two
            // modules share an Id.
            this._ruleModuleImages = new Dictionary<int, Image>();
            _ruleModuleNames = new Dictionary<int, string>();
            foreach (var rulemodule in rulemodules)
            {
                _ruleModuleImages.Add(rulemodule.Id, Utilities.Imaging.GetImageFromBytes(rulemodule.Icon));
                _ruleModuleNames.Add(rulemodule.Id, rulemodule.Name);
            }

            //get attribute controls
            foreach (var appAttribute in ApplicationFacade.GetAllAttributes())
            {
                List<AttributeListValue> thepicklist = null;
                // Only LIST attributes whose picklist was fetched get values; every other
                // attribute gets a null list.
                if (appAttribute.Datatype == AttributeDataType.LIST && appAttribute.PickListId != null && this._picklists.ContainsKey(appAttribute.PickListId.Value))
                {
                    thepicklist = this._picklists[appAttribute.PickListId.Value];
                }

                AttributeControl attributeControl = new AttributeControl(appAttribute, thepicklist) { Height = 30, Dock = DockStyle.Top };
                if (appAttribute.ModuleDependant)
                {
                    // Module-dependent attributes also get their own form; when it closes, its
                    // values come back through FormOnModulePropertiesFormClosed as previews on the
                    // control.
                    var form = new ModuleAttributesForm(appAttribute, thepicklist, rulemodules);
                    form.ModulePropertiesFormClosed += this.FormOnModulePropertiesFormClosed;
                    this._moduleAttributeForms.Add(form);
                    attributeControl.SetModuleForm(form);
                }

                _attributeControls.Add(attributeControl);
            }
            // Inject a fake one to the mix as the original source
            AttributeControl fake_one = new AttributeControl(
                new SingleAttribute()
                {
                    Datatype = AttributeDataType.STRING,
                    ModuleDependant = false,
                    Locked = true,
                    Name = "Source",
                    UniqueIdentifier = SourceAttributeToken,
                    IsSystem = true
                },
                null
                ) { Height = 30, Dock = DockStyle.Top, Name = SourceAttributeToken };
            // Added last so the read-only Source control ends up at the bottom of the list.
            _attributeControls.Add(fake_one);
            foreach (var control in this._attributeControls)
            {
                this.pAttributeContainer.Controls.Add(control);
                // With Dock Top, the control brought to front is docked last, so calling
                // BringToFront in list order stacks controls top to bottom in the same order as
                // the list.
                control.BringToFront();
            }

            if (this.pAttributeContainer.Controls.Count == 0)
            {
                this.pAttributeContainer.Controls.Add(
                    new Label
                    {
                        Text = Properties.Resources.You_have_no_custom_application_attributes,
                        Dock = DockStyle.Top,
                        AutoSize = false,
                        Padding = new Padding(15),
                        Size = new Size(10, 50),
                        ForeColor = SystemColors.GrayText
                    });
            }
        }

        /// <summary>
        /// Adds a module icon preview to the matching attribute control for every returned value
        /// that has a module id with a known icon; other values are ignored.
        /// </summary>
        private void FormOnModulePropertiesFormClosed(List<AttributeValue> attributeValues)
        {
            foreach (var attributeValue in attributeValues)
            {
                var attributeControl = _attributeControls.FirstOrDefault(o => o.UniqueIdentifier.Equals(attributeValue.UniqueIdentifier));
                if (attributeValue.ModuleID != null && _ruleModuleImages.ContainsKey(attributeValue.ModuleID.Value)
                    && attributeControl != null)
                {
                    attributeControl.AddModulePreview(attributeValue, _ruleModuleImages[attributeValue.ModuleID.Value]);
                }
            }
        }

        /// <summary>
        /// Builds the group tree in two passes: groups without ParentID become root nodes, then
        /// AddChildGroups attaches descendants under each root. Each node's Tag holds the group id
        /// as an int, which Save, GroupIds and FindGroupNode rely on.
        /// </summary>
        private void InitiateGroups()
        {
            //get all groups
            this._groups = ApplicationFacade.GetAllGroups(ApplicationGroupType.Group);

            //first show all parent nodes (nodes without a parent) and add in their child nodes (nodes who have parents)
            foreach (var group in this._groups.Where(g => !g.ParentID.HasValue))
            {
                this.tvGroups.Nodes.Add(new TreeNode(@group.Name) { Tag = @group.Id });
            }
            //add in child nodes
            foreach (TreeNode parentNode in this.tvGroups.Nodes)
            {
                this.AddChildGroups(parentNode);
            }
        }

        /// <summary>
        /// Scans all cached groups for those whose ParentID equals this node's id and recurses into
        /// each, so depth is unlimited. A group whose ParentID matches no node in the tree is never
        /// shown.
        /// </summary>
        private void AddChildGroups(TreeNode parentNode)
        {
            foreach (var group in this._groups.Where(g => (g.ParentID != null && g.ParentID.Equals((int)parentNode.Tag))))
            {
                TreeNode childNode = new TreeNode(@group.Name) { Tag = @group.Id };
                parentNode.Nodes.Add(childNode);
                this.AddChildGroups(childNode);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Rebuilt on every read from the controls' current state, so each access returns a new
        /// list.
        /// </summary>
        public List<AttributeValue> AttributeValues
        {
            get
            {
                //create the collection of AttributeValues to be returned (this will be the exact values you see on the attributes tab in the Properties Form window)
                List<AttributeValue> attributes = new List<AttributeValue>();
                //add the values for all the attribute controls (these will be the normal/readable attributes which there will always only be one of for each type per application)
                foreach (var attribute in this._attributeControls)
                {
                    // Skips the Source control and the set-all entry so they are never returned
                    // for saving.
                    if (!this.att_injected_exceptions.Contains(attribute.UniqueIdentifier))
                        attributes.AddRange(attribute.ReturnValues);
                }
                return attributes;
            }
        }

        public List<int> GroupIds
        {
            get
            {
                return this.CheckedNames(this.tvGroups.Nodes);
            }
        }

        /// <summary>
        /// Depth-first walk that lists a node before its descendants; a check on a parent does not
        /// imply its children. Example: root 1 checked, child 2 unchecked, grandchild 3 checked
        /// gives [1, 3].
        /// </summary>
        private List<int> CheckedNames(TreeNodeCollection theNodes)
        {

            List<int> groupIds = new List<int>();

            foreach (TreeNode node in theNodes)
            {
                if (node.Checked)
                    groupIds.Add(((int)node.Tag));
                groupIds.AddRange(this.CheckedNames(node.Nodes));
            }

            return groupIds;

        }
        #endregion

        #region Saving & Loading

        /// <summary>
        /// Applies the form to every given application: negative picklist or RAG values delete that
        /// attribute, the rest are written in one bulk call, the alias is set only for a single
        /// application, and only groups the user toggled are changed. Dirty tracking is reset
        /// afterwards.
        /// </summary>
        public void Save(List<int> applicationids)
        {
            //first set the new attribute values (taking in consideration deleting necessary attributes for which the values aren't present)
            foreach (var appId in applicationids)
            {
                // AttributeValues is rebuilt from the controls for every application id; the
                // delete set is the same each time.
                foreach (var attValue in this.AttributeValues)
                {
                    // A negative value marks the attribute for deletion. Example: PickValueId -1
                    // deletes it for each application and keeps it out of the bulk set below.
                    if (((attValue.PickValueId != null && attValue.PickValueId < 0) || (attValue.RagValue != null && attValue.RagValue < 0)))
                    {
                        ApplicationFacade.DeleteSingleAttributeValue(new AttributeValue { UniqueIdentifier = attValue.UniqueIdentifier, StickyApplicationID = appId });
                    }

                }
            }
            List<AttributeValue> attributeValues = new List<AttributeValue>();
            foreach (var attValue in this.AttributeValues)
            {
                // Exact complement of the delete test above, so each value is either deleted or
                // written, never both.
                if (!((attValue.PickValueId != null && attValue.PickValueId < 0) || (attValue.RagValue != null && attValue.RagValue < 0)))
                {
                    attributeValues.Add(attValue);
                }
            }
            // Alias details only exist after Load(Application) and only apply when exactly one
            // application is saved; otherwise the alias is left unchanged.
            if (applicationids.Count == 1 && this.SingleAttributeDetails != null)
            {
                if (this.SingleAttributeDetails.IsAliased)
                {
                    ApplicationFacade.SetApplicationAlias(applicationids[0], SingleAttributeDetails.AliasName, SingleAttributeDetails.AliasManufacturer, SingleAttributeDetails.AliasVersion);
                }
                else
                {
                    ApplicationFacade.ClearApplicationAlias(applicationids[0]);
                }
            }
                
            // The bulk call is skipped when every value was a deletion or there were none.
            if (attributeValues.Count > 0)
            {
                ApplicationFacade.SetSingleAttributeValuesInBulk(attributeValues, new List<int>(applicationids));
            }

            //now set the groups for all applications!
            foreach (TreeNode treeNode in this.tvGroups.Nodes)
            {
                this.SaveGroupsRecursive(treeNode, applicationids);
            }
            this._isGroupsDirty = false;
            this._dirtyGroupIds.Clear();
        }

        /// <summary>
        /// Only nodes whose id was toggled by the user are written; the current check state decides
        /// add or remove. Example: checking then unchecking group 5 leaves 5 in the dirty set, so
        /// the applications are removed from it. Untouched groups keep their existing memberships.
        /// </summary>
        private void SaveGroupsRecursive(TreeNode treeNode, List<int> applicationids)
        {
            if (this._isGroupsDirty && this._dirtyGroupIds.Contains((int)treeNode.Tag))
            {
                if (treeNode.Checked)
                    ApplicationFacade.AddApplicationsToGroup((int)treeNode.Tag, applicationids.ToArray());
                else
                    ApplicationFacade.RemoveAppsFromGroup((int)treeNode.Tag, applicationids.ToArray());
            }
            foreach (TreeNode node in treeNode.Nodes)
            {
                this.SaveGroupsRecursive(node, applicationids);
            }
        }

        /// <summary>
        /// Used with import data: values are shown with the import look, the window title becomes
        /// the name, and the Source control shows the path.
        /// </summary>
        public void Load(List<AttributeValue> values, IEnumerable<int> groupids, string name, string path)
        {
            Text = name;
            Load(values, groupids, true);
            // Runs after the other values load, so the path always wins for the Source control.
            _attributeControls.FirstOrDefault(o => o.UniqueIdentifier.Equals(SourceAttributeToken)).SetValue(null, path);
        }

        /// <summary>
        /// Only sets the title when one or no application is given; with more than one it shows the
        /// multiple-application summary and lets it decide whether the group tree is visible.
        /// </summary>
        public void Load(List<Application> applications)
        {
            this.Text = Properties.Resources.Multiple_applications;
            if (applications.Count > 1)
            {
                pContainer.Controls.Clear();
                this._multipleAttributeDetails = new ApplicationMultipleControl(applications) { Dock = DockStyle.Fill };
                pContainer.Controls.Add(this._multipleAttributeDetails);
                this.tvGroups.Visible = this._multipleAttributeDetails.ShowGroups;
            }
        }

        /// <summary>
        /// Shows the single-application details and its source, then loads the stored attribute
        /// values and group memberships. Example: manufacturer "Maker", product "Tool", version
        /// "2.0" gives the title "Maker Tool 2.0".
        /// </summary>
        public void Load(Application application)
        {
            this.Text = string.Format("{0} {1} {2}", application.Manufacturer, application.ProductName, application.VersionString);
            pContainer.Controls.Clear();
            this.SingleAttributeDetails = new ApplicationSingleControl(application) { Dock = DockStyle.Top };
            pContainer.Controls.Add(SingleAttributeDetails);
            tvGroups.Visible = true;

            // Load the source
            AttributeControl source = _attributeControls.FirstOrDefault(o => o.UniqueIdentifier.Equals(SourceAttributeToken));
            if (source != null)
            {
                source.SetValue(null, application.OriginalSourceFile);
            }

            // Loads with fromImport false, so values show with the normal editing look.
            Load(
                ApplicationFacade.GetAttributeValuesForApplication(application.Id),
                ApplicationFacade
                    .GetApplicationGroups(application.Id, ApplicationGroupType.Group)
                    .Select(o => o.Id),
                false
                );
        }

        /// <summary>
        /// Loads all attribute values, this occures in two cases, when the FP is used for importing purposes, and thus the values should be loaded with a 'fadeout color',
        /// the second case is when the FP is used for editing only - the windows should be fully opaque.
        /// </summary>
        private void Load(IEnumerable<AttributeValue> attributeValues, IEnumerable<int> groups, bool fromImport)
        {
            // With null values the method returns before checking groups as well.
            if (attributeValues == null)
                return;
            foreach (var attributeValue in attributeValues)
            {
                var attributeControl = _attributeControls.FirstOrDefault(o => o.UniqueIdentifier.Equals(attributeValue.UniqueIdentifier));
                // Module-dependent values skip the main control; any value carrying a module id
                // also goes to its module form and, when the module has an icon, becomes a
                // preview.
                if (!attributeValue.ModuleDependant)
                {
                    if (attributeControl != null)
                        attributeControl.SetValue(null, attributeValue.TextValue, attributeValue.FloatValue, attributeValue.BoolValue,
                                                  attributeValue.PickValueId, attributeValue.DateValue, attributeValue.RagValue, fromImport);
                }

                if (attributeValue.ModuleID != null)
                {
                    var moduleForm = _moduleAttributeForms.FirstOrDefault(o => o.UniqueIdentifier.Equals(attributeValue.UniqueIdentifier));
                    if (moduleForm != null)
                        moduleForm.SetValue(attributeValue, fromImport);
                    if (attributeValue.ModuleID != null && _ruleModuleImages.ContainsKey(attributeValue.ModuleID.Value) && attributeControl != null)
                    {
                        attributeControl.AddModulePreview(attributeValue, _ruleModuleImages[attributeValue.ModuleID.Value]);
                    }
                }
            }
            // Setting Checked from code raises AfterCheck with action Unknown, so loaded groups
            // are not marked dirty. Ids without a node are ignored.
            foreach (var groupId in groups)
            {
                TreeNode node = FindGroupNode(groupId);
                if (node != null)
                    node.Checked = true;
            }
        }

        /// <summary>
        /// Depth-first search below one node; returns the first node whose Tag equals the id.
        /// </summary>
        TreeNode FindGroupNode(TreeNode groundNode, int groupId)
        {
            if (groundNode == null)
                return null;

            // Tag holds a boxed int, so Equals compares the group id by value.
            if (groundNode.Tag.Equals(groupId))
                return groundNode;

            //search in its child nodes if it has any
            foreach (TreeNode childnode in groundNode.Nodes)
            {
                var virtuallyFoundNode = FindGroupNode(childnode, groupId);
                if (virtuallyFoundNode != null)
                    return virtuallyFoundNode;
            }
            return null;
        }

        /// <summary>
        /// Searches every root in order and returns the first match, or null when the id is not in
        /// the tree.
        /// </summary>
        TreeNode FindGroupNode(int groupId)
        {
            foreach (TreeNode node in tvGroups.Nodes)
            {
                var virtuallyFoundNode = FindGroupNode(node, groupId);
                if (virtuallyFoundNode != null)
                    return virtuallyFoundNode;
            }
            return null;
        }

        #endregion

        #region Control events
        /// <summary>
        /// Sets OK before closing so the FormClosing handler keeps the entered values.
        /// </summary>
        private void btnOk_Click_1(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Resets all attribute controls, module forms and group checks, drops the dirty tracking,
        /// and removes the single or multiple detail view so no values remain in this instance.
        /// </summary>
        public void ClearValues()
        {
            foreach (var control in this._attributeControls)
            {
                control.ClearValue();
            }
            foreach (var form in this._moduleAttributeForms)
            {
                form.ClearValues();
            }

            //clear the groups
            foreach (TreeNode treeNode in this.tvGroups.Nodes)
            {
                this.ClearGroupsRecursive(treeNode);
            }
            this._isGroupsDirty = false;
            this._dirtyGroupIds.Clear();

            pContainer.Controls.Clear();
            this.SingleAttributeDetails = null;
            this._multipleAttributeDetails = null;
        }

        private void ClearGroupsRecursive(TreeNode treeNode)
        {
            // A Checked change from code reaches AfterCheck with action Unknown, so clearing does
            // not mark groups dirty.
            treeNode.Checked = false;
            foreach (TreeNode node in treeNode.Nodes)
            {
                this.ClearGroupsRecursive(node);
            }
        }

        private void PropertiesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Leaves the attributes tab selected whenever the form closes.
            this.tabGeneral.SelectTab(this.attributesTab);

            // Any close other than OK, including Cancel and the window close box, discards the
            // entered values.
            if (this.DialogResult != DialogResult.OK)
            {
                this.ClearValues();
            }
        }

        private void tvGroups_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Only user clicks or key presses are recorded; changes made from code arrive with
            // action Unknown and are ignored, so Save writes only the groups the user toggled.
            if (e.Action != TreeViewAction.Unknown)
            {
                this._isGroupsDirty = true;
                this._dirtyGroupIds.Add((int)e.Node.Tag);
            }
        }
        #endregion
    }
}
