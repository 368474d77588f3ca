using System;

namespace Obrotro.SDK.BriveTor
{
    /// <summary>
    /// Represents details of an action in an algorithm
    /// </summary>
    public class AlgorithmActionDetail : IEquatable<AlgorithmActionDetail>
    {
        private global::BriveTor.ASM.Common.WebServices.SubAction subaction;

        private AlgorithmAction parent;
        internal AlgorithmActionDetail(global::BriveTor.ASM.Common.WebServices.SubAction subaction, AlgorithmAction parent)
        {
            this.subaction = subaction;
            this.parent = parent;
        }

        /// <summary>
        /// Gets the containing <see cref="AlgorithmAction"/>.
        /// </summary>
        public AlgorithmAction ParentAction { get { return parent; } }
        public string Description { get { return subaction.Description; } }
        public string Identifier { get { return subaction.Identifier; } }
        public string Name { get { return subaction.Name; } }
        public bool IsSystem { get { return subaction.IsSystem; } }

        #region IEquatable<AlgorithmActionDetail> Members

        /// <summary>
        /// Only Identifier is compared, so details with the same identifier under different actions
        /// compare equal.
        /// </summary>
        public bool Equals(AlgorithmActionDetail other)
        {
            if (other == null) return false;
            // parent action is optional - don't compare it because it could throw a null pointer
            return other.Identifier == Identifier;
        }
        #endregion

        /// <summary>
        /// The as cast yields null for other types, so a non-detail object is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            AlgorithmActionDetail other = obj as AlgorithmActionDetail;
            if (other == null) return false;
            return Equals(other);
        }

        public override int GetHashCode()
        {
            // Kept consistent with Equals, since both depend solely on Identifier.
            return Identifier.GetHashCode();
        }
    }
}
