using System;

namespace BriveTor.ASM.Common.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Whether a combination of flags holds the given flag(s).
        /// </summary>
        public static bool Contains(this Enum value, Enum flag)
        {
            // True only when every bit of flag is also set in value; a zero flag always matches.
            return value.HasFlag(flag);
        }
    }
}
