/*
 * Builds lookup keys of the form subject[context], where subject is a type name or a given string
 * and context is a Context value or a given string. Every overload ignores the culture argument.
 */
using System.Text;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports
{
    /// <summary>
    /// localiser is a function for creating element reference strings &amp; thus allowing
    /// real-time location of defined strings.
    /// </summary>
    internal static class Localiser
    {
        public enum Context { Name, Desc }

        public static string GetString(object subject, Localiser.Context context,
            System.Globalization.CultureInfo culture)
        {
            // Uses the runtime type's short name, so an EntityAttribute gives
            // "EntityAttribute[Name]". A null subject throws here.
            return GetString(subject.GetType().Name, context.ToString(), culture);
        }

        public static string GetString(object subject, string context, 
            System.Globalization.CultureInfo culture)
        {
            return GetString(subject.GetType().Name, context, culture);
        }

        public static string GetString(string subject, Localiser.Context context,
            System.Globalization.CultureInfo culture)
        {
            return GetString(subject, context.ToString(), culture);
        }

        public static string GetString(Localiser.Context context, string subject, 
            System.Globalization.CultureInfo culture)
        {
            return GetString(subject, context.ToString(), culture);
        }

        public static string GetString(string subject, string context,
            System.Globalization.CultureInfo culture)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(subject);
            sb.Append("[");
            sb.Append(context);
            sb.Append("]");

            return sb.ToString();
        }
    }
}
