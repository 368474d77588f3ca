using System;

using System.IO;
using System.Runtime.InteropServices;
using System.Xml.XPath;

namespace WebCapture.Utility
{    
    /// <summary>
    /// Every path gets the \\?\ prefix, which lifts the MAX_PATH limit but turns off normalization.
    /// Callers must pass absolute paths with backslashes, without "/" or "..".
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// Creates parents first, top-down. For "C:\a\b" it checks "C:\a", creates that if missing,
        /// then creates "C:\a\b". A path with no backslash after its first character creates
        /// nothing. An existing folder raises no error because the native result is ignored.
        /// </summary>
        public static void CreateDir(string folderPath)
        {
            
            int index = folderPath.LastIndexOf(@"\");
            if (index > 0)
            {
                string newPath = folderPath.Substring(0,index);

                if (!FileSystem.Exists(newPath))
                    CreateDir(newPath);                

                NativeMethods.CreateDirectoryW(@"\\?\" + folderPath, System.IntPtr.Zero );
            }
            
        }

        /// <summary>
        /// Overwrites the target. Returns false on failure instead of throwing.
        /// </summary>
        public static bool CopyFile(string sourcePath, string targetPath)
        {
            return NativeMethods.CopyFileW(@"\\?\" + sourcePath, @"\\?\" + targetPath, false);
        }
       
        /// <summary>
        /// Returns the raw handle, or -1 on failure, and the caller must close it. The file is
        /// opened without sharing, and an existing file is truncated.
        /// </summary>
        public static nint CreateFile(string filePath)
        {
            return NativeMethods.CreateFileW(@"\\?\" + filePath, (uint)NativeMethods.EFileAccess.GenericAll,
                (uint)NativeMethods.EFileShare.None, System.IntPtr.Zero,
                (uint)NativeMethods.ECreationDisposition.CreateAlways, (uint)NativeMethods.EFileAttributes.Normal,System.IntPtr.Zero );
        }

        /// <summary>
        /// Despite the parameter name, this is true for files and folders alike. GetFileAttributesW
        /// returns 0xFFFFFFFF on failure, which reads as -1 in an int. Any failure, access denied
        /// included, counts as absent.
        /// </summary>
        public static bool Exists(string folderPath)
        {
            int hFile = NativeMethods.GetFileAttributesW(@"\\?\" + folderPath);
            if ( -1 == hFile )
            {
                return false;
            }
            return true;
        }

        public static string MakeLongPath(string folderPath)
        {            
            string longPath = @"\\?\";

            longPath += folderPath;
            return longPath;            
        }

    }
    /// <summary>
    /// Signatures mirror kernel32, WinInet and ieframe, so types and field order must match the
    /// native layouts.
    /// </summary>
    internal class NativeMethods
    {
        public const int ERROR_FILE_NOT_FOUND = 2;

        /// <summary>
        /// A zero security pointer gives the folder default security.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool CreateDirectoryW(string lpPathName, nint lpSecurityAttributes);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool CopyFileW(string lpExistingFileName, string lpNewFileName, bool bFailIfExists);

        /// <summary>
        /// Values are the Win32 GENERIC_* access rights and may be combined.
        /// </summary>
        [Flags]
        public enum EFileAccess : uint
        {
            GenericRead = 0x80000000,
            GenericWrite = 0x40000000,
            GenericExecute = 0x20000000,
            GenericAll = 0x10000000,
        }

        [Flags]
        public enum EFileShare : uint
        {
            None = 0x00000000,
            /// <summary>
            /// Enables subsequent open operations on an object to request read access. 
            /// Otherwise, other processes cannot open the object if they request read access. 
            /// If this flag is not specified, but the object has been opened for read access, the function fails.
            /// </summary>
            Read = 0x00000001,
            /// <summary>
            /// Enables subsequent open operations on an object to request write access. 
            /// Otherwise, other processes cannot open the object if they request write access. 
            /// If this flag is not specified, but the object has been opened for write access, the function fails.
            /// </summary>
            Write = 0x00000002,
            /// <summary>
            /// Enables subsequent open operations on an object to request delete access. 
            /// Otherwise, other processes cannot open the object if they request delete access.
            /// If this flag is not specified, but the object has been opened for delete access, the function fails.
            /// </summary>
            Delete = 0x00000004
        }

        public enum ECreationDisposition : uint
        {
            /// <summary>
            /// Creates a new file. The function fails if a specified file exists.
            /// </summary>
            New = 1,
            /// <summary>
            /// Creates a new file, always. 
            /// If a file exists, the function overwrites the file, clears the existing attributes, combines the specified file attributes, 
            /// and flags with FILE_ATTRIBUTE_ARCHIVE, but does not set the security descriptor that the SECURITY_ATTRIBUTES structure specifies.
            /// </summary>
            CreateAlways = 2,
            /// <summary>
            /// Opens a file. The function fails if the file does not exist. 
            /// </summary>
            OpenExisting = 3,
            /// <summary>
            /// Opens a file, always. 
            /// If a file does not exist, the function creates a file as if dwCreationDisposition is CREATE_NEW.
            /// </summary>
            OpenAlways = 4,
            /// <summary>
            /// Opens a file and truncates it so that its size is 0 (zero) bytes. The function fails if the file does not exist.
            /// The calling process must open the file with the GENERIC_WRITE access right. 
            /// </summary>
            TruncateExisting = 5
        }

        /// <summary>
        /// Mixes FILE_ATTRIBUTE_* and FILE_FLAG_* values because CreateFileW takes both in one
        /// argument.
        /// </summary>
        [Flags]
        public enum EFileAttributes : uint
        {
            Readonly = 0x00000001,
            Hidden = 0x00000002,
            System = 0x00000004,
            Directory = 0x00000010,
            Archive = 0x00000020,
            Device = 0x00000040,
            Normal = 0x00000080,
            Temporary = 0x00000100,
            SparseFile = 0x00000200,
            ReparsePoint = 0x00000400,
            Compressed = 0x00000800,
            Offline = 0x00001000,
            NotContentIndexed = 0x00002000,
            Encrypted = 0x00004000,
            Write_Through = 0x80000000,
            Overlapped = 0x40000000,
            NoBuffering = 0x20000000,
            RandomAccess = 0x10000000,
            SequentialScan = 0x08000000,
            DeleteOnClose = 0x04000000,
            BackupSemantics = 0x02000000,
            /// <summary>
            /// The file is being opened with POSIX semantics. In this case, the system performs all file I/O operations with POSIX behavior. For more information, see the CreateFile Remarks section.
            /// When CreateFile opens a file that already exists and the FILE_FLAG_POSIX_SEMANTICS flag is specified, it ignores any extended attributes that may be associated with that file. For more information regarding extended attributes, see the Extended Attributes topic in the Base Services documentation.
            /// </summary>
            /// <remarks>Windows  Server 2003 and Windows XP:  This flag is not supported until Windows Vista.</remarks>
            PosixSemantics = 0x01000000,
            OpenReparsePoint = 0x00200000,
            OpenNoRecall = 0x00100000,
            FirstPipeInstance = 0x00080000
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why a -1 handle came back.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern nint CreateFileW(
                           string lpFileName,
                           uint dwDesiredAccess,
                           uint dwShareMode,
                           nint SecurityAttributes,
                           uint dwCreationDisposition,
                           uint dwFlagsAndAttributes,
                           nint hTemplateFile
            ); 

        /// <summary>
        /// The native DWORD is read as int, so the failure value compares as -1.
        /// </summary>
        [DllImport("kernel32.dll", CharSet=CharSet.Unicode)]
        public static extern int GetFileAttributesW(string lpFileName);

        #region IE Object Functions

        /// <summary>
        /// This function returns info of each cached object of IE
        /// </summary>
        [DllImport("WinInet.dll", SetLastError=true, CharSet=CharSet.Auto)]       
        public static extern bool GetUrlCacheEntryInfo( string lpxaUrlName, nint lpCacheEntryInfo, ref int lpdwCacheEntryInfoBufferSize);

        /// <summary>
        /// Contains info about IE Cached files
        /// </summary>
        public struct LPINTERNET_CACHE_ENTRY_INFO
        {
            /// <summary>
            /// Structure Size
            /// </summary>
            public int dwStructSize;

            /// <summary>
            /// Source URL name of the file
            /// </summary>
            nint lpszSourceUrlName;

            /// <summary>
            /// Local Path Name of the file
            /// </summary>
            public nint lpszLocalFileName;
            /// <summary>
            /// The remaining fields are private but still occupy the layout, and their order must
            /// match the native structure.
            /// </summary>
            int CacheEntryType;
            int dwUseCount;
            int dwHitRate;
            int dwSizeLow;
            int dwSizeHigh;
            System.Runtime.InteropServices.ComTypes.FILETIME LastModifiedTime;
            System.Runtime.InteropServices.ComTypes.FILETIME Expiretime;
            System.Runtime.InteropServices.ComTypes.FILETIME LastAccessTime;
            System.Runtime.InteropServices.ComTypes.FILETIME LastSyncTime;
            nint lpHeaderInfo;
            int dwheaderInfoSize;
            nint lpszFileExtension;
            int dwEemptDelta;
        }

        #endregion

        /// <summary>
        /// Information about the opened process
        /// </summary>
        public struct PROCESS_INFORMATION
        {
            /// <summary>
            /// Filled by IELaunchURL. The caller owns both handles and must close them.
            /// </summary>
            public nint hProcess;
            public nint hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        /// <summary>
        /// Used in calling the IELaunchURL fn
        /// </summary>
        public struct IELAUNCHURLINFO
        {
            /// <summary>
            /// Set cbSize to the struct size, 8 bytes for two ints, before the call.
            /// </summary>
            public int cbSize;
            public int dwCreationFlags;
        }

        [DllImport("ieframe.dll", EntryPoint = "IELaunchURL")]
        private static extern int IELaunchURLNative([MarshalAs(UnmanagedType.LPWStr)]
                                              string url, ref PROCESS_INFORMATION pProcInfo,
                                              ref IELAUNCHURLINFO lpInfo);

        public static bool IELaunchURL(string url, ref PROCESS_INFORMATION pProcInfo,
                                       ref IELAUNCHURLINFO lpInfo)
        {
            // The native call returns an HRESULT. Any non-negative value, such as S_OK or S_FALSE,
            // counts as success.
            return IELaunchURLNative(url, ref pProcInfo, ref lpInfo) >= 0;
        }
    }
}
