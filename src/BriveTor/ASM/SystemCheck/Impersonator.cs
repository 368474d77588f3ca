using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace BriveTor.ASM.SystemCheck
{
    /// <summary>
    /// Runs the calling thread as another Windows account (a domain\user and its password) between Impersonate and Undo
    /// </summary>
    public class Impersonator
    {
        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LogonUser(string lpszUsername, string lpszDomain, string lpszPassword,
            int dwLogonType, int dwLogonProvider, out IntPtr phToken);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        private readonly string _username;
        private readonly string _domain;
        private readonly string _password;
        private WindowsImpersonationContext _context;

        public Impersonator(string username, string password)
        {
            int slash = username.IndexOf('\\');
            // Without a backslash the account is local, and "." names this machine for LogonUser:
            // "CORP\svc" gives domain CORP and user svc, while "svc" gives "." and svc.
            _domain = slash < 0 ? "." : username.Substring(0, slash);
            // With no backslash, slash is -1, so Substring(0) keeps the whole name.
            _username = username.Substring(slash + 1);
            _password = password;
        }

        public void Impersonate()
        {
            IntPtr token;
            // An interactive logon yields a token WindowsIdentity.Impersonate can use.
            if (!LogonUser(_username, _domain, _password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, out token))
            {
                // Read the error straight after LogonUser, before any other call can overwrite it.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            try
            {
                _context = WindowsIdentity.Impersonate(token);
            }
            finally
            {
                // Impersonate holds its own duplicate of the token, so this handle is closed
                // whether or not it succeeded.
                CloseHandle(token);
            }
        }

        public void Undo()
        {
            // Undo does nothing without a prior Impersonate or on a second call.
            if (_context != null)
            {
                _context.Undo();
                _context = null;
            }
        }
    }
}
