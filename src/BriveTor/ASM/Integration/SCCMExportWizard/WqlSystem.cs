/*
 * Wraps an SMS_R_System or SMS_R_UnknownSystem row and converts raw WMI values into plain types on
 * every read. Nothing is cached: each property reads the base indexer and maps DBNull or null to
 * null, an empty string or an empty array, and the creation timestamp text is parsed into a
 * DateTime. The static queries list systems not marked obsolete and unknown systems not
 * decommissioned, with the columns these properties read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class WqlSystem : WqlObject
    {
        List<string> wmiProperties = new List<string>() {
            "Active",
            "ADSiteName",
            "AgentName",
            "AgentSite",
            "AgentTime",
            "AMTFullVersion",
            "AMTStatus",
            "Client",
            "ClientType",
            "ClientVersion",
            "CPUType",
            "CreationDate",
            "HardwareID",
            "IPAddresses",
            "IPSubnets",
            "IPXAddresses",
            "IPXNetworkNumbers",
            "IsClientAMT30Compatible",
            "LastLogonUserDomain",
            "LastLogonUserName",
            "MACAddresses",
            "Name",
            "NetbiosName",
            "Obsolete",
            "OperatingSystemNameandVersion",
            "PreviousSMSUUID",
            "ResourceDomainORWorkgroup",
            "ResourceID",
            "ResourceNames",
            "ResourceType",
            "SMSAssignedSites",
            "SMSInstalledSites",
            "SMSUniqueIdentifier",
            "SMSUUIDChangeDate",
            "SNMPCommunityName",
            "SystemContainerName",
            "SystemGroupName",
            "SystemOUName",
            "SystemRoles"
        };
        public WqlSystem(WbemScripting.SWbemObject obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Obsolete IS NULL keeps systems whose flag is unset. CountQueryString counts every
        /// SMS_R_System row with no such filter, so its number can exceed the rows this query
        /// returns.
        /// </summary>
        public static string QueryString = "SELECT ResourceID, Name, NetbiosName, OperatingSystemNameandVersion, CreationDate, SystemOUName, SystemGroupName, ResourceNames, ResourceDomainORWorkgroup FROM SMS_R_System WHERE Obsolete = 0 OR Obsolete IS NULL";
        /// <summary>
        /// Aliasing Description as NetbiosName lets unknown systems fill the same property as
        /// ordinary systems.
        /// </summary>
        public static string UnknownQueryString = "SELECT ResourceID, Name, Description AS NetbiosName, CreationDate FROM SMS_R_UnknownSystem WHERE Decommissioned = 0";
        public static string CountQueryString = "SELECT COUNT(*) FROM SMS_R_System";
        public static string UnknownCountQueryString = "SELECT COUNT(*) FROM SMS_R_UnknownSystem WHERE Decommissioned = 0";

        internal bool Selected { get; set; }
        internal int? ResourceID
        {
            get
            {
                object resourceID = this["ResourceID"];
                // A DBNull value maps to null; anything else is unboxed to int?, which needs a
                // boxed int.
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

        internal string NetbiosName
        {
            get
            {
                object netbiosName = this["NetbiosName"];
                // Falls back to Description, which WqlCollection.UnknownSystemQueryString selects
                // without an alias; if both are null, the result is an empty string.
                if (netbiosName == null)
                    netbiosName = this["Description"];
                if (netbiosName != null)
                    return netbiosName.ToString();
                return "";
            }
        }

        internal string ResourceName
        {
            get
            {
                object resourceNames = this["ResourceNames"];
                // Null and DBNull both give an empty string.
                if (resourceNames == null || resourceNames.GetType() == typeof(DBNull))
                    return "";

                // Joins the array elements with commas; for example, the elements PC01 and
                // PC01.local give PC01,PC01.local.
                return string.Join(",", (from o in resourceNames as object[] select o.ToString()).ToArray());
            }
        }

        internal string ResourceDomainORWorkgroup
        {
            get
            {
                object resourceDomainORWorkgroup = this["ResourceDomainORWorkgroup"];
                if (resourceDomainORWorkgroup == null)
                    return "";

                return resourceDomainORWorkgroup.ToString();
            }
        }

        internal string OperatingSystemNameandVersion
        {
            get
            {
                object operatingSystemNameandVersion = this["OperatingSystemNameandVersion"];
                if (operatingSystemNameandVersion == null)
                    return "";

                return operatingSystemNameandVersion.ToString();
            }
        }
        internal DateTime? CreationDate
        {
            get
            {
                DateTime dateTime = DateTime.Now;
                var value = this["CreationDate"].ToString();
                // Text without a dot returns null before any parsing. Otherwise the 14 digits
                // before the dot are parsed as yyyyMMddHHmmss in the current culture, and a failed
                // parse also gives null.
                if (value.IndexOf(".") < 0)
                    return null;
                if (DateTime.TryParseExact(value.Substring(0, value.IndexOf(".")), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out dateTime))
                    return dateTime;

                return null;
            }
        }
        internal object[] SystemGroupName
        {
            get
            {
                object systemGroupName = this["SystemGroupName"];
                // Null yields a new empty array that callers can enumerate, but a non-null value
                // that is not an object[] comes back as null through the as cast.
                if (systemGroupName == null)
                    return new object[] { };

                return systemGroupName as object[];
            }
        }
        internal object[] SystemOUName
        {
            get
            {
                object systemOUName = this["SystemOUName"];
                // Handled the same way as SystemGroupName: null becomes an empty array.
                if (systemOUName == null)
                    return new object[] { };

                return systemOUName as object[];
            }
        }
    }
}
