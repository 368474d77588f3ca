/*
 * Client-side entitlement that extends the server's LicenseEntitlement2. It is built by copying
 * seven properties from any LicenseEntitlement2, and null maps to null. ShallowClone reuses that
 * copy, so members not listed in Convert keep their default values in the clone.
 */
using BriveTor.ASM.Common;
using BriveTor.ASM.Licensing.Server;
using System;

namespace BriveTor.ASM.Licensing.Client
{
    public class LicenseEntitlement : LicenseEntitlement2, IShallowCloneable<LicenseEntitlement> 
    {
        public static LicenseEntitlement Convert(LicenseEntitlement2 other)
        {
            if (other == null) return null;

            var e = new LicenseEntitlement
            {
                Comment         = other.Comment,
                CurrentUsage    = other.CurrentUsage,
                End             = other.End,
                InitialUsage    = other.InitialUsage,
                Module          = other.Module,
                Start           = other.Start,
                UsageLimit      = other.UsageLimit
            };

            return e;
        }

        public LicenseEntitlement ShallowClone() 
        {
            return LicenseEntitlement.Convert(this);
        }

    }
}
