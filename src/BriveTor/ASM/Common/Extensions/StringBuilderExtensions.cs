/*
 * Appends text to a StringBuilder, starting a new line only when the builder already has content.
 */
using System;
using System.Linq;
using System.Text;

namespace BriveTor.ASM.Common.Extensions
{
    public static class StringBuilderExtensions {
        public static StringBuilder AppendInNewLine(this StringBuilder stringBuilder, string value) {
            if (null == stringBuilder) {
                throw new ArgumentNullException("stringBuilder");
            }
            // Example: appending "a" and then "b" to an empty builder gives "a", a newline, then
            // "b", with no leading newline. Returns the same builder so calls can be chained.
            if (0 == stringBuilder.Length) {
                stringBuilder.Append(value);
            }
            else {
                stringBuilder.Append(Environment.NewLine + value);
            }
            return stringBuilder;
        }
    }
}
