/*
 * Equality check for SolutionConfig values over name, description, identifier, current platforms
 * and target platform. The current platform lists are compared by ListHelper.CompareList and the
 * target platforms by Equals. It serves both as a non-generic IComparer and as an
 * IEqualityComparer, and the latter delegates to Compare.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Solutions.XenUpgrade.Common;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public class SolutionConfigComparer : System.Collections.IComparer, IEqualityComparer<SolutionConfig>
    {
        #region Implementation of IComparer

        /// <summary>
        /// A null argument throws ArgumentNullException and a non-SolutionConfig argument throws
        /// ArgumentException. Equal configs give 0 and any difference gives -1, whatever the
        /// argument order.
        /// </summary>
        public int Compare(object a, object b)
        {
            if (a == null || b == null)
            {
                throw new ArgumentNullException(Strings.Solution);
            }

            SolutionConfig ap = a as SolutionConfig;
            SolutionConfig bp = b as SolutionConfig;

            if (ap == null || bp == null)
            {
                throw new ArgumentException(Strings.InvalidType);
            }

            // TargetPlatform.Equals is called on a's target, so a null target on a throws
            // NullReferenceException.
            if (ap.Name == bp.Name && ap.Description == bp.Description && ap.Identifier == bp.Identifier
                && ListHelper.CompareList(ap.CurrentPlatforms, bp.CurrentPlatforms)
                && ap.TargetPlatform.Equals(bp.TargetPlatform))
            {
                return 0;
            }

            return -1;
        }

        #endregion

        #region IEqualityComparer<SolutionConfig> Members

        public bool Equals(SolutionConfig x, SolutionConfig y)
        {
            return Compare(x, y) == 0;
        }

        public int GetHashCode(SolutionConfig obj)
        {
            // Returns the comparer's own hash code rather than one derived from obj.
            return base.GetHashCode();
        }

        #endregion
    }
}
