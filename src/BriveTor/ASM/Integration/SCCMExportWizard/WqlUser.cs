/*
 * Wraps one SMS_R_User row and converts its WMI values on every read, with no cached fields; the
 * static queries select the columns these properties use. DBNull resource ids, full names and
 * domains become null or empty strings, and the creation timestamp text is parsed into a DateTime.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlUser : WqlObject
    {
        List<string> wmiProperties = new List<string>() {
            "AgentName[]",
            "AgentSite[]",
            "AgentTime[]",
            "CreationDate[]",
            "FullUserName",
            "Name",
            "NetworkOperatingSystem",
            "ResourceID",
            "ResourceType",
            "UniqueUserName",
            "UserContainerName[]",
            "UserGroupName",
            "UserName",
            "UserOUName[]",
            "WindowsNTDomain"
        };

        public WqlUser(WbemScripting.SWbemObject obj)
            : base(obj)
        {
        }

        public static string QueryString = "SELECT ResourceID, FullUserName, UniqueUserName, UserOUName, UserGroupName, WindowsNTDomain, CreationDate FROM SMS_R_User";
        public static string CountQueryString = "SELECT COUNT(*) FROM SMS_R_User";

        public bool Selected { get; set; }
        public int? ResourceID
        {
            get
            {
                object resourceID = this["ResourceID"];
                // DBNull maps to null; otherwise the value is unboxed to int?, which needs a boxed
                // int.
                if (resourceID.GetType() == typeof(DBNull))
                    return null;
                return (int?)resourceID;
            }
        }

        public string FullUserName
        {
            get
            {
                object fullUserName = this["FullUserName"];
                // DBNull becomes an empty string; any other value is returned as its ToString
                // text.
                if (fullUserName.GetType() == typeof(DBNull))
                    return "";
                return fullUserName.ToString();
            }
        }

        public string WindowsNTDomain
        {
            get
            {
                object ntDomain = this["WindowsNTDomain"];
                if (ntDomain.GetType() == typeof(DBNull))
                    return "";
                return ntDomain.ToString();
            }
        }
        public string UniqueUserName
        {
            get
            {
                return this["UniqueUserName"].ToString();
            }
        }
        public DateTime? CreationDate
        {
            get
            {
                DateTime dateTime = DateTime.Now;
                var value = this["CreationDate"].ToString();
                int dotIndex = value.IndexOf(".");
                // Without a dot there is no stamp to parse. Otherwise the 14 digits before the dot
                // are parsed, and any failure also yields null.
                if (dotIndex < 0)
                    return null;
                if (DateTime.TryParseExact(value.Substring(0, dotIndex), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out dateTime))
                    return dateTime;

                return null;
            }
        }


        /// <summary>
        /// The as cast gives null, not an empty array, when the value is null or is not an
        /// object[]; unlike WqlSystem, there is no empty-array fallback.
        /// </summary>
        internal object[] UserOUName { get { return this["UserOUName"] as object[]; } }
        internal object[] UserGroupName { get { return this["UserGroupName"] as object[]; } }
    }
}
