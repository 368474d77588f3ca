using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Public wrapper over a TrackedAttributeStringList. Edits and deletion are passed to the
    /// tracked list, and equality follows it.
    /// </summary>
    public class AttributeStringList : IEquatable<AttributeStringList>
    {
        internal TrackedAttributeStringList _tracked;
        event EventHandler _deleted;

        ReadOnlyObservableCollection<string> _list;

        private AttributeStringList(TrackedAttributeStringList tracked)
        {
            _tracked = tracked;
            _tracked.Deleted += (o, e) => OnDeleted();

            // The read-only collection wraps the tracked list rather than copying it, so it
            // reflects later edits and raises their CollectionChanged events.
            _list = new ReadOnlyObservableCollection<string>(tracked.StringList);
            _tracked.StringReplaced += new Action<TrackedAttributeStringList, string, string, int>(_tracked_StringReplaced);
        }

        /// <summary>
        /// The event is raised again with this wrapper as sender, so ApplicationAttribute handlers
        /// receive the public type.
        /// </summary>
        void _tracked_StringReplaced(TrackedAttributeStringList arg1, string arg2, string arg3, int pick_list_value_id)
        {
            if (StringReplaced != null)
            {
                StringReplaced(this, arg2, arg3, pick_list_value_id);
            }
        }

        /// <summary>
        /// Two wrappers are equal when they share the tracked list. This matches GetHashCode.
        /// </summary>
        public bool Equals(AttributeStringList other)
        {
            if (other == null)
            {
                return false;
            }
            return _tracked.Equals(other._tracked);
        }

        public override bool Equals(object obj)
        {
            var asString = obj as AttributeStringList;
            if (asString == null)
            {
                return false;
            }
            return Equals(asString);
        }

        //
        // Summary:
        //     Use this property to retrieve the ID of the application attribute, string list.
        //
        // Returns:
        //     The ID of the application attribute, string list.
        public int Id
        {
            // The tracked Id must have a value by the time this is read, and it is narrowed to
            // int.
            get { return (int) _tracked.Id.Value; }
        }

        //
        // Summary:
        //     Use this property to retrieve the name of the application attribute, string
        //     list.
        //
        // Returns:
        //     The name of the application attribute, string list.
        public string Name { get { return _tracked.Name; } }

        public string Description { get { return _tracked.Description; } }

        //
        // Summary:
        //     Use this property to retrieve a collection of the values in the application
        //     attribute string list.
        //
        // Returns:
        //     A collection of the values in the application attribute string list.
        public ReadOnlyObservableCollection<string> StringList
        {
            get
            {
                return _list;
            }
        }

        public override int GetHashCode()
        {
            return _tracked.GetHashCode();
        }

        //
        // Summary:
        //     Occurs when an application attribute's string is deleted from the data set.
        public event EventHandler Deleted
        {
            add { _deleted += value; }
            remove { _deleted -= value; }
        }
        void OnDeleted()
        {
            if (_deleted != null)
                _deleted(this, EventArgs.Empty);
        }

        //
        // Summary:
        //     Use this method to add new items to application attribute, string list.
        //
        // Parameters:
        //   value:
        //     The string attribute to be added to the string list.
        public void AddString(string value)
        {
            _tracked.AddString(value);
        }
        //
        // Summary:
        //     Use this method to delete items from an application attribute string list.
        //
        // Parameters:
        //   value:
        //     The string attribute to be deleted from the string list.
        public void RemoveString(string value)
        {
            _tracked.RemoveString(value);
        }

        //
        // Summary:
        //     Use this method to replace an existing value in an application attribute string
        //     list.
        //
        // Parameters:
        //   existingValue:
        //     The string attribute to be replaced.
        //   newValue:
        //     The new string attribute value replacing the old one.
        public void ReplaceString(string existingValue, string newValue)
        {
            _tracked.ReplaceString(existingValue, newValue);
        }


        /// <summary>
        /// This is internal and consumed by ApplicationAttribute to update values that held the
        /// replaced string.
        /// </summary>
        internal event Action<AttributeStringList, string, string, int> StringReplaced;

        /// <summary>
        /// Deletion goes through the server's AttributeStringList service as a one-item batch.
        /// </summary>
        public void Delete()
        {
            _tracked.server.AttributeStringList.Delete(new AttributeStringList[] { this });
        }

        /// <summary>
        /// Each call creates a new wrapper, so use Equals rather than reference comparison.
        /// </summary>
        internal static AttributeStringList FromTracked(TrackedAttributeStringList tracked)
        {
            return new AttributeStringList(tracked);
        }

        internal TrackedAttributeStringList Tracked { get { return _tracked; } }
    }
}
