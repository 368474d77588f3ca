/*
 * Value equality for SolutionPlatform over name, description, IsTarget, AppV, XenVersion, image
 * and applications. Identifier is not compared, so platforms stored under different identifiers
 * can still count as equal; SolutionPlatformIdentifierComparer compares only that field.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Solutions.XenUpgrade.Common;

namespace BriveTor.ASM.Solutions.Xen.Client.Common
{
    public class SolutionPlatformComparer : System.Collections.IComparer, IEqualityComparer<SolutionPlatform>
    {
        #region Implementation of IComparer

        /// <summary>
        /// Null arguments throw ArgumentNullException, other types throw ArgumentException,
        /// matching fields give 0, and any difference gives -1.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null || y == null)
            {
                throw new ArgumentNullException("platform");
            }

            SolutionPlatform ap = x as SolutionPlatform;
            SolutionPlatform bp = y as SolutionPlatform;

            if (ap == null || bp == null)
            {
                throw new ArgumentException(Strings.InvalidType);
            }
            // Image.Equals is called on x's image, so a null image on x throws; the applications
            // are compared by ListHelper.CompareList.
            if (ap.Name == bp.Name && ap.Description == bp.Description && ap.IsTarget == bp.IsTarget && ap.AppV == bp.AppV && ap.XenVersion == bp.XenVersion && ap.Image.Equals(bp.Image)
                && ListHelper.CompareList(ap.Applications, bp.Applications))
            {
                return 0;
            }

            return -1;
        }



        public bool Equals(SolutionPlatform x, SolutionPlatform y)
        {
            return Compare(x, y) == 0;
        }

        public int GetHashCode(SolutionPlatform obj)
        {
            // Returns the comparer's own hash code rather than one derived from obj.
            return base.GetHashCode();
        }

        #endregion
    }

}
