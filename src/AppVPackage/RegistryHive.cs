/*
 * Reads an offline registry hive file through offreg.dll. OfflineRegistryHelper opens the hive,
 * walks it depth-first from the root, and collects each key path and each value, with its raw
 * bytes and type code, into two lists on the instance. Keys are named by joining subkey names with
 * backslashes, starting from an empty root name. Any failing native call ends the walk, and its
 * Win32 code is passed back. The results are handed out only when the whole walk succeeds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;
using System.Text;

namespace AppVPackage
{
    /// <summary>
    /// Win32 status codes returned by the offreg functions; only success and file-not-found are
    /// named.
    /// </summary>
    public enum WinError : int
    {
        ERROR_SUCCESS = 0,
        ERROR_FILE_NOT_FOUND = 2,
    }
    /// <summary>
    /// Windows registry value type codes; the LITTLE_ENDIAN members are aliases that share the
    /// DWORD and QWORD values 4 and 11.
    /// </summary>
    public enum RegistryValueType : int
    {
        REG_NONE = 0,
        REG_SZ = 1,
        REG_EXPAND_SZ = 2,
        REG_BINARY = 3,
        REG_DWORD = 4,
        REG_DWORD_LITTLE_ENDIAN = 4,
        REG_DWORD_BIG_ENDIAN = 5,
        REG_LINK = 6,
        REG_MULTI_SZ = 7,
        REG_RESOURCE_LIST = 8,
        REG_FULL_RESOURCE_DESCRIPTOR = 9,
        REG_RESOURCE_REQUIREMENTS_LIST = 10,
        REG_QWORD = 11,
        REG_QWORD_LITTLE_ENDIAN = 11
    }

    /// <summary>
    /// One enumerated value: the full key path it was found under, its name, its data bytes as
    /// returned, and a type code matching RegistryValueType.
    /// </summary>
    public class RegistryValue
    {
        public uint TypeOfValue;
        public string Path;
        public string Name;
        public byte[] Data;

        public RegistryValue(string path, string name, byte[] data, uint type)
        {
            this.Path = path;
            this.Name = name;
            this.Data = data;
            TypeOfValue = type;
        }

    }

    /// <summary>
    /// Native entry points of the offline registry library; each returns a Win32 status code in
    /// which 0 means success.
    /// </summary>
    public class OfflineRegistry
    {

        [DllImport("offreg.dll",
         CallingConvention = CallingConvention.StdCall,
         SetLastError = true,
         CharSet = CharSet.Auto)]
        public static extern uint OREnumValue(
         IntPtr Handle,                  // Handle to open key
		 uint dwIndex,                   // Index of value to query
		 StringBuilder lpValueName,      // Buffer for value name
		 ref uint lpcValueName,          // Size of value buffer
		 ref uint lpType,                // Type of value
		 IntPtr lpData,           // Buffer for value data
		 ref uint lpcbData);             // Size of data buffer

        [DllImport("offreg.dll",
         CallingConvention = CallingConvention.StdCall,
         SetLastError = true,
         CharSet = CharSet.Auto)]
        public static extern uint ORCloseKey(
         IntPtr Handle   // Handle to open key to close
        );

        [DllImport("offreg.dll",
         CallingConvention = CallingConvention.StdCall,
         SetLastError = true,
         CharSet = CharSet.Auto)]

        public static extern uint OROpenKey(
         IntPtr Handle,
            // Handle to a hive returned by ORGetHive
            //  or to a key returned by OROpenKey
		 string lpSubKeyName,     // Subkey name to open
		 ref IntPtr phkResult);        // Returned handle to subkey

        [DllImport("offreg.dll",
         CallingConvention = CallingConvention.StdCall,
         SetLastError = true,
         CharSet = CharSet.Auto)]

        public static extern uint ORGetValue(
         IntPtr Handle,              // Handle to open key to query
		 string lpSubKey,               // Name of subkey to query
		 string lpValue,                // Name of value to query
		 out uint pdwType,               // Returned type of information
		 out StringBuilder pvData,     // Information returned
		 ref uint pcbData);            // Size of information returned

        [DllImport("offreg.dll",
         CallingConvention = CallingConvention.StdCall,
         SetLastError = true,
         CharSet = CharSet.Auto)]

        public static extern uint OROpenHive(
         string lpHivePath,   // name of file to open
		 ref IntPtr phkResult);        // return created handle

        [DllImport("offreg.dll",
         CallingConvention = CallingConvention.StdCall,
         SetLastError = true,
         CharSet = CharSet.Auto)]

        public static extern uint OREnumKey(
         IntPtr Handle,              // Handle of open key
		 uint dwIndex,                   // Index of subkey
		 StringBuilder lpName,                // Buffer for returned name
		 ref uint lpcName,               // Size of name buffer
		 StringBuilder lpClass,               // Buffer for returned class string
		 ref uint lpcCLass,              // Size of class buffer
		 FILETIME lpftLastWriteTime);  // Time key was last modified

        [DllImport("offreg.dll",
         CallingConvention = CallingConvention.StdCall,
         SetLastError = true,
         CharSet = CharSet.Auto)]

        public static extern uint ORQueryInfoKey(
         IntPtr Handle,              // Handle to open key
		 string lpClass,                // Buffer for class name
		 ref uint lpcClass,              // Size of class buffer
		 ref uint lpcSubKeys,            // Number of subkeys
		 ref uint lpcMaxSubKeyLen,       // Longest subkey name length
		 ref uint lpcMaxClassLen,        // Longest class string length
		 ref uint lpcValues,             // Number of value entries
		 ref uint lpcMaxValueNameLen,    // Longest value name length
		 ref uint lpcMaxValueLen,        // Longest value data length
		 ref uint lpcbSecurityDescriptor, // Security descriptor length
		 FILETIME lpftLastWriteTime);  // Time key was last modified

    }


    /// <summary>
    /// Accumulates results in registryKeys and registryValues; neither list is cleared, so reusing
    /// an instance appends to the earlier results.
    /// </summary>
    public class OfflineRegistryHelper
    {
        private List<RegistryValue> registryValues = new List<RegistryValue>();
        private List<string> registryKeys = new List<string>(); 

        private const int Ok = (int)WinError.ERROR_SUCCESS;
        /// <summary>
        /// Minimum size for value name and data buffers, and the fixed size of the subkey name and
        /// class buffers.
        /// </summary>
        private const int MaxSize = 255;

        [DllImport("offreg.dll",
         CallingConvention = CallingConvention.StdCall,
         SetLastError = true,
         CharSet = CharSet.Auto)]
        private static extern uint ORCloseHive(
         IntPtr Handle   // Handle to open hive to close
        );

        /// <summary>
        /// Records keyName, queries the value and subkey counts, reads each value by index, then
        /// opens each subkey, recurses with the extended name and closes that subkey. The first
        /// non-success code stops the whole walk and is returned up every level, leaving the
        /// entries gathered so far in the lists.
        /// </summary>
        private uint EnumerateRegistry(IntPtr handle, string keyName)
        {
            registryKeys.Add(keyName);

            uint classLen = 0;
            uint numSubKeys = 0;
            uint numValues = 0;
            uint maxSubKeyLen = 0;
            uint maxClassLen = 0;
            uint maxValueNameLen = 0;
            uint maxValueLen = 0;
            uint securityDescriptorLen = 0;
            FILETIME lastWriteTime = new FILETIME();
            // Only counts and maximum lengths are needed here, so the class buffer is passed as
            // null with length 0.
            var res = OfflineRegistry.ORQueryInfoKey(handle,
                 null,
                 ref classLen,
                 ref numSubKeys,
                 ref maxSubKeyLen,
                 ref maxClassLen,
                 ref numValues,
                 ref maxValueNameLen,
                 ref maxValueLen,
                 ref securityDescriptorLen,
                 lastWriteTime);

            if (res != Ok)
            {
                return res;
            }

            for (var i = 0; i < numValues; i++)
            {
                // Buffers are sized from the reported maxima but never below MaxSize, and the name
                // gets one extra slot for its terminator: maxValueNameLen 300 gives capacity 301,
                // while 10 gives 255.
                var valueName = new StringBuilder(string.Empty, Math.Max((int)maxValueNameLen + 1, MaxSize));
                uint valueNameLen = (uint)valueName.Capacity;
                uint type = 0;
                var valueContent = Marshal.AllocHGlobal(Math.Max((int)maxValueLen, MaxSize));
                // On input cbData is the buffer size; OREnumValue overwrites it with the actual
                // data length, which then sizes the copied array.
                uint cbData = (uint)Math.Max((int)maxValueLen, MaxSize);
                res = OfflineRegistry.OREnumValue(
                           handle,
                           (uint)i,
                           valueName,
                           ref valueNameLen,
                           ref type,
                           valueContent,
                           ref cbData);
                if (res != Ok) return res;
                byte[] data = new byte[cbData];
                Marshal.Copy(valueContent, data, 0, (int)cbData);
                registryValues.Add(new RegistryValue(keyName, valueName.ToString(), data, type));
            }

            for (var i = 0; i < numSubKeys; i++)
            {
                var subKeyName = new StringBuilder(string.Empty, MaxSize);
                uint subKeyNameLen = (uint)subKeyName.Capacity;
                var subKeyClass = new StringBuilder(string.Empty, MaxSize);
                uint subKeyClassLen = (uint)subKeyClass.Capacity;
                FILETIME lastWrite = new FILETIME();
                string completeKeyName = null;
                res = OfflineRegistry.OREnumKey(
                          handle,
                          (uint)i,
                          subKeyName,
                          ref subKeyNameLen,
                          subKeyClass,
                          ref subKeyClassLen,
                          lastWrite);
                if (res != Ok)
                {
                    return res;
                }

                var subKeyHandle = new IntPtr();

                res = OfflineRegistry.OROpenKey(handle, subKeyName.ToString(), ref subKeyHandle);
                if (res != Ok) return res;

                // Child names are joined with a backslash except at the root, where keyName is
                // empty: the root child REGISTRY is named REGISTRY, and its child MACHINE becomes
                // REGISTRY\MACHINE.
                if (!string.IsNullOrEmpty(keyName))
                {
                    completeKeyName = string.Format(@"{0}\{1}", keyName, subKeyName);
                }
                else
                {
                    completeKeyName = subKeyName.ToString();
                }

                res = EnumerateRegistry(
                                  subKeyHandle,
                                  completeKeyName
                    );
                // The subkey handle is closed before the recursion's result is checked, so it is
                // released even when that subtree failed.
                OfflineRegistry.ORCloseKey(subKeyHandle);
                if (res != Ok) return res;
            }
            return (int)WinError.ERROR_SUCCESS;
        }

        /// <summary>
        /// Both out parameters stay null unless the hive opens and the whole enumeration succeeds;
        /// in that case they are the instance's own lists. The hive handle is closed whenever
        /// opening succeeded.
        /// </summary>
        public void GetRegistryKeysAndValues(string registryFilePath, out List<RegistryValue> values, out List<string> keys)
        {
            values = null;
            keys = null;
            var registryHandle = new IntPtr();
            uint res = OfflineRegistry.OROpenHive(registryFilePath, ref registryHandle);

            if (res == Ok)
            {
                if (EnumerateRegistry(registryHandle, string.Empty) == Ok)
                {
                    values = this.registryValues;
                    keys = this.registryKeys;
                }
                ORCloseHive(registryHandle);
            }
        }
    }
}
