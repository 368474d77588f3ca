/*
 * Treats two platforms as equal when their Identifier strings match under ordinal, case-sensitive
 * comparison, for LINQ methods such as Distinct or Except.
 */
using System.Collections.Generic;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public class SolutionPlatformIdentifierComparer: IEqualityComparer<SolutionPlatform>
    {
        #region IEqualityComparer<SolutionPlatform> Members

        public bool Equals(SolutionPlatform x, SolutionPlatform y)
        {
            return x.Identifier == y.Identifier;
        }

        public int GetHashCode(SolutionPlatform obj)
        {
            // A null Identifier throws here.
            return obj.Identifier.GetHashCode();
        }

        #endregion
    }
}
