using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BriveTor.ASM.Licensing.Server
{
    /// <summary>
    /// The registry functions of advapi32 the license server uses to read the last write time of its clock key.
    /// </summary>
    internal static class Win32Functions
    {
        /// <summary>
        /// Predefined HKEY_CURRENT_USER handle, typed as UIntPtr to match the hKey parameters
        /// below.
        /// </summary>
        public static readonly UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);

        public enum RegOption : uint
        {
            NonVolatile = 0x0,
            Volatile = 0x1
        }

        public enum RegSAM : uint
        {
            AllAccess = 0xF003F
        }

        public enum RegResult : uint
        {
            CreatedNewKey = 0x1,
            OpenedExistingKey = 0x2
        }

        /// <summary>
        /// Returns a Win32 error code, 0 on success. A key handle it opens or creates must be
        /// released with RegCloseKey.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegCreateKeyEx(UIntPtr hKey, string lpSubKey, int Reserved, string lpClass, RegOption dwOptions,
            RegSAM samDesired, UIntPtr lpSecurityAttributes, out UIntPtr phkResult, out RegResult lpdwDisposition);

        /// <summary>
        /// lpftLastWriteTime receives a FILETIME as two uints, low part then high part, so the
        /// caller must pass an array of at least 2.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegQueryInfoKey(UIntPtr hKey, out StringBuilder lpClass, ref uint lpcClass, IntPtr lpReserved,
            out uint lpcSubKeys, out uint lpcMaxSubKeyLen, out uint lpcMaxClassLen, out uint lpcValues, out uint lpcMaxValueNameLen,
            out uint lpcMaxValueLen, out uint lpcbSecurityDescriptor, uint[] lpftLastWriteTime);

        [DllImport("advapi32.dll")]
        public static extern int RegCloseKey(UIntPtr hKey);
    }
}
