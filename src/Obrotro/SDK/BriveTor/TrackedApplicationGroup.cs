/*
 * An internal record of one application group on a server, held in the Tracker and keyed by
 * database id. It holds the raw web-service object and the resolved parent. GetTracked passes
 * every server object through the Tracker, then resolves the parent and announces the group,
 * either to the parent's ChildAdded callback or, for a top-level group, to the server's hierarchy
 * root if one is registered. Reparenting, primary-application updates, membership changes and
 * deletion are sent to the server through the facades first. They are then raised as
 * PropertyChanged or Deleted events, which the public wrappers pass on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ASM = global::BriveTor.ASM.Common.WebServices;
using System.ComponentModel;
using Obrotro.SDK.BriveTor.Facades;
using BriveTor.ASM.Common.Exceptions;

using System.Threading;

namespace Obrotro.SDK.BriveTor
{
    internal class TrackedApplicationGroup : HasDatabaseId, ITrackable<HasDatabaseId, TrackedApplicationGroup>, INotifyPropertyChanged
    {
        /// <summary>
        /// The raw web-service record. The getters read straight from it, and the setter methods
        /// change it in place only after the server accepts the change.
        /// </summary>
        private ASM.ApplicationGroup serverObject;

        private PropertyChangedEventHandler PropertyChangedInternal;

        /// <summary>
        /// Cached tracked parent, null for a top-level group. It is set only by
        /// UpdateParentApplicationGroup.
        /// </summary>
        private TrackedApplicationGroup parentApplicationGroup;

        /// <summary>
        /// Called with this group as the argument when a group whose parent is this group announces
        /// itself. A null value means nobody is listening.
        /// </summary>
        public Action<TrackedApplicationGroup> ChildAdded; // internal, but needs to be used in different assembly

        private TrackedApplicationGroup(Server server_token, ASM.ApplicationGroup serverObject)
            : base(server_token, serverObject.Id)
        {
            this.serverObject = serverObject;
        }

        internal static TrackedApplicationGroup GetTracked(Server server, ASM.ApplicationGroup serverObject)
        {
            TrackedApplicationGroup newTracking = new TrackedApplicationGroup(server, serverObject);
            // The rest of the method works on the instance the tracker returns, which may not be
            // newTracking.
            TrackedApplicationGroup result = Tracker<HasDatabaseId, TrackedApplicationGroup>.Instance.Get(newTracking);
            // Runs on every lookup, so each GetTracked call announces the group again to its
            // parent or to the root.
            result.UpdateParentApplicationGroup();
            return result;
        }

        public override void CommitModifiedProperties()
        {
            throw new NotSupportedException();
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler currentDelegate = PropertyChangedInternal;
                PropertyChangedEventHandler compareDelegate;
                do
                {
                    compareDelegate = currentDelegate;
                    PropertyChangedEventHandler combined = (PropertyChangedEventHandler)Delegate.Combine(compareDelegate, value);
                    currentDelegate = Interlocked.CompareExchange(ref PropertyChangedInternal, combined, compareDelegate);
                } while (currentDelegate != compareDelegate);
            }
            remove
            {
                PropertyChangedEventHandler currentDelegate = PropertyChangedInternal;
                PropertyChangedEventHandler compareDelegate;
                do
                {
                    compareDelegate = currentDelegate;
                    PropertyChangedEventHandler removed = (PropertyChangedEventHandler)Delegate.Remove(compareDelegate, value);
                    currentDelegate = Interlocked.CompareExchange(ref PropertyChangedInternal, removed, compareDelegate);
                } while (currentDelegate != compareDelegate);
            }
        }

        private void NotifyPropertyChanged(String name)
        {
            if (PropertyChangedInternal != null)
            {
                PropertyChangedInternal(this, new PropertyChangedEventArgs(name));
            }
        }

        public String Name
        {
            get
            {
                return serverObject.Name;
            }
        }

        public ApplicationGroupType GroupType
        {
            get
            {
                // Goes through Convert, so a server group type outside the four known values
                // throws InvalidEnumArgumentException.
                return (ApplicationGroupType)Convert(serverObject.GroupType);
            }
        }

        public String Description
        {
            get
            {
                return serverObject.Description;
            }
        }

        public TrackedApplicationGroup ParentApplicationGroup
        {
            get { return parentApplicationGroup; }
        }

        public void SetParentApplicationGroup(TrackedApplicationGroup parentGroup)
        {
            // A group cannot be its own parent. This is checked before any server call.
            if (parentGroup != null && Equals(parentGroup))
            {
                throw new ArgumentException(Properties.Resources.ApplicationGroup_ParentChildIdentical);
            }
            ApplicationGroupFacade facade = new ApplicationGroupFacade(server);
            try
            {
                facade.SetParent(this, parentGroup);
            }
            catch (ASMException ex)
            {
                if (ex.Message.Contains("asm_application_group_ui"))
                {
                    throw new ArgumentException(Properties.Resources.ApplicationGroup_DuplicateGroupName);
                }
                else
                {
                    throw;
                }
            }
            // The local parent id changes only after the server call succeeds, so a failed call
            // leaves the cached parent as it was.
            this.serverObject.ParentID = parentGroup == null ? null : parentGroup.serverObject.Id as Int32?;
            
            UpdateParentApplicationGroup();
        }

        private void UpdateParentApplicationGroup()
        {
            if (!serverObject.ParentID.HasValue)
            {
                parentApplicationGroup = null;
            }
            else if (
                parentApplicationGroup == null ||
                parentApplicationGroup.Id != serverObject.ParentID ||
                parentApplicationGroup.Id.HasValue !=  serverObject.ParentID.HasValue)
            {
                ApplicationGroupFacade facade = new ApplicationGroupFacade(server);
                ASM.ApplicationGroup parentServerObject = facade.Read(serverObject.ParentID.Value);
                // GetTracked on the parent resolves and announces that parent's own parent in
                // turn, so the chain of ancestors is walked up to the top level.
                this.parentApplicationGroup = GetTracked(server, parentServerObject);
            }
            // Raised on every call, even when the parent did not change.
            NotifyPropertyChanged("ParentApplicationGroup");
            if (parentApplicationGroup == null)
            {
                ApplicationGroupHierarchyRoot root;
                // If no root has been built for this server yet, the group is not announced. A
                // root that is built later reads the top-level groups itself.
                if (Tracker<Server, ApplicationGroupHierarchyRoot>.Instance.TryGet(server, out root))
                {
                    root.ChildAdded(this);
                }
            }
            else if (parentApplicationGroup.ChildAdded != null)
            {
                parentApplicationGroup.ChildAdded(this);
            }
        }

        public static ApplicationGroupType Convert(ASM.ApplicationGroupType applicationGroupType)
        {
            switch (applicationGroupType)
            {
                case ASM.ApplicationGroupType.Collection:
                    return ApplicationGroupType.Collection;
                case ASM.ApplicationGroupType.Group:
                    return ApplicationGroupType.Group;
                case ASM.ApplicationGroupType.Middleware:
                    return ApplicationGroupType.Middleware;
                case ASM.ApplicationGroupType.Suite:
                    return ApplicationGroupType.Suite;
                default:
                    throw new InvalidEnumArgumentException("applicationGroupType", (Int32)applicationGroupType, typeof(ASM.ApplicationGroupType));
            }
        }

        public bool Equals(TrackedApplicationGroup other)
        {
            return base.Equals(other);
        }

        public event EventHandler Deleted;

        internal void NotifyIsDeleted()
        {
            if (Deleted != null)
            {
                Deleted(this, EventArgs.Empty);
            }
        }

        internal void Add(IEnumerable<TrackedApplication> applications)
        {
            ApplicationGroupFacade facade = new ApplicationGroupFacade(server);
            // The server call comes first. Each application is told of its new membership only
            // after that call succeeds, so a failure notifies none of them.
            facade.Add((Int32)Id.Value, applications);
            foreach(var untypedApp in applications)
            {
                var typedApp = (TrackedApplication)untypedApp;
                typedApp.NotifyAddedToGroup(this);
            }
        }

        internal void Remove(IEnumerable<TrackedApplication> applications)
        {
            ApplicationGroupFacade facade = new ApplicationGroupFacade(server);
            facade.Remove((Int32)Id.Value, applications);
            foreach(var untypedApp in applications)
            {
                var app = (TrackedApplication)untypedApp;
                app.NotifyRemovedFromGroup(this);
            }            
        }

        #region ITrackable<HasDatabaseId,TrackedApplicationGroup> Members

        public HasDatabaseId TrackingKey
        {
            // The group serves as its own key, so the tracker matches instances by their
            // HasDatabaseId identity.
            get { return this; }
        }

        /// <summary>
        /// Refresh leaves this instance's data untouched, whatever newData holds.
        /// </summary>
        public void Refresh(TrackedApplicationGroup newData)
        {            
        }

        #endregion

        internal TrackedApplicationGroup[] GetChildApplicationGroups()
        {
            var applicationGroupFacade = new ApplicationGroupFacade(server);
            // A null Id asks the server for top-level groups.
            var results = applicationGroupFacade.ReadChildren(this.Id == null ? (Int64?)null : (Int64?)(Int32?)(Int64?)this.Id.Value);
            return results.Select(c => GetTracked(server, c)).ToArray();
        }

        internal TrackedApplication[] GetApplications()
        {
            var applicationGroupFacade = new ApplicationGroupFacade(server);
            // Needs a saved group, because Id.Value throws InvalidOperationException when Id is
            // null.
            ASM.Application[] results = applicationGroupFacade.ReadApplications(this.Id.Value);
            return results.Select( c => TrackedApplication.GetTracked(server, c) ).ToArray();
        }

        public Int32? PrimaryApplicationId
        {
            get { return serverObject.PrimaryApplicationId; }
        }

        internal void SetPrimaryApplication(Application primaryApplication)
        {
            if (primaryApplication == null || !primaryApplication.Id.HasValue)
            {
                throw new ArgumentException(Properties.Resources.ApplicationFamily_NullPrimaryApplication);
            }
            ApplicationFacade facade = new ApplicationFacade(server);
            // The old id is kept so that a failed update can restore it. The local record then
            // matches the server again, and no change event is raised.
            var oldPrimaryId = serverObject.PrimaryApplicationId;
            try
            {
                serverObject.PrimaryApplicationId = (Int32?)primaryApplication.Id;
                facade.Update(serverObject);
            }
            catch
            {
                serverObject.PrimaryApplicationId = oldPrimaryId;
                throw;
            }
            NotifyPropertyChanged("PrimaryApplicationId");
        }
    }
}
