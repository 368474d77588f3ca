using System;
using System.DirectoryServices.Protocols;
using System.Security.Principal;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.DirectoryServices.ActiveDirectory;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    /// <summary>
    /// Various standalone checks used by application
    /// This class contains local machine specific checks and active directory checks.
    /// </summary>
    internal static class Checks
    {

        /// <summary>
        /// Only a value of "n", in any letter case, counts as disabled.
        /// </summary>
        public static bool DcomEnabled()
        {
            try 
            {
                // A missing key or value throws inside the try block, so DCOM is then reported as
                // enabled.
                RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Ole");
                string str = rk.GetValue("EnableDCOM").ToString();
                if (str.ToLower() == "n")
                    return false;
            }
            catch
            {
                //EMPTY
            }
            return true;
        }

        /// <summary>
        /// Simple initial check. Returns false when the current domain can be resolved, true otherwise.
        /// </summary>
        /// <returns></returns>
        public static bool IsCurrentUserLocal()
        {
            // Any failure to resolve the current domain leaves this true, so the user is treated
            // as local.
            bool ret = true;

            try
            {
            Domain.GetCurrentDomain();
            ret = false;
            }
            catch
            {
                //EMPTY
            }

            return ret;
        }
    }
}
