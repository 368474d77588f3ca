/*
 * Builds and checks a machine identifier made from two MD5 hashes. The first half is the hash of
 * the registry's SystemBiosVersion strings, and the second half is the hash of the machine account
 * SID. InternalGetMachineId returns that identifier as Base64 with its padding removed. It caches
 * the SID in a static field after running two lookup threads, one for the machine name and one for
 * the name with a trailing "$". InternalIsValidInstallId restores the padding and checks the BIOS
 * half. It then accepts either the local or the domain SID for the second half, returning null on
 * a match and an error message otherwise.
 */
using BriveTor.ASM.Common.Interfaces;
using Microsoft.Win32;
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace BriveTor.ASM.Licensing.Server
{
    class VirtualizableServerLockdown : IServerLockdown
    {
        /// <summary>
        /// Always reports no errors by returning null.
        /// </summary>
        public string GetLockdownErrors
        {
            get
            {
                return null;
            }
        }

        public string  GetMachineId()
        {
            return InternalGetMachineId();
        }

        /// <summary>
        /// Returns null when the id matches this machine, otherwise a message describing the
        /// mismatch.
        /// </summary>
        public string GetInstallIDErrors(string install_id)
        {
            return InternalIsValidInstallId(install_id);
        }

        /// <summary>
        /// Should return:
        /// nothing if_id is valid
        /// A string describing the error otherwise
        /// </summary>
        /// <param name="install_id"></param>
        /// <returns></returns>
        public static string InternalIsValidInstallId(string install_id)
        {
            // Restores the padding stripped by InternalGetMachineId. For example, a 22-character
            // id gets two '=' appended to reach 24, the Base64 length of 16 bytes. An empty id is
            // left alone and decodes to zero bytes, which fails the length check.
            if (install_id.Length > 0)
            {
                for (; install_id.Length % 4 != 0; install_id += '=');
            }

            // Characters outside Base64 make FromBase64String throw FormatException, and nothing
            // here catches it.
            Byte[] idBytes = Convert.FromBase64String(install_id);
            MD5 md5 = MD5.Create();
            Byte[] servBytes = md5.ComputeHash(Encoding.Unicode.GetBytes(GetBiosVer()));
            // MD5 yields 16 bytes, so each half compared below is 8 bytes.
            int hashSize = servBytes.Length;

            // Checked before any indexing, so the loops below never read past either array.
            if (idBytes.Length != hashSize)
            {
                return "Invalid install_id length";
            }

            // Check first half in any case
            for (int i = 0; i < hashSize / 2; ++i)
                if (idBytes[i] != servBytes[i])
                {
                    return "The provided Install ID does not match the License Server's Install ID - 0";
                }

            // Check the second half
            bool isValidId = false;

            // The second half may come from either SID form. The local machine-name SID is tried
            // first and the domain account SID second, and either match accepts the id.
            string sid = LookupLocalMachineSid();
            if (!String.IsNullOrEmpty(sid))
            {
                isValidId = true;
                servBytes = md5.ComputeHash(Encoding.Unicode.GetBytes(sid));
                // The loop does not stop early; any mismatched byte leaves isValidId false.
                for (int i = hashSize / 2; i < hashSize; i++)
                    if (idBytes[i] != servBytes[i])
                    {
                        isValidId = false;
                    }
            }

            if (isValidId)
            {
                return null;
            }

            // Reached only when the local SID was unavailable or did not match.
            sid = LookupDomainMachineSid();
            if (!String.IsNullOrEmpty(sid))
            {
                isValidId = true;
                servBytes = md5.ComputeHash(Encoding.Unicode.GetBytes(sid));
                for (int i = hashSize / 2; i < hashSize; i++)
                    if (idBytes[i] != servBytes[i])
                    {
                        isValidId = false;
                    }
            }

            if (isValidId)
            {
                return null;
            }

            return "The provided Install ID does not match the License Server's Install ID - 1";
        }

        private static string LookupLocalMachineSid()
        {
            string accountName = Environment.MachineName;
            return LookupMachineSid(accountName);
        }

        private static string LookupDomainMachineSid()
        {
            string accountName = Environment.MachineName + "$";
            return LookupMachineSid(accountName);
        }

        /// <summary>
        /// Runs both lookups on separate threads and polls them every 200 ms. The machine-name
        /// result is taken as soon as it appears. The "$" result is considered only after the
        /// machine-name thread has been seen to finish.
        /// </summary>
        private static string GetMachineSid()
        {
            if (_machine_sid != null)
            {
                return _machine_sid;
            }

            string machineSid = null;

            string domainNameSid = null;
            ThreadStart domainNameSidTS = delegate ()
            {
                string name = Environment.MachineName + "$";
                domainNameSid = LookupMachineSid(name);
            };
            Thread domainNameSidThread = new Thread(domainNameSidTS);
            domainNameSidThread.Start();

            string nonDomainNameSid = null;
            ThreadStart nonDomainNameSidTS = delegate ()
            {
                string name = Environment.MachineName;
                nonDomainNameSid = LookupMachineSid(name);
            };
            Thread nonDomainNameSidThread = new Thread(nonDomainNameSidTS);
            nonDomainNameSidThread.Start();

            while (machineSid == null)
            {
                if (nonDomainNameSid != null)
                {
                    machineSid = nonDomainNameSid;
                }

                if (nonDomainNameSidThread.Join(0))
                {
                    while (machineSid == null)
                    {
                        if (domainNameSid != null)
                        {
                            machineSid = domainNameSid;
                        }

                        if (domainNameSidThread.Join(0))
                        {
                            break;
                        }
                        else if (machineSid == null)
                        {
                            // Sleep a bit before trying again.
                            Thread.Sleep(200); // milliseconds
                        }
                    }

                    break; // done all possible...
                }
                else if (machineSid == null)
                {
                    // Sleep a bit before trying again.
                    Thread.Sleep(200); // milliseconds
                }
            }

            // Keeps whichever SID was cached first if another caller stored one concurrently. It
            // throws when neither lookup produced a value.
            Interlocked.CompareExchange(ref _machine_sid, machineSid, null);
            if (_machine_sid == null)
            {
                throw new Exception("Failed to retrieve machine sid");
            }

            return _machine_sid;
        }

        /// <summary>
        /// Returns the SID string for the account, or null on any failure, because every error is
        /// thrown and then swallowed by the catch below.
        /// </summary>
        private static string LookupMachineSid(string accountName)
        {
            string _sid = null;
            try
            {
                byte[] SID = null;
                SID_NAME_USE peUse;
                uint SID_size = 0;
                StringBuilder ReferencedDomainName = new StringBuilder(256);
                uint RDNLength = (uint)ReferencedDomainName.Capacity;
                int err = 0;
                // The first call passes a null buffer and a size of 0 so that Windows reports the
                // required SID size in SID_size.
                bool success = LookupAccountName(null,
                                       accountName,
                                       SID,
                                       ref SID_size,
                                       ReferencedDomainName,
                                       ref RDNLength,
                                       out peUse);
                if (false == success)
                {
                    err = Marshal.GetLastWin32Error();
                    if ((err == ERROR_INSUFFICIENT_BUFFER) || (err == ERROR_INVALID_FLAGS))
                    {
                        // Sized from the first call's output; the retry fills this buffer.
                        SID = new byte[SID_size];
                        ReferencedDomainName.EnsureCapacity((int)RDNLength);
                        err = 0;
                        success = LookupAccountName(null,
                                       accountName,
                                       SID,
                                       ref SID_size,
                                       ReferencedDomainName,
                                       ref RDNLength,
                                       out peUse);
                        if (!success)
                        {
                            err = Marshal.GetLastWin32Error();
                        }
                    }
                }
                if (err == 0)
                {
                    IntPtr pstr;
                    bool bb = ConvertSidToStringSid(SID, out pstr);
                    if (!bb)
                    {
                        err = Marshal.GetLastWin32Error();
                        throw new ApplicationException(string.Format("Could not convert sid to string. Error : {0}", err));
                    }
                    // ConvertSidToStringSid allocates the string with LocalAlloc, so it is copied
                    // into a managed string before LocalFree releases it.
                    _sid = Marshal.PtrToStringAuto(pstr);
                    LocalFree(pstr);
                }
                else
                {
                    // Turned into a null result by the empty catch below.
                    throw new ApplicationException(string.Format("Error : {0}", err));
                }
            }
            catch (Exception)
            {

            }

            return _sid;
        }

        #region Import

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool LookupAccountName(
          string lpSystemName,                 // name of local or remote computer
          string lpAccountName,                // account name to look up
          [MarshalAs(UnmanagedType.LPArray)] byte[] Sid, // security identifier
          ref uint cbSid,          // size of security identifier
          StringBuilder ReferencedDomainName,  // domain the account name was found on
          ref uint cchReferencedDomainName,    // size of domain name
          out SID_NAME_USE peUse               // SID type
        );
        [DllImport("advapi32", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool ConvertSidToStringSid([MarshalAs(UnmanagedType.LPArray)] byte[] pSID, out IntPtr ptrSid);
        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr hMem);

        #endregion

        #region Private data
        /// <summary>
        /// Win32 error codes. A failed first LookupAccountName call reporting 122 or 1004 triggers
        /// the resized retry.
        /// </summary>
        private const int NO_ERROR = 0;
        private const int ERROR_INSUFFICIENT_BUFFER = 122;
        private const int ERROR_INVALID_FLAGS = 1004;
        #endregion

        #region Internals
        /// <summary>
        /// Mirrors the Win32 SID_NAME_USE numbering starting at 1. It receives LookupAccountName's
        /// account type, which this code never reads.
        /// </summary>
        private enum SID_NAME_USE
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

        #endregion
        /// <summary>
        /// Set once through Interlocked.CompareExchange and returned by every later GetMachineSid
        /// call.
        /// </summary>
        private static string _machine_sid;

        /// <summary>
        /// The value is a multi-string, read as string[] and joined with no separator. If the value
        /// is missing, the "" default fails the cast. If the key is missing, null fails in foreach.
        /// In both cases the catch leaves "" to be hashed.
        /// </summary>
        private static string GetBiosVer()
        {
            string str = "";
            try
            {
                object value = Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\HARDWARE\\DESCRIPTION\\System", "SystemBiosVersion", "");
                string[] arr = (string[])value;
                foreach (string s in arr)
                {
                    str += s;
                }
            }
            catch (Exception)
            {

            }
            return str;
        }


        /// <summary>
        /// Takes bytes 0 to 7 from the BIOS hash and bytes 8 to 15 from the SID hash at the same
        /// positions. InternalIsValidInstallId compares against exactly this layout.
        /// </summary>
        public static string InternalGetMachineId()
        {
            MD5 md5 = MD5.Create();
            byte[] biosVerBytes = md5.ComputeHash(Encoding.Unicode.GetBytes(GetBiosVer()));
            byte[] machineSidBytes = md5.ComputeHash(Encoding.Unicode.GetBytes(GetMachineSid()));

            // Get the first halfs of each
            byte[] idBytes = new byte[biosVerBytes.Length];
            for (int i = 0; i < idBytes.Length; ++i)
            {
                if (i < idBytes.Length / 2) // use bios version for the first half
                {
                    idBytes[i] = biosVerBytes[i];
                }
                else
                {
                    idBytes[i] = machineSidBytes[i]; // use machine sid for the second half
                }
            }

            // Sixteen bytes encode to 24 characters ending in "=="; removing the padding leaves
            // 22.
            return Convert.ToBase64String(idBytes).Replace("=", "");

        }

    }
}
