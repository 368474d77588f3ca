/*
 * Lets the user view, add, edit and delete application attributes in a grid and manage attribute
 * pick lists in a list view, holding changes locally until SaveSettings sends them through
 * ApplicationFacade. LoadSettings fetches attributes and lists, tags each grid row with a
 * LocalAttributeDetails and each list item with a LocalAttributeList, and keeps the fetched lists
 * and their values in _fetched_lists as a snapshot. Until saving, edits only mark state: a deleted
 * attribute becomes a hidden row, a new one is keyed in _addAttributeData, an edited one is
 * recorded in _changedUniqueIdentifiers, and new or renamed names carry a trailing '*'.
 * SaveSettings walks the grid to delete, add or update attributes, then compares the list view
 * with the snapshot to create, rename, change or delete lists and their values. LoadSettings must
 * run before any save or toolbar action, because it creates the tracking collections those paths
 * use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BriveTor.ASM.Applications;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using BriveTor.ASM.Properties;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Settings.Application_Attributes;
using BriveTor.ASM.Settings.Controls;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.Client;
using BriveTor.ASM.Settings;
using ListView = System.Windows.Forms.ListView;
using Application = System.Windows.Forms.Application;


namespace BriveTor.ASM.Settings
{
    public partial class ApplicationAttributes : BaseSettingsControl, ISettingsControl
    {
        /// <summary>
        /// Placeholder text for a list created from the lists toolbar; the label edit that starts
        /// at once replaces it.
        /// </summary>
        private const string _newList = "<New List>";
        
        /// <summary>
        /// Attributes from the last LoadSettings; loadIntoMembers reads their datatypes.
        /// </summary>
        private List<SingleAttribute> 
            _fetched = 
                new List<SingleAttribute>();

        /// <summary>
        /// Each datatype seen among fetched attributes, once, in first-seen order; the shown code
        /// only appends to it, so repeated loads add to what is already there.
        /// </summary>
        private readonly List<AttributeDataType> 
            _attr_types = 
                new List<AttributeDataType>();

        /// <summary>
        /// Snapshot of the lists as fetched, keyed by the AttributeList object, with their values.
        /// Saving compares the list view with it to find new, changed and deleted lists. Lookups
        /// match because RefreshLists puts the same AttributeList instance into each item's tag.
        /// </summary>
        private Dictionary<AttributeList, List<AttributeListValue>> _fetched_lists;

        /// <summary>
        /// Lists fetched in LoadSettings; form_OnFinished appends the wizard's new list to it.
        /// </summary>
        private List<AttributeList> _attributeLists;

        /// <summary>
        /// Tag of the list item picked most recently in lvLists_SelectedIndexChanged.
        /// </summary>
        private LocalAttributeList _currentselectedlist = new LocalAttributeList();

        /// <summary>
        /// Backing store for GetAllAttributeNamesonGrid; RecordNewAttributeName also appends to it.
        /// </summary>
        private readonly List<string> attributeNamesOnGrid = new List<string>();
       
        /// <summary>
        /// Wizard opened by the Create action of the attribute toolbar; form_OnFinished reads its
        /// result and then disposes it.
        /// </summary>
        private AttributeCreate newAttributeWizard;

        /// <summary>
        /// Unique identifiers of attributes edited through AttributeEdit, waiting for
        /// UpdateSingleAttribute during save; LoadSettings creates it again on each load.
        /// </summary>
        private List<string> _changedUniqueIdentifiers;

        /// <summary>
        /// Wizard results for attributes added since load, keyed by unique identifier. A row whose
        /// identifier is a key here is what makes SaveSettings call AddSingleAttribute for it.
        /// </summary>
        private Dictionary<string, AttributeData> _addAttributeData;

        /// <summary>
        /// Rebuilds the name list on every read from visible rows only, so attributes deleted in
        /// the UI free their names for the wizard. Names come from the tagged SingleAttribute, not
        /// the cell text, so the '*' shown on a new row is not included. The shared field is
        /// returned, so the next read clears what an earlier caller holds.
        /// </summary>
        private List<string> GetAllAttributeNamesonGrid
        {
            get
            {
                // Clearing first drops the names RecordNewAttributeName appended, so the result
                // reflects only the current rows.
                attributeNamesOnGrid.Clear();

                foreach (DataGridViewRow row in grid.Rows)
                {
                    // A hidden row is an attribute deleted in this session and not yet saved.
                    if (!row.Visible)
                        continue;
                    var attdetails = (row.Tag as LocalAttributeDetails);
                    attributeNamesOnGrid.Add(attdetails.singleattribute.Name);
                }
                return attributeNamesOnGrid;
            }
        }

        /// <summary>
        /// Passes the panel title, settings context and help mapping to the base settings control.
        /// </summary>
        public ApplicationAttributes()
            : base("Application Attributes", SettingsContext.ApplicationAttributes, HelpMapping.ApplicationAttributes)

        {
            InitializeComponent();

          
            // The second toolbar edits a list's values, so its edit button gets matching text.
            galnorioCrudToolStrip2.SetEditText("Edit values...");

            // Edit and Delete start disabled on both toolbars; the selection handlers enable them
            // once a row or list is picked.
            galnorioCrudToolStrip2.EnableDelete = false;
            galnorioCrudToolStrip2.EnableEdit = false;
            galnorioCrudToolStrip1.EnableDelete = false;
            galnorioCrudToolStrip1.EnableEdit = false;

            // Subscribing to its own event means every raise of ApplicationsDirtied also sets
            // AttributesDirty.
            ApplicationsDirtied += ApplicationAttributes_ApplicationsDirtied;

            //used to stop the value "1" appearing in empty cells
            cSystem.DefaultCellStyle.NullValue = null;
            cReportDependant.DefaultCellStyle.NullValue = null;
            // Double-clicking a selected list opens its value editor, the same as the toolbar's
            // Edit action.
            lvLists.MouseDoubleClick += new MouseEventHandler((sender, args) =>
                                                                  {
                                                                      if (lvLists.SelectedItems.Count > 0)
                                                                          {
																			 EditSelectedList();
                                                                          }
                                                                  });
        }

        /// <summary>
        /// Keeps AttributesDirty in step with each raise of ApplicationsDirtied.
        /// </summary>
        void ApplicationAttributes_ApplicationsDirtied(object sender, EventArgs e)
        {
            AttributesDirty = true;
        }

        /// <summary>
        /// Applies each grid row's pending change and then saves the lists. A hidden row is deleted
        /// on the server; a row keyed in _addAttributeData is created, its wizard list built if one
        /// was asked for, and its pick list assigned; a row in _changedUniqueIdentifiers is
        /// updated. One row can be both added and updated in the same pass. Exceptions from
        /// attribute work reach the caller, while errors from list saving are shown and not
        /// rethrown.
        /// </summary>
        public bool SaveSettings()
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Every row is expected to carry a LocalAttributeDetails tag, set by LoadSettings
                // or form_OnFinished.
                LocalAttributeDetails info = (LocalAttributeDetails) row.Tag;
                SingleAttribute att = info.singleattribute;

                // The pending add and edit entries are dropped along with the server delete, and
                // continue skips the checks below, so the attribute is not added or updated after
                // being deleted.
                if (!row.Visible)
                {
                    ApplicationFacade.DeleteSingleAttribute(att.UniqueIdentifier);
                    if (_addAttributeData.ContainsKey(att.UniqueIdentifier))
                        _addAttributeData.Remove(att.UniqueIdentifier);

                    _changedUniqueIdentifiers.Remove(att.UniqueIdentifier);
                    UserProfile.Instance.SessionData.AttributeCollectionDirty = true;
                    continue;
                }

                // Only attributes added through the wizard since the last load are keys here.
                if (_addAttributeData.ContainsKey(att.UniqueIdentifier))
                {
                    // A name already used as a column on the application list screen aborts the
                    // whole save, and rows after this one are left untouched.
                    if (UserProfile.Instance.SessionData.CurrentApplicationListColumns.Contains(att.Name))
                    {
                        throw new Exception(
                            $"Cannot create an attribute with the name of \"{att.Name}\". There is either another attribute already named \"{att.Name}\" " +
                            "or it is a reserved column name in the application list screen.");
                    }

                    // With an empty identifier the rest of this row is skipped; the attribute
                    // stays in _addAttributeData and is tried again on the next save unless
                    // LoadSettings runs first.
                    string assignedUniqueIdentifier = ApplicationFacade.AddSingleAttribute(att);
                    if (assignedUniqueIdentifier == String.Empty)
                        continue;
                    // The new AttributeID is found by fetching all attributes and matching the
                    // assigned identifier; First throws if none matches.
                    int attid = ApplicationFacade.GetAllAttributes().First(o => o.UniqueIdentifier == assignedUniqueIdentifier).AttributeID;
                    att.AttributeID = attid;

                    // The wizard asked for a new list, so the list-view item flagged
                    // CreatedByAttributeWizard with the same list name supplies the values to
                    // create.
                    if (info.createnewlist)
                    {
                        LocalAttributeList fetched = null;

                        foreach (ListViewItem item in lvLists.Items)
                        {
                            var fetcheditem = item.Tag as LocalAttributeList;

                            if (fetcheditem == null) continue;

                            if (!fetcheditem.CreatedByAttributeWizard) continue;

                            if (!info.attributelist.Name.Equals(fetcheditem.List.Name)) continue;

                            fetched = fetcheditem;
                            break;
                        }

                        // If no such item is left, the attribute is skipped with a message and
                        // stays pending.
                        if (fetched == null)
                        {
                            MessageBox.Show("Cannot save attribute list without associated list",
                                            "This attribute will not be saved.", MessageBoxButtons.OK,
                                            MessageBoxIcon.Asterisk);
                            continue;
                        }

                        bool createlist = true;

                        // CreateAttributeList returning -1 aborts the save.
                        int id =
                            ApplicationFacade.CreateAttributeList(info.attributelist.Name, "");
                        if (id == -1) throw new Exception("Unable to fetch newly created list id");
                        // Both the local wrapper and its AttributeList take the new id.
                        fetched.PickListID = fetched.List.PicklistID = id;


                        var itemsinlist = fetched.Values;


                        if (!createlist)
                            continue;

                        // Each wizard value is added to the new list, then the attribute is
                        // pointed at it.
                        AddItemsToList(itemsinlist, id);
                        att.PickListId = id; // rebind to the new attribute list
                    }

                    // PickListId.Value throws when a LIST attribute has no list id; any failure
                    // here is rethrown wrapped with the attribute name.
                    if (att.Datatype == AttributeDataType.LIST)
                    {
                        try
                        {
                            ApplicationFacade.AssignAttributePickList(att.PickListId.Value, att.UniqueIdentifier);
                        }
                        catch (Exception innerex)
                        {
                            throw new Exception(string.Format("Unable to create list type for attribute {0}", att.Name), innerex);
                        }

                    }

     
                    // Removing the add entry means a later save treats this row as an existing
                    // attribute.
                    _addAttributeData.Remove(att.UniqueIdentifier);
                    UserProfile.Instance.SessionData.AttributeCollectionDirty = true;
                }

                // Edits recorded by OpenEdit are sent using the attribute held in the row's tag.
                if (_changedUniqueIdentifiers.Contains(att.UniqueIdentifier))
                {
                    ApplicationFacade.UpdateSingleAttribute(att);
                    _changedUniqueIdentifiers.Remove(att.UniqueIdentifier);
                    UserProfile.Instance.SessionData.AttributeCollectionDirty = true;
                }
            }

            {
                // Starts true, so the method returns true even when list saving throws.
                var refresh = true;
                try
                {
                    refresh = SaveAttributeLists();
                }
                catch (Exception ex)
                {
                    // List errors are reported here and not rethrown, so attribute changes already
                    // sent stay in place and the application screen is still refreshed.
                    MessageBox.Show(ex.Message, "Error saving attribute lists", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                RefreshApplicationListScreen();
                return refresh;
            }
        }

        /// <summary>
        /// Asks the open ASMParent form to refresh its ApplicationForm view. Only a
        /// NullReferenceException is caught and logged as a warning; other exceptions, including
        /// those from Single, reach the caller of SaveSettings.
        /// </summary>
        private void RefreshApplicationListScreen()
        {
            try
            {
                ASMParent instance =
                    Application.OpenForms.OfType<ASMParent>().Single();

                instance.RefreshView(typeof(ApplicationForm), false);
            }
            catch (NullReferenceException ex)
            {
                Logger.Warning(
                    "New/updated or deleted attributes detected but unable to refresh application screen. Error: %s",
                    new object[] { ex.Message });
            }
        }

        /// <summary>
        /// Sends each value to the given list, first writing the list id into PickvalueID and then
        /// passing that field as the list id. Example: values "Red" and "Blue" with list 42 both
        /// end with PickvalueID 42 and are added to list 42.
        /// </summary>
        private static void AddItemsToList(List<AttributeListValue> items_to_be_created, int pick_list_id)
        {
            foreach (var item in items_to_be_created)
            {
                item.PickvalueID = pick_list_id;
                ApplicationFacade.AddAttributeListItem(item.PickvalueID, item.Value);
            }
        }

        /// <summary>
        /// Applies every list change for real, with no dry run; the change count is discarded and
        /// true is returned.
        /// </summary>
        private bool SaveAttributeLists()
        {
            int changes;
            ProcessAllAttributeListChanges(false, out changes);

            return true;
        }

        /// <summary>
        /// Case-insensitive membership test made by upper-casing both strings, so "Alpha" matches
        /// "ALPHA".
        /// </summary>
        private bool DoesListTextExist(IEnumerable<string> thelist, string listtext)
        {
            foreach (string s in thelist)
            {
                if (s.ToUpper() == listtext.ToUpper())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns, in list-view order, each item text that repeats an earlier one, compared
        /// case-insensitively; texts "A", "a", "A" give "a", "A". The trailing '*' counts, so
        /// "Sizes*" and "Sizes" are different.
        /// </summary>
        public List<string> ListDuplicatesExist()
        {
            List<string> listofexisitingname = new List<string>();
            List<string> listofduplicates = new List<string>();

            foreach (ListViewItem listitem in lvLists.Items)
            {
                if (!DoesListTextExist(listofexisitingname, listitem.Text))
                {
                    listofexisitingname.Add(listitem.Text);
                }
                else
                {
                    listofduplicates.Add(listitem.Text);
                }

            }

            return listofduplicates;
        }

        /// <summary>
        /// Renames repeated list texts in place by appending " copy N", with N the smallest value
        /// from 1 to 899 not already met. Example: "Sizes", "Sizes", "Sizes" become "Sizes", "Sizes
        /// copy 1", "Sizes copy 2". Only names met earlier in the loop are checked, so "Sizes",
        /// "Sizes", "Sizes copy 1" gives the third item "Sizes copy 1 copy 1".
        /// </summary>
        public void EnsureListUniqueness()
        {
            List<string> listofexisitingname = new List<string>();
            foreach (ListViewItem listitem in lvLists.Items)
            {
                if (!DoesListTextExist(listofexisitingname, listitem.Text))
                {
                    listofexisitingname.Add(listitem.Text);
                    continue;
                }

                var listtext = "";
                for (var postfix = 1; postfix < 900; postfix++)
                {
                    listtext = listitem.Text + " copy " + postfix.ToString(); //increment by 1 till we find a unique name
                    if (DoesListTextExist(listofexisitingname, listtext) == false) // if the text does not exist make it 
                    {
                        listofexisitingname.Add(listtext);
                        break;
                    }
                }
                // If every suffix up to 899 is taken, the item keeps the last name tried, ending
                // in " copy 899".
                listitem.Text = listtext;
            }
        }

        /// <summary>
        /// Compares each list item with the snapshot and, unless dry_run is set, applies the
        /// difference, counting changes. Items with a List take the new-list or modification path;
        /// items without one are created when they hold values. Wizard-created items with a List
        /// are left to SaveSettings. Deletions are processed with dry_run false whatever the
        /// argument is.
        /// </summary>
        private void ProcessAllAttributeListChanges(bool dry_run, out int changes)
        {
            changes = 0;

            foreach (ListViewItem listviewitem in lvLists.Items)
            {
                // Items whose name is blank once the trailing '*' is removed are skipped and not
                // saved.
                if (string.IsNullOrWhiteSpace(IgnoreModifiedCharacter(listviewitem.Text)))
                    continue;
                if (string.IsNullOrEmpty(IgnoreModifiedCharacter(listviewitem.Text)))
                    continue;

                LocalAttributeList local = listviewitem.Tag as LocalAttributeList;

                var embedded_actuallist = local.List;

                if (embedded_actuallist != null)
                {
                    // Wizard-created lists are saved by SaveSettings together with their
                    // attribute, not here.
                    if (!local.CreatedByAttributeWizard)
                    {
                        // Is it a new attribute list?


                        if (!_fetched_lists.ContainsKey(embedded_actuallist))
                        {
                            // A List that is not a snapshot key was added in this session, so it
                            // is created on the server and counted.
                            if (!dry_run)
                            {
                                CreatePickList(embedded_actuallist.Name, embedded_actuallist.Description, listviewitem.SubItems);
                            }
                            changes++;
                            continue;
                        }

                        // If it's not new, has it been modified?
                        changes += DetectModifications(embedded_actuallist, listviewitem, local, dry_run);
                    }
                }
                else if (local.Values.Count > 0)
                {
                    // It's a list that was created by the attribute wizard but since then the selected list in the wizard was changed via the attribute settings.
                    if (!dry_run)
                    {
                        // Creates the list under the item text without its trailing '*', adds each
                        // value held in the tag, and binds the tag to the new list.
                        AttributeList al = CreatePickList(listviewitem.Text, "", listviewitem.SubItems);
                        local.List = al;
                        foreach (var listitem in local.Values)
                        {
                            ApplicationFacade.AddAttributeListItem(al.PicklistID, listitem.Value);
                        }
                    }
                    changes++;
                    continue;
                }
            }

            // Were there any deletions?
            changes += ProcessListDeletions(false);

            // Marks the session's attribute collection dirty only when changes were applied.
            if (changes > 0 && !dry_run)
                UserProfile.Instance.SessionData.AttributeCollectionDirty = true;
        }

        /// <summary>
        /// For a fetched list, applies a rename, then value deletions, modifications and additions
        /// in that order, and sums their counts. Deletions take missing values out of the snapshot
        /// first, so modifications compare only values still present. Additions act on values whose
        /// PickvalueID is -1. The rename is sent even when dry_run is set.
        /// </summary>
        private int DetectModifications(AttributeList embedded_actuallist, ListViewItem listviewitem, LocalAttributeList local, bool dry_run)
        {
            int modified = 0;

            // Callers have already checked this, so a list missing from the snapshot simply
            // reports no change.
            if (_fetched_lists.ContainsKey(embedded_actuallist))
            {
                bool nameChanged = ProcessListNameChanges(listviewitem, embedded_actuallist);
                if (nameChanged)
                {
                    modified++;
                }
                var embedded_actualitems = local.Values;
                var fetched_actualitems = _fetched_lists[embedded_actuallist];
                
                modified += ProcessListValueDeletions(fetched_actualitems, embedded_actualitems, local, dry_run);
                modified += ProcessListValueModifications(fetched_actualitems, embedded_actualitems, dry_run);
                modified += ProcessListValueAdditions(embedded_actualitems, fetched_actualitems, local, dry_run);

            }
            return modified;
        }

        /// <summary>
        /// Lists in the snapshot that are no longer in the list view, such as those removed by
        /// DeleteSelectedList, are deleted on the server. Failures are collected instead of thrown,
        /// so one failed delete does not stop the rest, and all messages appear in one box. Failed
        /// deletes still count toward the total.
        /// </summary>
        private int ProcessListDeletions(bool dry_run)
        {
            List<Exception> exceptions = new List<Exception>();

            var total_deletions = 0;
            IEnumerable<AttributeList> deleted_lists = _fetched_lists.Keys.Except(ListsInListView(lvLists));
            foreach (var badlist in deleted_lists)
            {

                if (!dry_run)
                {
                    try
                    {
                        ApplicationFacade.DeleteAttributeList(badlist.PicklistID);
                    }
                    catch (Exception ex)
                    {
                        exceptions.Add(ex);
                    }
                }

                total_deletions++;
            }

            if (exceptions.Count > 0)
            {
                string masterMessage = "";
                foreach (Exception ex in exceptions)
                {
                    masterMessage += ex.Message + Environment.NewLine + Environment.NewLine;
                }

                MessageBox.Show("There were errors deleting the selected lists:" + masterMessage ,
                    "There was a problem deleting the selected lists", MessageBoxButtons.OK, MessageBoxIcon.Warning);


            }
            return total_deletions;
        }

        /// <summary>
        /// Compares the item text with the stored name. When they differ, it sends the text without
        /// trailing '*' and keeps the description; stored "Colours" with item "Colors*" sends
        /// "Colors". The stored name then keeps the text as shown, star included. A text made only
        /// of stars is ignored and returns false.
        /// </summary>
        private static bool ProcessListNameChanges(ListViewItem listviewitem, AttributeList embedded_actuallist)
        {
            var renaming = false;
            
            //Has name changed
            if (!listviewitem.Text.Equals(embedded_actuallist.Name))
            {
                if (!string.IsNullOrEmpty(listviewitem.Text.TrimEnd(new char[] { '*' })))
                {
                    ApplicationFacade.UpdateAttributeList(
                        embedded_actuallist.PicklistID,
                        listviewitem.Text.TrimEnd(new char[] { '*' }),
                        embedded_actuallist.Description);

                    embedded_actuallist.Name = listviewitem.Text;
                    renaming = true;
                }
            }
            return renaming;
        }

        /// <summary>
        /// Adds GUI values whose PickvalueID is -1 to the list, storing the new id and, when Order
        /// is not -1, setting the order. It iterates over a copy of the GUI sequence. A new value
        /// whose text exactly matches a server value throws, which stops the save of later values
        /// and lists; SingleOrDefault also throws if the server list holds that text twice.
        /// </summary>
        private static int ProcessListValueAdditions(IEnumerable<AttributeListValue> gui, List<AttributeListValue> db, LocalAttributeList local, bool dry_run)
        {
            List<AttributeListValue> gui_list = new List<AttributeListValue>(gui);

            int changes = 0;
                        
            for (int index = 0; index < gui_list.Count; index++)
            {
                var each = gui_list[index];
                if (each.PickvalueID != -1)
                    continue;

                var matching = db.SingleOrDefault(item => item.Value == each.Value);
                if (matching == null)
                {
                    if (!dry_run)
                    {
                        each.PickvalueID = ApplicationFacade.AddAttributeListItem(local.PickListID, each.Value);
                        if (each.Order != -1)
                        {
                            ApplicationFacade.SetAttributeListValueOrder(each.PickvalueID, each.Order);
                        }
                    }
                    changes++;
                    continue;
                }
                throw new Exception("Cant add the duplicate items in the database.");

            }
            return changes;
        }

        /// <summary>
        /// For each server value, finds the GUI value with the same PickvalueID and sends any
        /// changed text or order, then copies it into the snapshot so a repeat save sees no
        /// difference. One value can add two changes, one for text and one for order. Server values
        /// with no GUI match are left to the deletion step.
        /// </summary>
        private static int ProcessListValueModifications(IEnumerable<AttributeListValue> db, List<AttributeListValue> gui, bool dry_run)
        {
            var total_diffs = 0;
            foreach (AttributeListValue item in db)
            {
                var matching = gui.SingleOrDefault(each => each.PickvalueID == item.PickvalueID);

                if (matching == null)
                    continue;

                if (item.Value != matching.Value)
                {
                    if (!dry_run)
                    {
                        ApplicationFacade.UpdateAttributeListItem(matching.PickvalueID, matching.Value);
                        item.Value = matching.Value;
                    }

                    total_diffs++;
                }

                if (item.Order != matching.Order)
                {
                    if (!dry_run)
                    {
                        ApplicationFacade.SetAttributeListValueOrder(matching.PickvalueID, matching.Order);
                        item.Order = matching.Order;
                    }

                    total_diffs++;
                }
            }

            return total_diffs;
        }

        /// <summary>
        /// Deletes each server value whose PickvalueID has no GUI match and removes it from the
        /// snapshot after the loop, because removing from db while iterating it would throw. If the
        /// GUI holds no values, the whole list is deleted as one more change: server [A, B] with
        /// GUI [] deletes A, B and the list, three changes.
        /// </summary>
        private static int ProcessListValueDeletions(List<AttributeListValue> db, List<AttributeListValue> gui, LocalAttributeList local, bool dry_run)
        {
            int changes = 0;
            // Were there any deletions of list values?

            List<AttributeListValue> deleted = new List<AttributeListValue>();

            foreach (AttributeListValue item in db)
            {
                var each1 = item;

                AttributeListValue matching = gui.SingleOrDefault(
                    where => where.PickvalueID == each1.PickvalueID);


                var not_found = matching == null;

                if (!not_found) continue;

                if (!dry_run)
                {
                    ApplicationFacade.DeleteAttributeListItem(item.PickvalueID);
                    if (!deleted.Contains(item))
                        deleted.Add(item);
                }
                changes++;
            }

            foreach (var item in deleted)
            {
                db.Remove(item);
            }

            // Was the whole list deleted in the GUI?
            if (gui.Count == 0)
            {
                if (!dry_run)
                    ApplicationFacade.DeleteAttributeList(local.PickListID);
                changes++;
            }

            return changes;
        }

        /// <summary>
        /// Creates the list on the server under the name without its trailing '*' and returns an
        /// AttributeList holding the assigned id, name and description.
        /// </summary>
        private AttributeList CreatePickList(string name, string desc, ListViewItem.ListViewSubItemCollection subitems)
        {
            name = IgnoreModifiedCharacter(name);
            int id = ApplicationFacade.CreateAttributeList(name, desc);
            var al = new AttributeList { Name = name, Description = desc, PicklistID = id };

            var items = subitems[0].ToString().Split(new[] { ',' });
            for (var i = 0; i < items.Length - 1; i++)
            {
                var item = new AttributeListValue { Value = items[i], Order = i, PickvalueID = id };
                ApplicationFacade.AddAttributeListItem(id, item.Value);
            }
            return al;
        }

        #region Required attribute

        /// <summary>
        /// Removes every trailing '*', the marker on names created or edited in this session, so
        /// "Tags**" becomes "Tags"; other names are returned unchanged.
        /// </summary>
        private static string IgnoreModifiedCharacter(string name)
        {
            if (name.EndsWith("*"))
            {
                name = name.TrimEnd(new[] { '*' });
            }

            return name;
        }

        #endregion

        /// <summary>
        /// Gets a list of attribute lists that are items in a provided list view.
        /// </summary>
        private IEnumerable<AttributeList> ListsInListView(ListView lvLists)
        {
            // Adds a null entry for any item whose tag has no List; Except then treats it like any
            // other value.
            List<AttributeList> l = new List<AttributeList>();
            foreach (ListViewItem item in lvLists.Items)
            {
                var localitem = item.Tag as LocalAttributeList;
                var ali = localitem.List;
                l.Add(ali);
            }
            return l;
        }

       

        /// <summary>
        /// Resets the pending-change trackers, fetches attributes and lists, and rebuilds the grid
        /// with each row tagged by its attribute and, for LIST attributes, its list. Any unsaved
        /// change is discarded. RefreshLists then rebuilds the lists tab and the snapshot.
        /// </summary>
        public void LoadSettings()
        {
            _changedUniqueIdentifiers = new List<string>();
            _addAttributeData = new Dictionary<string, AttributeData>();
            

            _attributeLists = ApplicationFacade.GetAttributeLists();
            _fetched = ApplicationFacade.GetAllAttributes();

            loadIntoMembers();

            grid.Rows.Clear();

            // AddListNameToAttributeText fetches all lists again for every LIST attribute with a
            // list id.
            foreach (SingleAttribute att in _fetched)
            {
                var row = BuildRow(att);

                AttributeList botherlist = AddListNameToAttributeText(row, att);

                LocalAttributeDetails deats = new LocalAttributeDetails()
                {
                    singleattribute = att,
                    attributelist = botherlist
                };

                var i = grid.Rows.Add(row);
                // Appends the row's name to attributeNamesOnGrid, which GetAllAttributeNamesonGrid
                // clears and rebuilds whenever it is read.
                RecordNewAttributeName(row);
                grid.Rows[i].Tag = deats;

                
            }

            RefreshLists();
        }

        /// <summary>
        /// Records the first cell, the name, for any row array with more than one entry; rows built
        /// by form_OnFinished include their '*'.
        /// </summary>
        private void RecordNewAttributeName(object[] test)
        {
            if (test != null && test.Length > 1)
            {
                attributeNamesOnGrid.Add(test[0].ToString());
            }
        }

        /// <summary>
        /// Fetches every list and its values, sets two fixed-width columns, and adds one item per
        /// list with values joined by commas in Order order: Red with order 2 and Blue with order 1
        /// show as "Blue,Red". The same value list object goes into the snapshot and the item's
        /// tag, so the two stay identical until the tag's Values is replaced.
        /// </summary>
        private void RefreshLists()
        {


            var fetched_lists = ConvertToLocalAttributeList(ApplicationFacade.GetAttributeLists());

            _fetched_lists = new Dictionary<AttributeList, List<AttributeListValue>>();
            lvLists.Items.Clear();
            lvLists.Columns.Clear();

            lvLists.Columns.Add("List name");
            lvLists.Columns.Add("Possible values");

            lvLists.Columns[0].Width = 150;
            lvLists.Columns[1].Width = 250;

            foreach (LocalAttributeList wsal in fetched_lists)
            {
                var actualitems = ApplicationFacade.GetAttributeListValues(wsal.PickListID);
                _fetched_lists.Add(wsal.List, actualitems);

                ListViewItem lvi = new ListViewItem { Text = wsal.Name };
                ListViewItem.ListViewSubItem lvsi = new ListViewItem.ListViewSubItem(lvi,
                                                                                     String.Join(",",
                                                                                                 actualitems
                                                                                                     .OrderBy(item => item.Order)
                                                                                                     .Select(item => item.Value)
                                                                                                     .ToArray()));
                lvi.SubItems.Add(lvsi);
                wsal.Values = actualitems;
                lvi.Tag = wsal;
                lvLists.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Wraps each server list with its id, name, description and the list itself; Values gets
        /// an empty list if it is still null.
        /// </summary>
        private IEnumerable<LocalAttributeList> ConvertToLocalAttributeList(IEnumerable<AttributeList> wsattributelist)
        {
            List<LocalAttributeList> returnlist = new List<LocalAttributeList>();
            foreach (var attributelist in wsattributelist)
            {
                LocalAttributeList ala = new LocalAttributeList()
                                                        {
                                                            PickListID = attributelist.PicklistID,
                                                            Name = attributelist.Name,
                                                            Description = attributelist.Description,
                                                            List = attributelist
                                                        };
                ala.Values = ala.Values ?? new List<AttributeListValue>();
                returnlist.Add(ala);
            }

            return returnlist;


        }


        
        /// <summary>
        /// Builds the four grid cells: name, datatype text, and a tick image or null for the system
        /// and report-dependant flags. Null shows as an empty cell because the constructor cleared
        /// NullValue on both image columns.
        /// </summary>
        private object[] BuildRow(SingleAttribute att)
        {
            object[] ret = new object[]
                       {
                           att.Name,
                           EnumResources.AttributeDataTypeText[att.Datatype],
                           att.IsSystem ? Images.tick_on : null,
                           att.ModuleDependant ? Images.tick_on : null
                       };

            return ret;
        }

        /// <summary>
        /// Appends each datatype not yet in _attr_types.
        /// </summary>
        private void loadIntoMembers()
        {
            foreach (SingleAttribute att in _fetched)
            {
                if (!_attr_types.Contains(att.Datatype))
                    _attr_types.Add(att.Datatype);
            }
        }

        /// <summary>
        /// Handles the attribute toolbar; Edit and Delete need exactly one selected row, while
        /// Create does not.
        /// </summary>
        private void galnorioCrudToolStrip1_Crud(CRUDAction type)
        {
            if (type != CRUDAction.Create && grid.SelectedRows.Count != 1) return;
            var fetched = grid.SelectedRows.Count == 1 ? (grid.SelectedRows[0].Tag as LocalAttributeDetails) : null;
            var deats = fetched?.singleattribute; 

            switch (type)
            {
                // Identifiers come from every row, hidden ones included, so a deleted but unsaved
                // attribute keeps its identifier reserved; names come only from visible rows.
                case CRUDAction.Create:
                    var usedIds = new List<string>();
                    //use the rows o grid instead of just the members incase the attribute we are editing has been changed
                    foreach (DataGridViewRow row in grid.Rows)
                    {
                        var details = (LocalAttributeDetails)(row).Tag;
                        var att = details.singleattribute;
                        usedIds.Add(att.UniqueIdentifier);
                    }

                    newAttributeWizard = new AttributeCreate
                    {
                        ExistingUniqueIdentifiers =  usedIds,
                        ExistingAttributeNames = GetAllAttributeNamesonGrid
                    };
                    newAttributeWizard.OnFinished += form_OnFinished;
                    newAttributeWizard.ShowDialog();
                    break;
                // Delete asks for confirmation, refuses system attributes and only hides the row;
                // the server delete happens in SaveSettings.
                case CRUDAction.Delete:
                    if (MessageBox.Show(Resources.Are_you_sure_you_want_to_delete_this_attribute_,
                                        Resources.Delete_attribute, MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                        DialogResult.No)
                        break;
                    if (deats.IsSystem)
                    {
                        MessageBox.Show(Resources.Cannot_delete_a_system_attribute);
                        break;
                    }

                    // The constructor subscribes to ApplicationsDirtied, so raising it without a
                    // null check does not throw.
                    ApplicationsDirtied(this, new EventArgs());//to ensure that the add new attribute button is enabled

                    // Removing the name from the application list columns now lets a new attribute
                    // with the same name pass the check in SaveSettings.
                    UserProfile.Instance.SessionData.CurrentApplicationListColumns.Remove(deats.Name);

                    grid.SelectedRows[0].Visible = false;
                    break;
                case CRUDAction.Edit:
                    OpenEdit();
                    break;
                default:
                    break;
            }
        }

        public bool AttributesDirty { get; set; }

        /// <summary>
        /// Raised whenever this panel picks up an unsaved change; the constructor's own handler
        /// sets AttributesDirty.
        /// </summary>
        public event EventHandler ApplicationsDirtied;

        /// <summary>
        /// Runs when the wizard finishes. It adds a grid row for the new attribute with '*' on its
        /// name, and for a LIST attribute shows the chosen list beside the datatype. A list defined
        /// in the wizard is also added to the lists tab, flagged CreatedByAttributeWizard, so
        /// SaveSettings can find it by name and create it with the attribute. The attribute is
        /// keyed in _addAttributeData, where Add throws on a repeated identifier.
        /// </summary>
        private void form_OnFinished()
        {
            if (newAttributeWizard == null)
                return;

            ApplicationsDirtied(this, new EventArgs());
            AttributeList al = null;
            if (newAttributeWizard.Controller.Data.UseExistingList)
                al = newAttributeWizard.Controller.Data.SelectedExistingList;
            else
                al = newAttributeWizard.Controller.Data.NewAttributeList;

            object[] row = BuildRow(newAttributeWizard.Controller.Data.Attribute);
            row[0] += "*";

            _attributeLists.Add(newAttributeWizard.Controller.Data.NewAttributeList);

            LocalAttributeDetails deats = new LocalAttributeDetails
            {
                singleattribute = newAttributeWizard.Controller.Data.Attribute,
                attributelist = al,
                createnewlist = !newAttributeWizard.Controller.Data.UseExistingList,
                newlistitems = newAttributeWizard.Controller.Data.itemsInList
            };

            if (al != null && newAttributeWizard.Controller.Data.Attribute.Datatype == AttributeDataType.LIST &&
                !string.IsNullOrEmpty(al.Name))
            {
                // The datatype cell gets " : " and the list name, plus a '*' when the list is new.
                row[1] += " : " + al.Name;

                if (!newAttributeWizard.Controller.Data.UseExistingList)
                {
                    row[1] += "*";

                    // The item text carries '*' while the tag's Name does not; SaveSettings
                    // matches on the tag's List name.
                    var item = new ListViewItem(deats.attributelist.Name + "*");
                    var listatt = new LocalAttributeList
                    {
                        CreatedByAttributeWizard = true,
                        List = deats.attributelist,
                        Name = deats.attributelist.Name,
                        Description = deats.attributelist.Description,
                        PickListID = deats.attributelist.PicklistID,
                        Values = deats.newlistitems
                    };

                    item.Tag = listatt;
                    var csvItems = String.Join(",",
                                               (deats.newlistitems).Select(o => o.Value).ToArray());
                    item.SubItems.Add(new ListViewItem.ListViewSubItem(item, csvItems));
                    lvLists.Items.Add(item);
                }
            }

            var i = grid.Rows.Add(row);
            RecordNewAttributeName(row);
            grid.Rows[i].Tag = deats;

            _addAttributeData.Add(newAttributeWizard.Controller.Data.Attribute.UniqueIdentifier, newAttributeWizard.Controller.Data);

            newAttributeWizard.Dispose();
        }

        /// <summary>
        /// For a LIST attribute with a list id, finds that list in a fresh fetch of all lists,
        /// appends " : name" to the datatype cell and returns it; otherwise returns null. No match
        /// or several matches throw, rethrown with the attribute name, which aborts LoadSettings.
        /// </summary>
        private AttributeList AddListNameToAttributeText(object[] newAtt, SingleAttribute att)
        {
            AttributeList fetched = null;
            if (att.Datatype == AttributeDataType.LIST)
            {
                if (att.PickListId != null)
                {
                    try
                    {
                        List<AttributeList> lists = ApplicationFacade.GetAttributeLists();
                        fetched = lists.Single(item => item.PicklistID == att.PickListId);
                        newAtt[1] = String.Format("{0} : {1}", newAtt[1], fetched.Name);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(string.Format("Unable to determine the list associated with the attribute {0}", att.Name), ex);
                    }
                }
            }
            return fetched;
        }

        /// <summary>
        /// Opens AttributeEdit on the selected row's attribute. On OK it shows the edited name in
        /// the row and records the identifier for update at save. It needs a selected row, as
        /// SelectedRows[0] throws without one.
        /// </summary>
        private void OpenEdit()
        {
            var fetched = (LocalAttributeDetails)grid.SelectedRows[0].Tag;
            var deats = fetched.singleattribute;

            var ate = new AttributeEdit(deats);
            if (ate.ShowDialog() == DialogResult.OK)
            {
                grid.SelectedRows[0].Tag = fetched;
                grid.SelectedRows[0].Cells["cName"].Value = ate.Attribute.Name;

                _changedUniqueIdentifiers.Add(ate.Attribute.UniqueIdentifier);

                ApplicationsDirtied(this, new EventArgs());


            }
        }

        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (grid.SelectedRows.Count > 0)
                OpenEdit();
        }

        /// <summary>
        /// Takes the first selected item's tag as the current list, highlights that item and
        /// updates the list toolbar buttons.
        /// </summary>
        private void lvLists_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            foreach (ListViewItem item in lvLists.SelectedItems)
            {                
                LocalAttributeList selectedlist = (LocalAttributeList)item.Tag;
                _currentselectedlist = selectedlist;
                item.BackColor = SystemColors.ButtonHighlight;
                break;
            }
            ManageCRUDButtonVisibility();
        }

        /// <summary>
        /// Opens the value editor only when a list is selected.
        /// </summary>
        private void EditSelectedList()
        {
            if (lvLists.Items.Count > 0 && lvLists.SelectedItems.Count > 0)
            {
                ShowAddPickItemsForm();
            }

        }

        /// <summary>
        /// For each selected list, after confirmation, removes it from the view unless a visible
        /// attribute row is linked to a list of the same name. The server delete waits for
        /// ProcessListDeletions at save. Finding a linked row returns at once, so later selected
        /// lists are not processed. Any exception is shown in a themed message box.
        /// </summary>
        private void DeleteSelectedList()
        {
            try
            {
                foreach (ListViewItem item in lvLists.SelectedItems)
                {
                    var listattribute = item.Tag as LocalAttributeList;

                    if (
                        !(MessageBox.Show(string.Format("Are you sure you want to delete the list '{0}'?", item.Text),
                                          "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
                          DialogResult.Yes))
                    {
                        continue;
                    }

                    foreach (DataGridViewRow row in grid.Rows)
                    {
                        var attribdeats = row.Tag as LocalAttributeDetails;
                        if (attribdeats.attributelist == null) continue;
                        if (!row.Visible) continue;
                        // The names must match exactly.
                        if (!attribdeats.attributelist.Name.Equals(listattribute.Name)) continue;
                        
                        MessageBox.Show(string.Format("This list is associated with an unsaved attribute and cannot be deleted." +
                                                      "\nDelete the associated list first."),

                                        "Cannot delete list", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    item.Remove();

                    UserProfile.Instance.SessionData.AttributeCollectionDirty = true;
                    ApplicationsDirtied(this, new EventArgs());                    
                }

                ManageCRUDButtonVisibility();

            }
            catch (Exception ex)
            {
                string title = Resources.ApplicationAttributes_DeleteSelectedList_Delete_Attribute_list;
                string headder = Resources.ApplicationAttributes_DeleteSelectedList_Unable_to_delete_attribute_list_s_;
                string details = string.Format(Resources.ApplicationAttributes_DeleteSelectedList_, ex.Message);
                ThemedMessageBox dialog = new ThemedMessageBox(title, headder, details);
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Edit and Delete on the list toolbar need a selected item.
        /// </summary>
        private void ManageCRUDButtonVisibility()
        {
            if (lvLists.Items.Count > 0 && lvLists.SelectedItems.Count > 0)
            {
                galnorioCrudToolStrip2.EnableDelete = galnorioCrudToolStrip2.EnableEdit = true;
            }
            else
            {
                galnorioCrudToolStrip2.EnableDelete = galnorioCrudToolStrip2.EnableEdit = false;
            }
        }

        /// <summary>
        /// Create adds a placeholder item with PickListID -1 and an empty values column, and puts
        /// it straight into label edit; Delete and Edit act on the selection.
        /// </summary>
        private void galnorioCrudToolStrip2_Crud(CRUDAction type)
        {
            switch (type)
            {
                case CRUDAction.Create:
                    LocalAttributeList item = new LocalAttributeList()
                                                    {
                                                        PickListID = -1,
                                                        Name = _newList,
                                                        Description = ""
                                                    };
                    ListViewItem lvi = new ListViewItem(_newList);
                    lvi.SubItems.Add("");

                    lvi.Tag = item;
                    lvLists.Items.Add(lvi);
                    lvi.BeginEdit();
                    ApplicationsDirtied(this, new EventArgs()); // to ensure that the add new attribute button is enabled
                    break;
                case CRUDAction.Delete:
                    DeleteSelectedList();
                    break;
                case CRUDAction.Edit:
                    EditSelectedList();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Case-insensitive test that ignores trailing '*' on item texts but not on listname. Every
        /// item is checked, including the one being edited.
        /// </summary>
        bool DoesListExist(string listname)
        {
            foreach (ListViewItem item in lvLists.Items)
                {
                    if (item.Text.ToUpper().TrimEnd(new char[] {'*'}) == listname.ToUpper())
                        return true;
                }
            return false;
        }
        /// <summary>
        /// A null label means the edit was cancelled or nothing changed. A duplicate name reopens
        /// editing. Otherwise the built-in edit is cancelled and the text is set by hand with one
        /// trailing '*' to mark it modified, so typing "Sizes**" stores "Sizes*". A list with no
        /// values opens the value editor at once, and only this item is selected first because
        /// ShowAddPickItemsForm uses the first selected item.
        /// </summary>
        private void lvLists_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                if (DoesListExist(e.Label))
                {
                    string message = string.Format("There is a duplicate list('{0}') present, please enter a different name before saving", e.Label);
                    string caption = "List already exists.";

                    MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    lvLists.Items[e.Item].BeginEdit(); 

                    
                }
                else
                {

                    

                    e.CancelEdit = true;
                    lvLists.Items[e.Item].Text = string.Format("{0}*", e.Label.TrimEnd(new char[] { '*' }));
                    AttributesDirty = true;
                    if (string.IsNullOrEmpty(lvLists.Items[e.Item].SubItems[1].Text))
                    {
                        lvLists.SelectedItems.Clear();
                        lvLists.Items[e.Item].Selected = true;
                        ShowAddPickItemsForm();
                    }
                }
            }
            _currentselectedlist = _currentselectedlist ?? new LocalAttributeList();

        }

        /// <summary>
        /// True for any string holding at least one non-whitespace character.
        /// </summary>
        public static bool IsNameValid(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return false;
            if (string.IsNullOrEmpty(name))
                return false;
            return true;
        }


        /// <summary>
        /// Returns the texts of items that are empty or only whitespace once trailing '*' is
        /// removed; "  *" is included.
        /// </summary>
        public List<string> CheckForNameInvalidListNames()
        {
            List<string> ret = new List<string>();
            foreach (ListViewItem item in lvLists.Items)
            {
                string name = item.Text.TrimEnd(new char[] { '*' });
                if (string.IsNullOrWhiteSpace(name) || string.IsNullOrEmpty(name))
                {
                    ret.Add(item.Text);
                }
            }
            return ret;
        }
        

        /// <summary>
        /// Opens AddPickListValues on the first selected list. On OK it replaces the tag's Values
        /// and shows them comma-joined in the second column, and cancelling changes nothing. A
        /// failure while storing them is rethrown with a fixed message.
        /// </summary>
        private void ShowAddPickItemsForm()
        {
            if (lvLists.SelectedItems.Count == 0)
                return;
            
            ListViewItem item = lvLists.SelectedItems[0];
            AddPickListValues valueForm = new AddPickListValues(item.Tag as LocalAttributeList)
            {
                StartPosition = FormStartPosition.CenterParent
            };
            if (valueForm.ShowDialog() != DialogResult.OK)
                return;
            LocalAttributeList lal;
            try
            {
                lal = item.Tag as LocalAttributeList;
                lal.Values = valueForm.ListValues;
                item.SubItems[1].Text = String.Join(",",
                                                   lal.Values
                                                       .Select(items => items.Value));

            }
            catch (Exception ex)
            {
                throw new Exception("Unable to obtain items for list.", ex);
            }
            ApplicationsDirtied(this, new EventArgs()); // to ensure that the add new attribute button is enabled
        }

        /// <summary>
        /// F2 opens the value editor rather than renaming; Delete removes the selected lists.
        /// </summary>
        private void lvLists_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                EditSelectedList();
            }

            if (e.KeyCode == Keys.Delete)
            {
                DeleteSelectedList();
            }

        }


        /// <summary>
        /// Refreshes the list toolbar buttons on a tab switch, with the same rule as
        /// ManageCRUDButtonVisibility.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (lvLists.Items.Count > 0 && lvLists.SelectedItems.Count > 0)
            {
                galnorioCrudToolStrip2.EnableDelete = galnorioCrudToolStrip2.EnableEdit = true;
            }
            else
            {
                galnorioCrudToolStrip2.EnableDelete = galnorioCrudToolStrip2.EnableEdit = false;
            }
        }

        /// <summary>
        /// Applies the same rule on each selection change.
        /// </summary>
        private void lvLists_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (lvLists.SelectedItems.Count == 0)
            {
                galnorioCrudToolStrip2.EnableDelete = galnorioCrudToolStrip2.EnableEdit = false;
            }
            else
            {
                galnorioCrudToolStrip2.EnableDelete = galnorioCrudToolStrip2.EnableEdit = true;
            }
        }

        /// <summary>
        /// Returns names of lists whose values column is empty; every item is expected to have
        /// SubItems[1], which RefreshLists, form_OnFinished and the Create action each add.
        /// </summary>
        public List<string> CheckForAnyEmptyLists()
        {
            List<string> listofincompletelists = new List<string>();
            foreach (ListViewItem listitem in lvLists.Items)
            {
                if (string.IsNullOrEmpty(listitem.SubItems[1].Text))
                {
                    listofincompletelists.Add(listitem.SubItems[0].Text);
                }
                
            }
            return listofincompletelists;
        }

        /// <summary>
        /// Edit is enabled for any selected row; Delete only for a tagged attribute that is not a
        /// system attribute. With no row selected the buttons keep their state.
        /// </summary>
        private void grid_SelectionChanged(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in grid.SelectedRows)
            {
                var selectedattribute = row.Tag as LocalAttributeDetails;
                if (selectedattribute == null)
                {
                    galnorioCrudToolStrip1.EnableDelete = false;
                    galnorioCrudToolStrip1.EnableEdit = true;
                }
                else
                {
                    if (selectedattribute.singleattribute.IsSystem)
                    {
                        galnorioCrudToolStrip1.EnableDelete = false;
                        galnorioCrudToolStrip1.EnableEdit = true;
                    }
                    else
                    {
                        galnorioCrudToolStrip1.EnableDelete = true;
                        galnorioCrudToolStrip1.EnableEdit = true;
                    }
                }
             }
            
        }

        /// <summary>
        /// Double-clicking the grid edits the selected row; this is the handler the designer
        /// attaches.
        /// </summary>
        private void grid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (grid.SelectedRows.Count > 0)
                OpenEdit();
        }

        /// <summary>
        /// Attached to Validated and performs no action.
        /// </summary>
        private void lvLists_Validated(object sender, EventArgs e)
        {
        }
    }
}
