/*
 * Keeps a client-side copy of a server attribute pick list. The server value records are held in
 * values and their strings in list, in the same order, so one index addresses both. Adding,
 * replacing and removing a string each call the attribute facade first and then update both lists.
 * A replacement also raises StringReplaced with the old text, the new text and the value's id.
 * Instances come from GetTracked, which passes each newly built instance to the shared tracker,
 * and deleting lists raises Deleted on each deleted instance.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

using ASM = BriveTor.ASM.Common.WebServices;
using Obrotro.SDK.BriveTor.Facades;
using Obrotro.SDK.BriveTor.Properties;
using System.Globalization;

namespace Obrotro.SDK.BriveTor
{
    internal class TrackedAttributeStringList : HasDatabaseId, ITrackable<HasDatabaseId, TrackedAttributeStringList>, INotifyPropertyChanged
    {
        /// <summary>
        /// The list record from the server. Name and Description read from it.
        /// </summary>
        ASM.AttributeList serverObject;

        /// <summary>
        /// Parallel to list: entry i of values is the record whose text is entry i of list.
        /// RemoveString and ReplaceString rely on this when they use one index for both.
        /// </summary>
        List<ASM.AttributeListValue> values;
        ObservableCollection<string> list;

        internal event Action<TrackedAttributeStringList, string, string, int> StringReplaced;

        public event EventHandler Deleted;

        private TrackedAttributeStringList(Server server, ASM.AttributeList serverObject)
            : base(server, serverObject.PicklistID)
        {
            this.serverObject = serverObject;

            ApplicationAttributeFacade facade = new ApplicationAttributeFacade(server);
            // Building an instance always fetches the list's values from the server, sorted by
            // their Order.
            this.values = new List<ASM.AttributeListValue>(facade.GetAttributeListValues((int)Id.Value).OrderBy(v => v.Order));

            // Sorting the already sorted values by Order again gives the same sequence, so the
            // strings line up with values.
            list = new ObservableCollection<string>(this.values.OrderBy(v => v.Order).Select(v => v.Value));
        }

        internal static TrackedAttributeStringList GetTracked(Server server, ASM.AttributeList serverObject)
        {
            // A new instance, with its server fetch, is built on every call and passed to the
            // tracker, and the tracker's result is returned.
            return Tracker<HasDatabaseId, TrackedAttributeStringList>.Instance.Get(new TrackedAttributeStringList(server, serverObject));
        }

        public string Name
        {
            get
            {
                return serverObject.Name;
            }
        }

        public string Description
        {
            get
            {
                return serverObject.Description;
            }
        }

        public ObservableCollection<string> StringList
        {
            get
            {
                return list;
            }
        }

        internal void AddString(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "value"));
            }

            // Duplicates are judged ignoring case, so adding "ABC" when "abc" exists does nothing
            // and makes no server call.
            if (StringList.Contains(value,StringComparer.OrdinalIgnoreCase))
            {
                return;
            }

            ApplicationAttributeFacade facade = new ApplicationAttributeFacade(server);
            ASM.AttributeListValue attributeListValue = facade.AddAttributeListValue((int)this.Id.Value, value);
            values.Add(attributeListValue);
            // The text the server returns is the one stored, and it is appended to both lists so
            // their indexes stay matched.
            list.Add(attributeListValue.Value);
        }

        internal void ReplaceString(string existingString, string newString)
        {
            if (newString == null)
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, Resources.Error_ArgumentNull, "newString"));

            // A null existingString matches nothing, as does any string not in the list. In that
            // case newString is added instead, subject to AddString's duplicate check.
            ASM.AttributeListValue item = this.values.FirstOrDefault(v => v.Value.Equals(existingString, StringComparison.OrdinalIgnoreCase));
            if (item == null)
            {
                AddString(newString);
                return;
            }

            ApplicationAttributeFacade facade = new ApplicationAttributeFacade(server);
            facade.UpdateAttributeListValue(item, newString);
            // Finds the record's position by reference. The loop always stops on a match, because
            // item came from values.
            int index = 0;
            for (; index < values.Count; index++)
            {
                if (item == values[index])
                    break;
            }
            string oldValue = this.list[index];
            item.Value = newString;
            this.list[index] = newString;
            //raise knockon data change notification
            if (StringReplaced != null)
            {
                // Raised after both lists hold the new text, passing the old text, the new text
                // and the value's PickvalueID.
                StringReplaced(this, oldValue, newString, item.PickvalueID);
            }
        }

        internal void RemoveString(string value)
        {
            ASM.AttributeListValue item = this.values.FirstOrDefault(v => v.Value.Equals(value, StringComparison.OrdinalIgnoreCase));

            if (item == null)
            {
                return;
            }

            // The index is taken before the removal, so the same slot can be dropped from list
            // after values.
            int index = this.values.IndexOf(item);

            ApplicationAttributeFacade facade = new ApplicationAttributeFacade(server);
            facade.RemoveAttributeListValue(item);
            this.values.Remove(item);

            list.RemoveAt(index);
        }

        public static TrackedAttributeStringList Create(Server server, string name, string description, IEnumerable<string> values)
        {
            ApplicationAttributeFacade aaf = new ApplicationAttributeFacade(server);
            ASM.AttributeList newList = aaf.CreateAttributeList(name, description);
            foreach (string val in values)
            {
                // Values are added on the server before the list is tracked, so the constructor's
                // fetch sees them.
                aaf.AddAttributeListValue(newList.PicklistID, val);
            }

            return GetTracked(server, newList);
        }

        internal static void Delete(Server server, IEnumerable<TrackedAttributeStringList> enumerable)
        {
            ApplicationAttributeFacade aaf = new ApplicationAttributeFacade(server);
            // The server deletion happens first. Deleted is raised on each item only if that call
            // returns without throwing.
            aaf.DeleteAttributeLists(enumerable);
            foreach (TrackedAttributeStringList item in enumerable)
            {
                item.OnDeleted();
            }
        }

        private void OnDeleted()
        {
            if (Deleted != null)
            {
                Deleted(this, EventArgs.Empty);
            }
        }

        public override void CommitModifiedProperties()
        {
            // Each edit method writes to the server directly, so this type does not support a
            // separate commit.
            throw new NotSupportedException();
        }

        public HasDatabaseId TrackingKey
        {
            // The instance is its own tracking key, so tracking identity rests on HasDatabaseId's
            // equality.
            get { return this; }
        }

        public void Refresh(TrackedAttributeStringList newVersion)
        {
            //no real need to do anything
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal ASM.AttributeListValue GetItem(string value)
        {
            ASM.AttributeListValue item = this.values.FirstOrDefault(v => v.Value.Equals(value, StringComparison.OrdinalIgnoreCase));
            if (item == null)
            {
                // Unlike the edit methods, a missing value is an error here, reported with the
                // value and the list's name.
                throw new System.ArgumentOutOfRangeException("value", value, string.Format(CultureInfo.CurrentCulture, Resources.Error_Attribute_StringListItemMissing, value, this.Name));
            }
            return item;
        }

        internal static TrackedAttributeStringList[] Get(Server server)
        {
            ApplicationAttributeFacade aaf = new ApplicationAttributeFacade(server);
            ASM.AttributeList[] lists = aaf.GetAttributeLists();

            return lists.Select(l => TrackedAttributeStringList.GetTracked(server, l)).ToArray();
        }
    }
}
