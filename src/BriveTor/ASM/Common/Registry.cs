/*
 * Reads and writes the application's registry values under a base path worked out once and cached:
 * the Wow6432Node path when it exists under HKEY_LOCAL_MACHINE, otherwise the plain SOFTWARE path,
 * with lanroNia appended. Ordinary values live in a common subkey and upgrade values in an Upgrade
 * subkey, under the local machine or current user hive. Enum settings are stored under their
 * member names. GetProxySettings reads the current user's Windows Internet Settings instead.
 */
using System;
using System.Linq;
using Microsoft.Win32;

namespace BriveTor.ASM.Common
{
    public class Registry
    {
        /// <summary>
        /// Only the member names reach the registry, through ToString; for example, InstallPath
        /// becomes the value name "InstallPath".
        /// </summary>
        public enum RegistrySetting
        {
            LanroNiaWebServerDir = 1,
            LanroNiaDir = 2,
            SetupType = 3,
            IsUpgrade = 4,
            ExistingConfiguration = 5,
            PreviousWebServerDir = 6,
            MigrationToBriveTor = 7,
            AWSPath = 8,
            CommonRoot = 9,
            HTTP_IIS_APPLICATION_PATH = 10,
            IISExpressConfigured = 11,
            InstallPath = 12,
            IsExisting = 13,
            LanroNiaPath = 14,
            LocalWsDir = 15,
            Mode = 16,
            ProductionServer = 17,
            URLRedirectPath = 18,
            UpgradeKB = 19,
            VersionNumber = 20,
            WebSitePath = 21,
            WebsiteDirectory = 22,
            WizardComplete = 23
        }

        public static string ACM_DESKTOP_DBNAME
        {
            get
            {
                return "lanroNia";
            }
        }
       
        private static string _root;
        private static string Root
        {
            get
            {
                // The result is kept in a static, so the existence probe runs once. Example: if
                // HKLM\SOFTWARE\Wow6432Node\BriveTor exists, Root is
                // SOFTWARE\Wow6432Node\BriveTor\lanroNia; otherwise it is
                // SOFTWARE\BriveTor\lanroNia.
                if (string.IsNullOrEmpty(_root))
                {
                    string path = @"SOFTWARE\Wow6432Node\BriveTor\";
                    RegistryKey RegRoot = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path);
                    if (RegRoot == null)
                        path = @"SOFTWARE\BriveTor\";

                    _root = path + ACM_DESKTOP_DBNAME;
                }
                return _root;
            }
        }

        private static string _commonroot;
        private static string CommonRoot
        {
            get
            {
                // Example: with the fallback root, this gives SOFTWARE\BriveTor\lanroNia\common.
                if (string.IsNullOrEmpty(_commonroot))
                {
                    _commonroot = Root + @"\common";
                }
                return _commonroot;
            }
        }

        private static string _upgraderoot;
        private static string Upgraderoot
        {
            get
            {
                if (string.IsNullOrEmpty(_upgraderoot))
                {
                    _upgraderoot = Root + @"\Upgrade";
                }
                return _upgraderoot;
            }
        }
       #region Machine specific settings
        public static string getAppMachineKey(string name)
        {
            // The key is opened read-only. Null comes back when the key is missing, when the value
            // is absent, or when the value is not a string, because the as cast yields null for
            // types such as DWORD.
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CommonRoot, false))
            {
                if (key != null)
                {
                    return key.GetValue(name, null) as string;
                }
            }
            return null;
        }
        public static bool setAppMachineKey(string name, string value)
        {
            // The key is opened writable but not created, so a missing common key returns false
            // and nothing is written.
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CommonRoot, true))
            {
                if (key != null)
                {
                    key.SetValue(name, value);
                    return true;
                }
            }
            return false;
        }
      #endregion

		#region User specific settings

        public static string getAppKey(string name)
        {
            // This uses the same subpath as the machine methods but under HKEY_CURRENT_USER, even
            // though the Wow6432Node choice was made by probing HKEY_LOCAL_MACHINE.
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CommonRoot, false))
            {
                if (key != null)
                {
                    return key.GetValue(name, null) as string;
                }
            }
            return null;
        }
        public static bool setAppKey(string name, string value)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CommonRoot, true))
            {
                if (key != null)
                {
                    key.SetValue(name, value);
                    return true;
                }
            }
            return false;
        }

        #endregion

        public static string LoadSetting(RegistrySetting setting)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CommonRoot, false))
            {
                if (key != null)
                {
                    // Unlike getAppMachineKey, any value type is accepted and turned into text, so
                    // a DWORD 1 comes back as "1".
                    object result = key.GetValue(setting.ToString());
                    if (result != null)
                        return result.ToString();

                }
            }
            return null;
        }
        public static string GetCommonRootRegistryPath(RegistrySetting setting)
        {
            // This only builds a string and never touches the registry. For example, SetupType on
            // the fallback root gives SOFTWARE\BriveTor\lanroNia\common\SetupType.
            return CommonRoot + @"\" + setting.ToString();
        }

        public static void SaveSetting(RegistrySetting setting, string value)
        {
            // CreateSubKey opens the key or creates any missing part of the path, so this save
            // succeeds where setAppMachineKey would return false.
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(CommonRoot))
            {
                if (key != null)
                {
                    key.SetValue(setting.ToString(), value);
                }
            }
        }

        public static void GetProxySettings(out bool proxyEnabled, out string proxyAddress, out bool bypassLocal)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings", true))
            {
                // Any nonzero ProxyEnable counts as enabled. A missing ProxyEnable falls back to
                // 0, and a missing ProxyServer falls back to an empty string.
                proxyEnabled = (Convert.ToInt32(key.GetValue("ProxyEnable", 0)) == 0) ? false : true;
                proxyAddress = Convert.ToString(key.GetValue("ProxyServer", string.Empty));

                object obj = key.GetValue("ProxyOverride");
                // In ProxyOverride, "<local>" is the Windows entry for bypassing the proxy on
                // local addresses, so a substring test detects it.
                if (obj != null)
                    bypassLocal = (obj.ToString().Contains("<local>")) ? true : false;
                else
                    bypassLocal = false;
            }

        }

        public static void SaveUpgradeSetting(RegistrySetting setting, string value)
        {
            // This works like SaveSetting, but the key is created and written under the Upgrade
            // subkey.
            using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Upgraderoot))
            {
                if (key != null)
                {
                    key.SetValue(setting.ToString(), value);
                }
            }
        }

        public static string GetUpgradeSetting(RegistrySetting setting)
        {
            // Any exception is caught and reported as null, the same result as a missing key or
            // value.
            try
            {
                RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Upgraderoot);
                if (key != null)
                {
                    object result = key.GetValue(setting.ToString());
                    if (result != null)
                        return result.ToString();

                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
