using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// Class containing helper methods for the file system rights of the web site's folders
    /// </summary>
    public static class Permissions
    {
        /// <summary>
        /// The accounts that the folder's access rules allow full control, and whether the given account is one of them (logged)
        /// </summary>
        public static List<SecurityIdentifier> GetAccountsWithFullAccess(string path, SecurityIdentifier account)
        {
            List<SecurityIdentifier> accounts = new List<SecurityIdentifier>();
            DirectorySecurity security = Directory.GetAccessControl(path);
            // Both explicit and inherited rules are read, with identities as SIDs, so the cast
            // below cannot fail.
            foreach (FileSystemAccessRule rule in security.GetAccessRules(true, true, typeof(SecurityIdentifier)))
            {
                // Every FullControl bit must be set, so a rule that grants only Modify does not
                // count.
                if (rule.AccessControlType == AccessControlType.Allow
                    && (rule.FileSystemRights & FileSystemRights.FullControl) == FileSystemRights.FullControl)
                {
                    // An account granted full control by several rules is added once per rule.
                    accounts.Add((SecurityIdentifier)rule.IdentityReference);
                }
            }
            // The account check only feeds the log; the caller gets the whole list.
            Logger.AppendToLogFile(string.Format("{0} {1} full access to {2}", account, accounts.Contains(account) ? "has" : "does not have", path), TraceLevel.Info);
            return accounts;
        }
    }
}
