/*
 * Base for server-backed objects identified by a nullable database Id together with their Server.
 * Two objects are equal only if they share a server and both Ids are set and equal. Hashing uses
 * the Id, and Clone makes a shallow copy.
 */
using System;
using System.Runtime.Serialization;

namespace Obrotro.SDK.BriveTor
{
    [DataContractAttribute]
    internal abstract class HasDatabaseId : IEquatable<HasDatabaseId>, IAmServerBacked, ICloneable
    {
        /// <summary>
        /// Each subclass decides how changes are pushed back to the server.
        /// </summary>
        public abstract void CommitModifiedProperties();

        internal HasDatabaseId(Server server, long id)
        {
            this.server = server;
            this.Id = id;
        }

        [DataMemberAttribute]
        internal long? Id { get; private set; }

        public Server server { get; private set; }

        public bool Equals(HasDatabaseId other)
        {
            if (other == null) return false;
            if (server.Equals(other.server))
            {
                // If either Id is null the objects are never equal, not even an object compared
                // with itself.
                if (this.Id != null && other.Id != null && this.Id.Value == other.Id.Value)
                    return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Throws if Id is null. Ids above int range are truncated by the cast, which only
            // makes more hashes collide.
            return (int)Id.Value;
        }

        #region ICloneable Members

        public object Clone()
        {
            // Shallow copy: the clone shares the same Server and any referenced server objects.
            return base.MemberwiseClone();
        }

        #endregion
    }
}
