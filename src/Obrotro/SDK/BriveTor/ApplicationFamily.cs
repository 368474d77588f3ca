/*
 * Wraps a tracked application group of the Collection group type as a family that exposes one
 * primary application. The primary application is resolved lazily from the tracked group's
 * PrimaryApplicationId through the server's Application service and cached in a field. It is
 * resolved again whenever the tracked group reports that id changed, and PrimaryApplication is
 * raised only when the resolved object differs. Equality defers to the base class, and hashing
 * uses the tracked object.
 */
using System;
using System.ComponentModel;

using Obrotro.SDK.BriveTor.Facades;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// This class provides an representation of an application family group, which
    /// is a custom grouping of similar applications defined by an BriveTor user.
    /// </summary>
    public class ApplicationFamily : ApplicationGrouping, IEquatable<ApplicationFamily>
    {
        /// <summary>
        /// Cache for PrimaryApplication. Null means either not yet resolved or no primary id, so
        /// the getter looks it up again on each read while it stays null.
        /// </summary>
        Application primaryApplication;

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
                return ApplicationGroupType.Collection;
            }
        }

        internal ApplicationFamily(TrackedApplicationGroup trackedGroup)
            : base(trackedGroup)
        {
            // Keeps the cached primary application in step with changes to the tracked group's
            // PrimaryApplicationId.
            trackedObject.PropertyChanged += trackedObject_PropertyChanged;
        }

        void trackedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "PrimaryApplicationId":
                    InitPrimaryApplication();
                    break;
            }
        }

        internal static ApplicationFamily FromTracked(TrackedApplicationGroup trackedGroup)
        {
            return new ApplicationFamily(trackedGroup);
        }

        public bool Equals(ApplicationFamily other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            ApplicationFamily other = obj as ApplicationFamily;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes on the tracked object, so wrappers built around the same tracked group get
            // the same hash.
            return trackedObject.GetHashCode();
        }

        /// <summary>
        /// Gets the primary application in the application family.
        /// </summary>
        public Application PrimaryApplication
        {
            get
            {
                if (primaryApplication == null)
                {
                    InitPrimaryApplication();
                }

                return primaryApplication;
            }
        }

        private void InitPrimaryApplication()
        {
            Application previousApplication = primaryApplication;
            if (trackedObject.PrimaryApplicationId == null)
            {
                primaryApplication = null;
            }
            else
            {
                // The nullable id is cast to long for the lookup. The result replaces the cache
                // even when it is null.
                primaryApplication = trackedObject.server.Application.Get((long)trackedObject.PrimaryApplicationId.Value);
            }

            // object.Equals copes with null on either side, so going from none to one, or from one
            // to none, also raises the notification.
            if (!object.Equals(previousApplication, primaryApplication))
            {
                NotifyPropertyChanged("PrimaryApplication");
            }
        }

        public void SetPrimaryApplication(Application app)
        {
            // Only the tracked group is updated here. The cached value changes later, when the
            // tracked group raises PrimaryApplicationId and the handler above runs.
            trackedObject.SetPrimaryApplication(app);
        }
    }
}
