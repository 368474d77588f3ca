/*
 * Exposes an algorithm to SDK callers as a read-only wrapper around an internal TrackedAlgorithm.
 * Every public property reads straight through to the tracked object, so its values,
 * customizations, customized RAG and top-level action detail come from the tracked algorithm and
 * the module its group belongs to. Instances are made only inside the SDK, through the internal
 * constructor or FromTracked. Two wrappers are equal when their tracked objects pass the
 * server-and-Id comparison in HasDatabaseId. The hash code is taken from Identifier instead.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Obrotro.SDK.BriveTor.Properties;

namespace Obrotro.SDK.BriveTor
{
    public class Algorithm : IEquatable<Algorithm>
    {
        /// <summary>
        /// Holds the single source of every value this wrapper exposes; nothing is cached here.
        /// </summary>
        private TrackedAlgorithm trackedObject;
        internal Algorithm(TrackedAlgorithm alg)
        {
            this.trackedObject = alg;
        }

        public override string ToString()
        {
            return Identifier;
        }


        public bool Enabled { get { return trackedObject.Enabled; } }
        public string Name { get { return trackedObject.Name; } }
        internal long? Id { get { return trackedObject.Id; } }
        public string Identifier { get { return trackedObject.Identifier; } }
        public string Manifestation { get { return trackedObject.Manifestation; } }
        public string Remediation { get { return trackedObject.Remediation; } }
        public Rag RAG { get { return trackedObject.RAG; } }

        public ReadOnlyCollection<AlgorithmCustomization> Customizations
        {
            get
            {
                return trackedObject.Customizations;
            }
        }

        /// <summary>
        /// Gets the most severe customized RAG.
        /// If no customizations are present, the non-customized RAG will be returned
        /// </summary>
        public Ragu CustomizedRag
        {
            get
            {
                return trackedObject.CustomizedRag;
            }
        }

        /// <summary>
        ///     Gets the top level action detail.
        /// </summary>
        public AlgorithmActionDetail ActionDetail
        {
            get
            {
                return trackedObject.ActionDetail;
            }
        }

        /// <summary>
        /// Builds a new wrapper on every call, so two calls give distinct instances that still
        /// compare equal through Equals.
        /// </summary>
        internal static Algorithm FromTracked(TrackedAlgorithm alg)
        {
            return new Algorithm(alg);
        }
        #region IEquatable<Algorithm> Members

        public bool Equals(Algorithm other)
        {
            if (other == null) return false;
            // Both fields are TrackedAlgorithm, so this resolves to HasDatabaseId.Equals: same
            // server and the same non-null database Id.
            return trackedObject.Equals(other.trackedObject);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            Algorithm other = obj as Algorithm;
            if (other == null) return false;
            return Equals(other);
        }
        public override int GetHashCode()
        {
            // Throws if Identifier is null.
            return Identifier.GetHashCode();
        }
        #endregion
    }
}
