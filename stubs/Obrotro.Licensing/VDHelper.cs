// Stand-in for the vendor's licence inventory helper (Obrotro.Licensing VDHelper / VDHelperNative, native, not in the sources),
// written from its callers in 003 ObrotroLicenseServer. It always refuses: the vendor licence server is never reachable here.
using System;
using System.Collections.Generic;

namespace Obrotro.Licensing
{
    public class VDHelper : IDisposable
    {
        // VDHelperResult.LS_DOWN: the vendor licence server is down.
        internal const int LS_DOWN = 9;

        public VDHelper(string server, int port)
        {
            Server = server;
            Port = port;
        }

        public string Server { get; private set; }

        public int Port { get; private set; }

        public IntPtr Handle
        {
            get { return IntPtr.Zero; }
        }

        public static void CheckError(string function, int result)
        {
            if (result != 0)
            {
                throw new InvalidOperationException(string.Format("{0} failed with error {1}: the Obrotro license server is not available.", function, result));
            }
        }

        public void Dispose()
        {
        }
    }

    public static class VDHelperNative
    {
        public static int CheckLSVersion(IntPtr handle, out bool compatible)
        {
            compatible = false;
            return VDHelper.LS_DOWN;
        }

        public static int GetInventory(IntPtr handle, out List<VDINVENTORYLIST> inventory)
        {
            inventory = new List<VDINVENTORYLIST>();
            return VDHelper.LS_DOWN;
        }
    }

    public struct VDINVENTORYLIST
    {
        public string P_E_M;
        public string ExpDate;
        public int AvailLic;
        public string SADate;
        public string LicType;
    }
}
