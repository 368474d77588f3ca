/*
 * Represents an application suite, a grouping of the Suite group type that holds no state beyond
 * its base class. It reports its group type and defines equality and hashing in terms of the base
 * class and the tracked object.
 */
using System;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// This class provides an representation of an application suite group, which
    /// is a custom grouping of applications defined by an BriveTor user.
    /// </summary>
    public class ApplicationSuite : ApplicationGrouping, IEquatable<ApplicationSuite>
    {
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
                return ApplicationGroupType.Suite;
            }
        }

        internal ApplicationSuite(TrackedApplicationGroup trackedGroup)
            : base(trackedGroup)
        {
        }

        /// <summary>
        /// Each call builds a new wrapper around the given tracked group.
        /// </summary>
        internal static ApplicationSuite FromTracked(TrackedApplicationGroup trackedGroup)
        {
            return new ApplicationSuite(trackedGroup);
        }

        public bool Equals(ApplicationSuite other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            ApplicationSuite other = obj as ApplicationSuite;
            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes on the tracked object, so wrappers of the same tracked group share a hash.
            return trackedObject.GetHashCode();
        }
    }
}
