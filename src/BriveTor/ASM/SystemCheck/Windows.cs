using System.Collections.Generic;
using System.ServiceProcess;
using System.Management;
using System;

namespace BriveTor.ASM.SystemCheck
{
    class Firewall
    {
    }
    /// <summary>
    /// Class containing helper methods for IE
    /// </summary>
    public class IE
    {
        //These values are used to change the zone configuration settings
        private const int Enable = 0x00;
        private const int Disable = 0x03;

        private static Dictionary<string, InternetZone> zonesMap =  
                   new Dictionary<string, InternetZone>();

       
        public static InternetZone DetermineZone(string url)
        {
            Guid classid = new Guid("7b8a2d94-0ac9-11d1-896c-00c04fb6bfc4");

            object manager = null;
            try
            {
                //Instantiate the COM object
                Type type = Type.GetTypeFromCLSID(classid);
                manager = Activator.CreateInstance(type);
                IInternetSecurityManager isManager = 
                    manager as IInternetSecurityManager;

                uint result;
                //Call the methods API through the interop interface
                isManager.MapUrlToZone(url, out result, 0);

                //Cast the enumeration value as .NET enum value
                return (InternetZone)result;
            }
             finally
            {
                //Release the COM object, not throughly necessary, but to be
                //safe as we may encounter an exception
                if (manager != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(manager);
            }

        }
        public static bool IsFeatureEnabled(InternetZone zone, IEFeature feature)
        {
            string userKey = String.Format("{0}\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Zones\\{1}\\", 
                System.Security.Principal.WindowsIdentity.GetCurrent().User.Value, ((int)zone).ToString("X"));
            string machineKey = String.Format("Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Zones\\{0}\\",
                ((int)zone).ToString("X"));

            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.Users.OpenSubKey(userKey);
            if (key != null)
            {
                object val = key.GetValue(((int)feature).ToString("X"));

                //If not found, try the LOCAL_MACHINE
                if (val == null)
                {
                    key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(machineKey);
                    if (key != null)
                        val = key.GetValue(((int)feature).ToString("X"));
                }

                return (val != null && (int)val == Enable);
            }

            return false;
        }
        public static void EnableFeature(InternetZone zone, IEFeature feature, bool enable)
        {
            string userKey = String.Format("{0}\\Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Zones\\{1}\\", 
                System.Security.Principal.WindowsIdentity.GetCurrent().User.Value, ((int)zone).ToString("X"));

            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.Users.OpenSubKey(userKey, true);

            if(key != null)
                key.SetValue(((int)feature).ToString("X"), enable ? Enable: Disable);
        }
    }
}
