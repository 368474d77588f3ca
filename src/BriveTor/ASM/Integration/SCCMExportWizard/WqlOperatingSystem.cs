/*
 * Wraps one operating-system inventory row. It reads the resource and group IDs as nullable
 * integers and the text fields straight from the WMI object. The static query strings target the
 * class name that WqlConnection.Query maps to WqlOperatingSystemReader.
 */
using System;
using System.Collections.Generic;
using WbemScripting;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlOperatingSystem : WqlObject
    {
        private List<string> wmiProperties = new List<string>() { "ResourceID", 
            "GroupID", 
            "Name", 
            "Manufacturer", 
            "Version", 
            "CSDVersion", 
            "BuildNumber", 
            "Caption"
        };

        public WqlOperatingSystem(SWbemObject obj) : base(obj)
        {
            // Nothing
        }

        /// <summary>
        /// Joins both IDs with a colon: ResourceID 16777220 and GroupID 1 give "16777220:1". A null
        /// ID adds an empty part, as in ":1".
        /// </summary>
        internal string OperatingSystemID
        {
            get { return(string.Format("{0}:{1}", ResourceID.ToString(), GroupID.ToString())); }
        }

        /// <summary>
        /// A DBNull value maps to null; any other value is unboxed to int?. GroupID follows the
        /// same rule.
        /// </summary>
        internal int? ResourceID
        {
            get 
            {
                object resourceID = this["ResourceID"];

                if (resourceID.GetType() == typeof(DBNull))
                    return null;
                else
                    return ((int?)resourceID); 
            }
        }

        internal int? GroupID
        {
            get
            {
                object groupID = this["GroupID"];

                if (groupID.GetType() == typeof(DBNull))
                    return null;
                else
                    return ((int?)groupID);
            }
        }

        /// <summary>
        /// Each text property calls ToString on the raw value as returned.
        /// </summary>
        internal string Name
        {
            get { return (this["Name"].ToString()); }
        }

        internal string Manufacturer
        {
            get { return (this["Manufacturer"].ToString()); }
        }
        
        internal string Version
        {
            get { return (this["Version"].ToString()); }
        }
        
        internal string CSDVersion
        {
            get { return (this["CSDVersion"].ToString()); }
        }
        
        internal string BuildNumber
        {
            get { return (this["BuildNumber"].ToString()); }
        }
        
        internal string Caption
        {
            get { return (this["Caption"].ToString()); }
        }
        
        /// <summary>
        /// String.Format with no arguments turns the doubled braces into a literal {WHERE} token
        /// that stays in the text.
        /// </summary>
        public static string QueryString = String.Format("SELECT ResourceID, GroupID, Name, Manufacturer, Version, CSDVersion, BuildNumber, Caption FROM SMS_G_System_OPERATING_SYSTEM {{WHERE}} ORDER BY ResourceID");
        public static string CountQueryString = "SELECT COUNT(*) FROM SMS_G_System_OPERATING_SYSTEM";
    }
}
