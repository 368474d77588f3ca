using System;
using System.Diagnostics;
using System.DirectoryServices.AccountManagement;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using BriveTor.ASM.ConfigWizard;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// Class containing helper methods for the machine: its name, OS, accounts and services
    /// </summary>
    public static class Machine
    {
        /// <summary>
        /// Free space the installation needs on the system drive (an upgrade needs less)
        /// </summary>
        private const long REQUIRED_DISK_SPACE = 2L * 1024 * 1024 * 1024;
        /// <summary>
        /// 512 MB for an upgrade, against 2 GB for a fresh installation.
        /// </summary>
        private const long REQUIRED_DISK_SPACE_UPGRADE = 512L * 1024 * 1024;
        private const string PkgmgrLogPrefix = "BriveTorPkgmgr";

        public enum SID_NAME_USE
        {
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool LookupAccountName(string lpSystemName, string lpAccountName, byte[] Sid, ref uint cbSid,
            StringBuilder ReferencedDomainName, ref uint cchReferencedDomainName, out SID_NAME_USE peUse);

        public static string GetComputerName()
        {
            return Environment.MachineName;
        }

        public static string GetFQDN()
        {
            try
            {
                // The host entry's name is the fully qualified one; when resolution fails the
                // short name is returned, so callers always get a name.
                return Dns.GetHostEntry(GetComputerName()).HostName;
            }
            catch (Exception e)
            {
                Logger.AppendToLogFile("GetFQDN failed: " + e.Message, TraceLevel.Info);
                return GetComputerName();
            }
        }

        public static string GetCurrentUsername()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        /// <summary>
        /// The OS version as major * 100 + minor (502 = Windows Server 2003)
        /// </summary>
        public static int GetOSVersion()
        {
            System.Version version = Environment.OSVersion.Version;
            // Version 6.1 gives 601; minor numbers stay below 100, so the values sort like
            // versions.
            return version.Major * 100 + version.Minor;
        }

        public static bool Is64Bit()
        {
            // A 32-bit process on a 64-bit OS returns false here; use Is64BitOS for the OS.
            return Environment.Is64BitProcess;
        }

        public static bool Is64BitOS()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// The built-in service accounts (LocalSystem, LocalService, NetworkService) have no password to check
        /// </summary>
        public static bool IsBuiltInAccount(string username)
        {
            if (string.IsNullOrEmpty(username))
            {
                return false;
            }
            WellKnownSidType[] builtIn = { WellKnownSidType.LocalSystemSid, WellKnownSidType.LocalServiceSid, WellKnownSidType.NetworkServiceSid };
            foreach (WellKnownSidType sidType in builtIn)
            {
                try
                {
                    // The translated names are localized, like "NT AUTHORITY\NETWORK SERVICE"; the
                    // name is matched both whole and after the backslash. A failed translation is
                    // logged and the next account is tried.
                    string name = new SecurityIdentifier(sidType, null).Translate(typeof(NTAccount)).ToString();
                    if (string.Equals(name, username, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(name.Substring(name.IndexOf('\\') + 1), username, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Logger.AppendToLogFile("IsBuiltInAccount: " + e.Message, TraceLevel.Info);
                }
            }
            // "LocalSystem" is the service manager's name for SYSTEM and no translation returns
            // it.
            return username.Equals("LocalSystem", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Looks the account up; true when it is a user of another domain than this machine
        /// </summary>
        public static bool AccountIsDomainAccount(string username, ref string accountSid, ref SID_NAME_USE sidType)
        {
            uint sidLength = 0;
            uint domainLength = 0;
            // With null buffers this call only reports the sizes needed; if the SID size stays 0
            // the account was not found.
            LookupAccountName(null, username, null, ref sidLength, null, ref domainLength, out sidType);
            if (sidLength == 0)
            {
                accountSid = null;
                return false;
            }
            byte[] sid = new byte[sidLength];
            // domainLength counts characters, including the terminator.
            StringBuilder domain = new StringBuilder((int)domainLength);
            if (!LookupAccountName(null, username, sid, ref sidLength, domain, ref domainLength, out sidType))
            {
                accountSid = null;
                return false;
            }
            accountSid = new SecurityIdentifier(sid, 0).Value;
            // Only user accounts count; a local user's referenced domain is this computer's name.
            return sidType == SID_NAME_USE.SidTypeUser
                && !string.Equals(domain.ToString(), GetComputerName(), StringComparison.OrdinalIgnoreCase);
        }

        public static string GenerateRandomPassword(int length)
        {
            // The sets leave out look-alike characters such as l, I, O, 0 and 1.
            const string lower = "abcdefghijkmnopqrstuvwxyz";
            const string upper = "ABCDEFGHJKLMNPQRSTUVWXYZ";
            const string digits = "23456789";
            const string symbols = "!#$%*+-=?@";
            string[] sets = { lower, upper, digits, symbols };
            string all = string.Concat(sets);

            byte[] random = new byte[length];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(random);
            }
            char[] password = new char[length];
            for (int i = 0; i < length; i++)
            {
                // the first characters take one of each set, so the password meets the complexity rules
                string set = i < sets.Length ? sets[i] : all;
                // Each of the first four positions draws from one set, so a password of at least
                // four characters holds one of each; the rest draw from all sets.
                password[i] = set[random[i] % set.Length];
            }
            // Shuffling moves the one-per-set characters off the first four positions.
            return new string(password.OrderBy(c => Guid.NewGuid()).ToArray());
        }

        /// <summary>
        /// Creates (or updates) a local user account for the web site to run as
        /// </summary>
        public static bool CreateLocalServiceAccount(string username, string password, string displayName, string description,
            bool passwordNeverExpires, bool userCannotChangePassword, ref string errorMessage)
        {
            try
            {
                string name = username.Substring(username.IndexOf('\\') + 1);
                using (PrincipalContext context = new PrincipalContext(ContextType.Machine))
                {
                    UserPrincipal user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, name);
                    if (user == null)
                    {
                        // A new account is created enabled; an existing one has its password reset
                        // so the given password holds either way.
                        user = new UserPrincipal(context, name, password, true);
                    }
                    else
                    {
                        user.SetPassword(password);
                    }
                    user.DisplayName = displayName;
                    user.Description = description;
                    user.PasswordNeverExpires = passwordNeverExpires;
                    user.UserCannotChangePassword = userCannotChangePassword;
                    // Nothing is written before Save; any failure ends in the catch and sets
                    // errorMessage.
                    user.Save();
                }
                return true;
            }
            catch (Exception e)
            {
                errorMessage = string.Format("Failed to create the local service account {0}: {1}", username, e.Message);
                Logger.AppendToLogFile(errorMessage, TraceLevel.Info);
                return false;
            }
        }

        public static bool IsInLocalAdministratorGroup(string username, string password)
        {
            try
            {
                using (PrincipalContext context = new PrincipalContext(ContextType.Machine))
                using (GroupPrincipal administrators = GroupPrincipal.FindByIdentity(context, new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null).Value))
                {
                    // GetMembers(true) includes members of nested groups; only account names are
                    // compared, so the domain part is ignored.
                    return administrators != null && administrators.GetMembers(true).Any(m =>
                        string.Equals(m.SamAccountName, username.Substring(username.IndexOf('\\') + 1), StringComparison.OrdinalIgnoreCase));
                }
            }
            catch (Exception e)
            {
                Logger.AppendToLogFile("IsInLocalAdministratorGroup failed: " + e.Message, TraceLevel.Info);
                return false;
            }
        }

        /// <summary>
        /// A NetBIOS name: 1 to 15 characters, none of \/:*?"&lt;&gt;|, and not only digits
        /// </summary>
        public static bool IsValidMachineName(string name)
        {
            // An all-digit name such as "12345" is rejected.
            if (string.IsNullOrEmpty(name) || name.Length > 15 || name.All(char.IsDigit))
            {
                return false;
            }
            return name.IndexOfAny("\\/:*?\"<>|,~!@#$%^&'(){}_ .".ToCharArray()) < 0;
        }

        /// <summary>
        /// Whether the drive BriveTor is installed on has the free space the installation (or an upgrade) needs
        /// </summary>
        public static bool TestDiskSpace(bool isExistingInstallation)
        {
            long required = isExistingInstallation ? REQUIRED_DISK_SPACE_UPGRADE : REQUIRED_DISK_SPACE;
            // Space is checked on the drive holding the application's base directory.
            return new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory)).AvailableFreeSpace >= required;
        }

        public static bool IsServiceInstalled(string serviceName)
        {
            // ServiceName is compared case-sensitively.
            return ServiceController.GetServices().Any(s => s.ServiceName == serviceName);
        }

        public static bool IsServiceInstalledAndRunning(string serviceName)
        {
            return ServiceController.GetServices().Any(s => s.ServiceName == serviceName && s.Status == ServiceControllerStatus.Running);
        }

        public static bool StartService(string serviceName)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                if (service.Status != ServiceControllerStatus.Running)
                {
                    service.Start();
                    // WaitForStatus throws a timeout exception if the service is not running after
                    // 30 seconds.
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                }
                return service.Status == ServiceControllerStatus.Running;
            }
        }

        /// <summary>
        /// Runs IIS 7's appcmd.exe with the arguments
        /// </summary>
        public static bool ExecuteAppCmd(string arguments)
        {
            return new IISHelper().ExecuteAppCmd(arguments);
        }

        /// <summary>
        /// A new log file for pkgmgr in the temporary folder
        /// </summary>
        public static string GetTempFileForPkgmgr()
        {
            // The timestamp is to the second, so two calls in the same second return the same
            // name.
            return Path.Combine(Path.GetTempPath(), string.Format("{0}{1:yyyyMMddHHmmss}.log", PkgmgrLogPrefix, DateTime.Now));
        }

        /// <summary>
        /// Removes the logs earlier pkgmgr runs left
        /// </summary>
        public static void CleanUpPkgmgrLog()
        {
            // The pattern matches the names GetTempFileForPkgmgr makes; files that cannot be
            // deleted because of an IOException, such as one still in use, are left.
            foreach (string log in Directory.GetFiles(Path.GetTempPath(), PkgmgrLogPrefix + "*.log"))
            {
                try
                {
                    File.Delete(log);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
