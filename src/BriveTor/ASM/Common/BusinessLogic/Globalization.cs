using System.Globalization;

namespace BriveTor.ASM.Common.BusinessLogic
{
    /// <summary>
    /// The locale the rule module, rule group and rule texts are read in: the calling thread's UI culture.
    /// </summary>
    public static class Globalization
    {
        /// <summary>
        /// Follows the calling thread's CurrentUICulture; en-US gives 1033.
        /// </summary>
        public static int LocaleID
        {
            get { return CultureInfo.CurrentUICulture.LCID; }
        }
    }
}
