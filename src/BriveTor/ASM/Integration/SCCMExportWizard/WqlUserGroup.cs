/*
 * Wraps one SMS_R_UserGroup row and holds the users and systems loaded for it in dictionaries
 * keyed by resource id, which the constructor creates empty. Properties read the base indexer on
 * every call. Only ResourceID and CreationDate handle absent values; the string properties call
 * ToString directly. QueryString keeps a literal {WHERE} token between the FROM clause and ORDER
 * BY.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlUserGroup : WqlObject
    {
        List<string> wmiProperties = new List<string>() {
            "AgentName[]",
            "AgentSite[]",
            "AgentTime[]",
            "CreationDate",
            "Name",
            "NetworkOperatingSystem",
            "ResourceID",
            "ResourceType",
            "SID",
            "UniqueUsergroupName",
            "UsergroupName",
            "WindowsNTDomain"
        };
        public Dictionary<int?, WqlUser> Users { get; private set; }
        public Dictionary<int?, WqlSystem> Systems { get; private set; }

        public WqlUserGroup(WbemScripting.SWbemObject obj)
            : base(obj)
        {
            Users = new Dictionary<int?, WqlUser>();
            Systems = new Dictionary<int?, WqlSystem>();
        }

        /// <summary>
        /// This string is not passed through string.Format here, so the single-brace {WHERE} token
        /// stays in the text as written.
        /// </summary>
        public static string QueryString = "SELECT ResourceID, Name, UsergroupName, UniqueUsergroupName, WindowsNTDomain, CreationDate FROM SMS_R_UserGroup {WHERE} ORDER BY ResourceID";

        internal bool Selected { get; set; }
        internal int? ResourceID
        {
            get
            {
                object resourceID = this["ResourceID"];
                // DBNull maps to null, and other values unbox to int?.
                if (resourceID.GetType() == typeof(DBNull))
                    return null;
                return (int?)resourceID;
            }
        }

        internal string Name
        {
            get
            {
                return this["Name"].ToString();
            }
        }

        internal string UsergroupName
        {
            get
            {
                return this["UsergroupName"].ToString();
            }
        }

        internal string UniqueUsergroupName
        {
            get
            {
                return this["UniqueUsergroupName"].ToString();
            }
        }
        internal string WindowsNTDomain
        {
            get
            {
                return this["WindowsNTDomain"].ToString();
            }
        }

        internal DateTime? CreationDate
        {
            get
            {
                DateTime dateTime = DateTime.Now;
                // Convert.ToString turns null and DBNull into an empty string, which has no dot
                // and so yields null instead of throwing.
                var value = Convert.ToString(this["CreationDate"]);
                int dot = value.IndexOf(".");
                // Parses the 14 digits before the first dot as yyyyMMddHHmmss in the current
                // culture; DateTime.Now is only a placeholder that the out argument replaces.
                if (dot >= 0 && DateTime.TryParseExact(value.Substring(0, dot), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out dateTime))
                    return dateTime;

                return null;
            }
        }
    }
}
