using System.Collections.Generic;
using Infragistics.Win.UltraWinDataSource;

namespace BriveTor.ASM.Gui.Licensing
{
    // The data source for Manage Assessments grid
    class LicenseGridData : UltraDataSource
    {
        // Application token
        public static string APPLICATION_TOKEN = "Application";
     
        // Track all groups
        List<LicenseGridDataGroup> _groups = new List<LicenseGridDataGroup>();

        // Current row
        public UltraDataRow CurrentRow { get; private set; }
    
        // Constructor
        public LicenseGridData()
        {
            Band.Key = "license_details";
        }

        // Return enumerator over all groups
        public IEnumerable<LicenseGridDataGroup> GetEnumerator()
        {
            foreach (LicenseGridDataGroup product in _groups)
                yield return product;
        }

        // Add a new group
        public LicenseGridDataGroup AddGroup(string group_name)
        {
            // The group takes the band's current column count as its first index, so its columns
            // must be added before another group adds any.
            return new LicenseGridDataGroup(this, group_name);
        }
    }
}
