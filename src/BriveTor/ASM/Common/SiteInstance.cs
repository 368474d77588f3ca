/*
 * Records one site instance by its name, database name and website.
 */
namespace BriveTor.ASM.Common
{
 	// This class describes an BriveTor Instance
    public sealed class SiteInstance
    {
        public SiteInstance()
        {
        }

        /// <summary>
        /// All three strings start empty rather than null, so they can be read without a null
        /// check.
        /// </summary>
        string _siteInstanceName = string.Empty;
        public string SiteInstanceName
        {
            get { return _siteInstanceName; }
            set { _siteInstanceName = value; }
        }

        string _database = string.Empty;
        public string DatabaseName
        {
            get { return _database; }
            set { _database = value; }
        }

        string _website = string.Empty;
        public string Website
        {
            get { return _website; }
            set { _website = value; }
        }
    }
}
