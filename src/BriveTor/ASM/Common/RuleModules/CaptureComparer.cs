using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.Common.RuleModules
{
    /// <summary>
    /// Two captures are the same when they capture the same text at the same place.
    /// </summary>
    public class CaptureComparer : IEqualityComparer<Capture>
    {
        public bool Equals(Capture x, Capture y)
        {
            // Two nulls are equal; a null and a non-null capture never are.
            if (x == null || y == null)
                return x == y;
            return x.Index == y.Index && x.Value == y.Value;
        }

        public int GetHashCode(Capture capture)
        {
            // Combines the same two parts Equals compares, so equal captures always hash alike.
            return capture.Index ^ capture.Value.GetHashCode();
        }
    }
}
