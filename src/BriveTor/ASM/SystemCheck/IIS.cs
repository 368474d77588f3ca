using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Management;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.WebConfig;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Linq;
using System.Configuration;
using System.Xml;
using System.Web.Configuration;
using System.Security.Permissions;
using System.ComponentModel;
using System.Collections;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// Purpose: IIS helper class
    /// </summary>
    public static class IIS
    {
        #region Public Members
        /// <summary>
        /// Command interpreter placed in front of every pkgmgr command line that is passed to
        /// Script.RunProcessWithWMI, so "start /w" can be used inside it.
        /// </summary>
        private const string CmdPath = "cmd.exe";
        /// <summary>
        /// Default site name used by CheckVirtualDirPrivileges when the caller gives none.
        /// </summary>
        public const string DefaultWebSite = "Default Web Site";
        public const string AppName = "/ASM";

        /// <summary>
        /// Port that GetServerTypeFromBaseUrl maps to the AWS server type and that
        /// IsWellknownOrReservedPortNumber reports as reserved; changing it changes both results.
        /// </summary>
        public static int AWS_PORT_NUMBER = 3500;
        public static int IIS_PORT_NUMBER = 8199;

        /// <summary>
        /// Passed by CreateIISWebSite as requestLimits.maxAllowedContentLength in bytes;
        /// UInt32.MaxValue is 4294967295 bytes, the largest value the uint parameter can carry.
        /// </summary>
        public static uint MAX_ALLOWED_CONTENT_LENGTH = UInt32.MaxValue;
        /// <summary>
        /// Passed as httpRuntime maxRequestLength, which is in KB: 2097151 KB × 1024 = 2147482624
        /// bytes, just under 2^31.
        /// </summary>
        public static uint MAX_REQUEST_LENGTH = 2097151;
        /// <summary>
        /// Passed as httpRuntime executionTimeout in seconds: 86400 s = 24 hours.
        /// </summary>
        public static uint EXECUTION_TIMEOUT = 86400;

        /// <summary>
        /// CreateIISWebSite throws when the installed major version is below this value; because
        /// the field is public and mutable, lowering it lets older versions reach that method's
        /// final unsupported-version branch.
        /// </summary>
        public static int MIN_IIS_MAJOR_VERSION = 6;
        public static int MAX_IIS_MAJOR_VERSION = 7;
        /// <summary>
        /// Runtime given to every pool created by IIS7AddAppPool, and used by
        /// IIS7SetAppPoolRuntimeVersion when it is passed a null or empty version.
        /// </summary>
        public static string DEFAULT_APPPOOL_RUNTIME_VERSION = "v4.0";
        /// <summary>
        /// Computed once, during type initialization, as "&lt;computer&gt;\BriveTorSvcAccount"; any
        /// exception from Machine.GetComputerName here surfaces as a TypeInitializationException on
        /// the first use of any IIS member.
        /// </summary>
        public static string DEFAULT_SERVICE_ACCT_USERNAME = string.Format("{0}\\BriveTorSvcAccount", Machine.GetComputerName());

        /// <summary>
        /// Backing store for WebsiteDirectory; an empty value means "not loaded yet".
        /// CreateIISWebSite reads this field directly, so it uses whatever was set or cached
        /// earlier and never triggers the registry load.
        /// </summary>
        private static string _lanroniawebsitedirectory = string.Empty;

        /// <summary>
        /// Gets the name of the website virtual directory.
        /// </summary>
        public static string WebsiteDirectory
        {
            // Lazy load: the registry is queried only while the cached value is empty, so an empty
            // registry result makes every later read query again.
            get
            {
                if (string.IsNullOrEmpty(_lanroniawebsitedirectory))
                {
                    _lanroniawebsitedirectory = BriveTor.ASM.Common.Registry.LoadSetting(BriveTor.ASM.Common.Registry.RegistrySetting.WebsiteDirectory);
                }
                return _lanroniawebsitedirectory;
            }
            // Setting a value overrides the registry; setting an empty string makes the next read
            // reload from the registry.
            set
            {
                _lanroniawebsitedirectory = value;
            }
        }
        #endregion

        #region Native registry access
        /// <summary>
        /// Flags OR'ed into the RegOpenKeyEx access mask to pick the 64-bit or 32-bit registry view
        /// explicitly, whatever the bitness of the process.
        /// </summary>
        private enum RegWow64Options : int
        {
            None = 0,
            KEY_WOW64_64KEY = 0x0100,
            KEY_WOW64_32KEY = 0x0200
        }

        /// <summary>
        /// Access masks passed as samDesired; OpenKeyNative picks one of them depending on the
        /// writable flag.
        /// </summary>
        private enum RegistryRights : int
        {
            ReadKey = 131097,
            WriteKey = 131078
        }

        /// <summary>
        /// Native RegOpenKeyEx: returns 0 on success and a Win32 error code otherwise, and hands
        /// the opened handle back through phkResult.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyEx", CharSet = CharSet.Auto)]
        public static extern int RegOpenKeyEx(IntPtr hKey, string subKey, int ulOptions, int samDesired, out IntPtr phkResult);

        /// <summary>
        /// Opens a registry sub key using the given WOW64 view.
        /// </summary>
        private static RegistryKey OpenKeyNative(RegistryKey parentKey, string subKeyName, bool writable, RegWow64Options options)
        {
            // A null parent or a zero native handle yields null rather than an exception; callers
            // such as CheckIfASPNETInstalled then fail on the returned null.
            if (parentKey == null || GetRegistryKeyHandleNative(parentKey) == IntPtr.Zero)
            {
                return null;
            }

            int rights = (int)RegistryRights.ReadKey;
            if (writable)
            {
                rights = (int)RegistryRights.WriteKey;
            }

            IntPtr subKeyHandle;
            // ulOptions is 0, and samDesired combines access and view, e.g. ReadKey |
            // KEY_WOW64_64KEY when reading the 64-bit view.
            int result = RegOpenKeyEx(GetRegistryKeyHandleNative(parentKey), subKeyName, 0, rights | (int)options, out subKeyHandle);
            // A non-zero status is wrapped in a Win32Exception so the system message for that
            // error code travels with the thrown exception.
            if (result != 0)
            {
                throw new Exception("Exception encountered opening registry key.", new Win32Exception(result));
            }

            // ownsHandle is false, so the SafeRegistryHandle built for the result never closes the
            // native handle when the returned key is disposed.
            RegistryKey subKey = PointerToRegistryKeyNative((IntPtr)subKeyHandle, writable, false);
            return subKey;
        }

        /// <summary>
        /// Reads the raw handle from RegistryKey's non-public "hkey" field by reflection; if the
        /// runtime has no field by that name, GetField returns null and the GetValue call throws.
        /// </summary>
        private static IntPtr GetRegistryKeyHandleNative(RegistryKey registryKey)
        {
            Type registryKeyType = typeof(RegistryKey);
            FieldInfo handleField = registryKeyType.GetField("hkey", BindingFlags.Instance | BindingFlags.NonPublic);

            SafeHandle handle = (SafeHandle)handleField.GetValue(registryKey);
            // DangerousGetHandle adds no reference, so the handle stays valid only while parentKey
            // remains open.
            IntPtr dangerousHandle = handle.DangerousGetHandle();
            return dangerousHandle;
        }

        /// <summary>
        /// Wraps a raw handle in a RegistryKey by reflection: it builds a SafeRegistryHandle
        /// (trying the non-public constructor, then the public one), then calls RegistryKey's
        /// non-public (SafeRegistryHandle, bool) constructor.
        /// </summary>
        private static RegistryKey PointerToRegistryKeyNative(IntPtr hKey, bool writable, bool ownsHandle)
        {
            BindingFlags privateConstructors = BindingFlags.Instance | BindingFlags.NonPublic;
            BindingFlags publicConstructors = BindingFlags.Instance | BindingFlags.Public;

            // The handle type is looked up by name in the assembly that defines
            // SafeHandleZeroOrMinusOneIsInvalid, so it is found without a compile-time reference.
            Type safeRegistryHandleType = typeof(SafeHandleZeroOrMinusOneIsInvalid).Assembly.GetType("Microsoft.Win32.SafeHandles.SafeRegistryHandle");
            Type[] safeRegistryHandleConstructorTypes = new Type[] { typeof(IntPtr), typeof(bool) };
            ConstructorInfo safeRegistryHandleConstructor = safeRegistryHandleType.GetConstructor(privateConstructors, null, safeRegistryHandleConstructorTypes, null);
            if (safeRegistryHandleConstructor == null)
            {
                safeRegistryHandleConstructor = safeRegistryHandleType.GetConstructor(publicConstructors, null, safeRegistryHandleConstructorTypes, null);
            }
            object safeHandle = safeRegistryHandleConstructor.Invoke(new object[] { hKey, ownsHandle });

            Type registryKeyType = typeof(RegistryKey);
            Type[] registryKeyConstructorTypes = new Type[] { safeRegistryHandleType, typeof(bool) };
            ConstructorInfo registryKeyConstructor = registryKeyType.GetConstructor(privateConstructors, null, registryKeyConstructorTypes, null);
            // When the private constructor is absent, RegistryKey.FromHandle is used instead, and
            // the writable argument is not passed on in that path.
            if (registryKeyConstructor == null)
            {
                return RegistryKey.FromHandle((SafeRegistryHandle)safeHandle);
            }

            RegistryKey resultKey = (RegistryKey)registryKeyConstructor.Invoke(new object[] { safeHandle, writable });
            return resultKey;
        }
        #endregion

        // common
        #region IsIISInstalled
        /// <summary>
        /// PURPOSE: Returns whether IIS is installed by reading the HKLM key in registry.
        /// NOTES:   Determined if IIS is installed by checking the registry key ame: HKLM\SOFTWARE\Microsoft\InetStp 
        ///          created when IIS is installed.
        /// </summary>
        /// <param name="majorVersion">IIS major version</param>
        /// <param name="minorVersion">IIS minor version</param>
        /// <returns>bool</returns>
        public static bool IsIISInstalled(out int majorVersion, out int minorVersion)
        {
            // Both outputs are zeroed first so every false return reports 0.0; callers such as
            // SetApplicationPoolIdentity ignore the bool and rely on major 0 matching none of
            // their version branches.
            majorVersion = minorVersion = 0;

            // The key is opened read-only through the process's default registry view; a missing
            // key means IIS is treated as not installed.
            RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp");

            if (regkey != null)
            {
                object majorVersionObj = regkey.GetValue("MajorVersion");
                object minorVersionObj = regkey.GetValue("MinorVersion");
                // Both values must exist; one without the other still returns false.
                if (majorVersionObj != null && minorVersionObj != null)
                {
                    // The values are read again and unboxed as int, so a value stored as anything
                    // other than a DWORD throws InvalidCastException here instead of returning
                    // false.
                    majorVersion = (int)regkey.GetValue("MajorVersion");
                    minorVersion = (int)regkey.GetValue("MinorVersion");
                    Logger.AppendToLogFile(string.Format("IsIISInstalled() returned TRUE ({0}.{1})", majorVersion, minorVersion), TraceLevel.Info);
                    return true;
                }
                else
                {
                    Logger.AppendToLogFile(string.Format("IsIISInstalled() returned FALSE"), TraceLevel.Info);
                    return false;
                }
            }
            else
            {
                Logger.AppendToLogFile(string.Format("IsIISInstalled() returned FALSE"), TraceLevel.Info);
                return false;
            }
        }
        #endregion

        #region GetIISRootForIIS6
        /// <summary>
        /// PURPOSE: Returns the folder path where IIS web sites are created by reading the HKLM key in registry.
        /// NOTES:   Default location C:\inetpub\wwwroot
        /// </summary>
        /// <returns>string</returns>
        public static string GetIISRootFolder()
        {
            // The IIS 6 helpers append "\..\AdminScripts\adsutil.vbs" to this result, so a root of
            // C:\inetpub\wwwroot resolves the script as C:\inetpub\AdminScripts\adsutil.vbs.
            RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp");

            if (regkey != null)
            {
                Logger.AppendToLogFile("GetIISRootFolder() returned " + regkey.GetValue("PathWWWRoot"), TraceLevel.Info);
                // Returns null if the key exists but PathWWWRoot does not, and an empty string if
                // the key itself is missing.
                return (string)regkey.GetValue("PathWWWRoot");
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        #region SetApplicationPoolIdentity
        public static bool SetApplicationPoolIdentity(string strSitename, string identity, string password)
        {
            // The pool name is the site name plus "AppPool", e.g. site "Foo" gives "FooAppPool",
            // the same naming CreateIISWebSite uses when it creates a pool.
            string strAppPoolName = "AppPool";
            int iIISMajorVersion;
            int iIISMinorVersion;
            // The bool result is not checked: when IIS is absent the major version is 0, neither
            // branch runs, and the method returns false.
            IsIISInstalled(out iIISMajorVersion, out iIISMinorVersion);

            if (iIISMajorVersion == 6)
                return IIS6SetAppPoolIdentityType(strSitename + strAppPoolName, identity, password);
            else if (iIISMajorVersion >= 7)
                return IIS7SetAppPoolIdentityType(strSitename + strAppPoolName, identity, password);

            return false;
        }
        #endregion

        #region GetApplicationPool
        public static string GetApplicationPool(string siteName)
        {
            try
            {
                // Every failure, including IIS being absent or too old, is logged in the catch and
                // turned into an empty-string return.
                Logger.AppendToLogFile("Getting app pool for site " + siteName, TraceLevel.Info);

                int iIISMajorVersion;
                int iIISMinorVersion;
                if (!IsIISInstalled(out iIISMajorVersion, out iIISMinorVersion))
                    throw new Exception("Cannot get application pool as IIS is not installed");

                if (iIISMajorVersion < 6)
                    throw new Exception("Cannot get application pool as this version of IIS is not supported");

                // IIS 7+ finds the pool of an application whose path equals the site name, while
                // IIS 6 reads AppPoolId from the metabase node of that same-named application.
                if (iIISMajorVersion >= 7)
                    return IIS7GetWebsiteApplicationPool(siteName);
                else if (iIISMajorVersion == 6)
                    return GetWebsiteApplicationPool(Machine.GetComputerName(), siteName);
            }
            catch (Exception ex)
            {
                Logger.AppendToLogFile("App pool could not be retrieved due to an error.\n" + "Details: " + ex.Message, TraceLevel.Info);
            }
            return string.Empty;
        }
        #endregion

        // common - create
        #region UpdateIISSiteSettings
        public static bool UpdateIISSiteSettings(bool CreateVDir, string strPort, string strSitename, string identity, string password, string appPoolToPreserve)
        {
            return true;
        }
        #endregion

        #region CreateIISWebSite
        /// <summary>
        /// PURPOSE: Creates an IIS web site.
        /// </summary>
        /// <param name="CreateVDir">specify a virtual dir</param>
        /// <param name="strPort">IIS port</param>
        /// <param name="strSitename">IIS site name</param>
        /// <param name="identity">Identity to use if it's a new IIS application pool</param>
        /// <param name="password">Password to use if it's a new IIS application pool</param>
        /// <param name="appPoolToPreserve">Specify existing app pool to use instead of creating a new one</param>
        public static void CreateIISWebSite(bool CreateVDir, string strPort, string strSitename, string identity, string password, string appPoolToPreserve)
        {
            try
            {
                // Logger.In here pairs with Logger.Out in the finally block, so the trace is
                // closed even when creation fails.
                Logger.In();
                // An empty identity is replaced with the LocalSystem account name, translated from
                // its well-known SID so it matches the local language; every identity step below
                // therefore receives a value.
                if (string.IsNullOrEmpty(identity))
                {
                    SecurityIdentifier systemIdentity = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
                    NTAccount systemNTAccount = (NTAccount)systemIdentity.Translate(typeof(NTAccount));

                    identity = systemNTAccount.ToString();
                }
                int iIISMajorVersion;
                int iIISMinorVersion;
                if (!IsIISInstalled(out iIISMajorVersion, out iIISMinorVersion))
                {
                    throw new Exception("Cannot create web site as IIS is not installed");
                }
                // Only the version floor is checked here; versions between the floor and 6 fall
                // through to the final else and throw there.
                if (iIISMajorVersion < MIN_IIS_MAJOR_VERSION)
                {
                    throw new Exception("Cannot create web site as this version of IIS is not supported");
                }

                // Any site with this name is removed first so the add below does not collide with
                // an old definition; failures of the delete scripts are not reported by
                // DeleteIISWebsite.
                DeleteIISWebsite(strSitename);

                // determine the version of the OS
                int osversion = Machine.GetOSVersion();
                Logger.AppendToLogFile("OS version is " + osversion, TraceLevel.Info);

                string strAppPoolName = "AppPool";
                // A non-empty appPoolToPreserve means an existing pool is only assigned to the
                // site; every pool-tuning step below (32-bit, pipeline, identity, recycling, ping,
                // idle timeout) is skipped for it.
                bool keepApplicationPool = !string.IsNullOrEmpty(appPoolToPreserve) ? true : false;

                Logger.AppendToLogFile(string.Format("Detected IIS Version is {0}.{1}, creating site.", iIISMajorVersion, iIISMinorVersion), TraceLevel.Info);

                if (iIISMajorVersion == 6)
                {
                    // With CreateVDir the site is rooted at the IIS root folder and an application
                    // named like the site points at the website directory; without it the site
                    // itself points at the website directory.
                    if (CreateVDir)
                    {
                        // web server site
                        IIS6AddSite(strSitename, strPort, GetIISRootFolder());
                        // The application takes the site's name, which the metabase lookups
                        // (DoesWebsiteExist) and IIS7GetWebsiteApplicationPool later depend on to
                        // find it again.
                        IIS6AddVDir(strSitename, strSitename, _lanroniawebsitedirectory);

                        // app pool
                        if (keepApplicationPool)
                        {
                            // The site must be assigned before the application; IIS6SetSiteAppPool
                            // and IIS6SetVDirAppPool both throw when they cannot find the site.
                            IIS6SetSiteAppPool(strSitename, appPoolToPreserve);
                            IIS6SetVDirAppPool(strSitename, strSitename, appPoolToPreserve);
                        }
                        else
                        {
                            // The pool is created before it is assigned, since the adsutil SET
                            // commands refer to the pool by name.
                            IIS6AddAppPool(strSitename + strAppPoolName);
                            IIS6SetSiteAppPool(strSitename, strSitename + strAppPoolName);
                            IIS6SetVDirAppPool(strSitename, strSitename, strSitename + strAppPoolName);
                        }
                    }
                    else
                    {
                        // web server site
                        IIS6AddSite(strSitename, strPort, _lanroniawebsitedirectory);

                        // app pool
                        if (keepApplicationPool)
                        {
                            IIS6SetSiteAppPool(strSitename, appPoolToPreserve);
                        }
                        else
                        {
                            IIS6AddAppPool(strSitename + strAppPoolName);
                            IIS6SetSiteAppPool(strSitename, strSitename + strAppPoolName);
                        }
                    }
                    
                    // On a 64-bit OS a newly created pool gets 32-bit worker mode; the IIS 6 call
                    // sets the flag on the W3SVC/AppPools node rather than on this one pool.
                    if (Machine.Is64BitOS() && !keepApplicationPool)
                    {
                        IIS6Enable32bit();
                    }
                        
                    // app pool
                    if (!keepApplicationPool)
                    {
                        IIS6SetPipelineMode(strSitename + strAppPoolName);
                        IIS6SetAppPoolIdentityType(strSitename + strAppPoolName, identity, password);
                        IIS6DisableAppPoolRecycling(strSitename + strAppPoolName);
                        IIS6DisableAppPoolPing(strSitename + strAppPoolName);
                        IIS6SetIdleTimeout(strSitename + strAppPoolName);
                    }
                    // enable asp
                    EnableASP();
                    EnableASPNet();

                    RunASPNETRegistration(osversion);
                    AllowWebServiceExtension("ASP.NET v2.0.50727 (32-bit)");

                    // if Windows x64 (AMD or EMT chipsets) add service user LocalService/NetworkService to IIS_WPG group
                    if (!Machine.IsBuiltInAccount(identity))
                    {
                        if (Machine.Is64BitOS())
                        {
                            if (System.IO.File.Exists(Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath), "AddUser.exe")))
                            {
                                Logger.AppendToLogFile("AddUser exe was found and this is a Win2003 x64 server.", TraceLevel.Info);
                                ExecuteAddUser(identity);
                            }
                            else
                            {
                                Logger.AppendToLogFile("AddUser exe was not found and this is a Win2003 x64 server.", TraceLevel.Info);
                            }
                        }
                        else
                        {
                            AddUserToIISWorkGroup(identity);
                        }
                    }
                }
                else if (iIISMajorVersion >= 7) // Windows Vista and 2008
                {
                    if (CreateVDir) // also add a v-dir
                    {
                        // web server site
                        IIS7AddSite(strSitename, strPort, GetIISRootFolder());
                        IIS7AddVDir(strSitename, strSitename, _lanroniawebsitedirectory);

                        // app pool
                        if (keepApplicationPool)
                        {
                            // A reused pool is switched to the default v4.0 runtime and the .NET 4
                            // ISAPI extension is allowed; this happens only in the CreateVDir
                            // branch, not when the site has no application.
                            IIS7SetAppPoolRuntimeVersion(appPoolToPreserve, null);
                            IIS7EnableNet4Isapi();

                            IIS7SetSiteAppPool(strSitename, appPoolToPreserve);
                            IIS7SetVDirAppPool(strSitename, strSitename, appPoolToPreserve);
                        }
                        else
                        {
                            IIS7AddAppPool(strSitename + strAppPoolName);
                            IIS7SetSiteAppPool(strSitename, strSitename + strAppPoolName);
                            IIS7SetVDirAppPool(strSitename, strSitename, strSitename + strAppPoolName);
                        }
                    }
                    else // don't add a v-dir
                    {
                        // web server site
                        IIS7AddSite(strSitename, strPort, _lanroniawebsitedirectory);

                        // app pool
                        if (keepApplicationPool)
                        {
                            IIS7SetSiteAppPool(strSitename, appPoolToPreserve);
                        }
                        else
                        {
                            IIS7AddAppPool(strSitename + strAppPoolName);
                            IIS7SetSiteAppPool(strSitename, strSitename + strAppPoolName);
                        }
                    }

                    // For IIS 7+ the 32-bit flag is set on this pool only.
                    if (Machine.Is64BitOS() && !keepApplicationPool)
                    {
                        IIS7Enable32bit(strSitename + strAppPoolName);
                    }

                    // app pool
                    if (!keepApplicationPool)
                    {
                        // The runtime version is set again here even though IIS7AddAppPool already
                        // created the pool with v4.0, and the ISAPI restriction is lifted
                        // afterwards.
                        IIS7SetPipelineMode(strSitename + strAppPoolName);
                        IIS7SetAppPoolIdentityType(strSitename + strAppPoolName, identity, password);
                        IIS7DisableAppPoolRecycling(strSitename + strAppPoolName);
                        IIS7DisableAppPoolPing(strSitename + strAppPoolName);
                        IIS7SetIdleTimeout(strSitename + strAppPoolName);
                        IIS7SetAppPoolRuntimeVersion(strSitename + strAppPoolName, null);
                        IIS7EnableNet4Isapi();
                    }

                    // ASP.NET registration runs for IIS 7+ as well; the osversion passed in only
                    // affects which Framework folder is used on a 64-bit OS.
                    RunASPNETRegistration(osversion);
                }
                else
                {
                    // Reached only when the major version is below 6 yet passes the
                    // MIN_IIS_MAJOR_VERSION check, that is, when that field has been lowered.
                    throw new Exception("Cannot create web site as this version of IIS is not supported");
                }

                // Request limits are applied to the "site/site" application path whether or not
                // CreateVDir was set, and the call ends with an iisreset; its bool result is not
                // checked.
                IISSetMaxAllowedContentLength(Machine.GetComputerName(), strSitename, strSitename,
                    MAX_ALLOWED_CONTENT_LENGTH, MAX_REQUEST_LENGTH, EXECUTION_TIMEOUT, iIISMajorVersion, iIISMinorVersion);
            }
            catch (Exception err)
            {
                // Any failure is wrapped in an ASMException; the steps already done (site deleted,
                // site added, pool created) are not undone.
                throw new ASMException("Creating the website failed.", err);
            }
            finally
            {
                Logger.Out();
            }
        }
        #endregion

        #region SetWebConfigIdentity

        /// <summary>
        /// Checks whether the given username is valid to be used in the identity.
        /// </summary>
        /// <param name="username">The username to check.</param>
        /// <returns>True if the username is valid.</returns>
        private static bool IsValidIdentityUsername(string username)
        {
            // Only null or empty is rejected; no other check is made on the account name.
            if (string.IsNullOrEmpty(username))
            {
                return false;
            }

            return true;
        }

        public static void SetWebConfigIdentity(string username, string password, string website_dir)
        {
            // Rewrites web.config in place: it drops any system.web identity, writes a new
            // impersonating identity, turns off the integrated-mode validation check, and then
            // encrypts the identity section.
            bool isValidIdentityUsername = IsValidIdentityUsername(username);
            if (!isValidIdentityUsername)
            {
                return;
            }

            int iISMajorVersion;
            int iISMinorVersion;
            // When IIS is not installed the file is left untouched.
            if (!IsIISInstalled(out iISMajorVersion, out iISMinorVersion))
            {
                return;
            }

            string web_file = Path.Combine(website_dir, "web.config");
            string temp_web_file = web_file + ".tmp";

            // An old .tmp copy is removed first because File.Copy without overwrite throws if the
            // target exists; the copy from this run stays on disk after the method returns.
            File.Delete(temp_web_file);
            // File.Copy throws FileNotFoundException when web.config is missing, so the method
            // requires an existing file.
            File.Copy(web_file, temp_web_file);

            // The document is parsed from the copy, so the original can be deleted and rewritten
            // below; a DOCTYPE in the file raises an XmlException because DTD processing is
            // prohibited.
            XmlTextReader reader = new XmlTextReader(temp_web_file);
            reader.DtdProcessing = DtdProcessing.Prohibit;

            XmlDocument doc = new XmlDocument();
            // PreserveWhitespace keeps the file's existing formatting when it is saved back.
            doc.PreserveWhitespace = true;
            doc.Load(reader);
            // New elements are created in the root's namespace; without that they would carry an
            // empty xmlns and not match their siblings.
            string ns = doc.DocumentElement.NamespaceURI;

            reader.Close();

            // The indexer matches the qualified name, so a root element with any other name leaves
            // root null and the next line throws.
            XmlElement root = doc["configuration"];
            XmlElement systemwebconfig = root["system.web"];

            if (systemwebconfig == null)
            {
                // A file with no system.web section is rejected before anything is written.
                throw new Exception("system.web section missing");
            }

            XmlElement elem = systemwebconfig["identity"];

            // Removing any existing identity first means the file ends with at most one identity
            // element.
            if (elem != null)
            {
                systemwebconfig.RemoveChild(elem);
            }

            if (isValidIdentityUsername)
            {
                // For a built-in account on IIS major 6 when Machine.GetOSVersion returns 502, the
                // file is saved with the identity removed and the method returns, skipping the
                // validation change and the encryption.
                if (Machine.IsBuiltInAccount(username) && iISMajorVersion == 6 && Machine.GetOSVersion() == 502)
                {
                    File.Delete(web_file);
                    doc.Save(web_file);
                    return;
                }

                // The element gets impersonate="true", userName and password; the password stays
                // in plain text until ProtectSection runs below.
                elem = doc.CreateElement("identity", ns);

                XmlAttribute impersonate = doc.CreateAttribute("impersonate");
                elem.Attributes.Append(impersonate);
                systemwebconfig.AppendChild(elem);
                impersonate.Value = "true";

                XmlAttribute att = doc.CreateAttribute("userName");
                att.Value = username;
                elem.Attributes.Append(att);

                XmlAttribute pw = doc.CreateAttribute("password");
                pw.Value = password;
                elem.Attributes.Append(pw);
            }

            // Update the validation attribute for the system.webServer element.

            XmlElement webServerConfig = root["system.webServer"];

            // If the element doesn't exist, add it.
            if (webServerConfig == null)
            {
                webServerConfig = doc.CreateElement("system.webServer", ns);
                root.AppendChild(webServerConfig);
            }

            XmlElement validation = webServerConfig["validation"];

            if (validation == null)
            {
                validation = doc.CreateElement("validation");
                webServerConfig.AppendChild(validation);
            }

            XmlAttribute validateIntegratedConfigAttr = validation.Attributes["validateIntegratedModeConfiguration"];

            if (validateIntegratedConfigAttr == null)
            {
                validateIntegratedConfigAttr = doc.CreateAttribute("validateIntegratedModeConfiguration");
                validation.Attributes.Append(validateIntegratedConfigAttr);
            }

            validateIntegratedConfigAttr.Value = "false";

            // The original is deleted and replaced by the edited document.
            File.Delete(web_file);
            doc.Save(web_file);

            if (!isValidIdentityUsername)
            {
                return;
            }

            // The file is reopened through the configuration API so the identity section can be
            // encrypted; an already protected section is left as is, and the configuration is
            // saved in either case.
            System.Configuration.Configuration config = WebConfig.LoadWebConfiguration(website_dir);
            if (config != null)
            {
                System.Configuration.ConfigurationSection identSection = config.GetSection("system.web/identity");
                if (identSection != null)
                {
                    if (!identSection.SectionInformation.IsProtected)
                    {
                        // DataProtectionConfigurationProvider encrypts with Windows DPAPI;
                        // GetWebConfigIdentity reverses this in memory with UnprotectSection.
                        identSection.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                    }
                }
                config.Save();
            }
        }
        #endregion

        #region IsValidWebsiteName
        /// <summary>
        /// Checks to see if the input site name string contains only letters and numbers
        /// </summary>
        /// <param name="siteName"></param>
        /// <returns></returns>
        public static bool IsValidWebsiteName(string siteName)
        {
            // A null siteName throws NullReferenceException here; an empty one is invalid.
            if (siteName.Length == 0)
            {
                return false;
            }

            if (siteName.Length > 0)
            {
                // The pattern matches any character that is not a letter, digit or backslash, and
                // one match makes the name invalid: "Site1" and "a\b" pass, "My Site" and "a-b"
                // fail.
                Regex regEx = new Regex(@"[^a-zA-Z0-9\\]");
                Match match = regEx.Match(siteName);

                if (match.Success)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region IsWebsiteStarted
        /// <summary>
        /// Check to see if the input site name is in the "Started" state.
        /// </summary>
        /// <param name="siteName"></param>
        /// <returns></returns>
        public static bool IsWebsiteStarted(string siteName)
        {
            // Site names are compared with ==, so the lookup is exact and case-sensitive.
            ServerManager manager = new ServerManager();
            Site site = manager.Sites.FirstOrDefault(s => s.Name == siteName);

            if (site == null)
            {
                // A missing site throws instead of returning false, so callers must catch it or
                // make sure the site exists.
                throw new InvalidOperationException("Could not find website " + siteName);
            }

            // if the State is Stopped then the website is not started.
            return site.State == ObjectState.Started;
        }
        #endregion

        #region PreserveWebConfigFile
        /// <summary>
        /// Backup web.config file to temporary folder
        /// </summary>
        /// <param name="tempWebConfigPath">Returns tempWebConfigPath</param>
        /// <returns>bool</returns>
        public static bool PreserveWebConfigFile(out string tempWebConfigPath)
        {
            tempWebConfigPath = string.Empty;
            bool webFileFound = false;
            try
            {
                Logger.In();
                // Reading WebsiteDirectory may load the value from the registry; with no directory
                // configured the method returns false and the out path stays empty.
                if (!string.IsNullOrEmpty(WebsiteDirectory))
                {
                    DirectoryInfo webdir = new DirectoryInfo(WebsiteDirectory);

                    string webfile = Path.Combine(webdir.FullName, "web.config");
                    if (File.Exists(webfile))
                    {
                        webFileFound = true;
                        // The backup always goes to "web.config" in the user temp folder,
                        // overwriting any earlier backup, so only one preserved copy exists at a
                        // time; pass the returned path to RetrieveWebConfigFile.
                        tempWebConfigPath = Path.Combine(Path.GetTempPath(), "web.config");
                        File.Copy(webfile, tempWebConfigPath, true);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new ASMException("Preserving the web config file failed.", ex);
            }
            finally
            {
                Logger.Out();
            }
            return webFileFound;
        }
        #endregion

        #region RetrieveWebConfigFile
        /// <summary>
        /// Retrieve web.config file from temporary folder
        /// </summary>
        /// <param name="webConfigPath">tempWebConfigPath</param>
        public static void RetrieveWebConfigFile(string webConfigPath)
        {
            try
            {
                Logger.In();
                // Does nothing when no directory is set or the backup is absent; File.Exists is
                // false for an empty path, which PreserveWebConfigFile returns when nothing was
                // saved.
                if (!string.IsNullOrEmpty(WebsiteDirectory) && File.Exists(webConfigPath))
                {
                    DirectoryInfo webdir = new DirectoryInfo(WebsiteDirectory);

                    File.Copy(webConfigPath, Path.Combine(webdir.FullName, "web.config"), true);
                    // The backup is deleted after it is restored, so a second restore call finds
                    // nothing and does nothing.
                    File.Delete(webConfigPath);
                }
            }
            catch (Exception ex)
            {
                throw new ASMException("Retrieving the web config file failed.", ex);
            }
            finally
            {
                Logger.Out();
            }
        }
        #endregion



        // delete
        #region DeleteIISWebsite
        /// <summary>
        /// PURPOSE: Remove the site, if it doesn't exist fail silently.
        /// </summary>
        /// <param name="strSitename">The web site that needs to be removed</param>
        /// <returns></returns>
        public static bool DeleteIISWebsite(string strSitename)
        {
            int iIISMajorVersion;
            int iIISMinorVersion;
            // Without IIS the method does nothing and still returns true; it returns true on every
            // non-throwing path, and the delete scripts' results are ignored.
            if (IsIISInstalled(out iIISMajorVersion, out iIISMinorVersion))
            {
                if (iIISMajorVersion == 6)
                {
                    IIS6DeleteSite(strSitename);
                }
                else if (iIISMajorVersion >= 7)
                {
                    IIS7DeleteSite(strSitename);
                }
                else
                {
                    throw new Exception("Cannot delete web site as this version of IIS is not supported");
                }
            }
            return true;
        }
        #endregion

        // check/get
        #region DoesWebsiteExist
        /// <summary>
        /// Returns true if Website exists else false. 
        /// </summary>
        /// <param name="strwebserver">name of the web server</param>
        /// <param name="strwebsite">name of the web site</param>
        public static bool DoesWebsiteExist(string strwebserver, string strwebsite)
        {
            string foundmetabasepath = string.Empty;
            string shortmetabasepath = string.Empty;
            // Convenience overload that discards both metabase paths.
            return DoesWebsiteExist(strwebserver, strwebsite, out foundmetabasepath, out shortmetabasepath);
        }

        public static string GetWebsitePath(string webserver, string sitename)
        {
            string foundMetabasePath = string.Empty;
            string identifier = string.Empty;
            if (DoesWebsiteExist(webserver, sitename, out foundMetabasePath, out identifier))
            {
                // IIS 6 only: reads the metabase Path property of the application named after the
                // site under the site's ROOT node; returns "" when no such application is found.
                return GetSingleMetabaseProperty(foundMetabasePath, "Path");
            }
            else
            {
                return string.Empty;
            }
        }

        public static string GetWebsiteApplicationPool(string webserver, string sitename)
        {
            string foundMetabasePath = string.Empty;
            string identifier = string.Empty;
            if (DoesWebsiteExist(webserver, sitename, out foundMetabasePath, out identifier))
            {
                // Same lookup as GetWebsitePath but reads AppPoolId; RecycleApplicationPool and
                // GetApplicationPool depend on it for IIS 6.
                return GetSingleMetabaseProperty(foundMetabasePath, "AppPoolId");
            }
            else
            {
                return string.Empty;
            }
        }
        #endregion

        public static string IIS7GetWebsiteApplicationPool(string sitename)
        {
            // Scans the applications of every site and returns the pool of the first one whose
            // path, stripped of slashes, equals sitename exactly (case-sensitive): "/Foo" matches
            // "Foo", and the root "/" becomes "" and so never matches a non-empty name.
            ServerManager manager = new ServerManager();

            foreach (Site site in manager.Sites)
            {
                if (site.Applications.Count > 0)
                {
                    foreach (Application app in site.Applications)
                    {
                        if (app.Path.Trim(new char[] { '/' }).Equals(sitename))
                        {
                            return app.ApplicationPoolName;
                        }
                    }
                }
            }
            return string.Empty;
        }

        public static string IIS7GetBriveTorWebSiteFromVDir(string vdir)
        {
            // Same scan as IIS7GetWebsiteApplicationPool, but returns the name of the site that
            // owns the matching application, or "" when none matches.
            ServerManager manager = new ServerManager();

            foreach (Site site in manager.Sites)
            {
                if (site.Applications.Count > 0)
                {
                    foreach (Application app in site.Applications)
                    {
                        if (app.Path.Trim(new char[] { '/' }).Equals(vdir))
                        {
                            return site.Name;
                        }
                    }
                }
            }
            return string.Empty;
        }



        #region RemoveTrailingSlash

        /// <summary>
        /// function removes the trailing slash in a path if found
        /// </summary>
        /// <param name="path">The path</param>
        /// <returns>path without the trailing slash</returns>
        private static string RemoveTrailingSlash(string path)
        {
            // Whitespace is trimmed first, so a blank path becomes an empty string.
            string newpath = path.Trim();

            if (newpath.Length == 0)
                return string.Empty;

            // At most one trailing backslash is removed, e.g. "C:\web\" becomes "C:\web". Callers
            // wrap the path in double quotes, and a backslash right before a closing quote would
            // be parsed as an escaped quote.
            if (newpath.LastIndexOf("\\") == newpath.Length - 1)
                newpath = newpath.Remove(newpath.Length - 1);

            return newpath;
        }
        #endregion

        #region IIS6

        #region IIS6DeleteSite
        /// <summary>
        /// PURPOSE: Remove the site, if it doesn't exist fail silently.
        ///          It uses the IISWeb.vbs script and deletes the site in one single operation.
        /// </summary>
        /// <param name="strSitename">The web site that needs to be removed</param>
        /// <returns></returns>
        private static bool IIS6DeleteSite(string strSitename)
        {
            Logger.AppendToLogFile("About to delete website using Win2003DeleteSite() - Sitename: " + strSitename, TraceLevel.Info);

            string systemRoot = System.Environment.GetEnvironmentVariable("SystemRoot");

            // iisweb.vbs is taken from %SystemRoot%\system32; the site name is quoted so names
            // with spaces stay one argument.
            string fileLocation = systemRoot + "\\system32\\iisweb.vbs";
            // The script's success flag is returned as given; DeleteIISWebsite ignores it, so a
            // missing site is not treated as an error.
            bool result = Script.ExecuteScript(fileLocation, "/delete \"" + strSitename + "\"");

            return result;
        }
        #endregion

        #region IIS6AddSite
        /// <summary>
        /// PURPOSE: Add site to IIS server, ex : "Default Web Site"
        ///          If the site already exists it adds the site anyway. In order to 
        ///          prevent this run DoesWebsiteExist() first.
        /// </summary>
        /// <param name="strSitename">Name of the site</param>
        /// <param name="strPort">Port on which the site will be listening for requests</param>
        /// <param name="strSitepath">Physical folder in the filesystem that will be mapped</param>
        /// <returns></returns>
        public static bool IIS6AddSite(string strSitename, string strPort, string strSitepath)
        {
            Logger.AppendToLogFile("About to add website using Win2003AddSite() - Sitename: " + strSitename + " Port: " + strPort + " SitePath: " + strSitepath, TraceLevel.Info);

            string systemRoot = System.Environment.GetEnvironmentVariable("SystemRoot");

            string fileLocation = systemRoot + "\\system32\\iisweb.vbs";
            // Arguments take the form /create "<path>" <name> /b <port>, e.g. path C:\web, name
            // Foo, port 8080 gives /create "C:\web" Foo /b 8080.
            bool result = Script.ExecuteScript(fileLocation, "/create \"" + strSitepath + "\" " + strSitename + " /b " + strPort);

            return result;
        }
        #endregion

        #region Win2003AddVDir
        ///<summary>
        /// Adds defined virtual directory to the site
        /// </summary>
        private static bool IIS6AddVDir(string strSitename, string strVdirname, string strSitepath)
        {
            Logger.AppendToLogFile("About to add virtual directory using Win2003AddVDir() - Sitename: " + strSitename + " VirtualDirName: " + strVdirname + " SitePath: " + strSitepath, TraceLevel.Info);

            string systemRoot = System.Environment.GetEnvironmentVariable("SystemRoot");

            string fileLocation = systemRoot + "\\system32\\iisvdir.vbs";
            // Example: site Foo, application Foo, path C:\web\ gives /create Foo Foo "C:\web".
            bool result = Script.ExecuteScript(fileLocation, "/create " + strSitename + " " + strVdirname + " \"" + RemoveTrailingSlash(strSitepath) + "\"");

            return result;
        }
        #endregion

        #region Win2003Enable32bit
        /// <summary>
        /// PURPOSE: Enables the 32 bit flag of the application pool
        /// </summary>
        /// <remarks>Not useful for web services</remarks>
        /// <returns></returns>
        private static bool IIS6Enable32bit()
        {
            Logger.AppendToLogFile("About to Enable32BitAppOnWin64 using Win2003Enable32bit()", TraceLevel.Info);

            // The adsutil path is derived from the IIS root folder, so an empty root folder makes
            // it a relative path.
            string adsutilPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";

            // Sets Enable32BitAppOnWin64 = 1 on the W3SVC/AppPools node itself.
            bool result = Script.ExecuteScript(adsutilPath, "set W3SVC/AppPools/Enable32BitAppOnWin64 1");

            return result;
        }
        #endregion
        #endregion

        #region IIS7

        #region VistaDeleteSite
        /// <summary>
        /// PURPOSE: Remove the site, if it doesn't exist fail silently.
        /// </summary>
        /// <param name="strSitename">The web site that needs to be removed</param>
        /// <returns></returns>
        private static bool IIS7DeleteSite(string strSitename)
        {
            Logger.AppendToLogFile("About to delete website using VistaDeleteSite() - Sitename: " + strSitename, TraceLevel.Info);

            // Arguments take the form "delete site Foo"; the site name is not quoted.
            string args = " delete site " + strSitename;

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        #region VistaAddSite
        /// <summary>
        /// PURPOSE: Add site to IIS server, ex : "Default Web Site"
        ///          If the site already exists it adds the site anyway. In order to 
        ///          prevent this run DoesWebsiteExist() first.
        /// </summary>
        /// <param name="strSitename">Name of the site</param>
        /// <param name="strPort">Port on which the site will be listening for requests</param>
        /// <param name="strSitepath">Physical folder in the filesystem that will be mapped</param>
        /// <returns></returns>
        private static bool IIS7AddSite(string strSitename, string strPort, string strSitepath)
        {
            Logger.AppendToLogFile("About to add website using VistaAddSite() - Sitename: " + strSitename + " Port: " + strPort + " SitePath: " + strSitepath, TraceLevel.Info);

            string args = " add site /name:" + strSitename + " /physicalPath:\"" + RemoveTrailingSlash(strSitepath) + "\" /bindings:http://" + Machine.GetFQDN() + ":" + strPort;

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        #region VistaAddVDir
        /// <summary>
        /// Adds defined virtual directory to the site
        /// </summary>
        private static bool IIS7AddVDir(string strSitename, string strVdirname, string strSitepath)
        {
            Logger.AppendToLogFile("About to add virtual directory using VistaAddVDir() - Sitename: " + strSitename + " VirtualDirName: " + strVdirname + " SitePath: " + strSitepath, TraceLevel.Info);
            // Creates an application (appcmd "add app"), not a plain virtual directory, e.g. site
            // Foo, name Foo gives /path:/Foo under site "Foo".
            string args = " add app /site.name:\"" + strSitename + "\" /path:/" + strVdirname + " /physicalpath:\"" + RemoveTrailingSlash(strSitepath) + "\"";

            return Machine.ExecuteAppCmd(args);
        }
        #endregion
        #endregion

        // app pool
        #region IIS7AddAppPool
        /// <summary>
        /// Adds an application pool to the IIS webserver for a website.
        /// </summary>
        /// <param name="strAppPoolname"></param>
        public static bool IIS7AddAppPool(string strAppPoolname)
        {
            Logger.AppendToLogFile("About to add application pool using VistaAddAppPool() - AppPoolName: " + strAppPoolname, TraceLevel.Info);
            // Example: "FooAppPool" gives " add apppool /name:FooAppPool
            // /managedRuntimeVersion:v4.0 /managedPipelineMode:Integrated".
            string args = string.Format(" add apppool /name:{0} /managedRuntimeVersion:{1} /managedPipelineMode:Integrated", strAppPoolname, DEFAULT_APPPOOL_RUNTIME_VERSION);

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        #region IIS6AddAppPool
        /// <summary>
        /// PURPOSE: Creates an application pool.
        /// </summary>
        /// <param name="strAppPoolname"></param>
        /// <returns></returns>
        public static bool IIS6AddAppPool(string strAppPoolname)
        {
            string adsutilPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";
            // Example command: "CREATE w3svc/AppPools/FooAppPool IIsApplicationPool".
            string strCmd = string.Format("CREATE w3svc/AppPools/{0} IIsApplicationPool", strAppPoolname);

            Logger.AppendToLogFile("About to create application pool " + strAppPoolname + " in IIS6...", TraceLevel.Info);
            bool result = Script.ExecuteScript(adsutilPath, strCmd);

            return result;
        }
        #endregion

        #region SetSiteAppPool

        /// <summary>
        /// Sets the given app pool for the given site.
        /// </summary>
        /// <param name="strSitename"></param>
        /// <param name="strAppPoolName"></param>
        private static bool IIS7SetSiteAppPool(string strSitename, string strAppPoolName)
        {
            Logger.AppendToLogFile("About to set site application pool using VistaSetAppPool() - AppPoolName: " + strAppPoolName + " Sitename: " + strSitename, TraceLevel.Info);
            // The path "Foo/" targets the site's root application, e.g. set app "Foo/"
            // /applicationPool:FooAppPool.
            string args = string.Format(" set app \"{0}/\" /applicationPool:{1}", strSitename, strAppPoolName);

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        #region Win2003SetSiteAppPool

        /// <summary>
        /// Assigns the specified IIS application pool to the specified site
        /// </summary>
        /// <param name="strSitename">The site being assigned to the app pool</param>
        /// <param name="strAppPoolName">The app pool to assign to the site</param>
        private static bool IIS6SetSiteAppPool(string strSitename, string strAppPoolName)
        {
            string metabasePath, shortMetabasePath, strIdentifier;

            // DoesWebsiteExist only finds a site that has an application named like it under ROOT,
            // which is absent when CreateVDir is false; the fallback then finds the site id by its
            // ServerComment.
            bool result = DoesWebsiteExist(Machine.GetComputerName(), strSitename, out metabasePath, out shortMetabasePath, out strIdentifier)
                || TryGetIIS6SiteIdentifier(strSitename, out strIdentifier);
            if (!result)
            {
                throw new Exception("Could not create web site " + strSitename);
            }

            string adsutilPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";
            // Example: site id 1 and pool FooAppPool give "SET w3svc/1/AppPoolid FooAppPool".
            string strCmd = string.Format("SET w3svc/{0}/AppPoolid {1}", strIdentifier, strAppPoolName);

            Logger.AppendToLogFile("About to set application pool " + strAppPoolName + " for web site " + strSitename + " in IIS6...", TraceLevel.Info);
            result = Script.ExecuteScript(adsutilPath, strCmd);

            return result;
        }
        #endregion

        private static bool TryGetIIS6SiteIdentifier(string strSitename, out string strIdentifier)
        {
            // Walks the children of W3SVC on this machine and returns the first whose
            // ServerComment (the site's display name) equals strSitename, ignoring case; children
            // without that property read as "".
            string serverPath = "IIS://" + Machine.GetComputerName() + "/W3SVC";
            foreach (string folder in GetRootFolders(Machine.GetComputerName()))
            {
                if (string.Equals(GetSingleMetabaseProperty(serverPath + "/" + folder, "ServerComment"), strSitename, StringComparison.OrdinalIgnoreCase))
                {
                    strIdentifier = folder;
                    return true;
                }
            }
            strIdentifier = string.Empty;
            return false;
        }

        #region VistaSetVDirAppPool
        /// <summary>
        /// Set virtual directory app pool under IIS7
        /// </summary>
        private static bool IIS7SetVDirAppPool(string strSitename, string strVDirname, string strAppPoolName)
        {
            Logger.AppendToLogFile("About to set virtual directory application pool using VistaSetVDirAppPool() - AppPoolName: " + strAppPoolName + " Sitename: " + strSitename + " VDirname: " + strVDirname, TraceLevel.Info);
            // Example: site Foo, application Foo, pool FooAppPool give "set app /app.name: Foo/Foo
            // /applicationPool:FooAppPool".
            string args = " set app /app.name: " + strSitename + "/" + strVDirname + " /applicationPool:" + strAppPoolName;

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        public static bool IIS7EnableNet4Isapi()
        {
            Logger.AppendToLogFile("About to enable .NET 4.0 ISAPI Extensions", TraceLevel.Info);
            // Points at %windir%\Microsoft.NET\Framework\v4.0.30319\aspnet_isapi.dll and sets
            // allowed:True on its isapiCgiRestriction entry.
            string isapiPath = Path.Combine(System.Environment.GetEnvironmentVariable("windir"), @"Microsoft.NET\Framework\v4.0.30319\aspnet_isapi.dll");
            string args = " set config /section:isapiCgiRestriction /[path='" + isapiPath + "'].allowed:True";

            return Machine.ExecuteAppCmd(args);
        }

        #region Win2003SetVDirAppPool
        /// <summary>
        /// Assigns the specified IIS application pool to the specified Web application
        /// </summary>
        /// <param name="strSitename">The site name in which the web application exists</param>
        /// <param name="strVDirname">The web application being assigned to the IIS application pool</param>
        /// <param name="strAppPoolName">The app pool to assign to the web application</param>
        private static bool IIS6SetVDirAppPool(string strSitename, string strVDirname, string strAppPoolName)
        {
            string metabasePath, shortMetabasePath, strIdentifier;

            // Unlike the site-level variant, there is no ServerComment fallback here, because the
            // application must already exist under ROOT.
            bool result = DoesWebsiteExist(Machine.GetComputerName(), strSitename, out metabasePath, out shortMetabasePath, out strIdentifier);
            if (!result)
            {
                throw new Exception("Could not create web site " + strSitename);
            }

            string adsutilPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";
            // Example: site id 1 gives "SET w3svc/1/Root/Foo/AppPoolid FooAppPool".
            string strCmd = string.Format("SET w3svc/{0}/Root/{1}/AppPoolid {2}", strIdentifier, strVDirname, strAppPoolName);

            Logger.AppendToLogFile("About to set application pool " + strAppPoolName + " for web application " + strVDirname + " in IIS6...", TraceLevel.Info);
            result = Script.ExecuteScript(adsutilPath, strCmd);

            return result;
        }
        #endregion

        #region VistaEnable32bit
        /// <summary>
        /// Sets the specified IIS application pool to enable 32 bit applications
        /// </summary>
        /// <param name="strAppPoolName">The app pool to set to enable 32 bit applications</param>
        private static bool IIS7Enable32bit(string strAppPoolName)
        {
            Logger.AppendToLogFile("About to enable 32 bit property using VistaEnable32bit() - AppPoolName: " + strAppPoolName, TraceLevel.Info);
            // Only the named pool is changed, unlike IIS6Enable32bit which sets the flag on the
            // AppPools node.
            string args = " set apppool /apppool.name:" + strAppPoolName + " /enable32bitapponwin64:true";

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        #region App Pool Runtime Version
        /// <summary>
        /// Sets the specified IIS application pool to use the given runtime version. The default runtime version set by the app is v4.0.
        /// </summary>
        /// <param name="versionString">The specified runtime version (e.g. v2.0.50727)</param>
        /// <returns></returns>
        public static bool IIS7SetAppPoolRuntimeVersion(string appPoolName, string versionString)
        {
            // A null or empty version becomes DEFAULT_APPPOOL_RUNTIME_VERSION, so passing null as
            // CreateIISWebSite does yields v4.0; the Format call below leaves the string
            // unchanged.
            if (string.IsNullOrEmpty(versionString))
                versionString = DEFAULT_APPPOOL_RUNTIME_VERSION;

            versionString = string.Format("{0}", versionString);

            Logger.AppendToLogFile("About to set managed runtime version of AppPool" + appPoolName + "to " + versionString, TraceLevel.Info);
            // Example: pool FooAppPool and version v2.0.50727 give "set apppool /apppool.name:
            // FooAppPool /managedRuntimeVersion:v2.0.50727".
            string args = string.Format(" set apppool /apppool.name: {0} /managedRuntimeVersion:{1}", appPoolName, versionString);

            return Machine.ExecuteAppCmd(args);
        }

        #endregion

        #region VistaSetApppoolIdentityType
        /// <summary>
        /// Sets the Identity type for the application pool
        /// </summary>
        /// <param name="strAppPoolName">The specific application pool to set the identity type towards</param>
        private static bool IIS7SetAppPoolIdentityType(string strAppPoolName, string identity, string password)
        {
            // The log line masks the password with asterisks, but the appcmd arguments built below
            // contain it in plain text.
            Logger.AppendToLogFile("About to set App Pool identity type using Win7SetAppPoolIdentityType() - AppPoolName: " + strAppPoolName + " processModel.identityType: " + identity + " processModel.username: " + identity + " processModel.password: " + "********", TraceLevel.Info);

            // An empty identity returns false without calling appcmd.
            if (string.IsNullOrEmpty(identity))
            {
                return false;
            }

            string args = " set config /section:applicationPools /[name='" + strAppPoolName + "'].processModel.identityType:";

            // Every built-in account is mapped to the LocalSystem identity type; any other account
            // becomes SpecificUser with its user name and password.
            if (Machine.IsBuiltInAccount(identity))
            {
                args += "LocalSystem";
            }
            else
            {
                // Three switches are added for the same pool: identityType:SpecificUser,
                // processModel.userName and processModel.password.
                args += "SpecificUser" + " /[name='" + strAppPoolName + "'].processModel.userName:" + identity + " /[name='" + strAppPoolName + "'].processModel.password:" + password;
            }

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        #region Win2003SetAppPoolIdentityType
        /// <summary>
        /// Sets the Identity type for the application pool
        /// </summary>
        /// <param name="strAppPoolName">The specific application pool to set the identity type towards</param>
        private static bool IIS6SetAppPoolIdentityType(string strAppPoolName, string identity, string password)
        {
            Logger.AppendToLogFile("About to set App Pool identity type (IIS6) for AppPoolName: " + strAppPoolName + " processModel.identityType: " + identity + " processModel.username: " + identity + " processModel.password: " + "********", TraceLevel.Info);

            if (string.IsNullOrEmpty(identity))
            {
                return false;
            }

            string adsutilPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";
            string strCmd = string.Empty;

            // Built-in accounts get AppPoolIdentityType 0. Other accounts are set in three steps:
            // WAM user name, then WAM password, then identity type 3, which the code labels as
            // specific user.
            if (Machine.IsBuiltInAccount(identity))
            {
                // identity
                strCmd = "SET w3svc/AppPools/" + strAppPoolName + "/AppPoolIdentityType 0";
                return Script.ExecuteScript(adsutilPath, strCmd);
            }
            else
            {
                // username
                strCmd = "SET w3svc/AppPools/" + strAppPoolName + "/WamUserName " + identity;
                // The results of the user name and password steps are ignored; only the result of
                // the final identity-type step is returned.
                Script.ExecuteScript(adsutilPath, strCmd);

                // password
                strCmd = "SET w3svc/AppPools/" + strAppPoolName + "/WamUserPass " + password;
                Script.ExecuteScript(adsutilPath, strCmd);

                // specific user
                strCmd = "SET w3svc/AppPools/" + strAppPoolName + "/AppPoolIdentityType 3";
                return Script.ExecuteScript(adsutilPath, strCmd);
            }
        }
        #endregion

        // user groups
        #region AddUserToIISWorkGroup
        /// <summary>
        ///Adds a user to the IIS_WPG (IIS6) group in the local instance. 
        /// <remarks> This is required for Kerberos/name resolution to work correctly.</remarks>
        /// </summary>
        /// <param name="identity"></param>
        /// <returns></returns>
        public static void AddUserToIISWorkGroup(string identity)
        {
            // An empty identity is skipped silently.
            if (string.IsNullOrEmpty(identity))
            {
                return;
            }

            try
            {
                Logger.AppendToLogFile("About to add user " + identity + " to IIS_WPG group", TraceLevel.Info);
                Logger.AppendToLogFile("WinNT://" + Environment.MachineName + "/IIS_WPG,group", TraceLevel.Info);

                // Binds through the WinNT ADSI provider to the local IIS_WPG group.
                DirectoryEntry _wmiGroup = new DirectoryEntry("WinNT://" + Environment.MachineName + "/IIS_WPG,group");

                if (_wmiGroup != null)
                {
                    // Reading Guid forces the ADSI bind, so a missing IIS_WPG group throws here
                    // and is logged by the catch rather than failing at Invoke.
                    Guid _guid = _wmiGroup.Guid;

                    int nFirstSlashPosition = identity.IndexOf('\\');

                    if (nFirstSlashPosition != -1)
                    {
                        // try to split [DOMAIN][\(slash)][USERNAME]
                        string strDomain = identity.Substring(0, nFirstSlashPosition);
                        string strUser = identity.Substring(nFirstSlashPosition + 1);

                        Logger.AppendToLogFile(string.Format("DOMAIN:{0} USER:{1}", strDomain, strUser), TraceLevel.Info);

                        if (strDomain.Contains(Environment.MachineName))
                        {
                            Logger.AppendToLogFile(string.Format("LOCALMACHINE: WINNT://{0},user", strUser), TraceLevel.Info);

                            // local machine
                            string strPath = String.Format("WINNT://{0},user", strUser);
                            _wmiGroup.Invoke("Add", new object[] { strPath });
                            _wmiGroup.CommitChanges();
                        }
                        else
                        {
                            Logger.AppendToLogFile(string.Format("WINNT://{0}/{1},user", strDomain, strUser), TraceLevel.Info);

                            // domain
                            string strPath = String.Format("WINNT://{0}/{1},user", strDomain, strUser);
                            _wmiGroup.Invoke("Add", new object[] { strPath });
                            _wmiGroup.CommitChanges();
                        }
                    }
                    else
                    {
                        Logger.AppendToLogFile(string.Format("DEFAULT:WINNT://{0},user", identity), TraceLevel.Info);

                        // default
                        string strPath = String.Format("WINNT://{0},user", identity);
                        _wmiGroup.Invoke("Add", new object[] { strPath });
                        _wmiGroup.CommitChanges();
                    }

                    Logger.AppendToLogFile("Added user " + identity + " to IIS_WPG group", TraceLevel.Info);
                }
            }
            catch (Exception err)
            {
                // Every failure is logged and swallowed, so CreateIISWebSite continues even when
                // the group membership could not be added.
                Logger.Exception("AddUserToIISWorkGroup failed", err);
                Logger.AppendToLogFile("Failed to add user " + identity + " to IIS_WPG group: error - " + err.Message, TraceLevel.Info);
            }
        }
        #endregion

        // app pool state
        #region VistaSetPipelineMode
        /// <summary>
        /// Sets a specific application pool to use Integrated Pipeline Mode for newer versions of IIS
        /// </summary>
        /// <param name="strAppPoolName">The application pool </param>
        private static bool IIS7SetPipelineMode(string strAppPoolName)
        {
            Logger.AppendToLogFile("About to set pipeline mode using VistaSetPipelineMode() - AppPoolName: " + strAppPoolName, TraceLevel.Info);
            // The IIS 7+ pool is set to Integrated, while the IIS 6 variant below sets Classic;
            // CheckPipelineMode and SetPipelineMode also expect Integrated.
            string args = " set apppool /apppool.name: " + strAppPoolName + " /managedPipelineMode:Integrated";

            return Machine.ExecuteAppCmd(args);

        }
        #endregion

        #region VistaDisableAppPoolRecycling
        /// <summary>
        /// Disables recycling for the select application pool for IIS 7 servers
        /// </summary>
        /// <param name="strAppPoolName">The application pool name</param>
        private static bool IIS7DisableAppPoolRecycling(string strAppPoolName)
        {
            Logger.AppendToLogFile("About to disable application pool recycling using VistaDisableAppPoolRecycling() - AppPoolName: " + strAppPoolName, TraceLevel.Info);

            // A periodicRestart time of 00:00:00 turns off time-based recycling;
            // CheckAppPoolRecycling tests for this same zero value.
            string args = " set apppool /apppool.name: " + strAppPoolName + " /recycling.periodicRestart.time:00:00:00";

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        #region VistaDisableAppPoolPing
        /// <summary>
        /// Disable pinging for the select application pool for IIS 7 servers
        /// </summary>
        /// <param name="strAppPoolName">The application pool name</param>
        private static bool IIS7DisableAppPoolPing(string strAppPoolName)
        {
            Logger.AppendToLogFile("About to disable application pool pinging using VistaDisableAppPoolPing() - AppPoolName: " + strAppPoolName, TraceLevel.Info);

            // With pingingEnabled false, IIS no longer health-pings the worker process; CheckPing
            // tests for this setting.
            string args = " set apppool /apppool.name: " + strAppPoolName + " /processModel.pingingEnabled:false";

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        #region VistaSetIdleTimeout
        /// <summary>
        /// Set selected application pool to NEVER timeout when idle for 20 mins for IIS 7 servers
        /// </summary>
        /// <param name="strAppPoolName">The application pool name</param>
        private static bool IIS7SetIdleTimeout(string strAppPoolName)
        {
            Logger.AppendToLogFile("About to disable application pool idle timeout using VistaSetIdleTimeout() - AppPoolName: " + strAppPoolName, TraceLevel.Info);

            // An idleTimeout of 00:00:00 keeps the worker process running when idle;
            // CheckIdleTimeout tests for zero.
            string args = " set apppool /apppool.name: " + strAppPoolName + " /processModel.idleTimeout:00:00:00";

            return Machine.ExecuteAppCmd(args);
        }
        #endregion

        #region IIS6SetPipelineMode
        /// <summary>
        /// Set specified application pool to use Classic legacy pipeline mode.
        /// </summary>
        /// <param name="strAppPoolName"></param>
        private static bool IIS6SetPipelineMode(string strAppPoolName)
        {
            // 0 == Integrated
            // 1 == Classic

            int classicPipelineMode = 1;

            Logger.AppendToLogFile("About to set pipeline mode using (IIS6) for AppPoolName: " + strAppPoolName, TraceLevel.Info);

            string adsutilPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";
            // Example: "SET w3svc/AppPools/FooAppPool/ManagedPipelineMode 1".
            string strCmd = string.Format("SET w3svc/AppPools/{0}/ManagedPipelineMode {1}", strAppPoolName, classicPipelineMode);

            bool result = Script.ExecuteScript(adsutilPath, strCmd);

            return result;
        }
        #endregion

        #region IIS6DisableAppPoolRecycling
        /// <summary>
        /// Disable recycling for specified application pool
        /// </summary>
        /// <param name="strAppPoolName"></param>
        internal static bool IIS6DisableAppPoolRecycling(string strAppPoolName)
        {
            Logger.AppendToLogFile("About to disable application pool recycling (IIS6) for AppPoolName: " + strAppPoolName, TraceLevel.Info);

            string adsutilPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";
            // PeriodicRestartTime 0 turns off time-based recycling for the pool, the same effect
            // as the IIS 7 variant.
            string strCmd = string.Format("SET w3svc/AppPools/{0}/PeriodicRestartTime {1}", strAppPoolName, 0);

            bool result = Script.ExecuteScript(adsutilPath, strCmd);

            return result;
        }
        #endregion

        #region IIS6DisableAppPoolPing
        /// <summary>
        /// Disable pinging for specified application pool
        /// </summary>
        /// <param name="strAppPoolName"></param>
        internal static bool IIS6DisableAppPoolPing(string strAppPoolName)
        {
            Logger.AppendToLogFile("About to disable application pool pinging (IIS6) for AppPoolName: " + strAppPoolName, TraceLevel.Info);

            string adsutilPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";
            // PingingEnabled FALSE matches the IIS 7 pingingEnabled:false setting.
            string strCmd = string.Format("SET w3svc/AppPools/{0}/PingingEnabled FALSE", strAppPoolName);

            bool result = Script.ExecuteScript(adsutilPath, strCmd);

            return result;
        }
        #endregion

        #region IIS6SetIdleTimeout
        /// <summary>
        /// Set specified application pool to NEVER timeout when idle for 20 minutes/default. To make it a different value set intervalInMinutes.
        /// </summary>
        /// <param name="strAppPoolName"></param>
        internal static bool IIS6SetIdleTimeout(string strAppPoolName)
        {
            int intervalInMinutes = 0;

            Logger.AppendToLogFile("About to disable application pool idle timeout (IIS6) for AppPoolName: " + strAppPoolName, TraceLevel.Info);

            string adsutilPath = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";
            // IdleTimeout is in minutes here; 0 gives the same "never idle out" setting as the IIS
            // 7 variant.
            string strCmd = string.Format("SET w3svc/AppPools/{0}/IdleTimeout {1}", strAppPoolName, intervalInMinutes);

            bool result = Script.ExecuteScript(adsutilPath, strCmd);

            return result;
        }
        #endregion

        #region IISSetMaxAllowedContentLength
        /// <summary>
        /// Sets the AllowedContentLength , maximum request length and  maximum execution time of a web
        /// request under IIS.
        /// </summary>
        /// <param name="strWebServer">The name of the web server</param>
        /// <param name="strSiteName">Name of the web site</param>
        /// <param name="strVDirname">The virtual directory of a web service</param>
        /// <param name="intMaxAllowedContentLength">Maximum number of allowed content length in bytes</param>
        /// <param name="intMaxRequestLength">Maximum request length in KB</param>
        /// <param name="intExecutionTimeout">Execution time-out in seconds</param>
        /// <param name="iisMajorVersion">Major version of IIS</param>
        /// <param name="iisMinorVersion">Minor version of IIS</param>
        public static bool IISSetMaxAllowedContentLength(string strWebServer, string strSiteName, string strVDirname,
            uint intMaxAllowedContentLength, uint intMaxRequestLength, uint intExecutionTimeout,
            int iisMajorVersion, int iisMinorVersion)
        {
            // For IIS 6 the metabase lookup only logs where the site was found; the one setting
            // written is ASPMaxRequestEntityAllowed on the w3svc node, followed by an iisreset.
            if (iisMajorVersion == 6)
            {
                string strMetabasePath, strShortMetabasePath;
                Logger.AppendToLogFile("Looking for website...", TraceLevel.Info);
                // get the metabase path where the asp.net service is located
                if (DoesWebsiteExist(strWebServer, strSiteName, out strMetabasePath, out strShortMetabasePath))
                {
                    StringBuilder sbpath = new StringBuilder();
                    sbpath.AppendLine("Website Found:");
                    sbpath.AppendFormat("Full Metabase Path: {0}", strMetabasePath);
                    sbpath.AppendFormat("Short Metabase Path: {0}", strShortMetabasePath);
                    Logger.AppendToLogFile(sbpath.ToString(), TraceLevel.Info);
                }
                else
                {
                    Logger.AppendToLogFile("Website not found.", TraceLevel.Info);
                }

                string serviceName = GetIISRootFolder() + @"\..\AdminScripts\adsutil.vbs";

                string strCmd = string.Format("set w3svc/ASPMaxRequestEntityAllowed {0}", intMaxAllowedContentLength);
                Logger.AppendToLogFile("About to set max request entity allowed...", TraceLevel.Info);

                // A failed script stops the method before the reset and returns false.
                if (!Script.ExecuteScript(serviceName, strCmd))
                {
                    return false;
                }

                // restart IIS
                if (!PerformIISReset())
                {
                    return false;
                }
                return true;
            }
            else if (iisMajorVersion >= 7)
            {
                //unlock config section
                string strCmd = string.Format("unlock config -section:system.webServer/security/requestFiltering");
                // requestFiltering is unlocked at each level (server, site, then application)
                // before maxAllowedContentLength is set there, because a locked section cannot be
                // overridden below it.
                if (!Machine.ExecuteAppCmd(strCmd))
                {
                    return false;
                }

                //set content length at asp.net service
                strCmd = string.Format("set config -section:system.webServer/security/requestFiltering -requestLimits.maxAllowedContentLength:{0}", intMaxAllowedContentLength);
                // The first set applies server-wide, so every site on the machine gets the raised
                // content-length limit, not just this one.
                if (!Machine.ExecuteAppCmd(strCmd))
                {
                    return false;
                }

                //unlock config section for website
                strCmd = string.Format("unlock config \"{0}\" -section:system.webServer/security/requestFiltering", strSiteName);
                if (!Machine.ExecuteAppCmd(strCmd))
                {
                    return false;
                }

                //set content length for website
                strCmd = string.Format("set config \"{0}\" -section:system.webServer/security/requestFiltering -requestLimits.maxAllowedContentLength:{1}", strSiteName, intMaxAllowedContentLength);
                if (!Machine.ExecuteAppCmd(strCmd))
                {
                    return false;
                }

                //unlock config section for web service
                strCmd = string.Format("unlock config \"{0}/{1}\" -section:system.webServer/security/requestFiltering", strSiteName, strVDirname);
                if (!Machine.ExecuteAppCmd(strCmd))
                {
                    return false;
                }

                //set content length for web service
                strCmd = string.Format("set config \"{0}/{1}\" -section:system.webServer/security/requestFiltering -requestLimits.maxAllowedContentLength:{2}", strSiteName, strVDirname, intMaxAllowedContentLength);
                if (!Machine.ExecuteAppCmd(strCmd))
                {
                    return false;
                }

                //set request limits for web service
                strCmd = string.Format("set config \"{0}/{1}\" -section:httpRuntime -maxRequestLength:{2} -executionTimeout:{3}", strSiteName, strVDirname, intMaxRequestLength, intExecutionTimeout);
                // httpRuntime takes maxRequestLength in KB and executionTimeout in seconds; with
                // the defaults that is 2097151 KB and 86400 s for "site/app".
                if (!Machine.ExecuteAppCmd(strCmd))
                {
                    return false;
                }

                //restart IIS
                if (!PerformIISReset())
                {
                    return false;
                }
                return true;
            }

            // Major versions below 6 change nothing and return false.
            return false;
        }
        #endregion



        /// <summary>
        /// This code assumes that the website has an application with a virtual directory beneath it.
        /// </summary>
        public static void CheckVirtualDirPrivileges(string siteName = DefaultWebSite, string appName = AppName)
        {
            ApplicationPool pool;
            Application application;
            ServerManager manager;

            // GetApplicationAndPool swallows its errors and leaves the outputs null, so a missing
            // site or application surfaces here as a NullReferenceException.
            GetApplicationAndPool(siteName, out application, out pool, out manager);

            // Uses the physical path of the first virtual directory of the first non-root
            // application, and checks it for the SID of that application's pool identity.
            string path = application.VirtualDirectories.First().PhysicalPath;

            SecurityIdentifier accountId = GetAccountFromModel(pool.ProcessModel, pool);
            // The result of Permissions.GetAccountsWithFullAccess is discarded; the method returns
            // nothing.
            Permissions.GetAccountsWithFullAccess(path, accountId);
        }

        /// <summary>
        /// Prepares an application and application pool for use.
        /// </summary>
        /// <param name="siteName"></param>
        /// <param name="application"></param>
        /// <param name="pool"></param>
        private static void GetApplicationAndPool(string siteName,
            out Application application,
            out ApplicationPool pool,
            out ServerManager manager)
        {
            // Picks the site's first application whose path is not "/" and the pool it uses.
            // Sites[name] gives null for an unknown site and First throws when no such application
            // exists; both are logged and leave all outputs null.
            Logger.In();

            application = null;
            pool = null;
            manager = null;

            try
            {
                // Setup
                ServerManager blankManager = new ServerManager();
                Site website = blankManager.Sites[siteName];

                Application applicationTemp = website.Applications.Where(a => a.Path != "/").First();
                ApplicationPool poolTemp = blankManager.ApplicationPools.First(a => a.Name == applicationTemp.ApplicationPoolName);

                // Outputs are assigned only after every lookup has succeeded, so callers never
                // receive an application without its pool.
                application = applicationTemp;
                // The manager that loaded the pool is returned so callers can CommitChanges on
                // that same instance; changes made to a pool can only be committed through its own
                // ServerManager.
                manager = blankManager;
                pool = poolTemp;
            }
            catch (Exception err)
            {
                Logger.Exception("GetApplicationAndPool failed", err);
            }
            finally
            {
                Logger.Out();
            }
        }

        /// <summary>
        /// Each Check/Set pair shares IISGenericCheck and IISGenericSet; Check returns true when
        /// the pool already holds exactly the value that Set writes, here a periodic restart time
        /// of zero.
        /// </summary>
        public static bool CheckAppPoolRecycling(string siteName)
        {
            return IISGenericCheck(siteName, pool => pool.Recycling.PeriodicRestart.Time.TotalSeconds == 0);
        }

        public static bool SetAppPoolRecycling(string siteName)
        {
            return IISGenericSet(siteName, pool => pool.Recycling.PeriodicRestart.Time = TimeSpan.FromSeconds(0));
        }

        public static bool CheckPing(string siteName)
        {
            // true when pinging is already off, the state SetPing writes.
            return IISGenericCheck(siteName, pool => !pool.ProcessModel.PingingEnabled);
        }

        public static bool SetPing(string siteName)
        {
            return IISGenericSet(siteName, pool => pool.ProcessModel.PingingEnabled = false);
        }

        public static bool CheckIdleTimeout(string siteName)
        {
            // true when the idle timeout is zero seconds, the state SetIdleTimeout writes.
            return IISGenericCheck(siteName, pool => pool.ProcessModel.IdleTimeout.TotalSeconds == 0);
        }

        public static bool SetIdleTimeout(string siteName)
        {
            return IISGenericSet(siteName, pool => pool.ProcessModel.IdleTimeout = TimeSpan.FromSeconds(0));
        }

        public static bool CheckPipelineMode(string siteName)
        {
            // true when the pool runs Integrated, matching IIS7SetPipelineMode and
            // SetPipelineMode.
            return IISGenericCheck(siteName, pool => pool.ManagedPipelineMode == ManagedPipelineMode.Integrated);
        }

        public static bool SetPipelineMode(string siteName)
        {
            return IISGenericSet(siteName, pool => pool.ManagedPipelineMode = ManagedPipelineMode.Integrated);
        }

        private static bool IISGenericCheck(string siteName, Func<ApplicationPool, bool> checker)
        {
            ApplicationPool pool;
            Application application;
            ServerManager manager;

            // The pool is not null-checked, so for an unknown site or an application-less site the
            // checker throws instead of returning false.
            GetApplicationAndPool(siteName, out application, out pool, out manager);
            return checker(pool);
        }

        /// <summary>
        /// Recycle the application pool for the given website.
        /// </summary>
        /// <param name="siteName">The website to recycle the application pool for.</param>
        /// <returns>True if the app pool for the website was recycled.</returns>
        public static bool RecycleApplicationPool(string siteName)
        {
            Logger.In();

            bool applicationPoolRecycled = false;
            try
            {
                int nIISMajorVersion;
                int nIISMinorVersion;
                // Not-installed and unsupported-version errors are thrown here and caught below,
                // so the method reports them only as a false return.
                if (!IsIISInstalled(out nIISMajorVersion, out nIISMinorVersion))
                    throw new Exception("Cannot get application pool as IIS is not installed");

                if (nIISMajorVersion < 6)
                    throw new Exception("Cannot get application pool as this version of IIS is not supported");

                if (nIISMajorVersion >= 7)
                {
                    ApplicationPool pool;
                    Application application;
                    ServerManager manager;

                    // The IIS 7+ path recycles the pool through ServerManager and commits on the
                    // same manager.
                    GetApplicationAndPool(siteName, out application, out pool, out manager);
                    pool.Recycle();
                    manager.CommitChanges();

                    applicationPoolRecycled = true;
                }
                else
                {
                    // The IIS 6 path takes the pool name from the metabase application named after
                    // the site; an empty name leaves the path ending in "AppPools/", so the
                    // Recycle invoke fails and is caught.
                    string appPoolName = GetWebsiteApplicationPool(Machine.GetComputerName(), siteName);
                    string appPoolPath = "IIS://" + Machine.GetComputerName() + "/W3SVC/AppPools/" + appPoolName;

                    DirectoryEntry appPool = new DirectoryEntry(appPoolPath);
                    appPool.Invoke("Recycle");

                    applicationPoolRecycled = true;
                }
            }
            catch (Exception err)
            {
                Logger.Exception("Application pool recycling failed.", err);
            }

            // Logger.Out runs after the catch, so it is reached on both success and failure.
            Logger.Out();

            return applicationPoolRecycled;
        }

        /// <summary>
        /// Generic presets for setting IIS configuration
        /// </summary>
        /// <param name="siteName"></param>
        /// <param name="setter"></param>
        /// <returns></returns>
        private static bool IISGenericSet(string siteName, Action<ApplicationPool> setter)
        {
            ApplicationPool pool;
            Application application;
            ServerManager manager;

            // This lookup runs outside the try; a null pool then makes setter throw inside the
            // try, so an unknown site returns false here, whereas IISGenericCheck throws.
            GetApplicationAndPool(siteName, out application, out pool, out manager);

            try
            {
                setter(pool);
                // Commit uses the same manager that loaded the pool, so the change is written to
                // the IIS configuration.
                manager.CommitChanges();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static SecurityIdentifier GetAccountFromModel(ApplicationPoolProcessModel processModel, ApplicationPool pool)
        {
            // Maps the pool's identity type to a SID, and at most one branch matches.
            // ApplicationPoolIdentity reads the pool's "applicationPoolSid" attribute;
            // SpecificUser translates the user name, which throws if the account cannot be
            // resolved; any other type returns null.
            SecurityIdentifier accountId = null;

            if (processModel.IdentityType == ProcessModelIdentityType.LocalService)
            {
                accountId = new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null);
            }

            if (processModel.IdentityType == ProcessModelIdentityType.LocalSystem)
            {
                accountId = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
            }

            if (processModel.IdentityType == ProcessModelIdentityType.NetworkService)
            {
                accountId = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
            }

            if (processModel.IdentityType == ProcessModelIdentityType.ApplicationPoolIdentity)
            {
                accountId = new SecurityIdentifier(pool["applicationPoolSid"].ToString());
            }

            if (processModel.IdentityType == ProcessModelIdentityType.SpecificUser)
            {
                NTAccount account = new NTAccount(processModel.UserName);
                accountId = (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier));
            }
            return accountId;
        }

        #region EnableASP
        /// <summary>
        /// Enables the ASP service extension
        /// </summary>
        public static bool EnableASP()
        {
            string systemRoot = System.Environment.GetEnvironmentVariable("SYSTEMROOT");

            Logger.AppendToLogFile("About to Enable WebServiceExtension ASP using EnableASP()", TraceLevel.Info);
            string fileLocation = systemRoot + "\\system32\\iisext.vbs";
            // iisext.vbs /EnExt "ASP" allows the ASP web service extension; DisableASP uses
            // /DisExt with the same name.
            bool result = Script.ExecuteScript(fileLocation, "/EnExt \"ASP\"");

            return result;
        }
        #endregion

        #region DisableASP
        /// <summary>
        /// Disables the ASP service extension
        /// </summary>
        public static bool DisableASP()
        {
            string systemRoot = System.Environment.GetEnvironmentVariable("SYSTEMROOT");

            Logger.AppendToLogFile("About to Disable WebServiceExtension ASP using DisableASP()", TraceLevel.Info);
            string fileLocation = systemRoot + "\\system32\\iisext.vbs";
            bool result = Script.ExecuteScript(fileLocation, "/DisExt \"ASP\"");

            return result;
        }
        #endregion

        #region CheckIfASPNETInstalled
        /// <summary>
        /// Verifies if ASPNET is installed: reads the regietry HKLM key to do so.
        /// Extremely unreliable and untested.
        /// </summary>
        public static bool CheckIfASPNETInstalled()
        {
            int nIISMajorVersion;
            int nIISMinorVersion;
            if (IsIISInstalled(out nIISMajorVersion, out nIISMinorVersion))
            {
                if (nIISMajorVersion >= 7)
                {
                    object objRegVal = null;
                    // When Machine.Is64Bit is true, the key is opened in the 64-bit view
                    // explicitly, so the lookup is not redirected to the 32-bit registry view.
                    if (Machine.Is64Bit())
                    {
                        // A missing Components key throws here (from RegOpenKeyEx) rather than
                        // returning false; in the other branch OpenSubKey returns null and
                        // GetValue then throws.
                        RegistryKey t1 = OpenKeyNative(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Microsoft\InetStp\Components", false, RegWow64Options.KEY_WOW64_64KEY);
                        objRegVal = t1.GetValue("ASPNET");
                    }
                    else
                    {
                        RegistryKey t2 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp\Components");
                        objRegVal = t2.GetValue("ASPNET");
                    }

                    // Any ASPNET value, whatever it contains, counts as installed.
                    if (objRegVal == null)
                        return false;
                    else
                        return true;
                }
                else if (nIISMajorVersion == 6)
                {
                    RegistryKey regkey = null;
                    // For IIS 6 the check is only whether a version key exists: the 2.0.50727.0
                    // key when 64-bit, otherwise 1.1.4322.0, with v4.0.30319 as a fallback in both
                    // cases.
                    if (Machine.Is64Bit())
                        regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\ASP.NET\2.0.50727.0");
                    else
                        regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\ASP.NET\1.1.4322.0");
                    if (regkey == null)
                        regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\ASP.NET\v4.0.30319");

                    if (regkey == null)
                        return false;
                    else
                        return true;
                }
            }
            // Also reached when IIS is absent or its major version is below 6.
            return false;
        }
        #endregion

        #region DisableASPNet
        public static bool DisableASPNet()
        {
            string systemRoot = System.Environment.GetEnvironmentVariable("SYSTEMROOT");

            Logger.AppendToLogFile("About to Disable WebServiceExtension ASP.NET", TraceLevel.Info);
            string fileLocation = systemRoot + "\\system32\\iisext.vbs";
            // Disables the "ASP.NET v2.0.50727" extension by its exact name, the same name
            // EnableASPNet enables.
            bool result = Script.ExecuteScript(fileLocation, "/DisExt \"ASP.NET v2.0.50727\"");

            return result;
        }
        #endregion

        #region EnableASPNet
        /// <summary>
        /// Enables the ASP.NET service extension
        /// </summary>
        public static bool EnableASPNet()
        {
            string systemRoot = System.Environment.GetEnvironmentVariable("SYSTEMROOT");

            Logger.AppendToLogFile("About to Enable WebServiceExtension ASP.NET using EnableASPNet()", TraceLevel.Info);
            string fileLocation = systemRoot + "\\system32\\iisext.vbs";
            bool result = Script.ExecuteScript(fileLocation, "/EnExt \"ASP.NET v2.0.50727\"");

            return result;
        }
        #endregion

        #region GetLogFileName
        /// <summary>
        /// Each pkgmgr call first removes older pkgmgr logs and then gets a fresh temp file name
        /// for its own log.
        /// </summary>
        private static string GetLogFileName()
        {
            // cleanup old logs
            Machine.CleanUpPkgmgrLog();

            // new log name for pkgmgr
            return Machine.GetTempFileForPkgmgr();
        }
        #endregion

        #region Enable/DisableIIS
        /// <summary>
        /// Disables IIS and related services.
        /// </summary>
        /// <remarks>This is for Win7 (and other new OS) only</remarks>
        /// <returns>the exit code for the script.</returns>
        public static uint DisableIIS()
        {
            // cmd /C runs "start /w pkgmgr", which waits for pkgmgr to finish; /uu removes the
            // listed features (separated by semicolons), /l: gives the log file, and /norestart
            // stops an automatic reboot.
            string args = string.Format("/C start /w pkgmgr /l:\"{0}\" /uu:\"IIS-WebServerRole;IIS-WebServer;IIS-CommonHttpFeatures\" /norestart", GetLogFileName());

            // DISM is limited to WOW64 and seems to fail fairly often, use the old PKGMGR method instead

            return Script.RunProcessWithWMI(string.Format("{0} {1}", CmdPath, args));
        }

        /// <summary>
        /// Enables IIS and related services
        /// </summary>
        /// <remarks>This is for Win7 (and other new OS) only</remarks>
        /// <returns>the exit code for the script.</returns>
        public static uint EnableIIS()
        {
            // /iu installs the same three features that DisableIIS removes.
            string args = string.Format("/C start /w pkgmgr /l:\"{0}\" /iu:\"IIS-WebServerRole;IIS-WebServer;IIS-CommonHttpFeatures\" /norestart", GetLogFileName());

            // DISM is limited to WOW64 and seems to fail fairly often, use the old PKGMGR method instead

            return Script.RunProcessWithWMI(string.Format("{0} {1}", CmdPath, args));
        }

        /// <summary>
        /// Enabled IIS 6 Management Compatibility
        /// </summary>
        /// <returns>the exit code for the script.</returns>
        public static uint EnableIIS6ManagementCompatibility()
        {
            // http://msdn.microsoft.com/en-us/library/ee461206(v=BTS.70).aspx
            // http://technet.microsoft.com/en-us/library/dd421714%28WS.10%29.aspx

            string args = string.Format("/C start /w pkgmgr /l:\"{0}\" /iu:\"IIS-WebServerManagementTools;IIS-ManagementConsole;IIS-IIS6ManagementCompatibility;IIS-Metabase;IIS-WMICompatibility;IIS-LegacyScripts;\" /norestart", GetLogFileName());

            // DISM is limited to WOW64 and seems to fail fairly often, use the old PKGMGR method instead

            return Script.RunProcessWithWMI(string.Format("{0} {1}", CmdPath, args));
        }

        /// <summary>
        /// Disables IIS 6 Management Compatibility
        /// </summary>
        /// <returns>the exit code for the script.</returns>
        public static uint DisableIIS6ManagementCompatibility()
        {
            // http://msdn.microsoft.com/en-us/library/ee461206(v=BTS.70).aspx

            string args = string.Format("/C start /w pkgmgr /l:\"{0}\" /uu:\"IIS-WebServerManagementTools;IIS-ManagementConsole;IIS-IIS6ManagementCompatibility;IIS-Metabase;IIS-WMICompatibility;IIS-LegacyScripts;\" /norestart", GetLogFileName());

            // DISM is limited to WOW64 and seems to fail fairly often, use the old PKGMGR method instead

            return Script.RunProcessWithWMI(string.Format("{0} {1}", CmdPath, args));
        }

        /// <summary>
        /// Enable IIS 7 Common HTTP Features
        /// </summary>
        /// <returns>the exit code for the script.</returns>
        public static uint EnableCommonHTTPFeaturesIIS7()
        {
            // http://msdn.microsoft.com/en-us/library/ee461206(v=BTS.70).aspx
            // http://support.microsoft.com/kb/2559315

            // IIS-StaticContent seems needed for 64-bit OS: http://superuser.com/questions/327295/why-enable-iis-staticcontent-on-64-bit-windows-7

            string args = string.Format("/C start /w pkgmgr /l:\"{0}\" /iu:\"IIS-CommonHttpFeatures;IIS-StaticContent;IIS-DefaultDocument;IIS-DirectoryBrowsing;IIS-HttpErrors;\" /norestart", GetLogFileName());

            // DISM is limited to WOW64 and seems to fail fairly often, use the old PKGMGR method instead

            return Script.RunProcessWithWMI(string.Format("{0} {1}", CmdPath, args));
        }

        /// <summary>
        /// Disable IIS 7 Common HTTP Features
        /// </summary>
        /// <returns>the exit code for the script.</returns>
        public static uint DisableCommonHTTPFeaturesIIS7()
        {
            // http://msdn.microsoft.com/en-us/library/ee461206(v=BTS.70).aspx
            // http://support.microsoft.com/kb/2559315

            string args = string.Format("/C start /w pkgmgr /l:\"{0}\" /uu:\"IIS-CommonHttpFeatures;IIS-StaticContent;IIS-DefaultDocument;IIS-DirectoryBrowsing;IIS-HttpErrors;\" /norestart", GetLogFileName());

            // DISM is limited to WOW64 and seems to fail fairly often, use the old PKGMGR method instead

            return Script.RunProcessWithWMI(string.Format("{0} {1}", CmdPath, args));
        }

        /// <summary>
        /// Enable IIS 6 Common HTTP Features
        /// </summary>
        /// <returns>the exit code for the script.</returns>
        public static uint EnableCommonHTTPIIS6()
        {
            //http://support.microsoft.com/kb/2526555
            //http://support.microsoft.com/kb/295783
            //http://support.microsoft.com/kb/2275444
            //http://support.microsoft.com/kb/319488
            //http://support.microsoft.com/kb/936488

            string[] configFileLines = { "[Components]", "iis_common = ON", "iis_www = ON" };
            // The answer file has three lines: "[Components]", "iis_common = ON" and "iis_www =
            // ON"; ExecuteSysocmgr writes them to a temp file and runs sysocmgr with it.
            return ExecuteSysocmgr(configFileLines);
        }

        #endregion

        #region Enable/DisableASPNet

        /// <summary>
        /// Executes the Windows Optional Components Setup Utility >SysOC
        /// </summary>
        /// <param name="configFileLines">Specify each line you wish to pass to SysOCMgr as IIS6 features configuration.</param>
        /// <returns>The exit code of the executed command</returns>
        private static uint ExecuteSysocmgr(string[] configFileLines)
        {
            //create temp name
            string tempFile = string.Empty;

            // The temp file sits in the user temp folder under a GUID name.
            string tempDir = System.IO.Path.GetTempPath();

            // A new GUID is drawn until no file with that name exists, so an existing file is
            // never overwritten.
            do
            {
                //loop until a valid filename is generated
                tempFile = System.IO.Path.Combine(tempDir, Guid.NewGuid().ToString());
            }
            while (System.IO.File.Exists(tempFile));

            uint exitcode;
            try
            {
                System.IO.File.WriteAllLines(tempFile, configFileLines);
                // /i: names the master sysoc.inf and /u: the unattended answer file; the exit code
                // comes back from Script.RunProcessWithWMI.
                exitcode = Script.RunProcessWithWMI(string.Format("Sysocmgr.exe /i:sysoc.inf /u:\"{0}\"", tempFile));
            }
            finally
            {
                // The answer file is deleted even when the run throws; in that case the exception
                // propagates and no exit code is returned.
                if (System.IO.File.Exists(tempFile))
                {//clean up temp file
                    System.IO.File.Delete(tempFile);
                }
            }
            return exitcode;
        }

        #region Check If Component INSTALLED
        /// <summary>
        /// Checks if the listed IIS feature keys exist in the correct HKLM location
        /// </summary>
        /// <param name="toCheck">IIS feature keys</param>
        /// <returns>True if the feature is installed (no checking required about the value)</returns>
        private static bool IsIISFeatureEnabled(IEnumerable<string> toCheck)
        {
            // Every requested value under InetStp\Components must be the DWORD 1. A missing key, a
            // missing value or a non-int value (the cast throws and is caught) gives false; an
            // empty list gives true as soon as the key exists.
            RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\InetStp\Components");
            if (regkey == null)
                return false;

            //check each required feature: all must be installed
            foreach (string key in toCheck)
            {
                try
                {
                    object value = regkey.GetValue(key);

                    if (value == null || (int)value != 1)
                        return false;
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if the agreed components are installed for IIS management, regardless of the overall IIS state.
        /// </summary>
        /// <returns>True if appropriate compatibility files installed in the order they should be disabled.</returns>
        public static bool IsIISManagementCompatibilityEnabled()
        {
            // All five component values must be 1 for the result to be true.
            List<string> toCheck = new List<string>(new[]
                                        {
                                            "ADSICompatibility", "WMICompatibility",
                                            "LegacyScripts", "ManagementConsole", "WASConfigurationAPI",
                                        });
            return IsIISFeatureEnabled(toCheck);
        }

        /// <summary>
        /// Checks if the agreed components are installed for enabling common http features, regardless of the passive IIS state.
        /// </summary>
        /// <returns>True if appropriate compatibility files installed in the order they should be disabled.</returns>
        public static bool AreCommonHttpFeaturesEnabled()
        {
            // All four common-HTTP component values must be 1 for the result to be true.
            List<string> toCheck = new List<string>(new[]
                                        {
                                            "StaticContent", "DefaultDocument", "DirectoryBrowse", "HttpErrors",
                                        });
            return IsIISFeatureEnabled(toCheck);
        }
        #endregion

        #endregion

        #region RunAspNetRegistration
        /// <summary>
        /// Registers the specified ASP.NET version with IIS to enable application pool usage 
        /// </summary>
        /// <remarks>
        /// PURPOSE: Run aspnet_regiis in order to make the IIS server process the .NET pages.
        /// http://msdn2.microsoft.com/en-us/library/k6h9cz8h.aspx
        /// ".\Microsoft.NETFramework\v2.0.50727\aspnet_regiis" -i
        /// Notes: This command should be run once, after installing IIS on Windows 2003
        /// </remarks>
        /// <returns>Returns true upon a successful execution.</returns>
        public static bool RunASPNETRegistration(int osversion)
        {
            Process process2 = new Process();
            string systemroot = System.Environment.GetEnvironmentVariable("SYSTEMROOT");
            string aspnet_regiis;
            // Chooses the aspnet_regiis for v2.0.50727: the 32-bit Framework folder on a 32-bit OS
            // or when osversion is 502, otherwise Framework64 on a 64-bit OS.
            if (Machine.Is64BitOS())
            {
                if (osversion == 502)
                {
                    aspnet_regiis = systemroot + @"\Microsoft.NET\Framework\v2.0.50727\aspnet_regiis.exe";
                }
                else
                {
                    aspnet_regiis = systemroot + @"\Microsoft.NET\Framework64\v2.0.50727\aspnet_regiis.exe";
                }
            }
            else
            {
                aspnet_regiis = systemroot + @"\Microsoft.NET\Framework\v2.0.50727\aspnet_regiis.exe";
            }

            try
            {
                process2.StartInfo.FileName = aspnet_regiis;
                process2.StartInfo.CreateNoWindow = true;
                process2.StartInfo.UseShellExecute = false;
                process2.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process2.StartInfo.RedirectStandardOutput = true;

                // "-i" is the only argument passed to aspnet_regiis.
                process2.StartInfo.Arguments = "-i";

                process2.Start();
                // WaitForExit has no timeout, and the exit code is not checked: true only means
                // the process started and ended.
                process2.WaitForExit();

                Logger.AppendToLogFile("RunASPNETRegistration() Success - " + aspnet_regiis, TraceLevel.Info);
                return true;
            }
            catch (Exception err)
            {
                // Start failures, such as a missing aspnet_regiis.exe, are logged and give false.
                Logger.AppendToLogFile("RunASPNETRegistration() FAILED - " + err.Message, TraceLevel.Info);
                return false;
            }
        }
        #endregion

        #region AllowWebServiceExtension ASP.NET v2.0.50727
        private static void AllowWebServiceExtension(string extn)
        {
            try
            {
                Logger.AppendToLogFile("In AllowWebServiceExtension", TraceLevel.Info);
                // Each WebSvcExtRestrictionList entry is a comma-separated string whose first
                // field the code treats as the allow flag.
                using (DirectoryEntry deWebService = new DirectoryEntry("IIS://localhost/W3SVC"))
                {
                    PropertyValueCollection extnList = deWebService.Properties["WebSvcExtRestrictionList"];
                    for (int t = 0; t < extnList.Count; t++)
                    {
                        Logger.AppendToLogFile(extnList[t].ToString() + "\r\n", TraceLevel.Info);
                        // Matching is a substring test, and only the first matching entry is
                        // changed: "0,a,b" becomes "1,a,b". The loop stops after the commit, and
                        // an entry that is not found is ignored without logging.
                        if (extnList[t].ToString().Contains(extn))
                        {
                            string[] extnAllow = extnList[t].ToString().Split(',');
                            extnAllow[0] = "1";
                            extnList[t] = string.Join(",", extnAllow);
                            deWebService.CommitChanges();
                            break;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Errors, including a missing metabase, are only logged.
                Logger.AppendToLogFile("AllowWebServiceExtension failed with error: " + err.Message, TraceLevel.Info);
            }
        }
        #endregion

        #region DoesWebsiteExist - Private Functions
        /// <summary>
        /// Returns true if Website exists else false. 
        /// The variable foundmetabasepath takes the full metabase path of the website.
        /// The variable shortmetabasepath takes the short metabase path of the website.
        /// </summary>
        /// <param name="strwebserver">name of the web server</param>
        /// <param name="strsitename">name of the web site</param>
        /// <param name="foundmetabasepath">metabase path of the website</param>
        private static bool DoesWebsiteExist(string strwebserver, string strsitename, out string foundmetabasepath, out string shortmetabasepath)
        {
            string identifier = string.Empty;
            // Overload that discards the site identifier.
            return DoesWebsiteExist(strwebserver, strsitename, out foundmetabasepath, out shortmetabasepath, out identifier);
        }

        /// <summary>
        /// Returns true if Website exists else false. 
        /// The variable foundmetabasepath takes the full metabase path of the website.
        /// The variable shortmetabasepath takes the short metabase path of the website.
        /// The variable identifier takes the identifier of the metabase path e.g "1" (default) "2" etc.
        /// </summary>
        /// <param name="strwebserver"></param>
        /// <param name="strsitename"></param>
        /// <param name="foundmetabasepath"></param>
        /// <param name="identifier"></param>
        private static bool DoesWebsiteExist(string strwebserver, string strsitename, out string foundmetabasepath, out string shortmetabasepath, out string identifier)
        {
            List<string> rootfolders = GetRootFolders(strwebserver);
            string serverPath = "IIS://" + strwebserver + "/W3SVC";
            foreach (string folder in rootfolders)
            {
                if (DoesItemExist(serverPath + "/" + folder + "/ROOT", strsitename))
                {
                    foundmetabasepath = serverPath + "/" + folder + "/ROOT/" + strsitename;
                    shortmetabasepath = "W3SVC/" + folder + "/ROOT/" + strsitename;
                    identifier = folder;
                    return true;
                }
            }

            // When nothing is found, the full path falls back to the W3SVC path and the short path
            // and identifier are empty.
            foundmetabasepath = serverPath;
            shortmetabasepath = string.Empty;
            identifier = string.Empty;
            return false;
        }
        #endregion

        #region GetSingleMetabaseProperty
        private static string GetSingleMetabaseProperty(string metabasePath, string propertyname)
        {
            // Property names are compared without regard to case; for a multi-valued property the
            // last value wins, and any error yields "".
            string sPropertyValue = "";

            try
            {
                DirectoryEntry w3Site = new DirectoryEntry(metabasePath);

                System.DirectoryServices.PropertyCollection props = w3Site.Properties;

                foreach (string propName in props.PropertyNames)
                {
                    if (propName.ToUpper() == propertyname.ToUpper())
                    {
                        foreach (object o in w3Site.Properties[propName])
                        {
                            sPropertyValue = o.ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return sPropertyValue;
        }

        #endregion

        #region ListChildren
        private static List<string> ListChildren(string metabasePath)
        {
            List<string> childList = new List<string>();

            try
            {
                // An exception during enumeration keeps the names already collected, so the list
                // can be partial; an unreachable path gives an empty list.
                DirectoryEntry child = new DirectoryEntry(metabasePath);

                DirectoryEntries childDirs = child.Children;

                foreach (DirectoryEntry childDir in childDirs)
                {
                    childList.Add(childDir.Name);
                }
            }
            catch (Exception)
            {
            }
            return childList;
        }
        #endregion

        #region DoesItemExist
        private static bool DoesItemExist(string metabasePath, string itemname)
        {
            List<string> children = ListChildren(metabasePath);
            foreach (string child in children)
            {
                // Names are compared after ToUpper on both sides, so the match ignores case.
                if (child.ToUpper() == itemname.ToUpper())
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region GetRootFolders
        private static List<string> GetRootFolders(string strwebserver)
        {
            List<string> rootfolders = new List<string>();

            string serverPath = "IIS://" + strwebserver + "/W3SVC";
            try
            {
                // Collects the names of every W3SVC child, including non-site nodes such as
                // AppPools; callers filter them by what they find beneath.
                DirectoryEntry child = new DirectoryEntry(serverPath);

                DirectoryEntries childDirs = child.Children;

                foreach (DirectoryEntry childDir in childDirs)
                {
                    rootfolders.Add(childDir.Name);
                }
            }
            catch (Exception)
            {
            }
            return rootfolders;
        }
        #endregion

        // misc
        #region DoesIISResetExist
        public static bool DoesIISResetExist()
        {
            // Checks for %SystemRoot%\system32\iisreset.exe only; PerformIISReset builds the same
            // path.
            return File.Exists(Path.Combine(System.Environment.GetEnvironmentVariable("SystemRoot"), @"system32\iisreset.exe"));
        }
        #endregion

        #region PerformIISReset
        /// <summary>
        /// Executes the command line IISReset
        /// </summary>
        public static bool PerformIISReset()
        {
            Process process2 = new Process();
            string iisResetPath = Path.Combine(System.Environment.GetEnvironmentVariable("SystemRoot"), @"system32\iisreset.exe");

            Logger.AppendToLogFile("Performing an IIS Reset...", TraceLevel.Info);
            try
            {
                process2.StartInfo.FileName = iisResetPath;
                process2.StartInfo.CreateNoWindow = true;
                process2.StartInfo.UseShellExecute = false;
                process2.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process2.StartInfo.RedirectStandardOutput = true;

                bool flag = false;

                // flag records whether a new process started and is only logged.
                flag = process2.Start();

                // Output is read to the end before WaitForExit; if the process were waited on
                // first, it could block on a full redirected pipe.
                while (!process2.StandardOutput.EndOfStream)
                {
                    Logger.AppendToLogFile("IIS Reset Output:      " + process2.StandardOutput.ReadLine(), TraceLevel.Info);
                }

                process2.WaitForExit();

                Logger.AppendToLogFile("PerformIISReset () Result : " + flag.ToString(), TraceLevel.Info);

                // Returns true whenever no exception occurred, whatever exit code iisreset gave.
                return true;
            }
            catch (Exception err)
            {
                Logger.AppendToLogFile("PerformIISReset() FAILED - " + err.Message + " - IISResetPath: " + iisResetPath, TraceLevel.Info);
                return false;
            }
        }
        #endregion

        #region ExecuteAddUser
        public static bool ExecuteAddUser(string arguments)
        {
            Process process2 = new Process();
            // The helper is expected next to the running executable; CreateIISWebSite checks that
            // it exists before calling, passing the identity as the whole argument string.
            string AddUserPath = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath),
                        "AddUser.exe");

            try
            {
                process2.StartInfo.FileName = AddUserPath;
                process2.StartInfo.CreateNoWindow = true;
                process2.StartInfo.UseShellExecute = false;
                process2.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process2.StartInfo.RedirectStandardOutput = true;
                // A null argument string aborts with false before any process is started.
                if (arguments != null)
                {
                    process2.StartInfo.Arguments = arguments;
                }
                else
                {
                    Logger.AppendToLogFile("ExecuteAddUser Aborted! - Arguments was NULL!", TraceLevel.Info);
                    return false;
                }

                bool flag = false;

                flag = process2.Start();

                // Output is read to the end before waiting, for the same reason as in
                // PerformIISReset; true means only that the helper ran without an exception.
                while (!process2.StandardOutput.EndOfStream)
                {
                    Logger.AppendToLogFile("ExecuteAddUser Output:      " + process2.StandardOutput.ReadLine(), TraceLevel.Info);
                }

                process2.WaitForExit();

                Logger.AppendToLogFile("ExecuteAddUser () Result : " + flag.ToString(), TraceLevel.Info);
                Logger.AppendToLogFile("ExecuteAddUser() Success - " + AddUserPath + " " + arguments, TraceLevel.Info);
                return true;
            }
            catch (Exception err)
            {
                Logger.AppendToLogFile("ExecuteAddUser() FAILED - " + err.Message + " - CScriptPath: " + AddUserPath + " Arguments: " + arguments, TraceLevel.Info);
                return false;
            }
        }
        #endregion

        #region ExecuteIISConfiguator
        public static bool ExecuteIISConfigurator(string arguments)
        {
            Process process2 = new Process();
            // Same pattern as ExecuteAddUser, for IISConfigurator.exe beside the running
            // executable.
            string IISConfigPath = Path.Combine(Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath),
                        "IISConfigurator.exe");

            try
            {
                process2.StartInfo.FileName = IISConfigPath;
                process2.StartInfo.CreateNoWindow = true;
                process2.StartInfo.UseShellExecute = false;
                process2.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                process2.StartInfo.RedirectStandardOutput = true;
                if (arguments != null)
                {
                    process2.StartInfo.Arguments = arguments;
                }
                else
                {
                    Logger.AppendToLogFile("ExecueIISConfigurator Aborted! - Arguments was NULL!", TraceLevel.Info);
                    return false;
                }

                bool flag = false;

                flag = process2.Start();

                while (!process2.StandardOutput.EndOfStream)
                {
                    Logger.AppendToLogFile("IIS Configurator Output:      " + process2.StandardOutput.ReadLine(), TraceLevel.Info);
                }

                process2.WaitForExit();

                Logger.AppendToLogFile("ExecuteIISConfigurator () Result : " + flag.ToString(), TraceLevel.Info);
                Logger.AppendToLogFile("ExecuteIISConfigurator() Success - " + IISConfigPath + " " + arguments, TraceLevel.Info);
                return true;
            }
            catch (Exception err)
            {
                Logger.AppendToLogFile("ExecuteIISConfigurator() FAILED - " + err.Message + " - CScriptPath: " + IISConfigPath + " Arguments: " + arguments, TraceLevel.Info);
                return false;
            }
        }
        #endregion

        // main
        #region DoesWebConfigFileExist
        public static bool DoesWebConfigFileExist(bool template)
        {
            bool exists = false;
            // With no website directory the path is empty and the result is false.
            string webConfigFilePath = GetWebConfigFilePath(template);

            if (!string.IsNullOrEmpty(webConfigFilePath))
            {
                exists = File.Exists(webConfigFilePath);
            }

            return exists;
        }

        public static string GetWebConfigFilePath(bool template)
        {
            string result = string.Empty;

            // template true gives "web.template.config", false gives "web.config".
            string filename = string.Format("web.{0}config", (template ? "template." : ""));

            if (!string.IsNullOrEmpty(WebsiteDirectory))
            {
                DirectoryInfo webdir = new DirectoryInfo(WebsiteDirectory);

                result = Path.Combine(webdir.FullName, filename);
            }
            return result;
        }

        public static void MergeWebConfigTemplate()
        {
            Logger.In();

            // Nothing happens when no website directory is set. web.template.config must exist,
            // because File.Copy throws otherwise, and Logger.Out is then skipped.
            if (!string.IsNullOrEmpty(WebsiteDirectory))
            {
                DirectoryInfo webdir = new DirectoryInfo(WebsiteDirectory);

                if (DoesWebConfigFileExist(false))
                {//web.config

                    //archive the web.config
                    File.Copy(Path.Combine(webdir.FullName, "web.config"), Path.Combine(webdir.FullName, "web.config.old"), true);

                    File.Copy(Path.Combine(webdir.FullName, "web.template.config"), Path.Combine(webdir.FullName, "web.config"), true);

                    // Sections are then copied from the archive into the fresh template copy, so
                    // local settings survive the template update.
                    UpdateWebConfigFileWithPreviousSettings("web.config.old", "web.config");
                }
                else
                {
                    File.Copy(Path.Combine(webdir.FullName, "web.template.config"), Path.Combine(webdir.FullName, "web.config"), true);
                }

            }
            Logger.Out();
        }

        public static void SaveWebConfigFile(string webserver, string port, string website)
        {
            Logger.In();
            // The template is merged first, so the connection settings below are written into the
            // merged file.
            MergeWebConfigTemplate();
            // The site name passed in is used as the virtual directory part of the stored address,
            // and WebsiteDirectory as the base directory.
            SaveWebsiteConnectionInfo(BriveTor.ASM.Common.WebsiteConfig.WebServerType.IIS, webserver, port, website, WebsiteDirectory);
            Logger.Out();
        }
        #endregion

        #region UpdateWebConfigFileWithPreviousSettings
        private static void UpdateWebConfigFileWithPreviousSettings(string previousWebConfig, string newWebConfig)
        {
            Logger.AppendToLogFile("Entering UpdateWebConfigFileWithPreviousSettings: previousWebConfig: " + previousWebConfig + " newWebConfig: " + newWebConfig, TraceLevel.Info);
            Logger.AppendToLogFile("Website Directory is: " + WebsiteDirectory, TraceLevel.Info);
            DirectoryInfo webdir = new DirectoryInfo(WebsiteDirectory);

            XmlDocument xmlprev = new XmlDocument();
            XmlDocument xmlnew = new XmlDocument();
            // With XmlResolver null, no external DTDs or entities are fetched while the two files
            // load.
            xmlprev.XmlResolver = null;
            xmlnew.XmlResolver = null;

            xmlprev.Load(Path.Combine(webdir.FullName, previousWebConfig));
            xmlnew.Load(Path.Combine(webdir.FullName, newWebConfig));

            Logger.AppendToLogFile("previousConfig path: " + Path.Combine(webdir.FullName, previousWebConfig), TraceLevel.Info);
            Logger.AppendToLogFile("newConfig path: " + Path.Combine(webdir.FullName, newWebConfig), TraceLevel.Info);

            XmlNamespaceManager xmlnsManagerPrev = new XmlNamespaceManager(xmlprev.NameTable);
            // Both documents bind prefix "nc" to the .NET configuration namespace. Files whose
            // root element is not in that namespace give null nodes, so no section is carried over
            // and the new file is saved unchanged.
            xmlnsManagerPrev.AddNamespace("nc", "http://schemas.microsoft.com/.NetConfiguration/v2.0");
            XmlNamespaceManager xmlnsManagerNew = new XmlNamespaceManager(xmlnew.NameTable);
            xmlnsManagerNew.AddNamespace("nc", "http://schemas.microsoft.com/.NetConfiguration/v2.0");

            XmlNode nodePrev = xmlprev.SelectSingleNode("/nc:configuration", xmlnsManagerPrev);
            XmlNode nodeNew = xmlnew.SelectSingleNode("/nc:configuration", xmlnsManagerNew);

            try
            {
                Logger.AppendToLogFile("Calling PreserveWebConfigSetting on nc:lanroNiaDatabasesConfiguration...", TraceLevel.Info);
                //preserve the custom lanroNiaDatabasesConfiguration setting
                PreserveWebConfigSetting(nodePrev, nodeNew, xmlnsManagerPrev, xmlnsManagerNew, "nc:lanroNiaDatabasesConfiguration", "nc:loggingConfiguration", true);
            }
            catch (Exception x)
            {
                Logger.AppendToLogFile("PreserveWebConfigSetting failed with the following exception: " + x.Message, TraceLevel.Info);
                throw x;
            }
            if (nodePrev != null && nodeNew != null)
            {
                // identity lives under system.web, so that section is located in both documents
                // before the identity copy.
                XmlNode nodePrevWebNet = nodePrev.SelectSingleNode("nc:system.web", xmlnsManagerPrev);
                XmlNode nodeNewWebNet = nodeNew.SelectSingleNode("nc:system.web", xmlnsManagerNew);
                try
                {
                    Logger.AppendToLogFile("Calling PreserveWebConfigSetting on nc:identity...", TraceLevel.Info);
                    //preserve the custom identity setting
                    PreserveWebConfigSetting(nodePrevWebNet, nodeNewWebNet, xmlnsManagerPrev, xmlnsManagerNew, "nc:identity", "nc:trust", false);
                }
                catch (Exception x)
                {
                    Logger.AppendToLogFile("PreserveWebConfigSetting failed with the following exception: " + x.Message, TraceLevel.Info);
                    throw x;
                }
                try
                {
                    Logger.AppendToLogFile("Calling PreserveWebConfigSetting on nc:appSettings...", TraceLevel.Info);
                    //preserve the custom appSettings setting
                    PreserveWebConfigSetting(nodePrev, nodeNew, xmlnsManagerPrev, xmlnsManagerNew, "nc:appSettings", "nc:exceptionHandling", false);
                }
                catch (Exception x)
                {
                    Logger.AppendToLogFile("PreserveWebConfigSetting failed with the following exception: " + x.Message, TraceLevel.Info);
                    throw x;
                }
            }
            // Always saved as web.config in the website directory, whatever name newWebConfig has.
            xmlnew.Save(webdir.FullName + @"\" + "web.config");
        }

        private static void PreserveWebConfigSetting(XmlNode nodePrev, XmlNode nodeNew, XmlNamespaceManager xmlnsManagerPrev, XmlNamespaceManager xmlnsManagerNew, string settingToPreserve, string placeToPutSetting, bool putSettingBeforeNode)
        {
            // The new document changes only when the old one has the setting and the new one has
            // the anchor node; otherwise the template's own copy (or its absence) stays. Only the
            // first match of each path is used.
            if (nodePrev != null && nodeNew != null)
            {
                XmlNode identityNodePrev = nodePrev.SelectSingleNode(settingToPreserve, xmlnsManagerPrev);
                XmlNode identityNodeNew = nodeNew.SelectSingleNode(settingToPreserve, xmlnsManagerNew);
                XmlNode whereToPutIdentityNew = nodeNew.SelectSingleNode(placeToPutSetting, xmlnsManagerNew);
                if (identityNodePrev != null)
                {
                    if (whereToPutIdentityNew != null)
                    {
                        if (identityNodeNew != null)
                        {
                            nodeNew.RemoveChild(identityNodeNew);
                        }
                        if (nodeNew != null)
                        {
                            // ImportNode makes a deep copy owned by the new document; a node from
                            // the other document cannot be inserted directly.
                            XmlNode importnode = nodeNew.OwnerDocument.ImportNode(identityNodePrev, true);

                            if (putSettingBeforeNode)
                            {
                                nodeNew.InsertBefore(importnode, whereToPutIdentityNew);
                            }
                            else
                            {
                                nodeNew.InsertAfter(importnode, whereToPutIdentityNew);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region GetWebConfigIdentity
        public static bool GetWebConfigIdentity(out string username, out string password)
        {
            username = null;
            password = null;

            // Maps WebsiteDirectory as the application root "/root" so WebConfigurationManager can
            // open that web.config outside a running web application.
            string pathstring = Path.Combine(WebsiteDirectory, "web.config");

            // create a virtual directory to the website directory with the name /root
            VirtualDirectoryMapping vdm = new VirtualDirectoryMapping(WebsiteDirectory, true, "web.config");

            // Create a WebConfigurationFileMap object and add the 
            // virtual directory to it.
            WebConfigurationFileMap fileMap = new WebConfigurationFileMap();
            fileMap.VirtualDirectories.Add("/root", vdm);

            // Open the application configuration using the WebConfigurationManager.
            System.Configuration.Configuration webConfig = WebConfigurationManager.OpenMappedWebConfiguration(fileMap, "/root");

            bool impersonate = false;

            if (webConfig != null)
            {
                System.Configuration.ConfigurationSection identSection = webConfig.GetSection("system.web/identity");
                if (identSection != null)
                {
                    if (identSection.SectionInformation.IsProtected)
                    {
                        // The section is decrypted in memory only; the configuration is not saved,
                        // so the file stays encrypted.
                        identSection.SectionInformation.UnprotectSection();
                    }
                    IdentitySection iden = (IdentitySection)identSection;
                    impersonate = iden.Impersonate;
                    username = iden.UserName;
                    password = iden.Password;
                }
            }
            // Returns the impersonate flag; username and password stay null when there is no
            // identity section.
            return impersonate;
        }
        #endregion

        #region ASM 2.x to ASM 3.x stuff

        /// <summary>
        /// Saves the new webserver settings to the web.config file.
        /// </summary>
        /// <param name="servertype">The web server type.</param>
        /// <param name="servername">The new website server name.</param>
        /// <param name="port">The new website port number.</param>
        private static void SaveWebsiteConnectionInfo(BriveTor.ASM.Common.WebsiteConfig.WebServerType servertype, string servername, string port, string virtualdir, string websitedir)
        {
            string websiteaddress = null;
            if (!String.IsNullOrEmpty(servername) &&
                !String.IsNullOrEmpty(port))
            {
                websiteaddress = @"http://" + servername + ":" + port + @"/";


                if (servertype == BriveTor.ASM.Common.WebsiteConfig.WebServerType.AWS)
                {
                    websiteaddress = @"http://" + servername + ":" + port + @"/";
                }
                else if (!String.IsNullOrEmpty(virtualdir))
                {
                    websiteaddress = @"http://" + servername + ":" + port + @"/" + virtualdir + @"/";
                }
            }

            string webconfigfile = Path.Combine(websitedir, "web.config");
            // A missing web.config is only logged; a missing address writes nothing and logs
            // nothing.
            if (File.Exists(webconfigfile))
            {
                if (!String.IsNullOrEmpty(websiteaddress))
                {

                    System.Configuration.Configuration config = WebConfig.LoadWebConfiguration(websitedir);

                    // Each key is removed and then added, which replaces it; BaseDir,
                    // SQLScriptsDir (<dir>\bin) and RuleModuleDir (<dir>\rulemodule) are written
                    // along with the report base URL.
                    AppSettingsSection appsettings = config.AppSettings;

                    // set the report base url

                    appsettings.Settings.Remove("BriveTor.ASM.Web.Reporting.BaseReport.ReportsBaseUrl");
                    appsettings.Settings.Add("BriveTor.ASM.Web.Reporting.BaseReport.ReportsBaseUrl", websiteaddress);

                    // set the base directory

                    appsettings.Settings.Remove("BaseDir");
                    appsettings.Settings.Add("BaseDir", websitedir);

                    appsettings.Settings.Remove("SQLScriptsDir");
                    appsettings.Settings.Add("SQLScriptsDir", Path.Combine(websitedir, "bin"));

                    appsettings.Settings.Remove("RuleModuleDir");
                    appsettings.Settings.Add("RuleModuleDir", Path.Combine(websitedir, "rulemodule"));

                    try
                    {
                        // Modified mode writes only the changed settings, and false means sections
                        // not changed are not forced out.
                        config.Save(ConfigurationSaveMode.Modified, false);
                    }
                    catch (Exception x)
                    {
                        throw new ASMException(string.Format("Failed to save {0}", webconfigfile), x);
                    }

                    try
                    {
                        // After the save, the server configuration is rebuilt from the updated
                        // file so the process-wide instance shows the new values.
                        InitServerConfig(websitedir);
                    }
                    catch (Exception x)
                    {
                        throw new ASMException(string.Format("Failed to load {0}", webconfigfile), x);
                    }
                }
            }
            else
            {
                Logger.AppendToLogFile(websitedir + " was not found! web.config was not saved!", TraceLevel.Info);
            }
        }

        /// <summary>
        /// Sets the ServerConfiguration instance.
        /// </summary>
        /// <remarks>
        /// This code is also executed during the application startup,
        /// which runs only if Global.asax is running
        /// </remarks>
        /// <param name="website_dir">Where the web server files are located.</param>
        public static void InitServerConfig(string website_dir)
        {
            // Existence is checked under WebsiteDirectory, but the file is read from website_dir,
            // so callers must pass the same directory.
            if (DoesWebConfigFileExist(false))
            {//web.config
                string webFileName = Path.Combine(website_dir, "web.config");

                ServerConfig serverconfig = ServerConfig.CreateFromWebConfig(webFileName);

                ServerConfiguration websiteconfig = new ServerConfiguration(serverconfig);

                // Replaces the process-wide ServerConfiguration instance with one built from this
                // file.
                Singleton<ServerConfiguration>.SetInstance(websiteconfig);
            }
        }

        #endregion

        #region GetPortFromBaseUrl
        public static string GetPortFromBaseUrl(string strbaseurl)
        {
            string _portNumber = strbaseurl.ToUpper().Replace("HTTP://", "");
            string _defaultPortNumber = "80";

            if (_portNumber.Contains(":"))
            {
                string[] s = _portNumber.Split(':');
                if (s.Length == 2)
                {
                    string s2 = s[1];
                    string s3 = _defaultPortNumber;

                    if (s2.Contains("/"))
                    {
                        s3 = s2.Substring(0, s2.IndexOf("/"));
                        return s3;
                    }
                    else
                    {
                        return s2;
                    }
                }
                else
                {
                    return _defaultPortNumber;
                }
            }
            else
            {
                return _defaultPortNumber;
            }
        }
        #endregion

        #region GetServerFromBaseUrl
        public static string GetServerFromBaseUrl(string strbaseurl)
        {
            string str = "";
            string _serverName = "";

            if (strbaseurl.ToUpper().StartsWith("HTTP://"))
            {
                str = strbaseurl.Substring(7);
            }
            else
            {
                str = strbaseurl;
            }

            if (str.Contains(":"))
            {
                _serverName = str.Substring(0, str.IndexOf(":"));
                return _serverName;
            }
            else
            {
                if (str.Contains("/"))
                {
                    _serverName = str.Substring(0, str.IndexOf("/"));
                    return _serverName;
                }
                else
                {
                    _serverName = str;
                    return _serverName;
                }
            }
        }
        #endregion

        #region GetVirtualDirFromBaseUrl
        public static string GetVirtualDirFromBaseUrl(string strbaseurl)
        {
            string str = "";
            string _virtualDir = "";

            if (strbaseurl.ToUpper().StartsWith("HTTP://"))
            {
                str = strbaseurl.Substring(7);
            }
            else
            {
                str = strbaseurl;
            }

            // The original string is compared, so only the exact input "/" takes this branch.
            if (strbaseurl != "/")
            {
                if (str.Contains("/"))
                {
                    _virtualDir = str.Substring(str.IndexOf("/") + 1);

                    if (_virtualDir.Length > 0 && _virtualDir.Substring(_virtualDir.Length - 1) == "/")
                    {
                        _virtualDir = _virtualDir.Substring(0, _virtualDir.Length - 1);
                    }

                    return _virtualDir;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
        #endregion

        #region GetServerTypeFromBaseUrl
        public static BriveTor.ASM.Common.WebsiteConfig.WebServerType GetServerTypeFromBaseUrl(string baseUrl)
        {
            string portNumberString = GetPortFromBaseUrl(baseUrl);
            try
            {
                int portNumber;
                Int32.TryParse(portNumberString, out portNumber);
                if (portNumber == AWS_PORT_NUMBER)
                {
                    return BriveTor.ASM.Common.WebsiteConfig.WebServerType.AWS;
                }
                else
                {
                    return BriveTor.ASM.Common.WebsiteConfig.WebServerType.IIS;
                }
            }
            catch (Exception x)
            {
                throw new ASMException("Could not obtain server type from report base url.", x);
            }

        }
        #endregion

        #region IsWellknownOrReservedPortNumber
        public static bool IsWellknownOrReservedPortNumber(int port)
        {
            // true for 0 to 1023 and for AWS_PORT_NUMBER: 80 and 3500 give true, 8199 and negative
            // values give false.
            return ((port >= 0 && port <= 1023) || port == AWS_PORT_NUMBER);
        }
        #endregion
    }

}
