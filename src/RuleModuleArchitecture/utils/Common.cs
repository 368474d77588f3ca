using System;

namespace RuleModuleArchitecture.utils
{
    public static class Common
    {
        /// <summary>
        /// The value of enum T that a number read from the database stands for.
        /// </summary>
        public static T NumToEnum<T>(int number)
        {
            // Numbers with no named member of T still convert, unchecked. If T is not an enum,
            // Enum.ToObject throws ArgumentException.
            return (T)Enum.ToObject(typeof(T), number);
        }
    }
}
