/*
 * Keeps the top level of the application-group tree for one Server as a single instance per
 * server. The instance is built on first request from the groups that ReadChildren returns for a
 * null parent id. The static Get creates it under a lock and registers it with the Tracker keyed
 * by the server, so tracked groups that end up with no parent can find it and call ChildAdded.
 * Each child is watched for deletion and for ParentGroup changes, so the live list behind
 * RootGroups drops any group that leaves the root level.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ASM = BriveTor.ASM.Common.WebServices;
using aenum = System.Linq.Enumerable;
using Obrotro.SDK.BriveTor.Facades;

using Obrotro.SDK.BriveTor.Properties;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Obrotro.SDK.BriveTor
{
    public class ApplicationGroupHierarchyRoot : ITrackable<Server, ApplicationGroupHierarchyRoot>
    {
        /// <summary>
        /// One lock shared by the roots of all servers, so the check-then-create sequence in Get
        /// cannot build two roots for the same server at once.
        /// </summary>
        private static object _rootLockObject = new object();

        private Server server;

        /// <summary>
        /// Live list of top-level groups. RootGroups wraps it read-only, so adds and removals made
        /// here reach the collection-changed handlers of callers.
        /// </summary>
        private ObservableCollection<ApplicationGroup> childApplicationGroups;
        private ReadOnlyObservableCollection<ApplicationGroup> childApplicationGroups_RO;

        internal ApplicationGroupHierarchyRoot(Server server, ObservableCollection<ApplicationGroup> childApplicationGroups)
        {
            // A null list from the facade becomes an empty root, so the constructor does not fail
            // while enumerating it.
            if (childApplicationGroups == null)
            {
                // defensively block agains NEXTGEN-1630/NEXTGEN-2193
                // It's unclear why ApplicationGroupFacade.ReadChildren sometimes returns null,
                // but this will ensure that a strange failure mode doesn't occur in that case
                this.childApplicationGroups = new ObservableCollection<ApplicationGroup>();
            }
            else
            {
                // Copies into a new collection, so the root owns its own list apart from the one
                // passed in.
                this.childApplicationGroups = new ObservableCollection<ApplicationGroup>(childApplicationGroups);
            }
            this.server = server;
            // These subscriptions must match those in ChildAdded, so a child loaded at start and a
            // child added later leave the list in the same way.
            foreach (ApplicationGroup child in this.childApplicationGroups)
            {
                child.PropertyChanged += child_PropertyChanged;
                child.Deleted += child_Deleted;
            }
        }

        public ReadOnlyObservableCollection<ApplicationGroup> RootGroups
        {
            get
            {
                // Created once and then reused, so every caller gets the same wrapper over the
                // same live list.
                if (childApplicationGroups_RO == null)
                {
                    childApplicationGroups_RO = new ReadOnlyObservableCollection<ApplicationGroup>(childApplicationGroups);
                }
                return childApplicationGroups_RO;
            }
        }

        void child_Deleted(object sender, EventArgs e)
        {
            ApplicationGroup childGroup = (ApplicationGroup)sender;
            childApplicationGroups.Remove(childGroup);
        }

        void child_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ApplicationGroup childGroup = (ApplicationGroup)sender;
            // Only ParentGroup changes matter here. A child is removed when its parent becomes
            // null or anything not equal to this root.
            if (e.PropertyName == "ParentGroup")
            {
                if (childGroup.ParentGroup == null || !childGroup.ParentGroup.Equals(this))
                {
                    childApplicationGroups.Remove(childGroup);
                }
            }
        }

        internal void ChildAdded(TrackedApplicationGroup trackedApplicationGroup)
        {
            // Matches on the tracked object rather than on the wrapper, so a group that is already
            // listed is not added a second time under a new wrapper.
            if ( childApplicationGroups != null && 
                !childApplicationGroups.Any(c => c.trackedObject.Equals(trackedApplicationGroup)))
            {
                var childApplicationGroup = ApplicationGroup.FromTracked(trackedApplicationGroup);
                childApplicationGroups.Add(childApplicationGroup);
                childApplicationGroup.PropertyChanged += child_PropertyChanged;
                childApplicationGroup.Deleted += child_Deleted;
            }
        }

        internal static ApplicationGroupHierarchyRoot Get(Server server)
        {
            lock (_rootLockObject)
            {
                ApplicationGroupHierarchyRoot result;
                Tracker<Server, ApplicationGroupHierarchyRoot> tracker = Tracker<Server, ApplicationGroupHierarchyRoot>.Instance;
                // The server is the tracking key (see TrackingKey), so an existing root for this
                // server is returned without any server call.
                if (tracker.TryGet(server, out result))
                    return result;

                var applicationGroupFacade = new ApplicationGroupFacade(server);
                var applicationGroups = applicationGroupFacade.ReadChildren(null);
                // While these children are wrapped, GetTracked announces top-level groups to a
                // registered root, but this root is not registered until the line below, so
                // nothing is announced to it during construction.
                var childApplicationGroups = applicationGroups == null ? null : new ObservableCollection<ApplicationGroup>(
                    applicationGroups.Select(g => ApplicationGroup.FromTracked( TrackedApplicationGroup.GetTracked(server, g))));
                result = new ApplicationGroupHierarchyRoot(server, childApplicationGroups);
                // Registers the new root, after which UpdateParentApplicationGroup can pass later
                // top-level groups to it.
                tracker.Get(result);
                return result;
            }
        }

        Server ITrackable<Server,ApplicationGroupHierarchyRoot>.TrackingKey
        {
            get
            {
                return this.server;
            }
        }

        /// <summary>
        /// Refresh does nothing here. The root keeps its list current through child events and
        /// ChildAdded.
        /// </summary>
        void ITrackable<Server, ApplicationGroupHierarchyRoot>.Refresh(ApplicationGroupHierarchyRoot newVersion)
        {
        }
    }
}
