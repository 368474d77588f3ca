using System;

namespace BriveTor.ASM.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Whether the text holds the value, ignoring case.
        /// </summary>
        public static bool ContainsCI(this string text, string value)
        {
            return text.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
