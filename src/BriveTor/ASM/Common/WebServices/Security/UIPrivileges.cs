/*
 * Defines the names of UI privileges as static read-only string properties, most in the form
 * "Area: Level", and decides which of them count as essential. IsEssentialPrivilege compares a
 * given name, ignoring case, against the four read privileges for roles, rule modules, application
 * groups and applications.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.Common.WebServices.Security
{
	public class UIPrivileges
	{
        /// <summary>
        /// Each getter returns a fixed literal, so callers compare privileges by these exact
        /// strings, including the space after the colon.
        /// </summary>
        public static string Actions_Administer { get { return "Actions: Administer"; } }
		
        public static string Actions_Read { get { return "Actions: Read"; } }

		public static string Application_Compatibility_Administer { get { return "Application Compatibility: Administer"; } }

        public static string Application_Compatibility_Read { get { return "Application Compatibility: Read"; } }

        public static string Application_Groups_Administer { get { return "Application Groups: Administer"; } }

        public static string Application_Groups_Manage { get { return "Application Groups: Manage"; } }

        public static string Application_Groups_Read { get { return "Application Groups: Read"; } }

        public static string Application_Relationships_Administer { get { return "Application Relationships: Administer"; } }

        public static string Application_Relationships_Read { get { return "Application Relationships: Read"; } }

        public static string Applications_Import { get { return "Applications: Import"; } }

        public static string Applications_Read { get { return "Applications: Read"; } }

        public static string Attributes_Administer { get { return "Attributes: Administer"; } }

        public static string Attributes_Manage { get { return "Attributes: Manage"; } }

        public static string Attributes_Read { get { return "Attributes: Read"; } }

        public static string Charts_Read { get { return "Charts: Read"; } }

        public static string External_Data_Source_Administer { get { return "External Data Source: Administer"; } }

        public static string External_Data_Source_Delete { get { return "External Data Source: Delete"; } }

        public static string External_Data_Source_Read { get { return "External Data Source: Read"; } }

        public static string External_Data_Source_Update { get { return "External Data Source: Update"; } }

        public static string Fingerprint_Administer { get { return "Fingerprint: Administer"; } }

        public static string Fingerprint_Read { get { return "Fingerprint: Read"; } }

        public static string Licensing_Administer { get { return "Licensing: Administer"; } }

        public static string Licensing_Read { get { return "Licensing: Read"; } }

        public static string Locks_Administer { get { return "Locks: Administer"; } }

        public static string Locks_Manage { get { return "Locks: Manage"; } }

        public static string Locks_Read { get { return "Locks: Read"; } }

        /// <summary>
        /// Login has no area prefix, unlike the other privileges.
        /// </summary>
        public static string Login { get { return "Login"; } }

        public static string Platform_Read { get { return "Platform: Read"; } }

        /// <summary>
        /// The value spells ProcessingTasks as one word, unlike the property name, and any name
        /// matched against it must use that spelling; the RuleModules values below do the same.
        /// </summary>
        public static string Processing_Tasks_Administer { get { return "ProcessingTasks: Administer"; } }

		public static string Processing_Tasks_Read { get { return "ProcessingTasks: Read"; } }

        public static string Report_Customisations_Administer { get { return "Report Customisations: Administer"; } }

        public static string Report_Customisations_Read { get { return "Report Customisations: Read"; } }

        public static string Reports_Manage { get { return "Reports: Manage"; } }

        public static string Reports_Read { get { return "Reports: Read"; } }

        public static string Roles_Administer { get { return "Roles: Administer"; } }

        public static string Roles_Read { get { return "Roles: Read"; } }

        public static string RuleModules_Administer { get { return "RuleModules: Administer"; } }

        public static string RuleModules_Read { get { return "RuleModules: Read"; } }

        public static string Users_Administer { get { return "Users: Administer"; } }

        public static string Users_Manage_Settings { get { return "Users: Manage Settings"; } }

        public static string Users_Read { get { return "Users: Read"; } }

        /// <summary>
        /// Returns true only when PrivilegeName matches one of the four essential read privileges,
        /// letting case differ but not spacing or punctuation: "roles: read" upper-cases to "ROLES:
        /// READ" and matches Roles_Read, while "Roles:Read" does not.
        /// </summary>
        public static bool IsEssentialPrivilege( string PrivilegeName )
        {
            // The list is rebuilt on every call from the properties above, so changing a property
            // value also changes what counts as essential.
            List<string> EssentialPrivileges = new List<string>();

            // Only Read-level privileges are listed; the Administer or Manage variants of the same
            // areas are not essential by this test.
            EssentialPrivileges.Add( Roles_Read );
            EssentialPrivileges.Add( RuleModules_Read );
            EssentialPrivileges.Add( Application_Groups_Read );
            EssentialPrivileges.Add( Applications_Read );


            foreach ( string Prvilege in EssentialPrivileges )
            {
                // Both sides are upper-cased with the current culture before comparing; a null
                // PrivilegeName throws a NullReferenceException here instead of returning false.
                if ( PrivilegeName.ToUpper() == Prvilege.ToUpper() )
                {
                    return true;
                }
            }

            // Reached for any name outside the four, including an empty string.
            return false;
        }
	}
}
