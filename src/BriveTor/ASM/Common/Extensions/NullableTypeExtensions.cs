/*
 * Formats a nullable int as text, giving a fallback string when it has no value.
 */
namespace BriveTor.ASM.Common.Extensions
{
    public static class NullableTypeExtensions
    {
        public static string ToStringOrDefault(this int? context) {
            // Example: null gives "", and 42 gives "42".
            return context.ToStringOrDefault(string.Empty);
        }
        public static string ToStringOrDefault(this int? context, string defaultValue) {
            return context.HasValue ? context.Value.ToString() : defaultValue;
        }
    }
}
