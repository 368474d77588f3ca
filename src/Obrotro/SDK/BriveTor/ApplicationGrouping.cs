/*
 * Base for application groupings. It wraps a TrackedApplicationGroup, passes on its Name and
 * Description changes and its deletion, and loads the group's applications into a live observable
 * list the first time they are read. Static helpers create groups or families through
 * ApplicationGroupFacade, read or delete groups, and turn the server's unique-name constraint
 * error into an ArgumentException. Membership changes go first to the tracked object, which calls
 * the server, and only then to the local list, and only if that list has already been loaded. Two
 * groupings are equal when they wrap equal tracked objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ASM = global::BriveTor.ASM.Common.WebServices;
using System.ComponentModel;
using System.Collections.ObjectModel;
using Obrotro.SDK.BriveTor.Facades;
using BriveTor.ASM.Common.Exceptions;
using System.Threading;

namespace Obrotro.SDK.BriveTor
{
    public abstract class ApplicationGrouping : INotifyPropertyChanged, IEquatable<ApplicationGrouping>
    {
        /// <summary>
        /// Backing delegate for PropertyChanged. The event accessors change it only through
        /// compare-exchange.
        /// </summary>
        private PropertyChangedEventHandler PropertyChangedInternal;

        internal TrackedApplicationGroup trackedObject;

        private ObservableCollection<Application> _applications;

        private ReadOnlyObservableCollection<Application> applications_RO;

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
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
                    // Lock-free add. The combined delegate is swapped in only if the field still
                    // holds the value it was built from. If another thread changed the field in
                    // the meantime, CompareExchange returns the newer value and the loop retries
                    // with that value.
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
                    // The same retry loop handles removal. Removing a handler that was never added
                    // leaves the list unchanged.
                    currentDelegate = Interlocked.CompareExchange(ref PropertyChangedInternal, removed, compareDelegate);
                } while (currentDelegate != compareDelegate);
            }
        }

        protected internal void NotifyPropertyChanged(String name)
        {
            if (PropertyChangedInternal != null)
            {
                PropertyChangedInternal(this, new PropertyChangedEventArgs(name));
            }
        }

        internal ApplicationGrouping(TrackedApplicationGroup trackedApplicationGroup)
        {
            this.trackedObject = trackedApplicationGroup;
            // Subscribes to the tracked object, so changes and deletion reported on that object
            // reach this wrapper's listeners.
            trackedObject.PropertyChanged += new PropertyChangedEventHandler(trackedObject_PropertyChanged);
            trackedObject.Deleted += new EventHandler(trackedObject_Deleted);
        }

        internal abstract ApplicationGroupType GroupType
        {
            get;
        }

        /// <summary>
        /// Indicates whether this object has been passed to a successful Delete 
        /// call on the parent Server object.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Fires when this ApplicationGroup is deleted.
        /// </summary>
        public event EventHandler Deleted;

        void trackedObject_Deleted(object sender, EventArgs e)
        {
            // IsDeleted is set before listeners run, so handlers such as the hierarchy root's
            // removal already see the flag.
            IsDeleted = true;
            if (Deleted != null)
            {
                Deleted(this, EventArgs.Empty);
            }
        }

        void trackedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name and Description are forwarded. Other tracked property names, such as
            // ParentApplicationGroup, are not passed on from here.
            switch (e.PropertyName)
            {
                case "Name":
                case "Description":
                    NotifyPropertyChanged(e.PropertyName);
                    break;
                default:
                    break;
            }
        }

        #region Properties

        public String Name
        {
            get { return trackedObject.Name; }
        }

        public String Description
        {
            get { return trackedObject.Description; }
        }

        internal Int64? Id
        {
            get { return trackedObject.Id; }
        }

        public bool Equals(ApplicationGrouping other)
        {
            if (other == null)
                return false;
            // Compares the underlying tracked objects, so the concrete subclasses of the two
            // wrappers play no part.
            return trackedObject.Equals(other.trackedObject);
        }
        #endregion

        #region ServerDataSource

        internal static TrackedApplicationGroup Create(Server server, ApplicationGroupType applicationGroupType, string name, string description, ApplicationGroup parent = null)
        {
            ApplicationGroupFacade facade = new ApplicationGroupFacade(server);
            try
            {
                // A null parent sends a null parent id, which creates a top-level group. Otherwise
                // the parent's Id is sent as the parent id.
                var tracked =  TrackedApplicationGroup.GetTracked(server, 
                    facade.CreateGroup(ApplicationGroupFacade.Convert( applicationGroupType), name, description, parent == null ? (Int64?)null : parent.Id));
                return tracked;
            }
            catch (ASMException ex)
            {
                // A server error that names the asm_application_group_ui constraint is reported as
                // a duplicate group name. Any other ASMException is rethrown unchanged, with its
                // stack.
                if (ex.Message.Contains("asm_application_group_ui"))
                {
                    throw new ArgumentException(Properties.Resources.ApplicationGroup_DuplicateGroupName);
                }
                else
                {
                    throw;
                }
            }
        }

        internal static TrackedApplicationGroup CreateFamily(Server server, ApplicationGroupType applicationGroupType, String name, String description, Application primaryApplication)
        {
            // Rejects the call before any server request when the primary application is null or
            // has no Id yet.
            if (primaryApplication == null || !primaryApplication.Id.HasValue )
            {
                throw new ArgumentException(Properties.Resources.ApplicationFamily_RequirePrimaryApplication);
            }
            ApplicationGroupFacade facade = new ApplicationGroupFacade(server);
            try
            {
                var tracked = TrackedApplicationGroup.GetTracked(server,
                    facade.CreateFamily(ApplicationGroupFacade.Convert(applicationGroupType), name, description, primaryApplication.Id.Value));
                return tracked;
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
        }

        public virtual void Delete()
        {
            ApplicationGroupFacade facade = new ApplicationGroupFacade(trackedObject.server);
            // Deletes on the server first. If that call throws, no deletion event fires and
            // IsDeleted stays false.
            facade.Delete(new Int64?[] { Id });
            trackedObject.NotifyIsDeleted();
        }

        internal void NotifyIsDeleted()
        {
            trackedObject.NotifyIsDeleted();
        }

        #region Applications

        public void Add(Application app)
        {
            Add(new Application[] { app });
        }

        public void Add(IEnumerable<Application> applications)
        {
            // The server is updated through the tracked object first, so if that call throws, the
            // local list is left untouched.
            trackedObject.Add(applications.Select(app => app.TrackedApplication));
            if (_applications != null) // do nothing if application collection hasn't been initialized
            {
                // Skips applications already in the list, so adding one twice creates neither a
                // duplicate entry nor a second deletion subscription.
                foreach (Application app in applications.Where(app => !_applications.Contains(app)))
                {
                    _applications.Add(app);
                    app.Deleted += app_Deleted;
                }
            }
        }

        public void Remove(Application app)
        {
            Remove(new Application[] { app });
        }

        public void Remove(IEnumerable<Application> applications)
        {
            // A null argument is a no-op and makes no server call.
            if (applications == null)
                return;

            trackedObject.Remove(applications.Select(app => app.TrackedApplication));

            if (_applications != null) // do nothing if application collection hasn't been initialized
            {
                foreach (Application app in applications)
                {
                    _applications.Remove(app);
                }
            }
        }
        #endregion
        #endregion

        #region ServerObject

        public ReadOnlyObservableCollection<Application> Applications
        {
            get
            {
                // The first access loads the applications from the server. Later accesses return
                // the same read-only wrapper.
                if (_applications == null)
                {
                    InitApplications();
                }
                return applications_RO;
            }
        }

        private void InitApplications()
        {
            TrackedApplication[] apps = trackedObject.GetApplications();
            IEnumerable<Application> applicationsEnum = apps.Select(app => Application.FromTracked(app));
            _applications = new ObservableCollection<Application>(applicationsEnum);

            foreach (Application app in applicationsEnum)
            {
                app.Deleted += app_Deleted;
            }
            // The wrapper is created only after the list is filled, so the Applications getter
            // always returns it together with a loaded list.
            applications_RO = new ReadOnlyObservableCollection<Application>(_applications);
        }

        void app_Deleted(object sender, EventArgs e)
        {
            Application app = (Application)sender;
            // Drops a deleted application from the loaded list.
            _applications.Remove(app);
        }

        internal static ASM.ApplicationGroup[] Get(
            Server server, 
            ApplicationGroupType type, 
            ApplicationGroupFilter filterBy, 
            Object filterValue,
            ApplicationGroupFilter orderBy,
            Int32 count, 
            Int32 offset)
        {
            ASM.ApplicationGroup[] serverResult;
            ApplicationGroupFacade facade = new ApplicationGroupFacade(server);

            // The unpaged ReadAll is used only when there is no filter and count is -1. For
            // example, filter None with count 10 and offset 20 still goes through Read, so that
            // page is returned.
            if (filterBy == ApplicationGroupFilter.None && count == -1)
            {
                serverResult = facade.ReadAll(type);
            }
            else
            {
                serverResult = facade.Read(type, filterBy, filterValue, orderBy, count, offset);
            }

            return serverResult;
        }

        internal static void Delete(Server server, IEnumerable<ApplicationGrouping> applicationGroups)
        {
            if (applicationGroups == null)
            {
                return;
            }

            ApplicationGroupFacade facade = new ApplicationGroupFacade(server);
            // Sends one batch delete for all the ids, then each group raises its deletion. If the
            // server call throws, no group is marked as deleted.
            facade.Delete(applicationGroups.Select(g => g.Id));

            foreach (ApplicationGrouping group in applicationGroups)
            {
                group.NotifyIsDeleted();
            }
        }

        #endregion
    }
}
