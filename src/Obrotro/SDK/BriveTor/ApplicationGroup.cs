/*
 * Represents a user-defined application group that can sit in a tree. Each instance resolves its
 * parent as a new wrapper when it is built, and again whenever the tracked group reports that
 * ParentApplicationGroup changed. Children are loaded lazily on the first read of ChildGroups.
 * After that, the child list is kept current by the tracked group's ChildAdded event and by each
 * child's Deleted and ParentGroup notifications. Delete walks all descendants before the server
 * delete and afterwards tells each descendant's tracked object it was deleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// This class provides an representation of an application group, which
    /// is a custom grouping of applications defined by an BriveTor user.
    /// </summary>
    public class ApplicationGroup : ApplicationGrouping, IEquatable<ApplicationGroup>
    {
        /// <summary>
        /// Null until ChildGroups is first read. trackedObject_ChildAdded uses this to tell that
        /// there is no loaded list to update.
        /// </summary>
        ObservableCollection<ApplicationGroup> childApplicationGroups;
        /// <summary>
        /// Read-only view over childApplicationGroups, handed out by ChildGroups. Callers see later
        /// changes but cannot edit the list.
        /// </summary>
        ReadOnlyObservableCollection<ApplicationGroup> childApplicationGroups_RO;

        internal static ApplicationGroup FromTracked(TrackedApplicationGroup trackedGroup)
        {
            return new ApplicationGroup(trackedGroup);
        }

        internal override ApplicationGroupType GroupType
        {
            get
            {
                return GroupTypeStatic;
            }
        }

        internal static ApplicationGroupType GroupTypeStatic
        {
            get
            {
                return ApplicationGroupType.Group;
            }
        }

        internal ApplicationGroup(TrackedApplicationGroup trackedGroup)
            : base(trackedGroup)
        {
            // Building the parent wrapper runs this same constructor for the parent, so creating a
            // group builds a wrapper for every ancestor up the chain.
            UpdateParentGroup();

            trackedObject.PropertyChanged += trackedObject_PropertyChanged;
        }

        void trackedObject_ChildAdded(TrackedApplicationGroup obj)
        {
            //just because it's been added to the base object's list
            //doesn't mean someone has called GetChildGroups on this object yet
            //so we might be in a state where we don't have a valid childApplicationGroups
            //list, which we would in that case create, and then add to with the query below
            if (childApplicationGroups != null && !childApplicationGroups.Any(c => c.trackedObject.Equals(obj)))
            {
                // The new child is wired to the same handlers as the children loaded in
                // InitChildApplicationGroups, so a later deletion or move of this child also
                // updates the list.
                ApplicationGroup child = ApplicationGroup.FromTracked(obj);
                child.PropertyChanged += child_PropertyChanged;
                child.Deleted += child_Deleted;
                childApplicationGroups.Add(child);
            }
        }

        void UpdateParentGroup()
        {
            if (trackedObject.ParentApplicationGroup != null)
            {
                ParentGroup = ApplicationGroup.FromTracked(trackedObject.ParentApplicationGroup);
            }
            else
            {
                ParentGroup = null;
            }
            // Raised on every call, including the one from the constructor, even when the parent
            // has not changed.
            NotifyPropertyChanged("ParentGroup");
        }

        void trackedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ParentApplicationGroup":
                    UpdateParentGroup();
                    break;
            }
        }

        /// <summary>
        /// Gets the parent application group of this application group, or null there
        /// isn't one.
        /// </summary>
        public ApplicationGroup ParentGroup { get; private set; }

        /// <summary>
        /// Assigns the parent grouping to the supplied application group. 
        /// </summary>
        public void SetParentGroup(ApplicationGroup parentGroup)
        {
            // The server call is skipped only when both the current and the requested parent exist
            // and are equal. A request from null to null still goes through.
            if (this.ParentGroup != null && parentGroup != null
                && this.ParentGroup.Equals(parentGroup))
            {
                return;
            }

            // A null argument passes a null tracked parent, which detaches this group. ParentGroup
            // itself updates only when the tracked group raises ParentApplicationGroup.
            trackedObject.SetParentApplicationGroup(parentGroup == null
                ? null : parentGroup.trackedObject);
        }

        /// <summary>
        /// Gets a complete list of child application groups of this application group.
        /// </summary>
        public ReadOnlyObservableCollection<ApplicationGroup> ChildGroups
        {
            get
            {
                if (childApplicationGroups == null)
                {
                    InitChildApplicationGroups();
                }
                return childApplicationGroups_RO;
            }
        }

        private void InitChildApplicationGroups()
        {
            TrackedApplicationGroup[] childGroups = trackedObject.GetChildApplicationGroups();
            // Each child becomes a new wrapper, so this list holds instances separate from any the
            // caller already has.
            childApplicationGroups = new ObservableCollection<ApplicationGroup>(childGroups.Select(c => ApplicationGroup.FromTracked(c)));
            childApplicationGroups_RO = new ReadOnlyObservableCollection<ApplicationGroup>(childApplicationGroups);

            foreach (ApplicationGroup child in childApplicationGroups)
            {
                child.PropertyChanged += child_PropertyChanged;
                child.Deleted += child_Deleted;
            }

            // Subscribed once, because this method runs only while childApplicationGroups is still
            // null.
            trackedObject.ChildAdded += trackedObject_ChildAdded;
        }

        void child_Deleted(object sender, EventArgs e)
        {
            childApplicationGroups.Remove((ApplicationGroup)sender);
        }

        void child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ApplicationGroup thisGroup = (ApplicationGroup)sender;
            if (e.PropertyName == "ParentGroup")
            {
                // A child whose parent became null, or became another group, no longer belongs
                // here and is dropped from the list.
                if (thisGroup.ParentGroup == null || ! thisGroup.ParentGroup.Equals(this))
                {
                    childApplicationGroups.Remove(thisGroup);
                }
            }
        }

        /// <summary>
        /// Visits descendants depth first, each one before its own children, and never calls fn for
        /// the starting group. Reading ChildGroups at each level loads that level from the server
        /// if it was not loaded yet.
        /// </summary>
        internal static void RecursiveParse(ApplicationGroup group, Action<ApplicationGroup> fn)
        {
            foreach (ApplicationGroup child in group.ChildGroups)
            {
                fn(child);
                RecursiveParse(child, fn);
            }
        }

        public override void Delete()
        {
            // Descendants are gathered before base.Delete runs, and their tracked objects are
            // notified only after it returns.
            List<ApplicationGroup> flattened_children = new List<ApplicationGroup>();
            RecursiveParse(this, g => flattened_children.Add(g));

            base.Delete();

            foreach (ApplicationGroup g in flattened_children)
            {
                g.trackedObject.NotifyIsDeleted();
            }
        }

        public bool Equals(ApplicationGroup other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            ApplicationGroup other = obj as ApplicationGroup;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes on the tracked object, consistent with the other grouping wrappers.
            return trackedObject.GetHashCode();
        }
    }
}
