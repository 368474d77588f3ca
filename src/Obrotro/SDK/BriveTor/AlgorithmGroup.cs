/*
 * Exposes an algorithm group to SDK callers, passing its basic properties through to an internal
 * TrackedAlgorithmGroup. Its algorithm list is built lazily on first access and then cached.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    ///     Represents a single algorithm group within a module.
    /// </summary>
    public class AlgorithmGroup
    {
        private TrackedAlgorithmGroup trackedObject;
        private ReadOnlyCollection<Algorithm> algrothims_RO;

        internal AlgorithmGroup(TrackedAlgorithmGroup trackedObject)
        {
            this.trackedObject = trackedObject;
        }

        internal static AlgorithmGroup FromTracked(TrackedAlgorithmGroup trackedObject)
        {
            return new AlgorithmGroup(trackedObject);
        }


        /// <summary>
        ///     Gets a value indicating whether the group is enabled.
        /// </summary>
        public bool Enabled { get { return trackedObject.Enabled; } }
        public string Name { get { return trackedObject.Name; } }
        public string Identifier { get { return trackedObject.Identifier; } }
        public string Description { get { return trackedObject.Description; } }

        public ReadOnlyCollection<Algorithm> Algorithms
        {
            get
            {
                // A null field means the list has not been built yet. An empty group still yields
                // an empty, non-null collection.
                if (algrothims_RO == null)
                {
                    InitAlgorithms();
                }
                return algrothims_RO;
            }
        }

        private void InitAlgorithms()
        {
            // ToList copies the tracked list at this moment. Algorithms added to the tracked group
            // after the first access do not appear in this cached collection.
            this.algrothims_RO = trackedObject.Algorithms.Select(alg => Algorithm.FromTracked(alg)).ToList().AsReadOnly();
        }
    }
}
