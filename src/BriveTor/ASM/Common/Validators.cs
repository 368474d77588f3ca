using System.Text.RegularExpressions;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Checks of what the user types; each returns the error to show, or an empty string when the value is fine.
    /// </summary>
    public static class Validators
    {
        /// <summary>
        /// The pattern is anchored at both ends, so every character must match. \w also accepts
        /// underscore and letters or digits of any script.
        /// </summary>
        private static readonly Regex StrictName = new Regex(@"^[\w .()\-]+$");

        /// <summary>
        /// A strict name is not empty and holds only letters, digits, spaces and . ( ) - _
        /// </summary>
        /// <param name="name">the name typed</param>
        /// <param name="fieldName">the field's label, for the message</param>
        public static string IsStrictNameCompliant(string name, string fieldName)
        {
            // A name of only whitespace counts as empty. This is checked first so such input gets
            // the empty message, not the character message.
            if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
            {
                return string.Format("{0} must not be empty.", fieldName);
            }
            if (!StrictName.IsMatch(name))
            {
                return string.Format("{0} may only contain letters, digits, spaces and . ( ) - _", fieldName);
            }
            return string.Empty;
        }
    }
}
