/*
 * Holds a report's url, identifier and name as three settable strings, which the constructor fills
 * in that order.
 */
namespace BriveTor.ASM.Common
{
    public class ReportRepresentative
    {
        #region alreadySet

        public string Url { get; set; }
        public string Identifier { get; set; }
        public string Name { get; set; }

        public ReportRepresentative(string url, string identifier, string name)
        {
            Url = url;
            Identifier = identifier;
            Name = name;
        }
        #endregion
    }
}
