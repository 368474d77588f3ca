/*
 * Tags a class with an AppVVersion flag set; IsApplicableForVersion holds when each stored flag is
 * also set in v, e.g. stored 0101 fits 0111.
 */
namespace BriveTor.ASM.VirtualisationModule
{
    using System;
    using BriveTor.ASM.Common;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class AppVVersionAttribute : Attribute
    {
        public AppVVersion appvvsersion;

        public AppVVersionAttribute(AppVVersion version)
        {
            this.appvvsersion = version;
        }

        public bool IsApplicableForVersion(AppVVersion v)
        {
            return ((appvvsersion | v) == v);
        }
    }
}
