using System;

namespace BriveTor.ASM.Common
{
    public static class Formatting
    {
        /// <summary>
        /// A percentage as the reports show it: to one decimal place.
        /// </summary>
        public static double Percentage(double value)
        {
            // Math.Round rounds halves to even by default, so 2.25 gives 2.2, not 2.3.
            return Math.Round(value, 1);
        }
    }
}
